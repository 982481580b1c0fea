/*
 * Shows the contacts of one address book or contact source, chosen by the id, cat and name
 * query-string values, and lets the user search, sort, move and delete them. Page_Load builds the
 * toolbar on the first request: the Move drop-down lists the user's other contact categories, and
 * editing controls are hidden or shown by category, config value and role.
 * grdAddrBk_NeedDataSource picks the retrieval call by category. For contacts, shared contacts and
 * the internal domain book it pages on the server and uses the sort field and order that
 * grdAddrBk_SortCommand keeps in view state; for the others it loads a full table and applies a
 * grid filter expression. The toolbar, the search boxes and the label AJAX request refresh the
 * grid through Rebind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using FXC3.BP;
using FXC3.BP.IF.Retr;
using FXC3.BL.Data;
using FXC3.BL.UT.Val;
using FXC3.BP.IF.Dir;

namespace SelreLio.Outlook
{
    public partial class uaddrbook : SessionManagementBase
    {
        /// <summary>
        /// Sort column chosen in the grid header, kept in view state so it survives postbacks;
        /// empty string when no sort has been chosen yet.
        /// </summary>
        private string OrderByField
        {
            get
            {
                object s = ViewState["orderByField"];

                if (s == null) return String.Empty;
                else return (String)s;
            }
            set
            {
                ViewState["orderByField"] = value;
            }
        }

        /// <summary>
        /// Sort direction paired with OrderByField, also kept in view state; defaults to
        /// OrderBy.NON until a header is clicked.
        /// </summary>
        private OrderBy OrderBySort
        {
            get
            {
                object s = ViewState["OrderBySort"];

                if (s == null) return OrderBy.NON;
                else return (OrderBy)s;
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
                if (!Page.IsPostBack)
                {
                    grdAddrBk.PageSize = authUser.DefaultPageSize;

                    // Builds the Move drop-down from the user's contact categories and skips the
                    // entry whose key equals the id query value, so a book is never offered as a
                    // move target for itself. Each button's CommandName is the Move method number,
                    // which tlbMenu_ButtonClick uses to tell these buttons apart from the others.
                    IDictionary idict = DataRetrieval.GetUserDataSources(authUser.UserID,
                                                                                RetrieveTypes.ContactCategory);

                    foreach (DictionaryEntry de in idict)
                    {
                        // The id query value is required: if it is absent, the Trim call throws
                        // and the generic catch shows the message on the label.
                        if (de.Key.ToString().Equals(Request.QueryString["id"].Trim()))
                            continue;

                        tlbbtnMove.Buttons.Add(new RadToolBarButton()
                        {
                            Text = de.Value.ToString(),
                            Value = de.Key.ToString(),
                            CommandName = ((int)RadToolBarFXCMethodType.Move).ToString()
                        });

                    }

                    //disable move button if no items to move to
                    if (tlbbtnMove.Controls.Count == 0) tlbbtnMove.Enabled = false;

                    //set header text and allow edit only in addrbook and shared contacts
                    RadToolBarButton tlbBtn = (RadToolBarButton)tlbMenu.GetAllItems()[0];
                    // The header label lives in the first toolbar item's template; the name query
                    // value is HTML-encoded before display.
                    Label lblAddrbk = (Label)tlbBtn.FindControl("lblAddrBk");
                    lblAddrbk.Text = Server.HtmlEncode(Request.QueryString["name"]);

                    int cat = Convert.ToInt32(Request.QueryString["cat"].Trim());
                    // The shared view (id "0") and any positive category hide the New, Import,
                    // Delete and Move buttons with their separators; for the categories tested
                    // next, Edit can be turned back on.
                    if (Request.QueryString["id"] == "0" || cat > 0)
                    {
                        tlbddlNew.Visible = false;
                        tlbddlNewSep.Visible = false;
                        tlbbtnImport.Visible = false;
                        tlbbtnImportSep.Visible = false;
                        tlbbtnDelete.Visible = false;
                        tlbbtnDeleteSep.Visible = false;
                        tlbbtnMove.Visible = false;
                        tlbbtnMoveSep.Visible = false;
                               
                        IObjRetrieval objptr = ProviderBP.CreateObjRetrieval(authUser.UserID);

                        if(cat == 3 || cat == (int)FXC3.DL.Category.InternalDomainAddressBook 
                            || cat == 6)
                        {
                            // Edit is shown only when the user's USER.ADDRBOOK.EDIT config is "1"
                            // and the numeric role ID is at or below the value from
                            // GetABEditMinReqUserRole; e.g. with a value of 2, roles 1 and 2 pass
                            // and role 3 does not.
                            if (objptr.GetConfigValue(authUser.UserID, "USER.ADDRBOOK.EDIT").Equals("1"))
                                if ((int)authUser.RoleID <= objptr.GetABEditMinReqUserRole())
                                {
                                    tlbbtnEdit.Visible = true;
                                    tlbbtnEditSep.Visible = true;
                                }
                        }                        
                    }                    
                }
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
            }
        }

        protected void grdAddrBk_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;

                // The edit cell is checked because NeedDataSource hides the edit column outside
                // the Contacts category; ShowWin receives the contact ID and contact type ID.
                if (dataItem["edit"].Visible)
                {
                    System.Web.UI.WebControls.Image img = dataItem["edit"].Controls[0] as System.Web.UI.WebControls.Image;
                    img.Attributes.Add("onclick", string.Format("ShowWin('{0}','{1}')"
                        , dataItem["xContactID"].Text.Trim()
                        , dataItem["xContactTypeID"].Text.Trim()));
                    img.Style.Add("cursor", "pointer");
                }

                if(dataItem.OwnerTableView.Columns.FindByUniqueName("xContactType").Visible)
                {
                    // Display labels come from the Common global resources, with English fallbacks
                    // when a key is missing.
                    string singleContact = GetGlobalResourceObject("Common", "singleContact") == null ? "Contact" : GetGlobalResourceObject("Common", "singleContact").ToString().Trim();
                    string groupContact = GetGlobalResourceObject("Common", "groupContact") == null ? "Distribution Group" : GetGlobalResourceObject("Common", "groupContact").ToString().Trim();

                    // xContactTypeID must parse as an int, or this handler throws; it has no
                    // catch.
                    int st = Convert.ToInt32(dataItem["xContactTypeID"].Text.Trim());
                    // Only the Single type gets the contact label; every other type ID shows the
                    // group label.
                    string cst = (st == (int)ContactTypes.Single) ? singleContact : groupContact;
                    dataItem["xContactType"].Text = cst;
                    dataItem["xContactType"].ToolTip = cst;
                }

                // Only one address column is processed: xPreferAddress when it is visible,
                // otherwise xAddress. Its text goes through DataManipulate.HidePassword with
                // "pwd", and the result replaces both the cell text and its tooltip.
                if (dataItem.OwnerTableView.Columns.FindByUniqueName("xPreferAddress").Visible ||
                    dataItem.OwnerTableView.Columns.FindByUniqueName("xAddress").Visible)
                {

                    string s = dataItem.OwnerTableView.Columns.FindByUniqueName("xPreferAddress").Visible ?
                        dataItem["xPreferAddress"].Text : dataItem["xAddress"].Text;

                    string cst = DataManipulate.HidePassword(s, "pwd").Trim();

                    if (dataItem.OwnerTableView.Columns.FindByUniqueName("xPreferAddress").Visible)
                    {
                        dataItem["xPreferAddress"].Text = cst;
                        dataItem["xPreferAddress"].ToolTip = cst;
                    }
                    else
                    {
                        dataItem["xAddress"].Text = cst;
                        dataItem["xAddress"].ToolTip = cst;
                    }
                }
            }
        }

        protected void grdAddrBk_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            // Cancelling stops the grid from sorting the bound rows itself; the chosen field and
            // direction are kept in view state and passed to the retrieval calls in NeedDataSource
            // instead.
            e.Canceled = true;

            OrderByField = e.SortExpression;
            // GridSortOrder.None, or any order other than ascending or descending, maps to
            // OrderBy.NON.
            OrderBySort = e.NewSortOrder == GridSortOrder.Ascending ? OrderBy.ASC :
                e.NewSortOrder == GridSortOrder.Descending ? OrderBy.DESC : OrderBy.NON;

            GridSortExpression sortExpr = new GridSortExpression();
            sortExpr.SortOrder = e.NewSortOrder;
            sortExpr.FieldName = e.SortExpression;
            // The header's sort expressions are replaced with this single one so the grid shows
            // the current column and direction; Rebind then fetches the reordered page.
            grdAddrBk.MasterTableView.SortExpressions.Clear();
            grdAddrBk.MasterTableView.SortExpressions.AddSortExpression(sortExpr);
            grdAddrBk.Rebind();
        }

        protected void grdAddrBk_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval objGridRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);

                // The retrieval calls take a one-based page number, so grid page index 0 is
                // requested as page 1.
                int idx = grdAddrBk.CurrentPageIndex + 1;
                DataTable dt = new DataTable();
                // filter is the id query value: an address book ID, "0" for the shared view, or
                // for Exchange a string passed through unparsed.
                string filter = Request.QueryString["id"].Trim();
                int cat = Convert.ToInt32(Request.QueryString["cat"].Trim());
                RadTextBox txt = (RadTextBox)tlbbtnSearch.FindControl("txtSearch");

                GridColumn cSelect = grdAddrBk.Columns.FindByUniqueName("select");
                GridColumn cEdit = grdAddrBk.Columns.FindByUniqueName("edit");
                GridColumn cVisID = grdAddrBk.Columns.FindByDataField("xVisibilityID");
                GridColumn cOwner = grdAddrBk.Columns.FindByDataField("xOwnerUserName");

                // Contacts, shared contacts and the internal domain book are paged and sorted on
                // the server; every other category loads a full table in the else branch.
                if (cat == (int)FXC3.DL.Category.Contacts ||
                    cat == (int)FXC3.DL.Category.SharedContacts ||
                    cat == (int)FXC3.DL.Category.InternalDomainAddressBook)
                {
                    grdAddrBk.MasterTableView.AllowCustomSorting = true;

                    if (cat == (int)FXC3.DL.Category.Contacts)
                    {
                        // Only the Contacts category exposes contact ID and type ID as client keys
                        // and wires the ShowWinDbl double-click handler; the other two categories
                        // hide the select and edit columns.
                        grdAddrBk.MasterTableView.ClientDataKeyNames = new string[] { "xContactID", "xContactTypeID" };
                        grdAddrBk.ClientSettings.ClientEvents.OnRowDblClick = "ShowWinDbl";
                    }
                    else
                    {
                        cSelect.Visible = false;
                        cEdit.Visible = false;
                    }

                    if (cat == (int)FXC3.DL.Category.Contacts || cat == (int)FXC3.DL.Category.SharedContacts)
                    {
                        // With id "0" the grid lists shared contacts, showing the owner column and
                        // hiding the visibility column; otherwise the id is parsed as the address
                        // book ID.
                        if (filter.Equals("0"))
                        {
                            cVisID.Visible = false;
                            cOwner.Visible = true;

                            dt = objGridRetr.GetSharedContactDt(idx, grdAddrBk.PageSize,
                                                           this.OrderByField, OrderBySort, txt.Text.Trim());
                        }
                        else
                            dt = objGridRetr.GetAddrBookContactDt(idx, grdAddrBk.PageSize,
                                                           this.OrderByField, OrderBySort, Convert.ToInt32(filter), txt.Text.Trim());
                    }
                    else if (cat == (int)FXC3.DL.Category.InternalDomainAddressBook)
                    {
                        dt = objGridRetr.GetIntDmnABContactDt(idx, grdAddrBk.PageSize,
                                                           this.OrderByField, OrderBySort, Convert.ToInt32(filter), txt.Text.Trim());
                    }

                    grdAddrBk.DataSource = dt;
                    // VirtualItemCount gives the grid the total row count, so its pager spans all
                    // pages and not just the fetched one.
                    grdAddrBk.VirtualItemCount = objGridRetr.ItemCount;

                    // If the requested page lies past the last page, the grid resets to page 1 and
                    // fetches again with the same choice of call. Example: 45 items at 20 per page
                    // give Ceiling(2.25) = 3 pages, so idx 4 triggers a refetch. With 0 items the
                    // page count is 0, so even page 1 triggers one more fetch.
                    if(idx > Math.Ceiling(Convert.ToDouble(objGridRetr.ItemCount) / Convert.ToDouble(grdAddrBk.PageSize)))
                    {
                        grdAddrBk.CurrentPageIndex = 0;
                        idx = 1;
                        if (cat == (int)FXC3.DL.Category.InternalDomainAddressBook)
                            dt = objGridRetr.GetIntDmnABContactDt(idx, grdAddrBk.PageSize,
                                                           this.OrderByField, OrderBySort, Convert.ToInt32(filter), txt.Text.Trim());
                        else if (filter.Equals("0"))
                            dt = objGridRetr.GetSharedContactDt(idx, grdAddrBk.PageSize,
                                                           this.OrderByField, OrderBySort, txt.Text.Trim());
                        else
                            dt = objGridRetr.GetAddrBookContactDt(idx, grdAddrBk.PageSize,
                                                           this.OrderByField, OrderBySort, Convert.ToInt32(filter), txt.Text.Trim());
                        grdAddrBk.DataSource = dt;
                        grdAddrBk.VirtualItemCount = objGridRetr.ItemCount;
                    }
                }
                else
                {
                    // Other categories bind a whole table, so custom paging and sorting are turned
                    // off and the grid handles both itself. The name columns give way to the
                    // address, address type and notify address columns.
                    grdAddrBk.MasterTableView.AllowCustomSorting = false;
                    grdAddrBk.AllowCustomPaging = false;

                    GridColumn cContactType = grdAddrBk.Columns.FindByUniqueName("xContactType");
                    GridColumn cFName = grdAddrBk.Columns.FindByDataField("xFirstName");
                    GridColumn cLName = grdAddrBk.Columns.FindByDataField("xLastName");
                    GridColumn cPrefAdd = grdAddrBk.Columns.FindByDataField("xPreferAddress");
                    GridColumn cAdd = grdAddrBk.Columns.FindByDataField("xAddress");
                    GridColumn cAddType = grdAddrBk.Columns.FindByDataField("xAddressTypeID");
                    GridColumn cNotifyAdd = grdAddrBk.Columns.FindByDataField("xNotifyAddress");

                    cSelect.Visible = false;
                    cEdit.Visible = false;
                    cContactType.Visible = false;
                    cFName.Visible = false;
                    cLName.Visible = false;
                    cPrefAdd.Visible = false;
                    cVisID.Visible = false;

                    cAdd.Visible = true;
                    cAddType.Visible = true;
                    cNotifyAdd.Visible = true;

                    if (cat == (int)FXC3.DL.Category.Exchange) 
                    {
                        
                        // Exchange contacts are fetched by the raw id string; other sources parse
                        // it as an int and also pass the separate txtFilter text, not the toolbar
                        // search box.
                        dt = objGridRetr.GetExchContactsDt(filter);
                    }
                    else
                    {
                        dt = objGridRetr.GetExtDmnABContactDt(Convert.ToInt32(filter)
                                                            , txtFilter.Text.Trim());
                    }
                    
                    grdAddrBk.DataSource = dt;

                    // The toolbar search text becomes the grid's own filter expression over
                    // display name, company and address. Single quotes are doubled so the text
                    // stays inside the LIKE literal, e.g. O'Neil becomes O''Neil. Blank text
                    // clears any earlier filter.
                    if(String.IsNullOrWhiteSpace(txt.Text.Trim()))
                    {
                        grdAddrBk.MasterTableView.FilterExpression = string.Empty;
                    }
                    else
                    {
                        string filterExpr = string.Format(@"[xDisplayName] LIKE '%{0}%' OR [xCompanyName] LIKE '%{0}%' OR [xAddress] LIKE '%{0}%'"
                            , txt.Text.Trim().Replace("'", "''"));

                        grdAddrBk.MasterTableView.FilterExpression = filterExpr;
                    }
                }

            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, labeling);
                // Both catch blocks bind an empty table, so the grid renders with no rows after a
                // failure.
                grdAddrBk.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
                grdAddrBk.DataSource = new DataTable();
            }
        }

        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // Rebinding makes NeedDataSource read the search box again.
            grdAddrBk.Rebind();
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Move target buttons are recognised by a CommandName equal to the Move method number;
            // their Value is the target book ID and their Text is its name for the success
            // message. Other buttons carry the method number in Value.
            if ((e.Item as RadToolBarButton).CommandName.Trim().Equals(((int)RadToolBarFXCMethodType.Move).ToString()))
            {
                Move(Convert.ToInt32(e.Item.Value.Trim()), e.Item.Text);
            }
            else
            {
                int i = Convert.ToInt32(e.Item.Value.Trim());

                switch (i)
                {
                    case (int)RadToolBarMethodType.Delete:
                        Delete();
                        break;
                    case (int)RadToolBarMethodType.Refresh:
                        grdAddrBk.Rebind();
                        break;
                }
            }

            // The grid is rebound after every button, so Move and Delete results show at once.
            grdAddrBk.Rebind();
        }

        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // A client AJAX argument starting with "label" in any case carries a message after its
            // first five characters, e.g. "labelSaved" shows "Saved" as a non-error label; the
            // grid is then rebound. Other arguments are ignored.
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("label"))
            {
                string lbl = e.Argument.Trim().Substring("label".Length);
                if (!String.IsNullOrWhiteSpace(lbl)) labeling.SetLabel(lbl, false);
                grdAddrBk.Rebind();
            }
        }

        protected void txtFilter_TextChanged(object sender, EventArgs e)
        {
            // txtFilter is read only for categories outside the server-paged group.
            grdAddrBk.Rebind();
        }

        private void Move(int addrBookID, string addrBookTxt)
        {
            try
            {
                IUserManager objUser = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                // Selected contact IDs are read before the move; an empty selection is still sent
                // to MoveContactList.
                List<long> selList = GetSelectedList();

                objUser.MoveContactList(selList, addrBookID);
                
                // The ResultMoved resource is a format string with {0} for the target book name,
                // with an English fallback when the key is missing.
                labeling.SetLabel(string.Format(GetLocalResourceObject("ResultMoved") == null ?
                    "Selected contact(s) moved to {0} successfully." : GetLocalResourceObject("ResultMoved").ToString(),
                    addrBookTxt), false);
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
            }
        }

        private void Delete()
        {
            try
            {
                IUserManager objUser = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                List<long> selList = GetSelectedList();

                // Uses the same selected-ID list as Move; the success message comes from
                // ResultRemoved or its fallback.
                objUser.DeleteContactList(selList);

                labeling.SetLabel(GetLocalResourceObject("ResultRemoved") == null ?
                    "Contact(s) is deleted successfully." : GetLocalResourceObject("ResultRemoved").ToString() , false);
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
            }
        }

        private List<long> GetSelectedList()
        {
            List<long> selList = new List<long>();

            foreach (GridDataItem gd in grdAddrBk.SelectedItems)
            {
                // xContactID must parse as a 64-bit integer; a bad value throws FormatException,
                // which reaches the caller's generic catch and is shown on the label before
                // anything is moved or deleted.
                selList.Add(Convert.ToInt64(gd["xContactID"].Text.Trim()));
            }
            return selList;
        }
    }
}
