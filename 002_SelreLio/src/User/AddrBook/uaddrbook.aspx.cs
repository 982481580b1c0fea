/*
 * Shows the contacts of one address book, chosen by the id, cat and name query-string values, in a
 * Telerik grid, and lets the user move or delete the selected contacts. Page_Load builds the
 * toolbar once per visit. It fills a Move dropdown with the user's other books and hides the
 * editing buttons for the combined shared list (id 0) or any non-zero category.
 * grdAddrBk_SortCommand stores the sort field and direction in ViewState, and
 * grdAddrBk_NeedDataSource reads them on every call. Local, shared and organisation books are
 * paged and sorted by the server, while other books are loaded whole and filtered in the grid.
 * Every toolbar, search and AJAX handler ends with Rebind, which makes the grid call
 * NeedDataSource again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FXC3.Entity.Abe;
using FXC3.BL;
using FXC3.BL.Data;
using FXC3.BL.UT.Val;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;
using SelreLio.Common.UserControl;
using System.Linq.Expressions;
using Telerik.Web.UI;

namespace SelreLio.User.AddrBook
{
    public partial class uaddrbook : SessionManagementBase
    {
        #region PAGE-LOADING

        /// <summary>
        /// Column name of the current server-side sort, kept in ViewState so it survives postbacks.
        /// It is empty until the user first sorts, and NeedDataSource passes it unchanged to every
        /// retrieval call.
        /// </summary>
        private string OrderByField
        {
            get
            {
                object orderByField = this.ViewState["orderByField"];
                if (orderByField == null)
                    return string.Empty;
                return (string)orderByField;
            }
            set
            {
                this.ViewState["orderByField"] = value;
            }
        }
        /// <summary>
        /// Sort direction paired with OrderByField, also held in ViewState. It defaults to
        /// OrderBy.NON when nothing has been stored yet.
        /// </summary>
        private OrderBy OrderBySort
        {
            get
            {
                object orderSort = this.ViewState["OrderBySort"];
                if (orderSort == null)
                    return OrderBy.NON;
                return (OrderBy)orderSort;
            }
            set
            {
                ViewState["OrderBySort"] = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs only on the first request, so the toolbar set-up below is done once per
                // page visit.
                if (!Page.IsPostBack)
                {
                    // Server paging uses the signed-in user's own default page size.
                    grdAddrBk.PageSize = authUser.DefaultPageSize;

                    // Lists the user's address books as move targets, skipping the entry whose key
                    // equals the id query value, so contacts can only be moved to a different
                    // book.
                    IDictionary dicFolder = DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.AddrBook);
                    foreach (DictionaryEntry de in dicFolder)
                    {
                        if (de.Key.ToString().Equals(Request.QueryString["id"].Trim()))
                            continue;
                        else
                        {
                            RadToolBarButtonCollection col = tlbbtnMove.Buttons;
                            RadToolBarButton tlbbtnSub = new RadToolBarButton();
                            tlbbtnSub.Text = de.Value.ToString();
                            tlbbtnSub.Value = de.Key.ToString();
                            // CommandName 7 marks a move target. tlbMenu_ButtonClick checks it and
                            // passes the button's Value as the destination book id and its Text as
                            // the name for the message.
                            tlbbtnSub.CommandName = "7";
                            col.Add(tlbbtnSub);
                        }
                    }

                    if (tlbbtnMove.Controls.Count == 0)
                        tlbbtnMove.Enabled = false;

                    // The first toolbar item carries the title label. The name from the query
                    // string is HTML-encoded so it is shown as text rather than markup.
                    RadToolBarButton uaddrbookBtn = (RadToolBarButton)tlbMenu.GetAllItems()[0];
                    Label lblAddrBk = (Label)uaddrbookBtn.FindControl("lblAddrBk");
                    lblAddrBk.Text = HttpUtility.HtmlEncode(Request.QueryString["name"]);

                    // A missing or non-numeric cat value throws here, and the generic catch below
                    // turns that into a notification.
                    int catId = Convert.ToInt32(Request.QueryString["cat"].Trim());
                    // For the combined shared list (id 0) or any category above zero the book is
                    // shown read-only, so create, import, delete and move are hidden.
                    if (Request.QueryString["id"] == "0" || catId > 0)
                    {
                        tlbddlNew.Visible = false;
                        tlbddlNewSep.Visible = false;
                        tlbbtnImport.Visible = false;
                        tlbbtnImportSep.Visible = false;
                        tlbbtnDelete.Visible = false;
                        tlbbtnDeleteSep.Visible = false;
                        tlbbtnMove.Visible = false;
                        tlbbtnMoveSep.Visible = false;

                        IObjRetrieval objR = ProviderBP.CreateObjRetrieval(authUser.UserID);
                        // Edit comes back only for the shared global, group and organisation
                        // categories. It also needs the USER.ADDRBOOK.EDIT setting to equal "1"
                        // and the user's role id to be at or below the value from
                        // GetABEditMinReqUserRole.
                        if ((catId == (int)BookCat.SharedGlobal || catId == (int)BookCat.SharedGroup || catId == (int)BookCat.SharedOrg) && (objR.GetConfigValue(authUser.UserID, "USER.ADDRBOOK.EDIT").Equals("1") && ((int)authUser.RoleID <= objR.GetABEditMinReqUserRole())))
                        {
                            tlbbtnEdit.Visible = true;
                            tlbbtnEditSep.Visible = true;
                        }
                    }
                }
            }
            catch (FXC3.FXCException fxc)
            {
                // Business exceptions go to the shared handler. Any other exception is shown as a
                // notification instead of failing the page.
                HandleException(fxc, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        #endregion
        #region ITEM-EVENT

        /// <summary>
        /// Post-processes each data row as it is bound. It wires the edit icon to a client call,
        /// turns the numeric contact type into display text and passes the visible address column
        /// through the password-hiding helper.
        /// </summary>
        protected void grdAddrBk_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                if (item["edit"].Visible)
                {
                    // The edit cell's first control is taken as an Image. Clicking it calls the
                    // client ShowWin function with the row's contact id and contact type id.
                    System.Web.UI.WebControls.Image img = item["edit"].Controls[0] as System.Web.UI.WebControls.Image;
                    img.Attributes.Add("onclick", string.Format("ShowWin('{0}','{1}')", item["xContactID"].Text.Trim(), item["xContactTypeID"].Text.Trim()));
                    img.Style.Add("cursor", "pointer");
                }

                if (item.OwnerTableView.Columns.FindByUniqueName("xContactType").Visible)
                {
                    // When the Common resource file has no entry for these keys, the lookups fall
                    // back to fixed English text.
                    string singleCt = GetGlobalResourceObject("Common", "singleContact") == null ? "Contact" : GetGlobalResourceObject("Common", "singleContact").ToString().Trim();
                    string groupCt = GetGlobalResourceObject("Common", "groupContact") == null ? "Distribution Group" : GetGlobalResourceObject("Common", "groupContact").ToString().Trim();

                    int ctType = Convert.ToInt32(item["xContactTypeID"].Text.Trim());
                    // Only the SingleContact id reads as a contact. Every other type id, not just
                    // the group id, is shown as a distribution group.
                    string ctTypeStr = (ctType == (int)ContactType.SingleContact) ? singleCt : groupCt;

                    item["xContactType"].Text = ctTypeStr;
                    item["xContactType"].ToolTip = ctTypeStr;
                }

                if (item.OwnerTableView.Columns.FindByUniqueName("xPreferAddress").Visible || item.OwnerTableView.Columns.FindByUniqueName("xAddress").Visible)
                {
                    // Only one address column is processed: the preferred address when it is
                    // visible, otherwise the plain address. The text goes through
                    // DataManipulate.HidePassword with "pwd", and the trimmed result replaces both
                    // the cell text and its tooltip, so the tooltip never shows the unprocessed
                    // value.
                    string grdText = item.OwnerTableView.Columns.FindByUniqueName("xPreferAddress").Visible ? item["xPreferAddress"].Text : item["xAddress"].Text;
                    string hiddenPw = DataManipulate.HidePassword(grdText, "pwd").Trim();

                    if (item.OwnerTableView.Columns.FindByUniqueName("xPreferAddress").Visible)
                    {
                        item["xPreferAddress"].Text = hiddenPw;
                        item["xPreferAddress"].ToolTip = hiddenPw;
                    }
                    else
                    {
                        item["xAddress"].Text = hiddenPw;
                        item["xAddress"].ToolTip = hiddenPw;
                    }
                }
            }
        }

        /// <summary>
        /// Cancels the grid's built-in sort and records the requested field and direction in
        /// ViewState instead, where NeedDataSource reads them for the server queries. A click that
        /// clears sorting (NewSortOrder None) maps to OrderBy.NON. The grid's sort expressions are
        /// replaced with this single one, so only one column is ever sorted, and Rebind fetches the
        /// re-ordered page.
        /// </summary>
        protected void grdAddrBk_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            e.Canceled = true;

            OrderByField = e.SortExpression;
            OrderBySort = e.NewSortOrder == GridSortOrder.Ascending ? OrderBy.ASC : e.NewSortOrder == GridSortOrder.Descending ? OrderBy.DESC : OrderBy.NON;

            GridSortExpression newSortExpr = new GridSortExpression();
            newSortExpr.SortOrder = e.NewSortOrder;
            newSortExpr.FieldName = e.SortExpression;

            //clear the existing expression first
            this.grdAddrBk.MasterTableView.SortExpressions.Clear();
            //add it to the grid's sort expressions
            this.grdAddrBk.MasterTableView.SortExpressions.AddSortExpression(newSortExpr);

            grdAddrBk.Rebind();
        }

        /// <summary>
        /// Called by the grid whenever it needs rows. Local, shared and organisation books use
        /// custom paging: the retrieval call returns one page, and grdR.ItemCount gives the total
        /// for VirtualItemCount. All other categories load every row, turn off custom paging and
        /// sorting, and let the grid page and filter in memory.
        /// </summary>
        protected void grdAddrBk_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval grdR = ProviderBP.CreateGridRetrieval(authUser.UserID);

                // The grid's page index starts at zero, but the retrieval methods take a page
                // number starting at one. For example, the grid's third page (index 2) is
                // requested as page 3.
                int pageIndex = grdAddrBk.CurrentPageIndex + 1;
                DataTable dt = new DataTable();
                string grdId = Request.QueryString["id"].Trim();
                int grdCat = Convert.ToInt32(Request.QueryString["cat"].Trim());

                RadTextBox txtSearch = (RadTextBox)tlbbtnSearch.FindControl("txtSearch");

                GridColumn edms_c = grdAddrBk.Columns.FindByUniqueName("select");
                GridColumn edms_e = grdAddrBk.Columns.FindByUniqueName("edit");

                GridColumn col_vidId = grdAddrBk.Columns.FindByDataField("xVisibilityID");
                GridColumn col_owner = grdAddrBk.Columns.FindByDataField("xOwnerUserName");

                if (grdCat == (int)BookCat.Local || grdCat == (int)BookCat.Shared || grdCat == (int)BookCat.SharedOrg)
                {
                    grdAddrBk.MasterTableView.AllowCustomSorting = true;
                    // Only the local book exposes contact id and type as client keys and opens the
                    // editor on double-click. Shared and organisation books hide the select and
                    // edit columns instead.
                    if (grdCat == (int)BookCat.Local)
                    {
                        grdAddrBk.MasterTableView.ClientDataKeyNames = new string[] { "xContactID", "xContactTypeID" };
                        grdAddrBk.ClientSettings.ClientEvents.OnRowDblClick = "ShowWinDbl";
                    }
                    else
                    {
                        edms_c.Visible = false;
                        edms_e.Visible = false;
                    }

                    if (grdCat == (int)BookCat.Local || grdCat == (int)BookCat.Shared)
                    {
                        // Id 0 means the combined shared list across books. The owner column
                        // replaces the visibility column, and no book id is passed.
                        if (grdId.Equals("0"))
                        {
                            col_vidId.Visible = false;
                            col_owner.Visible = true;
                            dt = grdR.GetSharedContactDt(pageIndex, grdAddrBk.PageSize, this.OrderByField, this.OrderBySort, txtSearch.Text.Trim());
                        }
                        else
                            dt = grdR.GetAddrBookContactDt(pageIndex, grdAddrBk.PageSize, this.OrderByField, this.OrderBySort, Convert.ToInt32(grdId), txtSearch.Text.Trim());
                    }
                    else if (grdCat == (int)BookCat.SharedOrg)
                    {
                        dt = grdR.GetIntDmnABContactDt(pageIndex, grdAddrBk.PageSize, this.OrderByField, this.OrderBySort, Convert.ToInt32(grdId), txtSearch.Text.Trim());
                    }

                    grdAddrBk.DataSource = dt;
                    grdAddrBk.VirtualItemCount = grdR.ItemCount;
                    // When a search or deletion leaves fewer pages than the current page, the
                    // query is repeated from page 1. Example: 25 items at page size 10 give 3
                    // pages, so a pageIndex of 4 resets the grid to index 0. With zero items the
                    // ceiling is 0, so even page 1 causes one extra query.
                    if (pageIndex > Math.Ceiling(Convert.ToDouble(grdR.ItemCount) / Convert.ToDouble(grdAddrBk.PageSize)))
                    {
                        grdAddrBk.CurrentPageIndex = 0;
                        pageIndex = 1;
                        // The repeat query makes the same category and id choice as above, with
                        // pageIndex set to 1.
                        if (grdCat == (int)BookCat.SharedOrg)
                            dt = grdR.GetIntDmnABContactDt(pageIndex, grdAddrBk.PageSize, this.OrderByField, this.OrderBySort, Convert.ToInt32(grdId), txtSearch.Text.Trim());
                        else if (grdId.Equals("0"))
                            dt = grdR.GetSharedContactDt(pageIndex, grdAddrBk.PageSize, this.OrderByField, this.OrderBySort, txtSearch.Text.Trim());
                        else
                            dt = grdR.GetAddrBookContactDt(pageIndex, grdAddrBk.PageSize, this.OrderByField, this.OrderBySort, Convert.ToInt32(grdId), txtSearch.Text.Trim());
                        grdAddrBk.DataSource = dt;
                        grdAddrBk.VirtualItemCount = grdR.ItemCount;
                    }
                }
                else
                {
                    // Exchange and other external books bypass server paging and sorting, and the
                    // grid handles the full table itself. Of the contact columns, only address,
                    // address type and notify address stay visible.
                    grdAddrBk.MasterTableView.AllowCustomSorting = false;
                    grdAddrBk.AllowCustomPaging = false;
                    GridColumn col_ctype = grdAddrBk.Columns.FindByUniqueName("xContactType");
                    GridColumn col_fname = grdAddrBk.Columns.FindByDataField("xFirstName");
                    GridColumn col_lname = grdAddrBk.Columns.FindByDataField("xLastName");
                    GridColumn col_prefad = grdAddrBk.Columns.FindByDataField("xPreferAddress");
                    GridColumn col_ad = grdAddrBk.Columns.FindByDataField("xAddress");
                    GridColumn col_typ = grdAddrBk.Columns.FindByDataField("xAddressTypeID");
                    GridColumn col_notify = grdAddrBk.Columns.FindByDataField("xNotifyAddress");

                    edms_c.Visible = false;
                    edms_e.Visible = false;
                    col_ctype.Visible = false;
                    col_fname.Visible = false;
                    col_lname.Visible = false;
                    col_prefad.Visible = false;
                    col_vidId.Visible = false;

                    col_ad.Visible = true;
                    col_typ.Visible = true;
                    col_notify.Visible = true;

                    if (grdCat == (int)BookCat.Exchange)
                    {
                        // Exchange contacts are fetched with the id string as given. Other books
                        // convert the id to an int and pass the separate txtFilter text to the
                        // query.
                        dt = grdR.GetExchContactsDt(grdId);
                    }
                    else
                    {
                        dt = grdR.GetExtDmnABContactDt(Convert.ToInt32(grdId), txtFilter.Text.Trim());
                    }
                    grdAddrBk.DataSource = dt;

                    // The search box becomes a grid filter expression on display name, company and
                    // address. Single quotes are doubled so that a quote in the search text stays
                    // inside the string literal.
                    if (string.IsNullOrWhiteSpace(txtSearch.Text.Trim()))
                        grdAddrBk.MasterTableView.FilterExpression = string.Empty;
                    else
                    {
                        string filter = string.Format("[xDisplayName] LIKE '%{0}%' OR [xCompanyName] LIKE '%{0}%' OR [xAddress] LIKE '%{0}%'", txtSearch.Text.Trim().Replace("'", "''"));
                        grdAddrBk.MasterTableView.FilterExpression = filter;
                    }
                }
            }
            catch (FXC3.FXCException fxc)
            {
                HandleException(fxc, notification);
                // After a failure an empty table is bound, so the grid still renders, just with no
                // rows.
                grdAddrBk.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdAddrBk.DataSource = new DataTable();
            }

        }

        #endregion
        #region BUTTON-CLICK

        /// <summary>
        /// A rebind is enough here because NeedDataSource reads the search box on every call.
        /// </summary>
        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            grdAddrBk.Rebind();
        }

        /// <summary>
        /// Move targets are recognised by CommandName 7, and other buttons by their numeric Value:
        /// 8 deletes the selection and 3 refreshes. Every path ends with a rebind so the grid shows
        /// the result of the action.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            if ((e.Item as RadToolBarButton).CommandName.Trim().Equals("7"))
            {
                Move(Convert.ToInt32(e.Item.Value.Trim()), e.Item.Text);
            }
            else
            {
                switch (Convert.ToInt32(e.Item.Value.Trim()))
                {
                    case 8:
                        Delete();
                        break;
                    case 3:
                        grdAddrBk.Rebind();
                        break;
                }
            }
            grdAddrBk.Rebind();

        }

        /// <summary>
        /// Handles client calls whose argument starts with "notification" and has the form
        /// notification;type;message, so at least three semicolon-separated parts are needed. For
        /// example, "notification;ok;Saved" shows Saved with the ok icon, and any other type uses
        /// the delete icon. The grid is rebound even when the message is blank.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                string[] tokens = e.Argument.Trim().Split(';');
                string message = tokens[2].ToString();
                string type = tokens[1].ToString();

                if (!string.IsNullOrWhiteSpace(message))
                {
                    if (type.ToLower() == "ok")
                        notification.SetNotification(message, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                grdAddrBk.Rebind();
            }
        }

        /// <summary>
        /// The filter box only feeds the external-book query in NeedDataSource, so rebinding
        /// reapplies it.
        /// </summary>
        protected void txtFilter_TextChanged(object sender, EventArgs e)
        {
            grdAddrBk.Rebind();
        }

        #endregion
        #region FUNCTION-LIB

        /// <summary>
        /// Moves the grid's selected contacts to the chosen book in one user-manager call. On
        /// success it shows the ResultMoved resource text, or its English fallback, with the book
        /// name filled into {0}.
        /// </summary>
        private void Move(int addrBookID, string addrBookTxt)
        {
            try
            {
                IUserManager objU = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                List<long> ctIdLst = GetSelectedList();
                objU.MoveContactList(ctIdLst, addrBookID);

                string resultMoved = GetLocalResourceObject("ResultMoved") == null ? "Selected contact(s) moved to {0} successfully." : GetLocalResourceObject("ResultMoved").ToString();
                notification.SetNotification(string.Format(resultMoved, addrBookTxt), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXC3.FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Deletes every selected contact in one call and shows the ResultRemoved text, or its
        /// English fallback, on success. Errors become notifications, and the caller rebinds the
        /// grid either way.
        /// </summary>
        private void Delete()
        {
            try
            {
                IUserManager objU = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                List<long> ctIdLst = GetSelectedList();
                objU.DeleteContactList(ctIdLst);

                notification.SetNotification(GetLocalResourceObject("ResultRemoved") == null ? "Contact(s) is deleted successfully." : GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXC3.FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Collects contact ids from the xContactID cell text of each selected row, so that cell
        /// must hold a number in every row. An empty selection yields an empty list.
        /// </summary>
        private List<long> GetSelectedList()
        {
            List<long> ctIdLst = new List<long>();
            foreach (GridDataItem item in grdAddrBk.SelectedItems)
            {
                ctIdLst.Add(Convert.ToInt64(item["xContactID"].Text.Trim()));
            }
            return ctIdLst;
        }


        #endregion
    }
}
