using System;
using System.Web.UI.WebControls;

namespace SelreLio
{
    /// <summary>The user's start page: links to the user's pages.</summary>
    public class UserDefault : SessionManagementBase
    {
        protected Label lblUser;

        protected void Page_Load(object sender, EventArgs e)
        {
            lblUser.Text = Server.HtmlEncode(authUser.DisplayName);
        }
    }
}
