/*
 * Backs an admin page that creates or edits one outbound routing rule. On the first request,
 * Page_Load fills the domain trees and the priority, agent, condition-type and server-type lists.
 * It then either loads the rule named by the "id" query string through PopulateField, or fills the
 * group and port lists for the default agent. btnSet_Click turns the two condition pickers into a
 * stored expression in hfRouteStr and a readable one in txtRouteStr. Save copies the controls into
 * an OBRoute, passes it to the admin manager and asks the client to close the window. hfRouteID
 * carries the rule id across postbacks; Save and the toolbar's New/Undo button use it to tell a
 * new rule from an existing one.
 */
using System;
using Telerik.Web.UI;
using System.Data;
using FXC3.Entity.Fax;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Retr;
using FXC3.BP.IF.Dir;
using FXC3;

namespace SelreLio.Admin.GlobalSetting
{
    /// <summary>
    /// authUser, userID and HandleException are not declared in this class, so they come from
    /// AdminManagementBase.
    /// </summary>
    public class OBRouteRuleForm : SelreLio.AdminManagementBase
    {
        /// <summary>
        /// Shown in the hidden password fields instead of a stored remote server password.
        /// </summary>
        private const string PasswordMask = "********";
        /// <summary>
        /// These fields are the page's server controls, which ASP.NET binds to the markup by
        /// matching control ID.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm frmOBRRFrm;
        protected RadScriptBlock sb;
        protected Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected RadScriptManager ScriptManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnSave;
        protected RadToolBarButton tlbbtnRefresh;
        protected System.Web.UI.WebControls.ValidationSummary vs;
        protected System.Web.UI.WebControls.ValidationSummary vs2;
        protected FXCNotification notification;
        protected System.Web.UI.WebControls.Panel pnlData;
        protected System.Web.UI.WebControls.Image imgMSvr;
        protected System.Web.UI.WebControls.Label lblOBRRule;
        protected System.Web.UI.WebControls.Label lblCondition;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvCondition;
        protected Telerik.Web.UI.RadComboBox ddlCondition1;
        protected Telerik.Web.UI.RadComboBox ddlDomain1;
        protected Telerik.Web.UI.RadTextBox txtCondition;
        protected Telerik.Web.UI.RadComboBox ddlCondOp;
        protected Telerik.Web.UI.RadComboBox ddlCondition2;
        protected Telerik.Web.UI.RadComboBox ddlDomain2;
        protected Telerik.Web.UI.RadTextBox txtCondition2;
        protected Telerik.Web.UI.RadButton btnSet;
        protected System.Web.UI.WebControls.Label lblRouteStr;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvRouteStr;
        protected Telerik.Web.UI.RadTextBox txtRouteStr;
        protected System.Web.UI.WebControls.Label lblRouteType;
        protected Telerik.Web.UI.RadComboBox ddlRouteType;
        protected System.Web.UI.WebControls.Label lblFaxServer;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvFaxServer;
        protected Telerik.Web.UI.RadTextBox txtFaxServer;
        protected System.Web.UI.WebControls.Label lblRmtUsr;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvRmtUsr;
        protected Telerik.Web.UI.RadTextBox txtRmtUsrNm;
        protected System.Web.UI.WebControls.Label lblRmtPwd;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvRmtPwd;
        protected Telerik.Web.UI.RadTextBox txtRmtPwd;
        protected System.Web.UI.WebControls.Label lblRmtUsrNm2;
        protected Telerik.Web.UI.RadTextBox txtRmtUsrNm2;
        protected System.Web.UI.WebControls.Label lblRmtUsrPwd2;
        protected Telerik.Web.UI.RadTextBox txtRmtPwd2;
        protected System.Web.UI.WebControls.Label lblFaxAgent;
        protected Telerik.Web.UI.RadComboBox ddlFaxAgent;
        protected System.Web.UI.WebControls.Label lblAssignMethod;
        protected Telerik.Web.UI.RadComboBox ddlAssignMethod;
        protected System.Web.UI.WebControls.Label lblPortNum;
        protected Telerik.Web.UI.RadComboBox ddlPortNum;
        protected System.Web.UI.WebControls.Label lblGroup;
        protected Telerik.Web.UI.RadComboBox ddlGroup;
        protected System.Web.UI.WebControls.Label lblActvRoute;
        protected Telerik.Web.UI.RadComboBox ddlActvRoute;
        protected System.Web.UI.WebControls.Label lblPriority;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvPriority;
        protected Telerik.Web.UI.RadNumericTextBox txtPriority;
        protected System.Web.UI.WebControls.Label lblPriorityNote;
        protected System.Web.UI.WebControls.Label lblRouteTime;
        protected Telerik.Web.UI.RadComboBox ddlRouteTime;
        protected System.Web.UI.WebControls.Label lblDays;
        protected System.Web.UI.WebControls.CheckBox chkSun;
        protected System.Web.UI.WebControls.CheckBox chkMon;
        protected System.Web.UI.WebControls.CheckBox chkTues;
        protected System.Web.UI.WebControls.CheckBox chkWed;
        protected System.Web.UI.WebControls.CheckBox chkThurs;
        protected System.Web.UI.WebControls.CheckBox chkFri;
        protected System.Web.UI.WebControls.CheckBox chkSat;
        protected System.Web.UI.WebControls.Label lblStartTime;
        protected Telerik.Web.UI.RadTimePicker tpStartTime;
        protected System.Web.UI.WebControls.Label lblEndTime;
        protected Telerik.Web.UI.RadTimePicker tpEndTime;
        protected System.Web.UI.WebControls.Label lblOvrMsgPrio;
        protected Telerik.Web.UI.RadComboBox ddlOvrMsgPrio;
        protected System.Web.UI.WebControls.Label lblMsgPriority;
        protected Telerik.Web.UI.RadComboBox ddlMsgPriority;
        protected System.Web.UI.WebControls.HyperLink hlShowWin;
        protected Telerik.Web.UI.RadWindow winOBRoute;
        /// <summary>
        /// Holds the value written into the route expression for a user condition, while
        /// txtCondition holds only the displayed name.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField hfCondition;
        protected System.Web.UI.WebControls.HiddenField hfCondition2;
        /// <summary>
        /// Holds the stored form of the route expression that Save writes as RouteByString;
        /// txtRouteStr holds the readable form, and PopulateField restores both from the rule.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField hfRouteStr;
        /// <summary>
        /// Empty while a new rule is being created, which makes Save send an id of 0 and makes the
        /// toolbar's button 3 act as New instead of Undo.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField hfRouteID;
        /// <summary>
        /// Set to PasswordMask when the stored rule has a first remote password and left empty when
        /// it has none, so the real password is never written into the page.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField hfPwd;
        protected System.Web.UI.WebControls.HiddenField hfPwd2;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Lists and defaults are built only on the first request; on postbacks the
                // controls keep their items and selections from view state.
                if (!IsPostBack)
                {
                    // userID is needed below by GetGeneralDataSources.
                    userID = authUser.UserID;
                    // With no id the page is creating a rule, so hlShowWin is hidden.
                    if (Request.QueryString["id"] == null)
                        this.hlShowWin.Visible = false;

                    // For Condition 1 & 2 Adding Domain tree view to the combobox
                    IXmlRetrieval xmlRtrv = ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    // Each domain combo holds a tree view inside its first item, and both trees
                    // load the same domain XML.
                    RadTreeView tree = (RadTreeView)ddlDomain1.Items[0].FindControl("tvDomain1");
                    tree.LoadXml(xmlRtrv.GetDomainList());

                    RadTreeView tree2 = (RadTreeView)ddlDomain2.Items[0].FindControl("tvDomain2");
                    tree2.LoadXml(xmlRtrv.GetDomainList());


                    // FindNodeByValue returns null when the user's domain is not in the tree,
                    // hence the check before preselecting it.
                    if (tree.FindNodeByValue(authUser.DomainID.ToString()) != null)
                        tree.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    if (tree2.FindNodeByValue(authUser.DomainID.ToString()) != null)
                        tree2.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;

                    // Adding General data sources to their controls.
                    System.Collections.Generic.List<RetrieveTypes> genDsList = new System.Collections.Generic.List<RetrieveTypes>();
                    genDsList.Add(RetrieveTypes.PortGroupList);
                    genDsList.Add(RetrieveTypes.FaxPorts);
                    System.Collections.Generic.List<RetrieveTypes> genlbls =  new System.Collections.Generic.List<RetrieveTypes>();
                    genlbls.Add(RetrieveTypes.SRRulePrioList);
                    genlbls.Add(RetrieveTypes.ActiveFaxAgentList);
                    genlbls.Add(RetrieveTypes.SRRuleStrTypes);
                    genlbls.Add(RetrieveTypes.SRRuleRouteServerTypes);
                    // The result lists come back in the order of genlbls: 0 priorities, 1 active
                    // agents, 2 string types, 3 server types. Adding or reordering entries in
                    // genlbls shifts every index used below.
                    System.Collections.Generic.List<System.Collections.IDictionary> ddls = DataRetrieval.GetGeneralDataSources(userID, genlbls, null);
                    // Message Priority -- For Outbound Routing Rule, it needs to be only Low, Medium, and High
                    ddlMsgPriority.DataSource = Localize.PriorityList(ddls[0]);

                    ddlMsgPriority.SelectedValue = "60";  // Default is Medium 

                    ddlFaxAgent.DataSource = ddls[1];

                    // Outbound Routing Rule String Types
                    ddlCondition1.DataSource = Localize.RouteTypeList(ddls[2]);
                    // Both condition combos offer the same string types, so either condition can
                    // use any type.
                    ddlCondition2.DataSource = Localize.RouteTypeList(ddls[2]);
                    // Outbound Routing Rule Server Types
                    ddlRouteType.DataSource = Localize.RouteServerList(ddls[3]);

                    // Condition 1 & 2 Domain List Width
                    SetDdlWidth(ddlDomain1);
                    SetDdlWidth(ddlDomain2);

                    // One DataBind binds every data source assigned above.
                    Page.DataBind();
                    // The blank item is inserted after the bind, so it sits at index 0 ahead of
                    // the bound types. Choosing it leaves condition 2 empty in btnSet_Click.
                    ddlCondition2.Items.Insert(0, new RadComboBoxItem("", ""));
                    ddlRouteType.SelectedIndex = 0;

                    // If window is opened for modification, populate the fields.
                    if (Request.QueryString["id"] != null)
                    {
                        // The id goes into a hidden field so that later postbacks (Save, Undo)
                        // still know which rule is open.
                        hfRouteID.Value = Request.QueryString["id"];
                        PopulateField();
                    }
                    else
                    {
                        // Populate Group and Num Port drop down with empty space and 9999
                        SetGroupNumPort();
                    }
                }
            }
            catch (FXCException fxcex)
            {
                // Business exceptions are shown through the notification control; any other
                // exception is rethrown to the page.
                HandleException(fxcex, notification);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Rebinds the group and port lists for the agent currently selected in ddlFaxAgent.
        /// int.Parse needs a numeric agent value; an empty one throws a FormatException, which the
        /// second catch shows as a notification.
        /// </summary>
        private void SetGroupNumPort()
        {
            try
            {
                System.Collections.Generic.List<RetrieveTypes> paramList = new System.Collections.Generic.List<RetrieveTypes>();
                paramList.Add(RetrieveTypes.PortGroupList);
                paramList.Add(RetrieveTypes.FaxPorts);

                // Both lists come back in the order of paramList: index 0 port groups, index 1 fax
                // ports.
                System.Collections.Generic.List<System.Collections.IDictionary> retDs = DataRetrieval.GetAgentDataSources(authUser.UserID, paramList, int.Parse(ddlFaxAgent.SelectedValue));
                ddlGroup.DataSource = retDs[0];
                ddlPortNum.DataSource = retDs[1];
                ddlGroup.DataBind();
                ddlPortNum.DataBind();
                // The "*" item, with value 9999, is inserted after binding so that it stays first.
                // For example, ports 1 and 2 give the items "*", 1, 2.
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

        /// <summary>
        /// Sets the dropdown width to the widest measured item text, starting from a floor of 155,
        /// plus 30. If the widest item measures 200 the width becomes 230; if every item is
        /// narrower than 155 the width is 185.
        /// </summary>
        private void SetDdlWidth(RadComboBox cbox)
        {
            int lgWidth = 155;
            foreach (RadComboBoxItem item in cbox.Items)
            {
                int itemWidth = TextWidth(item.Text);
                if (itemWidth > lgWidth)
                {
                    lgWidth = itemWidth;
                }
            }
            lgWidth = lgWidth + 30;
            cbox.DropDownWidth = new System.Web.UI.WebControls.Unit(lgWidth);
        }

        /// <summary>
        /// Measures text with GDI+ on a throwaway 1x1 bitmap, using Segoe UI at size 18, and
        /// truncates the float width to an int.
        /// </summary>
        private static int TextWidth(string TheText)
        {
            System.Drawing.Font f = null;
            System.Drawing.Graphics g = null;
            System.Drawing.Bitmap b = null;

            try
            {
                b = new System.Drawing.Bitmap(1, 1);
                g = System.Drawing.Graphics.FromImage(b);
                f = new System.Drawing.Font("Segoe UI", 18);

                // The cast truncates, so a measured width of 120.9 becomes 120.
                int width = (int)g.MeasureString(TheText, f).Width;
                return width;
            }
            finally
            {
                b.Dispose();
                f.Dispose();
                g.Dispose();
            }
        }


        /// <summary>
        /// Builds the bracketed label that opens the readable route string. Domain, route-digit and
        /// user-id conditions use the combo item's own text followed by " = ". The page-count
        /// values already include their operator, so each maps to a fixed label;
        /// "$$MESSAGE.XSACT_PAGE_COUNT$$ &gt;" gives "[Page Count] &gt; ". Any other value,
        /// including the blank first item of condition 2, returns an empty string, which
        /// btnSet_Click treats as "no second condition".
        /// </summary>
        private string formatCondString(string condVal, string condText)
        {
            string retVal = "";

            switch (condVal)
            {
                case "$$USER.DOMAIN_ID$$":
                case "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$":
                case "$$USER.USERID$$":
                    retVal = string.Format("[{0}] = ", condText);
                    break;

                case "$$MESSAGE.XSACT_PAGE_COUNT$$ =":
                    retVal = "[Page Count] = ";
                    break;
                case "$$MESSAGE.XSACT_PAGE_COUNT$$ >":
                    retVal = "[Page Count] > ";
                    break;
                case "$$MESSAGE.XSACT_PAGE_COUNT$$ <":
                    retVal = "[Page Count] < ";
                    break;

            }
            return retVal;
        }

        /// <summary>
        /// Loads the rule named in hfRouteID into the controls. Only the finished expression is
        /// stored with the rule, so the condition pickers are reset to their first entries instead
        /// of being rebuilt. Both the readable and the stored expression are copied back. A
        /// non-numeric id or a failed lookup ends in one of the catches and is shown as a
        /// notification.
        /// </summary>
        private void PopulateField()
        {
            try
            {
                IObjRetrieval objRtrv = ProviderBP.CreateObjRetrieval(authUser.UserID);
                OBRoute rtInfo = objRtrv.GetOBRoute(int.Parse(hfRouteID.Value.Trim()));

                ddlCondition1.SelectedIndex = 0;
                Telerik.Web.UI.RadTreeView tree = (RadTreeView)ddlDomain1.Items[0].FindControl("tvDomain1");

                if(tree.FindNodeByValue(authUser.DomainID.ToString()) != null)
                    tree.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;

                ddlCondOp.SelectedIndex = 0;
                ddlCondition2.SelectedIndex = 0;
                txtCondition.Text = string.Empty;
                txtCondition2.Text = string.Empty;
                // txtRouteStr gets the readable expression and hfRouteStr the stored one; Save
                // reads only hfRouteStr.
                txtRouteStr.Text = rtInfo.RouteByStringExpr;
                hfRouteStr.Value = rtInfo.RouteByString;

                ddlRouteType.SelectedValue = rtInfo.ServerType.ToString();
                ddlFaxAgent.SelectedValue = rtInfo.AgentID.ToString();
                txtFaxServer.Text = rtInfo.ServerIP;
                txtRmtUsrNm.Text = rtInfo.RemoteUsername1;
                // Only the mask reaches the page. Save swaps the mask back for the stored password
                // when it comes back unchanged.
                hfPwd.Value = String.IsNullOrEmpty(rtInfo.RemotePassword1) ? string.Empty : PasswordMask;
                txtRmtUsrNm2.Text = rtInfo.RemoteUsername2;
                hfPwd2.Value = String.IsNullOrEmpty(rtInfo.RemotePassword2) ? string.Empty : PasswordMask;
                // Runs after the rule's agent is selected, so the group and port lists belong to
                // that agent before PortID is selected in one of them.
                SetGroupNumPort();
                ddlAssignMethod.SelectedValue = rtInfo.PortAssignMethod.ToString();
                // A method of "PORT", in any case, means PortID is a port; any other method means
                // it is a group. Save applies the same test.
                if (ddlAssignMethod.SelectedValue.Trim().ToUpperInvariant().Equals("PORT"))
                    ddlPortNum.SelectedValue = rtInfo.PortID.ToString();
                else
                    ddlGroup.SelectedValue = rtInfo.PortID.ToString();

                // The boolean settings map onto "0"/"1" combo values; Convert.ToInt32(true) gives
                // 1, so "1" is selected.
                ddlActvRoute.SelectedValue = Convert.ToInt32(rtInfo.IsActive).ToString();
                txtPriority.Text = rtInfo.Priority.ToString();
                ddlRouteTime.SelectedValue = Convert.ToInt32(rtInfo.IsRestrict).ToString();
                // Clearing first matters on Undo, where boxes ticked by the user would otherwise
                // stay checked.
                ResetChkDays();
                // ValidDay is a comma list of day numbers with 0 as Sunday, the format
                // GetCheckDays writes. For example, "1,3,5" checks Monday, Wednesday and Friday.
                // Unknown tokens are ignored, and an empty string yields one empty token, so
                // nothing is checked.
                string[] dayArr = rtInfo.ValidDay.Split(Convert.ToChar(","));
                for (int i = 0; i < dayArr.Length; i++)
                {
                    switch (dayArr[i])
                    {
                        case "0":
                            chkSun.Checked = true;
                            break;
                        case "1":
                            chkMon.Checked = true;
                            break;
                        case "2":
                            chkTues.Checked = true;
                            break;
                        case "3":
                            chkWed.Checked = true;
                            break;
                        case "4":
                            chkThurs.Checked = true;
                            break;
                        case "5":
                            chkFri.Checked = true;
                            break;
                        case "6":
                            chkSat.Checked = true;
                            break;
                    }
                }
                ddlOvrMsgPrio.SelectedValue = Convert.ToInt32(rtInfo.OverridePriorityEnable).ToString();
                ddlMsgPriority.SelectedValue = rtInfo.OverridePriority.ToString();
                // Times are stored as strings. Save writes them as "HH:mm", so "08:30" parses to
                // 08:30 on the current date, which the time picker shows. A blank time clears the
                // picker.
                if (!String.IsNullOrWhiteSpace(rtInfo.ValidBeginTime))
                    tpStartTime.SelectedDate = DateTime.Parse(rtInfo.ValidBeginTime);
                else
                    tpStartTime.Clear();
                if (!String.IsNullOrWhiteSpace(rtInfo.ValidEndTime))
                    tpEndTime.SelectedDate = DateTime.Parse(rtInfo.ValidEndTime);
                else
                    tpEndTime.Clear();
            }
            catch (FXCException fxcex)
            {
                HandleException(fxcex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }


        /// <summary>
        /// Shared by Reset and PopulateField so both start from no days checked.
        /// </summary>
        private void ResetChkDays()
        {
            chkSun.Checked = false;
            chkMon.Checked = false;
            chkTues.Checked = false;
            chkWed.Checked = false;
            chkThurs.Checked = false;
            chkFri.Checked = false;
            chkSat.Checked = false;
        }



        /// <summary>
        /// Restores the defaults for a new rule. The rule is active ("1"), has priority 100 and has
        /// no time restriction ("0"); every picker, text box, day box and time picker goes back to
        /// its first or empty state.
        /// </summary>
        private void Reset()
        {
            RadTreeView tree = (RadTreeView)ddlDomain1.Items[0].FindControl("tvDomain1");

            if (tree.FindNodeByValue(authUser.DomainID.ToString()) != null)
                tree.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;

            ddlCondOp.SelectedIndex = 0;
            ddlCondition1.SelectedIndex = 0;
            ddlCondition2.SelectedIndex = 0;
            ddlRouteType.SelectedIndex = 0;

            txtCondition2.Text = "";
            txtCondition.Text = "";
            txtRouteStr.Text = "";
            txtFaxServer.Text = "";
            txtRmtUsrNm.Text = "";
            txtRmtPwd.Text = "";
            txtRmtUsrNm2.Text = "";
            txtRmtPwd2.Text = "";
            ddlFaxAgent.SelectedIndex = 0;
            ddlAssignMethod.SelectedIndex = 0;

            ddlPortNum.SelectedIndex = 0;
            ddlGroup.SelectedIndex = 0;
            ddlActvRoute.SelectedValue = "1";
            txtPriority.Text = "100";
            ddlRouteTime.SelectedValue = "0";

            ResetChkDays();

            tpStartTime.Clear();
            tpEndTime.Clear();

            ddlOvrMsgPrio.SelectedIndex = 0;
            ddlMsgPriority.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds the comma list of checked days in Sunday-first order and trims the trailing
        /// comma. Monday plus Friday gives "1,5"; no days gives an empty string. PopulateField
        /// reads the same format back.
        /// </summary>
        private string GetCheckDays()
        {
            string retVal = "";
            if (chkSun.Checked)
                retVal += "0,";
            if (chkMon.Checked)
                retVal += "1,";
            if (chkTues.Checked)
                retVal += "2,";
            if (chkWed.Checked)
                retVal += "3,";
            if (chkThurs.Checked)
                retVal += "4,";
            if (chkFri.Checked)
                retVal += "5,";
            if (chkSat.Checked)
                retVal += "6,";
            if (retVal.Length > 0)
                retVal = retVal.Substring(0, retVal.Length - 1);
            return retVal;
        }

        /// <summary>
        /// Copies the form into a new OBRoute and saves it. Each "0"/"1" combo value is converted
        /// through Int16 to a bool. Any conversion failure, such as empty priority text, reaches
        /// the general catch and is shown as a notification. The close script is added only after
        /// SaveOBRoute returns, so on failure the window stays open.
        /// </summary>
        private void Save()
        {
            try
            {
                OBRoute rtInfo = new OBRoute();
                rtInfo.IsActive = Convert.ToBoolean(Convert.ToInt16(ddlActvRoute.SelectedValue.Trim()));
                rtInfo.Priority = Convert.ToInt32(txtPriority.Text.Trim());
                // The stored expression comes from the hidden field filled by btnSet_Click or
                // PopulateField, not from the visible txtRouteStr.
                rtInfo.RouteByString = hfRouteStr.Value.Trim();
                rtInfo.ServerType = Convert.ToInt32(ddlRouteType.SelectedValue.Trim());
                rtInfo.IsRestrict = Convert.ToBoolean(Convert.ToInt16(ddlRouteTime.SelectedValue.Trim()));
                rtInfo.OverridePriorityEnable = Convert.ToBoolean(Convert.ToInt16(ddlOvrMsgPrio.SelectedValue.Trim()));
                // Internal Route
                if (rtInfo.ServerType == 1)
                {
                    // For an internal route the agent and port settings are kept, and all remote
                    // server fields are saved empty.
                    rtInfo.AgentID = Convert.ToInt32(ddlFaxAgent.SelectedValue.Trim());
                    rtInfo.PortAssignMethod = ddlAssignMethod.SelectedValue.Trim();
                    if (ddlAssignMethod.SelectedValue.Trim().ToUpperInvariant().Equals("PORT"))
                        rtInfo.PortID = int.Parse(ddlPortNum.SelectedValue.Trim());
                    else
                        rtInfo.PortID = int.Parse(ddlGroup.SelectedValue.Trim());
                    rtInfo.ServerIP = ddlFaxAgent.SelectedItem.Value;
                    rtInfo.ServerIP = string.Empty;
                    rtInfo.RemoteUsername1 = string.Empty;
                    rtInfo.RemotePassword1 = string.Empty;
                    rtInfo.RemoteUsername2 = string.Empty;
                    rtInfo.RemotePassword2 = string.Empty;
                }
                else
                {
                    // For a remote route the agent is 0, the assign method is empty and PortID is
                    // 9999, the same value as the "*" port item. The server address and
                    // credentials come from the text boxes.
                    rtInfo.AgentID = 0;
                    rtInfo.PortAssignMethod = string.Empty;
                    rtInfo.PortID = 9999;
                    rtInfo.ServerIP = txtFaxServer.Text.Trim();
                    rtInfo.RemoteUsername1 = txtRmtUsrNm.Text.Trim();
                    rtInfo.RemotePassword1 = txtRmtPwd.Text.Trim();
                    rtInfo.RemoteUsername2 = txtRmtUsrNm2.Text.Trim();
                    rtInfo.RemotePassword2 = txtRmtPwd2.Text.Trim();
                    // The mask coming back unchanged on an existing rule keeps the stored password.
                    if (!String.IsNullOrWhiteSpace(hfRouteID.Value) && (rtInfo.RemotePassword1 == PasswordMask || rtInfo.RemotePassword2 == PasswordMask))
                    {
                        // The stored rule is read again only when a mask is present. Each password
                        // that still equals the mask takes its stored value, and a password the
                        // user retyped is kept as entered.
                        OBRoute stored = ProviderBP.CreateObjRetrieval(authUser.UserID).GetOBRoute(int.Parse(hfRouteID.Value.Trim()));
                        if (rtInfo.RemotePassword1 == PasswordMask)
                            rtInfo.RemotePassword1 = stored.RemotePassword1;
                        if (rtInfo.RemotePassword2 == PasswordMask)
                            rtInfo.RemotePassword2 = stored.RemotePassword2;
                    }
                }

                // OverridePriority is set only when the override is enabled; otherwise it keeps
                // whatever OBRoute starts with.
                if (rtInfo.OverridePriorityEnable)
                    rtInfo.OverridePriority = Convert.ToInt32(ddlMsgPriority.SelectedValue.Trim());
                // Days and times are copied only when the route is time-restricted. A time picker
                // with no value leaves its field unset.
                if (rtInfo.IsRestrict)
                {
                    rtInfo.ValidDay = GetCheckDays();
                    if (tpStartTime.SelectedDate.HasValue)
                        rtInfo.ValidBeginTime = tpStartTime.SelectedDate.Value.ToString("HH:mm");
                    if (tpEndTime.SelectedDate.HasValue)
                        rtInfo.ValidEndTime = tpEndTime.SelectedDate.Value.ToString("HH:mm");
                }

                // With no id held, 0 is sent as the route id.
                rtInfo.OBRouteID = !String.IsNullOrWhiteSpace(hfRouteID.Value) ? int.Parse(hfRouteID.Value) : 0;
                // Uses the local resource "ResultSaved" when it exists and falls back to the
                // built-in English text.
                string resultStr = GetLocalResourceObject("ResultSaved") == null ? "Outbound Routing Rule is saved." : GetLocalResourceObject("ResultSaved").ToString();
                IAdminManager adminManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                adminManager.SaveOBRoute(rtInfo);
                // The client function closeWin receives the message and 'ok' once the AJAX
                // response is processed.
                ajxManager.ResponseScripts.Add(String.Format("closeWin('{0}','ok')", resultStr));
            }
            catch (FXCException fxcex)
            {
                HandleException(fxcex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Builds one or two conditions into two strings: the stored expression in hfRouteStr and
        /// the readable text in txtRouteStr. A domain condition uses the selected tree node. Its
        /// text is shown and its value is stored; node value 5 gives "$$USER.DOMAIN_ID$$ = 5". A
        /// user condition shows the text before the first '(' and stores hfCondition's value.
        /// </summary>
        protected void btnSet_Click(object sender, EventArgs e)
        {
            string cond1, cond2, cond1text, cond2text, cond2Val;
            string[] ar;
            if (ddlCondition1.SelectedValue.Trim().Equals("$$USER.DOMAIN_ID$$"))
            {
                RadTreeView tv = (RadTreeView)ddlDomain1.Items[0].FindControl("tvDomain1");
                cond1 = tv.SelectedNode.Text;
                hfRouteStr.Value = ddlCondition1.SelectedValue.Trim() + " = " + tv.SelectedNode.Value;
            }
            else if (ddlCondition1.SelectedValue.Trim().Equals("$$USER.USERID$$"))
            {
                // User Name has user ID attached to it.
                ar = txtCondition.Text.Split(new char[] { '(' });
                // Splitting "abc (7)" at '(' shows "abc " with its trailing space.
                cond1 = ar[0];
                hfRouteStr.Value = ddlCondition1.SelectedValue.Trim() + " = " + hfCondition.Value;
            }
            else
            {
                // Page-count values already end in an operator, so no "= " is added.
                // "$$MESSAGE.XSACT_PAGE_COUNT$$ >" with text "5" gives
                // "$$MESSAGE.XSACT_PAGE_COUNT$$ > 5", and a route-digits condition with "123"
                // gives "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = 123".
                cond1 = txtCondition.Text;
                // Page Count
                hfRouteStr.Value = string.Format("{0} {1}{2}", ddlCondition1.SelectedValue.Trim(),
                    ddlCondition1.SelectedValue.Trim().StartsWith("$$MESSAGE.XSACT_PAGE_COUNT$$") ? string.Empty : "= ", txtCondition.Text.Trim());
            }

            // Condition 2 follows the same three branches, but its expression goes into cond2Val
            // and is only appended below.
            if (ddlCondition2.SelectedValue.Trim().Equals("$$USER.DOMAIN_ID$$"))
            {
                RadTreeView tv = (RadTreeView)ddlDomain2.Items[0].FindControl("tvDomain2");
                cond2 = tv.SelectedNode.Text;
                cond2Val = ddlCondition2.SelectedValue.Trim() + " = " + tv.SelectedNode.Value;
            }
            else if (ddlCondition2.SelectedValue.Trim().Equals("$$USER.USERID$$"))
            {
                ar = txtCondition2.Text.Split(new char[] { '(' });
                cond2 = ar[0];
                cond2Val = ddlCondition2.SelectedValue.Trim() + " = " + hfCondition2.Value;
            }
            else
            {
                cond2 = txtCondition2.Text;
                cond2Val = string.Format("{0} {1}{2}", ddlCondition2.SelectedValue.Trim(),
                    ddlCondition2.SelectedValue.Trim().StartsWith("$$MESSAGE.XSACT_PAGE_COUNT$$") ? string.Empty : "= ", txtCondition2.Text.Trim());
            }

            // The operator and the second expression are appended only when condition 2 has
            // display text. The blank condition-2 item with an empty text box therefore leaves
            // hfRouteStr holding condition 1 alone.
            if (!String.IsNullOrWhiteSpace(cond2))
            {
                hfRouteStr.Value += string.Format(" {0} ", ddlCondOp.SelectedValue.Trim());
                hfRouteStr.Value += cond2Val;
            }

            // For the blank condition-2 item, formatCondString returns an empty label.
            cond1text = formatCondString(ddlCondition1.SelectedValue, ddlCondition1.SelectedItem.Text);
            cond2text = formatCondString(ddlCondition2.SelectedValue, ddlCondition2.SelectedItem.Text);

            // Both parts are shown only when condition 2 has a label and both display values are
            // non-blank; otherwise only condition 1 is shown. A single page-count condition of 5
            // reads "[Page Count] > '5'".
            if (!String.IsNullOrWhiteSpace(cond2text) && !String.IsNullOrWhiteSpace(cond1) && !String.IsNullOrWhiteSpace(cond2))
                txtRouteStr.Text = string.Format("{0}'{1}' {2} {3}'{4}'", cond1text, cond1, ddlCondOp.SelectedItem.Text,
                    cond2text, cond2);
            else
                txtRouteStr.Text = string.Format("{0}'{1}'", cond1text, cond1);
        }

        /// <summary>
        /// Changing the agent rebinds the group and port lists, replacing the earlier selection
        /// with the new agent's items.
        /// </summary>
        protected void ddlFaxAgent_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            SetGroupNumPort();
        }

        /// <summary>
        /// The toolbar button's Value selects the action: 1 saves and 3 is New or Undo. Any other
        /// value does nothing here.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            switch (Convert.ToInt32(e.Item.Value))
            {
                // Save
                case 1:
                    Save();
                    break;
                case 3:
                    // New
                    if (string.IsNullOrWhiteSpace(hfRouteID.Value.Trim()))
                    {
                        Reset();
                    }
                    // Undo
                    else
                    {
                        PopulateField();
                    }
                    break;

            }
        }
    }

}
