/*
 * Lists the tracking configurations of one domain in a Telerik grid and lets an administrator
 * refresh or delete them. The domain comes from a tree view placed inside the first item of the
 * domain combo box, and each rebind reads that tree's selected node to fetch the matching rows. A
 * row's edit icon opens a client window through showWin. The window reports back through an AJAX
 * request, which is turned into a notification before the grid is rebound.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using FXC3;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;
using FXC3.Entity;
using Telerik.Web.UI;
using Telerik.Web.UI.Calendar;
using System.Data;
using System.Web;

namespace SelreLio.Admin.DmnSetting
{
    public partial class Admin_DmnSetting_TrackCfgs : AdminManagementBase
    {
        #region "Internal Variable"
        /// <summary>
        /// Looked up again in Page_Load on every request, because the tree sits inside the combo
        /// box item and is not a page field; every handler below needs it to be set first.
        /// </summary>
        RadTreeView tvDomain;
        #endregion
        #region "EventHandling"

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                if (!Page.IsPostBack)
                {
                    // The domain list XML is loaded only on the first request, so a domain picked
                    // later is not reset on postbacks.
                    IXmlRetrieval xml = new XmlRetrieval(authUser.DomainID);
                    tvDomain.LoadXml(xml.GetDomainList());

                    // Selects the user's own domain when it is in the list; if it is absent no
                    // node is selected, and NeedDataSource then fails and binds an empty table.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                    {
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    }

                    grdTrackCfgs.PageSize = authUser.DefaultPageSize;
                }
            }
            catch (FXCException fee) { HandleException(fee, notification); }
            catch (Exception ex) { throw ex; }
        }

        #endregion

        #region "Private Function"
        /// <summary>
        /// Gathers the xTrackCfgID of each selected row and deletes them all in one admin manager
        /// call, then rebinds so the removed rows disappear; with nothing selected an empty list is
        /// sent. Errors other than FXCException become a notification instead of propagating.
        /// </summary>
        private void Delete()
        {
            try
            {
                IAdminManager adm = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                List<long> IDs = new List<long>();

                foreach (GridDataItem row in grdTrackCfgs.SelectedItems)
                {
                    IDs.Add(Convert.ToInt32((row as GridEditableItem)["xTrackCfgID"].Text.Trim()));
                }

                adm.DeleteTrackConfigList(IDs);
                // Uses the localized ResultRemoved text when the resource exists, otherwise the
                // English fallback.
                notification.SetNotification(GetLocalResourceObject("ResultRemoved") == null ? "Track config(s) is deleted." : GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);

                grdTrackCfgs.Rebind();
            }
            catch (FXCException fee) { HandleException(fee, notification); }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Button value 3 refreshes and 8 deletes; any other numeric value has no server action
            // here.
            switch (Convert.ToInt32(e.Item.Value.Trim()))
            {
                case 3: //Refresh
                    grdTrackCfgs.Rebind();
                    break;
                case 8://Delete
                    Delete();
                    break;
            }
        }

        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            grdTrackCfgs.Rebind();
        }

        /// <summary>
        /// Parses the selected node's value as the domain ID; if parsing or retrieval throws, an
        /// empty DataTable is bound so the grid still renders next to the error.
        /// </summary>
        protected void grdTrackCfgs_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval gridRetrieval = ProviderBP.CreateGridRetrieval(authUser.UserID);
                grdTrackCfgs.DataSource = gridRetrieval.GetTrackConfigDt(Convert.ToInt64(tvDomain.SelectedNode.Value.Trim()));
            }
            catch (FXCException fee)
            {
                HandleException(fee, notification);
                grdTrackCfgs.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdTrackCfgs.DataSource = new DataTable();
            }
        }

        /// <summary>
        /// Runs the shared handler first, then for data rows wires the edit icon and swaps the
        /// numeric format code for a readable name.
        /// </summary>
        protected void grdTrackCfgs_ItemDataBound(object sender, GridItemEventArgs e)
        {
            grd_ItemDataBound(sender, e);
            
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                // The edit column's first control is cast to Image; clicking it calls showWin with
                // the row's xTrackCfgID.
                Image img = (item as GridEditableItem)["edit"].Controls[0] as Image;
                
                img.Attributes.Add("onclick", "showWin('" + (item as GridEditableItem)["xTrackCfgID"].Text + "')");
                img.Style.Add("cursor", "pointer");

                // Codes 1 to 8 map to localized names with English fallbacks, e.g. a cell holding
                // 4 shows Numeric unless strNum is defined; any other code leaves format empty,
                // blanking cell and tooltip.
                int i = Convert.ToInt32((item as GridEditableItem)["xDataFormat"].Text.Trim());
                string format = string.Empty;
                switch (i)
                {
                    case 1:
                        format = GetLocalResourceObject("strFreeFrm") == null ? "Freeform Text" : GetLocalResourceObject("strFreeFrm").ToString();
                        break;
                    case 2:
                        format = GetLocalResourceObject("strAlpha") == null ? "Alphabetic" : GetLocalResourceObject("strAlpha").ToString();
                        break;
                    case 3:
                        format = GetLocalResourceObject("strAlphaNum") == null ? "Alphanumeric" : GetLocalResourceObject("strAlphaNum").ToString();
                        break;
                    case 4:
                        format = GetLocalResourceObject("strNum") == null ? "Numeric" : GetLocalResourceObject("strNum").ToString();
                        break;
                    case 5:
                        format = GetLocalResourceObject("strIntNum") == null ? "Integer Number" : GetLocalResourceObject("strIntNum").ToString();
                        break;
                    case 6:
                        format = GetLocalResourceObject("strDecimal") == null ? "Decimal Number" : GetLocalResourceObject("strDecimal").ToString();
                        break;
                    case 7:
                        format = GetLocalResourceObject("strCustomMask") == null ? "Custom Mask" : GetLocalResourceObject("strCustomMask").ToString();
                        break;
                    case 8:
                        format = GetLocalResourceObject("strRegex") == null ? "Regular Expression" : GetLocalResourceObject("strRegex").ToString();
                        break;
                }

                (item as GridEditableItem)["xDataFormat"].Text = format;
                (item as GridEditableItem)["xDataFormat"].ToolTip = format;
            }
        }

        /// <summary>
        /// Handles arguments shaped notification;result;message, matched case-insensitively:
        /// notification;ok;Saved shows Saved with the ok icon, any other result the delete icon. At
        /// least three parts are needed, a blank message shows nothing, and the grid is rebound
        /// either way.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification") == true)
            {
                string[] param = e.Argument.Trim().Split(';');
      
                string msg = param[2].ToString();
                string res = param[1].ToString();

                if (!string.IsNullOrWhiteSpace(msg))
                {
                    if (res.ToLower() == "ok")
                        notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(msg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                //refresh grd
                grdTrackCfgs.Rebind();
            }
        }
    }
}
