/*
 * Lets a user, or an administrator acting for another user, pick delegates and assign them to the
 * user named by the "id" query value. Users are chosen from a searchable grid filtered by domain.
 * The domain tree and the search box both feed grdUsr_NeedDataSource, which lists only users not
 * yet assigned. The toolbar sends the selected rows to the user or admin manager and asks the
 * parent page to rebind. A present "a" query value switches every step to the administrator path,
 * which also reads "uid".
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

using Telerik.Web.UI;

using FXC3;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;

namespace SelreLio.Common.Dialog
{
    public partial class Delegatee : SessionManagementBase
    {
        #region Page Event
        protected void Page_Load(object sender, EventArgs e)
        {
            // Checked on every request, including postbacks: standard and super users using the
            // administrator form are signed out and redirected with error=1.
            if (Request.QueryString["a"] != null)
            {
                if (this.authUser.RoleID == FXC3UserRole.StandardUser || this.authUser.RoleID == FXC3UserRole.SuperUser)
                {
                    // invalid attampt to use this window.
                    FormsAuthentication.SignOut();
                    FormsAuthentication.RedirectToLoginPage("error=1");
                }
            }

            if (!this.Page.IsPostBack)
            {
                this.grdUsr.PageSize = this.authUser.DefaultPageSize;

                // ===============================================
                IXmlRetrieval xmlRetrieval = ProviderBP.CreateXmlRetrieval(this.authUser.DomainID);
                // Load domain.
                this.tvDomain.LoadXml(xmlRetrieval.GetDomainList());
                // The signed-in user's domain is preselected when it appears in the loaded tree,
                // so the first grid load is filtered by it.
                if (this.tvDomain.FindNodeByValue(this.authUser.DomainID.ToString()) != null)
                {
                    this.tvDomain.FindNodeByValue(this.authUser.DomainID.ToString()).Selected = true;
                }
                // ===============================================                
            }
        }
        #endregion

        #region Auxiliary
        /// <summary>
        /// Reads each selected row's xUserID cell as a long; with no selection the list is empty.
        /// </summary>
        private List<long> GetSelectedUserList()
        {
            List<long> selectedUserList = new List<long>();

            foreach (GridDataItem item in this.grdUsr.SelectedItems)
            {
                selectedUserList.Add(Convert.ToInt64(item["xUserID"].Text.Trim()));
            }

            return selectedUserList;
        }
        #endregion

        #region Event
        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            this.grdUsr.Rebind();
        }
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int value = Convert.ToInt32(e.Item.Value.Trim());

            if (value == 0)
            {
                // Assign delegate
                List<long> selectedUserList = GetSelectedUserList();
                // The "id" value is the user receiving the delegates; the administrator path
                // passes "uid" where the normal path passes the signed-in user's ID.
                int userID = Convert.ToInt32(Request.QueryString["id"].Trim());

                if (Request.QueryString["a"] == null) // no "a" parameter
                {
                    IUserManager userManager = ProviderBP.CreateUserManager(this.authUser.UserID, this.authUser.IpAddress);
                    userManager.AssignDelegateeList(userID, this.authUser.UserID, selectedUserList);
                }
                else
                {
                    // For administrator.
                    long curUserId = Convert.ToInt64(Request.QueryString["uid"].Trim());
                    IAdminManager adminMan = ProviderBP.CreateAdminManager(this.authUser.UserID, this.authUser.IpAddress);
                    adminMan.AssignDelegateeList(userID, curUserId, selectedUserList);
                }

                // The fixed success text is shown locally and handed to the parent's rebindGrd
                // script with an 'ok' status.
                string result = "Delegate(s) assigned successfully.";
                this.notification.SetNotification(result, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                this.ajxManager.ResponseScripts.Add(string.Format("rebindGrd('{0}','ok')", result));
            }
            else if (value == 3)
            {
                // Value 3 clears the search box held inside the search toolbar button and reloads
                // the grid without a filter.
                RadTextBox txtSearch = (RadTextBox)this.tlbbtnSearch.FindControl("txtSearch");
                txtSearch.Text = string.Empty;
                this.grdUsr.Rebind();
            }
        }
        protected void tvDomain_NodeClick(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            this.grdUsr.Rebind();
        }
        protected void grdUsr_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            try
            {
                RadTextBox txtSearch = (RadTextBox)this.tlbbtnSearch.FindControl("txtSearch");

                IGridRetrieval gridRetrieval = ProviderBP.CreateGridRetrieval(this.authUser.UserID);
                // The grid query needs a selected domain node; on any failure the grid is bound to
                // an empty table so it still renders.
                long selectedDomainId = Convert.ToInt64(this.tvDomain.SelectedNode.Value.Trim());

                // Without "a" the unassigned list is fetched for the signed-in user; the
                // administrator overload also takes the "uid" user.
                if (Request.QueryString["a"] == null) // no "a" parameter
                    this.grdUsr.DataSource = gridRetrieval.GetUnassignedDelegateeDt(selectedDomainId, txtSearch.Text.Trim());
                else
                {
                    // For administrator.
                    long curUserId = Convert.ToInt64(Request.QueryString["uid"].Trim());
                    this.grdUsr.DataSource = gridRetrieval.GetUnassignedDelegateeDt(curUserId, selectedDomainId, txtSearch.Text.Trim());
                }
            }
            catch (FXCException fxcEx)
            {
                HandleException(fxcEx, this.notification);
                this.grdUsr.DataSource = new System.Data.DataTable();
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                this.grdUsr.DataSource = new System.Data.DataTable();
            }
        }
        #endregion
    }
}
