/*
 * Shows a tree of address books beside a paged grid of contacts, and keeps the contacts a user
 * checks across postbacks and across switches between books, so the whole set can be handed back
 * to client script. Page_Load fills the tree once. Clicking a node, searching or filtering rebinds
 * the grid through NeedDataSource, and the selected node's numeric Category decides the data
 * source and the visible columns. ItemDataBound re-checks rows already held in the ViewState list,
 * and CheckGrdSelection folds the current rows' check states into that list, keyed by address ID
 * or sequence number depending on category. Toolbar command 0 serializes the list into a delimited
 * string for returnData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

using FXC3;
using FXC3.BP.IF.Dir;
using FXC3.Entity.Cfg;
using FXC3.Entity.Uti;
using FXC3.BP;

using FXC3.Log;
using FXC3.Entity.Fax;
using FXC3.Entity;
using System.Globalization;
using System.Threading;
using System.Data;
using FXC3.BP.IF.Retr;
using FXC3.BL.UT.Val;

namespace SelreLio.PrintDriverWin
{
    public partial class PrintDriverAddrBook : SessionManagementBase
    {
        private IObjRetrieval objRetr;
        /// <summary>
        /// Sort field and direction passed to the server-paged query for categories 0 and 4;
        /// nothing here changes them, so every request uses an empty field with Desc.
        /// </summary>
        private string orderByField = string.Empty;
        private OrderBy orderBySort = OrderBy.Desc;
        /// <summary>
        /// Set from the authenticated user on every Page_Load, which runs before the event handlers
        /// that pass it to the provider factories.
        /// </summary>
        private long _userID = 0;
        private int _itemCount = 0;
        private bool _isExt = true;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                _userID = authUser.UserID;

                // Non-positive IDs are rejected; the exception is caught below and its message is
                // written straight into the response.
                if (_userID <= 0)
                    throw new Exception("Invalid user!");

                // The tree is loaded from XML only on the first request; later requests rely on
                // the tree keeping its nodes and selection across postbacks.
                if (!Page.IsPostBack)
                {
                    #region Initialize BPs
                    objRetr = ProviderBP.CreateObjRetrieval(_userID);

                    List<UserConfig> conf = objRetr.GetUserGeneralSetting();
                    #endregion

                    IXmlRetrieval objXmlRetr = ProviderBP.CreateXmlRetrieval(_userID);

                    tvAddrBooks.LoadXmlString(objXmlRetr.GetAddrBooks());
                }
            }
            catch (Exception exc)
            {
                Response.Write(exc.Message);
            }
        }



        protected void tvAddrBooks_NodeClick(object o, RadTreeNodeEventArgs e)
        {
            grdAddrBookContacts.Rebind();
        }

        /// <summary>
        /// Picks the query, the paging mode and the visible columns from the selected node's
        /// Category, then reconciles selections. Any failure binds an empty table and shows a
        /// notification, so the page still renders.
        /// </summary>
        protected void grdAddrBookContacts_NeedDataSource(object source, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval objGridRetr = ProviderBP.CreateGridRetrieval(_userID);

                // CurrentPageIndex is zero-based while the paged query takes one-based pages, e.g.
                // index 2 is requested as page 3.
                int pageIndex = System.Convert.ToInt32(grdAddrBookContacts.CurrentPageIndex + 1);
                DataTable dt = new DataTable();
                RadTextBox radTxtBox = (RadTextBox)tlbbtnSearch.FindControl("txtSearch");

                string strAddrBookID = ((ControlItem)tvAddrBooks.SelectedNode).Value.Trim();
                int intCategory = System.Convert.ToInt32(tvAddrBooks.SelectedNode.Category.Trim());

                GridColumn gridCol = grdAddrBookContacts.Columns.FindByDataField("xSelectableContact");
                GridColumn gridCol2 = grdAddrBookContacts.Columns.FindByDataField("xDisplayName");
                GridColumn gridCol3 = grdAddrBookContacts.Columns.FindByDataField("xCompanyName");
                GridColumn gridCol4 = grdAddrBookContacts.Columns.FindByDataField("xAddress");

                // All four optional columns are hidden first, then each category turns on only the
                // ones its data fills.
                gridCol.Display = false;
                gridCol2.Display = false;
                gridCol3.Display = false;
                gridCol4.Display = false;

                // Categories 0 and 4 page on the server: only one page of rows is fetched, and
                // VirtualItemCount gives the grid the full total from the ItemCount the query
                // sets.
                if (intCategory == 0 || intCategory == 4)
                {
                    gridCol.Display = true;
                    dt = objGridRetr.GetMsgContactAddrDt(pageIndex, grdAddrBookContacts.PageSize, orderByField, orderBySort, Convert.ToInt32(strAddrBookID), radTxtBox.Text.Trim(), 0);
                    grdAddrBookContacts.AllowCustomPaging = true;
                    grdAddrBookContacts.DataSource = dt;
                    grdAddrBookContacts.VirtualItemCount = objGridRetr.ItemCount;

                    // A requested page past the last one falls back to page 1: with 45 items and a
                    // page size of 20 there are ceil(2.25) = 3 pages, so page 4 reloads page 1.
                    // With 0 items the page count is 0, so page 1 also triggers the reload.
                    if (pageIndex > Math.Ceiling(System.Convert.ToDouble(objGridRetr.ItemCount) / System.Convert.ToDouble(grdAddrBookContacts.PageSize)))
                    {
                        grdAddrBookContacts.CurrentPageIndex = 0;
                        dt = objGridRetr.GetMsgContactAddrDt(1, grdAddrBookContacts.PageSize, orderByField, orderBySort, Convert.ToInt32(strAddrBookID), radTxtBox.Text.Trim(), 0);
                        grdAddrBookContacts.DataSource = dt;
                        grdAddrBookContacts.VirtualItemCount = objGridRetr.ItemCount;
                    }
                }
                else
                {
                    // Other categories return every row at once and the grid pages and filters
                    // them in memory.
                    grdAddrBookContacts.AllowCustomPaging = false;
                    if (intCategory == 1)
                    {
                        gridCol.Display = true;
                        dt = objGridRetr.GetSharedContactAddrDt();
                    }
                    else if (intCategory == 5)
                    {
                        gridCol2.Display = true;
                        gridCol3.Display = true;
                        gridCol4.Display = true;
                        dt = objGridRetr.GetExchContactsDt(strAddrBookID);
                    }
                    else
                    {
                        gridCol2.Display = true;
                        gridCol3.Display = true;
                        gridCol4.Display = true;
                        // This branch also sends the separate txtFilter text to the query, besides
                        // the toolbar search applied below as a filter expression.
                        dt = objGridRetr.GetExtDmnABContactDt(Convert.ToInt32(strAddrBookID), txtFilter.Text.Trim());
                    }

                    grdAddrBookContacts.DataSource = dt;

                    // An empty search clears any filter expression left over from an earlier
                    // search.
                    if (string.IsNullOrWhiteSpace(radTxtBox.Text.Trim()))
                    {
                        grdAddrBookContacts.MasterTableView.FilterExpression = string.Empty;
                    }
                    else
                    {
                        if (intCategory == 1)
                        {
                            // Single quotes are doubled so the text stays inside the quoted LIKE
                            // literal, e.g. O'Brien becomes '%O''Brien%'.
                            string filter = string.Format("[xSelectableContact] LIKE '%{0}%'", radTxtBox.Text.Trim().Replace("'", "''"));
                            grdAddrBookContacts.MasterTableView.FilterExpression = filter;
                        }
                        else
                        {
                            //Filter multiple datafield
                            string filter = string.Format("[xDisplayName] LIKE '%{0}%' OR [xCompanyName] LIKE '%{0}%' OR [xAddress] LIKE '%{0}%'", radTxtBox.Text.Trim().Replace("'", "''"));
                            grdAddrBookContacts.MasterTableView.FilterExpression = filter;
                        }
                    }
                }

                // Runs after the data source is set. It folds the rows' check states into the
                // saved list against the node stored in hfSelectedNode, then stores the current
                // node.
                CheckGrdSelection();
            }
            catch (FXCException exc)
            {
                HandleFXCException(exc);
                grdAddrBookContacts.DataSource = new DataTable();
            }
            catch (Exception exc)
            {
                notification.SetNotification(exc.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdAddrBookContacts.DataSource = new DataTable();
            }
        }

        /// <summary>
        /// Command 0 passes the saved selection to the client function returnData; other command
        /// values do nothing here.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int intCommandID = System.Convert.ToInt32(((ControlItem)e.Item).Value.Trim());

            if (intCommandID == 0)
            {
                // Records checks made since the last postback first, otherwise rows ticked on the
                // current page would be missing from the list.
                CheckGrdSelection();

                List<Address> addrList = SelectedAddressList;

                if (addrList.Count == 0)
                {
                    string strNoSelectionMsg = "No selection is made!";
                    notification.SetNotification(strNoSelectionMsg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
                else
                {
                    // Each address becomes 13 fields, each followed by &&, and each record ends
                    // with !!. Free-text fields wrap & and ! in backslashes so they cannot be read
                    // as separators, e.g. the name Smith & Co! is sent as Smith \&\ Co\!\.
                    StringBuilder sb = new StringBuilder();

                    for (int i = 0; i < addrList.Count; i++)
                    {
                        sb.AppendFormat("{0}&&", addrList[i].AddrBookID);
                        sb.AppendFormat("{0}&&", addrList[i].AddressID);
                        sb.AppendFormat("{0}&&", addrList[i].Seq);
                        sb.AppendFormat("{0}&&", addrList[i].AddressTypeID);
                        sb.AppendFormat("{0}&&", addrList[i].Name.Replace("&", "\\&\\").Replace("!", "\\!\\"));
                        sb.AppendFormat("{0}&&", addrList[i].CompanyName.Replace("&", "\\&\\").Replace("!", "\\!\\"));
                        sb.AppendFormat("{0}&&", addrList[i].CanonicalAddress.Replace("&", "\\&\\").Replace("!", "\\!\\"));
                        sb.AppendFormat("{0}&&", addrList[i].DisplayAddress.Replace("&", "\\&\\").Replace("!", "\\!\\"));
                        sb.AppendFormat("{0}&&", addrList[i].IsRRSOn);
                        sb.AppendFormat("{0}&&", addrList[i].IsRRFOn);
                        sb.AppendFormat("{0}&&", addrList[i].ContactTypeID);
                        sb.AppendFormat("{0}&&", addrList[i].NotifyAddress.Replace("&", "\\&\\").Replace("!", "\\!\\"));
                        sb.AppendFormat("{0}&&", addrList[i].ContactID);
                        sb.Append("!!");
                    }

                    // JavaScriptStringEncode escapes quotes and backslashes, so the payload can
                    // sit inside the single-quoted argument of the script that runs after the AJAX
                    // response.
                    AjaxManager.ResponseScripts.Add(string.Format("returnData('{0}')", HttpUtility.JavaScriptStringEncode(sb.ToString())));
                }
            }
        }

        protected void grid_ColumnCreated(object sender, GridColumnCreatedEventArgs e)
        {
            // Wrapping every bound value in nobr keeps cell text on one line.
            if (e.Column is GridBoundColumn)
            {
                ((GridBoundColumn)e.Column).DataFormatString = "<nobr>{0}</nobr>";
            }
        }

        /// <summary>
        /// For each data row this wires the checkbox script, blanks stray cell text, re-selects
        /// rows held in the saved list and masks the shown address. The header row's checkbox gets
        /// the select-all script instead.
        /// </summary>
        protected void grid_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = e.Item as GridDataItem;
                CheckBox chkSelect = (CheckBox)item["select"].Controls[0];
                chkSelect.Attributes.Add("onclick", "chk_OnCheck();");

                int intCategory = System.Convert.ToInt32(tvAddrBooks.SelectedNode.Category.Trim());

                foreach (GridColumn gridCol in e.Item.OwnerTableView.Columns)
                {
                    // A cell whose bound value renders as the DataRowView type name is emptied
                    // instead of showing that text.
                    if (item[gridCol].Text.Trim().Equals("System.Data.DataRowView"))
                    {
                        item[gridCol].Text = string.Empty;
                    }
                }

                #region If "Select All" clicked
                // When the client has set hfSelectAll to 1, every row on the page is shown
                // selected without consulting the saved list.
                if (hfSelectAll.Value.Trim().Equals("1"))
                    item.Selected = true;
                else //If "Select All" not clicked, checked the selected "Address Selector"
                {
                    List<Address> addrList = SelectedAddressList;

                    foreach (Address addr in addrList)
                    {
                        if (((ControlItem)tvAddrBooks.SelectedNode).Value.Trim().Equals(addr.AddrBookID.Trim()))
                        {
                            // A row matches a saved address by xAddressID for categories 0, 1 and
                            // 4, and by xSeq for 2, 3 and anything above 4. SelectedAddressList
                            // and CheckGrdSelection use the same rule and must stay in step with
                            // it.
                            if (((intCategory < 2 || intCategory == 4) && item["xAddressID"].Text.Replace("&nbsp;", "").Trim().Equals(addr.AddressID.Trim()))
                                || ((intCategory == 2 || intCategory == 3 || intCategory > 4) && (item["xSeq"].Text.Trim().Replace("&nbsp;", "").Equals(addr.Seq.ToString()))))
                            {
                                e.Item.Selected = true;
                                break;
                            }
                        }
                    }
                }
                #endregion

                #region Hide the password
                // Categories 0, 1 and 4 show the contact in xSelectableContact and the others in
                // xAddress. Only that column goes through DataManipulate.HidePassword with the key
                // pwd, and the result also becomes the tooltip.
                string strAddr = (intCategory == 0 || intCategory == 1 || intCategory == 4) ? item["xSelectableContact"].Text.Trim() : item["xAddress"].Text.Trim();

                string strHiddenPasswordString = DataManipulate.HidePassword(strAddr, "pwd");

                if (intCategory == 0 || intCategory == 1 || intCategory == 4)
                {
                    item["xSelectableContact"].Text = strHiddenPasswordString;
                    item["xSelectableContact"].ToolTip = strHiddenPasswordString;
                }
                else
                {
                    item["xAddress"].Text = strHiddenPasswordString;
                    item["xAddress"].ToolTip = strHiddenPasswordString;
                }
                #endregion
            }
            else if (e.Item is GridHeaderItem)
            {
                GridHeaderItem headerItem = (GridHeaderItem)e.Item;
                CheckBox chkSelect = (CheckBox)headerItem["select"].Controls[0];
                chkSelect.Attributes.Add("onclick", "chkHdr_OnCheck(this);");
            }
        }

        protected void tvAddrBooks_NodeExpand(object o, RadTreeNodeEventArgs e)
        {
            try
            {
                // Expanding a category 2 node adds the domain address books as children that reuse
                // the parent's icon; each child's category and value come from the returned TvNode
                // entries.
                if (e.Node.Category.Equals("2") || e.Node.Category.Equals("5")) //Domain or Exchange AB
                {
                    IXmlRetrieval objXmlRetr = ProviderBP.CreateXmlRetrieval(_userID);

                    List<TvNode> tvNodeExtAB = new List<TvNode>();

                    if (e.Node.Category.Equals("2"))
                        tvNodeExtAB = objXmlRetr.GetDomainAddrBook();
                    else if (e.Node.Category.Equals("5")) //Exchange AB
                    {
                    }

                    if (tvNodeExtAB.Count > 0)
                    {
                        foreach (TvNode node in tvNodeExtAB)
                        {
                            RadTreeNode newNode = new RadTreeNode();
                            newNode.Category = node.Category;
                            newNode.Text = node.Name;
                            newNode.Value = node.Value;
                            newNode.ImageUrl = e.Node.ImageUrl;

                            e.Node.Nodes.Add(newNode);
                        }
                    }
                }
            }
            catch (FXCException exc)
            {
                HandleFXCException(exc);
            }
            catch (Exception exc)
            {
                notification.SetNotification(exc.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        private void HandleFXCException(FXCException fxcEx)
        {
            string msg = fxcEx.Description;
            // Prefers a localized message from the ActionError or GeneralError global resources
            // keyed by ErrorCodeRef, and falls back to the exception's Description when no
            // resource exists.
            if (this.GetGlobalResourceObject((fxcEx.IsActionError ? "ActionError" : "GeneralError"), fxcEx.ErrorCodeRef) != null)
                msg = this.GetGlobalResourceObject((fxcEx.IsActionError ? "ActionError" : "GeneralError"), fxcEx.ErrorCodeRef).ToString();

            notification.SetNotification(msg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
        }

        protected override void InitializeCulture()
        {
            // Culture comes from the lang request value and defaults to en-US when that value is
            // absent or empty.
            string culture = "en-US";

            if (Request["lang"] != null)
            {
                if (!string.IsNullOrEmpty(Request["lang"].ToString()))
                {
                    culture = Request["lang"].ToString();
                }
            }

            // CreateSpecificCulture turns a neutral name such as fr into a specific culture for
            // formatting, while the UI culture takes the name as given; an unknown name throws
            // here.
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(culture);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);

            base.InitializeCulture();
        }

        private string GetUserSettingValue(List<UserConfig> list, string configID)
        {
            // Matches configID case-insensitively and ignores surrounding spaces. List.Find
            // returns null when nothing matches, so a missing ID throws when ConfigValue is read.
            return list.Find(delegate(UserConfig uc) { return uc.ConfigID.ToUpperInvariant().Trim().Equals(configID.ToUpperInvariant().Trim()); }).ConfigValue;
        }

        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            grdAddrBookContacts.Rebind();
        }

        protected void txtFilter_TextChanged(object sender, EventArgs e)
        {
            grdAddrBookContacts.Rebind();
        }

        /// <summary>
        /// The selection saved across postbacks and books, kept in ViewState under Addresses.
        /// Reading it also drops entries of the selected book whose row is on the grid but
        /// unchecked; when nothing is stored, a new empty list is returned without being saved.
        /// </summary>
        private List<Address> SelectedAddressList
        {
            get
            {
                object obj = this.ViewState["Addresses"];

                if (obj == null)
                    return new List<Address>();

                List<Address> addrList = obj as List<Address>;
                List<Address> removeList = new List<Address>();

                foreach (Address addr in addrList)
                {
                    if (((ControlItem)tvAddrBooks.SelectedNode).Value.Trim().Equals(addr.AddrBookID.Trim()))
                    {
                        int intCategory = System.Convert.ToInt32(tvAddrBooks.SelectedNode.Category.Trim());

                        foreach (GridDataItem item in grdAddrBookContacts.Items)
                        {
                            if (item.Selected == false)
                            {
                                if (((intCategory < 2 || intCategory == 4) && item["xAddressID"].Text.Trim().Equals(addr.AddressID.Trim()))
                                    || ((intCategory == 2 || intCategory == 3 || intCategory > 4) && item["xSeq"].Text.Trim().Equals(addr.Seq.ToString())))
                                {
                                    removeList.Add(addr);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Removal waits until after the scan, because removing inside the foreach over
                // addrList would invalidate its enumerator.
                foreach (Address addr in removeList)
                {
                    addrList.Remove(addr);
                }

                return addrList;
            }
            set
            {
                this.ViewState["Addresses"] = value;
            }
        }

        /// <summary>
        /// Reconciles each grid row with the saved list for SelectedNode. A checked row with no
        /// saved entry is added, and a saved entry whose row is unchecked is removed. The list is
        /// then written back and hfSelectedNode is set to the tree's current node, so the next call
        /// compares rows against the book they were loaded for.
        /// </summary>
        private void CheckGrdSelection()
        {
            List<Address> addrList = SelectedAddressList;

            foreach (GridDataItem item in grdAddrBookContacts.Items)
            {
                bool isNew = true;
                bool isRemove = false;
                int intCount = 0;

                int intCategory = System.Convert.ToInt32(SelectedNode.Category.Trim());
                int i = 0;
                foreach (Address addr in addrList)
                {
                    if (((ControlItem)SelectedNode).Value.Trim().Equals(addr.AddrBookID.Trim()))
                    {
                        if (((intCategory < 2 || intCategory == 4) && item["xAddressID"].Text.Trim().Equals(addr.AddressID.Trim()))
                                    || ((intCategory == 2 || intCategory == 3 || intCategory > 4) && item["xSeq"].Text.Trim().Equals(addr.Seq.ToString())))
                        {
                            isNew = false;

                            if (item.Selected == false)
                            {
                                isRemove = true;
                                // i counts every saved entry, not just those of this book, so it
                                // is the entry's real index for RemoveAt below.
                                intCount = i;
                            }

                            break;
                        }
                    }

                    i++;
                }

                if (item.Selected == true)
                {
                    if (isNew == true)
                    {
                        Address addr = new Address();
                        addr.AddrBookID = ((ControlItem)SelectedNode).Value.Trim();
                        // Only the key column for the row's category is kept and the other key
                        // stays empty. &nbsp; is stripped because empty cells render it as text.
                        // Categories other than 0, 1 and 4 always get ContactTypeID 1.
                        addr.AddressID = (intCategory < 2 || intCategory == 4) ? item["xAddressID"].Text.Replace("&nbsp;", "").Trim() : string.Empty;
                        addr.Seq = (intCategory == 2 || intCategory == 3 || intCategory > 4) ? item["xSeq"].Text.Replace("&nbsp;", "").Trim() : string.Empty;
                        addr.AddressTypeID = item["xAddressTypeID"].Text.Replace("&nbsp;", "").Trim();
                        addr.Name = item["xDisplayName"].Text.Replace("&nbsp;", "").Trim();
                        addr.CompanyName = item["xCompanyName"].Text.Replace("&nbsp;", "").Trim();
                        addr.CanonicalAddress = item["xCanonicalAddress"].Text.Replace("&nbsp;", "").Trim();
                        addr.DisplayAddress = item["xDisplayAddress"].Text.Replace("&nbsp;", "").Trim();
                        addr.IsRRSOn = item["xIsRRSOn"].Text.Replace("&nbsp;", "").Trim();
                        addr.IsRRFOn = item["xIsRRFOn"].Text.Replace("&nbsp;", "").Trim();
                        addr.ContactTypeID = (intCategory < 2 || intCategory == 4) ? item["xContactTypeID"].Text.Replace("&nbsp;", "").Trim() : "1";
                        addr.NotifyAddress = item["xNotifyAddress"].Text.Replace("&nbsp;", "").Trim();
                        addr.ContactID = item["xContactID"].Text.Replace("&nbsp;", "").Trim();

                        addrList.Add(addr);
                    }
                }

                if (isRemove == true)
                {
                    addrList.RemoveAt(intCount);
                }
            }

            SelectedAddressList = addrList;
            hfSelectedNode.Value = ((ControlItem)tvAddrBooks.SelectedNode).Value.Trim();
        }

        /// <summary>
        /// Returns the book last recorded by CheckGrdSelection, looked up by value in the tree, or
        /// the tree's current selection when nothing has been recorded yet.
        /// </summary>
        private RadTreeNode SelectedNode
        {
            get
            {
                if (string.IsNullOrWhiteSpace(hfSelectedNode.Value))
                    return tvAddrBooks.SelectedNode;
                else
                    return tvAddrBooks.FindNodeByValue(hfSelectedNode.Value.Trim(), true);
            }
        }
    }
}
