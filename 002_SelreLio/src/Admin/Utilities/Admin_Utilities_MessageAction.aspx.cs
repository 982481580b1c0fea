/*
 * Admin page where an operator picks users from any domain and forwards or assigns a set of
 * messages to them. Page_Load fills the domain tree, loads the active users of the selected domain
 * into lbxUsrFrom, and shows the assign or the forward toolbar button according to the "at" query
 * value. Target users are read from lbxSlctUsr items whose values begin with a user ID before a
 * '|'. Messages are read from hfData as ';'-separated "MessageID|UserMsgID" pairs. After a
 * successful action, the localized result text is sent to the client's closeWindow script.
 */
using System;
using System.Collections.Generic;

using Telerik.Web.UI;

using FXC3.BP;
using FXC3.BP.IF.Local;
using FXC3.BP.IF.Retr;
using FXC3.BP.IF.Dir;
using FXC3.Entity.Msg;
using FXC3.Entity.Dir;
using System.Text;

namespace SelreLio.Admin.Utilities
{
    using User = FXC3.Entity.Dir.User;

    public partial class aMessageAction : AdminManagementBase
    {
        /// <summary>
        /// Domain tree held in the first item of ddlDomain; it is set on every Page_Load because
        /// the search and toolbar handlers read its selected node.
        /// </summary>
        private RadTreeView tvDomain;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                if (!Page.IsPostBack)
                {
                    IXmlRetrieval xmlProvider = ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    tvDomain.LoadXml(xmlProvider.GetDomainList());
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;

                    // Called with null arguments, since the handler reads tvDomain.SelectedNode
                    // and not its event args. If no node was preselected, SelectedNode is null and
                    // the resulting exception is shown through the notification control.
                    tvDomain_NodeClick(null, null);

                    //set button text based on action type
                    if (Request.QueryString["at"] != null)
                    {
                        // Action type 1 shows the assign button and 2 the forward button; any
                        // other value, or a missing "at", leaves both buttons unchanged.
                        int actionType = Convert.ToInt32(Request.QueryString["at"].Trim());
                        if (actionType == 1)
                        {
                            tlbbtnAssign.Text = GetLocalResourceObject("tlbbtnAssign.Text") == null ? "Assign" : GetLocalResourceObject("tlbbtnAssign.Text").ToString();
                            tlbbtnAssign.ToolTip = GetLocalResourceObject("tlbbtnAssign.ToolTip") == null ? "Assign" : GetLocalResourceObject("tlbbtnAssign.ToolTip").ToString();
                            tlbbtnAssign.Visible = true;
                        }
                        else if (actionType == 2)
                        {
                            tlbbtnFwd.Text = GetLocalResourceObject("tlbbtnFwd.Text") == null ? "Forward" : GetLocalResourceObject("tlbbtnFwd.Text").ToString();
                            tlbbtnFwd.ToolTip = GetLocalResourceObject("tlbbtnFwd.ToolTip") == null ? "Forward" : GetLocalResourceObject("tlbbtnFwd.ToolTip").ToString();
                            tlbbtnFwd.Visible = true;
                        }
                    }
                }
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, notification);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Puts a comma after each selected user ID, so IDs 5 and 9 give "5,9,"; with no users
        /// selected, the result is an empty string.
        /// </summary>
        private string GetUserListInString()
        {
            StringBuilder buffer = new StringBuilder();
            List<long> userList = GetSelectedUserList();

            foreach (long u in userList)
            {
                buffer.AppendFormat("{0},", u);
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Perform operation (forward and assign) on specified user/message pairs
        /// </summary>
        /// <param name="action">103 - forward; 111 - assign. See: SysResource class</param>
        /// <returns></returns>
        private string PerformAction(int action)
        {
            string localizedText = string.Empty;
            try
            {
                // Success text is returned only when the admin call completes. On any exception,
                // the error is shown and an empty string is returned, which tlbMenu_ButtonClick
                // treats as failure, so no closeWindow script is sent.
                IAdminManager adminProvider = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // Any action other than forward or assign also leaves the result empty.
                switch (action)
                {
                    case (int)SysResource.OP_MENU_FWD:
                        adminProvider.ForwardMsgListToUser(GetMsgOwnerList(), GetSelectedUserList());
                        localizedText = GetLocalResourceObject("ResultFwdSuccess") == null ? "Selected message(s) forwarded to user(s) successfully." : GetLocalResourceObject("ResultFwdSuccess").ToString().Trim();
                        break;
                    case (int)SysResource.OP_MENU_ASG:
                        adminProvider.AssignMsgList(GetMsgOwnerList(), GetSelectedUserList());
                        localizedText = GetLocalResourceObject("ResultAsgSuccess") == null ? "Selected message(s) assigned to user(s) successfully." : GetLocalResourceObject("ResultAsgSuccess").ToString().Trim();
                        break;
                }
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

            return localizedText;
        }

        /// <summary>
        /// Each item value is split on '|' and its first part parsed as the user ID, so "42|7"
        /// gives 42; a value without '|' is parsed whole.
        /// </summary>
        private List<long> GetSelectedUserList()
        {
            List<long> userList = new List<long>();
            foreach (RadListBoxItem item in this.lbxSlctUsr.Items)
            {
                string[] split = item.Value.Trim().Split(new char[] { '|' });
                userList.Add(Convert.ToInt64(split[0].Trim()));
            }
            return userList;
        }

        /// <summary>
        /// A value such as "10|100;11|101;" gives two Owner entries, (10, 100) and (11, 101). Empty
        /// parts are dropped by the split and blank parts by the check below. A pair without a '|'
        /// throws when split[1] is read, and PerformAction catches that exception.
        /// </summary>
        private List<Owner> GetMsgOwnerList()
        {
            List<Owner> ownerList = new List<Owner>();
            string[] pairs = hfData.Value.Trim().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string p in pairs)
            {
                if (string.IsNullOrWhiteSpace(p.Trim()))
                {
                    continue;
                }

                string[] split = p.Split(new char[] { '|' });
                ownerList.Add(new Owner { MessageID = Convert.ToInt64(split[0].Trim()), UserMsgID = Convert.ToInt64(split[1].Trim()) });
            }

            return ownerList;
        }

        /// <summary>
        /// Rebinds lbxUsrFrom to the active users of the domain selected in the tree; sender and e
        /// are never read, which is why other methods can call it with nulls.
        /// </summary>
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            try
            {
                //START load user list by domain
                IObjRetrieval objProvider = ProviderBP.CreateObjRetrieval(authUser.UserID);
                this.lbxUsrFrom.DataSource = objProvider.GetActiveUsrListByDomain(Convert.ToInt64(tvDomain.SelectedNode.Value.Trim()));
                lbxUsrFrom.DataBind();
                //END load user list by domain
            }
            catch (FXC3.FXCException fex)
            {
                HandleException(fex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Forward and assign share one path. Reset reselects the user's own domain, reloads its
        /// users, and clears both the chosen users and the search box.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int opID = Convert.ToInt32(e.Item.Value);
            string script = string.Empty;
            string sMessageAction = string.Empty;
            switch (opID)
            {
                case (int)SysResource.OP_MENU_FWD:
                case (int)SysResource.OP_MENU_ASG:
                    sMessageAction = PerformAction(opID);
                    if (!string.IsNullOrWhiteSpace(sMessageAction))
                        script = string.Format("closeWindow('{0}', 'ok')", sMessageAction);
                    break;
                case (int)SysResource.OP_MENU_RST:
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    tvDomain_NodeClick(null, null);

                    lbxSlctUsr.Items.Clear();

                    RadTextBox txtUsr = (RadTextBox)tlbbtnSearch.FindControl("txtSearch");
                    txtUsr.Text = string.Empty;
                    break;
            }

            // A script is added only when an action returned success text.
            if (!string.IsNullOrWhiteSpace(script))
            {
                ajxManager.ResponseScripts.Add(script);
            }
        }

        /// <summary>
        /// Binds the domain's full user list first so FindItems can scan the bound items. It then
        /// builds User objects from the matching items, taking the ID and domain from the
        /// "UserID|DomainID" value, and binds only those.
        /// </summary>
        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            IObjRetrieval objProvider = ProviderBP.CreateObjRetrieval(authUser.UserID);
            this.lbxUsrFrom.DataSource = objProvider.GetActiveUsrListByDomain(Convert.ToInt64(tvDomain.SelectedNode.Value.Trim()));
            lbxUsrFrom.DataBind();

            IList<RadListBoxItem> items = lbxUsrFrom.Items.FindAll(new Predicate<RadListBoxItem>(FindItems));
            List<User> users = new List<User>();
            foreach (RadListBoxItem item in items)
            {
                User user = new User();
                string[] split = item.Value.Split(new char[] { '|' });

                user.Name = item.Text;
                user.UserID = Convert.ToInt64(split[0]);
                user.DomainID = Convert.ToInt64(split[1]);

                users.Add(user);
            }

            this.lbxUsrFrom.DataSource = users;
            lbxUsrFrom.DataBind();
        }

        /// <summary>
        /// Case-insensitive substring match of the item text against the search box; an empty
        /// search matches every item.
        /// </summary>
        private bool FindItems(RadListBoxItem item)
        {
            RadTextBox txtUsr = (RadTextBox)tlbbtnSearch.FindControl("txtSearch");

            if (item.Text.ToLower().Contains(txtUsr.Text.ToLower()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
