/*
 * Drives an admin page for one fax agent, chosen in a combo box, across seven tabs: general
 * settings, ports, dial rules, port monitor, port groups, licensed ports and agent groups.
 * Page_Load runs before every postback event handler and reads the selected agent into agentID, so
 * each handler works on that agent. Reset refreshes the licensed-port lists and then fills only
 * the selected tab. Grids load through Telerik NeedDataSource events, and toolbar handlers build
 * entity objects from form controls and pass them to an admin manager created on that request.
 * ViewState keeps two values across postbacks: the port table with its unsaved checkbox edits, and
 * the count of custom dial rules.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Threading;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Fax;
using FXC3.Log;

namespace SelreLio.Admin.Services
{
    public partial class Admin_Services_FaxAgent : AdminManagementBase
    {
        #region Private Member Variables

        /// <summary>
        /// Selected agent ID. It is not persisted; Page_Load rebuilds it from the combo box on each
        /// request. 0 means no agent exists, and most loaders skip their retrieval in that case.
        /// </summary>
        private int agentID = 0;
        /// <summary>
        /// The agent combo box is not a page-level control. Page_Load finds it inside the tlbMenu
        /// toolbar item whose value is "0".
        /// </summary>
        private RadComboBox ddlFaxAgent;
        /// <summary>
        /// Created in Page_Load on every request. PopulateConfigField, PopulateDRField and
        /// PopulateDataSource depend on it.
        /// </summary>
        private IObjRetrieval objRetr;
        /// <summary>
        /// Shared admin manager. Several handlers assign it just before use. DeleteDialingRules and
        /// SaveDialingRules do not create it; they rely on tlbAddRules_ButtonClick assigning it
        /// first.
        /// </summary>
        private IAdminManager adminMgr;
        /// <summary>
        /// Comma-terminated lists of checkbox client IDs built by grdFaxAgnt_ItemCreated, for
        /// example "id1,id2,". The initializers reset them on every request because the page object
        /// is new each time.
        /// </summary>
        private string send_id = "";
        private string receive_id = "";
        private string tone_id = "";
        #endregion

        #region Facility
        /// <summary>
        /// Entry point for every request. It sets agentID, which later handlers and Page_PreRender
        /// rely on.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
               
                // PreRender fires after the postback handlers, so Page_PreRender sees agentID
                // after any change a handler made, such as deleting an agent.
                this.PreRender += new EventHandler(Page_PreRender);
                // If the toolbar item or the combo is missing, this throws NullReferenceException,
                // and the generic catch below shows that as a notification.
                ddlFaxAgent = (RadComboBox)tlbMenu.FindItemByValue("0").FindControl("ddlFaxAgent");
                objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);

                if (!Page.IsPostBack)
                {                   
                    #region Retrieve agents data
                    // The dictionary returned for FaxAgents is bound directly. After DataBind the
                    // combo's SelectedValue is its first item.
                    IDictionary dict = DataRetrieval.GetGeneralDataSources(authUser.UserID,RetrieveTypes.FaxAgents,null);
                    ddlFaxAgent.DataSource = dict;
                    ddlFaxAgent.DataBind();

                    //if have some data
                    if (ddlFaxAgent.Items.Count > 0)
                        agentID = Convert.ToInt32(ddlFaxAgent.SelectedValue.Trim());
                    else
                    {
                        // With no agents, every action toolbar is disabled and agentID stays 0, so
                        // none of the save or delete paths can run.
                        tlbMenu.Enabled = false;
                        tlbSaveAgentInfo.Enabled = false;
                        tlbSavePort.Enabled = false;
                        tlbSaveRules.Enabled = false;
                        tlbSaveAgntGrp.Enabled = false;
                        tlbPortGrp.Enabled = false;
                        tlbMenuLP.Enabled = false;
                        tlbAddRules.Enabled = false; 

                        // Every localized message on this page uses the same pattern: the resource
                        // text when it exists, otherwise a built-in English fallback.
                        string strNoFA = GetLocalResourceObject("NoFA") == null ? "No fax agent setup!" : GetLocalResourceObject("NoFA").ToString().Trim();
                        notification.SetNotification(strNoFA, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                    }
                    #endregion
                    // Reset also runs with no agent. When agentID is 0 it posts the same "no fax
                    // agent" notice again and then fills the selected tab.
                    Reset();
                }
                else
                {
                    // On a postback the combo already holds the posted selection. agentID is
                    // therefore set before SelectedIndexChanged or any button handler runs, and
                    // those handlers see the newly chosen agent.
                    if (ddlFaxAgent.Items.Count > 0)
                        agentID = Convert.ToInt32(ddlFaxAgent.SelectedValue.Trim());
                }
            }
            catch (FXC3.FXCException ex)
            {
                // FXCException goes to the shared HandleException; any other exception shows only
                // its message in the top-right notification.
                HandleException(ex,notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        protected void Page_PreRender(object sender, EventArgs E)
        {
            // The client script runs only when an agent is selected. After the last agent is
            // deleted, agentID is 0 and the script is not emitted.
            if (agentID>0)
                ajxManager.ResponseScripts.Add("SetHeaderCheck();");
        }

        /// <summary>
        /// Save Fax agent general info
        /// </summary>
        protected void tlbSaveAgentInfo_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Only the toolbar button with value "1" saves; other buttons in this toolbar do
            // nothing here.
            if (e.Item.Value.Trim().Equals("1"))
            {
                // This local variable hides the adminMgr field; the field is not changed here.
                IAdminManager adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // Only the label, country code, area code, IP and pooling flag are sent. Server
                // name, driver, paths, status and port count are display fields filled by
                // PopulateConfigField.
                FaxAgent objFXA=new FaxAgent
                {
                    AgentID = agentID,
                    ServerLabel = txtFALbl.Text.Trim(),
                    CountryCode = txtCtryCode.Text.Trim(),
                    AreaCode = txtAreaCode.Text.Trim(),
                    ServerIP = txtFASvrIP.Text.Trim(),
                    IsFaxPoolingOn = chkFxNumPool.Checked
                };

                // This method has no try/catch, so an exception from the save leaves this handler
                // unhandled.
                adminMgr.SaveFaxAgent(objFXA);
                notification.SetNotification(GetLocalResourceObject("ResultConfigSaved") == null ? "Fax agent info saved." : GetLocalResourceObject("ResultConfigSaved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }

        }
        /// <summary>
        /// Populate Fax agent Config, member of "General" page like server/configuration path and also config faxnumberpooling
        /// </summary>
        private void PopulateConfigField()
        {
            try
            { 
                // A null result clears every general field and the utilization box, so the tab
                // never shows a previous agent's data.
                FaxAgent fa = objRetr.GetFaxAgentByID(agentID);
                if (fa != null)
                {
                    txtFASvrNm.Text = fa.ServerName;
                    txtFASvrIP.Text = fa.ServerIP;
                    txtFALbl.Text = fa.ServerLabel;
                    txtFxDvr.Text = fa.FaxDriverType;
                    txtSvcPath.Text = fa.ServicePath;
                    txtCfgPath.Text = fa.ConfigurationPath; //config
                    txtCtryCode.Text = fa.CountryCode;
                    txtAreaCode.Text = fa.AreaCode;
                    // Nested conditional: IsActive picks between running and stopped text, and
                    // each uses its resource string when present, otherwise "Running" or
                    // "Stopped".
                    txtCurrStat.Text = fa.IsActive ? GetLocalResourceObject("strRunning") == null ? "Running" : GetLocalResourceObject("strRunning").ToString() : GetLocalResourceObject("strStopped") == null ? "Stopped" : GetLocalResourceObject("strStopped").ToString();
                    txtTtlPort.Text = fa.NumOfPorts.ToString();
                    chkFxNumPool.Checked = fa.IsFaxPoolingOn; //config
                                      
                    // The utilization box sits in the port toolbar's template item "0". The null
                    // check covers the case where that control is not found.
                    RadTextBox ts = (RadTextBox)tlbSavePort.FindItemByValue("0").FindControl("txtFAUtiliz");
                    if (ts != null)
                        ts.Text=fa.Utilization.ToString();
                }
                else
                {
                    txtFASvrNm.Text = string.Empty;
                    txtFASvrIP.Text = string.Empty;
                    txtFALbl.Text = string.Empty;
                    txtFxDvr.Text = string.Empty;
                    txtSvcPath.Text = string.Empty;
                    txtCfgPath.Text = string.Empty;
                    txtCtryCode.Text = string.Empty;
                    txtAreaCode.Text = string.Empty;
                    txtCurrStat.Text = string.Empty;
                    txtTtlPort.Text = string.Empty;
                    chkFxNumPool.Checked = false; //config

                    RadTextBox ts = (RadTextBox)tlbSavePort.FindItemByValue("0").FindControl("txtFAUtiliz");
                    if (ts != null)
                        ts.Text = string.Empty;
                }
 
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region Port
        /// <summary>
        /// The grid always binds through PortDt, so rebinds and paging keep the checkbox edits
        /// captured from the current grid rows.
        /// </summary>
        protected void grdFaxAgnt_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                grdFaxAgnt.DataSource = PortDt;
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        protected void grdFaxAgnt_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // For the header row, the script variables hdrSend, hdrReceive and hdrTone receive the
            // client IDs of the three header checkboxes.
            if (e.Item is GridHeaderItem)
            {
                // The header is fetched from MasterTableView's header items rather than cast from
                // e.Item; index 0 assumes exactly one header row.
                GridHeaderItem headerItem = (GridHeaderItem)grdFaxAgnt.MasterTableView.GetItems(GridItemType.Header)[0];
                ajxManager.ResponseScripts.Add(string.Format("hdrSend='{0}';hdrReceive='{1}';hdrTone='{2}';",
                                                                  headerItem.FindControl("chkHdrSendEnabled").ClientID,
                                                                  headerItem.FindControl("chkHdrRecvEnabled").ClientID,
                                                                  headerItem.FindControl("chkHdrToneDetectEnabled").ClientID));
            }
            else if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                // Each data row's edit image calls showWin with the row's channel ID. The ID is
                // inserted unquoted, so the script expects a number.
                System.Web.UI.WebControls.Image img = item["edit"].Controls[0] as System.Web.UI.WebControls.Image;
                img.Attributes.Add("onclick", string.Format("showWin({0})", item["xChannelID"].Text.Trim()));
                img.Style.Add("cursor", "pointer");
            }
            
        }
        /// <summary>
        /// ItemCreated fires whenever rows are created, both on a fresh bind and when rows are
        /// rebuilt from ViewState on a postback. The same row can therefore pass through here more
        /// than once per request.
        /// </summary>
        protected void grdFaxAgnt_ItemCreated(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                string id = dataItem["xSendEnabled"].FindControl("chkSendEnabled").ClientID;
                // The Contains check adds each client ID once. For example, two rows with IDs "a"
                // and "b" yield send_id "a,b," even if ItemCreated fires twice for each row.
                send_id += send_id.Contains(id) ? "" : id + ",";

                id = dataItem["xReceiveEnabled"].FindControl("chkRecvEnabled").ClientID;
                receive_id += receive_id.Contains(id) ? "" : id + ",";

                id = dataItem["xToneDetectEnabled"].FindControl("chkToneDetectEnabled").ClientID;
                tone_id += tone_id.Contains(id) ? "" : id + ",";

                // One script is queued per data row, each holding the lists so far. Scripts run in
                // order, so the last one leaves the complete lists in the client variables.
                ajxManager.ResponseScripts.Add(string.Format("send_id='{0}'; receive_id='{1}'; tone_id='{2}';",send_id, receive_id, tone_id));
            }
            
        }
        protected void tlbSavePort_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Only the button with value "1" saves the port settings.
            if (e.Item.Value.Trim().Equals("1"))
            {
                IAdminManager adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                List<FaxChannel> channelLst = new List<FaxChannel>(); 
                // Reading PortDt first copies the current grid checkbox states into the table, so
                // the saved values include the user's unsaved edits.
                DataTable chDt = PortDt;

                foreach (DataRow dr in chDt.Rows)
                {
                    // Each field is parsed from its column's string form; Convert.ToBoolean
                    // accepts "True" and "False". xEnabled comes from the table as loaded, because
                    // PortDt copies only the send, receive and tone-detect checkboxes.
                    FaxChannel channel = new FaxChannel()
                    {
                        ChannelID = Convert.ToInt32(dr["xChannelID"].ToString().Trim()),
                        PortNo = Convert.ToInt32(dr["xPortNo"].ToString().Trim()),
                        AgentID = agentID,
                        Enabled = Convert.ToBoolean(dr["xEnabled"].ToString().Trim()),
                        SendEnabled = Convert.ToBoolean(dr["xSendEnabled"].ToString().Trim()),
                        ReceiveEnabled = Convert.ToBoolean(dr["xReceiveEnabled"].ToString().Trim()),
                        ToneDetectEnabled = Convert.ToBoolean(dr["xToneDetectEnabled"].ToString().Trim())  
                    };  

                    channelLst.Add(channel);
                }

                // The database is updated first, then the same list is pushed to the running
                // agent.
                adminMgr.UpdateChannelListPermission(channelLst);
                ApplyToAgent(channelLst);
                // This notice is set after ApplyToAgent returns, whether or not ApplyToAgent
                // posted an error notice.
                notification.SetNotification(GetLocalResourceObject("ResultPortSaved") == null ? "Fax agent port settings saved." : GetLocalResourceObject("ResultPortSaved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }

        }
        /// <summary>
        /// Port table cached in ViewState. The getter merges the grid's checkbox states into it on
        /// every read and writes it back. Setting it to null drops the cache, so the next read
        /// fetches the table again.
        /// </summary>
        private DataTable PortDt
        {
            get
            {
                object _d = ViewState["PortDt"];
                DataTable dtRet = new DataTable();

                // With no cached table, the table is fetched for agentID when it is positive;
                // otherwise an empty DataTable is returned.
                if (_d == null)
                {
                    if (agentID > 0)
                    {
                        IGridRetrieval gridRet = ProviderBP.CreateGridRetrieval(authUser.UserID);
                        dtRet = gridRet.GetChannelDt(agentID);
                    }
                }
                else
                {
                    // user already changed data in the box,
                    dtRet = _d as DataTable;
                }

                // On first load the grid has no items, so the fetched table is returned as is. On
                // postbacks each grid row is matched to its table row by xChannelID, and the three
                // checkbox values overwrite that row.
                foreach (GridDataItem gItem in grdFaxAgnt.Items)
                {
                    foreach (DataRow dr in dtRet.Rows)
                    {
                        if (gItem["xChannelID"].Text.Trim().Equals(dr["xChannelID"].ToString().Trim()))
                        {                          
                            CheckBox cbSend = gItem["xSendEnabled"].FindControl("chkSendEnabled") as CheckBox;
                            CheckBox cbReceive = gItem["xReceiveEnabled"].FindControl("chkRecvEnabled") as CheckBox;
                            CheckBox cbToneDetect = gItem["xToneDetectEnabled"].FindControl("chkToneDetectEnabled") as CheckBox;

                            dr["xSendEnabled"] = cbSend.Checked;
                            dr["xReceiveEnabled"] = cbReceive.Checked;
                            dr["xToneDetectEnabled"] = cbToneDetect.Checked;
                            // Channel IDs are treated as unique, so the search stops at the first
                            // matching row.
                            break;
                        }
                    }
                }

                // Written back on every read, so the next postback starts from the merged table
                // rather than from a new fetch.
                ViewState["PortDt"] = dtRet;
                return dtRet;
            }
            set { ViewState["PortDt"] = value; }
        }
        /// <summary>
        /// Sends each channel's flags to the live agent. It first reads the agent's address, port,
        /// the xEFDR flag and port count from the first row of its info table, and then opens a
        /// FaxAgentCall.
        /// </summary>
        private void ApplyToAgent(List<FaxChannel> channels)
        {
            // Defaults are kept if the info lookup fails. The second block still runs with these
            // empty values, and any failure there is reported by its own catch.
            string faIP = string.Empty;
            string faPort = string.Empty;
            bool islb = false;
            int tc = 0;

            try
            {
                // Only row 0 is read. An empty table throws IndexOutOfRangeException, which the
                // generic catch below logs and reports.
                DataTable dt = DataRetrieval.GetFaxAgentInfo(agentID.ToString());
                faIP=dt.Rows[0]["xServerIP"].ToString();
                faPort = dt.Rows[0]["xServerPort"].ToString();
                islb = Convert.ToBoolean(dt.Rows[0]["xEFDR"]);
                tc = Convert.ToInt32(dt.Rows[0]["xNumPorts"].ToString());
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                // A failed info lookup is logged as Moderate. A failed apply below is logged as
                // Critical.
                LoggerManager.LogError(ex, ErrorGroup.Network, ErrorLevel.Moderate);
                notification.SetNotification("Retrieve FA Info Error: " + ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);    
            }

            try
            {
                // The using block disposes the FaxAgentCall even if a configure call throws
                // partway through the channel list.
                using (FaxAgentCall fxc = new FaxAgentCall(faIP, faPort, islb))
                {
                    foreach (FaxChannel ch in channels)
                    {
                        // For each channel, four calls are made in this order: receive, send, tone
                        // detect, then channel enable. All are addressed by port number, not
                        // channel ID.
                        fxc.ConfigureReceiveEnabled(ch.PortNo, ch.ReceiveEnabled);
                        fxc.ConfigureSendEnabled(ch.PortNo, ch.SendEnabled);
                        fxc.ConfigureToneDetectEnabled(ch.PortNo, ch.ToneDetectEnabled);
                        fxc.ConfigureEnableChan(ch.PortNo, ch.Enabled);
                    }
                }
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.Network, ErrorLevel.Critical);
                // The notice suggests checking that the FaxAgent service is running. Both failure
                // paths pass through here unless the error is an FXCException.
                notification.SetNotification("Apply to FA Error: " + ex.Message + ". Make sure FaxAgent service is running.", FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void grdDR_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                // An empty table is bound first, so the grid renders empty when there is no agent
                // or when the fetch throws.
                grdDR.DataSource = new DataTable();
                if (agentID > 0)
                {
                    IGridRetrieval gridRet = ProviderBP.CreateGridRetrieval(authUser.UserID);
                    DataTable dt = gridRet.GetAgentCustomDialRuleDt(agentID);

                    // The rule count is stored in ViewState so that later requests can build the
                    // move prompt in grdDR_ItemDataBound.
                    TotalCustomDialRules = dt.Rows.Count;
                    // The range validator is set to 1..count. For example, 5 rules gives the
                    // message "Out of range (between 1 and 5)". With 0 rules, the validator keeps
                    // its previous settings.
                    if(TotalCustomDialRules>0)
                    {
                        rvMoveRule.MinimumValue = "1";
                        rvMoveRule.MaximumValue = TotalCustomDialRules.ToString();
                        string strMi = GetLocalResourceObject("strOutOfRange") == null ? "Out of range (between 1 and {0})" : GetLocalResourceObject("strOutOfRange").ToString();
                        rvMoveRule.ErrorMessage = string.Format(strMi, TotalCustomDialRules.ToString());
                    }

                    grdDR.DataSource = dt;
                }
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        /// <summary>
        /// Wires each row's Move cell to a client prompt that shows the row's current sequence and
        /// the allowed range.
        /// </summary>
        protected void grdDR_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = e.Item as GridDataItem;
                System.Web.UI.WebControls.Image img = item["Move"].Controls[0] as System.Web.UI.WebControls.Image;

                // With sequence 3 and 5 rules, the title reads "Seq 3: Please enter a sequence to
                // move between 1 and 5". TotalCustomDialRules is set in NeedDataSource before rows
                // are bound, so the count is current.
                string strSeq = GetLocalResourceObject("strSeq") == null ? "Seq {0}:" : GetLocalResourceObject("strSeq").ToString();
                string seqName = string.Format(strSeq, item["xSeq"].Text.Trim());
                string strMoveDR = GetLocalResourceObject("strMoveDialRule") == null ? "Please enter a sequence to move between 1 and {0}" : GetLocalResourceObject("strMoveDialRule").ToString();
                string _msg = string.Format(strMoveDR, TotalCustomDialRules.ToString());
                string title = string.Format("{0} {1}", seqName, _msg);
                // The call passes the image's client ID, the title and the row's custom ID, all
                // inside single quotes.
                string js = string.Format("showDRMove('{0}', '{1}', '{2}')", img.ClientID, title, item["xCustomID"].Text.Trim());

                item["Move"].Attributes.Add("onclick", js);
            }
            
        }
        /// <summary>
        /// The grid command name carries a target sequence number. Names that do not parse as an
        /// integer, such as built-in grid commands, are ignored here.
        /// </summary>
        protected void grdDR_ItemCommand(object sender, GridCommandEventArgs e)
        {
            try
            {
                int chgSeq = 0;
                if (int.TryParse(e.CommandName.Trim(), out chgSeq))
                {
                    adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                    // The row's custom ID and the parsed number go to the swap, and then the grid
                    // reloads so that rows and the rule count reflect the new order.
                    int customID = Convert.ToInt32(((GridDataItem)e.Item as GridDataItem)["xCustomID"].Text.Trim());
                    adminMgr.SwapAgentCustomDialingRule(customID, chgSeq);
                    grdDR.Rebind();
                }
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        protected void tlbAddRules_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // The button value must be numeric; otherwise Convert.ToInt32 throws, and this method
            // does not catch it.
            int cmdID = Convert.ToInt32(e.Item.Value.Trim());
            // The field is assigned here because SaveDialingRules and DeleteDialingRules use
            // adminMgr without creating it.
            adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);

            switch (cmdID)
            {
                // Value 16 adds a rule and value 8 deletes the selected rules. Any other value
                // only rebinds the grid.
                case 16:
                    SaveDialingRules();
                    break;
                case 8:
                    DeleteDialingRules();
                    break;
                default:
                    break;
            }
            grdDR.Rebind();
        }
        protected void btnMoveRule_Click(object sender, EventArgs e)
        {
            try
            {
                // The move button shares a naming container with the hidden custom ID and the
                // sequence box, so both are found through btn.Parent.
                RadButton btn = sender as RadButton;
                HiddenField hfCustomID = btn.Parent.FindControl("hfCustomID") as HiddenField;
                RadNumericTextBox txtMoveRule = btn.Parent.FindControl("txtMoveRule") as RadNumericTextBox;

                // An empty sequence skips the move, but the grid still rebinds.
                if (!string.IsNullOrWhiteSpace(txtMoveRule.Text.Trim()))
                {
                    adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                    // The hidden field holds the rule's custom ID and the text box holds the new
                    // sequence; both must parse as integers.
                    adminMgr.MoveAgentCustomDialingRule(Convert.ToInt32(hfCustomID.Value.Trim()), Convert.ToInt32(txtMoveRule.Text));
                }
                grdDR.Rebind();
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        /// <summary>
        /// Change active state
        /// </summary>
        protected void chkIsActive_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                CheckBox chkActive = (CheckBox)sender;
                // The checkbox sits in a grid row, so its NamingContainer is that row, which
                // carries the rule's xCustomID.
                GridDataItem item = (GridDataItem)chkActive.NamingContainer;
                int customID = Convert.ToInt32(item["xCustomID"].Text.Trim());

                // Only CustomID and IsActive are set. The same save call SaveDialingRules uses for
                // a full new rule receives this object. The grid is not rebound afterward.
                AgentCustomRule rule = new AgentCustomRule()
                {
                    CustomID = customID,
                    IsActive = chkActive.Checked
                };

                adminMgr.SaveAgentCustomDialingRule(rule);
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        protected void tlbSaveRules_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Only the button with value "1" saves the prefixes and suffixes.
            if (e.Item.Value.Trim().Equals("1"))
            {
                IAdminManager adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // All eight prefix and suffix boxes are sent together, trimmed, as one dialing
                // rule for agentID.
                DialingRule objDR = new DialingRule
                {
                    AgentID = agentID,
                    IntlDialPrefix = txtIntlDialPre.Text.Trim(),
                    DomesticDialPrefix = txtDomDialPre.Text.Trim(),
                    CustomDialPrefix = txtCustDialPre.Text.Trim(),
                    RawDialPrefix = txtRawDialPre.Text.Trim(),
                    IntlDialSuffix = txtIntlDialSuf.Text.Trim(),
                    DomesticDialSuffix = txtDomDialSuf.Text.Trim(),                    
                    CustomDialSuffix = txtCustDialSuf.Text.Trim(),
                    RawDialSuffix = txtRawDialSuf.Text.Trim()
                };

                adminMgr.SaveDialingRule(objDR);
                notification.SetNotification(GetLocalResourceObject("ResultDialRlSaved") == null ? "Prefix/Suffix saved." : GetLocalResourceObject("ResultDialRlSaved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        /// <summary>
        /// member of "Dial Rules" page,
        /// </summary>
        private void PopulateDRField()
        {
            try
            {
                // Unlike PopulateConfigField, a null rule leaves the eight boxes unchanged rather
                // than clearing them.
                DialingRule rule = objRetr.GetDialingRuleByAgent(agentID);
                if (rule != null)
                {
                    txtIntlDialPre.Text = rule.IntlDialPrefix;
                    txtDomDialPre.Text = rule.DomesticDialPrefix;
                    txtCustDialPre.Text = rule.CustomDialPrefix;
                    txtRawDialPre.Text = rule.RawDialPrefix;
                    txtIntlDialSuf.Text = rule.IntlDialSuffix;
                    txtDomDialSuf.Text = rule.DomesticDialSuffix;                    
                    txtCustDialSuf.Text = rule.CustomDialSuffix;
                    txtRawDialSuf.Text = rule.RawDialSuffix;
                }
               
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        /// <summary>
        /// to get total dial rules for fax agent
        /// </summary>
        private int TotalCustomDialRules
        {
            get
            {
                // Returns 0 until grdDR_NeedDataSource has stored a count; the count survives
                // postbacks in ViewState.
                object _c = ViewState["TotalCustomDialRules"];
                if (_c == null)
                    return 0;
                else
                    return (int)_c;
            }
            set
            {
                ViewState["TotalCustomDialRules"] = value;
            }
        }
        /// <summary>
        /// Delete dial rules
        /// </summary>
        private void DeleteDialingRules()
        {

            try
            {
                List<int> lstIDs = new List<int>();
                // IDs come from the grid's selected rows; with nothing selected, an empty list is
                // passed to the delete call.
                foreach (GridDataItem dr in grdDR.SelectedItems)
                {
                    lstIDs.Add(Convert.ToInt32(dr["xCustomID"].Text.Trim()));
                }
                
                // adminMgr must already be assigned; tlbAddRules_ButtonClick does this before
                // calling here.
                adminMgr.DeleteAgentCustomDialingRuleList(lstIDs);
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

        }
        /// <summary>
        /// Save dial rules
        /// </summary>
        private void SaveDialingRules()
        {

            try
            {
                // The dial string, type combo and value box all sit in the add-rule toolbar's
                // template item "0".
                RadTextBox txtDialStr = tlbAddRules.FindItemByValue("0").FindControl("txtDialStr") as RadTextBox;
                RadComboBox ddlCustDRType = tlbAddRules.FindItemByValue("0").FindControl("ddlCustDRType") as RadComboBox;
                RadTextBox txtCustDRValue = tlbAddRules.FindItemByValue("0").FindControl("txtCustDRValue") as RadTextBox;

                // Type "r" fills ReplaceWith and "a" fills AppendWith, compared without regard to
                // case; the other is left null. A new rule always starts active.
                AgentCustomRule rule = new AgentCustomRule()
                {
                    AgentID = agentID,
                    DialString = txtDialStr.Text.Trim(),
                    ReplaceWith = ddlCustDRType.SelectedValue.Trim().ToLowerInvariant().Equals("r") ? txtCustDRValue.Text.Trim() : null,
                    IsActive = true, //default for an new record
                    AppendWith = ddlCustDRType.SelectedValue.Trim().ToLowerInvariant().Equals("a") ? txtCustDRValue.Text.Trim() : null
                };

                // After the save, the inputs are reset and the type combo returns to its first
                // entry. A type other than "r" or "a" leaves both ReplaceWith and AppendWith null.
                adminMgr.SaveAgentCustomDialingRule(rule);
                txtDialStr.Text = string.Empty;
                ddlCustDRType.SelectedIndex = 0;
                txtCustDRValue.Text = string.Empty;
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

        }
        #endregion

        #region Port Monitor
        protected void grdAM_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                // Starts as an empty table so the monitor grid renders with no agent. When an
                // agent is selected, the channel table is fetched again on each bind instead of
                // using PortDt, so unsaved checkbox edits from the port tab do not appear here.
                grdAM.DataSource = new DataTable();
                if (agentID > 0)
                {
                    IGridRetrieval gridRet = ProviderBP.CreateGridRetrieval(authUser.UserID);
                    grdAM.DataSource = gridRet.GetChannelDt(agentID);
                }
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region Port group
        protected void grdPG_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                // Empty table first, then the agent's channel groups when agentID is positive.
                grdPG.DataSource = new DataTable();
                if (agentID > 0)
                {
                    IGridRetrieval gridRet = ProviderBP.CreateGridRetrieval(authUser.UserID);
                    grdPG.DataSource = gridRet.GetChannelGroupDt(agentID);
                }
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        protected void grdPG_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // Command "1" loads a group into the editor. A non-empty CommandArgument is used as a
            // key into the owner table's Items; otherwise the row that raised the command is used.
            if (e.CommandName.Trim().Equals("1"))
            {
                GridDataItem item = e.Item as GridDataItem;
                if (!string.IsNullOrWhiteSpace(e.CommandArgument.ToString().Trim()))
                    item = e.Item.OwnerTableView.Items[e.CommandArgument.ToString().Trim()];
                    
                PopulatePG(item);
            }
        }
        protected void tlbPortGrp_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Button values: 1 saves, 8 deletes, 3 clears. The button value must be numeric,
            // because Convert.ToInt32 here is not caught.
            int cmdID = Convert.ToInt32(e.Item.Value.Trim());

            switch (cmdID)
            {
                case 1:
                    SavePG();
                    break;
                case 8:
                    DeletePG();
                    break;
                case 3: //Clear
                    // Clear first reloads the unassigned-port list for agentID.
                    lbxUnassigned.DataSource = DataRetrieval.GetAgentDataSources(authUser.UserID, RetrieveTypes.GetPGUnassignedPorts, agentID);
                    lbxUnassigned.DataBind();

                    // An empty hidden group ID means the editor is in new-group mode, so clear
                    // empties it. When a group is being edited, the form is refilled from that
                    // group's grid row, which discards unsaved edits.
                    if (string.IsNullOrWhiteSpace(hfChannelGrpID.Value.Trim()))
                    {
                        txtGrpDesc.Text = string.Empty;
                        txtGrpName.Text = string.Empty;
                        lbxGrpPorts.Items.Clear();
                    }
                    else
                    {
                        foreach (GridDataItem item in grdPG.Items)
                        {
                            if (item["xChannelGrpID"].Text.Trim().Equals(hfChannelGrpID.Value.Trim()))
                            {
                                PopulatePG(item);
                                break;
                            }
                        }
                    }
                   
                    break;
                default:
                    break;
            }
            // Every button ends with a rebind, so saves and deletes show up in the group grid.
            grdPG.Rebind();
        }
        /// <summary>
        /// Save port group
        /// </summary>
        private void SavePG()
        {
            try
            {
                FaxChannelGroup chGrp = new FaxChannelGroup
                {
                    AgentID = agentID,
                    ChannelGrpDesc = txtGrpDesc.Text.Trim(),
                    ChannelGrpName = txtGrpName.Text.Trim()
                };

                string _strRes;               
                // A non-empty hidden group ID updates that group and keeps the "saved" message. An
                // empty one leaves ChannelGrpID at its default and uses the "new group" message.
                if (!string.IsNullOrWhiteSpace(hfChannelGrpID.Value.Trim()))
                {
                    chGrp.ChannelGrpID = Convert.ToInt32(hfChannelGrpID.Value.Trim());
                    _strRes = GetLocalResourceObject("ResultPortGrpSaved") == null ? "Port group saved." : GetLocalResourceObject("ResultPortGrpSaved").ToString();
                }
                else
                {
                    _strRes = GetLocalResourceObject("ResultPortGrpSavedNew") == null ? "New port group saved." : GetLocalResourceObject("ResultPortGrpSavedNew").ToString();
                }

                List<int> lstIDs = new List<int>();
                // Every item left in the group's port list is sent, whether or not it is selected,
                // and each value must parse as an integer channel ID.
                foreach (RadListBoxItem itm in lbxGrpPorts.Items)
                {
                    lstIDs.Add(Convert.ToInt32(itm.Value.Trim()));
                }
                 
                adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                adminMgr.SaveChannelGrp(chGrp,lstIDs);
                notification.SetNotification(_strRes, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                // Clearing returns the editor to new-group mode after a successful save.
                ClearFields();
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        private void ClearFields()
        {
            //Clear
            txtGrpDesc.Text = string.Empty;
            // Name editing is unlocked again because PopulatePG locks it while an existing group
            // is edited.
            txtGrpName.ReadOnly = false; //enable
            txtGrpName.Text = string.Empty;
            lbxGrpPorts.Items.Clear();
            // An empty hidden ID is the marker SavePG and tlbPortGrp_ButtonClick use to recognize
            // new-group mode.
            hfChannelGrpID.Value = string.Empty;
        }
        /// <summary>
        /// Delete port group
        /// </summary>
        private void DeletePG()
        {
            try
            {
                List<int> groupIDs = new List<int>();
                // IDs come from the grid's selected rows; with none selected, an empty list is
                // passed.
                foreach (GridDataItem dr in grdPG.SelectedItems)
                {
                    groupIDs.Add(Convert.ToInt32(dr["xChannelGrpID"].Text.Trim()));
                }
                
                adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                adminMgr.DeleteChannelGrpList(groupIDs);
                notification.SetNotification(GetLocalResourceObject("ResultRemovedPortGrp") == null ? "Port group(s) is deleted." : GetLocalResourceObject("ResultRemovedPortGrp").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);

                // After a delete, the unassigned-port list is reloaded and the editor is cleared.
                lbxUnassigned.DataSource = DataRetrieval.GetAgentDataSources(authUser.UserID, RetrieveTypes.GetPGUnassignedPorts, agentID);
                lbxUnassigned.DataBind();
                ClearFields();
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

        }
        /// <summary>
        /// Loads a grid row into the editor in edit mode: the hidden ID is set, the name is locked,
        /// and the group's ports are fetched by that ID string.
        /// </summary>
        private void PopulatePG(GridDataItem itm)
        {
            hfChannelGrpID.Value = itm["xChannelGrpID"].Text.Trim();
            txtGrpName.Text = itm["xChannelGrpName"].Text.Trim();
            txtGrpName.ReadOnly = true;
            txtGrpDesc.Text = itm["xChannelGrpDesc"].Text.Trim();
            lbxGrpPorts.DataSource = DataRetrieval.GetGeneralDataSources(authUser.UserID, RetrieveTypes.GetPGPortIDs, hfChannelGrpID.Value.Trim());
            lbxGrpPorts.DataBind();
        }
        #endregion

        #region Licensed port
        /// <summary>
        /// Button value 1 saves the licensed assignment, and 3 only refreshes. PopulateDataSource
        /// runs afterward in every case, including after a failed save.
        /// </summary>
        protected void tlbMenuLP_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int cmdID = Convert.ToInt32(e.Item.Value.Trim());
            switch (cmdID)
            {
                case 1:
                    try
                    {
                        adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                        List<LicChannel> assName = new List<LicChannel>();

                        // Each item in the licensed list is sent with IsLicensed true. Items in
                        // the unlicensed list are not part of this list.
                        foreach (RadListBoxItem l in lbxLicensed.Items)
                        {
                            //Record each changes.
                            assName.Add(new LicChannel 
                            {
                                AgentID = agentID,
                                ChannelID = Convert.ToInt32(l.Value.Trim()),
                                IsLicensed=true
                            });
                        }

                        adminMgr.AssignLicChannelList(assName);
                        notification.SetNotification(GetLocalResourceObject("ResultLicensePortSaved") == null ? "Licensed port is assigned." : GetLocalResourceObject("ResultLicensePortSaved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                        // The port grid is rebound so that it reflects the new licensing.
                        grdFaxAgnt.Rebind();
                    }
                    catch (FXC3.FXCException ex)
                    {
                        HandleException(ex, notification);
                    }
                    catch (Exception ex)
                    {
                        notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                    }

                    break;
                case 3: //Refresh
                    break;
                default:
                    break;
            }
            PopulateDataSource();
        }
        #endregion

        #region Agent Group
        /// <summary>
        /// Only value 1 saves. The checked items in the group list become the group members of
        /// agentID.
        /// </summary>
        protected void tlbSaveAgntGrp_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int cmdID = Convert.ToInt32(e.Item.Value.Trim());
            switch (cmdID)
            {
                case 1: //Save
                    try
                    {
                        adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                        List<int> addedID = new List<int>();
                        // Only checked items are collected; unchecked agents are not in the list
                        // passed to CreateAgentGroup.
                        foreach (RadListBoxItem l in lbxAgntGrp.CheckedItems)
                        {
                            addedID.Add(Convert.ToInt32(l.Value.Trim()));
                        }

                        adminMgr.CreateAgentGroup(agentID, addedID);
                        string strRes = GetLocalResourceObject("ResultAgntGrpSaved") == null ? "Fax agent group is saved." : GetLocalResourceObject("ResultAgntGrpSaved").ToString().Trim();
                        notification.SetNotification(strRes, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    }
                    catch (FXC3.FXCException ex)
                    {
                        HandleException(ex, notification);
                    }
                    catch (Exception ex)
                    {
                        notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Populate agent group
        /// </summary>
        private void PopulateAgentGrp()
        {
            try
            {
                // A separate retrieval object is created here; objRetr is not used.
                IObjRetrieval grpRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                List<FaxAgentGroup> faGroup = grpRetr.GetAgentGroupList(agentID);
                lbxAgntGrp.DataSource = faGroup;
                lbxAgntGrp.DataBind();

                // Each entry marked InGroup is checked in the list box by its AgentID. If no item
                // has that value, FindItemByValue returns null and the generic catch reports the
                // error.
                foreach (FaxAgentGroup ag in faGroup)
                {
                    if (ag.InGroup)
                    {
                        lbxAgntGrp.FindItemByValue(ag.AgentID.ToString().TrimEnd()).Checked = true;
                    }
                }
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region Common
        /// <summary>
        /// Loads the licensed, unlicensed and unassigned port lists for agentID in one call, and
        /// shows how many licenses are not yet used.
        /// </summary>
        private void PopulateDataSource()
        {
            #region Licensed port

            List<RetrieveTypes> rt = new List<RetrieveTypes>();
            rt.Add(RetrieveTypes.GetLicChannelLstByAgent);
            rt.Add(RetrieveTypes.GetUnLicChannelLstByAgent);
            rt.Add(RetrieveTypes.GetPGUnassignedPorts);

            // The results come back in request order: index 0 is licensed, 1 is unlicensed and 2
            // is unassigned ports.
            List<IDictionary> ltDict = DataRetrieval.GetAgentDataSources(authUser.UserID, rt, agentID);
            lbxLicensed.DataSource = ltDict[0];
            lbxUnlicensed.DataSource = ltDict[1];
            lbxUnassigned.DataSource = ltDict[2];

            lbxUnlicensed.DataBind();
            lbxUnassigned.DataBind();
            lbxLicensed.DataBind();

            // Label shows total licensed ports minus the licensed list's count. For example, 8
            // licenses and 5 listed ports display "[3]".
            if (agentID > 0)
            {
                int ttlLicPort = objRetr.GetTotalLicensedPort(agentID);
                hfTotalLic.Value = ttlLicPort.ToString();
                int diffL = ttlLicPort - lbxLicensed.Items.Count;
                lblUnlicensed.Text = string.Format("[{0}]", diffL);
            }
            #endregion
        }
        /// <summary>
        /// To Reset fax agent page, populate data field and gird
        /// </summary>
        private void Reset()
        {
            // The port lists are refreshed on every reset, whatever tab is selected.
            PopulateDataSource();

            //No fax agent
            if (agentID == 0)
            {
                string strNoFA = GetLocalResourceObject("NoFA") == null ? "No fax agent setup!" : GetLocalResourceObject("NoFA").ToString().Trim();
                notification.SetNotification(strNoFA, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

            //Populate data based on tab
            int tcID = Convert.ToInt32(tsFaxAgent.SelectedTab.Value.Trim());
            // Only the selected tab's data is loaded, so other tabs refresh when they are clicked.
            // Tab values 1 to 7 map to the cases below.
            switch (tcID)
            {
                case 1://Config
                    PopulateConfigField();
                    break;
                case 2://Port
                    // Dropping the cached port table makes the grid fetch channels for the current
                    // agent instead of reusing a table cached for a previous agent.
                    PortDt = null; //clear
                    grdFaxAgnt.Rebind(); 
                    break;
                case 3://Dial rules
                    grdDR.Rebind();
                    PopulateDRField();
                    break;
                case 4://Port monitor
                    grdAM.Rebind();
                    break;
                case 5://Port group
                    grdPG.Rebind();
                    break;
                case 6://Licensed port
                    // The licensed-port tab needs nothing more, because PopulateDataSource has
                    // already filled its lists.
                    break;
                case 7://Agent group
                    PopulateAgentGrp();
                    break;
                default:
                    break;
            }
        }
        protected void tsFaxAgent_TabClick(object sender, RadTabStripEventArgs e)
        {
            // agentID is already set by Page_Load, so Reset loads the clicked tab for the current
            // agent.
            Reset();
        }
        protected void ddlFaxAgent_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Page_Load has already read the new selection into agentID, so Reset loads the new
            // agent's data into the current tab.
            Reset();
        }
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Value 3 refreshes and value 8 removes the current agent. Any value ends with Reset,
            // so a refresh only reloads the current tab.
            int cmdID = Convert.ToInt32(e.Item.Value.Trim());
            switch (cmdID)
            {
                case 3://Refresh
                    break;
                case 8://Remove
                    try
                    {
                        // Delete runs only when an agent is selected.
                        if (agentID > 0) //remove only if have one
                        {
                            adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                            adminMgr.DeleteFaxAgent(agentID);
                            // After the delete, the agent list is reloaded, and the first
                            // remaining agent becomes the selection and agentID.
                            IDictionary dict = DataRetrieval.GetGeneralDataSources(authUser.UserID, RetrieveTypes.FaxAgents, null);
                            ddlFaxAgent.DataSource = dict;
                            ddlFaxAgent.DataBind();
                            if (ddlFaxAgent.Items.Count > 0)
                                agentID = Convert.ToInt32(ddlFaxAgent.SelectedValue.Trim());
                            else
                            {
                                // With no agents left, agentID is set to 0 and the toolbars are
                                // disabled, the same way Page_Load does on first load.
                                agentID = 0;
                                ddlFaxAgent.Text = string.Empty;
                                tlbMenu.Enabled = false;
                                tlbSaveAgentInfo.Enabled = false;
                                tlbSavePort.Enabled = false;
                                tlbSaveRules.Enabled = false;
                                tlbSaveAgntGrp.Enabled = false;
                                tlbPortGrp.Enabled = false;
                                tlbMenuLP.Enabled = false;
                                tlbAddRules.Enabled = false;
                                string strNoFA =GetLocalResourceObject("NoFA")==null?"No fax agent setup!":GetLocalResourceObject("NoFA").ToString().Trim();
                                notification.SetNotification(strNoFA, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                            }
                        }
                    }
                    catch (FXC3.FXCException ex)
                    {
                        HandleException(ex, notification);
                    }
                    catch (Exception ex)
                    {
                        notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                    }
                    break;
                default:
                    break;
            }
            // Reset runs with the updated agentID, so the tab shows the newly selected agent or,
            // with none left, the no-agent notice.
            Reset();
        }
        #endregion
    }
}
