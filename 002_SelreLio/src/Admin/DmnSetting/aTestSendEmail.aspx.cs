/*
 * Sends a test email for the domain given by the did query value. On first load the priority combo
 * is bound from the EmailPriority data source. The toolbar button with value 10 gathers sender,
 * recipient, priority, subject and body and passes them to TestSendEmail. A success note is shown
 * if that call returns, and the error message if it throws.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;

using FXC3;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.Entity.Cfg;

namespace SelreLio.Admin.DmnSetting
{
    public class aTestSendEmail : AdminManagementBase
    {
        protected HtmlForm frmTestSndEml;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadScriptManager ScriptManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnSndTest;
        protected System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected System.Web.UI.WebControls.Panel pnlData;
        protected System.Web.UI.WebControls.Image imgMSvr;
        protected System.Web.UI.WebControls.Label lblTestSndEml;
        protected System.Web.UI.WebControls.Label lblSdrEml;
        protected RadTextBox txtSdrEml;
        protected System.Web.UI.WebControls.Label lblTo;
        protected RadTextBox txtTo;
        protected System.Web.UI.WebControls.Label lblPriority;
        protected RadComboBox ddlPriority;
        protected System.Web.UI.WebControls.Label lblSubject;
        protected RadTextBox txtSubject;
        protected System.Web.UI.WebControls.Label lblBody;
        protected RadTextBox txtBody;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;

        #region Event Handlers
        //===============================
        // Event Handlers
        //===============================
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Binding runs only on the first request, so postbacks keep the chosen priority.
                if (!this.Page.IsPostBack)
                {
                    HttpBrowserCapabilities myBrowseCapabilities = this.Request.Browser;

                    IDictionary dctnEmailPriority = DataRetrieval.GetGeneralDataSources(authUser.UserID, RetrieveTypes.EmailPriority, null);

                    ddlPriority.DataSource = dctnEmailPriority;
                    ddlPriority.DataBind();

                    // Firefox and Chrome both get the alternative combo width class.
                    if (myBrowseCapabilities.Browser.ToString() == "Firefox" || myBrowseCapabilities.Browser.ToString() == "Chrome")
                    {
                        ddlPriority.CssClass = "cboWidthTSendFF";
                    }
                }
            }
            catch (FXCException fe)
            {
                // Business errors go to the notification; other exceptions leave the page through
                // the second catch.
                HandleException(fe, notification);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        //===============================
        // Send Test Mail
        //===============================
        private void SendTest()
        {
            try
            {
                IAdminManager objDir = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);

                // Convert.ToInt64 returns 0 for a missing did and throws FormatException on
                // non-numeric text, which the general catch shows as a message.
                long dmnID = Convert.ToInt64(Request.QueryString["did"]);

                string sender = txtSdrEml.Text.Trim();
                string mailTo = txtTo.Text.Trim();
                // Cc and Bcc are always sent empty, so the To field is the only recipient input.
                string mailCc = string.Empty;
                string mailBcc = string.Empty;
                // Combo values must be numeric priority IDs; anything else makes Convert.ToInt32
                // throw before any mail is sent.
                int priorityID = Convert.ToInt32(ddlPriority.SelectedValue.Trim());
                string subject = txtSubject.Text.Trim();
                string body = txtBody.Text.Trim();

                objDir.TestSendEmail(dmnID, sender, mailTo, mailCc, mailBcc, priorityID, subject, body);

                // No result is checked: success is reported whenever TestSendEmail returns without
                // an exception.
                notification.SetNotification(GetLocalResourceObject("ResultSend") == null ? "Test email has been successfully sent." : GetLocalResourceObject("ResultSend").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        //===============================
        // Toolbar ButtonClick Event
        //===============================
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // int.Parse throws on a non-numeric button value; only 10 triggers a send and any
            // other button does nothing.
            int val = int.Parse(e.Item.Value); 
            if (val == 10) SendTest();
        }
        #endregion
    }
}
