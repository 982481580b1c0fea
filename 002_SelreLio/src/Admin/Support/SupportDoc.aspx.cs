using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using SelreLio.Common;

using FXC3.BP;

namespace SelreLio.Admin.Support
{
    public partial class SupportDoc : SelreLio.AdminManagementBase
    {
        #region <*** EVENT PROCEDURE ***>

        /// <summary>
        /// Page_Load event procedure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
