/*
 * Lists action log entries in a paged, sortable grid, filtered by date range, action group, action
 * title, primary and secondary user, and error flag, and deletes selected entries or all of them.
 * Paging and sorting are done on the server: grdAudit_NeedDataSource asks for one page at a time
 * with the filter values read straight from the controls, and the sort column and direction live
 * in view state. Every action that changes the data or filters, such as the toolbar, the filter
 * button and AJAX notification requests, ends with `grdAudit.Rebind()`, which raises
 * NeedDataSource again. The title list depends on the selected group and is refilled whenever the
 * group changes.
 */
#region Using
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using FXC3.BP;
using FXC3.Entity.Log;
 using FXC3.BP.IF.Dir;
 using FXC3.BP.IF.Retr;
using FXC3.BL.Data;

using Telerik.Web.UI;
#endregion

namespace SelreLio.Admin.Utilities
{
    public class Admin_Utilities_Audit : AdminManagementBase
    {
        #region Controls
        protected System.Web.UI.HtmlControls.HtmlForm frmAudit;
        protected RadScriptBlock sb;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnRefresh;
        protected RadToolBarButton tlbbtnRemove;
        protected RadToolBarButton tlbbtnRemoveAll;
        protected System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected System.Web.UI.WebControls.Label lblStart;
        protected RadDateTimePicker dtpStart;
        protected System.Web.UI.WebControls.Label lblEndDate;
        protected RadDateTimePicker dtpEnd;
        protected System.Web.UI.WebControls.Label lblActGrp;
        protected RadComboBox ddlActGrp;
        protected System.Web.UI.WebControls.Label lblActTitle;
        protected RadComboBox ddlActTitle;
        protected System.Web.UI.WebControls.Label lblPrimaryUsr;
        protected RadTextBox txtPrimaryUsr;
        protected System.Web.UI.WebControls.Label lblSecondaryUsr;
        protected RadTextBox txtSecondaryUsr;
        protected System.Web.UI.WebControls.Label lblIsError;
        protected RadComboBox ddlIsError;
        protected System.Web.UI.WebControls.Button btnFilter;
        protected SelreLio.Common.UserControl.FXGrid grdAudit;
        protected RadWindow winAudit;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;
        #endregion

        #region Properties
        /// <summary>
        /// The sort column name is kept in view state so it survives postbacks. It is empty until
        /// the user sorts.
        /// </summary>
        private string OrderByField
        {
            get { return (ViewState["orderByField"] == null) ? string.Empty : (string)ViewState["orderByField"]; }
            set { ViewState["orderByField"] = value; }
        }

        /// <summary>
        /// The sort direction is also kept in view state. It reads as UnSorted until the first
        /// sort.
        /// </summary>
        private OrderBy OrderBySort
        {
            get { return (ViewState["OrderBySort"] == null) ? FXC3.BP.OrderBy.UnSorted : (OrderBy)ViewState["OrderBySort"]; }
            set { ViewState["OrderBySort"] = value; }
        }
        #endregion

        #region Init and Load section
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    // Fills the group list from the action group data source, translated by
                    // Localize. `Page.DataBind()` binds every control on the page, not only the
                    // combo box.
                    System.Collections.IDictionary datasources = DataRetrieval.GetGeneralDataSources(authUser.UserID, RetrieveTypes.GetActionGroups, null);
                    ddlActGrp.DataSource = Localize.ActionGrpList(datasources);
                    this.Page.DataBind();

                    // Add "-All-" as first entity here
                    string allItem = (GetLocalResourceObject("strItmAll") == null) ? @"-All-" : GetLocalResourceObject("strItmAll").ToString();
                    // The "-All-" entry has the value "*". NeedDataSource and
                    // ddlActGrp_SelectedIndexChanged both read "*" as no filter.
                    ddlActGrp.Items.Insert(0, new RadComboBoxItem(allItem, "*"));
                    // Called directly, with null event args, so the title list is filled to match
                    // the group selection on first load. The handler does not use its arguments.
                    ddlActGrp_SelectedIndexChanged(ddlActGrp, null);

                    grdAudit.PageSize = authUser.DefaultPageSize;
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The grid's CurrentPageIndex is zero-based, while GetActionLogDt takes a one-based page
        /// number. Dates go out as the invariant "G" pattern (month/day/year then 24-hour time), or
        /// as an empty string when a picker is empty. The error filter value must parse as an int.
        /// </summary>
        protected void grdAudit_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval objRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);
                int pageNumber = grdAudit.CurrentPageIndex + 1;
                DataTable result = objRetr.GetActionLogDt(pageNumber, grdAudit.PageSize, OrderByField, OrderBySort,
                    dtpStart.IsEmpty ? string.Empty : Convert.ToDateTime(dtpStart.SelectedDate).ToString(@"G", CultureInfo.InvariantCulture),
                    dtpEnd.IsEmpty ? string.Empty : Convert.ToDateTime(dtpEnd.SelectedDate).ToString(@"G", CultureInfo.InvariantCulture),
                    ddlActGrp.SelectedValue.Trim(), ddlActTitle.SelectedValue.Trim(), txtPrimaryUsr.Text, txtSecondaryUsr.Text, int.Parse(ddlIsError.SelectedValue));

                // Auto adjust to the previous page ONLY IF the current page is not in the 1st page
                if (result.Rows.Count == 0 && pageNumber > 1)
                {
                    pageNumber = pageNumber - 1;
                    grdAudit.CurrentPageIndex = pageNumber - 1;
                    result = objRetr.GetActionLogDt(pageNumber, grdAudit.PageSize, OrderByField, OrderBySort,
                        dtpStart.IsEmpty ? string.Empty : Convert.ToDateTime(dtpStart.SelectedDate).ToString(@"G", CultureInfo.InvariantCulture),
                        dtpEnd.IsEmpty ? string.Empty : Convert.ToDateTime(dtpEnd.SelectedDate).ToString(@"G", CultureInfo.InvariantCulture),
                        ddlActGrp.SelectedValue.Trim(), ddlActTitle.SelectedValue.Trim(), txtPrimaryUsr.Text, txtSecondaryUsr.Text, int.Parse(ddlIsError.SelectedValue));
                }

                grdAudit.DataSource = result;
                // VirtualItemCount gives the grid the total number of matching rows, read from the
                // retrieval object after the query, so it can draw the pager while holding only
                // one page.
                grdAudit.VirtualItemCount = objRetr.ItemCount;

                // If the page number is still past the last page, the grid resets to page 1 and
                // fetches again. With 25 items and a page size of 10 there are 3 pages, so page 4
                // resets. With 0 items the limit is 0, so even page 1 triggers one more fetch of
                // page 1.
                if ((pageNumber) > Math.Ceiling(Convert.ToDouble(objRetr.ItemCount) / Convert.ToDouble(grdAudit.PageSize)))
                {
                    grdAudit.CurrentPageIndex = 0;
                    pageNumber = 1;
                    result = objRetr.GetActionLogDt(pageNumber, grdAudit.PageSize, OrderByField, OrderBySort,
                        dtpStart.IsEmpty ? string.Empty : Convert.ToDateTime(dtpStart.SelectedDate).ToString(@"G", CultureInfo.InvariantCulture),
                        dtpEnd.IsEmpty ? string.Empty : Convert.ToDateTime(dtpEnd.SelectedDate).ToString(@"G", CultureInfo.InvariantCulture),
                        ddlActGrp.SelectedValue.Trim(), ddlActTitle.SelectedValue.Trim(), txtPrimaryUsr.Text, txtSecondaryUsr.Text, int.Parse(ddlIsError.SelectedValue));
                    grdAudit.DataSource = result;
                    grdAudit.VirtualItemCount = objRetr.ItemCount;
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
                // An empty table is bound so the grid still renders, with no rows, after an error.
                grdAudit.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdAudit.DataSource = new DataTable();
            }
        }

        protected void grdAudit_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            // No need to do binding after the sorting, because the NeedDataSource event will fire instead
            e.Canceled = true;

            // Update values in ViewState
            OrderByField = e.SortExpression;
            // Telerik's None sort order, the third click on a column, maps to UnSorted.
            OrderBySort = (e.NewSortOrder == GridSortOrder.Ascending) ? FXC3.BP.OrderBy.Ascending :
                            ((e.NewSortOrder == GridSortOrder.Descending) ? FXC3.BP.OrderBy.Descending : FXC3.BP.OrderBy.UnSorted);

            // Set new sorting expression for datagrid
            GridSortExpression newSortExpr = new GridSortExpression() { SortOrder = e.NewSortOrder, FieldName = e.SortExpression };

            // Clearing first keeps only one sort column on the grid, matching the single field
            // stored in view state.
            grdAudit.MasterTableView.SortExpressions.Clear();
            grdAudit.MasterTableView.SortExpressions.AddSortExpression(newSortExpr);

            // Rebind after the sorting is done manually
            grdAudit.Rebind();
        }

        protected void grdAudit_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // The shared row handling from the base page runs first, then the audit-specific
            // changes.
            grd_ItemDataBound(sender, e);

            if (e.Item is GridDataItem)
            {
                GridDataItem dataBoundItem = (GridDataItem)e.Item;
                // The "view" cell's first control must be an Image. Clicking it calls the client
                // `showWin` with that row's log ID.
                System.Web.UI.WebControls.TableCell cell = (System.Web.UI.WebControls.TableCell)dataBoundItem["view"];
                System.Web.UI.WebControls.Image imgView = cell.Controls[0] as System.Web.UI.WebControls.Image;
                imgView.Attributes.Add(@"onclick", string.Format(@"showWin('{0}')", dataBoundItem["xLogID"].Text));
                imgView.Style.Add(@"cursor", @"pointer");

                // Translate the action group text and tooltip
                dataBoundItem["xActionGrp"].Text = Localize.ActionGrp(dataBoundItem["xActionGrp"].Text);
                dataBoundItem["xActionGrp"].ToolTip = dataBoundItem["xActionGrp"].Text;

                // Translate the action title text and tooltip
                dataBoundItem["xActionTitle"].Text = Localize.ActionTitles(dataBoundItem["xActionTitle"].Text);
                dataBoundItem["xActionTitle"].ToolTip = dataBoundItem["xActionTitle"].Text;
            }
        }

        protected void ddlActGrp_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // With "*" selected, every action title is loaded with a null parameter. Otherwise
            // only the titles of the selected group are loaded, with the group value as the
            // parameter.
            System.Collections.IDictionary datasources = DataRetrieval.GetGeneralDataSources(authUser.UserID, (ddlActGrp.SelectedValue.Trim().Equals("*") ? RetrieveTypes.GetActionTitles : RetrieveTypes.GetActionTitleForGroup),
                (ddlActGrp.SelectedValue.Trim().Equals("*") ? null : ddlActGrp.SelectedValue.Trim()));
            ddlActTitle.DataSource = Localize.ActionTitlesList(datasources);
            ddlActTitle.DataBind();

            // Add "-All-" as first entity here
            string strItmAll = (GetLocalResourceObject("strItmAll") == null) ? @"-All-" : GetLocalResourceObject("strItmAll").ToString();
            // A new "-All-" entry with the value "*" is added each time, because DataBind replaces
            // the items.
            ddlActTitle.Items.Insert(0, new RadComboBoxItem(strItmAll, "*"));
        }
        #endregion

        #region Events section
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // The button Value is trimmed before it is turned into an ActionMenu integer.
            int val = Convert.ToInt32(((ControlItem)e.Item).Value.Trim());

            switch (val)
            {
                case (int)ActionMenu.Remove:
                    Delete(false);
                    break;
                case (int)ActionMenu.RemoveAll:
                    Delete(true);
                    break;
                default:
                    break;
            }

            // Runs for every button, so any value other than Remove and RemoveAll just reloads the
            // grid with the current filters.
            grdAudit.Rebind();
        }
        
        protected void btnFilter_Click(object sender, EventArgs e)
        {
            // The filter controls are read inside NeedDataSource, so a rebind is all that applying
            // the filters takes.
            grdAudit.Rebind();
        }
        
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Expects an argument shaped like "notification;ok;Saved". After splitting on ';',
            // index 1 is the type and index 2 the message. A message that itself contains ';' is
            // cut at its first ';', and fewer than three parts makes the indexing throw.
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                string[] arr = e.Argument.Trim().Split(new char[] { ';' });
                string message = arr[2].ToString();
                string type = arr[1].ToString();

                if (!string.IsNullOrWhiteSpace(message))
                {
                    // Any type other than "ok", case-insensitive, shows the error icon.
                    if (type.ToLower() == @"ok")
                        notification.SetNotification(message, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                // The grid reloads even when the message is blank.
                grdAudit.Rebind();
            }
        }
        #endregion

        #region Methods section
        /// <summary>
        /// Method to delete a select log(s) or all log.
        /// </summary>
        /// <param name="all">Boolean flag denoting all log deletion</param>
        private void Delete(bool all)
        {
            try
            {
                IAdminManager objAdmin = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                string result = string.Empty;

                // `all` removes every action log whatever the filters are. Otherwise only the rows
                // checked in the grid are removed.
                if (all)
                {
                    objAdmin.DeleteAllActionLog();
                    result = (GetLocalResourceObject("ResultRemovedAll") == null) ? @"All action logs deleted successfully." : GetLocalResourceObject("ResultRemovedAll").ToString();
                }
                else
                {
                    // With no rows selected, an empty list is passed, and the success message
                    // still shows.
                    objAdmin.DeleteActionLogList(GetSelectedLogList());
                    result = (GetLocalResourceObject("ResultRemoved") == null) ? @"Selected action log(s) deleted successfully." : GetLocalResourceObject("ResultRemoved").ToString();
                }

                notification.SetNotification(result, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Method to grab selected list of Log ID
        /// </summary>
        /// <returns>
        /// Generic list of long indicating Log ID(s)
        /// </returns>
        private List<long> GetSelectedLogList()
        {
            List<long> result = new List<long>();

            // SelectedItems covers only rows selected on the page currently bound, because the
            // grid holds one page at a time.
            foreach (GridDataItem dataBoundItem in grdAudit.SelectedItems)
            {
                result.Add(Convert.ToInt64(dataBoundItem["xLogID"].Text.Trim()));   // Column with "xLogID" as it is UniqueName
            }

            return result;
        }
        #endregion
    }
}
