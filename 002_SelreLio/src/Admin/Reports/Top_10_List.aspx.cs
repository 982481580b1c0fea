/*
 * Code-behind for a top-ten list report page with an empty load handler.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SelreLio.Admin.Reports
{
    public partial class Top_10_List : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
