/*
 * Drives a page for adding or editing a domain address book and, for internal books, for listing
 * its contacts. Page_Load fills the domain tree and drop-downs on the first request only. It also
 * copies the book id from the query string into hfAddrBookID, which every later step reads to tell
 * add mode from edit mode. PopulateField copies a stored book into the controls. Save,
 * TestConnection and ReadData rebuild an entity from the controls and pass it to a user or admin
 * manager, chosen by whether the query string carries "a". The contact grid pages and sorts on the
 * server using sort state kept in ViewState, and its toolbar deletes or moves the selected
 * contacts before rebinding.
 */
using FXC3;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;

using SelreLio.Common.UserControl;

using Telerik.Web.UI;
using FXC3.BL.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FXC3.Entity.UA;

namespace SelreLio.Admin.DmnMgnt
{
    public partial class aAddressBookEdit : SessionManagementBase
    {
        /// <summary>
        /// Column the grid is sorted by, kept in ViewState so it survives postbacks. It is empty
        /// until a header is clicked and is passed to the contact query in
        /// grdABEdit_NeedDataSource.
        /// </summary>
        private string OrderByField
        {
            get
            {
                object obj = ViewState["orderByField"];
                return (obj == null) ? String.Empty : (string)obj;
            }
            set { ViewState["orderByField"] = value; }
        }

        /// <summary>
        /// Sort direction paired with OrderByField, also held in ViewState; it defaults to
        /// OrderBy.None when nothing has been stored.
        /// </summary>
        private OrderBy OrderBySort
        {
            get
            {
                object obj = ViewState["OrderBySort"];
                return (obj == null) ? OrderBy.None : (OrderBy)obj;
            }
            set { ViewState["OrderBySort"] = value; }
        }
        /// <summary>
        /// Runs on each request: checks the role in admin mode and mirrors the typed password into
        /// hfPwd. On the first request only, it fills the controls and loads the book named by the
        /// query string.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                // The "a" query string selects admin mode, and the same key makes Save,
                // TestConnection, ReadData, Delete and Move use the admin manager. Standard users
                // and super users are therefore signed out and sent to the login page with
                // error=1.
                if (Request.QueryString["a"] != null)
                {
                    if (authUser.RoleID == FXC3UserRole.StandardUser || authUser.RoleID == FXC3UserRole.SuperUser)
                    {
                        FormsAuthentication.SignOut();
                        FormsAuthentication.RedirectToLoginPage("error=1");
                    }
                }
                // Runs on every request, postbacks included; PopulateField clears it again when it
                // loads an external book that uses a server login.
                hfPwd.Value = txtPwd.Text.Trim();
                if (!Page.IsPostBack)
                {
                    #region Init Page Control Content
                    // Populate domain list
                    var tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                    IXmlRetrieval xmlRetrieval = new XmlRetrieval(authUser.DomainID);
                    tvDomain.LoadXml(xmlRetrieval.GetDomainList());

                    grdABEdit.PageSize = authUser.DefaultPageSize;

                    var conTypeDS = DataRetrieval.GetGeneralDataSources(authUser.UserID, RetrieveTypes.Contact_Extenal_Connection_Type, null);
                    ddlConType.DataSource = Localize.ExtConnTypeList(conTypeDS);

                    var checkCntDS = DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.Contact_VisibilityID);
                    ddlVisibility.DataSource = Localize.VisibilityList(checkCntDS);
                    // Binds the drop-down data sources set above before PopulateField sets their
                    // SelectedValue, which needs the items to exist.
                    Page.DataBind();

                    // An empty hfAddrBookID means a new book; any value here switches
                    // PopulateField, Save and the grid into edit mode.
                    if (Request.QueryString["id"] != null) hfAddrBookID.Value = Request.QueryString["id"].Trim();
                    PopulateField();
                    #endregion
                }
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Puts the page in add or edit state based on hfAddrBookID. With no id it only preselects
        /// the domain from the "did" query string. With an id it loads the book and fills the
        /// shared fields, plus either the connection-string fields or the server-login fields
        /// depending on the connection type.
        /// </summary>
        private void PopulateField()
        {
            try
            {
                var tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

                // The contact toolbar and grid start hidden and are shown below only for an
                // internal book, so add mode and external books never display them.
                tlbMenu2.Visible = false;
                grdABEdit.Visible = false;

                if (String.IsNullOrWhiteSpace(hfAddrBookID.Value.Trim()))
                {
                    #region Select Domain
                    if (tvDomain.FindNodeByValue(Request.QueryString["did"]) != null)
                        tvDomain.FindNodeByValue(Request.QueryString["did"]).Selected = true;
                    #endregion
                }
                else
                {

                    // A non-numeric id throws here and falls to the general catch, which shows the
                    // message as a notification.
                    int addrBookID = Convert.ToInt32(hfAddrBookID.Value.Trim());

                    #region Populate Address Book

                    IObjRetrieval objRetrieval = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    FXC3.Entity.Dir.AddrBook addrBook = objRetrieval.GetDomainAddrBook(addrBookID);

                    ddlAddrBookType.SelectedValue = Convert.ToInt32(addrBook.IsAddrBookExt).ToString();

                    if (tvDomain.FindNodeByValue(addrBook.DomainID.ToString()) != null)
                        tvDomain.FindNodeByValue(addrBook.DomainID.ToString()).Selected = true;
                    txtABName.Text = addrBook.AddrBookName;
                    txtDesc.Text = addrBook.Desc;
                    ddlVisibility.SelectedValue = addrBook.VisibilityID.ToString();
                    ddlAddrBookType.SelectedValue = Convert.ToInt32(addrBook.IsAddrBookExt).ToString();
                    ddlConType.SelectedValue = addrBook.ConnectionType.ToString();

                    // Types 1 and 2 use one field set and types 3 and up use the other; Save and
                    // GetAddrBook split on the same boundary using < 3.
                    if (addrBook.ConnectionType <= 2 && addrBook.IsAddrBookExt)
                    {
                        txtConnStr.Text = addrBook.ConnectionString;
                        txtQryExpr.Text = addrBook.QueryExpression;
                    }
                    else if (addrBook.ConnectionType > 2 && addrBook.IsAddrBookExt)
                    {
                        txtSvrAddr.Text = addrBook.ServerAddress;
                        ddlFrmAuth.SelectedValue = Convert.ToInt32(addrBook.FBAEnabled).ToString();
                        txtDmn.Text = addrBook.LoginDomain;
                        txtUID.Text = addrBook.LoginUserID;
                        // The stored password goes into Session under the book id rather than into
                        // txtPwd. GetLoginPassword reads it back when the password box is left
                        // empty.
                        Session["ExtLoginPwd_" + addrBookID] = addrBook.LoginPassword;
                        hfPwd.Value = String.Empty;
                        txtPublicAB.Text = addrBook.PublicAddressBook;
                    }
                    // The book type cannot be changed once the book exists, because it decides
                    // which set of fields was stored.
                    ddlAddrBookType.Enabled = false;

                    // Internal books hold their own contacts, so only for them is the grid shown,
                    // rebound, and given a Move list.
                    if (!addrBook.IsAddrBookExt)
                    {
                        hfShowGrid.Value = "1";
                        tlbMenu2.Visible = true;
                        grdABEdit.Visible = true;
                        grdABEdit.Rebind();

                        #region Move list
                        // Clears the Move buttons before adding them, so repeated loads do not
                        // stack duplicate entries.
                        tlbbtnMove.Buttons.Clear();
                        var appliedRightDS = DataRetrieval.GetDomainDataSources(authUser.UserID, RetrieveTypes.Domain_Address_Book, addrBook.DomainID);

                        // Each entry is an address book of the same domain. Its key becomes the
                        // button Value, which tlbMenu2_ButtonClick reads back as the target id,
                        // and its text becomes the label and tooltip.
                        foreach (DictionaryEntry item in appliedRightDS)
                        {
                            RadToolBarButton btnMove = new RadToolBarButton();
                            btnMove.Text = item.Value.ToString();
                            btnMove.Value = item.Key.ToString();
                            btnMove.ToolTip = item.Value.ToString();
                            btnMove.CommandName = ((int)ToolbarCommand.Move).ToString();
                            tlbbtnMove.Buttons.Add(btnMove);
                        }
                        #endregion
                    }

                    #endregion
                }


            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Builds an entity from the form and stores it. val is the toolbar choice: 0 for Save and
        /// 2 for Save and Close. It is passed to the client closeWin script, and in admin mode a
        /// value of 0 also reloads the page fields.
        /// </summary>
        private void Save(int val)
        {
            try
            {
                var tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

                #region Set Domain
                // IsAddrBookExt is read from the type drop-down as a number and converted to bool,
                // so any non-zero value such as "1" means external.
                FXC3.Entity.Dir.AddrBook addrBook = new FXC3.Entity.Dir.AddrBook
                {
                    DomainID = Convert.ToInt64(tvDomain.SelectedValue.Trim()),
                    AddrBookName = txtABName.Text.Trim(),
                    Desc = txtDesc.Text.Trim(),
                    VisibilityID = Convert.ToInt32(ddlVisibility.SelectedValue.Trim()),
                    IsAddrBookExt = Convert.ToBoolean(Convert.ToInt16(ddlAddrBookType.SelectedValue.Trim())),
                    ConnectionType = ddlAddrBookType.SelectedIndex == 0 ? Convert.ToInt32(ddlConType.SelectedValue.Trim()) : 0
                };

                // Only external books carry connection details; an internal book is saved with
                // just the shared fields.
                if (addrBook.IsAddrBookExt)
                {
                    if (addrBook.ConnectionType < 3)
                    {
                        addrBook.ConnectionString = txtConnStr.Text.Trim();
                        addrBook.QueryExpression = txtQryExpr.Text.Trim();
                    }
                    else
                    {
                        addrBook.ServerAddress = txtSvrAddr.Text.Trim();
                        addrBook.LoginDomain = txtDmn.Text.Trim();
                        addrBook.LoginUserID = txtUID.Text.Trim();
                        // A blank password box on an existing book falls back to the password that
                        // PopulateField kept in Session.
                        addrBook.LoginPassword = GetLoginPassword();
                        // Forms-based authentication is set only for type 3; higher types leave
                        // FBAEnabled at its default.
                        if (addrBook.ConnectionType == 3)
                            addrBook.FBAEnabled = Convert.ToBoolean(int.Parse(ddlFrmAuth.SelectedValue.Trim()));
                        addrBook.PublicAddressBook = txtPublicAB.Text.Trim();
                    }
                }

                // The id is set only in edit mode, so a new book is sent without one.
                if (!String.IsNullOrWhiteSpace(hfAddrBookID.Value.Trim())) addrBook.AddrBookID = Convert.ToInt32(hfAddrBookID.Value.Trim());
                #endregion

                // Non-admin mode edits through the user manager and leaves hfAddrBookID unchanged.
                // Admin mode saves through the admin manager, which returns the id.
                if (Request.QueryString["a"] == null)
                {
                    IUserManager userManager = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                    userManager.EditDomainAddrBook(addrBook);
                }
                else
                {
                    #region Save By Role
                    IAdminManager adminManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                    int addrBookID = adminManager.SaveDomainAddrBook(addrBook);

                    // Storing the returned id makes later saves and refreshes on this page act on
                    // the same book. Save (val 0) then reloads the fields, so a newly created
                    // internal book shows its grid and Move list.
                    hfAddrBookID.Value = addrBookID.ToString();
                    if (val == 0) PopulateField();
                    #endregion
                }
                // Uses the localized message when the resource exists and falls back to the
                // English text otherwise.
                string resultSaved = (GetLocalResourceObject("ResultSaved") == null) ? "Address book is saved successfully." : GetLocalResourceObject("ResultSaved").ToString().Trim();
                notification.SetNotification(resultSaved, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);

                // Queues the client closeWin call with val, the message and 'ok'.
                ajxManager.ResponseScripts.Add(String.Format("closeWin('{0}', '{1}','ok')", val, resultSaved));
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Checks the external source described by the form without saving it, using the user or
        /// admin manager as Save does. It reports either success or the error text returned in
        /// errMsg.
        /// </summary>
        private void TestConnection()
        {
            try
            {
                IDirManager dirManager;
                if (Request.QueryString["a"] == null)
                {
                    dirManager = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                }
                else
                {
                    dirManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                }

                FXC3.Entity.Dir.AddrBook addrBook = GetAddrBook();

                string errMsg = String.Empty;
                bool isConnected = dirManager.TestExtConnection(addrBook, out errMsg);
                if (isConnected)
                {
                    string resultTestConn = (GetLocalResourceObject("ResultTestConn") == null) ? "External source is connected successfully." : GetLocalResourceObject("ResultTestConn").ToString().Trim();
                    notification.SetNotification(resultTestConn, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                }
                else
                {
                    notification.SetNotification(errMsg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Builds a partial entity holding only the type and connection fields, which is what
        /// TestConnection and ReadData send; the domain, name and id are not set. Unlike Save, it
        /// always takes the connection type from ddlConType.
        /// </summary>
        private FXC3.Entity.Dir.AddrBook GetAddrBook()
        {
            FXC3.Entity.Dir.AddrBook addrBook = new FXC3.Entity.Dir.AddrBook
            {
                IsAddrBookExt = Convert.ToBoolean(int.Parse(ddlAddrBookType.SelectedValue.Trim())),
                ConnectionType = Convert.ToInt32(ddlConType.SelectedValue.Trim())
            };

            if (addrBook.IsAddrBookExt)
            {
                if (addrBook.ConnectionType < 3)
                {
                    addrBook.ConnectionString = txtConnStr.Text.Trim();
                    addrBook.QueryExpression = txtQryExpr.Text.Trim();
                }
                else
                {
                    addrBook.ServerAddress = txtSvrAddr.Text.Trim();
                    addrBook.LoginDomain = txtDmn.Text.Trim();
                    addrBook.LoginUserID = txtUID.Text.Trim();
                    addrBook.LoginPassword = GetLoginPassword();
                    if (addrBook.ConnectionType == 3)
                        addrBook.FBAEnabled = Convert.ToBoolean(int.Parse(ddlFrmAuth.SelectedValue.Trim()));
                    addrBook.PublicAddressBook = txtPublicAB.Text.Trim();
                }
            }

            return addrBook;


        }

        /// <summary>
        /// Returns the typed password, or, for an existing book with an empty box, the one
        /// PopulateField put in Session. For example, editing book 42 with the box blank yields
        /// Session["ExtLoginPwd_42"], and an empty string if nothing is stored under that key.
        /// </summary>
        private string GetLoginPassword()
        {
            string pwd = txtPwd.Text.Trim();
            if (String.IsNullOrEmpty(pwd) && !String.IsNullOrWhiteSpace(hfAddrBookID.Value.Trim()))
            {
                object stored = Session["ExtLoginPwd_" + hfAddrBookID.Value.Trim()];
                if (stored != null) pwd = (string)stored;
            }
            return pwd;
        }

        /// <summary>
        /// Reads records from the external source using the username and filter boxes, stores the
        /// table in Session, then queues showWinRead for the client. The AjaxRequest handler clears
        /// that Session entry again when it receives "CR".
        /// </summary>
        private void ReadData()
        {
            try
            {
                IDirManager dirManager;
                if (Request.QueryString["a"] == null)
                {
                    dirManager = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                }
                else
                {
                    dirManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                }

                FXC3.Entity.Dir.AddrBook addrBook = GetAddrBook();

                DataTable dt = dirManager.ReadExtSource(addrBook, txtUsrNm.Text.Trim(), txtFilter.Text.Trim());
                Session["ReadExtDataSource"] = dt;
                ajxManager.ResponseScripts.Add("showWinRead()");
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Restores add-mode defaults for Refresh when no book is loaded. It reselects the domain
        /// from the query string and resets the name, description, drop-downs, connection-string
        /// fields and read fields.
        /// </summary>
        private void Reset()
        {

            var tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
            if (tvDomain.FindNodeByValue(Request.QueryString["did"]) != null)
                tvDomain.FindNodeByValue(Request.QueryString["did"]).Selected = true;

            txtABName.Text = "";
            txtDesc.Text = "";
            ddlVisibility.SelectedIndex = 0;
            ddlAddrBookType.SelectedIndex = 0;
            ddlConType.SelectedIndex = 0;
            txtConnStr.Text = "";
            txtQryExpr.Text = "";
            txtUsrNm.Text = "";
            txtFilter.Text = "";
        }

        /// <summary>
        /// Deletes the contacts ticked in the grid through the manager for the current mode; the
        /// caller rebinds the grid afterwards.
        /// </summary>
        private void Delete()
        {
            try
            {
                IDirManager dirManager;
                if (Request.QueryString["a"] == null)
                {
                    dirManager = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                }
                else
                {
                    dirManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                }
                List<long> list = GetSelectedContactList();
                dirManager.DeleteContactList(list);

                string resultDeleted = (GetLocalResourceObject("ResultDeleted") == null) ? "Selected contact(s) deleted successfully." : GetLocalResourceObject("ResultDeleted").ToString().Trim();
                notification.SetNotification(resultDeleted, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Moves the ticked contacts to the address book whose id came from the clicked Move
        /// button.
        /// </summary>
        private void Move(int addrBookID)
        {
            try
            {
                IDirManager dirManager;
                if (Request.QueryString["a"] == null)
                {
                    dirManager = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                }
                else
                {
                    dirManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                }
                List<long> list = GetSelectedContactList();
                dirManager.MoveContactList(list, addrBookID);

                string resultMoved = (GetLocalResourceObject("ResultMoved") == null) ? "Selected contact(s) moved successfully." : GetLocalResourceObject("ResultMoved").ToString().Trim();
                notification.SetNotification(resultMoved, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Collects the xContactID cell of every selected grid row, and returns an empty list when
        /// nothing is selected.
        /// </summary>
        private List<long> GetSelectedContactList()
        {
            List<long> list = new List<long>();
            foreach (GridDataItem item in grdABEdit.SelectedItems)
            {
                list.Add(Convert.ToInt64(item["xContactID"].Text.Trim()));
            }
            return list;
        }

        /// <summary>
        /// Dispatches the main toolbar: each button's Value holds a ToolbarCommand number. Close
        /// does nothing on the server.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int val = Convert.ToInt32(e.Item.Value.Trim());
            switch (val)
            {
                case (int)ToolbarCommand.Save:
                    Save(0);
                    break;
                case (int)ToolbarCommand.SaveNClose:
                    Save(2);
                    break;
                case (int)ToolbarCommand.Refresh:
                    if (String.IsNullOrWhiteSpace(hfAddrBookID.Value.Trim())) Reset(); else PopulateField(); //hfAddrBookID is blank when its add
                    break;
                case (int)ToolbarCommand.TestConnection:
                    TestConnection();
                    break;
                case (int)ToolbarCommand.ReadData:
                    ReadData();
                    break;
                case (int)ToolbarCommand.Close:
                    break;
            }
        }


        /// <summary>
        /// Dispatches the contact toolbar, reading the command from CommandName rather than Value
        /// because Move buttons use Value for the target book id. Every button, Refresh included,
        /// ends with a rebind so the grid reflects the change.
        /// </summary>
        protected void tlbMenu2_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Only buttons carry a command; other kinds of toolbar item are ignored.
            if (e.Item is RadToolBarButton)
            {
                RadToolBarButton btn = (RadToolBarButton)e.Item;
                int val = Convert.ToInt32(btn.CommandName.Trim());
                switch (val)
                {
                    case (int)ToolbarCommand.Refresh:
                        //update grid
                        break;
                    case (int)ToolbarCommand.Remove:
                        Delete();
                        break;
                    case (int)ToolbarCommand.Move:
                        int addrBookID = Convert.ToInt32(e.Item.Value.Trim());
                        Move(addrBookID);
                        break;
                }
                grdABEdit.Rebind();
            }


        }

        protected void txtSearch_TextChanged(object sender, EventArgs e)
        {
            grdABEdit.Rebind();
        }

        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // The client sends "CR", compared after trimming and case-insensitively, to drop the
            // table that ReadData stored.
            if (e.Argument.Trim().ToUpperInvariant().Equals("CR"))
            {
                Session["ReadExtDataSource"] = null;
            }
        }

        /// <summary>
        /// Supplies one page of contacts from the server, using the stored sort and the search box
        /// text. It sets VirtualItemCount so the grid pages over the full count.
        /// </summary>
        protected void grdABEdit_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(hfAddrBookID.Value.Trim()))
                {
                    grdABEdit.DataSource = null;
                }
                else
                {
                    int addrBookID = Convert.ToInt32(hfAddrBookID.Value.Trim());

                    IGridRetrieval gridRetrieval = ProviderBP.CreateGridRetrieval(authUser.UserID);
                    // The grid index is zero-based, while the query takes a one-based page number.
                    int currentPage = grdABEdit.CurrentPageIndex + 1;

                    DataTable dtContactList = new DataTable();

                    RadTextBox txtCtrl = (RadTextBox)tlbbtnSearch.FindControl("txtSearch");

                    dtContactList = gridRetrieval.GetAddrBookContactDt(currentPage, grdABEdit.PageSize, OrderByField, OrderBySort, addrBookID, txtCtrl.Text.Trim());

                    grdABEdit.DataSource = dtContactList;
                    grdABEdit.VirtualItemCount = gridRetrieval.ItemCount;

                    // Handles a current page that lies past the last page. For example, after
                    // deletions leave 25 contacts at page size 10 (3 pages) while page 4 was
                    // shown, the grid returns to the first page and fetches again. With zero
                    // contacts the ceiling is 0, so page 1 is fetched twice.
                    if (currentPage > Math.Ceiling(Convert.ToDouble(gridRetrieval.ItemCount) / Convert.ToDouble(grdABEdit.PageSize)))
                    {
                        grdABEdit.CurrentPageIndex = 0;
                        dtContactList = gridRetrieval.GetAddrBookContactDt(1, grdABEdit.PageSize, OrderByField, OrderBySort, addrBookID, txtCtrl.Text.Trim());
                        grdABEdit.DataSource = dtContactList;
                        grdABEdit.VirtualItemCount = gridRetrieval.ItemCount;
                    }

                }
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

        }


        /// <summary>
        /// Cancels the grid's own sorting because the query already returns sorted data. The chosen
        /// field and direction go to ViewState, and the grid's sort expressions are replaced with
        /// this single one so only one column is sorted.
        /// </summary>
        protected void grdABEdit_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            e.Canceled = true;
            OrderByField = e.SortExpression;
            OrderBySort = e.NewSortOrder == GridSortOrder.Ascending ? OrderBy.ASC :
                            e.NewSortOrder == GridSortOrder.Descending ? OrderBy.DESC : OrderBy.None;

            GridSortExpression expression = new GridSortExpression
            {
                SortOrder = e.NewSortOrder,
                FieldName = e.SortExpression
            };

            grdABEdit.MasterTableView.SortExpressions.Clear();
            grdABEdit.MasterTableView.SortExpressions.AddSortExpression(expression);

            grdABEdit.Rebind();
        }


        /// <summary>
        /// For each data row, wires the edit image to open showEditWin with the contact id and type
        /// id. It also replaces the raw type id in the xContactType cell with its localized name,
        /// which it uses as the tooltip too.
        /// </summary>
        protected void grdABEdit_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                TableCell content = dataItem["edit"];
                System.Web.UI.WebControls.Image img = content.Controls[0] as System.Web.UI.WebControls.Image;

                int clientContTypeID = Convert.ToInt32(dataItem["xContactTypeID"].Text.Trim());
                string script = String.Format("showEditWin('{0}', '{1}')", dataItem["xContactID"].Text.Trim(), clientContTypeID.ToString());

                img.Attributes.Add("onclick", script);
                img.Style.Add("cursor", "pointer");

                string clientContType = Localize.ContactType(clientContTypeID);
                dataItem["xContactType"].Text = clientContType;
                dataItem["xContactType"].ToolTip = clientContType;
            }

        }

    }
}
