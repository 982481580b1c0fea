/*
 * Serves an admin grid of printer settings that supports removal of the selected rows and a
 * refresh, with no search filter. grdPrinter_NeedDataSource is where rows are loaded, so deletion,
 * the refresh button and notifications raised from client script only call Rebind. While binding,
 * each row's edit image is tied to the client showWin function with the row's xPrinterID. Data
 * loading and deletion report their errors through the shared notification control instead of
 * throwing them.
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
	/// Summary description for Admin_GlobalSetting_PrinterSettingForm.
	/// </summary>
	public class Admin_GlobalSetting_PrinterSettingForm : AdminManagementBase	
	{
		#region protected controls

		protected System.Web.UI.HtmlControls.HtmlForm frmPrinterSett;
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

		protected SelreLio.Common.UserControl.FXGrid grdPrinter;        
		protected Telerik.Web.UI.RadWindow winPrinter;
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
					grdPrinter.PageSize = authUser.DefaultPageSize;					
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
		/// Parses the trimmed xPrinterID cell of each selected row as an int; for example, rows 2
		/// and 5 give [2, 5], which is removed in one DeletePrinterList call. A non-numeric cell
		/// fails before the delete and its message is shown, so nothing is removed. FXCException
		/// failures go to HandleException.
		/// </summary>
		private void Delete()
		{
			try
			{
				IAdminManager adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
				System.Collections.Generic.List<int> idList = new System.Collections.Generic.List<int>();

				foreach(Telerik.Web.UI.GridDataItem dataItem in grdPrinter.SelectedItems)
					idList.Add(Convert.ToInt32(((GridEditableItem)dataItem)["xPrinterID"].Text.Trim()));

				adminMgr.DeletePrinterList(idList);

                // Uses the ResultRemoved resource when it exists and fixed English text otherwise;
                // Rebind then reloads the grid without the removed rows.
                notification.SetNotification((this.GetLocalResourceObject("ResultRemoved") == null) ? "Printer setting(s) is deleted." : this.GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
				grdPrinter.Rebind();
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

		protected void grdPrinter_NeedDataSource(object o, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
		{
			try
			{
				IGridRetrieval gridRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);
				// Fetches every printer setting for the current user, with no filter.
				grdPrinter.DataSource = gridRetr.GetPrinterDt();
			}
			catch(FXC3.FXCException ex)
			{
				this.HandleException(ex, notification);
                // After an error an empty DataTable is bound, so the grid still renders with no
                // rows.
                grdPrinter.DataSource = new DataTable();
			}
			catch(System.Exception ex)
			{              
				notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdPrinter.DataSource = new DataTable();
			}
		}

		protected void grdPrntrSett_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
		{
			if (e.Item is GridDataItem)
			{
				GridDataItem dataItem = (GridDataItem) e.Item;
				Image imgEdit=((GridEditableItem)dataItem)["edit"].Controls[0] as Image;
				// The row's xPrinterID goes into the showWin call so the client can open that
				// setting.
				imgEdit.Attributes.Add("onclick","showWin('"+((GridEditableItem)dataItem)["xPrinterID"].Text+ "')");
				imgEdit.Style.Add("cursor", "pointer");
			}	
		}

		protected void tlbMenu_ButtonClick(object sender, Telerik.Web.UI.RadToolBarEventArgs e)
		{
			// Value 8 deletes the selected rows and 3 refreshes; other values do nothing on the
			// server.
			switch(Convert.ToInt32(((Telerik.Web.UI.ControlItem)e.Item).Value))
			{				
				case 8:
					Delete();
					break;
				case 3:
					grdPrinter.Rebind();
					break;
			}
		}

		#endregion event handler

        #region ajaxManager
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // The lowercased copy is only for the prefix test; the split below keeps the original
            // case.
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
                // icon word gives the delete icon. Blank text shows nothing, but the grid is
                // rebound regardless.
                if (!string.IsNullOrWhiteSpace(notificationText))
                {
                    if (notificationIcon.ToLower() == "ok")
                        notification.SetNotification(notificationText, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(notificationText, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                grdPrinter.Rebind();
            }
        }
        #endregion ajaxManager
	}
}
