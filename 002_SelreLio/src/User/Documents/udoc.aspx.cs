/*
 * Code-behind for a page that lists documents in a grid and lets the user delete selected
 * documents or move them to another folder. The grid shows one folder, chosen by the id query
 * value, or the shared documents when id is 0. Page_Load reads cat, trims the toolbar for id 0 or
 * cat 3, and fills the move dropdown with the user's folders; grdDoc_NeedDataSource then pulls
 * each page from IGridRetrieval. The sort column and direction are kept in ViewState so they
 * survive postbacks and reach every retrieval call. Toolbar clicks go to Move, Delete or a plain
 * rebind, and both changes end with a rebind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using SelreLio.Common;
using SelreLio.Common.UserControl;

using FXC3;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity;

using Telerik.Web.UI;

namespace SelreLio.User.Documents
{
    public partial class udoc : SessionManagementBase
    {
        /// <summary>
        /// Parsed from the cat query value on every request, postbacks included, because
        /// NeedDataSource also reads it; stays 0 when the value is absent.
        /// </summary>
        int cat = 0;

        #region Properties

        /// <summary>
        /// OrderByField
        /// </summary>
        private string OrderByField
        {
            get
            {
                object o = this.ViewState["orderByField"];
                // An empty string means no sort field has been chosen yet; it is passed to the
                // retrieval calls unchanged.
                return (o == null) ? string.Empty : (string)o;
            }
            set
            {
                this.ViewState["orderByField"] = value;
            }
        }


        /// <summary>
        /// OrderBySort
        /// </summary>
        private OrderBy OrderBySort
        {
            get
            {
                object o = this.ViewState["OrderBySort"];
                // Defaults to OrderBy.None until a sort command stores a direction under this key.
                return (o == null) ? OrderBy.None : (OrderBy)o;
            }
            set
            {
                this.ViewState["OrderBySort"] = value;
            }
        }

        #endregion

        #region Page Control Event Handler


        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Convert.ToInt32 throws on a non-numeric cat, and the general catch rethrows it.
                if (Request.QueryString["cat"] != null) cat = Convert.ToInt32(Request.QueryString["cat"].Trim());

                if (!Page.IsPostBack)
                {
                    // For the shared listing (id 0) or cat 3, the new, delete and move tools and
                    // their separators are hidden, so no document change can be started from the
                    // toolbar.
                    if (Request.QueryString["id"] == "0" || cat == 3)
                    {
                        tlbbtnNew.Visible = false;
                        tlbbtnNewSep.Visible = false;
                        tlbbtnDelete.Visible = false;
                        tlbbtnDeleteSep.Visible = false;
                        tlbddlMove.Visible = false;
                        tlbddlMoveSep.Visible = false;
                    }
                    else
                    {
                        //fill move to ddl
                        IDictionary ds = DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.DocFolderListForUser);
                        // Each folder becomes a dropdown button. Its Value is the folder key, and
                        // CommandName 7 makes tlbMenu_ButtonClick send it to Move instead of the
                        // action switch.
                        foreach (DictionaryEntry i in ds)
                        {
                            tlbddlMove.Buttons.Add(
                                new RadToolBarButton()
                                {
                                    Text = i.Value.ToString(),
                                    Value = i.Key.ToString(),
                                    CommandName = "7",
                                });
                        }
                    }

                    //update doc folder name to button
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["folder"]))
                    {
                        // The folder name comes from the query string and is HTML-encoded before
                        // it is shown in the toolbar label.
                        System.Web.UI.WebControls.Label lbl = tlbbtnFolderName.FindControl("lblDocs") as System.Web.UI.WebControls.Label;
                        lbl.Text = Server.HtmlEncode(Request.QueryString["folder"].Trim());
                    }

                    // The page size comes from the user's default and is set on first load only.
                    grdDoc.PageSize = authUser.DefaultPageSize;

                    if (Request.QueryString["cat"] != null)
                    {
                        if (Request.QueryString["cat"].Trim().Equals("3"))
                        {
                            tlbbtnNew.Visible = false;
                            tlbbtnNewSep.Visible = false;
                            tlbbtnDelete.Visible = false;
                            tlbbtnDeleteSep.Visible = false;
                            tlbddlMove.Visible = false;
                            tlbddlMoveSep.Visible = false;
                        }
                    }
                }
            }
            catch (FXCException fxcEx)
            {
                // Application exceptions are shown through the notification control; any other
                // exception is rethrown to the page.
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// GetSelected
        /// </summary>
        /// <returns></returns>
        List<long> GetSelected()
        {
            List<long> checkedIDs = new List<long>();
            // Reads the ID from the xDocumentID cell text of each selected row; with no selection
            // the list is empty and is still passed on.
            foreach (GridDataItem item in grdDoc.SelectedItems)
            {
                checkedIDs.Add(Convert.ToInt64(item["xDocumentID"].Text.Trim()));
            }

            return checkedIDs;
        }


        /// <summary>
        /// Delete
        /// </summary>
        void Delete()
        {
            try
            {
                IUserManager objUserManager = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                // Deletion acts on the rows that were selected when the postback was made.
                objUserManager.DeleteDocList(GetSelected());

                // Falls back to built-in English text when the page has no ResultRemoved resource.
                notification.SetNotification(this.GetLocalResourceObject("ResultRemoved") == null ? "Document(s) is deleted." : this.GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                // Rebind runs NeedDataSource again so removed rows leave the grid; if the current
                // page is now past the end, that handler returns to page 1.
                grdDoc.Rebind();
            }
            catch (FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                // Unlike Page_Load, unexpected errors here are shown to the user instead of being
                // rethrown.
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }


        /// <summary>
        /// Move
        /// </summary>
        void Move(int folderID, string folderTxt)
        {
            try
            {
                IUserManager objUserManager = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                objUserManager.MoveDocList(GetSelected(), folderID);

                // The resource text needs a {0} placeholder, which is filled with the target
                // folder's display text.
                string resultMoved = this.GetLocalResourceObject("ResultMoved") == null ? "Document(s) moved to {0}" : this.GetLocalResourceObject("ResultMoved").ToString();
                notification.SetNotification(string.Format(resultMoved, folderTxt), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                grdDoc.Rebind();
            }
            catch (FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        #endregion

        #region Grid Event Handler

        /// <summary>
        /// grdDoc_ItemDataBound
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void grdDoc_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;

                System.Web.UI.WebControls.Image edit = item["edit"].Controls[0] as System.Web.UI.WebControls.Image;
                // The client-side ShowWin call receives the row's document ID; the image is the
                // first control in the edit cell.
                edit.Attributes.Add("onclick", "ShowWin('" + item["xDocumentID"].Text + "')");
                edit.Style.Add("cursor", "pointer");
                // At bind time the cell holds the numeric type ID. It is replaced with its
                // localized name, which also becomes the tooltip.
                item["xDocTypeID"].Text = Localize.DocType(Convert.ToInt32(item["xDocTypeID"].Text));
                item["xDocTypeID"].ToolTip = item["xDocTypeID"].Text;
            }
        }


        /// <summary>
        /// grdDoc_SortCommand
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void grdDoc_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            // The grid's own sorting is canceled. The field and direction go to ViewState, the
            // retrieval calls sort on the server, and the single sort expression added below keeps
            // the grid's sort state in line.
            e.Canceled = true;
            this.OrderByField = e.SortExpression;
            // Ascending and descending map across; the unsorted step of the grid's sort cycle
            // becomes OrderBy.None.
            this.OrderBySort = (e.NewSortOrder == GridSortOrder.Ascending) ? OrderBy.Ascending : (e.NewSortOrder == GridSortOrder.Descending) ? OrderBy.Decending : OrderBy.None;
            GridSortExpression gridSortExpr = new GridSortExpression();
            gridSortExpr.SortOrder = e.NewSortOrder;
            gridSortExpr.FieldName = e.SortExpression;
            grdDoc.MasterTableView.SortExpressions.Clear();
            grdDoc.MasterTableView.SortExpressions.AddSortExpression(gridSortExpr);
            grdDoc.Rebind();
        }


        /// <summary>
        /// grdDoc_NeedDataSource
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        protected void grdDoc_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval objGridRetrieval = ProviderBP.CreateGridRetrieval(authUser.UserID);

                // The grid's page index starts at zero, while the retrieval calls take page
                // numbers starting at one.
                int pageIndex = grdDoc.CurrentPageIndex + 1;

                DataTable dt = new DataTable();

                // id is required here; int.Parse throws on a missing or non-numeric value, and the
                // general catch rethrows it.
                int intDocFolderID = int.Parse(Request.QueryString["id"]);
                // For the shared listing or cat 3, the select and edit columns are hidden and the
                // owner column is shown; this runs on each data request.
                if (intDocFolderID == 0 || cat == 3)
                {
                    GridColumn select = grdDoc.Columns.FindByUniqueName("select");
                    GridColumn edit = grdDoc.Columns.FindByUniqueName("edit");
                    select.Visible = false;
                    edit.Visible = false;

                    //show owner column
                    grdDoc.Columns.FindByUniqueName("xOwnBy").Visible = true;
                }

                RadTextBox txtSearch = (RadTextBox) tlbbtnSearch.FindControl("txtSearch");
                // Folder 0 reads shared documents with no folder filter, and any other ID reads
                // that folder; both take the trimmed search box text.
                if (intDocFolderID == 0)
                    dt = objGridRetrieval.GetSharedDocumentDt(pageIndex, grdDoc.PageSize, this.OrderByField, this.OrderBySort, txtSearch.Text.Trim());
                else
                    dt = objGridRetrieval.GetDocumentDt(pageIndex, grdDoc.PageSize, this.OrderByField, this.OrderBySort, intDocFolderID, txtSearch.Text.Trim());

                grdDoc.DataSource = dt;
                // VirtualItemCount gives the grid the full row count from the last retrieval, so
                // it can page while holding only one page of rows.
                grdDoc.VirtualItemCount = objGridRetrieval.ItemCount;
                // Example: 25 items with a page size of 10 give 3 pages, so a request for page 4
                // resets to page 1 and fetches again; this happens after a delete or a narrower
                // search. With 0 items the ceiling is 0, so even page 1 takes this branch.
                if (pageIndex > Math.Ceiling(Convert.ToDouble(objGridRetrieval.ItemCount) / Convert.ToDouble(grdDoc.PageSize)))
                {
                    grdDoc.CurrentPageIndex = 0;
                    pageIndex = 1;
                    if (intDocFolderID == 0)
                        dt = objGridRetrieval.GetSharedDocumentDt(pageIndex, grdDoc.PageSize, this.OrderByField, this.OrderBySort, txtSearch.Text.Trim());
                    else
                        dt = objGridRetrieval.GetDocumentDt(pageIndex, grdDoc.PageSize, this.OrderByField, this.OrderBySort, intDocFolderID, txtSearch.Text.Trim());
                    grdDoc.DataSource = dt;
                    grdDoc.VirtualItemCount = objGridRetrieval.ItemCount;
                }
            }
            catch (FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Controls Event Handler

        /// <summary>
        /// txtSearch_TextChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // Rebinding makes NeedDataSource read the search box text again.
            grdDoc.Rebind();
        }


        /// <summary>
        /// tlbMenu_ButtonClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            if ((e.Item as RadToolBarButton).CommandName.Trim().Equals("7"))
            {
                // Folder buttons added in Page_Load carry the folder ID as Value, and their Text
                // becomes the folder name in the notification.
                Move(Convert.ToInt32(e.Item.Value.Trim()), e.Item.Text);
            }
            else
            {
                // Other buttons hold a DocAction value; any value besides Delete and Refresh does
                // nothing here.
                int action = Convert.ToInt32(e.Item.Value);
                switch (action)
                {
                    case (int)DocAction.Delete:
                        Delete();
                        break;
                    case (int)DocAction.Refresh:
                        grdDoc.Rebind();
                        break;
                }
            }
        }
        #endregion
    }
}
