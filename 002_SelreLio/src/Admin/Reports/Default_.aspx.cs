/*
 * Code-behind for a report page; its load handler is empty and does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SelreLio.Admin.Reports
{
    public partial class Default_Report : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
