/*
 * Manages the attempts of one outbound route, and that route is chosen by the id query string
 * value. NeedDataSource loads the route's attempts into the grid. The Remove button deletes every
 * selected row, and any row command swaps two attempts through SwapOBRouteAttempt. After each
 * change the grid is rebound, which reloads it from the store. Numeric server types are shown as
 * localized text, each row's edit image opens a client window, and Ajax notification requests show
 * a message and reload the list.
 */
using System;
using System.Collections.Generic;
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

namespace SelreLio.Admin.GlobalSetting
{
    public partial class OBRRAttempt : AdminManagementBase
    {
        #region Method_Event
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    // The page size comes from the user's setting and is applied only on first
                    // load.
                    grdOBRRAttempt.PageSize = authUser.DefaultPageSize;
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                // Exceptions other than FXCException propagate out of the page.
                throw (ex);
            }
        }

        private void Delete()
        {
            try
            {
                IAdminManager adminManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                List<int> xAttemptList = new List<int>();
                // Ids are read from the visible xAttemptID cell of each selected row. If nothing
                // is selected, an empty list is still passed to the delete call.
                foreach (var item in grdOBRRAttempt.SelectedItems)
                {
                    GridDataItem dataItem = (GridDataItem)item;
                    xAttemptList.Add(Convert.ToInt32(dataItem["xAttemptID"].Text.Trim()));
                }

                adminManager.DeleteOBRouteAttemptList(xAttemptList);
                // The success text is the page resource ResultRemoved, or an empty string when
                // that resource is missing.
                notification.SetNotification(this.GetLocalResourceObject("ResultRemoved") == null ? "" :
                    this.GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok,
                        FXCNotification.Position.TopRight, -5, 5);
                // Rebinding reloads the grid from the store, so the deleted rows no longer appear.
                grdOBRRAttempt.Rebind();
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                            FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region Control_Event
        protected void grdOBRRAttempt_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            // The id query value must be present and numeric. It is parsed before the try block,
            // so a missing or malformed id is not turned into a notification by this handler.
            int routeId = Convert.ToInt32(Request.QueryString["id"].Trim());
            try
            {
                IGridRetrieval gridRetrieval = ProviderBP.CreateGridRetrieval(authUser.UserID);
                grdOBRRAttempt.DataSource = gridRetrieval.GetOBRouteAttemptDt(routeId);
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
                // On failure the grid is bound to an empty table, so it renders with no rows
                // beside the error notification.
                grdOBRRAttempt.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                            FXCNotification.Position.TopRight, -5, 5);
                grdOBRRAttempt.DataSource = new DataTable();
            }
        }

        #region Grid

        protected void grdOBRRAttempt_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                System.Web.UI.WebControls.Image editImgBtn = dataItem["edit"].Controls[0] as System.Web.UI.WebControls.Image;
                // The row's edit image calls the client showWin function with that row's
                // xAttemptID cell text.
                editImgBtn.Attributes.Add("onclick", "showWin('" + dataItem["xAttemptID"].Text + "')");
                editImgBtn.Style.Add("cursor", "pointer");

                //Type
                dataItem["xServerType"].Text = Localize.ServerType(Convert.ToInt32(dataItem["xServerType"].Text));
                // The cell must hold integer text when it is bound, and the localized name then
                // replaces it. The tooltip is set after that replacement, so it shows the
                // localized name and not the number.
                dataItem["xServerType"].ToolTip = dataItem["xServerType"].Text;
            }
        }
        #endregion

        #region RadControl


        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int commandKey = Convert.ToInt32(e.Item.Value);
            switch (commandKey)
            {
                // New has no server-side action here. Value 3 reloads the grid and value 8 deletes
                // the selected rows.
                case 0: // New
                    break;
                case 3: // Refresh
                    grdOBRRAttempt.Rebind();
                    break;
                case 8: //Remove
                    Delete();
                    break;
            }
        }
        #endregion

        protected void grdOBRRAttempt_ItemCommand(object source, GridCommandEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                IAdminManager adminManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                GridDataItem dataItem = (GridDataItem)e.Item;

                // This row's id is read from the grid's data keys, so xAttemptID has to be a
                // declared data key. The other id comes from the command argument: row 12 with
                // argument 15 swaps attempts 12 and 15.
                int attemptId1 = Convert.ToInt32(dataItem.GetDataKeyValue("xAttemptID").ToString());
                int attemptId2 = Convert.ToInt32(e.CommandArgument.ToString());

                // Every command raised from a data item is treated as a swap, whatever its command
                // name.
                adminManager.SwapOBRouteAttempt(attemptId1, attemptId2);
                grdOBRRAttempt.Rebind();
            }
        }

        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                // The argument format is notification;type;message. Type ok shows the ok icon and
                // any other type shows the delete icon, and nothing is shown when the message is
                // blank.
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
                // The grid is reloaded after every notification request, whether or not a message
                // was shown.
                grdOBRRAttempt.Rebind();
            }
        }
        #endregion
    }
}
