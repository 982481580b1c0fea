/*
 * Serves an admin grid of inbound routing rules, filtered by a search box inside the toolbar, with
 * removal of the selected rules. grdIBRoute_NeedDataSource is the one place where rows are
 * fetched. The search box, the refresh button, deletion and client-raised notifications all reach
 * it through Rebind. While binding, each row's edit image is wired to the client showWin function
 * and the numeric destination type is replaced by its localized name. Messages go to the shared
 * notification control.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using FXC3.BP.IF.Retr;
using FXC3.BP.IF.Dir;
using FXC3.BP;
using Telerik.Web.UI;


namespace SelreLio.Admin.GlobalSetting
{
	/// <summary>
	/// Summary description for Admin_GlobalSetting_InboundRouteForm.
	/// </summary>
	public class Admin_GlobalSetting_InboundRouteForm : AdminManagementBase
	{
		#region protected controls

		protected System.Web.UI.HtmlControls.HtmlForm frmIBRoute;
		protected Telerik.Web.UI.RadScriptManager ScriptManager;
		protected Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
		protected Telerik.Web.UI.RadScriptBlock sb;

		protected Telerik.Web.UI.RadToolBar tlbMenu;
		protected Telerik.Web.UI.RadToolBarButton tlbbtnNew;
		protected Telerik.Web.UI.RadToolBarButton tlbbtnRemove;
		protected Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
		protected System.Web.UI.WebControls.ValidationSummary vs;
		/// <summary>
		/// Shared message area for deletion results, loading errors and notifications forwarded by
		/// ajxManager.
		/// </summary>
		protected FXCNotification notification;

		protected SelreLio.Common.UserControl.FXGrid grdIBRoute;        
        protected Telerik.Web.UI.RadAjaxManager ajxManager;
        protected Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;

		#endregion protected controls

		#region event handler
		protected void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				if (!Page.IsPostBack)
				{
					// The user's default page size is set only on the first request.
					grdIBRoute.PageSize = authUser.DefaultPageSize;					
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
		/// Parses the trimmed xIBRouteID cell of each selected row as an int; for example, rows
		/// with IDs 3 and 7 give [3, 7], which is removed in one DeleteIBRouteList call. A
		/// non-numeric cell fails before that call and its message is shown, so nothing is removed.
		/// </summary>
		private void Delete()
		{
			try
			{
				IAdminManager adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
				System.Collections.Generic.List<int> idList = new System.Collections.Generic.List<int>();
				 
				foreach(Telerik.Web.UI.GridDataItem dataItem in grdIBRoute.SelectedItems)
					idList.Add(Convert.ToInt32(((GridEditableItem)dataItem)["xIBRouteID"].Text.Trim()));

				adminMgr.DeleteIBRouteList(idList);

                // Uses the ResultRemoved resource when it exists and fixed English text otherwise;
                // Rebind then drops the removed rules from view.
                notification.SetNotification((this.GetLocalResourceObject("ResultRemoved") == null) ? "Inbound routing rule is deleted." : this.GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
				grdIBRoute.Rebind();
			}
			catch(FXC3.FXCException ex)
			{
				this.HandleException(ex, notification);	
			}
			catch(System.Exception ex)
			{
				notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);	
			}
		}    

        protected void grdIBRoute_NeedDataSource(object o, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            try
            {
                // The search box is nested in the toolbar item whose value is "2" and is found
                // through that item.
                var tb = tlbMenu.FindItemByValue("2") as Telerik.Web.UI.RadToolBarButton;
                RadTextBox txtSearch = (RadTextBox)tb.FindControl("txtSearch");
                IGridRetrieval gridRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);
                grdIBRoute.DataSource = gridRetr.GetIBRouteDt(txtSearch.Text.Trim());
            }
            catch (FXC3.FXCException ex)
            {
                // On failure the error is only reported; no data source is assigned here.
                this.HandleException(ex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

		protected void grdIBRoute_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
		{
			// Only data rows are handled; header and footer items are skipped.
			if (e.Item is GridDataItem)
			{
				GridDataItem dataItem = (GridDataItem)e.Item;
				// The destination type cell is overwritten with its localized name first, and the
				// tooltip then copies that already translated text, so the order of these
				// assignments matters.
				Image imgEdit = ((GridEditableItem)dataItem)["edit"].Controls[0] as Image;
				imgEdit.Attributes.Add("onclick","showWin('"+((GridEditableItem)dataItem)["xIBRouteID"].Text+ "')");
				imgEdit.Style.Add("cursor", "pointer");
				((GridEditableItem)dataItem)["xDestTypeID"].Text = Localize.DestinationType(Convert.ToInt32(((GridEditableItem)dataItem)["xDestTypeID"].Text));
				((GridEditableItem)dataItem)["xDestTypeID"].ToolTip = ((GridEditableItem)dataItem)["xDestTypeID"].Text;
			}	
		}
        /// <summary>
        /// Rebinding raises NeedDataSource, which reads the changed search text.
        /// </summary>
        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            grdIBRoute.Rebind();
        }
		protected void tlbMenu_ButtonClick(object sender, Telerik.Web.UI.RadToolBarEventArgs e)
		{
			// Value 8 deletes the selected rules and 3 refreshes; other values do nothing on the
			// server.
			switch(Convert.ToInt32(((Telerik.Web.UI.ControlItem)e.Item).Value))
			{
				case 8:
					Delete();
					break;
				case 3:
					grdIBRoute.Rebind();
					break;
			}
		}

		#endregion event handler

        #region ajaxManager
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // The lowercased copy serves only the prefix test; the split keeps the original case.
            string argument = e.Argument.Trim().ToLowerInvariant();
            if (argument.StartsWith("notification"))
            {
                 
                // The argument is expected in the form "notification;icon;text"; for
                // "notification;OK;Saved", "Saved" is shown with the ok icon, and any other icon
                // word gives the delete icon.
                string[] arrArg = e.Argument.Trim().Split(new char[] { ';' });                
                string notificationText = arrArg[2].ToString();
                string notificationIcon = arrArg[1].ToString();                
                // Blank text shows nothing, but the grid is still rebound.
                if (!string.IsNullOrWhiteSpace(notificationText))
                {
                    if (notificationIcon.ToLower() == "ok")
                        notification.SetNotification(notificationText, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(notificationText, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                grdIBRoute.Rebind();
            }
        }
        #endregion ajaxManager
	}
}
