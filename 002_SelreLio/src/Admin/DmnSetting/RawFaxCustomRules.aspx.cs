/*
 * Edits a domain's custom dialing rules for raw fax sending, with the domain ID taken from the
 * "did" query string. A grid lists the rules from GetDomainCustomDialRuleDt. The second toolbar
 * adds a rule or deletes the selected rows, and per-row controls toggle a rule active, swap it, or
 * move it to a given sequence. Each of these changes is saved at once through IAdminManager and
 * followed by a grid rebind. The main toolbar saves only the inherit-domain-rules checkbox, as the
 * FAX.SEND.RAW.DIAL.RULE.INHERIT setting, and then asks the client to close or keep the window.
 */
using SelreLio.Common.UserControl;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Cfg;
using FXC3.Entity.Fax;
using System;
using System.Collections.Generic;
using System.Data;
using Telerik.Web.UI;

namespace SelreLio.Admin.DmnSetting
{
    public partial class RawFaxCustomRules : AdminManagementBase
    {
        /// <summary>
        /// The field is not kept between requests, so each handler that uses it must assign it
        /// first. tlbMenu2_ButtonClick does this before calling Add or Delete.
        /// </summary>
        IAdminManager adminMgr;

        /// <summary>
        /// On first load only, sets the grid page size and fills the inherit checkbox from the
        /// domain's stored setting.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    grdCustomDR.PageSize = authUser.DefaultPageSize;
                    // Convert.ToInt64 turns a missing "did" value into 0 here.
                    PopulateField(Convert.ToInt64(Request.QueryString["did"]));
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the domain's FaxSendCustomDR config list and sets the checkbox inside the toolbar
        /// item with text "tlbChk" from its INHERIT entry. The value is stored as an integer
        /// string, so "1" checks the box and "0" clears it. If the entry is absent, Find returns
        /// null, and the resulting exception appears in the notification control.
        /// </summary>
        private void PopulateField(long dmnID)
        {
            try
            {
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                List<DomainConfig> cfgList = objRetr.GetDomainConfigList(DomainConfigType.FaxSendCustomDR, dmnID);
                System.Web.UI.WebControls.CheckBox chk = (System.Web.UI.WebControls.CheckBox)tlbMenu.FindItemByText("tlbChk").FindControl("chkInhrtDmnRls");
                chk.Checked = Convert.ToBoolean(Convert.ToInt32(cfgList.Find((DomainConfig c) =>
                    c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.RAW.DIAL.RULE.INHERIT")).ConfigValue));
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
        /// Builds a rule from controls held inside toolbar items: the dial string, a combo box and
        /// a second text box. A combo value of "r" puts the second text into ReplaceWith, and any
        /// other value puts it into AppendWith. Uses adminMgr without creating it, so it must
        /// follow tlbMenu2_ButtonClick.
        /// </summary>
        private void Add()
        {
            try
            {
                RadTextBox txt1 = (RadTextBox)tlbMenu2.FindItemByText("txt1").FindControl("txtDialStr");
                RadComboBox ddl = (RadComboBox)tlbMenu2.FindItemByText("ddl").FindControl("ddlDialStr");
                RadTextBox txt2 = (RadTextBox)tlbMenu2.FindItemByText("txt2").FindControl("txtDialStr2");
                DomainCustomRule rl = new DomainCustomRule();
                rl.DomainID = Convert.ToInt64(Request.QueryString["did"].Trim());
                rl.DialString = txt1.Text.Trim();
                if (ddl.SelectedValue.Trim().Equals("r"))
                    rl.ReplaceWith = txt2.Text.Trim();
                else
                    rl.AppendWith = txt2.Text.Trim();
                adminMgr.SaveDmnCustomDialingRule(rl);
                // The rebind reloads the rules, which also refreshes TotalCustomDialRules and the
                // move validator's range.
                grdCustomDR.Rebind();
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
        /// Sends the xCustomID of every selected row in one call. With no rows selected, an empty
        /// list is still sent and the success message still appears.
        /// </summary>
        private void Delete()
        {
            try
            {
                List<int> iList = new List<int>();
                foreach (GridDataItem item in grdCustomDR.SelectedItems)
                {
                    iList.Add(Convert.ToInt32(item["xCustomID"].Text.Trim()));
                }
                adminMgr.DeleteDmnCustomDialingRuleList(iList);
                notification.SetNotification(GetLocalResourceObject("ResultRemoved") == null ? "Custom Dialing Rule(s) is removed." : GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                grdCustomDR.Rebind();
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
        /// Returns the single setting this page saves. Convert.ToInt16 maps the checkbox to 1 or 0,
        /// so a checked box is stored as "1".
        /// </summary>
        private List<DomainConfig> GetDmnCfgList()
        {
            List<DomainConfig> cfgList = new List<DomainConfig>();
            System.Web.UI.WebControls.CheckBox chk = (System.Web.UI.WebControls.CheckBox)tlbMenu.FindItemByText("tlbChk").FindControl("chkInhrtDmnRls");
            DomainConfig cfg = new DomainConfig();
            cfg.DomainID = Convert.ToInt64(Request.QueryString["did"]);            
            cfg.ConfigID = "FAX.SEND.RAW.DIAL.RULE.INHERIT";
            cfg.ConfigValue = Convert.ToString(Convert.ToInt16(chk.Checked));
            cfgList.Add(cfg);

            return cfgList;
        }

        /// <summary>
        /// Saves only the inherit setting, since rules are saved as they are edited. closeWin
        /// receives val as a quoted string, which tells the client which save mode was used (1 or
        /// 2).
        /// </summary>
        private void Save(int val)
        {
            try
            {
                IObjRetrieval objRetr = FXC3.BP.ProviderBP.CreateObjRetrieval(authUser.UserID);
                adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                adminMgr.SaveSetting(DomainConfigType.FaxSendCustomDR, GetDmnCfgList());
                ajxManager.ResponseScripts.Add(string.Format("closeWin('{0}','{1}','ok')", val, GetLocalResourceObject("ResultSaved") == null ? "Custom Dialing Rule(s) is saved." : GetLocalResourceObject("ResultSaved").ToString()));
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
        /// Holds the rule count from the last data load, kept in view state for the move prompt
        /// built in grdCustomDR_ItemDataBound. It is 0 before any load.
        /// </summary>
        private int TotalCustomDialRules
        {
            get
            {
                object o = ViewState["TotalCustomDialRules"];
                if (o == null)
                    return 0;
                else
                    return (int)o;
            }
            set
            {
                ViewState["TotalCustomDialRules"] = value;
            }
        }

        /// <summary>
        /// Handles a row's active checkbox by finding the row through the checkbox's
        /// NamingContainer and selecting it. It then saves a rule object that carries only CustomID
        /// and IsActive, and reloads the grid.
        /// </summary>
        protected void chkActive_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                System.Web.UI.WebControls.CheckBox chk = (System.Web.UI.WebControls.CheckBox)sender;
                adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                DomainCustomRule rl = new DomainCustomRule();
                rl.IsActive = chk.Checked;
                (chk.NamingContainer as GridItem).Selected = true;
                GridDataItem item = (GridDataItem)(chk.NamingContainer as GridItem);
                rl.CustomID = Convert.ToInt32(item["xCustomID"].Text.Trim());
                adminMgr.SaveDmnCustomDialingRule(rl);
                grdCustomDR.Rebind();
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
        /// Value 5 adds a rule, 8 deletes the selected rules, and 4 does nothing here. adminMgr is
        /// created before dispatch because Add and Delete use it without creating it.
        /// </summary>
        protected void tlbMenu2_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int val = Convert.ToInt32(e.Item.Value.Trim());
            adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
            switch (val)
            {
                case 4: //move up/down
                    break;
                case 5: //add                    
                    Add();                    
                    break;
                case 8: //delete                    
                    Delete();                    
                    break;

            }
        }

        /// <summary>
        /// Treats any command from a data row as a swap. The row's xCustomID data key and the
        /// integer CommandArgument are both passed to SwapDmnCustomDialingRule.
        /// </summary>
        protected void grdCustomDR_ItemCommand(object source, GridCommandEventArgs e)
        {
            try
            {
                if (e.Item is GridDataItem)
                {
                    GridDataItem item = (GridDataItem)e.Item;
                    adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                    adminMgr.SwapDmnCustomDialingRule(Convert.ToInt32((item.GetDataKeyValue("xCustomID")).ToString()),
                        Convert.ToInt32(e.CommandArgument.ToString()));

                    grdCustomDR.Rebind();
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
        /// Only values 1 and 2 save. Any other value is ignored.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int val = Convert.ToInt32(e.Item.Value); 
            if (val == 1 || val == 2)
            {
                Save(val);
            }            

        }

        /// <summary>
        /// Reads the rule ID from the posted form field hfCustID and the target sequence from
        /// txtMoveRule. If either does not parse as an int, the error is shown in the notification
        /// control instead.
        /// </summary>
        protected void btnMove_ButtonClick(object sender, EventArgs e)
        {
            try
            {
                int custID = Convert.ToInt32(Request.Form["hfCustID"]);
                int pos = Convert.ToInt32(txtMoveRule.Text.Trim());
                adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                adminMgr.MoveDmnCustomDialingRule(custID, pos);
                grdCustomDR.Rebind();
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
        /// Wires each row's move cell to open the client showDRMove prompt with the image's
        /// ClientID, a message and the rule's xCustomID. With the default texts, xSeq 3 and five
        /// rules, the message is "Seq 3: Please enter a sequence to move between 1 and 5". It
        /// relies on NeedDataSource having set TotalCustomDialRules before the rows bind.
        /// </summary>
        protected void grdCustomDR_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;                                
                System.Web.UI.WebControls.Image img = item["move"].Controls[0] as System.Web.UI.WebControls.Image;
                string res = GetLocalResourceObject("strSeq") == null ? "Seq {0}:" : GetLocalResourceObject("strSeq").ToString();
                string seqTxt = string.Format(res, item["xSeq"].Text.Trim());
                res = GetLocalResourceObject("strMoveDialRule") == null ? "Please enter a sequence to move between 1 and {0}" : GetLocalResourceObject("strMoveDialRule").ToString();                
                string strScript = string.Format(res, TotalCustomDialRules);
                strScript = string.Format("{0} {1}", seqTxt, strScript);
                strScript = string.Format("showDRMove('{0}', '{1}', '{2}')", img.ClientID, strScript, item["xCustomID"].Text.Trim());
                img.Style.Add("cursor", "pointer");
                item["Move"].Attributes.Add("onclick", strScript);               
            }
        }

        /// <summary>
        /// Finds the hidden rule ID and the target sequence next to the clicked button in its
        /// parent container. A blank sequence skips the move, but the grid is still rebound.
        /// </summary>
        protected void btnMoveRule_Click(object sender, EventArgs e)
        {
            try
            {
                RadButton btn = sender as RadButton;
                System.Web.UI.WebControls.HiddenField hf = btn.Parent.FindControl("hfCustomID") as System.Web.UI.WebControls.HiddenField;
                RadNumericTextBox txt = btn.Parent.FindControl("txtMoveRule") as RadNumericTextBox;
                if (!string.IsNullOrWhiteSpace(txt.Text.Trim()))
                {
                    adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                    adminMgr.MoveDmnCustomDialingRule(Convert.ToInt32(hf.Value.Trim()), 
                        Convert.ToInt32(txt.Text));
                }
                grdCustomDR.Rebind();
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
        /// Loads the domain's rules, records their count, and sets the range validator to 1 through
        /// that count so a move target outside the list is rejected. With zero rules, the validator
        /// is left unchanged. On any error, an empty table is bound so the grid still renders.
        /// </summary>
        protected void grdCustomDR_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                long dmnID = Convert.ToInt64(Request.QueryString["did"].Trim());
                IGridRetrieval grdRetr = FXC3.BP.ProviderBP.CreateGridRetrieval(authUser.UserID);
                DataTable dt = grdRetr.GetDomainCustomDialRuleDt(dmnID);
                TotalCustomDialRules = dt.Rows.Count;
                if (TotalCustomDialRules > 0)
                {
                    rvMoveRule.MinimumValue = "1";
                    rvMoveRule.MaximumValue = TotalCustomDialRules.ToString();
                    string res = GetLocalResourceObject("strOutOfRange") == null ? "Out of range (between 1 and {0})" : GetLocalResourceObject("strOutOfRange").ToString();
                    rvMoveRule.ErrorMessage = string.Format(res, TotalCustomDialRules.ToString());
                }
                grdCustomDR.DataSource = dt;
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
                grdCustomDR.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdCustomDR.DataSource = new DataTable();
            }
        }

        /// <summary>
        /// Handles client requests whose argument starts with "notification" in any case, in the
        /// form notification;type;message. A type of "ok" in any case shows the success icon, any
        /// other type shows the error icon, and a blank message shows nothing. The grid is rebound
        /// either way; for example, "notification;ok;Saved" shows "Saved" with the ok icon.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                string[] arg = e.Argument.Trim().Split(';');
                string notiMessage = arg[2].ToString();
                string notiType = arg[1].ToString();
                if (!string.IsNullOrWhiteSpace(notiMessage))
                {
                    if (notiType.ToLower() == "ok")
                        notification.SetNotification(notiMessage, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(notiMessage, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
                grdCustomDR.Rebind();
            }

        }

    }//end class
}//end namespace
