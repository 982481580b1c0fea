/*
 * Edits one fax channel's port settings and then pushes the same settings to the fax agent that
 * owns the channel. On the first request, PopulateField loads the channel named by the "id" query
 * value, fills the form and copies the agent, module and port numbers into hidden fields. A
 * toolbar click calls Save, either for this port only or for every port of the agent. Save checks
 * the greeting file, writes the channel through IAdminManager and then calls ApplyToAgent.
 * ApplyToAgent looks up the agent's address and port count and sends each setting over
 * FaxAgentCall before the dialog is closed by script.
 */
using System;
using System.Web;
using System.Web.UI;
using System.ServiceModel;
using System.Data;
using System.Web.UI.WebControls;

using Telerik.Web.UI;
using FXC3.BP;
using FXC3.BP.IF.Retr;
using FXC3.BP.IF.Dir;
using FXC3.Entity.Fax;
using FXC3.BL.Data;
using FXC3.BL.UT;
using log4net;
using log4net.Config;
using FXC3.Log;


namespace SelreLio.Admin.Services
{
    public partial class EditPortConfig : AdminManagementBase
    {
        /// <summary>
        /// These three fields are filled only inside PopulateField, which runs on the first
        /// request. A postback builds a new page object, so they are empty again then, and
        /// ApplyToAgent reads the hidden fields instead.
        /// </summary>
        private string _portNo = String.Empty;
        private string _moduleNo = String.Empty;
        private string _agentId = string.Empty;

        #region -- Page_Load --
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Page_Load runs before the toolbar handler, so loading the stored values on a
                // postback would overwrite what the user typed before Save reads the boxes.
                if (!base.Page.IsPostBack)
                {
                    PopulateField();
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                // FXCException goes to the shared base handler; any other error only shows its
                // message in the notification control.
                base.HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region -- PopulateField --
        private void PopulateField()
        {
            try
            {
                IObjRetrieval ObjRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                // If "id" is missing from the query, Trim throws on null and the general catch
                // below shows that message instead of a filled form.
                int channelId = Convert.ToInt32(Request.QueryString["id"].Trim());

                FaxChannel fxCh = ObjRetr.GetChannelByID(channelId);
              
                // Uses the localized format when the resource exists, otherwise the built-in one;
                // for port 3 the label reads "Port 3 Configuration".
                string strResult = GetLocalResourceObject("strPortCfg") == null ? "Port {0} Configuration" : GetLocalResourceObject("strPortCfg").ToString();
                this.lblPortConfig.Text = String.Format(strResult,fxCh.PortNo.ToString());


                this.txtAnsRing.Text = fxCh.AnswerRings.ToString();
                this.txtDialTmOut.Text = fxCh.DialTimeOut.ToString();
                this.txtLclCSID.Text = fxCh.LocalCSID;
                this.txtTDDigit.Text = fxCh.ToneDetectDigits.ToString();
                this.txtTWTmout.Text = fxCh.ToneWaitTimeOut.ToString();
                this.ddlGType.SelectedValue = fxCh.GreetingType;
                this.txtGWavFile.Text = fxCh.GreetingWavFile;
                this.ddlHdrStyle.SelectedValue = fxCh.HeaderStyle;
                this.txtCustFxHdr.Text = fxCh.HeaderCustomString;

                _moduleNo = fxCh.ModuleNo;
                _portNo = fxCh.PortNo.ToString();
                // The agent ID comes from the "faid" query value, not from the loaded channel, and
                // is kept in hideAgent for ApplyToAgent on the later postback.
                _agentId = Request.QueryString["faid"].ToString().Trim();
               
                this.hideAgent.Value = _agentId;
                this.hideModule.Value = _moduleNo;
                this.hidePort.Value = _portNo;


                // Only the "WavFile" greeting type keeps the stored path. For every other type the
                // box is overwritten with the localized "Not Applicable" text, and Save later
                // stores that text as the file name.
                if (this.ddlGType.SelectedValue == "WavFile")
                {
                    this.txtGWavFile.Enabled = true;
                }
                else
                {
                    string strGWavFile = GetLocalResourceObject("txtGWavFile.Text")== null ? "Not Applicable":GetLocalResourceObject("txtGWavFile.Text").ToString();
                    this.txtGWavFile.Text = strGWavFile;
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

        #region -- Save --
        private void Save(bool applyAll)
        {
            try
            {

                // The check applies only to the "WavFile" type and ignores case, so "hello.WAV"
                // passes and "hello.mp3" or an empty box fails, and nothing is saved.
                if (ddlGType.SelectedValue == "WavFile" && !txtGWavFile.Text.EndsWith(".wav", StringComparison.InvariantCultureIgnoreCase))
                {
                    string strNotification = "Missing WAV file path.";
                    // The box is re-enabled only when the localized message exists; with the
                    // built-in message its Enabled state is left as it was.
                    if (GetLocalResourceObject("resultEditPortCfgMsg1") != null)
                    {
                        txtGWavFile.Enabled = true;
                        strNotification = GetLocalResourceObject("resultEditPortCfgMsg1").ToString().Trim();
                    }
                    notification.SetNotification(strNotification, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
                else
                { 
             
 
                    IAdminManager admin = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                    // Every number is parsed with Convert.ToInt32, so an empty or non-numeric box
                    // throws a FormatException. That exception is shown by the general catch, and
                    // nothing is written or sent to the agent.
                    FaxChannel fxCh = new FaxChannel()
                    {
                        ChannelID = Convert.ToInt32(Request.QueryString["id"].Trim()),
                        AgentID = Convert.ToInt32(Request.QueryString["faid"].Trim()),
                        AnswerRings = Convert.ToInt32(txtAnsRing.Text.Trim()),
                        DialTimeOut = Convert.ToInt32(txtDialTmOut.Text.Trim()),
                        HeaderStyle = ddlHdrStyle.SelectedValue.Trim(),
                        LocalCSID = txtLclCSID.Text.Trim(),
                        ToneDetectDigits = Convert.ToInt32(txtTDDigit.Text.Trim()),
                        ToneWaitTimeOut = Convert.ToInt32(txtTWTmout.Text.Trim()),
                        GreetingType = ddlGType.SelectedValue.Trim(),
                        GreetingWavFile = txtGWavFile.Text.Trim(),
                        HeaderCustomString = txtCustFxHdr.Text.Trim()
                    };
                    
                    // The stored configuration is written before the agent is contacted, so a
                    // later failure to reach the agent does not undo this update.
                    admin.UpdateChannelConfig(fxCh, applyAll);

                    // ApplyToAgent handles failures inside its own try blocks, so the window still
                    // closes after them. Only a bad hidden port or timeout value, which is parsed
                    // before those blocks, throws back to the catches here and skips closeWin.
                    ApplyToAgent(applyAll);
                    ajxManager.ResponseScripts.Add("closeWin()");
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
            // The clicked item's Value is parsed as an int. FormAction.Save updates only this
            // port, and any other value, such as the save-all button's, applies the settings to
            // all ports.
            int action = Convert.ToInt32(e.Item.Value.Trim());

            if (action == ((int)FormAction.Save))
                Save(false);
            else
                Save(true);
        }
        #endregion

        private void ApplyToAgent(bool applyAll)
        {
            string stIpAdr = string.Empty;
            string stPrt = string.Empty;
            bool isTsu = false;
            int numChannel = 0;
            // hidePort was filled with the channel's PortNo on the first request; this is the port
            // number used in single-port mode.
            int iPrt = Convert.ToInt32(this.hidePort.Value);
            // The tone-wait box value is multiplied by 1000 before it is sent, so 30 becomes
            // 30000.
            int iTmp = Convert.ToInt32(this.txtTWTmout.Text.ToString().Trim()) * 1000;

            try
            {
                // Only the first row of the agent lookup is read. If the lookup fails, the address
                // and port strings stay empty, isTsu stays false and numChannel stays 0, and the
                // second block still runs with those values.
                DataTable dt = DataRetrieval.GetFaxAgentInfo(this.hideAgent.Value);
                stIpAdr = dt.Rows[0]["xServerIP"].ToString();
                stPrt = dt.Rows[0]["xServerPort"].ToString();
                // Convert.ToBoolean accepts a bool value or the text "True"/"False"; this flag is
                // passed to FaxAgentCall as its third argument.
                isTsu = Convert.ToBoolean(dt.Rows[0]["xEFDR"]);
                numChannel = Convert.ToInt32(dt.Rows[0]["xNumPorts"].ToString());

            }
            catch (FXC3.FXCException fxcEx)
            {
                base.HandleException(fxcEx, notification);
                
            }
            catch (Exception ex )
            {
                LoggerManager.LogError(ex, ErrorGroup.Database, ErrorLevel.Error);
                notification.SetNotification("Retrieve FA Info: " + ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

            try
            {
                if (applyAll)
                {
                    // One FaxAgentCall is opened for the whole loop and disposed by the using
                    // block when every port has been sent, or when a call throws.
                    using (FaxAgentCall fxc = new FaxAgentCall(stIpAdr, stPrt, isTsu))
                    {
                        // Ports are numbered from 0 up to xNumPorts minus 1, so an agent with 4
                        // ports gets ports 0 to 3. With numChannel at 0 after a failed lookup the
                        // loop sends nothing.
                        for (int prt = 0; prt < numChannel; prt++)
                        {
                            fxc.ConfigureAnswerRings(prt, Int32.Parse(txtAnsRing.Text.Trim()));
                            fxc.ConfigureDialTimeout(prt, Int32.Parse(txtDialTmOut.Text.Trim()));
                            fxc.ConfigureToneDetectDigits(prt, Int32.Parse(txtTDDigit.Text.Trim()));
                            fxc.ConfigureLocalID(prt, txtLclCSID.Text.Trim());
                            // The custom header text is sent with the header style whatever style
                            // is chosen, and the agent receives both.
                            fxc.ConfigureHeaderStyle(prt, ddlHdrStyle.SelectedValue, txtCustFxHdr.Text.Trim());

                            //Fix Post Message Failure
                            fxc.ConfigureToneWaitTimeout(prt, iTmp);
                            fxc.ConfigureDTMFToneType(prt, ddlGType.SelectedValue);
                            // The greeting text is sent as it stands, so for non-WavFile types the
                            // agent receives the "Not Applicable" text.
                            fxc.ConfigureDTMFToneWav(prt, txtGWavFile.Text.Trim());

                        }
                    }
                }
                else
                {
                    using (FaxAgentCall fxc = new FaxAgentCall(stIpAdr, stPrt, isTsu))
                    {
                        // Single-port mode sends the same settings as the loop, but only to the
                        // port number saved in hidePort.
                        fxc.ConfigureAnswerRings(iPrt, Int32.Parse(txtAnsRing.Text.Trim()));
                        fxc.ConfigureDialTimeout(iPrt, Int32.Parse(txtDialTmOut.Text.Trim()));
                        fxc.ConfigureToneDetectDigits(iPrt, Int32.Parse(txtTDDigit.Text.Trim()));
                        fxc.ConfigureLocalID(iPrt, txtLclCSID.Text.Trim());
                        fxc.ConfigureHeaderStyle(iPrt, ddlHdrStyle.SelectedValue, txtCustFxHdr.Text.Trim());
                        
                        //Fix Post Message Failure
                        fxc.ConfigureToneWaitTimeout(iPrt, iTmp);
                        fxc.ConfigureDTMFToneType(iPrt, ddlGType.SelectedValue);
                        fxc.ConfigureDTMFToneWav(iPrt, txtGWavFile.Text.Trim());

                    }
                }
            }
            catch (Exception ex)
            {

                // Agent errors are only logged as warnings and no notification is set, so after
                // Save the dialog closes as if the push had succeeded.
                LoggerManager.LogError(ex, ErrorGroup.Agent, 
                                            ErrorLevel.Warning);
              
            }


        }

    }
}
