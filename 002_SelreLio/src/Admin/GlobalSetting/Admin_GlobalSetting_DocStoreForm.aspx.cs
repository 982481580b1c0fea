/*
 * Lists document stores in a Telerik grid and lets an administrator refresh the list or delete
 * selected stores from the toolbar. The grid gets its rows in grdDocStore_NeedDataSource each time
 * Rebind is called, so delete, refresh and the AJAX handler all finish by rebinding rather than
 * setting data themselves. Each row's edit image calls the client script showWin with that row's
 * xStorageID. The popup reports back through an AJAX request of the form
 * notification;status;message, which posts a notification and refreshes the grid. Deletion holds
 * back IDs 101 to 106 and tells the user through a client alert.
 */
using System;
using System.Collections.Generic;
using System.Data;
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

using Telerik.Web.UI;

using SelreLio.Common;

namespace SelreLio.Admin.GlobalSetting {
    public class Admin_GlobalSetting_DocStoreForm : AdminManagementBase {
        protected HtmlForm frmDocStore;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadScriptBlock sb;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnNew;
        protected RadToolBarButton tlbbtnRemove;
        protected RadToolBarButton tlbbtnRefresh;
        protected ValidationSummary vs;
        protected FXCNotification notification;
        protected SelreLio.Common.UserControl.FXGrid grdDocStore;
        protected RadWindow winDocStore;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected Image imgLoad;

        protected void Page_Load(object sender, EventArgs e) {
            try {
                if (!this.Page.IsPostBack) {
                    // Page size is set only on the first request; on postbacks the grid keeps the
                    // state it already has.
                    this.grdDocStore.PageSize = authUser.DefaultPageSize;
                }
            } catch (FXCException ex) {
                // Business exceptions are shown through the notification control; any other
                // exception is rethrown to ASP.NET.
                this.HandleException(ex, this.notification);
            } catch (System.Exception ex) {
                throw ex;
            }
        }

        private void Delete() {
            try {
                IAdminManager adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);

                string result;
                string alert;
                int xsID;
                // IDs in the inclusive range 101–106 are never passed to DeleteDocStoreList, and
                // selecting any of them sets isPartial. Example: selecting 50, 103 and 200 deletes
                // 50 and 200, then shows the partial alert and the success notice. Selecting only
                // 103 deletes nothing and shows the error alert.
                int minXs = 101;
                int maxXs = 106;
                bool isPartial = false;

                List<int> xsIDList = new List<int>();

                foreach (GridDataItem item in this.grdDocStore.SelectedItems) {
                    // The ID is read from the row's xStorageID cell text; a non-numeric cell
                    // throws FormatException, which the general catch below shows as a
                    // notification.
                    xsID = Convert.ToInt32(item["xStorageID"].Text.Trim());
                    if (xsID >= minXs && xsID <= maxXs) 
                        isPartial = true;
                    else 
                        xsIDList.Add(xsID);
                }

                // An empty list skips the delete and goes to the error alert branch. This happens
                // when every selected row was held back, and also when nothing was selected.
                if (xsIDList.Count > 0) {
                    adminMgr.DeleteDocStoreList(xsIDList);

                    if (isPartial) {
                        // The localized resource text is used when it exists, with the English
                        // string as fallback; every message on this page is chosen this way.
                        alert = this.GetLocalResourceObject("AlertRemovedPartial") == null ? "Some of the selected document store(s) belongs to the system.\nIt cannot be deleted!" : this.GetLocalResourceObject("AlertRemovedPartial").ToString();
                        ajxManager.ResponseScripts.Add(string.Format("alertUser('{0}')", alert));
                    }

                    result = this.GetLocalResourceObject("ResultRemoved") == null ? "Document Store(s) deleted successfully." : this.GetLocalResourceObject("ResultRemoved").ToString();
                    this.notification.SetNotification(result, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    // Rebind raises NeedDataSource, which reloads the rows so the deleted stores
                    // drop out of the grid.
                    this.grdDocStore.Rebind();
                } else {
                    alert = this.GetLocalResourceObject("AlertRemovedError") == null ? "The selected document store(s) belongs to the system.\nIt cannot be deleted!" : this.GetLocalResourceObject("AlertRemovedError").ToString();
                    ajxManager.ResponseScripts.Add(string.Format("alertUser('{0}')", alert));
                }
            } catch (FXCException ex) {
                this.HandleException(ex, this.notification);
            } catch (System.Exception ex) {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #region "grid events"
        protected void grdDocStore_NeedDataSource(object o, GridNeedDataSourceEventArgs e) {
            try {
                IGridRetrieval retr = ProviderBP.CreateGridRetrieval(authUser.UserID);
                this.grdDocStore.DataSource = retr.GetDocStoreDt();
            }
            catch (FXCException ex) {
                this.HandleException(ex, this.notification);
                // On failure the grid gets an empty table, so it renders with no rows instead of
                // binding to its previous source.
                this.grdDocStore.DataSource = new DataTable();
            }
            catch (System.Exception ex) {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                this.grdDocStore.DataSource = new DataTable();
            }
        }

        protected void grdDocStore_ItemDataBound(object sender, GridItemEventArgs e) {
            if (e.Item is GridDataItem) {
                GridDataItem item = (GridDataItem)e.Item;
                // The first control in the edit column is taken as an image; clicking it opens the
                // client window for this row's storage ID.
                Image ctl = item["edit"].Controls[0] as Image;

                ctl.Attributes.Add("onclick", "showWin('" + ((GridEditableItem)item)["xStorageID"].Text.Trim() + "')");
                ctl.Style.Add("cursor", "pointer");
            }
        }
        #endregion

        #region "menu events"
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e) {
            // The toolbar button value selects the action: 3 rebinds the grid and 8 deletes the
            // selection; any other value does nothing.
            switch (Convert.ToInt32(e.Item.Value)) {
                case 3:     // refresh
                    this.grdDocStore.Rebind();
                    break;
                case 8:     // remove
                    this.Delete();
                    break;
            }
        }
        #endregion

        #region "event trigger methods"
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e) {
            // Only arguments starting with "notification", in any letter case, are handled.
            // Splitting on ';' gives marker, status and message. For example,
            // 'notification;ok;Saved' shows "Saved" with the ok icon, and any status other than ok
            // uses the delete icon. An argument with fewer than three parts throws
            // IndexOutOfRangeException.
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification")) {
                string[] arr = e.Argument.Trim().Split(';');
                string message = arr[2].ToString();
                string status = arr[1].ToString();

                if (!string.IsNullOrWhiteSpace(message)) {
                    if (status.ToLower() == "ok")
                        this.notification.SetNotification(message, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        this.notification.SetNotification(message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                // The grid is rebound even when the message is blank, so changes made in the popup
                // still appear.
                this.grdDocStore.Rebind();
            }
        }
        #endregion
    }
}
