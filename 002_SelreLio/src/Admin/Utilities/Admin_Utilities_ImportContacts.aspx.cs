/*
 * Lets a user import contacts from an uploaded file into an address book and, optionally, a
 * contact group. Page_Load fills the visibility, address-type and address-book combos, preselects
 * the book named in the query string and loads its groups through the same handler the combo uses.
 * Toolbar clicks run Import or Reset. Import builds an ImportContact from the form and hands it to
 * a user or admin directory manager, chosen by whether query key "a" is present. The result table
 * is kept in Session under a fresh GUID for a client result window, and an AJAX "CR" request later
 * removes it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using FXC3;
using FXC3.BL.UT;
using FXC3.Entity.Uti;
using System.Collections;
using FXC3.BL.Data;
using Resources;
using System.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using System.Web.Security;

namespace SelreLio.Admin.Utilities
{
    public partial class Admin_Utilities_ImportContacts : SessionManagementBase
    {
        #region Page and Control Events
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // When "a" is in the query string, standard and super users are signed out and
                // sent to the login page with error=1; every other role carries on loading the
                // page.
                if (Request.QueryString["a"] != null)
                {
                    if (authUser.RoleID == FXC3UserRole.StandardUser || authUser.RoleID == FXC3UserRole.SuperUser)
                    {
                        FormsAuthentication.SignOut();
                        FormsAuthentication.RedirectToLoginPage("error=1");
                    }
                }

                // Lists are bound only on the first request, so postbacks do not rebind them and
                // lose the user's selections.
                if (!IsPostBack)
                {
                    List<RetrieveTypes> alRetrieveTypeUserSetting = new List<RetrieveTypes>();
                    alRetrieveTypeUserSetting.Add(RetrieveTypes.Visibility);
                    alRetrieveTypeUserSetting.Add(RetrieveTypes.AddrType);

                    // The result holds one dictionary per requested type, in request order: index
                    // 0 is visibility and index 1 is address type.
                    List<IDictionary> alDataSourceSetting = DataRetrieval.GetUserDataSources(authUser.UserID, alRetrieveTypeUserSetting);
                    ddlVisibility.DataSource = Localize.VisibilityList(alDataSourceSetting[0]);
                    ddlPrefAddrType.DataSource = Localize.AddrTypeList(alDataSourceSetting[1]);
                    Page.DataBind();

                    // An "abid" value fixes the importing user to the signed-in user, so the
                    // hidden user id is filled and the user validator is hidden.
                    if (Request.QueryString["abid"] != null)
                    {
                        hfFxcUsr.Value = authUser.UserID.ToString().Trim();
                        cvFxcUsr.Visible = false;

                        IDictionary idAddressBook;
                        // With "int"=1 the books come from the internal domain given by "did" and
                        // the combo is locked; long.Parse throws if "did" is missing or not
                        // numeric.
                        if (Request.QueryString["int"] == "1")
                        {
                            idAddressBook = DataRetrieval.GetDomainDataSources(authUser.UserID, RetrieveTypes.IntDomAddrBk, long.Parse(Request.QueryString["did"]));
                            ddlAddrBook.Enabled = false;
                        }
                        else
                            idAddressBook = DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.AddrBook);
                        
                        ddlAddrBook.DataSource = idAddressBook;
                        ddlAddrBook.DataBind();
                        string strNew = GetLocalResourceObject("strNewAddrBk") == null ? "-New Address Book-" : GetLocalResourceObject("strNewAddrBk").ToString();
                        // Value "0" at index 0 stands for a new book; Import then sends AddrBookID
                        // 0 with the combo text as the book name.
                        ddlAddrBook.Items.Insert(0, new RadComboBoxItem(strNew, "0"));
                        ddlAddrBook.SelectedValue = Request.QueryString["abid"];

                        // Called directly with null args so the group list is filled for the
                        // preselected book, as a user's selection would do.
                        ddlAddrBook_SelectedIndexChanged(ddlAddrBook, null);
                    }
                }
            }
            catch (FXCException FXCex)
            {
                HandleException(FXCex, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends the form to the directory manager and reports the outcome; missing files and any
        /// exception end as notifications instead of propagating.
        /// </summary>
        private void Import()
        {
            try
            {
                string strError = string.Empty;
                if (fuImportFile.HasFile)
                {
                    // An empty group value means a name was typed that is not in the list: the
                    // typed text is the name, and description and view-only come from their
                    // fields. Index 0 (value -1, no group) clears name and description and forces
                    // view-only false. Index 1 (value 0, new group) takes the typed text as the
                    // name, and any other index takes the selected item's text. For example,
                    // choosing an existing group with value 12 gives ContactGrpID 12 and that
                    // item's text.
                    ImportContact contact = new ImportContact()
                    {
                        FileType = System.Convert.ToInt32(ddlFileType.SelectedValue.Trim()),
                        ImportFileBytes = fuImportFile.FileBytes,
                        UseDefaultHeader = System.Convert.ToBoolean(int.Parse(ddlHdrFormat.SelectedValue.Trim())),
                        NotifySendSuccess = chkMSS.Checked,
                        NotifySendFail = chkMSF.Checked,
                        VisibilityID = System.Convert.ToInt32(ddlVisibility.SelectedValue.Trim()),
                        PreferAddrTypeID = System.Convert.ToInt32(ddlPrefAddrType.SelectedValue.Trim()),
                        AttachFormat = ddlAttFormat.SelectedValue.Trim(),
                        ContactGrpDesc = string.IsNullOrWhiteSpace(ddlContactGrp.SelectedValue.Trim()) ? txtCntGrpDesc.Text.Trim() : (ddlContactGrp.SelectedIndex == 0 ? string.Empty : txtCntGrpDesc.Text.Trim()),
                        AddrBookID = string.IsNullOrWhiteSpace(ddlAddrBook.SelectedValue.Trim()) ? 0 : System.Convert.ToInt32(ddlAddrBook.SelectedValue.Trim()),
                        AddrBookName = ddlAddrBook.Text.Trim(),
                        ContactGrpID = string.IsNullOrWhiteSpace(ddlContactGrp.SelectedValue.Trim()) ? 0 : System.Convert.ToInt64(ddlContactGrp.SelectedValue.Trim()),
                        IsContactGrpViewOnly = string.IsNullOrWhiteSpace(ddlContactGrp.SelectedValue.Trim()) ? Convert.ToBoolean(int.Parse(ddlCntGrpViewOnly.SelectedValue.Trim())) : (ddlContactGrp.SelectedIndex != 0 && Convert.ToBoolean(int.Parse(ddlCntGrpViewOnly.SelectedValue.Trim()))),
                        ContactGrpName = string.IsNullOrWhiteSpace(ddlContactGrp.SelectedValue.Trim()) ? ddlContactGrp.Text.Trim() : (ddlContactGrp.SelectedIndex == 0 ? string.Empty : (ddlContactGrp.SelectedIndex == 1 ? ddlContactGrp.Text.Trim() : ddlContactGrp.SelectedItem.Text))
                    };

                    // File type 1 takes a delimiter and a has-header flag; every other type takes
                    // a table name instead.
                    if (contact.FileType == 1)
                    {
                        // "CUSTOM" is matched case-insensitively, and the delimiter is then read
                        // from the custom format text box.
                        if (ddlDeliFormat.SelectedValue.Trim().ToUpperInvariant().Equals("CUSTOM"))
                            contact.DelimiterFormat = txtCustFormat.Text.Trim();
                        else
                            contact.DelimiterFormat = ddlDeliFormat.SelectedValue.Trim();
                        contact.HasHeader = System.Convert.ToBoolean(int.Parse(ddlHasHdr.SelectedValue.Trim()));
                    }
                    else
                    {
                        contact.TableName = txtTblNm.Text.Trim();
                    }

                    // Without the default header a custom header file is required; if none is
                    // uploaded an error is shown and the import stops before any manager call.
                    if (!contact.UseDefaultHeader)
                    {
                        if (fuCtrlFile.HasFile)
                            contact.CustomHeader = fuCtrlFile.FileBytes;
                        else
                        {
                            strError = GetLocalResourceObject("ResultNoCustHdrFileErr") == null ? "No custom header file is attached!" : GetLocalResourceObject("ResultNoCustHdrFileErr").ToString();
                            notification.SetNotification(strError, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                            return;
                        }
                    }

                    // With "a" the contacts belong to the user chosen into the hidden field; an
                    // empty field makes Convert.ToInt64 throw, which is shown as a notification.
                    contact.UserID = Request.QueryString["a"] == null ? authUser.UserID : System.Convert.ToInt64(hfFxcUsr.Value.ToString().Trim());
                    IDirManager dirManager;
                    // The manager type follows the same "a" test; both kinds are created with the
                    // signed-in user's id and IP address.
                    if (Request.QueryString["a"] == null)
                        dirManager = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                    else
                        dirManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                    DataTable dtResult = dirManager.ImportContact(contact);
                    // The GUID key is passed to showResultWin so the client can fetch the table;
                    // the "CR" AJAX request frees the entry afterwards.
                    Guid g = Guid.NewGuid();
                    Session[g.ToString()] = dtResult;

                    notification.SetNotification(GetLocalResourceObject("ResultImport") == null ? "Import is done." : GetLocalResourceObject("ResultImport").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    ajxManager.ResponseScripts.Add(string.Format("showResultWin('{0}')", g.ToString()));
                }
                else
                {
                    strError = GetLocalResourceObject("ResultNoImptFileErr") == null ? "No import file is attached!" : GetLocalResourceObject("ResultNoImptFileErr").ToString();
                    notification.SetNotification(strError, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

            }
            catch (FXCException FXCex)
            {
                HandleException(FXCex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        /// <summary>
        /// With "a", clears the chosen user and rebinds the book and group combos with no data
        /// source; otherwise reselects the query-string book, or the first book, and the first
        /// group. All other inputs then return to their first item, empty text or unchecked.
        /// </summary>
        private void Reset()
        {
            if (Request.QueryString["a"] != null)
            {
                txtFxcUsr.Text = String.Empty;
                hfFxcUsr.Value = string.Empty;

                ddlAddrBook.DataSource = null;
                ddlContactGrp.DataSource = null;
                Page.DataBind();
            }
            else
            {
                if (Request.QueryString["abid"] != null)
                    ddlAddrBook.SelectedValue = Request.QueryString["abid"];
                else
                    ddlAddrBook.SelectedIndex = 0;
                ddlContactGrp.SelectedIndex = 0;
            }
            ddlHdrFormat.SelectedIndex = 0;
            ddlHasHdr.SelectedIndex = 0;
            ddlFileType.SelectedIndex = 0;
            ddlDeliFormat.SelectedIndex = 0;
            txtCustFormat.Text = string.Empty;
            txtTblNm.Text = string.Empty;
            txtCntGrpDesc.Text = string.Empty;
            ddlCntGrpViewOnly.SelectedIndex = 0;
            ddlAttFormat.SelectedIndex = 0;
            ddlPrefAddrType.SelectedIndex = 0;
            ddlVisibility.SelectedIndex = 0;
            chkMSF.Checked = false;
            chkMSS.Checked = false;
        }

        /// <summary>
        /// Reloads the groups for the selected book and inserts two fixed items: index 0 (value -1,
        /// no group) and index 1 (value 0, new group), which Import relies on by position. With no
        /// book selected, nothing changes and the old list stays.
        /// </summary>
        private void InitDdlCntGrp()
        {
            if (!string.IsNullOrWhiteSpace(ddlAddrBook.SelectedValue.Trim()))
            {
                IDictionary dsSource = DataRetrieval.GetGeneralDataSources(authUser.UserID, RetrieveTypes.CntGrp, ddlAddrBook.SelectedValue.Trim());

                ddlContactGrp.DataSource = dsSource;
                ddlContactGrp.DataBind();
                string strNew = GetLocalResourceObject("strNoCntGrp") == null ? "-No Contact Group-" : GetLocalResourceObject("strNoCntGrp").ToString();
                ddlContactGrp.Items.Insert(0, new RadComboBoxItem(strNew, "-1"));
                strNew = GetLocalResourceObject("strNewCntGrp") == null ? "-New Contact Group-" : GetLocalResourceObject("strNewCntGrp").ToString();
                ddlContactGrp.Items.Insert(1, new RadComboBoxItem(strNew, "0"));
                ddlContactGrp.SelectedIndex = 0;
            }
        }
        #endregion
        #region AddressBook Related Method
        /// <summary>
        /// Runs when the book selection changes and from Page_Load; errors become notifications.
        /// </summary>
        protected void ddlAddrBook_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            try
            {
                InitDdlCntGrp();
            }
            catch (FXCException FXCex)
            {
                HandleException(FXCex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        #endregion
        #region AJAX Load
        /// <summary>
        /// Handles client AJAX calls: "US" reloads books after a user is picked, and "CR" followed
        /// by a key releases a stored import result.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            try
            {
                //US----User Search
                if (e.Argument.Trim().ToUpperInvariant().Equals("US"))
                {
                    IDictionary dsSource;
                    // The signed-in user is the target unless "a" is present and the role is
                    // neither standard nor super user; in that case the id is read from the hidden
                    // field.
                    long targetUserId = Request.QueryString["a"] == null || authUser.RoleID == FXC3UserRole.StandardUser || authUser.RoleID == FXC3UserRole.SuperUser ? authUser.UserID : System.Convert.ToInt64(hfFxcUsr.Value.Trim());
                    if (Request.QueryString["int"] == "1")
                        dsSource = DataRetrieval.GetDomainDataSources(targetUserId, RetrieveTypes.IntDomAddrBk, long.Parse(Request.QueryString["did"]));
                    else
                        dsSource = DataRetrieval.GetUserDataSources(targetUserId, RetrieveTypes.AddrBook);
                    ddlAddrBook.DataSource = dsSource;
                    ddlAddrBook.DataBind();
                    string strNew = GetLocalResourceObject("strNewAddrBk") == null ? "-New Address Book-" : GetLocalResourceObject("strNewAddrBk").ToString();
                    ddlAddrBook.Items.Insert(0, new RadComboBoxItem(strNew, "0"));
                    // After rebinding, "-New Address Book-" is selected and the group list is
                    // rebuilt for it.
                    ddlAddrBook.SelectedIndex = 0;
                    InitDdlCntGrp();
                }
                else if (e.Argument.Trim().ToUpperInvariant().StartsWith("CR"))
                {
                    // Everything after the first two characters is the Session key, trimmed; for
                    // example "CR abc" gives "abc".
                    string strId = e.Argument.Trim().Remove(0, "CR".Length).Trim();
                    if (Session[strId] != null)
                    {
                        Session[strId] = null;
                        Session.Remove(strId);
                    }
                }
            }
            catch (FXCException FXCex)
            {
                HandleException(FXCex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion
        #region Menu events
        /// <summary>
        /// Value 4 runs Import and 3 runs Reset; other values do nothing, and a non-numeric value
        /// throws here because no try block surrounds the conversion.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int buttonValue = Convert.ToInt32(e.Item.Value.Trim());
            switch (buttonValue)
            {
                case 4://Import button
                    Import();
                    break;

                case 3://Reset button
                    Reset();
                    break;
            }
        }
        #endregion

    }

}
