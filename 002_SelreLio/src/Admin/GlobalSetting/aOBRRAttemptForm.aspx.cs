/*
 * Edits one alternative outbound routing attempt in a popup: the remote fax server, up to two
 * remote logins, the fax agent, and a port or port group on that agent. An "id" query value loads
 * an existing attempt and saves it back under that ID; without one, a new attempt is created under
 * the route named by "obid". The port lists depend on the selected agent, so SetGroupNumPort runs
 * whenever the agent is set or changed. PopulateField never puts stored passwords in the page;
 * PasswordMask stands in for them and Save swaps it back.
 */
using System;
using System.Collections.Generic;

using Telerik.Web.UI;

using FXC3;
using FXC3.BP;
using FXC3.BL.Data;
using FXC3.Entity.Fax;
using FXC3.BP.IF.Retr;
using FXC3.BP.IF.Dir;


namespace SelreLio.Admin.GlobalSetting
{
    public partial class aOBRRAttemptForm : AdminManagementBase
    {
        /// <summary>
        /// Shown in the hidden password fields instead of a stored remote server password.
        /// </summary>
        private const string PasswordMask = "********";

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    // Both lists come back from one call in the order requested: index 0 holds the
                    // server types and index 1 the agents.
                    List<RetrieveTypes> lstParameter = new List<RetrieveTypes>();
                    lstParameter.Add(RetrieveTypes.FaxServerTypeAll);
                    lstParameter.Add(RetrieveTypes.FaxAgentAll);

                    var lstResult = DataRetrieval.GetGeneralDataSources(authUser.UserID, lstParameter, null);
                    ddlServerType.DataSource = Localize.RouteServerList(lstResult[0]);
                    ddlFaxAgent.DataSource = lstResult[1];
                    // Binding the page here fills the agent list, which SetGroupNumPort reads next
                    // and PopulateField selects from.
                    Page.DataBind();

                    if (Request.QueryString["id"] != null) PopulateField();
                    else SetGroupNumPort();
                }
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        private void PopulateField()
        {
            try
            {
                IObjRetrieval retr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                OBRouteAttempt attempt = retr.GetOBRouteAttempt(Convert.ToInt32(Request.QueryString["id"]));
                hfOBRRAttemptFrm.Value = attempt.OBRouteID.ToString();
                ddlServerType.SelectedValue = attempt.ServerType.ToString();
                ddlFaxAgent.SelectedValue = attempt.AgentID.ToString();
                ddlAssignMethod.SelectedValue = attempt.PortAssignMethod;
                ddlActv.SelectedValue = Convert.ToInt32(attempt.IsActive).ToString().Trim();
                // The agent is selected first so that the port lists are reloaded for that agent
                // before the stored port is picked from them.
                SetGroupNumPort();
                // The assign method decides which list holds PortID: "PORT" in any case means a
                // port number, and anything else means a port group.
                if (ddlAssignMethod.SelectedValue.Trim().ToUpperInvariant().Equals("PORT"))
                    ddlPortNum.SelectedValue = attempt.PortID.ToString();
                else
                    ddlPortGrp.SelectedValue = attempt.PortID.ToString();
                txtFaxServer.Text = attempt.ServerIP;
                txtRmtUsrNm.Text = attempt.RemoteUsername1;
                txtRmtUsrNm2.Text = attempt.RemoteUsername2;
                // Only a marker goes into the hidden field: the mask when a password is stored,
                // and empty when there is none.
                hfPwd1.Value = String.IsNullOrEmpty(attempt.RemotePassword1) ? string.Empty : PasswordMask;
                hfPwd2.Value = String.IsNullOrEmpty(attempt.RemotePassword2) ? string.Empty : PasswordMask;
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);

            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        private void SetGroupNumPort()
        {
            try
            {
                List<RetrieveTypes> lstParameter = new List<RetrieveTypes>();
                lstParameter.Add(RetrieveTypes.PortGroupTextId);
                lstParameter.Add(RetrieveTypes.CbxPortNumberAll);

                // Ports are read for the selected agent; an empty selection makes int.Parse throw,
                // which the general catch shows as a notification.
                var lstResult = DataRetrieval.GetAgentDataSources(authUser.UserID, lstParameter, int.Parse(ddlFaxAgent.SelectedValue));
                ddlPortGrp.DataSource = lstResult[0];
                ddlPortNum.DataSource = lstResult[1];
                ddlPortGrp.DataBind();
                ddlPortNum.DataBind();
                // The "*" entry with value 9999 is inserted after binding, so it sits at index 0,
                // the item that Reset selects.
                ddlPortNum.Items.Insert(0, new RadComboBoxItem("*", "9999"));
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        private void Reset()
        {
            ddlServerType.SelectedValue = "1";
            ddlFaxAgent.SelectedIndex = 0;
            ddlAssignMethod.SelectedValue = "1";
            ddlPortNum.SelectedIndex = 0;
            txtFaxServer.Text = "";
            txtRmtUsrNm.Text = "";
            txtRmtUsrPwd.Text = "";
            txtRmtUsrNm2.Text = "";
            txtRmtUsrPwd2.Text = "";
        }

        private void Save()
        {
            try
            {
                // IsActive goes through Int16 and then Boolean, so "1" becomes true and "0"
                // becomes false.
                OBRouteAttempt attempt = new OBRouteAttempt
                {
                    IsActive = Convert.ToBoolean(Convert.ToInt16(ddlActv.SelectedValue.Trim())),
                    ServerType = Convert.ToInt32(ddlServerType.SelectedValue.Trim()),
                    ServerIP = txtFaxServer.Text.Trim(),
                    AgentID = Convert.ToInt32(ddlFaxAgent.SelectedValue.Trim()),
                    PortAssignMethod = ddlAssignMethod.SelectedValue.Trim(),
                    RemoteUsername1 = txtRmtUsrNm.Text.Trim(),
                    RemotePassword1 = txtRmtUsrPwd.Text.Trim(),
                    RemoteUsername2 = txtRmtUsrNm2.Text.Trim(),
                    RemotePassword2 = txtRmtUsrPwd2.Text.Trim()
                };

                // This is the same "PORT" test as in PopulateField; choosing "*" in the port
                // number list saves PortID 9999.
                if (ddlAssignMethod.SelectedValue.Trim().ToUpperInvariant().Equals("PORT"))
                    attempt.PortID = int.Parse(ddlPortNum.SelectedValue.Trim());
                else
                    attempt.PortID = int.Parse(ddlPortGrp.SelectedValue.Trim());

                if (Request.QueryString["obid"] != null) attempt.OBRouteID = Convert.ToInt32(Request.QueryString["obid"]);
                // An AttemptID of 0 marks a new attempt, and the mask check below is skipped for
                // it.
                attempt.AttemptID = (Request.QueryString["id"] != null) ? int.Parse(Request.QueryString["id"]) : 0;
                // The mask coming back unchanged on an existing attempt keeps the stored password.
                if (attempt.AttemptID > 0 && (attempt.RemotePassword1 == PasswordMask || attempt.RemotePassword2 == PasswordMask))
                {
                    // The stored record is read only when a field still holds the mask. For
                    // example, if password 1 is kept and password 2 is newly typed, password 1
                    // comes from the store and the typed password 2 is kept.
                    OBRouteAttempt stored = ProviderBP.CreateObjRetrieval(authUser.UserID).GetOBRouteAttempt(attempt.AttemptID);
                    if (attempt.RemotePassword1 == PasswordMask)
                        attempt.RemotePassword1 = stored.RemotePassword1;
                    if (attempt.RemotePassword2 == PasswordMask)
                        attempt.RemotePassword2 = stored.RemotePassword2;
                }

                string description = GetLocalResourceObject("ResultSaved") == null ? "Alternative network routing is saved." : GetLocalResourceObject("ResultSaved").ToString();

                IAdminManager manager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                manager.SaveOBRouteAttempt(attempt);

                // The popup is told to close only after SaveOBRouteAttempt returns; if it throws,
                // the catch shows a notification and the window stays open.
                ajxManager.ResponseScripts.Add(String.Format("closeWin('{0}','ok')", description));
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void ddlFaxAgent_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            SetGroupNumPort();
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Button 1 saves; button 3 reloads the stored attempt when editing, or resets a new
            // form; other values do nothing.
            switch (Convert.ToInt32(e.Item.Value))
            {
                case 1:
                    Save();
                    break;
                case 3:
                    if (Request.QueryString["id"] != null)
                    { PopulateField(); }
                    else
                    { Reset(); }
                    break;
            }
        }
    }
}
