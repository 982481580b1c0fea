/*
 * Edits per-domain permission settings of the DomainSetting type. A domain tree inside a combo
 * picks the domain, and each setting is a combo and checkbox pair holding its value and its IsSet
 * flag. On first load the page fills the size combos and the domain tree, selects the current
 * user's domain and calls PopulateField, which copies that domain's config list into the controls;
 * clicking a tree node does the same for the clicked domain. Saving runs the other way:
 * GetDmnCfgList builds one DomainConfig per setting from the controls, and Save either stores the
 * list for the selected domain or applies it to all domains. PopulateField and GetDmnCfgList must
 * list the same config IDs against the same controls.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using FXC3;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity;
using FXC3.Entity.Cfg;

using Telerik.Web.UI;

using SelreLio.Common;

namespace SelreLio.Admin.GlobalSetting {
    public class Admin_GlobalSetting_DomainPermissions : AdminManagementBase {
        protected HtmlForm frmDmnPerm;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadToolBar tlbMenu;
        /// <summary>
        /// Toolbar buttons whose values 1 and 2 are dispatched in tlbMenu_ButtonClick.
        /// </summary>
        protected RadToolBarButton tlbbtnSave;
        protected RadToolBarButton tlbbtnSaveAll;
        protected ValidationSummary vs;
        protected FXCNotification notification;
        protected Image imgDmn;
        protected Label lblDomain;
        /// <summary>
        /// The combo's first item hosts a RadTreeView with ID tvDomain; the value of the selected
        /// tree node is the domain ID that saves are written for.
        /// </summary>
        protected RadComboBox ddlDomain;
        protected Panel pnlData;
        protected Image imgGeneral;
        protected Label lblGenPerm;
        protected RadButton btnKeepLocal;
        /// <summary>
        /// From here on, each setting row has a label, a combo whose SelectedValue becomes
        /// ConfigValue, and a checkbox whose Checked state becomes IsSet. These first two rows map
        /// to DOMAIN.EXCHANGE.INTEGRATION.ENABLE and DOMAIN.DELEGATION.ALLOW.
        /// </summary>
        protected Label lblExchAddrBkIntg;
        protected RadComboBox ddlExchAddrBkIntg;
        protected CheckBox chkExchAddrBkIntg;
        protected Label lblAllowMsgDelg;
        protected RadComboBox ddlAllowMsgDelg;
        protected CheckBox chkAllowMsgDelg;
        protected Image imgOutbox;
        protected Label lblSendPerm;
        /// <summary>
        /// The rows from here through chkSendPrint map to the SEND.CTRL.DOMAIN configuration IDs
        /// read in PopulateField and written in GetDmnCfgList.
        /// </summary>
        protected Label lblSendOn;
        protected RadComboBox ddlSendOn;
        protected CheckBox chkSendOn;
        protected Label lblSendFax;
        protected RadComboBox ddlSendFax;
        protected CheckBox chkSendFax;
        protected Label lblSendFaxIntl;
        protected RadComboBox ddlSendFaxIntl;
        protected CheckBox chkSendFaxIntl;
        protected Label lblSendFaxColor;
        protected RadComboBox ddlSendFaxColor;
        protected CheckBox chkSendFaxColor;
        protected Label lblSendRawFax;
        protected RadComboBox ddlSendRawFax;
        protected CheckBox chkSendRawFax;
        protected Label lblSendEml;
        protected RadComboBox ddlSendEml;
        protected CheckBox chkSendEml;
        protected Label lblSendEmlAttach;
        protected RadComboBox ddlSendEmlAttach;
        protected CheckBox chkSendEmlAttach;
        protected Label lblSendEmlAttachSize;
        /// <summary>
        /// Gets its items from Localize.SizeXml on first load, as do ddlFwdEmlAttMaxSize and
        /// ddlDocQuota.
        /// </summary>
        protected RadComboBox ddlSendEmlAttachSize;
        protected CheckBox chkSendEmlAttachSize;
        protected Label lblSendHttp;
        protected RadComboBox ddlSendHttp;
        protected CheckBox chkSendHttp;
        protected Label lblSendFtp;
        protected RadComboBox ddlSendFtp;
        protected CheckBox chkSendFtp;
        protected Label lblSendFile;
        protected RadComboBox ddlSendFile;
        protected CheckBox chkSendFile;
        protected Label lblSendPrint;
        protected RadComboBox ddlSendPrint;
        protected CheckBox chkSendPrint;
        protected Image imgInbox;
        protected Label lblRecvPerm;
        /// <summary>
        /// The rows from here through chkFwdFile map to the RECV.CTRL.DOMAIN.FORWARD configuration
        /// IDs.
        /// </summary>
        protected Label lblFwdOn;
        protected RadComboBox ddlFwdOn;
        protected CheckBox chkFwdOn;
        protected Label lblFwdFax;
        protected RadComboBox ddlFwdFax;
        protected CheckBox chkFwdFax;
        protected Label lblFwdRawFax;
        protected RadComboBox ddlFwdRawFax;
        protected CheckBox chkFwdRawFax;
        protected Label lblFwdEml;
        protected RadComboBox ddlFwdEml;
        protected CheckBox chkFwdEml;
        protected Label lblFwdEmlAtt;
        protected RadComboBox ddlFwdEmlAtt;
        protected CheckBox chkFwdEmlAtt;
        protected Label lblFwdEmlAttMaxSize;
        protected RadComboBox ddlFwdEmlAttMaxSize;
        protected CheckBox chkFwdEmlAttMaxSize;
        protected Label lblFwdPrint;
        protected RadComboBox ddlFwdPrint;
        protected CheckBox chkFwdPrint;
        protected Label lblFwdHttp;
        protected RadComboBox ddlFwdHttp;
        protected CheckBox chkFwdHttp;
        protected Label lblFwdFtp;
        protected RadComboBox ddlFwdFtp;
        protected CheckBox chkFwdFtp;
        protected Label lblFwdFile;
        protected RadComboBox ddlFwdFile;
        protected CheckBox chkFwdFile;
        protected Image imgFwd2Usr;
        protected Label lblFwdUserTitle;
        protected Label lblFwdUsrOn;
        /// <summary>
        /// Maps to FORWARD.CTRL.DOMAIN.ON.
        /// </summary>
        protected RadComboBox ddlFwdUsrOn;
        protected CheckBox chkFwdUsrOn;
        protected Image imgDocLock;
        protected Label lblDocTitle;
        protected Label lblAllowDoc;
        /// <summary>
        /// This row and the quota row below map to DOC.CTRL.DOMAIN.UPLOAD.ALLOW and
        /// DOC.CTRL.DOMAIN.UPLOAD.QUOTA.
        /// </summary>
        protected RadComboBox ddlAllowDoc;
        protected CheckBox chkAllowDoc;
        protected Label lblDocQuota;
        protected RadComboBox ddlDocQuota;
        protected CheckBox chkDocQuota;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected Image imgLoad;

        protected void Page_Load(object sender, EventArgs e) {
            try {
                // The size lists, the tree and the initial values are loaded only on the first
                // request. Loading them again on a postback would overwrite what the user has
                // edited.
                if (!this.Page.IsPostBack) {
                    IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);

                    // The three size combos get their items before PopulateField runs, so the
                    // stored size values can be selected among them.
                    ddlSendEmlAttachSize.LoadXml(Localize.SizeXml());
                    ddlFwdEmlAttMaxSize.LoadXml(Localize.SizeXml());
                    ddlDocQuota.LoadXml(Localize.SizeXml());

                    // The domain list XML is requested with the user's domain ID and then loaded
                    // into the tree nested in the combo.
                    IXmlRetrieval xmlRetr =  ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    // The tree sits inside the combo's first item rather than being a page field,
                    // so it is found by ID there; GetDmnCfgList looks it up the same way.
                    RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                    tvDomain.LoadXml(xmlRetr.GetDomainList());

                    // If the user's own domain is not in the tree, no node is selected and the
                    // setting controls keep the values they have in markup.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null) {
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                        // The domain ID is turned into text and parsed back as a long to call
                        // PopulateField.
                        this.PopulateField(Int64.Parse(authUser.DomainID.ToString()));
                    }
                }
            } catch (FXCException ex) {
                this.HandleException(ex, this.notification);
            } catch (System.Exception ex) {
                throw ex;
            }
        }

        #region "methods"
        /// <summary>
        /// Loads the DomainSetting config list for dmnID, putting each entry's value into its combo
        /// and its IsSet flag into its checkbox, in the same ID order that GetDmnCfgList writes.
        /// Errors are reported through the notification control. If a lookup fails partway, the
        /// controls filled before it keep their new values and the later ones keep their old
        /// values.
        /// </summary>
        private void PopulateField(long dmnID) {
            try {
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);

                List<DomainConfig> cfgList = objRetr.GetDomainConfigList(DomainConfigType.DomainSetting, dmnID);

                // Each setting is looked up twice in the list: once for its value and once for its
                // IsSet flag.
                this.ddlExchAddrBkIntg.SelectedValue = GetCfgValue(cfgList, "DOMAIN.EXCHANGE.INTEGRATION.ENABLE");
                this.chkExchAddrBkIntg.Checked = GetCfgIsSet(cfgList, "DOMAIN.EXCHANGE.INTEGRATION.ENABLE");

                this.ddlAllowMsgDelg.SelectedValue = GetCfgValue(cfgList, "DOMAIN.DELEGATION.ALLOW");
                this.chkAllowMsgDelg.Checked = GetCfgIsSet(cfgList, "DOMAIN.DELEGATION.ALLOW");

                this.ddlSendOn.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN.ON");
                this.chkSendOn.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN.ON");

                this.ddlSendFax.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN_2");
                this.chkSendFax.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN_2");

                this.ddlSendFaxIntl.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN_2.INTL");
                this.chkSendFaxIntl.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN_2.INTL");

                this.ddlSendFaxColor.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN_2.COLOR");
                this.chkSendFaxColor.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN_2.COLOR");

                this.ddlSendRawFax.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN_9");
                this.chkSendRawFax.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN_9");

                this.ddlSendEml.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN_1");
                this.chkSendEml.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN_1");

                this.ddlSendEmlAttach.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN.ATTACH_1");
                this.chkSendEmlAttach.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN.ATTACH_1");

                this.ddlSendEmlAttachSize.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN.ATTACH.MAXBYTES_1");
                this.chkSendEmlAttachSize.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN.ATTACH.MAXBYTES_1");

                this.ddlSendHttp.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN_3");
                this.chkSendHttp.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN_3");

                this.ddlSendFtp.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN_4");
                this.chkSendFtp.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN_4");

                this.ddlSendFile.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN_5");
                this.chkSendFile.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN_5");

                this.ddlSendPrint.SelectedValue = GetCfgValue(cfgList, "SEND.CTRL.DOMAIN_6");
                this.chkSendPrint.Checked = GetCfgIsSet(cfgList, "SEND.CTRL.DOMAIN_6");


                // Receive-side forwarding rows, mapped to the same IDs that GetDmnCfgList writes
                // for these controls.
                this.ddlFwdOn.SelectedValue = GetCfgValue(cfgList, "RECV.CTRL.DOMAIN.FORWARD.ON");
                this.chkFwdOn.Checked = GetCfgIsSet(cfgList, "RECV.CTRL.DOMAIN.FORWARD.ON");

                this.ddlFwdFax.SelectedValue = GetCfgValue(cfgList, "RECV.CTRL.DOMAIN.FORWARD_2");
                this.chkFwdFax.Checked = GetCfgIsSet(cfgList, "RECV.CTRL.DOMAIN.FORWARD_2");

                this.ddlFwdRawFax.SelectedValue = GetCfgValue(cfgList, "RECV.CTRL.DOMAIN.FORWARD_9");
                this.chkFwdRawFax.Checked = GetCfgIsSet(cfgList, "RECV.CTRL.DOMAIN.FORWARD_9");

                this.ddlFwdEml.SelectedValue = GetCfgValue(cfgList, "RECV.CTRL.DOMAIN.FORWARD_1");
                this.chkFwdEml.Checked = GetCfgIsSet(cfgList, "RECV.CTRL.DOMAIN.FORWARD_1");

                this.ddlFwdEmlAtt.SelectedValue = GetCfgValue(cfgList, "RECV.CTRL.DOMAIN.FORWARD.ATTACH_1");
                this.chkFwdEmlAtt.Checked = GetCfgIsSet(cfgList, "RECV.CTRL.DOMAIN.FORWARD.ATTACH_1");

                this.ddlFwdEmlAttMaxSize.SelectedValue = GetCfgValue(cfgList, "RECV.CTRL.DOMAIN.FORWARD.ATTACH.MAXBYTES_1");
                this.chkFwdEmlAttMaxSize.Checked = GetCfgIsSet(cfgList, "RECV.CTRL.DOMAIN.FORWARD.ATTACH.MAXBYTES_1");

                this.ddlFwdPrint.SelectedValue = GetCfgValue(cfgList, "RECV.CTRL.DOMAIN.FORWARD_6");
                this.chkFwdPrint.Checked = GetCfgIsSet(cfgList, "RECV.CTRL.DOMAIN.FORWARD_6");

                this.ddlFwdHttp.SelectedValue = GetCfgValue(cfgList, "RECV.CTRL.DOMAIN.FORWARD_3");
                this.chkFwdHttp.Checked = GetCfgIsSet(cfgList, "RECV.CTRL.DOMAIN.FORWARD_3");

                this.ddlFwdFtp.SelectedValue = GetCfgValue(cfgList, "RECV.CTRL.DOMAIN.FORWARD_4");
                this.chkFwdFtp.Checked = GetCfgIsSet(cfgList, "RECV.CTRL.DOMAIN.FORWARD_4");

                this.ddlFwdFile.SelectedValue = GetCfgValue(cfgList, "RECV.CTRL.DOMAIN.FORWARD_5");
                this.chkFwdFile.Checked = GetCfgIsSet(cfgList, "RECV.CTRL.DOMAIN.FORWARD_5");

                this.ddlFwdUsrOn.SelectedValue = GetCfgValue(cfgList, "FORWARD.CTRL.DOMAIN.ON");
                this.chkFwdUsrOn.Checked = GetCfgIsSet(cfgList, "FORWARD.CTRL.DOMAIN.ON");


                // The quota value is chosen from the size items loaded in Page_Load.
                this.ddlAllowDoc.SelectedValue = GetCfgValue(cfgList, "DOC.CTRL.DOMAIN.UPLOAD.ALLOW");
                this.chkAllowDoc.Checked = GetCfgIsSet(cfgList, "DOC.CTRL.DOMAIN.UPLOAD.ALLOW");

                this.ddlDocQuota.SelectedValue = GetCfgValue(cfgList, "DOC.CTRL.DOMAIN.UPLOAD.QUOTA");
                this.chkDocQuota.Checked = GetCfgIsSet(cfgList, "DOC.CTRL.DOMAIN.UPLOAD.QUOTA");
            } catch (FXCException ex) {
                this.HandleException(ex, this.notification);
            } catch (System.Exception ex) {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Returns the ConfigValue of the first entry whose ConfigID, upper-cased, equals cfgID, so
        /// cfgID must be passed in upper case to match. If nothing matches, Find returns null and
        /// reading ConfigValue throws NullReferenceException, which PopulateField's general catch
        /// turns into a notification.
        /// </summary>
        private string GetCfgValue(List<DomainConfig> cfgList, string cfgID) {
            return cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals(cfgID)).ConfigValue;
        }

        /// <summary>
        /// Same lookup as GetCfgValue, but returns the entry's IsSet flag.
        /// </summary>
        private bool GetCfgIsSet(List<DomainConfig> cfgList, string cfgID) {
            return cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals(cfgID)).IsSet;
        }

        /// <summary>
        /// When val is 1, the controls' settings are saved for the selected domain; any other value
        /// (the toolbar passes 2) applies them to all domains through ApplyToAll. In both cases the
        /// list comes from GetDmnCfgList, and the ok notification is shown only after that call
        /// returns without throwing.
        /// </summary>
        private void Save(int val) {
            try {
                string result;

                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                IAdminManager adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);

                if (val == 1) {
                    // SaveSetting receives every setting row for the selected domain, not only the
                    // rows the user changed.
                    adminMgr.SaveSetting(DomainConfigType.DomainSetting, this.GetDmnCfgList());
                    result = this.GetLocalResourceObject("ResultSaved") == null ? "Setting is updated." : this.GetLocalResourceObject("ResultSaved").ToString();
                } else {
                    // ApplyToAll receives the same list, and every entry in it carries the
                    // selected domain's ID.
                    adminMgr.ApplyToAll(DomainConfigType.DomainSetting, this.GetDmnCfgList());
                    result = this.GetLocalResourceObject("ResultSavedAll") == null ? "Setting is applied to all domains." : this.GetLocalResourceObject("ResultSavedAll").ToString();
                }

                this.notification.SetNotification(result, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            } catch (FXCException ex) {
                this.HandleException(ex, this.notification);
            } catch (System.Exception ex) {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Builds one DomainConfig that ties a setting's ID, value and IsSet flag to the given
        /// domain.
        /// </summary>
        private DomainConfig GetDmnCfg(long dmnID, string cfgID, string cfgValue, bool isSet) {
            DomainConfig cfg = new DomainConfig() { DomainID = dmnID, ConfigID = cfgID, ConfigValue = cfgValue, IsSet = isSet };
            return cfg;

        }

        /// <summary>
        /// Builds the full settings list from the controls for the domain selected in the tree,
        /// with one entry per setting row in a fixed order. The domain ID comes from the tree's
        /// SelectedValue; when that is non-numeric text, Convert.ToInt64 throws and Save shows the
        /// error as a notification.
        /// </summary>
        private List<DomainConfig> GetDmnCfgList() {
            RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
            Int64 dmnID = Convert.ToInt64(tvDomain.SelectedValue);

            List<DomainConfig> cfgList = new List<DomainConfig>();
            // Each ID here must match the ID PopulateField reads for the same controls; otherwise
            // a saved value will not appear when the domain is loaded again.
            cfgList.Add(this.GetDmnCfg(dmnID, "DOMAIN.EXCHANGE.INTEGRATION.ENABLE", ddlExchAddrBkIntg.SelectedValue, chkExchAddrBkIntg.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "DOMAIN.DELEGATION.ALLOW", ddlAllowMsgDelg.SelectedValue, chkAllowMsgDelg.Checked));

            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN.ON", ddlSendOn.SelectedValue, chkSendOn.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN_2", ddlSendFax.SelectedValue, chkSendFax.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN_2.INTL", ddlSendFaxIntl.SelectedValue, chkSendFaxIntl.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN_2.COLOR", ddlSendFaxColor.SelectedValue, chkSendFaxColor.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN_9", ddlSendRawFax.SelectedValue, chkSendRawFax.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN_1", ddlSendEml.SelectedValue, chkSendEml.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN.ATTACH_1", ddlSendEmlAttach.SelectedValue, chkSendEmlAttach.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN.ATTACH.MAXBYTES_1", ddlSendEmlAttachSize.SelectedValue, chkSendEmlAttachSize.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN_3", ddlSendHttp.SelectedValue, chkSendHttp.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN_4", ddlSendFtp.SelectedValue, chkSendFtp.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN_5", ddlSendFile.SelectedValue, chkSendFile.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "SEND.CTRL.DOMAIN_6", ddlSendPrint.SelectedValue, chkSendPrint.Checked));

            cfgList.Add(this.GetDmnCfg(dmnID, "RECV.CTRL.DOMAIN.FORWARD.ON", ddlFwdOn.SelectedValue, chkFwdOn.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "RECV.CTRL.DOMAIN.FORWARD_2", ddlFwdFax.SelectedValue, chkFwdFax.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "RECV.CTRL.DOMAIN.FORWARD_9", ddlFwdRawFax.SelectedValue, chkFwdRawFax.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "RECV.CTRL.DOMAIN.FORWARD_1", ddlFwdEml.SelectedValue, chkFwdEml.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "RECV.CTRL.DOMAIN.FORWARD.ATTACH_1", ddlFwdEmlAtt.SelectedValue, chkFwdEmlAtt.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "RECV.CTRL.DOMAIN.FORWARD.ATTACH.MAXBYTES_1", ddlFwdEmlAttMaxSize.SelectedValue, chkFwdEmlAttMaxSize.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "RECV.CTRL.DOMAIN.FORWARD_6", ddlFwdPrint.SelectedValue, chkFwdPrint.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "RECV.CTRL.DOMAIN.FORWARD_3", ddlFwdHttp.SelectedValue, chkFwdHttp.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "RECV.CTRL.DOMAIN.FORWARD_4", ddlFwdFtp.SelectedValue, chkFwdFtp.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "RECV.CTRL.DOMAIN.FORWARD_5", ddlFwdFile.SelectedValue, chkFwdFile.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "FORWARD.CTRL.DOMAIN.ON", ddlFwdUsrOn.SelectedValue, chkFwdUsrOn.Checked));

            cfgList.Add(this.GetDmnCfg(dmnID, "DOC.CTRL.DOMAIN.UPLOAD.ALLOW", ddlAllowDoc.SelectedValue, chkAllowDoc.Checked));
            cfgList.Add(this.GetDmnCfg(dmnID, "DOC.CTRL.DOMAIN.UPLOAD.QUOTA", ddlDocQuota.SelectedValue, chkDocQuota.Checked));


            return cfgList;
        }
        #endregion

        #region "button events"
        /// <summary>
        /// Reloads the setting controls from the stored config of the clicked domain, replacing any
        /// unsaved edits shown for the previous domain.
        /// </summary>
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e) {
            PopulateField(Int64.Parse(e.Node.Value));
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e) {
            // Toolbar value 1 saves for the selected domain and 2 applies the settings to all
            // domains; other values are ignored. A non-numeric value makes Convert.ToInt32 throw.
            switch (Convert.ToInt32(e.Item.Value)) {
                case 1:     // save
                    this.Save(1);
                    break;
                case 2:     // save all
                    this.Save(2);
                    break;
            }
        }
        #endregion

    }
}
