/*
 * Dialog that imports custom dialing-rule text into one fax agent. On the first request the agent
 * combo box is filled with the LAN fax agents returned for the current user, and the agent named
 * by the "id" query value is preselected when that value is present. A toolbar click sends the
 * selected agent's ID and the trimmed rule text to IAdminManager.ImportAgentCustomDialingRule. The
 * dialog closes by script only after that call succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.ServiceModel;
using System.Web.UI;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BL.UT;
using FXC3.BL.Data;

using log4net;
using log4net.Config;

namespace SelreLio.Admin.Services
{
    public partial class aImportAgentCustomRules : AdminManagementBase
    {
        #region -- Page_Load --
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!base.Page.IsPostBack)
                {
                    // The list is bound only on the first request, so the user's choice is kept
                    // across the import postback.
                    IDictionary dsFxa = FXC3.BL.Data.DataRetrieval.GetGeneralDataSources(authUser.UserID, FXC3.BL.Data.RetrieveTypes.GetFaxAgentsByDomainIdLAN, null);
                    ddlFxAgnt.DataSource = dsFxa;
                    ddlFxAgnt.DataBind();

                    // Preselection is skipped when "id" is absent, and the combo box keeps its
                    // default selection.
                    if (Request.QueryString["id"] != null)
                    ddlFxAgnt.SelectedValue = Request.QueryString["id"].Trim();
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                base.HandleException(fxcEx, notification);      
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region -- tlbMenu_ButtonClick --
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            try
            {
                IAdminManager admin = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // An empty or non-numeric selected value makes Convert.ToInt32 throw, and the
                // catch below shows that message without calling the import.
                admin.ImportAgentCustomDialingRule(Convert.ToInt32(ddlFxAgnt.SelectedValue.Trim()), txtDR.Text.Trim());
                // closeWin runs only when the import did not throw; on any error the dialog stays
                // open and shows the message.
                ajxManager.ResponseScripts.Add("closeWin()");
            }
            catch (FXC3.FXCException fxcEx)
            {
                base.HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion
    }
}
