/*
 * Edits one inbound routing rule. On first load the page fills the forward-type and two condition
 * combos from general data sources, binds them, and, when the query string has an "id", loads that
 * rule into the controls. Toolbar button 1 builds an IBRoute from the controls, saves it through
 * the admin manager and tells the client window to close. Button 3 reloads the stored rule or
 * restores the defaults. btnCondition builds the route expression twice: a readable form in
 * txtRouteStr and a value form in hfRouteStr, and Save stores only the value form. Valid days are
 * comma-separated digits 0 to 6 starting at Sunday, and begin and end times are "HH:mm" strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using Telerik.Web.UI;

using FXC3;
using FXC3.BP;
using FXC3.BP.IF;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BL.Data;
using FXC3.Entity;
using FXC3.Entity.Fax;
using FXC3.DL;

namespace SelreLio.Admin.GlobalSetting
{
    /// <summary>
    /// IBRouteRuleForm
    /// </summary>
    public partial class IBRouteRuleForm : AdminManagementBase
    {
        #region EVENTS
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (Page.IsPostBack == false)
                {
                    IXmlRetrieval xml = ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    List<RetrieveTypes> lstRetrieve = new List<RetrieveTypes>();
                    lstRetrieve.Add(RetrieveTypes.DestinationTypes);
                    lstRetrieve.Add(RetrieveTypes.RouteTypes);

                    // The result is read by position: index 0 as destination types and index 1 as
                    // route types, the order in which they were added to lstRetrieve.
                    List<System.Collections.IDictionary> lstObject = DataRetrieval.GetGeneralDataSources(authUser.UserID, lstRetrieve, null);
                    ddlFwdType.DataSource = Localize.DestinationTypeList(lstObject[0]);
                    ddlCondition1.DataSource = Localize.RouteTypeList(lstObject[1]);
                    // Both condition combos are bound to the same route type list, so either
                    // condition can test any route type.
                    ddlCondition2.DataSource = Localize.RouteTypeList(lstObject[1]);
                    // Binding runs before PopulateField so that the SelectedValue assignments
                    // there can match items that already exist in the combos.
                    Page.DataBind();

                    // With no id, the form keeps the defaults from the markup and is used to
                    // create a new rule.
                    if (Request.QueryString["id"] != null)
                    {
                        PopulateField();
                    }
                }
            }
            catch (FXCException fex)
            {
                // Business errors are shown in the notification control. Other exceptions are
                // rethrown to the page.
                HandleException(fex, notification);
            }
            catch (System.Exception exc)
            {
                throw exc;
            } 
        }

        /// <summary>
        /// PopulateField
        /// </summary>
        private void PopulateField()
        {
            try
            {
                IObjRetrieval obj = ProviderBP.CreateObjRetrieval(authUser.UserID);
                // Int32.Parse throws on a non-numeric id. That exception lands in the general
                // catch below and appears as a notification.
                IBRoute ib = obj.GetIBRoute(Int32.Parse(Request.QueryString["id"]));

                ddlFwdType.SelectedValue = ib.DestTypeID.ToString();
                txtFwdAddr.Text = ib.DestExpr;
                hfFwdAddrID.Value = ib.DestExprID;
                txtRouteStr.Text = ib.RouteByStringExpr;
                hfRouteStr.Value = ib.RouteByString;
                // Boolean fields map to combo values "0" and "1"; for example, IsActive true
                // becomes "1".
                ddlActvRoute.SelectedValue = Convert.ToInt32(ib.IsActive).ToString();
                txtPriority.Text = ib.Priority.ToString();
                ddlLoopbckChk.SelectedValue = Convert.ToInt32(ib.AllowLoopBack).ToString();
                ddlRouteTime.SelectedValue = Convert.ToInt32(ib.IsRestrict).ToString();
                // Every box is cleared first so that only the days listed in ValidDay end up
                // checked.
                ResetChkDays();
                // "1,3,5" checks Monday, Wednesday and Friday. Tokens outside 0 to 6, and the
                // single empty token that an empty string yields, match no case and check nothing.
                string[] days = ib.ValidDay.Split(new char[] { ',' });
                for (int i = 0; i < days.Length; i++)
                {
                    switch (days[i])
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

                if (!String.IsNullOrWhiteSpace(ib.ValidBeginTime))
                {
                    // The value is parsed as a 24-hour "HH:mm" time, so "09:30" gives 9:30 on
                    // today's date. Any other format throws FormatException, which the general
                    // catch reports.
                    tpStartTime.SelectedDate = DateTime.ParseExact(ib.ValidBeginTime, "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                }
                else tpStartTime.Clear();

                // Same rule as the start time: a missing value clears the picker instead of
                // parsing.
                if (ib.ValidEndTime != "" && ib.ValidEndTime != null)
                    tpEndTime.SelectedDate = DateTime.ParseExact(ib.ValidEndTime, "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                else tpEndTime.Clear();
            }
            catch (FXCException fex)
            {
                HandleException(fex, notification);
            }
            catch (System.Exception exc)
            {
                // Unlike Page_Load, unexpected errors here are shown to the user and not rethrown.
                notification.SetNotification(exc.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// ResetChkDays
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
        /// ResetField
        /// </summary>
        private void ResetField()
        {
            // These are the defaults for a new rule: active, priority 100, loopback off, no time
            // restriction, both conditions on the same route type joined by AND.
            ddlFwdType.SelectedValue = "11";
            ddlCondition1.SelectedValue = "$$MESSAGE.XSACT.BARCODE$$";
            txtCondition1.Text = "";
            ddlCondOp.SelectedValue = "AND";
            ddlCondition2.SelectedValue = "$$MESSAGE.XSACT.BARCODE$$";
            txtCondition2.Text = "";
            txtRouteStr.Text = "";
            txtFwdAddr.Text = "";
            ddlActvRoute.SelectedValue = "1";
            txtPriority.Text = "100";
            ResetChkDays();
            ddlLoopbckChk.SelectedValue = "0";
            ddlRouteTime.SelectedValue = "0";
            tpStartTime.Clear();
            tpEndTime.Clear();
        }

        /// <summary>
        /// Save
        /// </summary>
        private void Save()
        {
            try
            {
                IBRoute ib = new IBRoute();

                // The combo value "1" or "0" goes through Int16 to Boolean, and any non-zero value
                // becomes true.
                ib.IsActive = Convert.ToBoolean(Convert.ToInt16(ddlActvRoute.SelectedValue.Trim()));
                // A non-numeric priority throws FormatException, which is reported by the general
                // catch.
                ib.Priority = Convert.ToInt32(txtPriority.Text.Trim());
                ib.DestTypeID = Convert.ToInt32(ddlFwdType.SelectedValue.Trim());
                ib.DestExprID = hfFwdAddrID.Value.Trim();
                // The hidden value form is stored, not the text the user sees. It is filled only
                // by btnCondition_Click or PopulateField.
                ib.RouteByString = hfRouteStr.Value.Trim();
                ib.IsRestrict = Convert.ToBoolean(Convert.ToInt64(ddlRouteTime.SelectedValue.Trim()));
                ib.AllowLoopBack = Convert.ToBoolean(Convert.ToInt16(ddlLoopbckChk.SelectedValue.Trim()));
                // Days and times are set only for restricted rules; otherwise they keep whatever a
                // new IBRoute holds.
                if (ib.IsRestrict)
                {
                    ib.ValidDay = GetCheckDays();
                    // An empty picker leaves the begin time unset.
                    if (tpStartTime.SelectedDate != null)
                        ib.ValidBeginTime = ((DateTime)tpStartTime.SelectedDate).ToString("HH:mm");
                    if (tpEndTime.SelectedDate != null)
                        ib.ValidEndTime = ((DateTime)tpEndTime.SelectedDate).ToString("HH:mm");
                }
                // A rule opened without an id is sent with IBRouteID 0, which marks it as new.
                ib.IBRouteID = Request.QueryString["id"] != null ? Int32.Parse(Request.QueryString["id"]) : 0;

                //localization
                string resultSaved = this.GetLocalResourceObject("ResultSaved") == null ? "Inbound Routing Rule is saved." : this.GetLocalResourceObject("ResultSaved").ToString();

                // The save call runs only after every field has converted; a conversion failure
                // above skips both the save and the close script.
                IAdminManager XObj = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                XObj.SaveIBRoute(ib);
                // The close script runs on the client through the AJAX manager and passes the
                // localized message and 'ok' to the parent window.
                ajxManager.ResponseScripts.Add(String.Format("closeWin('{0}','ok')", resultSaved));
            }
            catch (FXCException fex)
            {
                HandleException(fex, notification);
            }
            catch (System.Exception exc)
            {
                notification.SetNotification(exc.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Builds the inverse of the parse loop in PopulateField: Monday and Wednesday give "1,3",
        /// and no checked box gives an empty string.
        /// </summary>
        private string GetCheckDays()
        {
            string days = "";
            if (chkSun.Checked) days += "0,";
            if (chkMon.Checked) days += "1,";
            if (chkTues.Checked) days += "2,";
            if (chkWed.Checked) days += "3,";
            if (chkThurs.Checked) days += "4,";
            if (chkFri.Checked) days += "5,";
            if (chkSat.Checked) days += "6,";
            // Drops the trailing comma added after the last day.
            if (days.Length > 0) days = days.Substring(0, days.Length - 1);

            return days;
        }
        #endregion

        #region CONTROLEVENTS
        /// <summary>
        /// btnCondition_Click
        /// </summary>
        protected void btnCondition_Click(object sender, EventArgs e)
        {
            // When the second value is blank, only condition 1 is used, and the operator and
            // second combo are ignored.
            if (txtCondition2.Text.Trim().Equals(string.Empty))
            {
                // The display form shows the item text in brackets and the value in quotes. The
                // hidden form uses the item Value and the raw text, for example
                // "$$MESSAGE.XSACT.BARCODE$$ = 123".
                txtRouteStr.Text = string.Format("[{0}] = '{1}'", ddlCondition1.SelectedItem.Text,
                    txtCondition1.Text);
                hfRouteStr.Value = string.Format("{0} = {1}", ddlCondition1.SelectedItem.Value, 
                    txtCondition1.Text);
            }
            else
            {
                txtRouteStr.Text = string.Format("[{0}] = '{1}' {2} [{3}] = '{4}'", ddlCondition1.SelectedItem.Text, 
                                   txtCondition1.Text, ddlCondOp.SelectedItem.Text, ddlCondition2.SelectedItem.Text, 
                                   txtCondition2.Text);

                hfRouteStr.Value = string.Format("{0} = {1} {2} {3} = {4}", ddlCondition1.SelectedItem.Value,
                                   txtCondition1.Text, ddlCondOp.SelectedItem.Value, ddlCondition2.SelectedItem.Value,
                                   txtCondition2.Text);
            }
        }

        /// <summary>
        /// tlbMenu_ButtonClick
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // The toolbar item's Value selects the action: 1 saves and 3 refreshes. Any other
            // value does nothing.
            switch (Convert.ToInt32(e.Item.Value))
            {
                case 1:
                    Save();
                    break;
                case 3:
                    // Refresh reloads the stored rule when editing and restores the defaults when
                    // creating.
                    if (Request.QueryString["id"] != null)
                    {
                        PopulateField();
                    }
                    else
                    {
                        ResetField();
                    }
                    break;
            }
        }
        #endregion
    }
}
