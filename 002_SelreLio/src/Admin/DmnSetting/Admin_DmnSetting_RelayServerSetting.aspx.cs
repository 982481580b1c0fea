/*
 * Edits the outbound mail relay settings of one domain. A tree inside a combo box picks the
 * domain, and that choice decides which EMAIL.SEND entries are loaded into the form and saved
 * back. On first load the tree is filled, and the signed-in user's own domain is selected and
 * loaded; clicking another node or Refresh reloads the form through PopulateField. Saving builds
 * one DomainConfig per field with GetDmnCfgList, each stamped with the selected node's domain ID,
 * and hands the list either to SaveSetting for that domain or to ApplyToAll. The stored password
 * is not put into the form; only a mask in a hidden field marks that one exists, and an unchanged
 * mask on save keeps the stored value.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;

using FXC3;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;
using FXC3.Entity.Cfg;

namespace SelreLio.Admin.DmnSetting
{
    public class Admin_DmnSetting_RelayServerSetting : AdminManagementBase
    {
        protected HtmlForm frmRlySvrSett;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnSave;
        protected RadToolBarButton tlbbtnSaveAll;
        protected RadToolBarButton tlbbtnTestSend;
        protected RadToolBarButton tlbbtnRefresh;
        protected System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected System.Web.UI.WebControls.Image imgDmn;
        protected System.Web.UI.WebControls.Label lblDomain;
        protected RadComboBox ddlDomain;
        protected System.Web.UI.WebControls.Panel pnlData;
        protected System.Web.UI.WebControls.Image imgEmlSvr;
        protected System.Web.UI.WebControls.Label lblRlySvrSett;
        protected RadButton btnKeepLocal;
        protected System.Web.UI.WebControls.Label lblServer;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvServer;
        protected RadTextBox txtServer;
        protected System.Web.UI.WebControls.CheckBox chkServer;
        protected System.Web.UI.WebControls.Label lblPort;
        protected RadNumericTextBox txtPort;
        protected System.Web.UI.WebControls.CheckBox chkPort;
        protected System.Web.UI.WebControls.Label lblDefaultCredential;
        protected RadComboBox ddlDefaultCredential;
        protected System.Web.UI.WebControls.CheckBox chkDefaultCredential;
        protected System.Web.UI.WebControls.Label lblLogonUsn;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvLogonUsn;
        protected RadTextBox txtLogonUsn;
        protected System.Web.UI.WebControls.CheckBox chkLogonUsn;
        protected System.Web.UI.WebControls.Label lblLogonUsrPwd;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvLogonUsrPwd;
        protected RadTextBox txtLogonUsrPwd;
        protected System.Web.UI.WebControls.CheckBox chkLogonUsrPwd;
        protected System.Web.UI.WebControls.Label lblSSL;
        protected RadComboBox ddlSSL;
        protected System.Web.UI.WebControls.CheckBox chkSSL;
        protected System.Web.UI.WebControls.Label lblTimeout;
        protected RadNumericTextBox txtTimeout;
        protected System.Web.UI.WebControls.CheckBox chkTimeout;
        protected System.Web.UI.WebControls.HiddenField hfPwd;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;

        /// <summary>
        /// Placeholder written to hfPwd when a password is stored; GetLogonPassword treats typed
        /// text equal to it as an unchanged password.
        /// </summary>
        private const string PasswordMask = "********";

        #region Event Handlers
        //===============================
        // Event Handlers
        //===============================
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Setup runs only on the first request, so postbacks keep the user's edits and the
                // selected node instead of reloading them.
                if (!Page.IsPostBack)
                {
                    var myBrowseCapabilities = this.Request.Browser;

                    IXmlRetrieval objRetr = new XmlRetrieval(authUser.DomainID);
                    // The tree sits in the template of the combo's first item, so it is reached
                    // through FindControl; the same lookup is repeated wherever the selected
                    // domain is needed.
                    RadTreeView tvDomain = (RadTreeView)this.ddlDomain.Items[0].FindControl("tvDomain");
                    // Node values are domain IDs as strings, which both FindNodeByValue below and
                    // the Convert.ToInt64 calls on SelectedValue rely on.
                    tvDomain.LoadXml(objRetr.GetDomainList());

                    // Only Firefox gets the alternative combo width class on the three combos;
                    // other browsers keep the class from the markup.
                    if (myBrowseCapabilities.Browser.ToString() == "Firefox")
                    {
                        ddlDomain.CssClass = "cboWidthSMTPFF";
                        ddlDefaultCredential.CssClass = "cboWidthSMTPFF";
                        ddlSSL.CssClass = "cboWidthSMTPFF";
                    }

                    //Display Node
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                    {
                        // If the user's own domain is not in the tree, nothing is selected and the
                        // form stays empty until a node is clicked.
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                        PopulateField(authUser.DomainID);
                    }
                    
                }
            }
            catch (FXCException fe)
            {
                // Business errors are shown in the notification; any other exception leaves the
                // page through the second catch.
                HandleException(fe, notification);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        //===============================
        // Populate Field
        //===============================
        private void PopulateField(long dmnID)
        {
            try
            {
                // Reads the EMAIL_SEND_SERVER entries of the given domain, copying each value into
                // its control and each IsSet flag into the matching checkbox; GetDmnCfgList later
                // reads the same controls back in the same pairs.
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);

                List<DomainConfig> cfgList = objRetr.GetDomainConfigList(DomainConfigType.EMAIL_SEND_SERVER, dmnID);

                txtServer.Text = GetConfigValue(cfgList, "EMAIL.SEND.SERVER");
                chkServer.Checked = GetConfigInherit(cfgList, "EMAIL.SEND.SERVER");

                txtPort.Text = GetConfigValue(cfgList, "EMAIL.SEND.PORT");
                chkPort.Checked = GetConfigInherit(cfgList, "EMAIL.SEND.PORT");

                txtLogonUsn.Text = GetConfigValue(cfgList, "EMAIL.SEND.AUTH.USERNAME");
                chkLogonUsn.Checked = GetConfigInherit(cfgList, "EMAIL.SEND.AUTH.USERNAME");

                // Only the presence of a password is shown: a non-empty stored value puts the mask
                // in hfPwd, an empty or null one clears it, and the password box itself is not
                // filled here.
                hfPwd.Value = string.IsNullOrEmpty(GetConfigValue(cfgList, "EMAIL.SEND.AUTH.PWD")) ? string.Empty : PasswordMask;
                chkLogonUsrPwd.Checked = GetConfigInherit(cfgList, "EMAIL.SEND.AUTH.PWD");

                ddlDefaultCredential.SelectedValue = GetConfigValue(cfgList, "EMAIL.SEND.DEFAULT.CREDENTIAL.ON");
                chkDefaultCredential.Checked = GetConfigInherit(cfgList, "EMAIL.SEND.DEFAULT.CREDENTIAL.ON");

                ddlSSL.SelectedValue = GetConfigValue(cfgList, "EMAIL.SEND.SSL.ON");
                chkSSL.Checked = GetConfigInherit(cfgList, "EMAIL.SEND.SSL.ON");

                txtTimeout.Text = GetConfigValue(cfgList, "EMAIL.SEND.TIMEOUT");
                chkTimeout.Checked = GetConfigInherit(cfgList, "EMAIL.SEND.TIMEOUT");
            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (System.Exception ex)
            {
                // Other errors, including a lookup that finds no entry, only show the message, so
                // controls already set before the failure keep their new values.
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        /// <summary>
        /// Matches the entry whose ConfigID, upper-cased with the invariant culture, equals
        /// configID exactly, so configID must be upper case; a stored "email.send.port" matches
        /// "EMAIL.SEND.PORT". With no match Find returns null and reading ConfigValue throws.
        /// </summary>
        private string GetConfigValue(List<DomainConfig> cfgList, string configID)
        {
            return cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals(configID)).ConfigValue;
        }
        /// <summary>
        /// Same lookup as GetConfigValue, but returns the entry's IsSet flag, which drives the
        /// per-field checkbox.
        /// </summary>
        private bool GetConfigInherit(List<DomainConfig> cfgList, string configID)
        {
            return cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals(configID)).IsSet;
        }
        /// <summary>
        /// Chooses the password to save. If no mask was issued, or the trimmed typed text differs
        /// from it, the typed text wins: typed "abc" gives "abc". Only when it equals the mask,
        /// e.g. hfPwd "********" and box "********", is the stored password fetched again for the
        /// selected domain, so the mask is not saved as the password.
        /// </summary>
        private string GetLogonPassword(RadTreeView tvDomain)
        {
            string pwd = txtLogonUsrPwd.Text.Trim();
            if (string.IsNullOrEmpty(hfPwd.Value) || !pwd.Equals(hfPwd.Value))
                return pwd;

            IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
            List<DomainConfig> storedList = objRetr.GetDomainConfigList(DomainConfigType.EMAIL_SEND_SERVER, Convert.ToInt64(tvDomain.SelectedValue));
            string stored = GetConfigValue(storedList, "EMAIL.SEND.AUTH.PWD");
            // A null stored value becomes an empty string; otherwise the stored text is trimmed
            // like typed input.
            return stored == null ? string.Empty : stored.Trim();
        }

        //===============================
        // API obj
        //===============================
        private DomainConfig GetDmnCfg(string cfgID, string cfgValue, bool isSet)
        {
            // Each entry is stamped with the domain of the currently selected node, not the domain
            // whose values were loaded, so the selection decides where the form's values are
            // saved.
            RadTreeView tvDomain = (RadTreeView)this.ddlDomain.Items[0].FindControl("tvDomain");
            long dmnID = Convert.ToInt64(tvDomain.SelectedValue);

            DomainConfig domainCfg = new DomainConfig()
            {
                DomainID = dmnID,
                ConfigID = cfgID,
                ConfigValue = cfgValue,
                IsSet = isSet
            };

            return domainCfg;
        }
        /// <summary>
        /// Builds all seven relay entries from the form. On an error it notifies and returns an
        /// empty list rather than throwing, and Save then stops without saving.
        /// </summary>
        private List<DomainConfig> GetDmnCfgList()
        {
            try
            {
                // Looked up once here only to hand to GetLogonPassword; GetDmnCfg fetches the tree
                // again for every entry.
                RadTreeView tvDomain = (RadTreeView)this.ddlDomain.Items[0].FindControl("tvDomain");

                List<DomainConfig> cfgList = new List<DomainConfig>();

                cfgList.Add(GetDmnCfg("EMAIL.SEND.SERVER", txtServer.Text.Trim(), chkServer.Checked));
                cfgList.Add(GetDmnCfg("EMAIL.SEND.PORT", txtPort.Text.Trim(), chkPort.Checked));
                cfgList.Add(GetDmnCfg("EMAIL.SEND.AUTH.USERNAME", txtLogonUsn.Text.Trim(), chkLogonUsn.Checked));
                // GetLogonPassword may query the store again, so a storage error while reading the
                // password also ends in the catch blocks below and yields an empty list.
                cfgList.Add(GetDmnCfg("EMAIL.SEND.AUTH.PWD", GetLogonPassword(tvDomain), chkLogonUsrPwd.Checked));
                cfgList.Add(GetDmnCfg("EMAIL.SEND.DEFAULT.CREDENTIAL.ON", ddlDefaultCredential.SelectedValue.Trim(), chkDefaultCredential.Checked));
                cfgList.Add(GetDmnCfg("EMAIL.SEND.SSL.ON", ddlSSL.SelectedValue.Trim(), chkSSL.Checked));
                cfgList.Add(GetDmnCfg("EMAIL.SEND.TIMEOUT", txtTimeout.Text.Trim(), chkTimeout.Checked));

                return cfgList;
            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
                return new List<DomainConfig>();
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                return new List<DomainConfig>();
            }
        }

        //===============================
        // Save Setting
        //===============================
        private void Save(int val)
        {
            try
            {
                string rslt;
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                IAdminManager objDir = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                List<DomainConfig> dmnCfgList = GetDmnCfgList();
                // An empty list means GetDmnCfgList has already shown an error, so nothing is
                // saved and no success message replaces it.
                if (dmnCfgList.Count == 0)
                    return;
                // A value of 1 saves the list for the selected domain only; any other value sends
                // it to ApplyToAll for every domain.
                if (val == 1)
                {
                    //Save one
                    objDir.SaveSetting(DomainConfigType.EMAIL_SEND_SERVER, dmnCfgList);
                    // The page's resource text is preferred; the English text is used only when
                    // the resource is missing.
                    rslt = GetLocalResourceObject("ResultSaved") == null ? "Setting is updated." : GetLocalResourceObject("ResultSaved").ToString().Trim();
                }
                else
                {
                    //Save all
                    objDir.ApplyToAll(DomainConfigType.EMAIL_SEND_SERVER, dmnCfgList);
                    rslt = GetLocalResourceObject("ResultSavedAll") == null ? "Setting is applied to all domains." : GetLocalResourceObject("ResultSavedAll").ToString().Trim();
                }

                // Reached only when the save call returned without throwing.
                notification.SetNotification(rslt, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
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

        #endregion
        /// <summary>
        /// Reloads the form for the clicked domain; edits made for the previously selected domain
        /// are dropped without saving.
        /// </summary>
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            PopulateField(Convert.ToInt64(e.Node.Value));
        }
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Toolbar values: 1 saves this domain, 2 applies to all domains, 3 reloads the
            // selected domain and discards unsaved edits; any other value does nothing here.
            switch (Convert.ToInt32(e.Item.Value))
            {
                case 1:
                    Save(1);
                    break;
                case 2:
                    Save(2);
                    break;
                case 3:
                    RadTreeView tvDomain = (RadTreeView)this.ddlDomain.Items[0].FindControl("tvDomain");
                    PopulateField(Convert.ToInt64(tvDomain.SelectedValue.Trim()));
                    break;
            }
        }
    }
}
