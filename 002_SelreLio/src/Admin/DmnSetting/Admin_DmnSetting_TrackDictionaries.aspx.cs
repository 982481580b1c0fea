/*
 * Lists the tracking dictionaries of the domain chosen in a tree view inside the domain combo box,
 * and lets an administrator refresh, delete or open them for editing. The first request fills the
 * tree and preselects the user's domain. Each rebind reads the selected node as the domain ID.
 * Client windows report back through an AJAX notification that triggers another rebind.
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
    public partial class Admin_DmnSetting_TrackDictionaries : AdminManagementBase
    {
        #region "Internal Vriable"
        /// <summary>
        /// Found again in Page_Load on every request because it sits inside the first combo box
        /// item rather than being a page field.
        /// </summary>
        RadTreeView tvDomain;
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                if (!Page.IsPostBack)
                {
                    IXmlRetrieval xml = new XmlRetrieval(authUser.DomainID);
                    tvDomain.LoadXml(xml.GetDomainList());

                    // If the user's domain is not in the list, nothing is selected and the data
                    // source step falls back to an empty table.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                    {
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    }

                    grdTrackDict.PageSize = authUser.DefaultPageSize;
                }
            }
            catch (FXCException fee) { HandleException(fee, notification); }
            catch (Exception ex) { throw ex; }
        }

        #region "Private Function"
        /// <summary>
        /// Collects the xDictID of each selected row and removes them all in one admin manager
        /// call, then rebinds; an empty selection sends an empty list. Errors other than
        /// FXCException become a notification rather than propagating.
        /// </summary>
        private void Delete()
        {
            try
            {
                IAdminManager adm = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                List<int> IDs = new List<int>();

                foreach (GridDataItem row in grdTrackDict.SelectedItems)
                {
                    IDs.Add(Convert.ToInt32((row as GridEditableItem)["xDictID"].Text.Trim()));
                }

                adm.DeleteTrackDictionaryList(IDs);
                notification.SetNotification(GetLocalResourceObject("ResultRemoved") == null ? "Dictionary is removed." : GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                grdTrackDict.Rebind();
            }
            catch (FXCException fee) { HandleException(fee, notification); }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region "EventHandling"

        /// <summary>
        /// Rebinding makes NeedDataSource fetch the newly chosen domain's dictionaries.
        /// </summary>
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            grdTrackDict.Rebind();
        }

        /// <summary>
        /// Parses the selected node's value as the Int64 domain ID; if that or retrieval throws, an
        /// empty DataTable is bound so the grid still renders beside the error message.
        /// </summary>
        protected void grdTrackDict_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval grdRetrieval = ProviderBP.CreateGridRetrieval(authUser.UserID);
                grdTrackDict.DataSource = grdRetrieval.GetTrackDictionaryDt(Convert.ToInt64(tvDomain.SelectedNode.Value.Trim()));
            }
            catch (FXCException fee)
            {
                HandleException(fee, notification);
                grdTrackDict.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdTrackDict.DataSource = new DataTable();
            }
        }

        protected void grdTrackDict_ItemDataBound(object sender, GridItemEventArgs e)
        {
            grd_ItemDataBound(sender, e);

            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                // The edit column's first control is cast to Image; its click opens showWin with
                // the row's dictionary ID.
                Image img = (item as GridEditableItem)["edit"].Controls[0] as Image;
                
                img.Attributes.Add("onclick", string.Format("showWin('{0}')", (item as GridEditableItem)["xDictID"].Text));
                img.Style.Add("cursor", "pointer");
            }
        }

        #endregion

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Value 3 rebinds and 8 deletes; other numeric values have no server action.
            switch (Convert.ToInt32(e.Item.Value.Trim()))
            {
                case 3: //Refresh
                    grdTrackDict.Rebind();
                    break;
                case 8://Delete
                    Delete();
                    break;
            }
        }

        /// <summary>
        /// Accepts arguments shaped notification;result;message, e.g. notification;ok;Saved shows
        /// Saved with the ok icon, any other result the delete icon. At least three parts are
        /// needed, blank messages are skipped, and the grid is rebound either way.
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
                grdTrackDict.Rebind();
            }
        }
    }
}
