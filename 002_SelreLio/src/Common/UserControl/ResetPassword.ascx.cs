using System;
using System.Web.UI.WebControls;
using FXC3;
using FXC3.BP;

namespace SelreLio.Common.UserControl
{
    /// <summary>
    /// The form a password-reset link shows (reset.aspx loads it for the link's user): the new
    /// password twice; the password is reset and the link spent.
    /// </summary>
    public class ResetPassword : System.Web.UI.UserControl
    {
        protected Panel pnlReset;
        protected TextBox txtNewPwd;
        protected Label lblResult;

        /// <summary>The user the reset link belongs to.</summary>
        public long UserID { get; set; }

        protected void btnReset_Click(object sender, EventArgs e)
        {
            Page.Validate();
            if (!Page.IsValid) return;
            try
            {
                ProviderBP.CreateUserManager(UserID, Request.UserHostAddress).ResetPassword(txtNewPwd.Text);
                pnlReset.Visible = false;
                lblResult.Text = "Your password is reset. <a href=\"Login.aspx\">Sign in</a>";
            }
            catch (FXCException ex)
            {
                lblResult.Text = Server.HtmlEncode(ex.Description);
            }
        }
    }
}
