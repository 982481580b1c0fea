/*
 * Serves an admin grid of outbound routing rules, filtered by a search box inside the toolbar,
 * with removal of the selected rules. grdOBRoute_NeedDataSource fetches all rows. Searching, the
 * refresh button, deletion and client-raised notifications reach it by calling Rebind. While
 * binding, each row's edit image is wired to the client showWin function and the numeric server
 * type is replaced by its localized name. The notification control carries every message.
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
	/// Summary description for Admin_GlobalSetting_OutboundRouteForm.
	/// </summary>
	public class Admin_GlobalSetting_OutboundRouteForm : AdminManagementBase
	{
		#region protected controls

		protected System.Web.UI.HtmlControls.HtmlForm frmOBRoute;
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

		protected SelreLio.Common.UserControl.FXGrid grdOBRoute;        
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
					// The user's default page size is applied only on the first request.
					grdOBRoute.PageSize = authUser.DefaultPageSize;					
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
		/// Parses the trimmed xOBRouteID cell of each selected row as an int and removes them all
		/// in one DeleteOBRouteList call. A non-numeric cell fails during parsing, before the
		/// delete, and its message is shown. With nothing selected, an empty list is still sent.
		/// </summary>
		private void Delete()
		{
			try
			{
				IAdminManager adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
				System.Collections.Generic.List<int> idList = new System.Collections.Generic.List<int>();
				 
				foreach(Telerik.Web.UI.GridDataItem dataItem in grdOBRoute.SelectedItems)
					idList.Add(Convert.ToInt32(((GridEditableItem)dataItem)["xOBRouteID"].Text.Trim()));

				adminMgr.DeleteOBRouteList(idList);

                // Shows the ResultRemoved resource; when that resource is missing the message text
                // is empty.
                notification.SetNotification((this.GetLocalResourceObject("ResultRemoved") == null) ? "" : this.GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
				grdOBRoute.Rebind();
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

        protected void grdOBRoute_NeedDataSource(object o, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            try
            {
                // The search box is nested in the toolbar item whose value is "2" and is found
                // through that item.
                var tb = tlbMenu.FindItemByValue("2") as Telerik.Web.UI.RadToolBarButton;
                RadTextBox txtSearch = (RadTextBox)tb.FindControl("txtSearch");
                IGridRetrieval gridRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);
                grdOBRoute.DataSource = gridRetr.GetOBRouteDt(txtSearch.Text.Trim());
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

		protected void grdOBRoute_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
		{
			// Only data rows are handled; header and footer items are skipped.
			if (e.Item is GridDataItem)
			{
				GridDataItem dataItem = (GridDataItem)e.Item;
				// The server type cell is translated in place by Localize.ServerType, and the
				// tooltip then copies that translated text, so the two assignments must keep this
				// order.
				Image imgEdit = ((GridEditableItem)dataItem)["edit"].Controls[0] as Image;
				imgEdit.Attributes.Add("onclick","showWin('"+((GridEditableItem)dataItem)["xOBRouteID"].Text+ "')");
				imgEdit.Style.Add("cursor", "pointer");
				((GridEditableItem)dataItem)["xServerType"].Text = Localize.ServerType(Convert.ToInt32(((GridEditableItem)dataItem)["xServerType"].Text));
				((GridEditableItem)dataItem)["xServerType"].ToolTip = ((GridEditableItem)dataItem)["xServerType"].Text;
			}	
		}
        /// <summary>
        /// Rebinding raises NeedDataSource, which reads the new search text.
        /// </summary>
        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            grdOBRoute.Rebind();
        }
		protected void tlbMenu_ButtonClick(object sender, Telerik.Web.UI.RadToolBarEventArgs e)
		{
			// Value 8 deletes the selected rules and 3 refreshes; any other value does nothing on
			// the server.
			switch(Convert.ToInt32(((Telerik.Web.UI.ControlItem)e.Item).Value))
			{
				case 8:
					Delete();
					break;
				case 3:
					grdOBRoute.Rebind();
					break;
			}
		}

		#endregion event handler

        #region ajaxManager
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // The lowercased copy is only for the prefix test; the split keeps the original case
            // of the message.
            string argument = e.Argument.Trim().ToLowerInvariant();

            if (argument.StartsWith("notification"))
            {
                //notification;ok;test
                string[] arrArg = e.Argument.Trim().Split(new char[] { ';' });

                //notificationText
                string notificationText = arrArg[2].ToString();

                //ok|delete
                string notificationIcon = arrArg[1].ToString();

                // For "notification;ok;Saved", "Saved" is shown with the ok icon, and any other
                // icon word gives the delete icon. Blank text shows nothing, but the grid is still
                // rebound.
                if (!string.IsNullOrWhiteSpace(notificationText))
                {
                    if (notificationIcon.ToLower() == "ok")
                        notification.SetNotification(notificationText, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(notificationText, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                grdOBRoute.Rebind();
            }
        }
        #endregion ajaxManager
	}
}
