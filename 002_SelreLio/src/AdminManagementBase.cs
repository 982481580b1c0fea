/*
 * Restricts pages deriving from it to admin roles: loading goes ahead only when authUser, from
 * SessionManagementBase, is set and is neither StandardUser nor SuperUser.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FXC3.BP;
using FXC3.BL;
using FXC3.DL;
using FXC3.Log;

namespace SelreLio
{
  public class AdminManagementBase : SessionManagementBase
  {
    // Constructor
    public AdminManagementBase()
    {
    }

    protected override void OnLoad(System.EventArgs e)
    {
      if (this.authUser == null)
      {
        FormsAuthentication.RedirectToLoginPage();
      }
      else
      {
        // Lower roles are signed out and sent to the login page with error=1. Response.End then
        // ends the request, so base.OnLoad never runs.
        if (this.authUser.RoleID == FXC3UserRole.StandardUser || this.authUser.RoleID == FXC3UserRole.SuperUser)
        {
          FormsAuthentication.SignOut();
          FormsAuthentication.RedirectToLoginPage("error=1");
          Response.End();
        }
        else
          base.OnLoad(e);
      }
    }
  }
} //end namespace
