/*
 * Shows a tree of domains beside a panel for the selected domain: name, description, creation
 * time, active flag, and user counts with and without child domains. InitPage reloads the tree,
 * picks the node to select and fills the panel through PopulateField. It runs on first load, after
 * a rename, after a context-menu action and on every AJAX request. Rename and delete store the
 * node to reselect in selectedEditNode before InitPage runs in the same request. Save writes the
 * panel back, reloads the tree and reselects the saved domain. Errors are shown on the page rather
 * than thrown.
 */
namespace SelreLio.Admin.DmnMgnt
{
    using FXC3;
    using FXC3.BP;
    using FXC3.BP.IF.Dir;
    using FXC3.BP.IF.Retr;
    using FXC3.BP.Retr;
    using FXC3.Entity.Dir;
    using System;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Telerik.Web.UI;

    public class Admin_DmnMgnt_DomainInfo : AdminManagementBase
    {
        #region "Fields"
        protected HtmlForm frmDmnInfo;
        protected RadScriptBlock sb;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnSave;
        protected RadToolBarButton tlbbtnRefresh;
        protected ValidationSummary vs;
        protected FXCNotification notification;
        protected Panel pnlData;
        protected RadSplitter spt;
        protected RadPane pnTreeView;
        protected RadTreeView tvDomain;
        protected RadTreeViewContextMenu cmnTvDomain;
        protected RadMenuItem itmCreate;
        protected RadMenuItem itmDelete;
        protected RadMenuItem itmRename;
        protected RadMenuItem itmMove;
        protected RadSplitBar spb;
        protected RadPane pnDomainInfo;
        protected Panel pnlDomain;
        protected Image imgDmnInfo;
        protected Label lblDomainInfo;
        protected Label lblDmnNm;
        protected RequiredFieldValidator rfvDmnNm;
        protected RadTextBox txtDmnNm;
        protected Label lblDesc;
        protected RadTextBox txtDesc;
        protected Label lblDateCreated;
        protected RadTextBox txtDateCreated;
        protected Label lblActv;
        protected RadComboBox ddlActv;
        protected Image imgUsrSumm;
        protected Label lblUsrSumry;
        protected Label lblTtlUsr;
        protected RadTextBox txtTtlUsr;
        protected Label lblSyncUsr;
        protected RadTextBox txtSyncUsr;
        protected Label lblNonSyncUsr;
        protected RadTextBox txtNonSyncUsr;
        protected Image imgCDmn;
        protected Label lblUsrSumryInclSub;
        protected Label lblTtlUsrInclSub;
        protected RadTextBox txtTtlUsrInclSub;
        protected Label lblSyncUsrInclSub;
        protected RadTextBox txtSyncUsrInclSub;
        protected Label lblNonSyncUsrInclSub;
        protected RadTextBox txtNonSyncUsrInclSub;
        /// <summary>
        /// InitPage reads its posted value through Request.Form as a fallback for which domain to
        /// select.
        /// </summary>
        protected HiddenField hfDmnID;
        protected RadWindow winDmnInfo;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected Image imgLoad;
        protected RadAjaxLoadingPanel alp2;
        #endregion "Fields"

        /// <summary>
        /// A new page instance starts with this empty, so it only matters within a request where
        /// NodeEdit or the context-menu delete sets it before InitPage runs.
        /// </summary>
        private string selectedEditNode = string.Empty;

        #region "Event Handlers"
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    this.InitPage();
                }
            }
            catch (FXCException ec)
            {
                this.HandleException(ec, notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// A node click does not reload the tree. It re-marks the clicked node, locks ddlActv when
        /// the node's value is 0 (the same rule InitPage applies), and refreshes the panel.
        /// </summary>
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            //Extend the hightlight of the selected node.
            tvDomain.FindNodeByValue(e.Node.Value).Selected = true;

            //Check if global is choosen.
            if (tvDomain.SelectedNode.Value == "0")
            {
                //Disable active value selection.
                this.ddlActv.Enabled = false;
            }
            else
            {
                //Enable active value selection.
                this.ddlActv.Enabled = true;
            }


            //Populate the field.
            this.PopulateField();
        }

        /// <summary>
        /// Fetches the selected domain by its node value parsed as a long. Errors are shown on the
        /// page and leave the panel unchanged.
        /// </summary>
        private void PopulateField()
        {
            try
            {
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                Domain DomainInfo = objRetr.GetDomain(long.Parse(tvDomain.SelectedNode.Value));

                this.txtDmnNm.Text = DomainInfo.DomainName;
                this.txtDesc.Text = DomainInfo.Description;
                // CrDate is treated as UTC and shown in the user's time zone, formatted for the
                // current culture.
                this.txtDateCreated.Text = TimeZoneInfo.ConvertTimeFromUtc(DomainInfo.CrDate, authUser.TimezoneInfo).ToString();
                // IsActive maps to 1 or 0 to match ddlActv's values, so true selects 1.
                this.ddlActv.SelectedValue = Convert.ToInt32(DomainInfo.IsActive).ToString();
                this.txtTtlUsr.Text = DomainInfo.Summary.TotalUser.ToString();
                this.txtSyncUsr.Text = DomainInfo.Summary.TotalSyncUser.ToString();
                this.txtNonSyncUsr.Text = DomainInfo.Summary.TotalNonSyncUser.ToString();
                // The second summary comes from SummaryInclChild, while the first counts only this
                // domain.
                this.txtTtlUsrInclSub.Text = DomainInfo.SummaryInclChild.TotalUser.ToString();
                this.txtSyncUsrInclSub.Text = DomainInfo.SummaryInclChild.TotalSyncUser.ToString();
                this.txtNonSyncUsrInclSub.Text = DomainInfo.SummaryInclChild.TotalNonSyncUser.ToString();
            }
            catch (FXCException ec)
            {
                this.HandleException(ec, notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Occur when a certain node rename event is invoked.
        /// </summary>
        protected void tvDomain_NodeEdit(object sender, RadTreeNodeEditEventArgs e)
        {
            // Renames the edited node's domain to the trimmed new text. InitPage runs after the
            // try block even when the rename fails, so the tree is rebuilt from the stored names
            // and the panel refreshed.
            try
            {
                IAdminManager adManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                adManager.RenameDomain(Convert.ToInt64(e.Node.Value), e.Text.Trim());

                //Remember the selected node, since it is not kept selected within this event.
                this.selectedEditNode = tvDomain.SelectedNode.Value.Trim();

                //Operation Notifier
                var msg = this.GetLocalResourceObject("ResultRenamed") == null ? "Domain is renamed successfully." : this.GetLocalResourceObject("ResultRenamed").ToString().Trim();
                this.notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXCException ec)
            {
                this.HandleException(ec, notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

            //Initialize the page again.
            this.InitPage();
        }
        #endregion "Event Handlers"

        #region "Helper Functions"
        /// <summary>
        /// Saves the specified domain.
        /// </summary>
        private void Save()
        {
            // Writes the panel back to the domain selected in the tree. ddlActv's value goes
            // through Int16 to a bool, so 1 becomes true and 0 false.
            try
            {
                IAdminManager adManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);

                //Dto Domain DMS
                Domain domain = new Domain()
                {
                    DomainName = txtDmnNm.Text.Trim(),
                    Description = txtDesc.Text.Trim(),
                    DomainID = Convert.ToInt64(tvDomain.SelectedValue.Trim()),
                    IsActive = Convert.ToBoolean(Convert.ToInt16(ddlActv.SelectedValue.Trim()))
                };

                //Save to DB
                adManager.SaveDomain(domain);

                // The tree is reloaded after saving so a new name shows, and the saved domain is
                // selected again by its ID.
                IXmlRetrieval xmlRetr = new XmlRetrieval(authUser.DomainID);

                //Data Bind the tree node
                tvDomain.LoadXml(xmlRetr.GetDomainList());

                //Item in which is save could be in produce, so this node will be expanded in UI from xml.
                tvDomain.FindNodeByValue(domain.DomainID.ToString()).Selected = true;

                //Save Notifier
                var msg = this.GetLocalResourceObject("ResultSaved") == null ? "Domain Info is saved successfully." : this.GetLocalResourceObject("ResultSaved").ToString().Trim();
                this.notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXCException ec)
            {
                this.HandleException(ec, notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Value 1 saves. Value 3 reloads the panel for the current node, discarding unsaved edits.
        /// Other values do nothing here.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            switch (Convert.ToInt32(e.Item.Value))
            {
                #region "Model Page Operation - Base Function"
                case 1:
                    {
                        //Perform a saving
                        this.Save();
                        break;
                    }

                case 3:
                    {
                        //Perform a refresh.
                        this.PopulateField();
                        break;
                    }
                    #endregion "Model Page Operation - Base Function"
            }
        }

        /// <summary>
        /// Rebinds the tree from the domain XML, then chooses the node to select in this order:
        /// selectedEditNode, then the posted hfDmnID value, then the user's own domain. A chosen
        /// value missing from the tree falls back to the user's domain. Example: hfDmnID 42 with no
        /// node 42 selects the user's domain. ddlActv is then locked or unlocked for that node, and
        /// the panel is filled.
        /// </summary>
        private void InitPage()
        {
            try
            {
                //Data Bind to the Data Control
                IXmlRetrieval xmlRetr = new XmlRetrieval(authUser.DomainID);
                tvDomain.LoadXml(xmlRetr.GetDomainList());

                //This means that one of the node is in edit mode, and the page need to init again to re-data bind
                //the Dmn Tree in order to reflect the recent save action.
                string val = selectedEditNode;

                //If .ajxManager_Request has not been called, then the selectedEditNode wont be set, default path is to
                //get from ClientID::hfDmnID which is populated by autopostback event.
                if (string.IsNullOrWhiteSpace(selectedEditNode))
                {
                    // A blank or whitespace posted value counts as absent.
                    if (!string.IsNullOrWhiteSpace(Request.Form["hfDmnID"]))
                        val = Request.Form["hfDmnID"];
                    else
                        val = authUser.DomainID.ToString();
                }
                //Check if such value exist in the tree.
                if (tvDomain.FindNodeByValue(val) != null)
                {
                    // If the selected node was the one just deleted, it is no longer in the tree,
                    // so the fallback below picks the user's domain.
                    tvDomain.FindNodeByValue(val).Selected = true;
                }
                else
                {
                    //Default Set.
                    tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                }

                //Check if global is choosen.
                if (tvDomain.SelectedNode.Value == "0")
                {
                    //Disable active value selection.
                    this.ddlActv.Enabled = false;
                }
                else
                {
                    //Enable active value selection.
                    this.ddlActv.Enabled = true;
                }

                //Populate
                this.PopulateField();
            }
            catch (FXCException ec)
            {
                this.HandleException(ec, notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion "Helper Functions"

        /// <summary>
        /// Every AJAX request rebuilds the page first. An argument of the form
        /// notification;option;message also shows a message, with the success icon when the option
        /// is ok in any case and the delete icon otherwise. At least three semicolon-separated
        /// parts are needed.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            this.InitPage();

            //Operation has been made at the second level, block panel only.
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                //Notifier
                string[] value = e.Argument.Trim().Split(';');
                string notify = value[2].ToString();
                string option = value[1].ToString();

                if (!string.IsNullOrWhiteSpace(notify))
                {
                    if (option.ToLower() == "ok")
                        this.notification.SetNotification(notify, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        this.notification.SetNotification(notify, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
            }
        }

        protected void tvDomain_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            try
            {
                // Only menu value 2 does anything here, deleting the right-clicked node's domain.
                // For any value, InitPage still runs at the end.
                if ((e.MenuItem.Value.Trim()).Equals("2"))
                {
                    IAdminManager adManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);

                    //Proceed to delete it.
                    adManager.DeleteDomain(Convert.ToInt64(e.Node.Value));

                    //Remember the selected node, since it is not kept selected within this event.
                    this.selectedEditNode = tvDomain.SelectedNode.Value.Trim();

                    // The node text fills {0}, so deleting Sales reads Domain [Sales] is deleted
                    // successfully.
                    string msg = string.Format((this.GetLocalResourceObject("ResultDeleted") == null ? "Domain [{0}] is deleted successfully." : this.GetLocalResourceObject("ResultDeleted").ToString().Trim()), e.Node.Text.Trim());
                    this.notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                }
            }
            catch (FXCException ec)
            {
                this.HandleException(ec, notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

            //Initialize the page again.
            this.InitPage();
        }
    }
}
