/*
 * Shows a user's documents in a paged, sortable and searchable grid, and lets the user delete
 * selected documents or move them to another data source from a toolbar. Page_Load reads the "cat"
 * query value into a field and prepares the toolbar. When "id" is "0" or cat is 3, it hides the
 * New, Delete and Move tools; otherwise it fills the Move drop-down with the user's write-only
 * data sources. grdDoc_NeedDataSource fetches one page at a time, using the sort field and
 * direction that grdDoc_SortCommand keeps in ViewState and the search box text. Toolbar clicks go
 * to Move or Delete, which both act on the grid's selected rows and then rebind the grid.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Dir;
using SelreLio.Common.UserControl;
using Telerik.Web.UI;
using log4net;

#endregion

namespace SelreLio.Outlook
{
    /// <summary>
    /// User Document Maintenance Page Web Control
    /// </summary>
    public partial class udoc : SessionManagementBase
    {
        #region Private Declarations
        /// <summary>
        /// Category taken from the "cat" query value; it stays 0 when the value is absent. It is
        /// not kept in ViewState, so Page_Load parses it again on every request before the grid
        /// handlers read it. A value of 3 gives the read-only view.
        /// </summary>
        private int cat = 0;
        #endregion


        #region Private Properties
        /// <summary>
        /// Kept in ViewState so the chosen sort column survives postbacks; it is an empty string
        /// until the user sorts.
        /// </summary>
        private string OrderByField
        {
            get
            {
                object obj = ViewState["orderByField"];

                if (obj == null)
                    return string.Empty;

                return (string)obj;
            }//get
            set
            {
                ViewState["orderByField"] = value;
            }//set
        }//prop

        /// <summary>
        /// Sort direction kept in ViewState alongside OrderByField; it is NONE until the user
        /// sorts.
        /// </summary>
        private OrderBy OrderBySort
        {
            get
            {
                object obj = ViewState["OrderBySort"];

                if (obj == null)
                    return OrderBy.NONE;

                return (OrderBy)obj;
            }//get
            set
            {
                ViewState["OrderBySort"] = value;
            }//set
        }//prop
        #endregion

        #region Event Handler
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (Request.QueryString["cat"] != null)
                    cat = Convert.ToInt32(Request.QueryString["cat"].Trim());

                if (!Page.IsPostBack)
                {
                    // An id of 0 is the shared-documents list (see grdDoc_NeedDataSource), so New,
                    // Delete and Move are hidden there, as they are for category 3.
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
                        // Each data-source key becomes the button Value, later parsed as the
                        // target folder ID. Each value becomes the visible text. CommandName "7"
                        // is what tlbMenu_ButtonClick uses to tell these move targets apart from
                        // the other toolbar buttons.
                        IDictionary dataSources = FXC3.BL.Data.DataRetrieval.GetUserDataSources(this.authUser.UserID, RetrieveTypes.WriteOnlyDatasources);

                        foreach (DictionaryEntry de in dataSources)
                        {
                            tlbddlMove.Buttons.Add(new RadToolBarButton()
                            {
                                Text = de.Value.ToString()
                                ,
                                Value = de.Key.ToString()
                                ,
                                CommandName = "7"
                            });
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(Request.QueryString["folder"]))
                    {
                        Label lblDir = tlbbtnFolderName.FindControl("lblDocs") as Label;
                        // HtmlEncode keeps the folder name from the query string from being
                        // rendered as markup in the label.
                        lblDir.Text = Server.HtmlEncode(Request.QueryString["folder"].Trim());
                    }//if 


                    grdDoc.PageSize = this.authUser.DefaultPageSize;

                    if (Request.QueryString["cat"] != null)
                    {
                        // This compares the trimmed raw string, so it matches the same requests as
                        // cat == 3 above and hides the same tools.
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
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, this.labeling);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Private Procedure
        /// <summary>
        /// Turns each selected grid row into its document ID by parsing the text of the xDocumentID
        /// cell. The list is empty when no rows are selected, and Convert.ToInt64 throws if a cell
        /// is not numeric.
        /// </summary>
        private List<long> GetSelected()
        {
            List<long> docList = new List<long>();

            foreach (GridDataItem item in grdDoc.SelectedItems)
            {
                docList.Add(Convert.ToInt64(item["xDocumentID"].Text.Trim()));
            }//foreach
            return docList;
        }

        private void Delete()
        {
            try
            {
                IUserManager manager = ProviderBP.CreateUserManager(this.authUser.UserID, this.authUser.IpAddress);
                manager.DeleteDocList(GetSelected());
                // The local resource text is used when it exists; otherwise the English fallback
                // is shown. The false argument marks the label as a non-error message.
                labeling.SetLabel(null == GetLocalResourceObject("ResultRemoved") ? "Document(s) is deleted." : GetLocalResourceObject("ResultRemoved").ToString(), false);

                // Rebinding runs grdDoc_NeedDataSource again, so the deleted rows disappear and
                // the page index is re-checked.
                grdDoc.Rebind();
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, this.labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
            }
        }

        /// <summary>
        /// folderID and folderTxt come from the Value and Text of a move button built in Page_Load.
        /// The text fills the {0} placeholder of the result message.
        /// </summary>
        private void Move(int folderID, string folderTxt)
        {
            try
            {
                IUserManager manager = ProviderBP.CreateUserManager(this.authUser.UserID, this.authUser.IpAddress);
                manager.MoveDocList(GetSelected(), folderID);
                string result = null == GetLocalResourceObject("ResultMoved") ? "Document(s) moved to {0}" : GetLocalResourceObject("ResultMoved").ToString();
                labeling.SetLabel(string.Format(result, folderTxt), false);

                grdDoc.Rebind();
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, this.labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
            }
        }
        #endregion

        #region Grid Event Handler

        /// <summary>
        /// Runs only for data rows, not header or footer items. It wires the edit image to the
        /// client ShowWin function with the row's document ID. It then replaces the numeric
        /// document type with its localized name and uses that name as the tooltip.
        /// </summary>
        protected void grdDoc_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                Image btnDirEdit = dataItem["edit"].Controls[0] as Image;
                btnDirEdit.Attributes.Add("onclick", "ShowWin('" + dataItem["xDocumentID"].Text + "')");
                btnDirEdit.Style.Add("cursor", "pointer");//Cursor will be set as a pointer when the mouse moves over that picture
                dataItem["xDocTypeID"].Text = Localize.DocType(Convert.ToInt32(dataItem["xDocTypeID"].Text));
                dataItem["xDocTypeID"].ToolTip = dataItem["xDocTypeID"].Text;
            }//if
        }

        protected void grdDoc_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            //Cancel the original Command Event
            e.Canceled = true;
            OrderByField = e.SortExpression;
            // Maps the grid's order to OrderBy; for example, GridSortOrder.None (a third click on
            // a column) becomes OrderBy.NONE.
            OrderBySort = e.NewSortOrder == GridSortOrder.Ascending ? OrderBy.ASC : e.NewSortOrder == GridSortOrder.Descending ? OrderBy.DESC : OrderBy.NONE;
            GridSortExpression sortExpression = new GridSortExpression();
            sortExpression.SortOrder = e.NewSortOrder;
            sortExpression.FieldName = e.SortExpression;

            // Clearing first leaves a single sort expression, so the header shows only the column
            // just clicked.
            grdDoc.MasterTableView.SortExpressions.Clear();
            grdDoc.MasterTableView.SortExpressions.AddSortExpression(sortExpression);
            grdDoc.Rebind();
        }//evt

        protected void grdDoc_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval gridRetrieval = ProviderBP.CreateGridRetrieval(authUser.UserID);
                // The grid's page index starts at 0 and the retrieval layer's at 1, hence the +1.
                int pageIndex = grdDoc.CurrentPageIndex + 1;
                DataTable dt = new DataTable();
                // int.Parse throws when "id" is missing or not numeric.
                int id = int.Parse(Request.QueryString["id"]);

                if (id == 0 || cat == 3)
                {
                    GridColumn selectColumn = grdDoc.Columns.FindByUniqueName("select");
                    GridColumn editColumn = grdDoc.Columns.FindByUniqueName("edit");
                    selectColumn.Visible = false;
                    editColumn.Visible = false;
                    grdDoc.Columns.FindByUniqueName("xOwnBy").Visible = true;
                }

                RadTextBox txtSearch = (RadTextBox)tlbbtnSearch.FindControl("txtSearch");
                // An id of 0 loads shared documents; any other id loads the documents filtered by
                // that id.
                if (id == 0) dt = gridRetrieval.GetSharedDocumentDt(pageIndex, grdDoc.PageSize, OrderByField, OrderBySort, txtSearch.Text.Trim());
                else dt = gridRetrieval.GetDocumentDt(pageIndex, grdDoc.PageSize, OrderByField, OrderBySort, id, txtSearch.Text.Trim());
                grdDoc.DataSource = dt;
                // VirtualItemCount is set to the total row count so the pager can show every page
                // while only one page is loaded.
                grdDoc.VirtualItemCount = gridRetrieval.ItemCount;

                // This resets to page 1 when the current page lies past the last one. For example,
                // with ItemCount 45 and PageSize 20 there are 3 pages, so a pageIndex of 4 (after
                // deletes or a narrower search) is refetched as page 1. With ItemCount 0 the
                // ceiling is 0, so page 1 is fetched a second time.
                if (pageIndex > Math.Ceiling(Convert.ToDouble(gridRetrieval.ItemCount) / Convert.ToDouble(grdDoc.PageSize)))
                {
                    grdDoc.CurrentPageIndex = 0;
                    pageIndex = 1;
                    if (id == 0) dt = gridRetrieval.GetSharedDocumentDt(pageIndex, grdDoc.PageSize, OrderByField, OrderBySort, txtSearch.Text.Trim());
                    else dt = gridRetrieval.GetDocumentDt(pageIndex, grdDoc.PageSize, OrderByField, OrderBySort, id, txtSearch.Text.Trim());
                    grdDoc.DataSource = dt;
                    grdDoc.VirtualItemCount = gridRetrieval.ItemCount;
                }//if
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, this.labeling);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }//eof

        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // The rebind makes grdDoc_NeedDataSource read the new search text.
            grdDoc.Rebind();
        }
        #endregion

        #region Common Toolbar Event Handler
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Only the move buttons added in Page_Load carry CommandName "7". Every other button's
            // Value is parsed as a number: 8 deletes the selected documents and 3 does nothing
            // here.
            if ((e.Item as RadToolBarButton).CommandName.Trim().Equals("7"))
            {
                Move(Convert.ToInt32(e.Item.Value.Trim()), e.Item.Text);
            }
            else
            {
                switch (Convert.ToInt32(e.Item.Value))
                {
                    case 8:
                        Delete();
                        break;
                    case 3:
                        break;
                }//switch
            }
        }//eof
        #endregion
    }
}
