/*
 * Serves the password-reset link. The d token is checked against an expiry taken from the
 * rpExpired app setting; a live token shows the ResetPassword control for the matched user, and an
 * expired one shows a message instead.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FXC3.BP;
using FXC3.DL;
using FXC3.Log;
using SelreLio;

public partial class reset : System.Web.UI.Page {
  protected void Page_Load(object sender, EventArgs e)
  {
    try
    {
      int rpExpired = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["rpExpired"].Trim());
      FXC3.BP.IF.Retr.IObjRetrieval ret = FXC3.BP.ProviderBP.CreateObjRetrieval(2001);
      // CheckResetExpiry yields the user's ID for a live token; a result of zero or less counts as
      // expired.
      long userID = ret.CheckResetExpiry(Request.QueryString["d"].Trim(), rpExpired);
      if (userID > 0)
      {
        // The path is built with the platform's separator, for example
        // ~\Common\UserControl\ResetPassword.ascx on Windows.
        SelreLio.Common.UserControl.ResetPassword rp = (SelreLio.Common.UserControl.ResetPassword)LoadControl("~" + System.IO.Path.DirectorySeparatorChar + "Common" + System.IO.Path.DirectorySeparatorChar + "UserControl" + System.IO.Path.DirectorySeparatorChar + "ResetPassword.ascx");
        rp.UserID = userID;
        pnlData.Controls.Add(rp);
      }
      else
      {
        string str = "Reset password has expired!";
        System.Web.UI.WebControls.Literal msg = new System.Web.UI.WebControls.Literal();
        msg.Text = str;
        pnlData.Controls.Add(msg);
      }
    }
    catch (FXC3.FXCException ex)
    {
      string msg = ex.Description;
      // The error text comes from the ActionError or GeneralError resource set, keyed by
      // ErrorCodeRef. When no entry exists, it falls back to the exception's Description.
      if (GetGlobalResourceObject(ex.IsActionError ? "ActionError" : "GeneralError", ex.ErrorCodeRef) != null)
        msg = GetGlobalResourceObject(ex.IsActionError ? "ActionError" : "GeneralError", ex.ErrorCodeRef).ToString().Trim();

      System.Web.UI.WebControls.Literal literal = new System.Web.UI.WebControls.Literal();
      literal.Text = msg;
      pnlData.Controls.Add(literal);
    }
    catch (Exception ex)
    {
      // A missing rpExpired setting or d parameter ends up here as a null reference, and only its
      // message is written.
      Response.Write(ex.Message);
    }
  }
}
