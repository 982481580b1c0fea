/*
 * Backs an admin page that edits one domain's fax settings. On the first request Page_Load fills
 * the option dropdowns and the domain tree nested in the ddlDomain combo box, selects the
 * signed-in user's domain and calls PopulateField. PopulateField reads that domain's FaxSetting
 * config list, copies each entry's ConfigValue into a text box, dropdown or hidden field, and
 * copies its IsSet flag into a paired checkbox. Clicking a tree node reloads the form for that
 * node's domain. The toolbar calls Save, which rebuilds the entries from the controls through
 * GetDmnConfig and GetDmnCfg, stamping each with the tree's selected domain, and hands them to the
 * admin manager either for that domain alone or for all domains.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FXC3.BP.Retr;

using FXC3.Entity.Cfg;
using FXC3.BP;
using FXC3;
using FXC3.BP.IF.Dir;
using FXC3.BL.Data;
using Telerik.Web.UI;

using FXC3.BP.IF.Retr;

namespace SelreLio
{
    public partial class Admin_DmnSetting_FaxSettingForm : AdminManagementBase
    {
        /// <summary>
        /// Tree of domains that lives inside the first item of the ddlDomain combo box; instance
        /// fields are not kept between requests, so this stays null until Page_Load finds it again
        /// on each request.
        /// </summary>
        RadTreeView tvDomain = null;

        /// <summary>
        /// Runs on every request, but lists, the domain tree and field values are loaded only on
        /// the first one; postbacks rely on the controls' own restored state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // This lookup is done before the postback check because PopulateField reads
                // this.tvDomain.SelectedNode on later node-click postbacks too.
                this.tvDomain = (RadTreeView)this.ddlDomain.Items[0].FindControl("tvDomain");

                // Loading the dropdowns again on a postback would replace the user's edited
                // selections before Save reads them.
                if (!this.Page.IsPostBack)
                {
                    //Populate all required dropdown list.
                    this.ddlDialPrefixRule.LoadXml(Localize.DialPrefixRuleXml());
                    this.ddlDialSuffixRule.LoadXml(Localize.DialSuffixRuleXml());
                    this.ddlSendAttachSizeEmail.LoadXml(Localize.SizeXml());
                    this.ddlAttachMxSize.LoadXml(Localize.SizeXml());
                    this.ddlResolution.LoadXml(Localize.RenderResoXml());
                    //
                    // Retrieve domain list.
                    IXmlRetrieval xmlRetr = new XmlRetrieval(this.authUser.DomainID);
                    // The tree is filled from the XML that XmlRetrieval returns, built with the
                    // signed-in user's domain ID.
                    this.tvDomain.LoadXml(xmlRetr.GetDomainList());

                    // If the user's own domain is not a node in the tree, nothing is selected, and
                    // PopulateField then has no SelectedNode to read the cover-page list from.
                    if (this.tvDomain.FindNodeByValue(this.authUser.DomainID.ToString()) != null)
                    {
                        this.tvDomain.FindNodeByValue(this.authUser.DomainID.ToString()).Selected = true;
                    }

                    //Domain Accessibility
                    PopulateField(Int64.Parse(this.authUser.DomainID.ToString()));
                }
            }
            catch (FXCException fxce)
            {
                // FXCException goes to the shared handler and is shown in the notification
                // control; any other exception is rethrown to the page.
                this.HandleException(fxce, this.notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

       /// <summary>
        /// Populates all field based on domain ID.
       /// </summary>
       /// <param name="dmnID"></param>
        private void PopulateField(long dmnID)
        {
            // Fills every field of the form for dmnID. Both catch blocks report errors in the
            // notification control instead of rethrowing, so the page still renders, possibly with
            // only the fields set before the failure.
            try
            {
                //DefaultCoverPage Dropdownlist.
                IDictionary coverPageList = DataRetrieval.GetDomainDataSources(this.authUser.UserID, RetrieveTypes.DR_DmnCoverPageList,
                                                Convert.ToInt64(this.tvDomain.SelectedNode.Value.Trim()));

                // The cover-page list is keyed by the tree's selected node, not by dmnID, so the
                // node must already be selected when this runs, as it is after Page_Load and after
                // a node click.
                this.ddlDefaultCP.DataSource = coverPageList;
                this.ddlDefaultCP.DataBind();
                // Uses the "SelectNone" entry of the Common global resource when it exists,
                // otherwise the literal "-NONE-".
                var noselect = this.GetGlobalResourceObject("Common", "SelectNone") == null ? "-NONE-" : this.GetGlobalResourceObject("Common", "SelectNone").ToString();
                // The empty value means that choosing this item stores an empty string for
                // USER.DEFAULT.COVER.PAGE when GetDmnConfig reads the dropdown.
                RadComboBoxItem item = new RadComboBoxItem(noselect, string.Empty);
                // Inserted after DataBind so that binding does not clear it, and at index 0 so it
                // appears first.
                this.ddlDefaultCP.Items.Insert(0, item);
                //
                // Populate Default Domain Setting
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(this.authUser.UserID);

                // Every following GetConfigValue and GetConfigInherit call searches this one list
                // by config ID.
                List<DomainConfig> domainCfg = objRetr.GetDomainConfigList(FXC3.BP.DomainConfigType.FaxSetting, dmnID);

                // Dial Rules.
                this.txtCountryCode.Text = this.GetConfigValue(domainCfg, "TELCO.DIAL.RULES.COUNTRY.CODE");
                // Each setting follows the same pattern: the value goes into the input control and
                // the entry's IsSet flag goes into the matching checkbox, and GetDmnConfig writes
                // both back under the same config ID.
                this.chkCountryCode.Checked = this.GetConfigInherit(domainCfg, "TELCO.DIAL.RULES.COUNTRY.CODE");

                this.txtAreaCode.Text = this.GetConfigValue(domainCfg, "TELCO.DIAL.RULES.AREA.CODE");
                this.chkAreaCode.Checked = this.GetConfigInherit(domainCfg, "TELCO.DIAL.RULES.AREA.CODE");
                //*Dial Prefix.
                this.txtDialPrefix.Text = this.GetConfigValue(domainCfg, "FAX.SEND.DIAL.PREFIX");
                this.chkDialPrefix.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.DIAL.PREFIX");
                //*Dial Suffix.
                this.txtDialSuffix.Text = this.GetConfigValue(domainCfg, "FAX.SEND.DIAL.SUFFIX");
                this.chkDialSuffix.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.DIAL.SUFFIX");
                //Fax Sender.
                this.txtLocalCSID.Text = this.GetConfigValue(domainCfg, "FAX.SEND.LOCAL.CSID");
                this.chkLocalCSID.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.LOCAL.CSID");
                this.txtLocalCallerID.Text = this.GetConfigValue(domainCfg, "FAX.SEND.LOCAL.CALLER.ID");
                this.chkLocalCallerID.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.LOCAL.CALLER.ID");

                //Sender Header.
                this.txtFaxHeader.Text = this.GetConfigValue(domainCfg, "FAX.SEND.XMIT.HEADER");
                this.chkFaxHeader.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.XMIT.HEADER");
                //Page Count Limit.
                this.txtExceedPgLimit.Text = this.GetConfigValue(domainCfg, "FAX.SEND.PAGE.COUNT.LIMIT");
                this.chkExceedPgLimit.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.PAGE.COUNT.LIMIT");
                //Prefix Rule
                this.ddlDialPrefixRule.SelectedValue = this.GetConfigValue(domainCfg, "FAX.SEND.DIAL.PREFIX.RULE");
                this.chkDialPrefixRule.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.DIAL.PREFIX.RULE");
                //Suffix Rule
                this.ddlDialSuffixRule.SelectedValue = this.GetConfigValue(domainCfg, "FAX.SEND.DIAL.SUFFIX.RULE");
                this.chkDialSuffixRule.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.DIAL.SUFFIX.RULE");
                //RAW Fax Dial Rule
                this.ddlRawFaxDialRule.SelectedValue = this.GetConfigValue(domainCfg, "FAX.SEND.RAW.DIAL.RULE.ON");
                this.chkRawFaxDialRule.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.RAW.DIAL.RULE.ON");
                //Fax Address Format
                this.ddlDefaultFaxFormat.SelectedValue = this.GetConfigValue(domainCfg, "FAX.SEND.DEFAULT.ADDR.TYPE");
                this.chkDefaultFaxFormat.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.DEFAULT.ADDR.TYPE");
                //Send Fax as attachment.
                this.ddlSendAttachEmail.SelectedValue = this.GetConfigValue(domainCfg, "FAX.SEND.NOTIFY.ATTACH_1");
                this.chkSendAttachEmail.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.NOTIFY.ATTACH_1");
                //Send Fax email if not exceed.
                this.ddlAttachMxSize.SelectedValue = this.GetConfigValue(domainCfg, "FAX.RECV.FORWARD.ATTACH.MAXBYTES_1");
                this.chkAttachMxSize.Checked = this.GetConfigInherit(domainCfg, "FAX.RECV.FORWARD.ATTACH.MAXBYTES_1");
                //Resolution
                this.ddlResolution.SelectedValue = this.GetConfigValue(domainCfg, "FAX.SEND.XMIT.RESO");
                this.chkResolution.Checked = this.GetConfigInherit(domainCfg, "FAX.SEND.XMIT.RESO");
                //Allow Partial.
                this.ddlAllowPartial.SelectedValue = this.GetConfigValue(domainCfg, "FAX.RECV.ALLOW.PARTIAL");
                this.chkAllowPartial.Checked = this.GetConfigInherit(domainCfg, "FAX.RECV.ALLOW.PARTIAL");
                //Enable Fax Attachment Forward
                this.ddlAttach.SelectedValue = this.GetConfigValue(domainCfg, "FAX.RECV.FORWARD.ATTACH_1");
                this.chkAttach.Checked = this.GetConfigInherit(domainCfg, "FAX.RECV.FORWARD.ATTACH_1");
                //User Cover Page
                this.ddlDefaultCP.SelectedValue = this.GetConfigValue(domainCfg, "USER.DEFAULT.COVER.PAGE");
                this.chkDefaultCP.Checked = this.GetConfigInherit(domainCfg, "USER.DEFAULT.COVER.PAGE");

                //Send via Email Size Only.
                this.ddlSendAttachSizeEmail.SelectedValue = GetConfigValue(domainCfg, "FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1");
                this.chkSendAttachSizeEmail.Checked = GetConfigInherit(domainCfg, "FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1");
                //Unassigned User.
                this.hfUnassignedUser.Value = GetConfigValue(domainCfg, "FAX.RECV.UNASSIGNED.USER");
                this.chkUnassignedUser.Checked = GetConfigInherit(domainCfg, "FAX.RECV.UNASSIGNED.USER");
                if (!string.IsNullOrWhiteSpace(hfUnassignedUser.Value.Trim()))
                    this.txtUnassignedUser.Text = objRetr.GetUserName(Convert.ToInt64(this.hfUnassignedUser.Value.Trim()));
                //Domain transaction limit
                this.txtXsactLimit.Text = GetConfigValue(domainCfg, "SEND.CTRL.USER.XSACT_LIMIT");
                this.chkXsactLimit.Checked = GetConfigInherit(domainCfg, "SEND.CTRL.USER.XSACT_LIMIT");
            }
            catch (FXCException fxce)
            {
                base.HandleException(fxce, this.notification);
            }
            catch (Exception ex)
            {
                // Non-FXC errors are shown as a delete-icon notification at the top right and are
                // not rethrown.
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Returns the ConfigValue of the first entry whose upper-cased ConfigID equals configID.
        /// The argument itself is not upper-cased, so callers must pass it in upper case: a stored
        /// "fax.send.xmit.reso" matches "FAX.SEND.XMIT.RESO", but the lower-case argument would
        /// match nothing.
        /// </summary>
        private string GetConfigValue(List<DomainConfig> cfgList, string configID)
        {
            return cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals(configID)).ConfigValue;
        }

        /// <summary>
        /// Same lookup rule as GetConfigValue, but returns the entry's IsSet flag, which
        /// PopulateField uses to tick each setting's checkbox.
        /// </summary>
        private bool GetConfigInherit(List<DomainConfig> cfgList, string configID)
        {
            return cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals(configID)).IsSet;
        }

        //Configuration.
        private DomainConfig GetDmnCfg(string cfgID, string cfgValue, bool isSet)
        {
            // The tree is found again here instead of using this.tvDomain, so this method depends
            // only on the control tree.
            RadTreeView tv = (RadTreeView)this.ddlDomain.Items[0].FindControl("tvDomain");

            // The domain ID comes from whichever node is selected when the toolbar is clicked, so
            // the settings are saved against that domain.
            long dmnID = Convert.ToInt64(tv.SelectedValue);
            DomainConfig rcd = new DomainConfig() { DomainID = dmnID, ConfigID = cfgID, ConfigValue = cfgValue, IsSet = isSet };

            return rcd;
        }

        /// <summary>
        /// Builds one DomainConfig per form setting, in the same pairing of control and checkbox
        /// that PopulateField uses to fill the form.
        /// </summary>
        private List<DomainConfig> GetDmnConfig()
        {
            try
            {
                RadTreeView tv = (RadTreeView)this.ddlDomain.Items[0].FindControl("tvDomain");

                // Text and dropdown values are trimmed before saving.
                List<DomainConfig> listCfg = new List<DomainConfig>();
                //Dial Rule
                listCfg.Add(this.GetDmnCfg("TELCO.DIAL.RULES.COUNTRY.CODE", this.txtCountryCode.Text.Trim(), this.chkCountryCode.Checked));
                listCfg.Add(this.GetDmnCfg("TELCO.DIAL.RULES.AREA.CODE", this.txtAreaCode.Text.Trim(), this.chkAreaCode.Checked));
                //Fax Send
                listCfg.Add(this.GetDmnCfg("FAX.SEND.DIAL.PREFIX", this.txtDialPrefix.Text.Trim(), this.chkDialPrefix.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.SEND.DIAL.SUFFIX", this.txtDialSuffix.Text.Trim(), this.chkDialSuffix.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.SEND.LOCAL.CSID", this.txtLocalCSID.Text.Trim(), this.chkLocalCSID.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.SEND.LOCAL.CALLER.ID", this.txtLocalCallerID.Text.Trim(), this.chkLocalCallerID.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.SEND.XMIT.HEADER", this.txtFaxHeader.Text.Trim(), this.chkFaxHeader.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.SEND.PAGE.COUNT.LIMIT", this.txtExceedPgLimit.Text.Trim(), this.chkExceedPgLimit.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.SEND.DIAL.PREFIX.RULE", this.ddlDialPrefixRule.SelectedValue.Trim(), this.chkDialPrefixRule.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.SEND.DIAL.SUFFIX.RULE", this.ddlDialSuffixRule.SelectedValue.Trim(), this.chkDialSuffixRule.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.SEND.RAW.DIAL.RULE.ON", this.ddlRawFaxDialRule.SelectedValue.Trim(), this.chkRawFaxDialRule.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.SEND.DEFAULT.ADDR.TYPE", this.ddlDefaultFaxFormat.SelectedValue.Trim(), this.chkDefaultFaxFormat.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.SEND.NOTIFY.ATTACH_1", this.ddlSendAttachEmail.SelectedValue.Trim(), this.chkSendAttachEmail.Checked));

                listCfg.Add(this.GetDmnCfg("FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1", this.ddlSendAttachSizeEmail.SelectedValue.Trim(), this.chkSendAttachSizeEmail.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.SEND.XMIT.RESO", this.ddlResolution.SelectedValue.Trim(), this.chkResolution.Checked));
                //Fax Recv
                listCfg.Add(this.GetDmnCfg("FAX.RECV.ALLOW.PARTIAL", this.ddlAllowPartial.SelectedValue.Trim(), this.chkAllowPartial.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.RECV.FORWARD.ATTACH_1", this.ddlAttach.SelectedValue.Trim(), this.chkAttach.Checked));
                //Default Send Attribs
                listCfg.Add(this.GetDmnCfg("USER.DEFAULT.COVER.PAGE", this.ddlDefaultCP.SelectedValue.Trim(), this.chkDefaultCP.Checked));
                listCfg.Add(this.GetDmnCfg("FAX.RECV.FORWARD.ATTACH.MAXBYTES_1", this.ddlAttachMxSize.SelectedValue.Trim(), this.chkAttachMxSize.Checked));

                // The hidden field holds the unassigned user's stored value; the displayed name is
                // not saved.
                listCfg.Add(this.GetDmnCfg("FAX.RECV.UNASSIGNED.USER", this.hfUnassignedUser.Value, this.chkUnassignedUser.Checked));
                listCfg.Add(this.GetDmnCfg("USER.DEFAULT.COVER.PAGE", this.ddlDefaultCP.SelectedValue.Trim(), this.chkDefaultCP.Checked));

                listCfg.Add(GetDmnCfg("SEND.CTRL.USER.XSACT_LIMIT", this.txtXsactLimit.Text.Trim(), this.chkXsactLimit.Checked));

                return listCfg;
            }
            catch (FXCException fxce)
            {
                base.HandleException(fxce, notification);
                // After reporting an FXCException it returns an empty list instead of rethrowing,
                // so Save still calls the admin manager with it.
                return new List<DomainConfig>();
            }
            catch (Exception ex)
            {
                // Other exceptions are reported here and then rethrown to Save, whose own catch
                // handles them again.
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                throw;
            }
        }

        /// <summary>
        /// val 1 saves the settings for the selected domain only; any other value applies them to
        /// all domains. Either way the entries come fresh from GetDmnConfig, and the result message
        /// uses a local resource when it exists, otherwise an English fallback.
        /// </summary>
        private void Save(int val)
        {
            try
            {
                string status;
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(this.authUser.UserID);
                // The admin manager is created with the user's ID and IP address and does the
                // actual saving.
                IAdminManager adminMngr = ProviderBP.CreateAdminManager(this.authUser.UserID, this.authUser.IpAddress);

                if (val == 1)
                {
                    adminMngr.SaveSetting(DomainConfigType.FaxSetting, this.GetDmnConfig());
                    // Status text comes from the page's local "ResultSaved" resource, trimmed,
                    // with an English fallback.
                    status = this.GetLocalResourceObject("ResultSaved") == null ? "Setting is updated." : this.GetLocalResourceObject("ResultSaved").ToString().Trim();
                }
                else
                {
                    adminMngr.ApplyToAll(DomainConfigType.FaxSetting, this.GetDmnConfig());
                    status = this.GetLocalResourceObject("ResultSavedAll") == null ? "Setting is applied to all domains." : this.GetLocalResourceObject("ResultSavedAll").ToString().Trim();
                }

                // Reached only when the save call returned without throwing; failures skip this
                // and show the error notification instead.
                this.notification.SetNotification(status, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXCException fxce)
            {
                this.HandleException(fxce, this.notification);
            }
            catch (Exception ex)
            {

                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

       #region Tree Node Click.

        /// <summary>
        /// Reloads every field for the clicked node; its Value must parse as a long, otherwise
        /// long.Parse throws before any field changes.
        /// </summary>
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            this.PopulateField(long.Parse(e.Node.Value));
        }

        #endregion

        #region Toolbar Menu
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Toolbar item values are parsed as integers: 1 saves for the selected domain, 2
            // applies to all domains. A value that is not numeric makes Convert.ToInt32 throw
            // here, outside any catch.
            switch (Convert.ToInt32(e.Item.Value))
            {
                case 1://RadToolBarButton1-Save.
                    this.Save(1);
                    break;
                case 2://RadToolBarButton2-Save For All.
                    this.Save(2);
                    break;
                // Any other numeric value does nothing.
                default: break;
            }
        }
        #endregion
    }
}
