/*
 * Shows one action log entry in a detail window, lets the user edit only its extra comment, delete
 * it, or step to the previous or next entry. The log ID travels from the query string into the
 * hidden field hfLogID, and every later action reads it from there. PopulateField rewrites that
 * field with the ID of the entry it loaded, so Save, Delete and the next Previous or Next step all
 * act on the entry currently shown. Save and Delete finish by queueing a client `closeWin` script
 * with a mode number and the result message.
 */
#region Using

using System;
using FXC3.BP;
using FXC3.Entity.Log;
 using FXC3.BP.IF.Dir;
 using FXC3.BP.IF.Retr;
using FXC3.BL;
using Telerik.Web.UI;
#endregion

namespace SelreLio.Admin.Utilities
{
    public class ActionDetails : AdminManagementBase
    {
        #region Controls
        protected System.Web.UI.HtmlControls.HtmlForm frmActDet;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadScriptManager ScriptManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnSave;
        protected RadToolBarButton tlbbtnSavenClose;
        protected RadToolBarButton tlbbtnRemove;
        protected RadToolBarButton tlbbtnPrevious;
        protected RadToolBarButton tlbbtnNext;
        protected System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected System.Web.UI.WebControls.Panel pnlData;
        protected System.Web.UI.WebControls.Image imgATDet;
        protected System.Web.UI.WebControls.Label lblATDet;
        protected System.Web.UI.WebControls.Label lblActGrp;
        protected RadTextBox txtActGrp;
        protected System.Web.UI.WebControls.Label lblActTitle;
        protected RadTextBox txtActTitle;
        protected System.Web.UI.WebControls.Label lblActMsg;
        protected RadTextBox txtActMsg;
        protected System.Web.UI.WebControls.Label lblSrc;
        protected RadTextBox txtSrc;
        protected System.Web.UI.WebControls.Label lblSrcID;
        protected RadTextBox txtSrcID;
        protected System.Web.UI.WebControls.Label lblPriUsr;
        protected RadTextBox txtPriUsr;
        protected System.Web.UI.WebControls.Label lblSecUsr;
        protected RadTextBox txtSecUsr;
        protected System.Web.UI.WebControls.Label lblActDate;
        protected RadTextBox txtActDate;
        protected System.Web.UI.WebControls.Label lblIPAddr;
        protected RadTextBox txtIPAddr;
        protected System.Web.UI.WebControls.Label lblIsErr;
        protected RadTextBox txtIsErr;
        protected System.Web.UI.WebControls.Label lblDesc;
        protected RadTextBox txtDesc;
        protected System.Web.UI.WebControls.Label lblXtraCmt;
        protected RadTextBox txtXtraCmt;
        protected System.Web.UI.WebControls.HiddenField hfLogID;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;
        #endregion

        #region Init and Load section
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Loading happens only on the first request. On postbacks the text boxes and
                // hfLogID keep their values through view state, so navigation continues from the
                // last loaded entry.
                if (!Page.IsPostBack)
                {
                    // Initialize the controls
                    hfLogID.Value = Request.QueryString["id"];
                    PopulateField(LogPosition.Current);
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                // Errors other than FXCException are rethrown to the page's normal error handling
                // rather than shown as a notification.
                throw ex;
            }
        }
        #endregion

        #region Methods section
        /// <summary>
        /// Asks the retrieval object for the entry at the position `lp`, relative to the ID held in
        /// hfLogID (Current, Next or Previous), and copies its fields into the read-only boxes. If
        /// no entry exists there, for example Next on the last one, `log` is null and the form and
        /// hfLogID stay as they were. A missing or non-numeric ID makes `long.Parse` throw, and the
        /// message appears as a notification.
        /// </summary>
        private void PopulateField(LogPosition lp)
        {
            try
            {
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                ActionLog log = objRetr.GetActionLog(long.Parse(hfLogID.Value), lp);

                if (log != null)
                {
                    // Storing the loaded entry's ID makes the next Previous or Next step start
                    // from this entry.
                    hfLogID.Value = log.LogID.ToString();
                    txtActGrp.Text = log.Group;
                    txtActTitle.Text = log.Title;
                    txtActMsg.Text = log.Message;
                    txtSrc.Text = log.SourceContent;
                    txtSrcID.Text = log.SourceID.ToString();
                    txtPriUsr.Text = log.PriUser;
                    txtSecUsr.Text = log.SecUser;
                    // The stored action date is treated as UTC and shown in the signed-in user's
                    // time zone, formatted with the current culture.
                    txtActDate.Text = TimeZoneInfo.ConvertTimeFromUtc(log.ActionDate, authUser.TimezoneInfo).ToString();
                    txtIPAddr.Text = log.ActionIPAddr;
                    // The error flag shows as the bool text, "True" or "False".
                    txtIsErr.Text = log.IsError.ToString();
                    txtDesc.Text = log.Description;
                    txtXtraCmt.Text = log.ExtraComment;
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Method to update the log comment.
        /// </summary>
        /// <param name="val">Integer value of action (1-Save or 2-Save'n'Close)</param>
        private void Save(int val)
        {
            try
            {
                // Only LogID and ExtraComment are set on the entity, so the comment is the only
                // user edit this page sends to SaveActionLog.
                string result = string.Empty;

                // Create log domain object
                ActionLog log = new FXC3.Entity.Log.ActionLog() {
                    LogID = Convert.ToInt64(hfLogID.Value),
                    ExtraComment = txtXtraCmt.Text.Trim()
                };

                // Create manager instance and update log
                IAdminManager objFay = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                objFay.SaveActionLog(log);

                // Falls back to the English text when the page's resource file has no
                // "ResultSaved" entry.
                result = (GetLocalResourceObject("ResultSaved") == null) ? @"Log is saved successfully." : GetLocalResourceObject("ResultSaved").ToString();
                notification.SetNotification(result, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);

                // `val` is passed to the client `closeWin` script as is: 1 for Save and 2 for
                // Save'n'Close, along with the message and an 'ok' status. The script is only
                // queued after SaveActionLog returns without throwing.
                ajxManager.ResponseScripts.Add(string.Format(@"closeWin({0}, '{1}', 'ok')", val, result));
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Method to delete the log.
        /// </summary>
        private void Delete()
        {
            try
            {
                string result = string.Empty;

                // Create manager instance and delete the log
                IAdminManager objAdmin = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // Deletes the entry whose ID is held in hfLogID, which may differ from the
                // query-string ID after navigation.
                objAdmin.DeleteActionLog(Convert.ToInt64(hfLogID.Value));

                result = (GetLocalResourceObject("ResultRemoved") == null) ? @"Log is deleted successfully." : GetLocalResourceObject("ResultRemoved").ToString();
                // Always sends mode 2 to `closeWin`, the same value Save'n'Close uses.
                ajxManager.ResponseScripts.Add(string.Format(@"closeWin(2, '{0}', 'ok')", result));
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region Events section
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // The clicked button's Value holds the integer of an ActionMenu member. A value that
            // matches no case does nothing.
            switch (Convert.ToInt32(((ControlItem)e.Item).Value))
            {
                case (int)ActionMenu.Save:
                    Save(1);
                    break;
                case (int)ActionMenu.SaveNClose:
                    Save(2);
                    break;
                case (int)ActionMenu.Remove:
                    Delete();
                    break;
                case (int)ActionMenu.Next:
                    PopulateField(LogPosition.Next);
                    break;
                case (int)ActionMenu.Previous:
                    PopulateField(LogPosition.Previous);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
