/*
 * Serves an admin grid of email mappings that supports removal of the selected rows and a refresh,
 * with no search filter. All loading goes through grdEmlMap_NeedDataSource, so deletion, the
 * refresh button and notifications raised from client script only call Rebind. While binding, each
 * row's edit image is tied to the client showWin function with that row's xMapID. Data loading and
 * deletion report their errors through the shared notification control instead of throwing them.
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
	/// <summary>
	/// Summary description for Admin_GlobalSetting_EmailMappingForm.
	/// </summary>
	public class Admin_GlobalSetting_EmailMappingForm : AdminManagementBase
	{	
		#region protected controls

		protected System.Web.UI.HtmlControls.HtmlForm frmEmlMap;
		protected Telerik.Web.UI.RadScriptManager ScriptManager;
		protected Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
		protected Telerik.Web.UI.RadScriptBlock sb;

		protected Telerik.Web.UI.RadToolBar tlbMenu;
		protected Telerik.Web.UI.RadToolBarButton tlbbtnNew;
		protected Telerik.Web.UI.RadToolBarButton tlbbtnRemove;
		protected Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
		protected System.Web.UI.WebControls.ValidationSummary vs;
		/// <summary>
		/// Shared message area for results of deletion, loading errors and notifications forwarded
		/// by ajxManager.
		/// </summary>
		protected FXCNotification notification;

		protected SelreLio.Common.UserControl.FXGrid grdEmlMap;
		protected Telerik.Web.UI.RadWindow winEmlMap;        
        protected Telerik.Web.UI.RadAjaxManager ajxManager;
        protected Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;

		#endregion protected controls

		#region event handler

		protected void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				// The user's default page size is applied only on the first request.
				if (!Page.IsPostBack)
				{
					grdEmlMap.PageSize = authUser.DefaultPageSize;					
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
		/// Parses the trimmed xMapID cell of each selected row as an int and removes them all in
		/// one DeleteEmailMapList call. Because parsing happens before that call, a non-numeric
		/// cell ends in the general catch, which shows its message, and nothing is removed.
		/// FXCException failures are passed to HandleException instead.
		/// </summary>
		private void Delete()
		{
			try
			{
				IAdminManager adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
				System.Collections.Generic.List<int> idList = new System.Collections.Generic.List<int>();
				 
				foreach(Telerik.Web.UI.GridDataItem dataItem in grdEmlMap.SelectedItems)
					idList.Add(Convert.ToInt32(((GridEditableItem)dataItem)["xMapID"].Text.Trim()));

				adminMgr.DeleteEmailMapList(idList);

                // Uses the ResultRemoved resource when it exists and fixed English text otherwise;
                // Rebind then reloads the grid without the removed rows.
                notification.SetNotification((this.GetLocalResourceObject("ResultRemoved") == null) ? "Email mapping(s) is deleted." : this.GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
				grdEmlMap.Rebind();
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

		protected void grdEmlMap_NeedDataSource(object o, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
		{
			try
			{
				IGridRetrieval gridRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);
				// Fetches every mapping for the current user, with no filter.
				grdEmlMap.DataSource = gridRetr.GetEmailMapDt();
			}
			catch(FXC3.FXCException ex)
			{
				this.HandleException(ex, notification);
                // After an error an empty DataTable is bound, so the grid still renders with no
                // rows.
                grdEmlMap.DataSource = new DataTable();
			}
			catch(System.Exception ex)
			{                
				notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdEmlMap.DataSource = new DataTable();
			}
		}

		protected void grdEmlMap_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
		{
			if (e.Item is GridDataItem)
			{
				GridDataItem dataItem = (GridDataItem)e.Item;
				Image imgEdit = ((GridEditableItem)dataItem)["edit"].Controls[0] as Image;
				// The row's xMapID is placed inside the showWin call so the client can open that
				// mapping.
				imgEdit.Attributes.Add("onclick","showWin('"+((GridEditableItem)dataItem)["xMapID"].Text+ "')");
				imgEdit.Style.Add("cursor", "pointer");
			}	
		}

		protected void tlbMenu_ButtonClick(object sender, Telerik.Web.UI.RadToolBarEventArgs e)
		{
			// Value 8 deletes and 3 refreshes. Value 0 is listed but does nothing, like any value
			// not listed.
			switch(Convert.ToInt32(((Telerik.Web.UI.ControlItem)e.Item).Value))
			{
				case 0:
					break;
				case 8:
					Delete();
					break;
				case 3:
					grdEmlMap.Rebind();
					break;
			}
		}

		#endregion event handler

        #region ajaxManager
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Only the prefix test uses this lowercased copy; the split below keeps the original
            // case of the message.
            string argument = e.Argument.Trim().ToLowerInvariant();

            if (argument.StartsWith("notification"))
            {
                //notification;ok;test
                string[] arrArg = e.Argument.Trim().Split(new char[] { ';' });

                //notificationText
                string notificationText = arrArg[2].ToString();

                //ok|delete
                string notificationIcon = arrArg[1].ToString();

                // Blank text shows nothing, but the grid is rebound either way.
                if (!string.IsNullOrWhiteSpace(notificationText))
                {
                    if (notificationIcon.ToLower() == "ok")
                        notification.SetNotification(notificationText, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(notificationText, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                grdEmlMap.Rebind();
            }
        }
        #endregion ajaxManager
	}
}
