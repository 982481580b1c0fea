/*
 * Edits the per-domain server and rendering settings as eight keyed DomainConfig entries, each
 * with a value and an IsSet flag shown as a checkbox. On first load the page fills its option
 * lists and the domain tree, selects the signed-in user's domain and copies that domain's stored
 * entries into the controls. Clicking another tree node repeats that copy for the node's domain.
 * The toolbar writes the controls back as a fresh list, for the selected domain or for all
 * domains. PopulateField and GetDmnCfgList use the same eight key strings, which must stay in
 * step.
 */
using System;
using System.Collections.Generic;

using Telerik.Web.UI;

using FXC3;
using FXC3.BP;
using FXC3.BP.IF.Retr;
using FXC3.BP.IF.Dir;
using FXC3.Entity.Cfg;

namespace SelreLio.Admin.GlobalSetting
{
    public partial class Admin_GlobalSetting_ServerSettingForm : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    // The option lists are filled before PopulateField runs so that the values it
                    // selects have items to match.
                    ddlOutputFile.LoadContentFile(@"~\Common\Xml\OutputFileType.xml");
                    ddlOcrLang.LoadContentFile(@"~\Common\Xml\OCRLang.xml");
                    ddlPageType.LoadXml(Localize.PageTypeXml());

                    IXmlRetrieval retr = ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    // The domain tree sits inside the first item of the ddlDomain combo box, so it
                    // is reached through FindControl; GetDmnCfgList finds it the same way.
                    RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                    tvDomain.LoadXml(retr.GetDomainList());
                    // If the user's own domain is not in the returned tree, nothing is selected
                    // and the fields keep their defaults until a node is clicked.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                    {
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                        PopulateField(authUser.DomainID.ToString());
                    }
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

        /// <summary>
        /// Takes the domain ID as a string from the tree (for example "12" is parsed to 12), reads
        /// that domain's DmnSetting entries and sets each value control and its checkbox. A missing
        /// key or a non-numeric ID throws; the general catch shows the message as a notification,
        /// and the fields already set stay filled.
        /// </summary>
        private void PopulateField(String dmnID)
        {
            try
            {
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                List<DomainConfig> cfgList = objRetr.GetDomainConfigList(DomainConfigType.DmnSetting, long.Parse(dmnID));

                txtServer.Text = GetCfgValue(cfgList, "FXC.SERVER");
                chkServer.Checked = GetCfgIsSet(cfgList, "FXC.SERVER");

                txtPort.Text = GetCfgValue(cfgList, "FXC.PORT");
                chkPort.Checked = GetCfgIsSet(cfgList, "FXC.PORT");

                ddlHttpMode.SelectedValue = GetCfgValue(cfgList, "FXC.HTTP.MODE");
                chkHttpMode.Checked = GetCfgIsSet(cfgList, "FXC.HTTP.MODE");

                ddlOutputFile.SelectedValue = GetCfgValue(cfgList, "RENDER.OUTPUT.FILE.TYPE");
                chkOutputFile.Checked = GetCfgIsSet(cfgList, "RENDER.OUTPUT.FILE.TYPE");

                ddlPageType.SelectedValue = GetCfgValue(cfgList, "RENDER.PAGE.TYPE");
                chkPageType.Checked = GetCfgIsSet(cfgList, "RENDER.PAGE.TYPE");

                ddlAllowOCR.SelectedValue = GetCfgValue(cfgList, "DOMAIN.OCR.ALLOW");
                chkAllowOCR.Checked = GetCfgIsSet(cfgList, "DOMAIN.OCR.ALLOW");

                ddlOcrLang.SelectedValue = GetCfgValue(cfgList, "DOMAIN.OCR.LANGUAGE");
                chkOCRLang.Checked = GetCfgIsSet(cfgList, "DOMAIN.OCR.LANGUAGE");

                ddlSkipBlank.SelectedValue = GetCfgValue(cfgList, "RENDER.SKIP.BLANK");
                chkSkipBlank.Checked = GetCfgIsSet(cfgList, "RENDER.SKIP.BLANK");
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
        /// Upper-cases the stored ConfigID and compares it exactly with cfgID, so cfgID must be
        /// upper case: a stored "fxc.port" matches "FXC.PORT". When nothing matches, Find returns
        /// null and reading ConfigValue throws.
        /// </summary>
        private String GetCfgValue(List<DomainConfig> cfgList, String cfgID)
        {
            return cfgList.Find(delegate(DomainConfig c) { return c.ConfigID.ToUpperInvariant().Equals(cfgID); }).ConfigValue;
        }

        /// <summary>
        /// Same lookup as GetCfgValue, returning IsSet instead of the value.
        /// </summary>
        private Boolean GetCfgIsSet(List<DomainConfig> cfgList, String cfgID)
        {
            return cfgList.Find(delegate(DomainConfig c) { return c.ConfigID.ToUpperInvariant().Equals(cfgID); }).IsSet;
        }

        /// <summary>
        /// A val of 1 saves the list for the selected domain only, and any other value passes the
        /// same list to ApplyToAll. The success text comes from local resources, with an English
        /// fallback when the key is missing.
        /// </summary>
        private void Save(int val)
        {
            try
            {
                String description;
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                IAdminManager manager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                if (val == 1)
                {
                    manager.SaveSetting(DomainConfigType.DmnSetting, GetDmnCfgList());
                    description = GetLocalResourceObject("ResultSaved") == null ? "Setting is updated." : GetLocalResourceObject("ResultSaved").ToString();
                }
                else
                {
                    manager.ApplyToAll(DomainConfigType.DmnSetting, GetDmnCfgList());
                    description = GetLocalResourceObject("ResultSavedAll") == null ? "Setting is applied to all domains." : GetLocalResourceObject("ResultSavedAll").ToString();
                }

                notification.SetNotification(description, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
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

        private List<DomainConfig> GetDmnCfgList()
        {
            // Convert.ToInt64 throws a FormatException when SelectedValue is empty; Save then
            // shows the error and nothing is saved.
            RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
            long dmnID = Convert.ToInt64(tvDomain.SelectedValue);
            List<DomainConfig> lstDmnCfg = new List<DomainConfig>();
            // All eight entries are always sent with trimmed values, whether or not their checkbox
            // is ticked; the checkbox only travels as IsSet.
            lstDmnCfg.Add(GetDmnCfg(dmnID, "FXC.SERVER", txtServer.Text.Trim(), chkServer.Checked));
            lstDmnCfg.Add(GetDmnCfg(dmnID, "FXC.PORT", txtPort.Text.Trim(), chkPort.Checked));
            lstDmnCfg.Add(GetDmnCfg(dmnID, "FXC.HTTP.MODE", ddlHttpMode.SelectedValue.Trim(), chkHttpMode.Checked));
            lstDmnCfg.Add(GetDmnCfg(dmnID, "RENDER.OUTPUT.FILE.TYPE", ddlOutputFile.SelectedValue.Trim(), chkOutputFile.Checked));
            lstDmnCfg.Add(GetDmnCfg(dmnID, "RENDER.PAGE.TYPE", ddlPageType.SelectedValue.Trim(), chkPageType.Checked));
            lstDmnCfg.Add(GetDmnCfg(dmnID, "DOMAIN.OCR.ALLOW", ddlAllowOCR.SelectedValue.Trim(), chkAllowOCR.Checked));
            lstDmnCfg.Add(GetDmnCfg(dmnID, "DOMAIN.OCR.LANGUAGE", ddlOcrLang.SelectedValue.Trim(), chkOCRLang.Checked));
            lstDmnCfg.Add(GetDmnCfg(dmnID, "RENDER.SKIP.BLANK", ddlSkipBlank.SelectedValue.Trim(), chkSkipBlank.Checked));
            return lstDmnCfg;
        }

        private DomainConfig GetDmnCfg(long dmnID, String cfgID, String cfgValue, Boolean isSet)
        {
            DomainConfig cfg = new DomainConfig { DomainID = dmnID, ConfigID = cfgID, ConfigValue = cfgValue, IsSet = isSet };
            return cfg;
        }

        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            PopulateField(e.Node.Value);
        }

        /// <summary>
        /// Button value 1 saves for the selected domain and 2 applies to all domains; other values
        /// do nothing.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            switch (Convert.ToInt32(e.Item.Value))
            {
                case 1:
                    Save(1);
                    break;
                case 2:
                    Save(2);
                    break;
            }
        }
    }
}
