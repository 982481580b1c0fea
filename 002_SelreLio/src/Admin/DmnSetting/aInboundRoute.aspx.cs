/*
 * Lists the inbound routing rules of the signed-in user's domain in a grid, filtered by a search
 * box inside the toolbar. Toolbar buttons delete the selected rows (value 8) or refresh (value 3),
 * and each row's edit image opens a client-side window with that row's ID. The client window
 * reports back through an AJAX request of the form "notification;state;message", which shows the
 * message and rebinds the grid. Every rebind goes through grdIBRoute_NeedDataSource, which reloads
 * the list with the current search text.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.ServiceModel;
using SelreLio.Common;
using FXC3.BP.IF.Dir;
using FXC3.BP;
using Telerik.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using FXC3.Entity;
using FXC3.BP.IF.Retr;

namespace SelreLio.Admin.DmnSetting
{
    public partial class aInboundRoute : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!this.Page.IsPostBack)
                {
                    // The user's default page size is applied only on the first GET, not on
                    // postbacks.
                    this.grdIBRoute.PageSize = base.authUser.DefaultPageSize;
                }
            }
            catch (FXC3.FXCException fe)
            {
                base.HandleException(fe, this.notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void Delete()
        {
            try
            {
                IAdminManager adMgr = ProviderBP.CreateAdminManager(base.authUser.UserID, base.authUser.IpAddress);

                // The IDs are read from the xIBRouteID column text of each selected row. Text that
                // is not numeric makes Convert.ToInt32 throw FormatException, which the general
                // catch shows as a notification. With no rows selected, an empty list is passed.
                List<int> lIBRouteID = new List<int>();
                foreach (GridDataItem i in grdIBRoute.SelectedItems)
                {
                    lIBRouteID.Add(Convert.ToInt32(i["xIBRouteID"].Text.Trim()));
                }

                adMgr.DeleteIBRouteList(lIBRouteID);
                this.notification.SetNotification((GetLocalResourceObject("ResultRemoved") == null ? "Inbound routing rule is deleted." : GetLocalResourceObject("ResultRemoved").ToString()), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                // Rebinding after the delete reloads the grid without the removed rows. It is
                // skipped when the delete throws.
                this.grdIBRoute.Rebind();
            }
            catch (FXC3.FXCException fe)
            {
                base.HandleException(fe, this.notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void grdIBRoute_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                // The search box is inside the toolbar button whose value is "2", so it is found
                // through FindItemByValue and then FindControl.
                RadTextBox txt = (RadTextBox)((RadToolBarButton)this.tlbMenu.FindItemByValue("2")).FindControl("txtSearch");

                IGridRetrieval grdRetr = ProviderBP.CreateGridRetrieval(base.authUser.UserID);
                // The domain comes from the signed-in user, not from the query string. Search text
                // is trimmed, so a blank box gives an empty filter string.
                grdIBRoute.DataSource = grdRetr.GetIBRouteDtByDomain(this.authUser.DomainID, txt.Text.Trim());
            }
            catch (FXC3.FXCException fe)
            {
                base.HandleException(fe, this.notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void grdIBRoute_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Only data rows are changed; header, footer and pager items pass through untouched.
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                Image btnImg = (item["edit"].Controls[0] as Image);
                // The row's ID is put in quotes inside the onclick script, so the client showWin
                // receives it as a string.
                btnImg.Attributes.Add("onclick", "showWin('" + item["xIBRouteID"].Text + "')");
                btnImg.Style.Add("cursor", "pointer");

                // The numeric destination type in the cell is replaced by its localized name, for
                // example cell text "1" becomes Localize.DestinationType(1). The tooltip then
                // repeats that name.
                item["xDestTypeID"].Text = Localize.DestinationType(Convert.ToInt32(item["xDestTypeID"].Text));
                item["xDestTypeID"].ToolTip = item["xDestTypeID"].Text;
            }
        }

        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            this.grdIBRoute.Rebind();
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            RadToolBarButton btn = e.Item as RadToolBarButton;
            // Convert.ToInt32 turns a null value into 0, which falls to the default branch and
            // does nothing.
            Int32 value = Convert.ToInt32(btn.Value);

            switch (value)
            {
                case 8://Delete IB Route
                    this.Delete();
                    break;
                case 3://Refresh
                    this.grdIBRoute.Rebind();
                    break;
                default:
                    break;
            }
        }

        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            //Show notification
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                // The argument needs at least three parts: "notification;ok;Saved" gives state
                // "ok" and message "Saved". With fewer parts, indexing throws
                // IndexOutOfRangeException.
                string[] args = e.Argument.Trim().Split(';');
                string msg = args[2].ToString();
                string state = args[1].ToString();

                if (!String.IsNullOrWhiteSpace(msg))
                {
                    // Any state other than "ok" (ignoring case) shows the delete icon.
                    if (state.ToLower() == "ok")
                        this.notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        this.notification.SetNotification(msg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                // The grid is rebound even when the message is blank, so the client can trigger a
                // refresh alone.
                this.grdIBRoute.Rebind();
            }
        }
    }
}
