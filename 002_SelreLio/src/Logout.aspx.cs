using System;
using System.Web.Security;

namespace SelreLio
{
    /// <summary>Signs the user out and returns to the login page.</summary>
    public class Logout : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            FormsAuthentication.SignOut();
            Session.Abandon();
            FormsAuthentication.RedirectToLoginPage();
        }
    }
}
