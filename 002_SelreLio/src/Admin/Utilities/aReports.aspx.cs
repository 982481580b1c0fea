/*
 * The code-behind has no logic: Page_Load is empty, so the toolbar, labels and report window get
 * no server-side setup here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace SelreLio.Admin.Utilities
{
    public partial class areports : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
