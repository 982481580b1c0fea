/*
 * Serves an admin grid of blacklisted publications, filtered by a search box inside the toolbar,
 * with removal of the selected rows. Every load of the grid goes through
 * grdBlackList_NeedDataSource. Search changes, the refresh button, deletion and client-raised
 * notifications therefore only call Rebind and let that handler fetch the filtered rows again.
 * While binding, ItemDataBound wires each row's edit image to the client showWin function and
 * replaces the numeric message type with its localized name. All handlers share the notification
 * control for success and error messages.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using Telerik.Web.UI;
using FXC3.BP;

namespace SelreLio.Admin.GlobalSetting
{
    public class Admin_GlobalSetting_BlackListPubs : AdminManagementBase
	{
		#region protected controls
		protected System.Web.UI.HtmlControls.HtmlForm frmBLPub;
		protected Telerik.Web.UI.RadScriptManager ScriptManager;
		protected Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
		protected Telerik.Web.UI.RadScriptBlock sb;

		protected Telerik.Web.UI.RadToolBar tlbMenu;
		protected Telerik.Web.UI.RadToolBarButton tlbbtnNew;
		protected Telerik.Web.UI.RadToolBarButton tlbbtnRemove;
		protected Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
		protected System.Web.UI.WebControls.ValidationSummary vs;
		/// <summary>
		/// Shared message area for this page, placed at the top right. It shows both server results
		/// and messages sent back from client script through ajxManager.
		/// </summary>
		protected FXCNotification notification;

		protected SelreLio.Common.UserControl.FXGrid grdBlackList;
        protected Telerik.Web.UI.RadAjaxManager ajxManager;
        protected Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;

		#endregion protected controls

		#region event handler

		protected void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				// The page size comes from the signed-in user's preference and is assigned only on
				// the first request, not on postbacks.
				if (!Page.IsPostBack)
				{
					grdBlackList.PageSize = authUser.DefaultPageSize;
				}
			}
			catch(FXC3.FXCException ex)
			{
				this.HandleException(ex, notification);			
			}
			catch(System.Exception ex)
			{
				throw ex;
			}
		}

        /// <summary>
        /// Removes all selected rows in one DeleteBLPubList call, using the trimmed xBLpID cell of
        /// each row parsed as an int; for example, rows with IDs 4 and 9 give the list [4, 9]. This
        /// method has no handler of its own, so a parse or delete failure propagates to
        /// tlbMenu_ButtonClick. With nothing selected, an empty list is still passed on and the
        /// success message still appears.
        /// </summary>
        private void DeleteBLList()
        {
            IAdminManager adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
            System.Collections.Generic.List<int> idList = new System.Collections.Generic.List<int>();
            foreach (Telerik.Web.UI.GridDataItem dataItem in grdBlackList.SelectedItems)
                idList.Add(Convert.ToInt32(((GridEditableItem)dataItem)["xBLpID"].Text.Trim()));
            adminMgr.DeleteBLPubList(idList);
            // Uses the ResultRemoved page resource when it exists and fixed English text
            // otherwise.
            notification.SetNotification((this.GetLocalResourceObject("ResultRemoved") == null) ? "Black list publication is deleted." : this.GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            // Rebind makes the grid raise NeedDataSource again, so the removed rows disappear from
            // the list.
            grdBlackList.Rebind();
        }

		protected void grdBlackList_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
		{
			if (e.Item is GridDataItem)
			{
				GridDataItem dataItem = (GridDataItem)e.Item;
				// Expects the first control in the edit column to be an Image. The row's xBLpID is
				// put into the showWin call so the client knows which record to open.
				Image imgEdit = ((GridEditableItem)dataItem)["edit"].Controls[0] as Image;

				String script = String.Format("showWin('{0}')",((GridEditableItem)dataItem)["xBLpID"].Text);
				imgEdit.Attributes.Add("onclick", script);
				imgEdit.Style.Add("cursor", "pointer");

				// Reads the raw number in xMsgTypeID before overwriting it; a cell holding 2
				// becomes whatever Localize.MessageType returns for 2, and the tooltip gets the
				// same text.
				string msgType = Localize.MessageType(Convert.ToInt32(((GridEditableItem)dataItem)["xMsgTypeID"].Text.Trim()));
				((GridEditableItem)dataItem)["xMsgTypeID"].Text = msgType;
				((GridEditableItem)dataItem)["xMsgTypeID"].ToolTip = msgType;
			}	
		}

		protected void grdBlackList_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
		{
			try
			{
                // The search box sits inside the toolbar item whose value is "2", so it is found
                // through that item rather than as a page field.
                var tb = tlbMenu.FindItemByValue("2") as Telerik.Web.UI.RadToolBarButton;
				RadTextBox txtSearch = (RadTextBox)tb.FindControl("txtSearch");

                IGridRetrieval mgr = ProviderBP.CreateGridRetrieval(authUser.UserID);                
				grdBlackList.DataSource = mgr.GetBLPublicationDt(txtSearch.Text.Trim());
			}
			catch(FXC3.FXCException ex)
			{
				this.HandleException(ex, notification);
                // After an error an empty DataTable is bound, so the grid renders with no rows.
                grdBlackList.DataSource = new DataTable();
			}
			catch(System.Exception ex)
			{             
				notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdBlackList.DataSource = new DataTable();
			}
		}

		protected void txtSearch_TextChanged(object sender, EventArgs e)
		{
			// Rebinding raises NeedDataSource, which reads the new search text.
			grdBlackList.Rebind();
		}

		protected void tlbMenu_ButtonClick(object sender, Telerik.Web.UI.RadToolBarEventArgs e)
		{
			// Toolbar items carry numeric values: 8 deletes the selected rows and 3 refreshes the
			// grid. Any other value does nothing on the server.
			switch(Convert.ToInt32(((Telerik.Web.UI.ControlItem)e.Item).Value))
			{
				
				case 8:
					DeleteBLList();
					break;
				case 3:
					grdBlackList.Rebind();
					break;
			}
		}
        #region ajaxManager
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Only the prefix test uses the lowercased copy; the split below works on the original
            // argument, so the message text keeps its case.
            string argument = e.Argument.Trim().ToLowerInvariant();

            // For "Notification;OK;Saved", the split gives three parts and "Saved" is shown with
            // the ok icon. An icon word other than ok, in any case, gives the delete icon, and any
            // text after a further ';' is not shown.
            if (argument.StartsWith("notification"))
            {
                //notification;ok;test
                string[] arrArg = e.Argument.Trim().Split(new char[] { ';' });

                //notificationText
                string notificationText = arrArg[2].ToString();

                //ok|delete
                string notificationIcon = arrArg[1].ToString();

                // Blank text skips the message, but the grid is still rebound.
                if (!string.IsNullOrWhiteSpace(notificationText))
                {
                    if (notificationIcon.ToLower() == "ok")
                        notification.SetNotification(notificationText, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(notificationText, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                grdBlackList.Rebind();
            }
        }
        #endregion ajaxManager
		#endregion event handler

    }
}
