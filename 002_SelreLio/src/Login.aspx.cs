using System;
using System.Web.Security;
using System.Web.UI.WebControls;
using FXC3.BP;

namespace SelreLio
{
    /// <summary>
    /// The sign-in page that forms authentication leads to. It shows the message a base page sent
    /// in "em", and the "error=1" case of a user without administrator rights.
    /// </summary>
    public class Login : System.Web.UI.Page
    {
        protected Label lblMessage;
        protected TextBox txtUserName;
        protected TextBox txtPassword;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack) return;
            if (!string.IsNullOrEmpty(Request.QueryString["em"])) lblMessage.Text = Server.HtmlEncode(Request.QueryString["em"]);
            else if (Request.QueryString["error"] == "1") lblMessage.Text = "You have no access to the administration pages. Please sign in again.";
        }

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            if (!IsValid) return;
            var loginMgr = ProviderBP.CreateLoginMgr(Request.UserHostAddress, Global.connStr);
            if (loginMgr.ValidateUser(txtUserName.Text.Trim(), txtPassword.Text))
            {
                FormsAuthentication.RedirectFromLoginPage(txtUserName.Text.Trim(), false);
            }
            else
            {
                lblMessage.Text = "Invalid user name or password.";
            }
        }
    }
}
