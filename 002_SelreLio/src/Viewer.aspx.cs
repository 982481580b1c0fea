/*
 * Turns a bare message ID into a redirect to the full message viewer. It checks that the current
 * user may access the message, gathers the owner, folder and delegation details, and builds the
 * MessageViewer URL; any error ends up as text in lblError.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FXC3.BP;
using FXC3.Entity;
using FXC3.Log;
using FXC3.Secure;
using SelreLio;

public partial class Viewer : SessionManagementBase
{
  #region Functions
  protected void Page_Load(object sender, EventArgs e)
  {
    // Runs only on the first request, so a postback does not redirect again.
    if (!this.Page.IsPostBack)
    {
      string newMsgID = string.Empty;

      try
      {
        if (Request.Params["msgID"] != null)
        {
          newMsgID = Request.Params["msgID"].ToString();
          if (string.IsNullOrEmpty(newMsgID))
          { 
            throw new Exception("Invalid message"); 
          }
        }
        else
        { 
          throw new Exception("Invalid Request."); 
        }

        FXC3.BP.IF.Retr.IObjRetrieval objr = FXC3.BP.ProviderBP.CreateObjRetrieval(authUser.UserID);
        // A non-numeric msgID throws FormatException here, and that exception's message is what
        // lblError shows.
        long msgID = Convert.ToInt64(newMsgID);
        if (objr.IsMsgAccessible(msgID))
        {
          FXC3.Entity.Msg.Owner ownerInfo = objr.GetMsgOwner(msgID, true);

          string umID = ownerInfo.UserMsgID.ToString();
          string folderID = ownerInfo.FolderID.ToString();
          string delegaterID = objr.GetDelegator(msgID);
          string delg = string.Empty;
          if (!string.IsNullOrEmpty(delegaterID))
          {
            // The delegator text is split on '|' and its two parts are swapped into the URL. For
            // example, "A|B" yields "&delg=B&pro=A"; text without '|' throws, and the exception's
            // message is shown.
            string[] puName = delegaterID.Split(new char[] { '|' });
            delg = string.Format("&delg={0}&pro={1}", puName[1].Trim(), puName[0].Trim());
          }
          string url = string.Format("~/User/Messages/MessageViewer.aspx?id={0}&umid={1}&folder={2}{3}", newMsgID.ToString(), umID, folderID, string.IsNullOrEmpty(delg) ? "" : delg);
          Response.Redirect(url);
        }
        else
        { 
          lblError.Text = "You are not allowed to view this message."; 
        }
      }
      catch (Exception ex)
      {
        FXC3.FXCException fxcEx = new FXC3.FXCException((int)FXC3.Log.ErrorCategory.Communication, ex.Message, false);

        lblError.Text = ex.Message;
      }
    }
  }
  #endregion
}
