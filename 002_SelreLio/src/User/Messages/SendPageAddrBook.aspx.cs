/*
 * Lets a user choose message recipients from a tree of address books and a grid of contacts, then
 * returns the chosen contacts to the calling send page through a client script. Page_Load fills
 * the tree from XML and builds the filter dropdown. Expanding a domain or exchange node loads its
 * children, and grdAddrBook_NeedDataSource picks the retrieval call and the visible columns from
 * the selected node's Category. The selection survives postbacks in ViewState["Addresses"].
 * CheckGrdSelection merges the grid's checked rows into it, and the SelectedAddressList getter
 * drops rows that are shown but unchecked. Rows match saved addresses by AddressID for categories
 * 0, 1 and 4, by Seq for all others, and only within the address book ID of the node.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using WelsaRix.Common;
using System.Data;
using System.Web.Services;
using Telerik.Web.UI;
using System.Web.UI.WebControls;
using System.ServiceModel;
using System.Collections;
using FXC3.Entity;
using System.Collections.Generic;
using System.Text;

using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Uti;
using FXC3.Entity.Msg;


using FXC3.BL.Data;


namespace SelreLio.User.Messages
{
    public class SendPageAddrBook : SessionManagementBase
    {
        #region Controls

        protected HtmlForm frmUsrAddrBk;
        protected RadScriptBlock sb;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnAddRecpt;
        protected RadToolBarButton tlbbtnSearch;
        protected RadToolBarButton tlbbtnSelectAll;
        protected RadToolBarButton tlbbtnDeselectAll;
        protected RadToolBarButton tlbbtnFilter;
        protected RadToolBarSplitButton tlbddlFilter;
        protected RadToolBarButton tlbbtnAll;
        protected ValidationSummary vs;
        protected FXCNotification notification;
        protected Panel pnlData;
        protected RadTreeView tvAddrBook;
        protected Label lblFilter;
        protected RadTextBox txtFilter;
        protected SelreLio.Common.UserControl.FXGrid grdAddrBook;
        protected HiddenField hfSelectAll;
        protected HiddenField hfSelectedNode;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;

        #endregion

        #region Private Variables

        /// <summary>
        /// Set by grdAddrBook_SortCommand just before it rebinds, and read only by the server-paged
        /// GetMsgContactAddrDt calls in grdAddrBook_NeedDataSource. As plain fields they are not
        /// kept between requests.
        /// </summary>
        private string orderByField = string.Empty;
        private OrderBy orderBySort = OrderBy.UnOrderBy;

        /// <summary>
        /// Delegator user ID from the "delg" query value. It stays 0 when the value is absent or
        /// does not parse, and any value above 0 makes every retrieval factory on this page use it
        /// instead of authUser.UserID.
        /// </summary>
        private long delg = 0;

        #endregion

        #region Private Properties

        /// <summary>
        /// Get or Set the saved selected node in the treeview
        /// </summary>
        private RadTreeNode SelectedNode
        {
            // hfSelectedNode is written at the end of CheckGrdSelection, so it names the node the
            // grid rows were last checked against. Selection bookkeeping then compares rows
            // against that node rather than one the user has just clicked, and falls back to the
            // tree's current selection only when the field is blank.
            get
            {
                if (System.String.IsNullOrWhiteSpace(hfSelectedNode.Value))
                    return this.tvAddrBook.SelectedNode;
                else
                    return this.tvAddrBook.FindNodeByValue(hfSelectedNode.Value.Trim(), true);
            }
        }

        #endregion

        #region Protected Functions and Events

        protected void Page_Load(Object sender, EventArgs e)
        {
            try
            {
                // check if a delegated user
                if (Request.QueryString["delg"] != null)
                    long.TryParse(Request.QueryString["delg"].Trim(), out delg);

                if (!this.IsPostBack)
                {
                    // page size
                    this.grdAddrBook.PageSize = this.authUser.DefaultPageSize;
                    this.grdAddrBook.PagerStyle.PageButtonCount = 3;

                    string selectedNode = string.Empty;

                    // build xml 
                    IXmlRetrieval xmlRet = ProviderBP.CreateXmlRetrieval(delg > 0 ? delg : this.authUser.UserID);
                    // The XML is built for the delegator when delg is positive, otherwise for the
                    // signed-in user.
                    this.tvAddrBook.LoadXmlString(xmlRet.GetAddrBooks());

                    // This relies on the XML from GetAddrBooks leaving one node selected after
                    // loading.
                    selectedNode = this.tvAddrBook.SelectedNode.Value;

                    // check to see if the item from previous selection set in the main send page 
                    // still exists in the address book or not
                    if (this.tvAddrBook.FindNodeByValue(selectedNode) != null)
                        this.tvAddrBook.FindNodeByValue(selectedNode).Selected = true;
                    
                    // put filter for PROD (7) or EXCH (8)
                    RetrieveTypes rft = Request.QueryString["rf"] == null ? RetrieveTypes.Prod : RetrieveTypes.Exch;
                    IDictionary types = DataRetrieval.GetUserDataSources(this.authUser.UserID, rft);
                    types = Localize.AddrTypeList(types);
                    // Each data source becomes a dropdown button with CommandName "filter" and its
                    // dictionary key as Value. tlbMenu_ButtonClick later stores that key as the
                    // active filter.
                    foreach (DictionaryEntry entry in types)
                    {
                        RadToolBarButton button = new RadToolBarButton();
                        button.Text = entry.Value.ToString();
                        button.ToolTip = entry.Value.ToString();
                        button.Value = entry.Key.ToString();
                        button.CommandName = "filter";
                        this.tlbddlFilter.Buttons.Add(button);
                    }

                    // set default selected filter
                    this.ViewState["selectedFilter"] = 0;

                }
            }
            catch (FXC3.FXCException fex)
            {
                // FXCException is shown through the notification control; every other exception
                // propagates out of the page.
                this.HandleException(fex, this.notification);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads children on demand for the two node categories the tree does not fill up front.
        /// Category "2" takes its children from GetDomainAddrBook and "5" from GetExchAddrBook.
        /// </summary>
        protected void tvAddrBook_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            try
            {
                if (e.Node.Category.Equals("2") || e.Node.Category.Equals("5"))
                {
                    // get the xml
                    IXmlRetrieval xmlRet = ProviderBP.CreateXmlRetrieval(delg > 0 ? delg : this.authUser.UserID);
                    List<TvNode> childs = new List<TvNode>();

                    if (e.Node.Category.Equals("2"))
                    {
                        childs = xmlRet.GetDomainAddrBook();
                    }
                    else if (e.Node.Category.Equals("5"))
                    {
                        childs = xmlRet.GetExchAddrBook();
                    }

                    if (childs.Count > 0)
                    {
                        foreach (TvNode node in childs)
                        {
                            // Children keep the category, name and value supplied by the retrieval
                            // and reuse the parent's icon.
                            RadTreeNode newNode = new RadTreeNode() { Category = node.Category, Text = node.Name, Value = node.Value, ImageUrl = e.Node.ImageUrl };
                            e.Node.Nodes.Add(newNode);
                        }
                    }

                    // Clearing the tree selection and picking the first child makes that child
                    // tvAddrBook.SelectedNode, which the next grid bind reads.
                    if (e.Node.Nodes.Count > 0)
                    {
                        e.Node.TreeView.UnselectAllNodes();
                        e.Node.Nodes[0].Selected = true;
                    }
                }
            }
            catch (FXC3.FXCException fex)
            {
                this.HandleException(fex, this.notification);
            }
            catch (System.Exception ex)
            {
                throw ex;

            }
        }

        /// <summary>
        /// For data rows this method wires the row checkbox to the client handler and pre-checks
        /// the row. It then replaces the visible contact text with the output of HidePassword. For
        /// the header row it only wires the select-all checkbox.
        /// </summary>
        protected void grdAddrBook_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                // Select all item in the grid if needed
                GridDataItem item = e.Item as GridDataItem;
                CheckBox checkbox = (CheckBox)item["select"].Controls[0];
                checkbox.Attributes.Add("onclick", "chk_OnCheck();");

                // Category decides both how rows are matched and which column holds the contact
                // text.
                int node = Convert.ToInt32(this.tvAddrBook.SelectedNode.Category.Trim());

                string selectAll = string.Empty;

                // selectAll stays empty when the node carries no attributes.
                if (this.tvAddrBook.SelectedNode.Attributes.Count > 0)
                    selectAll = this.tvAddrBook.SelectedNode.Attributes["SelectAll"];


                // Either flag set to "1" checks every row without looking at the saved list.
                if (this.hfSelectAll.Value.Trim().Equals("1") || selectAll.Trim().Equals("1"))
                    item.Selected = true;
                else
                {
                    List<Address> list = this.SelectedAddressList;
                    foreach (Address addr in list)
                    {
                        // Only addresses saved under the selected node's ID are candidates.
                        if (this.tvAddrBook.SelectedNode.Value.Trim().Equals(addr.AddrBookID.Trim()))
                        {
                            // private, shared and company group == compare address id
                            // other groups == compare seq
                            if (((node < 2 || node == 4)
                                && item["xAddressID"].Text.Replace("&nbsp;", "").Trim().Equals(addr.AddressID.Trim()))

                                || ((node >= 2 && node != 4)
                                && item["xSeq"].Text.Replace("&nbsp;", "").Trim().Equals(addr.Seq.ToString())))
                            {
                                // select the item in the grid
                                e.Item.Selected = true;
                                break;
                            }
                        }

                    }
                }

                // The column chosen here matches the one grdAddrBook_NeedDataSource makes visible:
                // xSelectableContact for categories 0, 1 and 4, and xAddress for the rest.
                string contact = (node == 0 || node == 1 || node == 4)
                    ? item["xSelectableContact"].Text.Trim() : item["xAddress"].Text.Trim();
                string newAddress = FXC3.BL.UT.Val.DataManipulate.HidePassword(contact, "pwd");

                // The HidePassword result replaces both the cell text and its tooltip, so the raw
                // value shows in neither.
                if (node == 0 || node == 1 || node == 4)
                {
                    item["xSelectableContact"].Text = newAddress;
                    item["xSelectableContact"].ToolTip = newAddress;
                }
                else
                {
                    item["xAddress"].Text = newAddress;
                    item["xAddress"].ToolTip = newAddress;
                }
            }
            else if (e.Item is GridHeaderItem)
            {
                // select all / unselect all chkbox when click on header item
                GridHeaderItem item = (GridHeaderItem)e.Item;
                // The header checkbox passes itself to chkHdr_OnCheck so the client can check or
                // clear every row.
                CheckBox checkbox = (CheckBox)item["select"].Controls[0];
                checkbox.Attributes.Add("onclick", "chkHdr_OnCheck(this);");
            }
        }

        protected void grdAddrBook_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            // Cancelling stops the grid's built-in sort. The sort is applied instead by storing
            // the field and direction and rebinding, which feeds them to the server-paged query.
            e.Canceled = true;

            this.orderByField = e.SortExpression;
            // A NewSortOrder that is neither Ascending nor Descending, such as after a third
            // header click, maps to OrderBy.UnOrderBy.
            this.orderBySort = e.NewSortOrder == GridSortOrder.Ascending
                                ? OrderBy.Asc : e.NewSortOrder == GridSortOrder.Descending
                                ? OrderBy.Desc : OrderBy.UnOrderBy;

            GridSortExpression sortExpr = new GridSortExpression();
            sortExpr.SortOrder = e.NewSortOrder;
            sortExpr.FieldName = e.SortExpression;

            // The sort expressions are replaced with a single one so the header shows only the
            // current column's sort indicator.
            this.grdAddrBook.MasterTableView.SortExpressions.Clear();
            this.grdAddrBook.MasterTableView.SortExpressions.AddSortExpression(sortExpr);
            this.grdAddrBook.Rebind();
        }

        /// <summary>
        /// Picks a retrieval and column layout from the selected node's Category. Categories 0 and
        /// 4 use server-side paging with the toolbar search text passed to the query. All other
        /// categories load their full set, which the grid pages and filters itself through
        /// FilterExpression.
        /// </summary>
        protected void grdAddrBook_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval gridRetr = ProviderBP.CreateGridRetrieval(delg > 0 ? delg : this.authUser.UserID);

                // The grid's page index starts at 0, while the retrieval expects it to start at 1.
                int pageIndex = this.grdAddrBook.CurrentPageIndex + 1;
                DataTable dt = new DataTable();


                // txtSearch lives inside the toolbar search button's template, so it is found
                // through that button.
                RadTextBox txtSearch = (RadTextBox)this.tlbbtnSearch.FindControl("txtSearch");

                int selectedFilter = int.Parse(this.ViewState["selectedFilter"].ToString());

                string selectedNode = this.tvAddrBook.SelectedNode.Value.Trim();
                int node = Convert.ToInt32(this.tvAddrBook.SelectedNode.Category.Trim());

                // gridview column properties
                GridColumn gridContact = this.grdAddrBook.Columns.FindByDataField("xSelectableContact");
                GridColumn gridDisplayName = this.grdAddrBook.Columns.FindByDataField("xDisplayName");
                GridColumn gridCompanyName = this.grdAddrBook.Columns.FindByDataField("xCompanyName");
                GridColumn gridAddress = this.grdAddrBook.Columns.FindByDataField("xAddress");

                // All four switchable columns are hidden first, and each branch below re-shows
                // only its own.
                gridContact.Display = false;
                gridDisplayName.Display = false;
                gridCompanyName.Display = false;
                gridAddress.Display = false;

                // private and company have same column properties
                if (node == 0 || node == 4)
                {
                    gridContact.Display = true;

                    //common method will be used by both private and company group,
                    //therefore no address in the URL
                    dt = gridRetr.GetMsgContactAddrDt(pageIndex, this.grdAddrBook.PageSize, this.orderByField,
                        this.orderBySort,
                        Convert.ToInt32(selectedNode), txtSearch.Text.Trim(), selectedFilter);

                    // Custom paging makes the grid show VirtualItemCount as the total, while dt
                    // holds only one page.
                    this.grdAddrBook.AllowCustomPaging = true;

                    this.grdAddrBook.DataSource = dt;
                    // ItemCount is read after the GetMsgContactAddrDt call above, so it reflects
                    // that query.
                    this.grdAddrBook.VirtualItemCount = gridRetr.ItemCount;

                    // check to see if the pagesize is bigger than main page size while change node
                    // this would result exception for invalid page size
                    if (pageIndex > Math.Ceiling(Convert.ToDouble(gridRetr.ItemCount) / Convert.ToDouble(this.grdAddrBook.PageSize)))
                    {
                        this.grdAddrBook.CurrentPageIndex = 0;
                        dt = gridRetr.GetMsgContactAddrDt(1, this.grdAddrBook.PageSize, this.orderByField,
                            this.orderBySort,
                            Convert.ToInt32(selectedNode), txtSearch.Text.Trim(), selectedFilter);
                        this.grdAddrBook.DataSource = dt;
                    }
                }
                else
                {
                    // Here the whole result set is bound, and the grid does its own paging and
                    // filtering.
                    this.grdAddrBook.AllowCustomPaging = false;

                    if (node == 1)
                    {
                        // shared group only
                        gridContact.Display = true;

                        dt = gridRetr.GetSharedContactAddrDt(selectedFilter);
                    }
                    else if (node == 5)
                    {
                        // exchange address book
                        gridDisplayName.Display = true;
                        gridCompanyName.Display = true;
                        gridAddress.Display = true;

                        // The exchange branch passes the node value as a string, while the other
                        // calls convert it to an int.
                        dt = gridRetr.GetExchContactsDt(selectedNode, selectedFilter);
                    }
                    else
                    {
                        gridDisplayName.Display = true;
                        gridCompanyName.Display = true;
                        gridAddress.Display = true;

                        // sample directory group and ldap directory group
                        dt = gridRetr.GetExtDmnABContactDt(Convert.ToInt32(selectedNode), this.txtFilter.Text.Trim(),
                            selectedFilter);
                    }

                    this.grdAddrBook.DataSource = dt;

                    // will get the filter from the main search function
                    if (string.IsNullOrWhiteSpace(txtSearch.Text.Trim()))
                    {
                        this.grdAddrBook.MasterTableView.FilterExpression = string.Empty;
                    }
                    else
                    {
                        // Single quotes are doubled so the search text stays inside the quoted
                        // LIKE pattern of the filter expression.
                        string searchText = txtSearch.Text.Trim().Replace("'", "''");

                        if (node == 1)
                        {
                            // For example, searching for O'Neil in the shared group gives
                            // [xSelectableContact] LIKE '%O''Neil%'.
                            string filter = string.Format("[xSelectableContact] LIKE '%{0}%'", searchText);
                            this.grdAddrBook.MasterTableView.FilterExpression = filter;
                        }
                        else
                        {
                            string filter = string.Format("[xDisplayName] LIKE '%{0}%' OR [xCompanyName] LIKE '%{0}%' OR [xAddress] LIKE '%{0}%'", searchText);
                            this.grdAddrBook.MasterTableView.FilterExpression = filter;
                        }
                    }

                }


                // This stores the check states of the rows now held in grdAddrBook.Items into the
                // saved list. It then records the tree's selected node in hfSelectedNode for later
                // comparisons.
                this.CheckGrdSelection();
            }
            catch (FXC3.FXCException fex)
            {
                this.HandleException(fex, this.notification);
                // On failure an empty table is bound, so the grid shows no rows instead of keeping
                // the earlier data.
                this.grdAddrBook.DataSource = new DataTable();
            }
            catch (System.Exception e1)
            {
                this.notification.SetNotification(e1.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                this.grdAddrBook.DataSource = new DataTable();
            }
        }

        protected void tlbMenu_ButtonClick(Object sender, RadToolBarEventArgs e)
        {
            // This conversion runs before the filter check, so every toolbar button's Value,
            // including the filter buttons built from data source keys, must parse as an integer.
            int tlbCommand = Convert.ToInt32(e.Item.Value.Trim());

            // filter selection
            if ((e.Item as RadToolBarButton).CommandName.Trim().Equals("filter"))
            {
                // The chosen data source key becomes the filter for every later bind until another
                // filter is picked.
                this.ViewState["selectedFilter"] = e.Item.Value;
                this.grdAddrBook.Rebind();
                return;
            }

            // AddRecipt
            if (tlbCommand == 0)
            {
                // before we do anything, check to see if the grid item has been selected or not.
                this.CheckGrdSelection();

                List<Address> list = this.SelectedAddressList;

                if (list.Count == 0)
                {
                    // The local resource "ResultZeroSel" is used when present; otherwise the
                    // built-in English text is shown.
                    string resultZeroSel = this.GetLocalResourceObject("ResultZeroSel") == null ? "No selection is made!" : GetLocalResourceObject("ResultZeroSel").ToString().Trim();
                    string notifyZeroSel = resultZeroSel;

                    this.notification.SetNotification(notifyZeroSel, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
                else
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // Each address is written as 13 fields, each followed by "&&", and each
                    // address ends with "!!". In text fields, "&" and "!" are wrapped as \&\ and
                    // \!\ so they cannot be taken for separators. For example, Name "A&B" is
                    // written as A\&\B&&.
                    for (int i = 0; i < list.Count; i++)
                    {
                        sb.AppendFormat("{0}&&", list[i].AddrBookID);
                        sb.AppendFormat("{0}&&", list[i].AddressID);
                        sb.AppendFormat("{0}&&", list[i].Seq);
                        sb.AppendFormat("{0}&&", list[i].AddressTypeID);
                        sb.AppendFormat("{0}&&", list[i].Name.Replace("&", @"\&\").Replace("!", @"\!\"));
                        sb.AppendFormat("{0}&&", list[i].CompanyName.Replace("&", @"\&\").Replace("!", @"\!\"));
                        sb.AppendFormat("{0}&&", list[i].CanonicalAddress.Replace("&", @"\&\").Replace("!", @"\!\"));                        
                        sb.AppendFormat("{0}&&", list[i].DisplayAddress.Replace("&", @"\&\").Replace("!", @"\!\"));
                        sb.AppendFormat("{0}&&", list[i].IsRRSOn);
                        sb.AppendFormat("{0}&&", list[i].IsRRFOn);
                        sb.AppendFormat("{0}&&", list[i].ContactTypeID);
                        sb.AppendFormat("{0}&&", list[i].NotifyAddress.Replace("&", @"\&\").Replace("!", @"\!\"));
                        sb.AppendFormat("{0}&&", list[i].ContactID);
                        sb.Append("!!");
                    }

                    // use ajax to pass the array back to the main page
                    this.ajxManager.ResponseScripts.Add(string.Format("returnData(\"{0}\")", sb.ToString().Replace(@"\", @"\\").Replace(@"'", @"\'").Replace("\"", @"\""")));
                }
            }
        }

        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // search the contact, rebind the datagridview
            this.grdAddrBook.Rebind();
        }

        protected void txtFilter_TextChanged(object sender, EventArgs e)
        {
            // search the contact from reference(LDAP/SAMPLE) group, rebind the datagridview
            this.grdAddrBook.Rebind();
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Brings the saved selection in line with the rows in grdAddrBook. A checked row with no
        /// saved match is added as a new Address, and a saved match whose row is unchecked is
        /// removed. The result is written back, and the tree's selected node is recorded in
        /// hfSelectedNode. A row is added only when no match was found and removed only when one
        /// was, so removeIdx is still valid after an add.
        /// </summary>
        private void CheckGrdSelection()
        {
            List<Address> list = this.SelectedAddressList;

            // loop through 
            foreach (GridDataItem item in this.grdAddrBook.Items)
            {
                bool addToList = true;
                bool removeFromList = false;

                int removeIdx = 0;

                // get the node type to verify the contacts from the array list
                int node = Convert.ToInt32(this.SelectedNode.Category.Trim());

                //use for loop on the arraylist
                for (int idx = 0; idx < list.Count; idx++)
                {
                    // A match must belong to the same address book as SelectedNode, and then
                    // either AddressID (categories 0, 1, 4) or Seq (others) must be equal.
                    if (this.SelectedNode.Value.Trim().Equals(list[idx].AddrBookID.Trim()))
                    {
                        // private, shared and company group == compare address id
                        // other groups == compare seq
                        if (((node < 2 || node == 4)
                            && item["xAddressID"].Text.Trim().Equals(list[idx].AddressID.Trim()))

                            || ((node >= 2 && node != 4)
                            && item["xSeq"].Text.Trim().Equals(list[idx].Seq.ToString())))
                        {
                            addToList = false;

                            if (!item.Selected)
                            {
                                removeFromList = true;
                                removeIdx = idx;

                            }

                            break;
                        }

                    }
                }

                if (item.Selected && addToList)
                {
                    // assigned propertie to original object
                    Address o = new Address() { AddrBookID = this.SelectedNode.Value.Trim() };
                    // For categories 0, 1 and 4 only AddressID is filled and Seq is empty. For the
                    // others it is the reverse, so each address carries exactly the key its
                    // category matches on.
                    o.AddressID = (node < 2 || node == 4) ? item["xAddressID"].Text.Replace("&nbsp;", "").Trim() : string.Empty;

                    o.Seq = (node < 2 || node == 4) ? string.Empty : item["xSeq"].Text.Replace("&nbsp;", "").Trim();
     
                    o.AddressTypeID =  item["xAddressTypeID"].Text.Replace("&nbsp;", "").Trim();
                    o.Name = item["xDisplayName"].Text.Replace("&nbsp;", "").Trim();
                    o.CompanyName = item["xCompanyName"].Text.Replace("&nbsp;", "").Trim();
                    o.CanonicalAddress = item["xCanonicalAddress"].Text.Replace("&nbsp;", "").Trim();
                    o.DisplayAddress = item["xDisplayAddress"].Text.Replace("&nbsp;", "").Trim();
                    o.IsRRSOn = item["xIsRRSOn"].Text.Replace("&nbsp;", "").Trim();
                    o.IsRRFOn = item["xIsRRFOn"].Text.Replace("&nbsp;", "").Trim();
                    // Categories other than 0, 1 and 4 always get ContactTypeID "1".
                    o.ContactTypeID = (node < 2 || node == 4) ? item["xContactTypeID"].Text.Replace("&nbsp;", "").Trim() : "1";
                    o.NotifyAddress = item["xNotifyAddress"].Text.Replace("&nbsp;", "").Trim();
                    o.ContactID = item["xContactID"].Text.Replace("&nbsp;", "").Trim();

                    list.Add(o);

                }

                if (removeFromList)
                {
                    list.RemoveAt(removeIdx);
                }

            }

            this.SelectedAddressList = list;
            // The tree's current selection is stored, and from then on SelectedNode resolves to
            // this node until the next call.
            this.hfSelectedNode.Value = this.tvAddrBook.SelectedNode.Value.Trim();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The getter returns the saved list, less any addresses of SelectedNode whose row is
        /// present in the grid and unchecked. With nothing saved it returns a new empty list, which
        /// stays unsaved until the setter is called. For example, with A and B saved for the node
        /// and the grid showing A checked and B unchecked, it returns [A].
        /// </summary>
        private List<Address> SelectedAddressList
        {
            get
            {
                object list = ViewState["Addresses"];
                if (list == null)
                    return new List<Address>();
                else
                {
                    List<Address> listCurrent = list as List<Address>;
                    List<Address> addToRemove = new List<Address>();

                    foreach (Address addr in listCurrent)
                    {
                        if (this.SelectedNode.Value.Trim().Equals(addr.AddrBookID.Trim()))
                        {

                            int node = Convert.ToInt32(this.SelectedNode.Category.Trim());

                            foreach (GridDataItem item in this.grdAddrBook.Items)
                            {
                                if (!item.Selected)
                                {
                                    // private, shared and company group == compare address id
                                    // other groups == compare seq
                                    if (((node < 2 || node == 4)
                                        && item["xAddressID"].Text.Trim().Equals(addr.AddressID.Trim()))

                                        || ((node >= 2 && node != 4)
                                        && item["xSeq"].Text.Trim().Equals(addr.Seq.ToString())))
                                    {
                                        //remove from the list 
                                        addToRemove.Add(addr);
                                        break;

                                    }
                                }
                            }
                        }
                    }

                    // Removal happens after the scan because the foreach above cannot change
                    // listCurrent while it walks it.
                    foreach (Address o in addToRemove)
                    {
                        listCurrent.Remove(o);
                    }

                    return listCurrent;
                }
            }
            set
            {
                // The list lives in ViewState, so Address values must be serializable for it to
                // round-trip between postbacks.
                this.ViewState["Addresses"] = value;
            }
        }

        #endregion

    }
}
