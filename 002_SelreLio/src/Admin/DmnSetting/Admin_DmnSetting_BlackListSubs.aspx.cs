/*
 * Lists active blacklist entries in a paged Telerik grid, filtered by a search box that sits
 * inside the toolbar. The grid gets its rows from grdBLSub_NeedDataSource, and every Rebind call
 * runs that handler again. Three things call Rebind: a change in the search text, the Refresh
 * toolbar button and a notification Ajax request. Each row's edit image opens a client-side window
 * for that row's xBLpID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using Telerik.Web.UI;

using FXC3.BL.UT;
using FXC3.BL;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;

using SelreLio.Common.UserControl;

namespace SelreLio.Admin.DmnSetting
{
    public partial class Admin_DmnSetting_BlackListSubs : AdminManagementBase
    {
        #region Method_Event
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    // The page size comes from the signed-in user's setting and is set only on
                    // first load, so on postbacks the grid keeps whatever page size it already
                    // holds.
                    grdBLSub.PageSize = authUser.DefaultPageSize;
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                // Exceptions other than FXCException are not shown in the notification and
                // propagate out of the page.
                throw (ex);
            }
        }
        #endregion

        #region Control_Event
        protected void grdBLSub_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                // The search box lives inside a toolbar button's template, so it has to be found
                // through that button. Its trimmed text is the filter, which is an empty string
                // when the box is blank.
                RadTextBox txtSearch = (RadTextBox)tlbbtnSearch.FindControl("txtSearch");
                IGridRetrieval gridRetrieval = ProviderBP.CreateGridRetrieval(authUser.UserID);
                grdBLSub.DataSource = gridRetrieval.GetActiveBlackListPubDt(txtSearch.Text.Trim());
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
                // On failure the grid is bound to an empty table, so it still renders with no rows
                // while the error shows in the notification.
                grdBLSub.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                            FXCNotification.Position.TopRight, -5, 5);
                grdBLSub.DataSource = new DataTable();
            }
        }

        #region Grid

        protected void grdBLSub_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                // The first control in the edit column is an image. Its onclick calls the client
                // showWin function with the row's xBLpID cell text, so a row with id 42 gets
                // showWin('42').
                System.Web.UI.WebControls.Image editImgBtn = dataItem["edit"].Controls[0] as System.Web.UI.WebControls.Image;
                editImgBtn.Attributes.Add("onclick", string.Format("showWin('{0}')", dataItem["xBLpID"].Text));
                editImgBtn.Style.Add("cursor", "pointer");
            }
        }
        #endregion

        #region RadControl

        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            grdBLSub.Rebind();
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int commandKey = Convert.ToInt32(e.Item.Value.Trim());
            // The button value must be numeric text. Only 3 (Refresh) is acted on, and every other
            // value is ignored.
            if (commandKey == 3) // Refresh
            {
                grdBLSub.Rebind();
            }
        }
        #endregion

        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                // The argument format is notification;type;message. For example,
                // notification;ok;Saved gives type ok and message Saved and shows the ok icon,
                // while any other type shows the delete icon.
                string[] commandStrings = e.Argument.Trim().Split(new char[] { ';' });
                string msg = commandStrings[2].ToString();
                string responseType = commandStrings[1].ToString();
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    if (responseType.ToLower() == "ok")
                        notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(msg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
                // The grid is rebound even when the message is blank, so every notification
                // request reloads the list.
                grdBLSub.Rebind();
            }
        }
        #endregion
    }
}
