/*
 * Loads, edits and saves one track configuration. An "id" query-string value selects edit mode,
 * which reads the stored configuration. Without it, the page builds a domain tree from XML and
 * preselects the domain given in "did". Choosing a domain rebinds the value-dictionary list for
 * that domain. Toolbar values 1 and 2 save the form fields as a TrackCfg entity and value 3 resets
 * them; a successful save sends a closeWin script back to the client.
 */
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Cfg;
using Telerik.Web.UI;
using System;
using System.Collections;

namespace SelreLio.Admin.DmnSetting
{
    public partial class TrackCfg : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Setup runs on the first request only.
                if (!Page.IsPostBack)
                {
                    if (Request.QueryString["id"] != null)
                    {
                        // Null makes PopulateValDict find the domain from the stored
                        // configuration. The dictionary list must be bound before PopulateField
                        // selects a value in ddlValDict.
                        PopulateValDict(null);
                        PopulateField();
                    }
                    else
                    {
                        // The domain tree sits inside the first item of the ddlDomain combo box,
                        // so it is reached through FindControl.
                        RadTreeView rt = (RadTreeView)(ddlDomain.Items[0].FindControl("tvDomain") as RadTreeView);
                        IXmlRetrieval iXR = new FXC3.BP.Retr.XmlRetrieval(authUser.DomainID);
                        rt.LoadXml(iXR.GetDomainList());
                        // If "did" matches no node, nothing is selected, the next check skips the
                        // handler and the dictionary list stays unbound.
                        if (rt.FindNodeByValue(Request.QueryString["did"]) != null)
                            rt.FindNodeByValue(Request.QueryString["did"]).Selected = true;

                        // The handler reads only sender, so passing null event arguments is
                        // enough.
                        if (rt.SelectedNode != null)
                            tvDomain_NodeClick(rt, null);
                    }
                }
            }
            catch (FXC3.FXCException fxcEx) { HandleException(fxcEx, notification); }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// dmn is a domain ID as text; null means the domain comes from the configuration named by
        /// the "id" query string.
        /// </summary>
        private void PopulateValDict(string dmn)
        {
            try
            {
                long domainID;
                if (dmn == null)
                {
                    IObjRetrieval objRet = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    FXC3.Entity.Cfg.TrackCfg e = objRet.GetTrackConfig(long.Parse(Request.QueryString["id"]));
                    domainID = e.DomainID;
                }
                else
                {
                    domainID = long.Parse(dmn);
                }

                IDictionary dataSrcDic = FXC3.BL.Data.DataRetrieval.GetDomainDataSources(authUser.UserID, RetrieveTypes.DataSourceDict, domainID);
                ddlValDict.DataSource = dataSrcDic;
                ddlValDict.DataBind();

                // A blank item at index 0 is selected by default; Save turns its empty value into
                // SetDictID 0.
                RadComboBoxItem ri = new RadComboBoxItem();
                ri.Text = "";
                ri.Value = "";
                ddlValDict.Items.Insert(0, ri);
                ddlValDict.Items[0].Selected = true;
            }
            catch (FXC3.FXCException fxcEx) { HandleException(fxcEx, notification); }
            catch (Exception ex) { notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5); }
        }

        private void PopulateField()
        {
            try
            {
                IObjRetrieval objRet = ProviderBP.CreateObjRetrieval(authUser.UserID);
                FXC3.Entity.Cfg.TrackCfg e = objRet.GetTrackConfig(long.Parse(Request.QueryString["id"]));

                txtDispLbl.Text = e.DisplayLabel;
                ddlDataFormat.SelectedValue = e.DataFormat.ToString();
                txtMinLength.Text = e.MinLenSet.ToString();
                txtMaxLength.Text = e.MaxLenSet.ToString();
                // Converting the bool through Convert.ToInt32 gives "1" or "0", matching the item
                // values Save parses back.
                ddlIsRequired.SelectedValue = Convert.ToInt32(e.IsRequired).ToString();
                ddlActv.SelectedValue = Convert.ToInt32(e.IsActive).ToString();
                ddlValDict.SelectedValue = e.SetDictID.ToString();
                // Only data formats 8 and 7 fill txtMask and unhide the mask row.
                if (e.DataFormat == 8 || e.DataFormat == 7)
                {
                    txtMask.Text = e.CustomFormat;
                    rowMask.Style["display"] = "";
                }
            }
            catch (FXC3.FXCException fxcEx) { HandleException(fxcEx, notification); }
            catch (Exception ex) { notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5); }
        }

        /// <summary>
        /// val is the toolbar value (1 or 2) and becomes the first argument of the closeWin script.
        /// </summary>
        private void Save(int val)
        {
            try
            {
                FXC3.Entity.Cfg.TrackCfg e = new FXC3.Entity.Cfg.TrackCfg();
                e.DisplayLabel = txtDispLbl.Text.Trim();
                e.DataFormat = Convert.ToInt32(ddlDataFormat.SelectedValue.Trim());
                // Non-numeric text throws FormatException, which the general catch shows as a
                // notification.
                e.MinLenSet = Convert.ToInt32(txtMinLength.Text.Trim());
                e.MaxLenSet = Convert.ToInt32(txtMaxLength.Text.Trim());
                // The item value goes through Int16 and then bool, so "1" gives true and "0" gives
                // false.
                e.IsRequired = Convert.ToBoolean(Convert.ToInt16(ddlIsRequired.SelectedValue.Trim()));
                e.CustomFormat = txtMask.Text.Trim();
                e.IsActive = Convert.ToBoolean(Convert.ToInt16(ddlActv.SelectedValue.Trim()));
                
                if (ddlValDict.SelectedValue.Trim().Equals(string.Empty))
                    e.SetDictID = 0;
                else
                    e.SetDictID = Convert.ToInt32(ddlValDict.SelectedValue.Trim());

                // The domain comes from the tree only for new records; in edit mode DomainID is
                // not set here.
                if (Request.QueryString["id"] == null)
                {
                    RadTreeView rt = (RadTreeView)(ddlDomain.Items[0].FindControl("tvDomain") as RadTreeView);
                    e.DomainID = Convert.ToInt64(rt.SelectedNode.Value);
                }

                // With no "id" the ID is 0; with id=12 it is 12.
                e.TrackCfgID = Request.QueryString["id"] == null ? 0 : int.Parse(Request.QueryString["id"]);
                // With val 2 and no resource entry, the script is closeWin('2','Track key is
                // saved.','ok').
                string closeWin = string.Format("closeWin('{0}','{1}','ok')", val, GetLocalResourceObject("ResultSaved") == null ? "Track key is saved." : GetLocalResourceObject("ResultSaved"));


                IAdminManager admMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                long id = admMgr.SaveTrackConfig(e);
                // The close script is queued only after SaveTrackConfig returns; on an exception
                // the catch shows a notification instead.
                ajxManager.ResponseScripts.Add(closeWin);
            }
            catch (FXC3.FXCException fxcEx) { HandleException(fxcEx, notification); }
            catch (Exception ex) { notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5); }
        }

        /// <summary>
        /// Restores the new-record defaults: format "1", lengths 0 to 255, not required, active and
        /// no dictionary.
        /// </summary>
        private void ResetField()
        {
            RadTreeView rt = (RadTreeView)(ddlDomain.Items[0].FindControl("tvDomain") as RadTreeView);
            if (rt.FindNodeByValue(Request.QueryString["did"]) != null)
                rt.FindNodeByValue(Request.QueryString["did"]).Selected = true;

            string domain = ddlDomain.SelectedValue.Trim();
            txtDispLbl.Text = "";
            ddlDataFormat.SelectedValue = "1";
            txtMinLength.Text = "0";
            txtMaxLength.Text = "255";
            ddlIsRequired.SelectedValue = "0";
            ddlActv.SelectedValue = "1";
            ddlValDict.SelectedValue = "";
        }

        /// <summary>
        /// Called by the tree on a node click and directly from Page_Load; either way it rebinds
        /// the dictionary list for the selected node.
        /// </summary>
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e) 
        {
            RadTreeView tree = (RadTreeView)sender;
            PopulateValDict(tree.SelectedNode.Value.Trim());
        }

        #region Toolbar
        /// <summary>
        /// The button's value selects the action: 1 and 2 save, 3 resets.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int saveType = Convert.ToInt32(e.Item.Value.Trim());
            switch (saveType)
            {
                //Save
                case 1:
                case 2:
                    Save(saveType);
                    break;

                //Reset
                case 3:
                    // With an "id" the reset reloads the stored values; otherwise it restores the
                    // defaults.
                    if (Request.QueryString["id"] != null) PopulateField();
                    else ResetField();
                    break;
            }
        }
        #endregion
    }
}
