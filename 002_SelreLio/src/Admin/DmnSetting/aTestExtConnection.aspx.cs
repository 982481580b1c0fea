/*
 * Checks whether a user name and password authenticate against a chosen sync provider and server.
 * On first load the provider combo is bound from the localized provider list, and the provider and
 * server are preset from the prov and server query values. The test button passes the four trimmed
 * form values to TestSyncAuthentication and reports the boolean result in the notification.
 * Refresh clears the credentials and restores the query presets.
 */
using System;
using System.Collections;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;

using FXC3;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;

namespace SelreLio.Admin.DmnSetting
{
    public class aTestExtConnection : AdminManagementBase
    {
        protected HtmlForm frmTestExtConn;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnTestLgn;
        protected RadToolBarButton tlbbtnRefresh;
        protected System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected System.Web.UI.WebControls.Panel pnlData;
        protected System.Web.UI.WebControls.Image imgDmn;
        protected System.Web.UI.WebControls.Label lblTestAuth;
        protected System.Web.UI.WebControls.Label lblProvider;
        protected RadComboBox ddlProvider;
        protected System.Web.UI.WebControls.Label lblServer;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvServer;
        protected RadTextBox txtServer;
        protected System.Web.UI.WebControls.Label lblUsrNm;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvUsrNm;
        protected RadTextBox txtUsrNm;
        protected System.Web.UI.WebControls.Label lblPwd;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvPwd;
        protected RadTextBox txtPwd;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;

        //===============================
        // Event Handlers
        //===============================
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Binding and presets happen only on first load, so postbacks keep what the user
                // typed and selected.
                if (!IsPostBack)
                {
                    RetrieveTypes rtrvTypes = RetrieveTypes.SyncProvider;
                    IDictionary dctnSyncProvider = DataRetrieval.GetGeneralDataSources(authUser.UserID, rtrvTypes, null);
                    // The raw dictionary from GetGeneralDataSources goes through
                    // Localize.SyncProviderList before binding, so the combo shows the localized
                    // list.
                    ddlProvider.DataSource = Localize.SyncProviderList(dctnSyncProvider);
                    ddlProvider.DataBind();
                    // The prov value is required here because Trim is called on it directly;
                    // server is optional and fills the box only when present.
                    ddlProvider.SelectedValue = Request.QueryString["prov"].Trim();
                    if (Request.QueryString["server"] != null) txtServer.Text = Request.QueryString["server"].Trim();
                    
                }
            }
            catch (FXCException fe)
            {
                // Business errors go to the notification; any other exception leaves the page
                // through the second catch.
                HandleException(fe, notification);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        private void TestConnection()
        {
            try
            {
                string rslt;
                IAdminManager objDir = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // All four inputs are trimmed, including the password, so leading or trailing
                // spaces in a password are not sent.
                bool isSuccess = objDir.TestSyncAuthentication(ddlProvider.SelectedValue.Trim(), txtServer.Text.Trim(), txtUsrNm.Text.Trim(), txtPwd.Text.Trim());
                if (isSuccess)
                {
                    // The resource text is preferred; the English text is a fallback for a missing
                    // resource.
                    rslt = GetLocalResourceObject("ResultSuccess") == null ? "Authentication success." : GetLocalResourceObject("ResultSuccess").ToString();
                    notification.SetNotification(rslt, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                }
                else
                {
                    // A false result is shown with the delete icon, while exceptions below show
                    // their own message instead of this text.
                    rslt = GetLocalResourceObject("ResultFail") == null ? "Failed to authenticate!" : GetLocalResourceObject("ResultFail").ToString();
                    notification.SetNotification(rslt, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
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
            // Value 0 runs the test and 3 resets the form to its query-string state; other values
            // are ignored.
            switch (Convert.ToInt32(e.Item.Value))
            {
                /***Test Connection***/
                case 0:
                    TestConnection();
                    break;
                /***Refresh***/
                case 3:
                    // Credentials are cleared rather than restored, and the server box becomes
                    // empty when the query has no server value.
                    txtPwd.Text = string.Empty;
                    txtUsrNm.Text = string.Empty;
                    ddlProvider.SelectedValue = Request.QueryString["prov"].Trim();
                    txtServer.Text = Request.QueryString["server"] == null ? string.Empty : Request.QueryString["server"].Trim();
                    break;
            }
        }
    }
}
