/*
 * Lets the signed-in user change their password. A toolbar click passes the trimmed current and
 * new passwords to a user manager built from the user's ID and IP address. The result, success or
 * failure, is reported through the notification control.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace SelreLio.User.Setting
{
    public partial class User_Settings_ManagePassword : SessionManagementBase
    {
        private string msg = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            try
            {
                FXC3.BP.IF.Dir.IUserManager usrMgr = FXC3.BP.ProviderBP.CreateUserManager(this.authUser.UserID, this.authUser.IpAddress);
                usrMgr.SaveNewPassword(txtCurrentPwd.Text.Trim(), txtNewPwd.Text.Trim());
                // The success text comes from the page's local resource ResultPwdUpdate when it
                // exists, otherwise from a built-in English message. It is shown only if
                // SaveNewPassword returns without throwing.
                notification.SetNotification(this.GetLocalResourceObject("ResultPwdUpdate")==null?"Password updated successfully.":this.GetLocalResourceObject("ResultPwdUpdate").ToString().Trim(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXC3.FXCException exc)
            {
                HandleException(exc, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
    }
}
