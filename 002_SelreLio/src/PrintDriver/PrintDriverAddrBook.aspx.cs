/*
 * Server page that shows a user's address books in a tree and their contacts in a grid, lets the
 * user tick contacts across books and pages, and hands the ticked contacts to the client-side
 * returnData function as one delimited string. Page_Load checks the requested user against the
 * session and loads the tree. NeedDataSource picks the data source, paging mode and visible
 * columns from the selected node's Category number. CheckGrdSelection and SelectedAddressList keep
 * the ticked rows in the view state under "Addresses", keyed by book and by AddressID or Seq
 * depending on node type. ItemDataBound re-ticks rows from that list on each bind, and toolbar
 * button 0 serializes the list. hfSelectedNode carries the node whose rows were last recorded from
 * one postback to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Globalization;
using log4net;
using Telerik.Web.UI;
using FXC3.BP;
using FXC3.BP.IF.Retr;
using FXC3;
using FXC3.Entity.Cfg;
using FXC3.Entity.Uti;
using FXC3.BL.UT.Val;
using System.Web.UI.WebControls;
using System.Text;

namespace SelreLio.PrintDriver
{
    public partial class PrintDriverAddrBook : System.Web.UI.Page
    {
        /// <summary>
        /// Set only on the first, non-postback load; on later requests it stays null.
        /// </summary>
        private IObjRetrieval objRetr;

        /// <summary>
        /// Handle the Page_Load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any failure here, including a non-numeric xuserid rejected by long.Parse, is only
            // shown as a notification, and the page goes on with the rest of its lifecycle.
            try
            {
                // long.Equals(object) is true only for a boxed long with the same value, so a
                // missing session entry, or one stored as another numeric type, fails the check
                // below.
                if (Request["xuserid"] != null)
                    _userID = long.Parse(Request["xuserid"].Trim());
                else
                    throw new Exception("Invalid user!");
                // Only the user whose send screen this browser opened (PrintDriverUI keeps it in the session).
                if (!_userID.Equals(Session["PDUserID"]))
                    throw new Exception("Invalid user!");

                // The tree is loaded only once; on postbacks its nodes, including children added
                // in NodeExpand, come from the control's own persisted state.
                if (!Page.IsPostBack)
                {
                    objRetr = FXC3.BP.ProviderBP.CreateObjRetrieval(_userID);
                    List<UserConfig> cfgList = objRetr.GetUserGeneralSetting();
                    IXmlRetrieval xmlRetr = ProviderBP.CreateXmlRetrieval(_userID);
                    // Each tree node's Value is compared with Address.AddrBookID, and its Category
                    // is parsed as the node type by the grid handlers.
                    tvAddrBooks.LoadXmlString(xmlRetr.GetAddrBooks());
                }
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Handle the NodeClick event of the address book tree
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        protected void tvAddrBooks_NodeClick(object o, RadTreeNodeEventArgs e)
        {
        }

        /// <summary>
        /// Bind data and update grid footer item
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        protected void grdAddrBookContacts_NeedDataSource(object source, GridNeedDataSourceEventArgs e)
        {
            #region Bind data source for address book contacts grid
            try
            {
                IGridRetrieval objGrd = ProviderBP.CreateGridRetrieval(_userID);
                // Grid pages are 0-based while the retrieval call takes a 1-based page, so grid
                // page 0 is requested as page 1.
                int pageindex = grdAddrBookContacts.CurrentPageIndex + 1;
                DataTable dt = new DataTable();
                RadTextBox txtSearch = (RadTextBox)tlbbtnSearch.FindControl("txtSearch");
                string nodeValue = tvAddrBooks.SelectedNode.Value.Trim();
                // Category must parse as an integer; otherwise Convert throws, and the generic
                // catch shows the message and binds an empty table.
                int nodeType = Convert.ToInt32 (tvAddrBooks.SelectedNode.Category.Trim());
                GridColumn gcol1 = grdAddrBookContacts.Columns.FindByDataField("xSelectableContact");
                GridColumn gcol2 = grdAddrBookContacts.Columns.FindByDataField("xDisplayName");
                GridColumn gcol3 = grdAddrBookContacts.Columns.FindByDataField("xCompanyName");
                GridColumn gcol4 = grdAddrBookContacts.Columns.FindByDataField("xAddress");
                // All four optional columns are hidden first, so each branch below only switches
                // on the ones it needs.
                gcol1.Display = false;
                gcol2.Display = false;
                gcol3.Display = false;
                gcol4.Display = false;

                // Types 0 and 4 page and search on the retrieval side: only one page of rows is
                // fetched, with the search text, and VirtualItemCount tells the grid how many rows
                // exist in total.
                if (nodeType == 0 || nodeType == 4)
                {
                    gcol1.Display = true;
                    dt = objGrd.GetMsgContactAddrDt(pageindex, grdAddrBookContacts.PageSize, orderByField, orderBySort, Convert.ToInt32(nodeValue), txtSearch.Text.Trim(), 0);
                    grdAddrBookContacts.AllowCustomPaging = true;
                    grdAddrBookContacts.DataSource = dt;
                    grdAddrBookContacts.VirtualItemCount = objGrd.ItemCount;
                    // If the requested page lies past the last page, the grid returns to its first
                    // page and page 1 is refetched. For example, ItemCount 45 and PageSize 20 give
                    // Ceiling(2.25) = 3 pages, so page 4 is refetched as page 1. With ItemCount 0
                    // the limit is 0, so page 1 is also refetched.
                    if (pageindex > Math.Ceiling(Convert.ToDouble(objGrd.ItemCount) / Convert.ToDouble(grdAddrBookContacts.PageSize)))
                    {
                        grdAddrBookContacts.CurrentPageIndex = 0;
                        dt = objGrd.GetMsgContactAddrDt(1, grdAddrBookContacts.PageSize, orderByField, orderBySort, Convert.ToInt32(nodeValue), txtSearch.Text.Trim(), 0);
                        grdAddrBookContacts.DataSource = dt;
                        grdAddrBookContacts.VirtualItemCount = objGrd.ItemCount;
                    }
                }
                else
                {
                    // All other types load the whole book into one DataTable and let the grid page
                    // and filter it in memory.
                    grdAddrBookContacts.AllowCustomPaging = false;
                    if (nodeType == 1)
                    {
                        gcol1.Display = true;
                        dt = objGrd.GetSharedContactAddrDt();
                    }
                    else if (nodeType == 5)
                    {
                        gcol2.Display = true;
                        gcol3.Display = true;
                        gcol4.Display = true;
                        // Type 5 passes the node value unconverted. Every type other than 0, 1, 4
                        // and 5 falls to the branch below, which converts the value to an integer
                        // and also passes txtFilter.
                        dt = objGrd.GetExchContactsDt(nodeValue);
                    }
                    else {
                        gcol2.Display = true;
                        gcol3.Display = true;
                        gcol4.Display = true;
                        dt = objGrd.GetExtDmnABContactDt(Convert.ToInt32(nodeValue), txtFilter.Text.Trim());
                    }                    
                    grdAddrBookContacts.DataSource = dt;
                    // For in-memory types the search box becomes a grid filter expression; an
                    // empty box clears any filter left by an earlier search.
                    if (string.IsNullOrWhiteSpace(txtSearch.Text.Trim()))
                    {
                        grdAddrBookContacts.MasterTableView.FilterExpression = string.Empty;
                    }
                    else
                    {
                        if (nodeType == 1)
                        {
                            // Type 1 rows are searched only in xSelectableContact, the one column
                            // shown for them. For example, the search text 50% yields
                            // [xSelectableContact] LIKE '%50[%]%'.
                            string strFilter = string.Format("[xSelectableContact] LIKE '%{0}%'", EscapeFilterValue(txtSearch.Text.Trim()));
                            grdAddrBookContacts.MasterTableView.FilterExpression = strFilter;
                        }
                        else
                        {
                            string strFilter = string.Format("[xDisplayName] LIKE '%{0}%' OR [xCompanyName] LIKE '%{0}%' OR [xAddress] LIKE '%{0}%'", EscapeFilterValue(txtSearch.Text.Trim()));
                            grdAddrBookContacts.MasterTableView.FilterExpression = strFilter;
                        }
                    }
                }
                // Records the tick state of the rows currently in grdAddrBookContacts.Items into
                // the view state list, so ticks are kept across paging, searching and switching
                // books.
                CheckGrdSelection();
            }
            catch (FXCException ex)
            {
                HandleFXCException(ex);
                // Binding an empty table lets the grid still render, without rows, after an error.
                grdAddrBookContacts.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdAddrBookContacts.DataSource = new DataTable();
            }
            #endregion
        }

        /// <summary>
        /// Escape a search text for use inside a LIKE filter expression
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeFilterValue(string value)
        {
            // Brackets, asterisks and percent signs have special meaning in a DataColumn LIKE
            // pattern, so each is wrapped in brackets to match literally; a single quote is
            // doubled because the value sits inside a quoted literal. For example, O'Neil [x]
            // becomes O''Neil [[]x[]]. A null value throws at value.Length.
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                if (ch == '[' || ch == ']' || ch == '*' || ch == '%')
                    sb.Append('[').Append(ch).Append(']');
                else if (ch == '\'')
                    sb.Append("''");
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Escape a contact value for use inside a script string literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeScriptValue(string value)
        {
            // Order matters here: & and ! are first wrapped as \&\ and \!\, then every backslash
            // is doubled, then quotes are escaped. For example, a&b becomes a\&\b, then a\\&\\b,
            // which the script literal reads back as a\&\b, so a value never holds the bare && or
            // !! used as delimiters in tlbMenu_ButtonClick. Any </ becomes <\/ so a value cannot
            // end an enclosing script element.
            return value.Replace("&", "\\&\\").Replace("!", "\\!\\").Replace("\\", "\\\\").Replace("'", "\\'").Replace("</", "<\\/");
        }

        /// <summary>
        /// Handle tool bar button clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            #region Tool bar button click event
            // The item Value must be numeric or Convert throws, and nothing here catches it; only
            // value 0 has a case, and any other value does nothing.
            int menuid = Convert.ToInt32(e.Item.Value.Trim());

            switch (menuid)
            {
                // Add selected contacts 
                case 0:
                    // Captures ticks on the rows now shown before the list is read, so those rows
                    // are included in what is returned.
                    CheckGrdSelection();
                    List<Address> addrLst = this.SelectedAddressList;
                    if (addrLst.Count == 0)
                    {
                        string msg = "No selection is made!";
                        notification.SetNotification(msg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                    }
                    else
                    {
                        StringBuilder sbAddrInfo = new StringBuilder();
                        // Each address becomes 13 fields, each followed by &&, and the record ends
                        // with !!. For example, one address yields
                        // book&&id&&seq&&type&&name&&company&&canonical&&display&&rrs&&rrf&&contacttype&&notify&&contactid&&!!.
                        // Only the five text fields go through EscapeScriptValue; IDs and flags
                        // are written unescaped.
                        for (int idx = 0; idx < addrLst.Count; idx++)
                        {
                            sbAddrInfo.AppendFormat("{0}&&", addrLst[idx].AddrBookID);
                            sbAddrInfo.AppendFormat("{0}&&", addrLst[idx].AddressID);
                            sbAddrInfo.AppendFormat("{0}&&", addrLst[idx].Seq);
                            sbAddrInfo.AppendFormat("{0}&&", addrLst[idx].AddressTypeID);
                            sbAddrInfo.AppendFormat("{0}&&", EscapeScriptValue(addrLst[idx].Name));
                            sbAddrInfo.AppendFormat("{0}&&", EscapeScriptValue(addrLst[idx].CompanyName));
                            sbAddrInfo.AppendFormat("{0}&&", EscapeScriptValue(addrLst[idx].CanonicalAddress));
                            sbAddrInfo.AppendFormat("{0}&&", EscapeScriptValue(addrLst[idx].DisplayAddress));
                            sbAddrInfo.AppendFormat("{0}&&", addrLst[idx].IsRRSOn);
                            sbAddrInfo.AppendFormat("{0}&&", addrLst[idx].IsRRFOn);
                            sbAddrInfo.AppendFormat("{0}&&", addrLst[idx].ContactTypeID);
                            sbAddrInfo.AppendFormat("{0}&&", EscapeScriptValue(addrLst[idx].NotifyAddress));
                            sbAddrInfo.AppendFormat("{0}&&", addrLst[idx].ContactID);
                            sbAddrInfo.Append("!!");
                        }

                        // The whole string goes inside single quotes in the script call, which is
                        // why the text fields were escaped for a script literal.
                        AjaxManager.ResponseScripts.Add(
                            string.Format("returnData('{0}')",
                            sbAddrInfo.ToString()));
                    }
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Handle the ColumnCreated event of grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void grid_ColumnCreated(object sender, GridColumnCreatedEventArgs e)
        {
            #region Handle the ColumnCreated event of grid
            // Applies only to bound columns created through this event; wrapping each value in
            // nobr keeps the cell on one line.
            if (e.Column is GridBoundColumn)
            {
                (e.Column as GridBoundColumn).DataFormatString = "<nobr>{0}</nobr>";
            }
            #endregion
        }

        //To process the different column in different address book grid
        protected void grid_ItemDataBound(object sender, GridItemEventArgs e)
        {
            #region Handle the ItemDataBound event of grid
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                // Expects a column named "select" whose first control is a CheckBox; each tick
                // runs the client function chk_OnCheck.
                CheckBox checkBox = (CheckBox)dataItem["select"].Controls[0];
                checkBox.Attributes.Add("onclick", "chk_OnCheck();");
                int nodeType = Convert.ToInt32(tvAddrBooks.SelectedNode.Category.Trim());

                foreach (GridColumn column in e.Item.OwnerTableView.Columns)
                {
                    // Cells whose text is the literal type name System.Data.DataRowView are
                    // blanked.
                    if (dataItem[column].Text.Trim().Equals("System.Data.DataRowView"))
                    {
                        dataItem[column].Text = string.Empty;
                    }
                }

                // When hfSelectAll holds 1, every row is shown ticked without consulting the
                // stored list.
                if (hfSelectAll.Value.Trim().Equals("1")) //If all menbers are selected
                    dataItem.Selected = true;
                else
                {
                    List<Address> lstAddr = this.SelectedAddressList;
                    foreach (Address addr in lstAddr)
                    {
                        // A row matches a stored address from the same book on AddressID for types
                        // 0, 1 and 4, and on Seq for every other type, the same key that
                        // CheckGrdSelection stores. &nbsp; is stripped because empty cells render
                        // it. For example, a type 2 row with xSeq 7 matches a stored entry whose
                        // Seq is 7 and whose AddressID is empty.
                        if (tvAddrBooks.SelectedNode.Value.Trim().Equals(addr.AddrBookID.Trim()) &&
                            ((nodeType >= 2 && nodeType != 4) ||
                            (dataItem["xAddressID"].Text.Replace("&nbsp;","").Trim().Equals(addr.AddressID.Trim()))) &&
                            ((nodeType < 2 || nodeType == 4) ||
                            (dataItem["xSeq"].Text.Replace("&nbsp;","").Trim().Equals(addr.Seq.ToString()))))
                        {
                            e.Item.Selected = true;
                            break;
                        }
                    }
                }

                // The visible contact sits in xSelectableContact for types 0, 1 and 4 and in
                // xAddress otherwise; the value returned by DataManipulate.HidePassword with "pwd"
                // replaces both the cell text and its tooltip.
                string strContact = (nodeType == 0 || nodeType == 1 || nodeType == 4) ? dataItem["xSelectableContact"].Text.Trim() : dataItem["xAddress"].Text.Trim();
                string unescapedStr = DataManipulate.HidePassword(strContact, "pwd");

                if (nodeType == 0 || nodeType == 1 || nodeType == 4)
                {
                    dataItem["xSelectableContact"].Text = unescapedStr;
                    dataItem["xSelectableContact"].ToolTip = unescapedStr;
                }
                else
                {
                    dataItem["xAddress"].Text = unescapedStr;
                    dataItem["xAddress"].ToolTip = unescapedStr;
                }

            }
            else if (e.Item is GridHeaderItem)
            {
                GridHeaderItem headerItem = (GridHeaderItem)e.Item;
                CheckBox chkSelect = (CheckBox)headerItem["select"].Controls[0];
                // The header tick box runs the client function chkHdr_OnCheck, passing itself.
                chkSelect.Attributes.Add("onclick", "chkHdr_OnCheck(this);");
            } // To process the select-all checkbox
            #endregion
        }

        //To download the guest contacts for each guest domain
        /// <summary>
        /// Download the domains' address book
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        protected void tvAddrBooks_NodeExpand(object o, RadTreeNodeEventArgs e)
        {
            #region Download the guest/exchange address book
            try
            {
                // Only categories 2 and 5 load children on expand; other nodes expand with what
                // the tree already holds.
                if (e.Node.Category.Equals("2")||e.Node.Category.Equals("5"))//Guest/Exchange domain node
                {
                    IXmlRetrieval xmlRetr = ProviderBP.CreateXmlRetrieval(_userID);
                    List<TvNode> domainList = new List<TvNode>();
                    if (e.Node.Category.Equals("2"))
                        domainList=xmlRetr.GetDomainAddrBook();
                    else if (e.Node.Category.Equals("5"))
                    {
                        domainList = xmlRetr.GetExchAddrBook();
                    }
                   
                    if (domainList.Count > 0)
                    {
                        foreach (TvNode item in domainList)
                        {
                            // Each child takes its category, name and value from the returned
                            // TvNode and reuses the parent's image.
                            RadTreeNode newNode = new RadTreeNode 
                            { Category = item.Category, Text = item.Name, Value = item.Value, ImageUrl = e.Node.ImageUrl};
                            e.Node.Nodes.Add(newNode);
                        }
                    }

                    // The count includes children already present; the first child becomes the
                    // only selected node, so the grid handlers reading tvAddrBooks.SelectedNode
                    // then work on it.
                    if (e.Node.Nodes.Count > 0)
                    {
                        e.Node.TreeView.UnselectAllNodes();
                        e.Node.Nodes[0].Selected = true;
                    }
                }
            }
            catch (FXCException ex)
            {
                HandleFXCException(ex);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
            #endregion
        }
        
        /// <summary>
        /// Handle FXCException here
        /// </summary>
        /// <param name="fxcEx"></param>
        private void HandleFXCException(FXCException fxcEx)
        {
            #region Handle FXCException, not page specific here
            string msgText = fxcEx.Description;
            // The message is looked up in the ActionError or GeneralError global resource by
            // ErrorCodeRef; if no entry exists, the exception's Description is shown.
            if (GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError", fxcEx.ErrorCodeRef) != null)
                msgText = GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError", fxcEx.ErrorCodeRef).ToString();

            notification.SetNotification(msgText, FXCNotification.icon.delete,
                FXCNotification.Position.TopRight, -5, 5);
            #endregion
        }

        /// <summary>
        /// Intialize the Culture with the settings from the browser
        /// </summary>
        protected override void InitializeCulture()
        {
            #region Intialize the Culture with the settings from the browser

            // Defaults to en-US when lang is absent or empty; an unknown culture name throws here,
            // and nothing in this method catches it.
            string culture = "en-US";
            if (Request["lang"] != null)
            {
                if (!string.IsNullOrEmpty(Request["lang"].ToString()))
                {
                    culture = Request["lang"].ToString();
                }
            }
            // Formatting uses a specific culture, since CreateSpecificCulture maps a neutral name
            // such as fr to a specific one, while the UI culture takes the name as given.
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(culture);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            base.InitializeCulture();
            #endregion
        }

        /// <summary>
        /// Get configue value from user settings
        /// </summary>
        /// <param name="list"></param>
        /// <param name="configID"></param>
        /// <returns></returns>
        private string GetUserSettingValue(List<UserConfig> list, string configID)
        {
            #region Get configue value from user settings

            // Compares IDs ignoring case and surrounding spaces and returns the first match; if
            // none matches, Find returns null and reading ConfigValue throws
            // NullReferenceException.
            return list.Find(uc => uc.ConfigID.ToUpperInvariant().Trim().Equals(configID.ToUpperInvariant().Trim())).ConfigValue;

            #endregion
        }

        #region SelectedAddressList
        /// <summary>
        /// Get/Set selected address list stored in ViewState
        /// </summary>
        private List<Address> SelectedAddressList
        {
            get
            {
                // Until CheckGrdSelection first saves a list, an empty list is returned and
                // nothing is stored.
                object obj = this.ViewState["Addresses"];

                if (obj == null)
                    return new List<Address>();

                // selection is the same object held in the view state, so the removals below
                // change the stored list as well.
                List<Address> selection = obj as List<Address>;
                List<Address> removals = new List<Address>();

                foreach (Address addr in selection)
                {
                    if (tvAddrBooks.SelectedNode.Value.Trim().Equals(addr.AddrBookID.Trim()))
                    {
                        int nodeType=Convert.ToInt32(tvAddrBooks.SelectedNode.Category.Trim());
                        foreach (GridDataItem gridDataItem in grdAddrBookContacts.Items)
                        {
                            // An address from the tree's selected book is dropped when any
                            // unticked grid row carries its key (AddressID for types 0, 1 and 4,
                            // Seq otherwise).
                            if (!gridDataItem.Selected && ((nodeType >= 2 && nodeType != 4) ||(gridDataItem["xAddressID"].Text.Trim().Equals(addr.AddressID.Trim())) )&&
                                ((nodeType < 2 || nodeType == 4)||gridDataItem["xSeq"].Text.Trim().Equals(addr.Seq.ToString())))
                            {
                                removals.Add(addr);
                                break;
                            }
                        }
                    }
                }

                // Removal waits until the loop ends because a List cannot change while foreach
                // enumerates it.
                foreach (Address removal in removals)
                {
                    selection.Remove(removal);
                }

                return selection;
            }
            set
            {
                this.ViewState["Addresses"] = value;
            }
        }
        #endregion

        /// <summary>
        /// Go search because the search text has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            #region Go search because the search text has changed
            grdAddrBookContacts.Rebind();
            #endregion
        }

        protected void txtFilter_TextChanged(object sender, EventArgs e)
        {
            grdAddrBookContacts.Rebind();
        }

        #region CheckGrdSelection()
        /// <summary>
        /// Stores the selected entries in the view state
        /// It works on the using the CurrentPageIndex and also on the grid filter.
        /// </summary>
        private void CheckGrdSelection()
        {
            List<Address> list = SelectedAddressList;

            // Uses the node saved in hfSelectedNode by the previous call, or the tree's selection
            // on the first call, so grid rows are keyed to that book rather than to a node picked
            // since.
            int nodeType = Convert.ToInt32(SelectedNode.Category.Trim());
            foreach (GridDataItem item in grdAddrBookContacts.Items)
            {
                bool stInsert = true;
                bool stRemove = false;
                int stIdx = 0;
                int idx = 0;
                // Looks for the stored entry for this row; stInsert clears when one exists, and
                // stIdx records its position if the row is now unticked.
                foreach (Address it in list)
                {
                    if (SelectedNode.Value.Trim().Equals(it.AddrBookID.Trim()) && ((nodeType >= 2 && nodeType != 4) || (item["xAddressID"].Text.Trim().Equals(it.AddressID.Trim()))) &&
                            ((nodeType < 2 || nodeType == 4) || item["xSeq"].Text.Trim().Equals(it.Seq.ToString())))
                    {
                        stInsert = false;

                        if (!item.Selected)
                        {
                            stRemove = true;
                            stIdx = idx;
                        }
                        break;
                    }
                    idx++;
                }

                if (item.Selected)
                {
                    if (stInsert)
                    {
                        // A new entry keeps only the key for its type: AddressID for types 0, 1
                        // and 4, and Seq for other types, where the other key is left empty and
                        // ContactTypeID is fixed to 1. For example, a ticked type 2 row with xSeq
                        // 7 is stored with AddressID empty and Seq 7.
                        Address addr = new Address
                        {
                            AddrBookID = SelectedNode.Value.Trim(),
                            AddressID = (nodeType < 2 || nodeType == 4) ? item["xAddressID"].Text.Replace("&nbsp;", "").Trim() : string.Empty,
                            Seq = (nodeType >= 2 && nodeType != 4) ? item["xSeq"].Text.Replace("&nbsp;", "").Trim() : string.Empty,
                            AddressTypeID = item["xAddressTypeID"].Text.Replace("&nbsp;", "").Trim(),
                            Name = item["xDisplayName"].Text.Replace("&nbsp;", "").Trim(),
                            CompanyName = item["xCompanyName"].Text.Replace("&nbsp;", "").Trim(),
                            CanonicalAddress = item["xCanonicalAddress"].Text.Replace("&nbsp;", "").Trim(),
                            DisplayAddress = item["xDisplayAddress"].Text.Replace("&nbsp;", "").Trim(),
                            IsRRSOn = item["xIsRRSOn"].Text.Replace("&nbsp;", "").Trim(),
                            IsRRFOn = item["xIsRRFOn"].Text.Replace("&nbsp;", "").Trim(),
                            ContactTypeID = (nodeType < 2 || nodeType == 4) ? item["xContactTypeID"].Text.Replace("&nbsp;", "").Trim() : "1",
                            NotifyAddress = item["xNotifyAddress"].Text.Replace("&nbsp;", "").Trim(),
                            ContactID = item["xContactID"].Text.Replace("&nbsp;", "").Trim()
                        };
                        list.Add(addr);
                    }
                }
                else
                {
                    if (stRemove)
                    {
                        // stIdx is recomputed for each row, so this removal never shifts an index
                        // that a later row relies on.
                        list.RemoveAt(stIdx);
                    }
                }
            }

            // Saves the list and the current node, so the next call keys the grid rows to this
            // node.
            this.SelectedAddressList = list;
            hfSelectedNode.Value = tvAddrBooks.SelectedNode.Value.Trim();
        }
        private RadTreeNode SelectedNode
        {
            get
            {
                // An empty hidden field means no call has recorded a node yet, so the tree's own
                // selection is used.
                if (string.IsNullOrWhiteSpace(hfSelectedNode.Value))
                    return tvAddrBooks.SelectedNode;
                else
                    return tvAddrBooks.FindNodeByValue(hfSelectedNode.Value.Trim(), true);
            }
        }
        #endregion


        #region Variables

        /// <summary>
        /// Sort settings passed only to the server-paged query for types 0 and 4; nothing in this
        /// page changes them.
        /// </summary>
        private string orderByField = string.Empty;
        private OrderBy orderBySort = OrderBy.DESC;
        /// <summary>
        /// Set from xuserid in Page_Load, which runs before the grid, toolbar and tree handlers, so
        /// those handlers use the parsed ID.
        /// </summary>
        private long _userID = 0;
        private int _itemCount = 0;
        private bool _isExt = true;
        #endregion
    }


}
