using System;

namespace SelreLio
{
    /// <summary>Sends a signed-in user to the start page of the user's role.</summary>
    public class Default : SessionManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            bool isAdmin = authUser.RoleID == FXC3UserRole.SystemAdmin || authUser.RoleID == FXC3UserRole.DomainAdmin;
            Response.Redirect(isAdmin ? "~/Admin/Default.aspx" : "~/User/Default.aspx");
        }
    }
}
