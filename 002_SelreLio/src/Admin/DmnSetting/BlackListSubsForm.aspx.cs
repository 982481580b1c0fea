/*
 * Lets an admin choose which users subscribe to a black list publication, whose ID comes from the
 * "id" query string, by picking users in a grid per domain and checking whole domains in a tree.
 * Pending changes are kept across postbacks in view state as two lists: user IDs to subscribe, and
 * xBLsID values of existing subscriptions to drop. Each grid rebind first merges the current grid
 * selection into those lists through CheckSelection, then rebuilds the rows with GetDataSource so
 * earlier picks stay visible. On save, a final CheckSelection also walks the domain tree before
 * both lists go to BLSubscription in one call.
 */
using SelreLio.Common.UserControl;
using FXC3.BP;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Fax;
using System;
using System.Collections.Generic;
using System.Data;
using Telerik.Web.UI;

namespace SelreLio.Admin.DmnSetting
{
    public partial class BlackListSubsForm : AdminManagementBase
    {

        /// <summary>
        /// On first load only, fills the domain tree from XML, selects the admin's own domain when
        /// it is in the tree, sets the grid page size and marks domains that already subscribe.
        /// Postbacks rely on the controls' view state instead. FXC exceptions are shown in the
        /// notification control, and any other exception propagates.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {     
            try
            {
                if (!Page.IsPostBack)
                {
                    IXmlRetrieval xmlRetr = ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    tvDomain.LoadXml(xmlRetr.GetDomainList());
                    // The null check keeps Selected from being set when the admin's domain is
                    // absent from the tree, and GetDataSource later needs a selected node.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                    {
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    }
                    grdBLSub.PageSize = authUser.DefaultPageSize;
                    // Must run after LoadXml, because it finds tree nodes by their value.
                    CheckDomainSubscription();

                }//end If not postback

            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }//end sub

        /// <summary>
        /// Checks every tree node whose domain already subscribes to the publication and gives it
        /// Category "1". CheckTreeView treats a checked node with Category "1" as unchanged, so
        /// these domains are not resent on save. Empty IDs in the returned list are skipped.
        /// </summary>
        private void CheckDomainSubscription()
        {
            FXC3.BP.IF.Retr.IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
            List<string> dmnList = objRetr.GetDomainListSubsByBLPub(Convert.ToInt64(Request.QueryString["id"].Trim()));
            foreach (string dmnid in dmnList)
            {
                if (!string.IsNullOrEmpty(dmnid))
                {
                    RadTreeNode dmnNode = tvDomain.FindNodeByValue(dmnid);
                    dmnNode.Checked = true;
                    dmnNode.Category = "1";
                }
            }
        }//end sub

        /// <param name="val">if val equals 1 - save and return; 2 - save and close </param>
        private void Save(int val)
        {
            // The final check runs first so that the picks on the current grid page and the domain
            // checks in the tree are all in the two lists before they are sent.
            try
            {
                CheckSelection(true); //true -indicate final check                
                List<long> subsList = SubscribeList;
                List<long> unsubsList = UnsubscribeList;                
                FXC3.BP.IF.Dir.IAdminManager adminMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                adminMgr.BLSubscription(Convert.ToInt64(Request.QueryString["id"]), subsList, unsubsList);

                string msgPass = GetLocalResourceObject("ResultSaved") == null ? "Black list publication has been subscribed to selected user(s)." : GetLocalResourceObject("ResultSaved").ToString();
                // CloseWin is queued for both save modes, and val is passed along so the client
                // script receives the mode.
                ajxManager.ResponseScripts.Add(string.Format("CloseWin({0}, '{1}','ok')", val, msgPass));
                notification.SetNotification(msgPass, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                
                // For save-and-return, the pending lists are cleared and the grid is reloaded from
                // the saved state. BindGridFirst is set around Rebind so that
                // grdBLSub_NeedDataSource skips CheckSelection, which would otherwise put the old
                // grid selection back into the cleared lists.
                if (val == 1)
                {
                    BindGridFirst = true;
                    SubscribeList = new List<long>();
                    UnsubscribeList = new List<long>();
                    grdBLSub.Rebind();
                    BindGridFirst = false;
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }//end sub

        /// <summary>
        /// Holds the user IDs of non-subscribers that will be subscribed on save, stored in view
        /// state. When nothing is stored, the getter returns a new list that is not saved, so
        /// callers must assign the list back after changing it.
        /// </summary>
        private List<long> SubscribeList
        {
            get
            {
                object o = ViewState["SubscribeList"];
                if (o == null)
                    return new List<long>();
                else
                    return (List<long>)o;
            }
            set
            {
                ViewState["SubscribeList"] = value;
            }
        }

        /// <summary>
        /// Holds the xBLsID values of existing subscriptions that will be removed on save. It uses
        /// the same view state storage and the same write-back rule as SubscribeList.
        /// </summary>
        private List<long> UnsubscribeList
        {
            get
            {
                object o = ViewState["UnsubscribeList"];
                if (o == null)
                    return new List<long>();
                else
                    return (List<long>)o;
            }
            set
            {
                ViewState["UnsubscribeList"] = value;
            }
        }

        /// <summary>
        /// Is true only while Save reloads the grid, and it tells grdBLSub_NeedDataSource not to
        /// merge the grid selection. It defaults to false.
        /// </summary>
        private bool BindGridFirst
        {
            get
            {
                object o = ViewState["BindGridFirst"];
                if (o == null)
                    return false;
                else
                    return (bool)o;
            }
            set
            {
                ViewState["BindGridFirst"] = value;
            }
        }

        /// <summary>
        /// Merges the selection of the rows currently in the grid into the pending lists. A
        /// selected non-subscriber is added to the subscribe list, and a selected subscriber is
        /// taken off the unsubscribe list. An unselected subscriber is added to the unsubscribe
        /// list and removed from the subscribe list, and an unselected non-subscriber is removed
        /// from the subscribe list. Returning a row to its stored state therefore cancels its
        /// pending change.
        /// </summary>
        private void CheckSelection(bool finalCheck)
        {
            List<long> subsList = SubscribeList;
            List<long> unsubsList = UnsubscribeList;

            foreach (GridDataItem item in grdBLSub.Items)
            {               
                // The cells are read as rendered text, so the xUserID, xIsBLSubscriber and xBLsID
                // columns must render values that parse as long or bool.
                long userID = Convert.ToInt64(item["xUserID"].Text.Trim());
                long blsID = 0;
                if (item.Selected)
                {
                    if (!Convert.ToBoolean(item["xIsBLSubscriber"].Text.Trim()))
                    {                       
                        if (!FoundUserInList(subsList, userID))
                            subsList.Add(userID);
                    }
                    else
                    {                        
                        blsID = Convert.ToInt64(item["xBLsID"].Text.Trim());
                        if (FoundUserInList(unsubsList, blsID))
                            unsubsList.Remove(blsID);
                    }
                }//end if selected
                else
                {
                    if (Convert.ToBoolean(item["xIsBLSubscriber"].Text.Trim()))
                    {                        
                        if (FoundUserInList(subsList, userID))
                            subsList.Remove(userID);
                        blsID = Convert.ToInt64(item["xBLsID"].Text.Trim());
                        if (!FoundUserInList(unsubsList, blsID))
                            unsubsList.Add(blsID);
                    }
                    else
                    {
                        if (FoundUserInList(subsList, userID))
                            subsList.Remove(userID);
                    }
                }//end else-if of selected
            }//end for
            
            // The tree is walked only on save, because that walk queries the users of every
            // changed domain.
            if (finalCheck) //final check need to recursive into node child
            {
                IGridRetrieval grdRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);
                CheckTreeView(tvDomain.Nodes, grdRetr, ref subsList, ref unsubsList);                        
            }
            // Written back so that view state holds the lists even when the getters returned new,
            // unsaved lists.
            SubscribeList = subsList;
            UnsubscribeList = unsubsList;
        }

        /// <summary>
        /// Visits every node recursively. For each domain whose check state differs from its loaded
        /// state, it applies the domain-wide choice to all users of that domain. A node is
        /// processed when it is checked but its Category is not "1", or when it is unchecked with a
        /// nonblank Category. Children are always visited, whether or not their parent was
        /// processed.
        /// </summary>
        private void CheckTreeView(RadTreeNodeCollection nodes, IGridRetrieval grdRetr, ref List<long> subsList, ref List<long> unsubsList)
        {
            foreach (RadTreeNode subNode in nodes)
            {
                if ((subNode.Checked && !subNode.Category.Equals("1")) || //indicated as not subscribed or editted 
                    (!subNode.Checked && !string.IsNullOrWhiteSpace(subNode.Category.Trim()))) //when backspace or empty variable
                {
                    // The empty search text returns every user of the domain, not only those
                    // matching the grid's search box.
                    DataTable dt = grdRetr.GetUserDtForBLSub(Convert.ToInt64(subNode.Value.Trim()),
                        Convert.ToInt64(Request.QueryString["id"].Trim()), string.Empty);
                    foreach (DataRow dr in dt.Rows)
                    {
                        long userID = Convert.ToInt64(dr["xUserID"].ToString().Trim());
                        // A checked node changes the lists only when its Category is "2". A
                        // checked node with any other Category except "1" is queried but leaves
                        // both lists unchanged.
                        if (subNode.Checked && subNode.Category.Trim().Equals("2"))
                        {
                            // Existing subscribers stay subscribed, so any pending removal of
                            // their xBLsID is cancelled.
                            if (Convert.ToBoolean(dr["xIsBLSubscriber"]))
                            {
                                long blsID = Convert.ToInt64(dr["xBLsID"].ToString().Trim());
                                if (FoundUserInList(unsubsList, blsID)) //perm subscribed but not target to unsubscribe
                                    unsubsList.Remove(blsID);
                            }
                            else
                            {
                                if (!FoundUserInList(subsList, userID))
                                    subsList.Add(userID);
                            }
                        }
                        else if (!subNode.Checked)
                        {

                            // An unchecked domain marks each current subscriber for removal and
                            // cancels pending adds for its other users.
                            if (Convert.ToBoolean(dr["xIsBLSubscriber"]))
                            {
                                if (FoundUserInList(subsList, userID))
                                    subsList.Remove(userID);
                                long blsID = Convert.ToInt64(dr["xBLsID"].ToString().Trim());
                                if (!FoundUserInList(unsubsList, blsID))
                                    unsubsList.Add(blsID);
                            }
                            else
                            {
                                if (FoundUserInList(subsList, userID))
                                    subsList.Remove(userID);
                            }
                        }
                    }                    
                }//end if-not subscribed and checked
                if (subNode.Nodes.Count > 0)
                    CheckTreeView(subNode.Nodes, grdRetr, ref subsList, ref unsubsList);                
            }
        }

        /// <summary>
        /// Does a linear scan with the same result as List.Contains. Callers use it to keep both
        /// lists free of duplicates.
        /// </summary>
        private bool FoundUserInList(List<long> list, long id)
        {
            bool found = false;
            foreach (long i in list)
            {
                if (i == id)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Loads the users of the selected domain that match the search text, and adds an xSelect
        /// column showing each row's state after the pending changes. For example, a subscriber
        /// whose xBLsID is in the unsubscribe list shows false, and a non-subscriber whose ID is in
        /// the subscribe list shows true. The selected node's own check then overrides every row:
        /// checked with Category "2" forces true, and unchecked with a nonblank Category forces
        /// false.
        /// </summary>
        private DataTable GetDataSource()
        {
            // With no node selected this throws, and grdBLSub_NeedDataSource then shows the
            // message and binds an empty table.
            long dmnID = Convert.ToInt64(tvDomain.SelectedNode.Value.Trim());
            IGridRetrieval grdRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);
            DataTable dataSrc = grdRetr.GetUserDtForBLSub(dmnID, Convert.ToInt64(Request.QueryString["id"].Trim()),
                txtSrchUsr.Text.Trim());
            dataSrc.Columns.Add("xSelect", typeof(bool));
            List<long> subsList = SubscribeList;
            List<long> unsubsList = UnsubscribeList;
            foreach (DataRow dr in dataSrc.Rows)
            {
                long userID = Convert.ToInt64(dr["xUserID"]);
                dr["xSelect"] = dr["xIsBLSubscriber"];
                if (Convert.ToBoolean(dr["xSelect"]))
                {
                    long blsID = Convert.ToInt64(dr["xBLsID"]);
                    if (FoundUserInList(unsubsList, blsID))
                            dr["xSelect"] = false;
                }
                else
                {
                    if (FoundUserInList(subsList, userID))
                        dr["xSelect"] = true;
                }

                if (((tvDomain.SelectedNode.Checked) && tvDomain.SelectedNode.Category.Trim().Equals("2")))
                    dr["xSelect"] = true;
                else if (!tvDomain.SelectedNode.Checked && !string.IsNullOrWhiteSpace(tvDomain.SelectedNode.Category.Trim()))
                    dr["xSelect"] = false;
            }
            return dataSrc;
        }
        
        /// <summary>
        /// Rebind runs through NeedDataSource, which saves the previous domain's grid selection
        /// before it loads the clicked domain.
        /// </summary>
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {           
            grdBLSub.Rebind();
        }

        /// <summary>
        /// Turns the xSelect value into row selection, so the xSelect cell must render text that
        /// parses as a boolean.
        /// </summary>
        protected void grdBLSub_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;                
                bool select = Convert.ToBoolean(item["xSelect"].Text.Trim());
                if (select)
                    (item).Selected = true;
            }
        }

        /// <summary>
        /// The order matters: CheckSelection reads grdBLSub.Items, which still hold the previous
        /// rows, so it must run before the new data source replaces them. On any error, an empty
        /// table is bound so the grid still renders.
        /// </summary>
        protected void grdBLSub_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                if (!BindGridFirst)
                    CheckSelection(false); //go to partial check                
                grdBLSub.DataSource = GetDataSource();
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
                grdBLSub.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdBLSub.DataSource = new DataTable();
            }
        }

        /// <summary>
        /// A refresh (3) rebinds the grid and keeps the pending selections. Values other than 1, 2
        /// and 3 do nothing, and a non-numeric value throws.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int val = Convert.ToInt32(e.Item.Value.Trim());
            switch (val)
            {
                case 1: //save and return
                    Save(val);                    
                    break;
                case 2: //save and close
                    Save(val);
                    break;
                case 3:
                    grdBLSub.Rebind();
                    break;
            }
        }

        /// <summary>
        /// Rebinding merges the current rows' selection first, and GetDataSource then applies the
        /// search text.
        /// </summary>
        protected void btnSearchUsr_Click(object sender, EventArgs e)
        {
            grdBLSub.Rebind();
        }

        /// <summary>
        /// Checking a node does nothing on the server right away. Its check state is read later by
        /// GetDataSource and by CheckTreeView.
        /// </summary>
        protected void tvDomain_NodeCheck(object sender, RadTreeNodeEventArgs e)
        {           
        }

    }//end class
}//end namespace
