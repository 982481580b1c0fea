/*
 * Fills the user list with twelve fixed display names and sets the approval toolbar button caption
 * from a localized format string, falling back to a built-in one when the resource is missing. The
 * list's selection handler takes no action.
 */
using System;
using System.Collections;
using System.Web.UI;

namespace SelreLio.User.Messages
{
    public partial class uApproval : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ArrayList arl = new ArrayList();
            arl.Add("User A");
            arl.Add("User B");
            arl.Add("User C");
            arl.Add("User D");
            arl.Add("User E");
            arl.Add("User F");
            arl.Add("User G");
            arl.Add("User H");
            arl.Add("User I");
            arl.Add("User J");
            arl.Add("User K");
            arl.Add("User L");

            lstUsers.DataSource = arl;
            lstUsers.DataBind();

            // A {0} placeholder in the resource receives the count; with the fallback the button
            // reads "Approval (123)".
            string sMsg = (GetLocalResourceObject("tlbbtnApproval.Text") == null) ? "Approval ({0})" : GetLocalResourceObject("tlbbtnApproval.Text").ToString();

            tlbbtnApproval.Text = string.Format(sMsg, "123");
        }

        #region "Test User Control Binding"
        protected void lstUsers_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        #endregion
    }
}
