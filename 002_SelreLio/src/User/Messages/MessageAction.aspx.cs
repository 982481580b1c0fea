/*
 * Lets a user pick recipients from a domain's active users, then forward or assign a set of
 * messages to them, or return the picked user IDs to the calling window. Page_Load finds the
 * domain tree and reads the delegation values from the query string. On first load it fills the
 * domain tree and the user list, and shows one toolbar button chosen by the "at" parameter.
 * Toolbar clicks go through tlbMenu_ButtonClick, which calls PerformAction with messages from
 * hfData and recipients from lbxSlctUsr, then queues a client script carrying the result.
 */
using System;
using Telerik.Web.UI;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Dir;
using FXC3.Entity;
using FXC3.BP;
using System.Collections.Generic;
using System.Text;
using FXC3.BP.IF.Dir;
using System.Collections;
using FXC3;
using FXC3.Entity.Msg;

namespace SelreLio.User.Messages
{
    public partial class MessageAction : SessionManagementBase
    {
        #region Controler

        /// <summary>
        /// Set on every request in Page_Load because the tree sits inside the combo box's first
        /// item, and every handler below uses it.
        /// </summary>
        private RadTreeView tvDomain;
        /// <summary>
        /// Delegation values from the "delg" and "pro" query parameters. Zero means no delegation,
        /// and PerformAction passes them on only when delegatorID is above zero.
        /// </summary>
        private long delegatorID = 0;
        private int delgProID = 0;

        #endregion

        #region Page Init

        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

                // Read on every request, postbacks included, so PerformAction can use them. When
                // "delg" is given, "pro" must be given too, because the missing value would be
                // trimmed.
                if (Request.QueryString["delg"] != null)
                {
                    delegatorID = Convert.ToInt64(Request.QueryString["delg"].Trim());
                    delgProID = Convert.ToInt32(Request.QueryString["pro"].Trim());
                }

                if (!this.Page.IsPostBack)
                {
                    IXmlRetrieval xmlRetr = ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    tvDomain.LoadXml(xmlRetr.GetDomainList());
                    // Selects the user's own domain only if the tree contains it. Otherwise no
                    // node is selected, reading SelectedNode in tvDomain_NodeClick fails, and that
                    // failure is shown as a notification.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    // Called directly with null arguments to fill the user list, which works
                    // because the handler never reads sender or e.
                    tvDomain_NodeClick(null, null);

                    // An "at" of 1 shows Assign, 2 shows Forward, and any other number shows Add
                    // Recipients.
                    if (Request.QueryString["at"] != null)
                    {
                        int action = Convert.ToInt32(Request.QueryString["at"].Trim());

                        if (action == 1)
                            tlbbtnAssign.Visible = true;
                        else if (action == 2)
                            tlbbtnFwd.Visible = true;
                        else
                            tlbbtnAddRecp.Visible = true;
                    }
                }
            }
            catch (FXCException fxcEx)
            {
                this.HandleException(fxcEx, notification);
            }
            catch (Exception ex) { throw ex; }
        }
        #endregion

        #region Get List From Data Grid Function

        /// <summary>
        /// Joins the selected user IDs, each followed by a comma. For example, IDs 5 and 7 give
        /// "5,7,", and an empty selection gives an empty string.
        /// </summary>
        private string GetUserListInString()
        {
            StringBuilder userList = new StringBuilder();
            List<long> msgList = GetSelectedUserList();

            foreach (long msg in msgList)
            {
                userList.AppendFormat("{0},", msg);
            }
            return userList.ToString();
        }
        #endregion

        #region Perform Action

        /// <summary>
        /// Runs forward (103) or assign (111) and returns the localized success text, or the
        /// built-in English text when the resource is missing. Any failure is shown as a
        /// notification and returns an empty string.
        /// </summary>
        private string PerformAction(int action)
        {
            string result = string.Empty;
            try
            {
                IUserManager userMgr = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                if (delegatorID > 0)
                {
                    userMgr.DelegatorID = delegatorID;
                    userMgr.DelgProfileID = delgProID;
                }

                if (Request.QueryString["delg"] != null)
                    userMgr.DelegatorID = Convert.ToInt64(Request.QueryString["delg"].Trim());
                switch (action)
                {
                    case 103: // ForwardMsgListToUser //
                        userMgr.ForwardMsgListToUser(GetMsgOwnerList(), GetSelectedUserList());
                        result = GetLocalResourceObject("ResultFwdSuccess") == null ? "Selected message(s) forwarded to user(s) successfully." : GetLocalResourceObject("ResultFwdSuccess").ToString().Trim();
                        break;
                    case 111: // AssignMsgList //
                        userMgr.AssignMsgList(GetMsgOwnerList(), GetSelectedUserList());
                        result = GetLocalResourceObject("ResultAsgSuccess") == null ? "Selected message(s) assigned to user(s) successfully." : GetLocalResourceObject("ResultAsgSuccess").ToString().Trim();
                        break;
                }
            }
            catch (FXCException fxcEx)
            {
                this.HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                    FXCNotification.Position.TopRight, -5, 5);
            }
            return result;
        }

        #endregion

        #region Get List From List Box's Function

        /// <summary>
        /// Each item value is split on '|' and its first part is taken as the user ID. For example,
        /// "42|3" yields 42.
        /// </summary>
        private List<long> GetSelectedUserList()
        {
            List<long> userList = new List<long>();

            foreach (RadListBoxItem item in lbxSlctUsr.Items)
            {
                string[] cellValue = item.Value.Trim().Split('|');
                userList.Add(Convert.ToInt64(cellValue[0].Trim()));
            }
            return userList;
        }

        private List<Owner> GetMsgOwnerList()
        {
            List<Owner> msgOwnerList = new List<Owner>();

            // hfData holds "messageID|userMsgID" pairs separated by ';'. For example,
            // "10|20;11|21;" gives owners (10,20) and (11,21), and the empty entry after the
            // trailing ';' is dropped.
            string[] dataList = hfData.Value.Trim().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string s in dataList)
            {
                if (String.IsNullOrWhiteSpace(s.Trim()))
                {
                    continue;
                }

                string[] data = s.Split('|');
                // Each entry needs both parts. An entry without a '|' throws, and PerformAction
                // reports the error.
                msgOwnerList.Add(new Owner() { MessageID = Convert.ToInt64(data[0].Trim()), UserMsgID = Convert.ToInt64(data[1].Trim()), });
            }
            return msgOwnerList;
        }
        #endregion

        #region Domain

        /// <summary>
        /// Binds lbxUsrFrom to the active users of the selected domain node. It serves as the
        /// tree's click handler and is also called directly from Page_Load and Refresh.
        /// </summary>
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            try
            {
                // USER //
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                lbxUsrFrom.DataSource = objRetr.GetActiveUsrListByDomain(Convert.ToInt64(tvDomain.SelectedNode.Value.Trim()));
                lbxUsrFrom.DataBind();
            }
            catch (FXCException fxcEx)
            {
                this.HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                    FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region Event handler

        /// <summary>
        /// Button values are 103 for forward, 111 for assign, 1 to return the picked users and 3 to
        /// reset the page. Any script built here runs on the client through the AJAX manager.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int action = Convert.ToInt32(e.Item.Value);

            string ajxScripts = string.Empty;
            string result = string.Empty;

            switch (action)
            {
                // Assign And Forward
                case 103:
                case 111:
                    result = PerformAction(action);
                    // Only a non-empty result closes the window, so a failed action leaves the
                    // dialog open showing its notification.
                    if (!String.IsNullOrWhiteSpace(result))
                        ajxScripts = String.Format("closeWindow('{0}','ok')", result);
                    break;
                // Add Recepients
                case 1:
                    ajxScripts = String.Format("returnArg('{0}')", GetUserListInString());
                    break;
                // Refresh
                case 3:
                    // Refresh reselects the user's domain, reloads the user list, clears the
                    // selected users and empties the search box.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    tvDomain_NodeClick(null, null);
                    lbxSlctUsr.Items.Clear();
                    RadTextBox txt = (RadTextBox)tlbbtnSearch.FindControl("txtSearch");
                    txt.Text = string.Empty;
                    break;
            }
            if (!String.IsNullOrWhiteSpace(ajxScripts))
            {
                ajxManager.ResponseScripts.Add(ajxScripts);
            }
        }

        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
            // Binds the full user list of the selected domain first so that FindItems has items to
            // search. The matches are then rebuilt as User objects and bound in place of the full
            // list.
            lbxUsrFrom.DataSource = objRetr.GetActiveUsrListByDomain(Convert.ToInt64(tvDomain.SelectedNode.Value.Trim()));
            lbxUsrFrom.DataBind();

            IList<RadListBoxItem> filteredList = lbxUsrFrom.Items.FindAll(new Predicate<RadListBoxItem>(FindItems));
            List<FXC3.Entity.Dir.User> lstUsr = new List<FXC3.Entity.Dir.User>();
            foreach (RadListBoxItem i in filteredList)
            {
                FXC3.Entity.Dir.User usr = new FXC3.Entity.Dir.User();
                // Item values carry "userID|domainID", and both parts are needed to rebuild the
                // user.
                string[] val = i.Value.Split('|');
                usr.Name = i.Text;
                usr.UserID = Convert.ToInt64(val[0]);
                usr.DomainID = Convert.ToInt64(val[1]);
                lstUsr.Add(usr);
            }
            lbxUsrFrom.DataSource = lstUsr;
            lbxUsrFrom.DataBind();
        }

        private bool FindItems(RadListBoxItem item)
        {
            RadTextBox txt = (RadTextBox)tlbbtnSearch.FindControl("txtSearch");
            // Case-insensitive substring match against the search text, so an empty search text
            // matches every item.
            if (item.Text.ToLower().Contains(txt.Text.ToLower()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

    }
}
