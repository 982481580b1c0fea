/*
 * Fills the start page's user and domain labels from the authenticated user on every load.
 */
using System;
using System.Web.UI.WebControls;

namespace SelreLio
{
    /// <summary>The administrator's start page: links to the administration pages.</summary>
    public class AdminDefault : AdminManagementBase
    {
        protected Label lblUser;
        protected Label lblDomain;

        protected void Page_Load(object sender, EventArgs e)
        {
            // HtmlEncode keeps names containing markup characters from rendering as HTML.
            lblUser.Text = Server.HtmlEncode(authUser.DisplayName);
            lblDomain.Text = Server.HtmlEncode(authUser.DomainName);
        }
    }
}
