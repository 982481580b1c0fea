/*
 * Edits a track dictionary's header fields (name, domain, visibility and active flag) and lists
 * its entries in a grid. The dictionary ID is kept in the hidden field hfDictID. It is seeded from
 * the "id" query string and replaced by the ID that SaveTrackDictionary returns, so later saves,
 * refreshes and grid loads use the same record. Toolbar values 1 and 2 save, 3 refreshes and 8
 * deletes the selected entries. Entry edits happen in a client window that posts an AJAX request
 * starting with "notification"; that request shows the message and rebinds the grid.
 */
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity;
using FXC3.Entity.Cfg;
using Telerik.Web.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace SelreLio.Admin.DmnSetting
{
    public partial class TrackDictionary : AdminManagementBase
    {
        /// <summary>
        /// Reset at the start of every Page_Load; it is null before that.
        /// </summary>
        RadTreeView tvDomain;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            try 
            {
                // Runs on every request, postbacks included, because Save and PopulateField read
                // the tree's selected node.
                tvDomain = (RadTreeView)(ddlDomain.Items[0].FindControl("tvDomain") as RadTreeView);

                if (!Page.IsPostBack) 
                {
                    // Fills the visibility list from the user's data sources of type Visibility.
                    IDictionary dpDataSource = DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.Visibility);
                    ddlVisibility.DataSource = dpDataSource;
                    ddlVisibility.DataBind();

                    IXmlRetrieval iXR = new FXC3.BP.Retr.XmlRetrieval(authUser.DomainID);
                    tvDomain.LoadXml(iXR.GetDomainList());

                    // The user's own domain is selected first. The stored dictionary's domain
                    // (edit mode) or the "did" domain (new record) then selects its node, if one
                    // matches.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null) 
                    {
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    }

                    if (Request.QueryString["id"] != null)
                    {
                        // Copies the query-string ID into the hidden field so that later postbacks
                        // know which dictionary is being edited.
                        hfDictID.Value = Request.QueryString["id"].Trim();
                        PopulateField();
                    }
                    else
                    {
                        if (tvDomain.FindNodeByValue(Request.QueryString["did"]) != null)
                            tvDomain.FindNodeByValue(Request.QueryString["did"]).Selected = true;
                    }

                    // The grid page size comes from the user's default setting.
                    grdEntry.PageSize = authUser.DefaultPageSize;
                }
            } catch (FXC3.FXCException fxcEx) { HandleException(fxcEx, notification); } 
            catch (Exception ex) { throw ex; } 
        }

        private void PopulateField() 
        {
            try
            {
                // An empty hidden field means a new dictionary, so the fields are cleared and both
                // lists return to their first item.
                if (string.IsNullOrWhiteSpace(hfDictID.Value.Trim()))
                {
                    txtName.Text = string.Empty;
                    ddlVisibility.SelectedIndex = 0;
                    ddlActv.SelectedIndex = 0;
                }
                else
                {
                    IObjRetrieval objRet = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    FXC3.Entity.Cfg.TrackDict dictItm = objRet.GetTrackDictionary(int.Parse(hfDictID.Value.Trim()));
                    txtName.Text = dictItm.Name;
                    ddlVisibility.SelectedValue = dictItm.VisibilityID.ToString();
                    ddlActv.SelectedValue = Convert.ToInt32(dictItm.IsActive).ToString();
                    if (tvDomain.FindNodeByValue(dictItm.DomainID.ToString()) != null)
                        tvDomain.FindNodeByValue(dictItm.DomainID.ToString()).Selected = true;

                    // The save button's text comes from the "strSave" resource, falling back to
                    // "Save".
                    tlbbtnSave.Text = GetLocalResourceObject("strSave") == null ? "Save" : GetLocalResourceObject("strSave").ToString();
                }
            }
            catch (FXC3.FXCException fxcEx) { HandleException(fxcEx, notification); }
            catch (Exception ex) { notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5); }
        }

        private void Save(int saveType) 
        {
            try
            {
                // New dictionaries also get the "strSave" button text before saving.
                if (string.IsNullOrWhiteSpace(hfDictID.Value.Trim()))
                    tlbbtnSave.Text = GetLocalResourceObject("strSave") == null ? "Save" : GetLocalResourceObject("strSave").ToString();

                string savedMsg = GetLocalResourceObject("ResultSaved") == null ? "Dictionary is saved." : GetLocalResourceObject("ResultSaved").ToString();
                // DictionaryID is 0 while hfDictID is empty; with hfDictID "42" it is 42.
                FXC3.Entity.Cfg.TrackDict e = new FXC3.Entity.Cfg.TrackDict() {
                    DomainID = Convert.ToInt64(tvDomain.SelectedNode.Value),
                    IsActive = Convert.ToBoolean(int.Parse(ddlActv.SelectedValue.Trim())),
                    Name = txtName.Text.Trim(),
                    UserID = authUser.UserID,
                    VisibilityID = Convert.ToInt32(ddlVisibility.SelectedValue.Trim()),
                    DictionaryID = string.IsNullOrWhiteSpace(hfDictID.Value.Trim()) ? 0 : Convert.ToInt32(hfDictID.Value.Trim())
                };

                IAdminManager admMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                int dictID = admMgr.SaveTrackDictionary(e) ;
                // Storing the returned ID makes the next save target the same record. It also lets
                // grdEntry_NeedDataSource load that record's entries when there is no "id" query
                // string.
                hfDictID.Value = dictID.ToString();
                // saveType is passed as the first CloseWindow argument; the same message also
                // appears in the page notification.
                ajxManager.ResponseScripts.Add(string.Format("CloseWindow({0}, '{1}', 'ok')", saveType, savedMsg));
                notification.SetNotification(savedMsg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXC3.FXCException fxcEx) { HandleException(fxcEx, notification); }
            catch (Exception ex) { notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5); }

        }
        
        private void Delete() 
        {
            try
            {
                IAdminManager admMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                List<int> EntryIDList = new List<int>();
                // Reads the xDictValueID column of each selected row; with no rows selected, an
                // empty list is passed to DeleteTrackEntryList.
                foreach (GridDataItem entry in grdEntry.SelectedItems)
                {
                    EntryIDList.Add(Convert.ToInt32(entry["xDictValueID"].Text.Trim()));
                }
                admMgr.DeleteTrackEntryList(EntryIDList);
                string removedMsg = GetLocalResourceObject("ResultRemoved") == null ? "Dictionary entry is removed." : GetLocalResourceObject("ResultRemoved").ToString();
                notification.SetNotification(removedMsg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                
                // Rebind raises NeedDataSource again so the removed entries disappear.
                grdEntry.Rebind();
            }
            catch (FXC3.FXCException fxcEx) { HandleException(fxcEx, notification); }
            catch (Exception ex) { notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5); }
        }
        
        #region Grid
        /// <summary>
        /// The query-string ID takes precedence over the hidden field. A new dictionary saved as 42
        /// has no "id", so it loads entries for 42; if the field is also empty, 0 is used.
        /// </summary>
        protected void grdEntry_NeedDataSource(object o, GridNeedDataSourceEventArgs e) 
        {
            try 
            {
                int dictID;
                if (Request.QueryString["id"] != null) dictID = Convert.ToInt32(Request.QueryString["id"]);
                else
                {
                    if (!string.IsNullOrWhiteSpace(hfDictID.Value)) dictID = Convert.ToInt32(hfDictID.Value);
                    else dictID = 0;
                }

                IGridRetrieval gridRetrieval = ProviderBP.CreateGridRetrieval(authUser.UserID);
                grdEntry.DataSource = gridRetrieval.GetTrackDictEntryDt(dictID);
            }
            catch (FXC3.FXCException fxcEx) { HandleException(fxcEx, notification); }
            catch (Exception ex) { notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5); }
        }
        
        protected void grdEntry_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem) 
            {
                GridDataItem item = (GridDataItem)e.Item;
                // The first control in the "edit" cell is used as an image that calls showWin with
                // the entry's ID when clicked.
                Image addSpecialKeyImg = item["edit"].Controls[0] as Image;
                addSpecialKeyImg.Attributes.Add("onclick", "showWin('" + item["xDictValueID"].Text + "')");
                addSpecialKeyImg.Style.Add("cursor", "pointer");
                
                string dictType = "";
                // Type 1 shows "Normal" and type 2 "Auto Number" (or their resources); any other
                // type leaves the cell and tooltip empty.
                switch (Convert.ToInt32(item["xEntryTypeID"].Text.Trim())) 
                {
                    case 1: 
                        dictType = GetLocalResourceObject("strNormal") == null ? "Normal" : GetLocalResourceObject("strNormal").ToString();
                        break;

                    case 2: 
                        dictType = GetLocalResourceObject("strAutoNum") == null ? "Auto Number" : GetLocalResourceObject("strAutoNum").ToString();
                        break;
                }

                item["xEntryTypeID"].Text = dictType;
                item["xEntryTypeID"].ToolTip = dictType;
            }
        }
        #endregion
        
        #region Toolbar
        /// <summary>
        /// The button's value selects the action: 1 and 2 save, 3 refreshes and 8 deletes.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int saveType = Convert.ToInt32(e.Item.Value.Trim());
            switch (saveType)
            {
                case 1:
                case 2:
                    //save and save & close
                    Save(saveType);
                    break;

                case 3:
                    //refresh
                    PopulateField();
                    break;

                case 8:
                    //delete
                    Delete();
                    break;
            }
        }
        #endregion

        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // The argument has the form "notification;type;message", and its prefix is matched
            // without regard to case. For example, "notification;ok;Saved" shows "Saved" with the
            // ok icon.
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                string[] arr = e.Argument.Trim().Split(';');
                string msg = arr[2].ToString();
                string mType = arr[1].ToString();
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    // Any type other than "ok", in any case, uses the delete icon.
                    if (mType.ToLower() == "ok")
                        notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(msg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                // The grid rebinds even when the message is empty.
                grdEntry.Rebind();
            }
        }
    }
}
