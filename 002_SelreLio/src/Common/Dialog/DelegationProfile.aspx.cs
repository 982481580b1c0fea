/*
 * Shows one delegation profile for viewing or editing, along with the grid of delegatees assigned
 * to it. The profile ID travels from the "id" query string into the hfProfileID hidden field, and
 * every later step reads it from there. PopulateField, Reset and Save all key off that field: an
 * empty value means a new profile, and a number means an existing one. IsAdmin is set once from
 * the "a" query string and kept in ViewState. When it is set, the owning user comes from the "uid"
 * query string and calls go through the admin manager; otherwise they go through the signed-in
 * user's manager.
 */
using System;
using System.Linq;
using System.Web.Security;

using Telerik.Web.UI;

using FXC3;
using FXC3.Entity.Dir;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;

namespace SelreLio.Common.Dialog
{
    /// <summary>
    /// Summary description for DelegationProfile.
    /// </summary>
    public partial class DelegationProfile : SessionManagementBase
    {
        #region Events

        /// <summary>
        /// Runs only on the first request, because IsAdmin and hfProfileID persist across postbacks
        /// through ViewState. Any "a" parameter, whatever its value, switches the page to admin
        /// mode.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {            
            if (!Page.IsPostBack)
            {
                // Initialize IsAdmin flag in viewstate                
                if (Request.QueryString["a"] != null)
                {
                    // IsAdmin is stored before the role check, but a standard user or super user
                    // never gets past the sign-out, redirect and Response.End below.
                    IsAdmin = true;
                    if (authUser.RoleID == FXC3UserRole.StandardUser || authUser.RoleID == FXC3UserRole.SuperUser)
                    {
                        FormsAuthentication.SignOut();
                        FormsAuthentication.RedirectToLoginPage("error=1");
                        Response.End();
                    }

                }

                // The grid page size follows the signed-in user's own preference, even in admin
                // mode.
                grdDelegatee.PageSize = authUser.DefaultPageSize;
                if (Request.QueryString["id"] != null)
                {
                    hfProfileID.Value = Request.QueryString["id"].Trim();
                    // Fields are filled only when an ID arrives. Without one, the form starts
                    // blank as a new profile, and the delegatee controls stay in their markup
                    // state until Save reveals them.
                    PopulateField();
                }
            }
        }

        #region grd
        /// <summary>
        /// Binds the delegatee grid for the current profile.
        /// </summary>
        protected void grdDelegatee_NeedDataSource(Object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                // Starts from an empty table so the grid still binds when there is no profile yet
                // or a lookup fails.
                grdDelegatee.DataSource = new System.Data.DataTable();
                
                if (!string.IsNullOrWhiteSpace(hfProfileID.Value.Trim()))
                {
                    // In admin mode the grid is read on behalf of the user named by "uid";
                    // otherwise it is read as the signed-in user.
                    IGridRetrieval remote = ProviderBP.CreateGridRetrieval(IsAdmin ? Convert.ToInt64(Request.QueryString["uid"].Trim()) : authUser.UserID);

                    grdDelegatee.DataSource = remote.GetDelegateeDt(Convert.ToInt32(hfProfileID.Value.Trim()));
                }
            }
            catch (FXCException fxce)
            {
                HandleException(fxce, notification);
                grdDelegatee.DataSource = new System.Data.DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdDelegatee.DataSource = new System.Data.DataTable();
            }

        }

        //http://www.telerik.com/community/forums/aspnet-ajax/grid/grid-cannot-see-telerik-gridbutton-commandname-causing-endless-loop-loading-error-gt-error-in-callback.aspx
        protected void grdDelegatee_ItemCommand(Object sender, GridCommandEventArgs e)
        {

            // The command name is trimmed and lower-cased, so "Del" or " DEL " also trigger
            // removal. Other commands fall through to default and do nothing.
            switch (e.CommandName.Trim().ToLowerInvariant())
            {
                case "del":
                    try
                    {
                        IDirManager remote = null;
                        if (IsAdmin)
                            remote = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                        else
                            remote = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                        // The assignment ID is read from the row's xAssignID cell text. Rebind
                        // then reloads the grid through NeedDataSource so the removed row
                        // disappears.
                        remote.UnassignDelegatee(Convert.ToInt64(((GridEditableItem)e.Item)["xAssignID"].Text.Trim()));
                        grdDelegatee.Rebind();
                    }
                    catch (FXCException fxce)
                    {
                        HandleException(fxce, notification);

                    }
                    catch (Exception ex)
                    {
                        notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                    }
                    break;
                default:

                    break;
            }
        }

        #endregion grd

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // The toolbar item's value is parsed as an FXC3TlbAction number. Save and SaveClose
            // both pass that number on to Save, which uses it to pick the client script to emit.
            int itemValue = Convert.ToInt32(((ControlItem)e.Item).Value.Trim());
            switch (itemValue)
            {
                case (int)FXC3TlbAction.Save:
                    Save(itemValue);
                    break;
                case (int)FXC3TlbAction.SaveClose:
                    Save(itemValue);
                    break;
                case (int)FXC3TlbAction.Reset:
                    Reset();
                    break;
            }
        }

        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // start: notification message from window for delegatee
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                // The argument is expected as "notification;result;message". For example,
                // "notification;ok;Added" splits into args[1] = "ok" and args[2] = "Added", which
                // shows "Added" with the ok icon. Any other result shows the delete icon, and an
                // empty message shows nothing.
                string[] args = e.Argument.Trim().Split(new char[] { ';' });

                string msg = args[2].ToString();
                string result = args[1].ToString();

                if (!string.IsNullOrWhiteSpace(msg))
                {
                    if (result.ToLower() == "ok")
                        notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(msg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
            }  
            // end: notification

            // rad set of controls are not working well with ajax rebind grid in RadAjaxLoadingPanel
            grdDelegatee.Rebind();
        }

        #endregion Events

        #region Utilities

        private void PopulateField()
        {
            try
            {
                // The profile is read as the signed-in user, even in admin mode.
                IObjRetrieval remote = ProviderBP.CreateObjRetrieval(authUser.UserID);

                DelgProfile entity = remote.GetDelgProfile(Convert.ToInt32(hfProfileID.Value.Trim()));

                txtName.Text = entity.Name;
                txtDesc.Text = entity.Desc;
                // The stored booleans become "1" or "0" so they match the dropdown item values.
                // For example, AllowApproval true selects the item whose value is "1". Save
                // reverses this conversion.
                ddlApproval.SelectedValue = Convert.ToInt32(entity.AllowApproval).ToString();
                ddlAssign.SelectedValue = Convert.ToInt32(entity.AllowAssign).ToString();
                ddlDelete.SelectedValue = Convert.ToInt32(entity.AllowDelete).ToString();
                ddlFwd2Fax.SelectedValue = Convert.ToInt32(entity.AllowForwardToFax).ToString();
                ddlFwd2Usr.SelectedValue = Convert.ToInt32(entity.AllowForwardToUser).ToString();
                ddlMove2Trash.SelectedValue = Convert.ToInt32(entity.AllowMoveToTrash).ToString();
                ddlPrint.SelectedValue = Convert.ToInt32(entity.AllowPrint).ToString();
                ddlResend.SelectedValue = Convert.ToInt32(entity.AllowResendMessage).ToString();
                ddlRetry.SelectedValue = Convert.ToInt32(entity.AllowRetryFailed).ToString();
                ddlSend.SelectedValue = Convert.ToInt32(entity.AllowSend).ToString();
                ddlTracking.SelectedValue = Convert.ToInt32(entity.AllowTracking).ToString();
                ddlPF.SelectedValue = Convert.ToInt32(entity.AllowPersonalFolder).ToString();

                // Once a profile exists, the add-delegatee button, the s1 control and Save and
                // Close are shown.
                btnAddDelg.Visible = true;

                s1.Visible = true;
                tlbbtnSaveNClose.Visible = true;
            }
            catch (FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

        }

        /// <summary>
        /// For an unsaved profile, the fields are cleared to the first dropdown item. For a saved
        /// profile, they are reloaded from the store, which discards unsaved edits.
        /// </summary>
        private void Reset()
        {
            if (string.IsNullOrWhiteSpace(hfProfileID.Value.Trim()))
            {
                txtName.Text = string.Empty;
                txtDesc.Text = string.Empty;
                ddlMove2Trash.SelectedIndex = 0;
                ddlFwd2Fax.SelectedIndex = 0;
                ddlFwd2Usr.SelectedIndex = 0;
                ddlApproval.SelectedIndex = 0;
                ddlAssign.SelectedIndex = 0;
                ddlDelete.SelectedIndex = 0;
                ddlPrint.SelectedIndex = 0;
                ddlResend.SelectedIndex = 0;
                ddlRetry.SelectedIndex = 0;
                ddlSend.SelectedIndex = 0;
                ddlTracking.SelectedIndex = 0;
                ddlPF.SelectedIndex = 0;
            }
            else
            {
                PopulateField();
            }
        }

        private void Save(int saveType)
        {
            try
            {
                // ProfileID 0 marks a new record. Each dropdown value is parsed as an integer and
                // turned into a boolean, so "0" gives false and any nonzero value gives true.
                // AllowSend and AllowPersonalFolder keep the raw integer instead.
                DelgProfile entity = new DelgProfile
                {
                    ProfileID = string.IsNullOrWhiteSpace(hfProfileID.Value.Trim()) ? 0 : Convert.ToInt32(hfProfileID.Value.Trim()),
                    Name = txtName.Text.Trim(),                    
                    Desc = txtDesc.Text.Trim(),
                    AllowApproval = Convert.ToBoolean(Int32.Parse(ddlApproval.SelectedValue.Trim())),
                    AllowDelete = Convert.ToBoolean(Int32.Parse(ddlDelete.SelectedValue.Trim())),
                    AllowAssign = Convert.ToBoolean(Int32.Parse(ddlAssign.SelectedValue.Trim())),
                    AllowTracking = Convert.ToBoolean(Int32.Parse(ddlTracking.SelectedValue.Trim())),
                    AllowSend = Convert.ToInt32(ddlSend.SelectedValue.Trim()),
                    AllowRetryFailed = Convert.ToBoolean(Int32.Parse(ddlRetry.SelectedValue.Trim())),
                    AllowResendMessage = Convert.ToBoolean(Int32.Parse(ddlResend.SelectedValue.Trim())),
                    AllowPrint = Convert.ToBoolean(Int32.Parse(ddlPrint.SelectedValue.Trim())),
                    AllowMoveToTrash = Convert.ToBoolean(Int32.Parse(ddlMove2Trash.SelectedValue.Trim())),
                    AllowForwardToUser = Convert.ToBoolean(Int32.Parse(ddlFwd2Usr.SelectedValue.Trim())),
                    AllowForwardToFax = Convert.ToBoolean(Int32.Parse(ddlFwd2Fax.SelectedValue.Trim())),
                    AllowPersonalFolder = Int32.Parse(ddlPF.SelectedValue.Trim())
                };

                // save, will return pk value for New Record
                int retVal = entity.ProfileID;

                // In admin mode the profile is saved for the user named by "uid" through the admin
                // manager. Otherwise it is saved for the signed-in user through the user manager.
                if (IsAdmin)
                {
                    entity.UserID = Convert.ToInt64(Request.QueryString["uid"].Trim());

                    IAdminManager remote = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);

                    retVal = remote.SaveDelgProfile(entity);
                }
                else
                {
                    entity.UserID = authUser.UserID;
                    IUserManager remote = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                    retVal = remote.SaveDelgProfile(entity);
                }

                // set the profileID to hidden field and also populate the field                
                if (string.IsNullOrWhiteSpace(hfProfileID.Value.Trim()))
                {
                    // Storing the returned ID makes later saves, Reset and the delegatee grid work
                    // with this record rather than creating a new one.
                    hfProfileID.Value = retVal.ToString();
                    btnAddDelg.Visible = true;

                    s1.Visible = true;
                    tlbbtnSaveNClose.Visible = true;
                }

                string result = "";
                // Falls back to a fixed English message when the page has no ResultSaved resource.
                result = (GetLocalResourceObject("ResultSaved") == null) ? "Delegation profile saved successfully." : GetLocalResourceObject("ResultSaved").ToString();

                // Save keeps the window open and refreshes this grid and, for a popup, the opener's grid.
                // SaveClose hands the result to closeWin instead.
                if (saveType == (int)FXC3TlbAction.Save)
                {
                    // rebind delegatee grid in the page
                    ajxManager.ResponseScripts.Add(string.Format("rebindGrd('{0}','ok')", result));

                    // rebind grid in parent win
                    ajxManager.ResponseScripts.Add(string.Format("if (window.opener) window.opener.rebindGrdDelg('{0}','ok')", result));
                }
                else
                {
                    // SaveClose passes the message to closeWin rather than refreshing the grids.
                    ajxManager.ResponseScripts.Add(string.Format("closeWin('{0}','ok')", result));  // native js function in the page
                }
            }
            catch (FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        #endregion Utilities

        #region Property

        // Admin is true for admin management screens
        private bool IsAdmin
        {
            // Reads the flag from ViewState, so it survives postbacks. It returns false when it
            // has never been set, for example when the page was opened without "a".
            get
            {
                object obj = ViewState["IsAdmin"];
                if (obj == null)
                {
                    return false;
                }
                else
                {
                    return (bool)obj;
                }
            }
            set { ViewState["IsAdmin"] = value; }
        }
        #endregion Property

    }
}
