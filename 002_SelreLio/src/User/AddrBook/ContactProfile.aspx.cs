/*
 * Edits one address-book contact. On first load it binds the lookup dropdowns, records the contact
 * id from the query string and fills the form, and toolbar buttons then save or reload it. Save
 * builds a Contact from the header fields, then GetAddressList walks each address type and lets
 * ParseAddress turn the matching form fields into a ContactAddress that is added, updated in place
 * or flagged removed. PopulateField keeps the stored addresses in ViewState so a later save reuses
 * the same ContactAddress objects with their ids. The hidden contact id field tells a new contact
 * from an existing one across postbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

using FXC3;
using FXC3.BP;
using FXC3.Entity.Dir;
using FXC3.BL.UT.Parser;

namespace SelreLio.User.AddrBook
{
    #region Class

    public partial class ContactProfile : SessionManagementBase
    {
        #region Event

        /// <summary>
        /// Does its work only on the first request; postbacks rely on view state and do nothing
        /// here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    // Query string int=1 selects the domain-level address book source; any other
                    // value, or none, uses the user's own address books.
                    if (Request.QueryString["int"] == "1")
                        ddlAddrBk.DataSource = FXC3.BL.Data.DataRetrieval.GetDomainDataSources(authUser.UserID, FXC3.BL.Data.RetrieveTypes.DOM_MYPERSONAL_ADDRBOOK, authUser.DomainID);
                    else
                        ddlAddrBk.DataSource = FXC3.BL.Data.DataRetrieval.GetUserDataSources(authUser.UserID, FXC3.BL.Data.RetrieveTypes.USR_COMMON_USER20_ADDRBOOK);

                    var _outList = new List<FXC3.BL.Data.RetrieveTypes>()
                    {
                        FXC3.BL.Data.RetrieveTypes.ADDRESS_VISIBILITY
                      , FXC3.BL.Data.RetrieveTypes.ADDRESS_TYPE
                      , FXC3.BL.Data.RetrieveTypes.USR_COMMON_USER20_NETPRINTER_LIST
                    };

                    // One call returns one result per requested type in list order, so index 0 is
                    // visibility, 1 is address type and 2 is the printer list.
                    var _ret = FXC3.BL.Data.DataRetrieval.GetUserDataSources(authUser.UserID, _outList);
                    ddlVisibility.DataSource = Localize.VisibilityList(_ret[0]);
                    ddlPreferAddrType.DataSource = Localize.AddrTypeList(_ret[1]);
                    ddlNetPrinter.DataSource = _ret[2];
                    // Binds every control on the page to the sources set above in a single pass.
                    Page.DataBind();

                    // The blank item is inserted after binding so it sits at index 0 as the
                    // no-printer choice; ParseAddress treats index 0 as no printer selected.
                    ddlNetPrinter.Items.Insert(0, new RadComboBoxItem());

                    // Preselects the book passed in abid; PopulateField replaces this with the
                    // contact's own book when an id is present.
                    ddlAddrBk.SelectedValue = Request.QueryString["abid"];
                    // Without an id the save button and its separator are hidden; with one, the
                    // trimmed id goes into hfContactID, which PopulateField and Save read on every
                    // later request.
                    if (Request.QueryString["id"] is null)
                    {
                        tlbbtnSave.Visible = false;
                        tlbbtnSep1.Visible = false;
                    }
                    else
                        hfContactID.Value = Request.QueryString["id"].Trim();

                    PopulateField();
                }
            }
            catch (FXCException ex)
            {
                // Errors of the application's own exception type go through the shared handler;
                // any other error shows its message as a notification.
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message
                            , FXCNotification.icon.delete
                            , FXCNotification.Position.TopRight
                            , -5, 5);
            }
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // The button Value is parsed as an integer: 0, 1 and 2 save, 3 reloads the stored
            // contact and discards edits, and any other number does nothing; a non-numeric value
            // throws from Convert.ToInt32 and is not caught in this handler.
            var val = Convert.ToInt32(((ControlItem)e.Item).Value.Trim());
            switch (val)
            {
                case 0:
                case 1:
                case 2:
                    Save(val);
                    break;
                case 3:
                    PopulateField();
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// val 0 saves the form with no ContactID and a fresh address list, 1 saves onto the
        /// contact in hfContactID and reuses its stored addresses, and 2 does the same as 1 but
        /// closes the window instead of rebinding the grid.
        /// </summary>
        private void Save(int val)
        {
            try
            {
                var trans = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                var c = new Contact
                {
                    AddrBookID = Convert.ToInt32(ddlAddrBk.SelectedValue.Trim())
                  , DisplayName = txtDispNm.Text.Trim()
                  , FirstName = txtFNm.Text.Trim()
                  , MiddleName = txtMNm.Text.Trim()
                  , LastName = txtLNm.Text.Trim()
                  , CompName = txtCompNm.Text.Trim()
                  , VisibilityID = Convert.ToInt32(ddlVisibility.SelectedValue.Trim())
                  , PreferAddressTypeID = Convert.ToInt32(ddlPreferAddrType.SelectedValue.Trim())
                  , IsRRFOn = chkNotiMF.Checked
                  , IsRRSOn = chkNotiMS.Checked
                  , Desc = txtDesc.Text.Trim()
                };

                // Example: hfContactID "42" with val 1 sets ContactID to 42; the same id with val
                // 0 leaves ContactID at its default, so the data is saved without the existing id.
                if (!string.IsNullOrWhiteSpace(hfContactID.Value.Trim()) && val > 0)
                {
                    c.ContactID = Convert.ToInt64(hfContactID.Value.Trim());
                }

                // Addresses are built before SaveContact, so an invalid address throws here and
                // SaveContact is never called; its message reaches the notification through the
                // generic catch.
                List<ContactAddress> l = GetAddressList(val, c.ContactID);
                var cID = trans.SaveContact(c, l);
                // The returned id is kept so the reload below and any later save work on the saved
                // contact.
                hfContactID.Value = cID.ToString();

                // The reload writes the stored passwords into the hidden fields, and the three
                // lines after it overwrite them with what the user has just typed.
                PopulateField();
                hfHttpPwd.Value = txtHttpPwd.Text;
                hfFtpPwd.Value = txtFtpPwd.Text;
                hfFilePwd.Value = txtFilePwd.Text;

                // Falls back to a fixed English message when the page has no ResultSaved resource.
                var s = GetLocalResourceObject("ResultSaved") is null ? "Contact is saved." : GetLocalResourceObject("ResultSaved").ToString().Trim();

                notification.SetNotification(s
                            , FXCNotification.icon.ok
                            , FXCNotification.Position.TopRight
                            , -5, 5);
                // val 2 closes the dialog with the message; the other save modes ask the page
                // script to rebind the grid.
                var script = val == 2 ? string.Format("closeWindow('{0}','ok')", s) : string.Format("rebindGrd('{0}','ok')", s);
                ajxManager.ResponseScripts.Add(script);
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message
                            , FXCNotification.icon.delete
                            , FXCNotification.Position.TopRight
                            , -5, 5);
            }
        }


        /// <summary>
        /// Runs the same lookup, parse and add step for each supported address type in a fixed
        /// order; types 8 and 11 are never handled here.
        /// </summary>
        private List<ContactAddress> GetAddressList(int val, long contactID)
        {
            // With val 0 the list starts empty, so every address is a new object without a stored
            // AddressID; otherwise the list from ViewState is reused and its entries are edited in
            // place.
            var l = val == 0 ? new List<ContactAddress>() : AddressList;

            //type 1: Email
            ContactAddress addr = LookupAddrList(l, 1);
            addr = ParseAddress(1, addr, contactID);
            // When the lookup found a stored entry, ParseAddress returns that same object, so
            // Contains is true and it is not added twice; only newly created addresses are
            // appended, and null means the field is empty and nothing was stored for that type.
            if (addr is not null && !l.Contains(addr)) l.Add(addr);

            //type 2: Fax
            addr = LookupAddrList(l, 2);
            addr = ParseAddress(2, addr, contactID);
            if (addr is not null && !l.Contains(addr)) l.Add(addr);

            //type 3: URL/HTTP
            addr = LookupAddrList(l, 3);
            addr = ParseAddress(3, addr, contactID);
            if (addr is not null && !l.Contains(addr)) l.Add(addr);

            //type 4: URL/FTP
            addr = LookupAddrList(l, 4);
            addr = ParseAddress(4, addr, contactID);
            if (addr is not null && !l.Contains(addr)) l.Add(addr);

            //type 5: FILE
            addr = LookupAddrList(l, 5);
            addr = ParseAddress(5, addr, contactID);
            if (addr is not null && !l.Contains(addr)) l.Add(addr);

            //type 6: NET PRINTER
            addr = LookupAddrList(l, 6);
            addr = ParseAddress(6, addr, contactID);
            if (addr is not null && !l.Contains(addr)) l.Add(addr);

            //type 7: Mobile phone#
            addr = LookupAddrList(l, 7);
            addr = ParseAddress(7, addr, contactID);
            if (addr is not null && !l.Contains(addr)) l.Add(addr);

            //type 9: RawFax
            addr = LookupAddrList(l, 9);
            addr = ParseAddress(9, addr, contactID);
            if (addr is not null && !l.Contains(addr)) l.Add(addr);

            //type 10: Phone#
            addr = LookupAddrList(l, 10);
            addr = ParseAddress(10, addr, contactID);
            if (addr is not null && !l.Contains(addr)) l.Add(addr);

            //type 12: CSID 
            addr = LookupAddrList(l, 12);
            addr = ParseAddress(12, addr, contactID);
            if (addr is not null && !l.Contains(addr)) l.Add(addr);

            return l;
        }

        /// <summary>
        /// Returns the given address updated from the form, a new address when none was given and
        /// the field is filled, the given address flagged removed when its field is empty but it
        /// has an AddressID, or null otherwise.
        /// </summary>
        private ContactAddress ParseAddress(int addrType, ContactAddress address, long contactID)
        {
            ContactAddress a = address is null ? new ContactAddress() : address;
            // p stays null for net printer, raw fax and CSID, which take their values straight
            // from the form.
            AddrParser p = null;
            bool hasAddr = false;

            switch (addrType)
            {
                case 1: // EMAIL
                    if (!string.IsNullOrWhiteSpace(txtEml.Text.Trim()))
                    {
                        hasAddr = true;
                        // EmailParser gets the address together with the selected file format.
                        p = new EmailParser(txtEml.Text.Trim(), ddlEml.SelectedValue.Trim());
                    }
                    break;
                case 2: // FAX
                    if (!string.IsNullOrWhiteSpace(txtFaxNo.Text.Trim()))
                    {
                        hasAddr = true;
                        p = new TelcoParser(txtFaxNo.Text.Trim());
                    }
                    break;
                case 3: // HTTP
                    if (!string.IsNullOrWhiteSpace(txtHttp1.Text.Trim()))
                    {
                        hasAddr = true;
                        // Address, user name, password and file format all go to UrlParser, but
                        // only the first address field decides whether the entry exists.
                        p = new UrlParser(txtHttp1.Text.Trim(), txtHttp2.Text.Trim(), txtHttpPwd.Text.Trim(), ddlHttp.SelectedValue.Trim());
                    }
                    break;
                case 4: // FTP
                    if (!string.IsNullOrWhiteSpace(txtFtp1.Text.Trim()))
                    {
                        hasAddr = true;
                        p = new UrlParser(txtFtp1.Text.Trim(), txtFtp2.Text.Trim(), txtFtpPwd.Text.Trim(), ddlFtp.SelectedValue.Trim());
                    }
                    break;
                case 5: // FILE
                    if (!string.IsNullOrWhiteSpace(txtFile1.Text.Trim()))
                    {
                        hasAddr = true;
                        p = new FileParser(txtFile1.Text.Trim(), txtFile2.Text.Trim(), txtFile3.Text.Trim(), txtFilePwd.Text.Trim(), ddlFile.SelectedValue.Trim());
                    }
                    break;
                case 6: // NET PRINTER
                    // Index 0 is the blank item added in Page_Load, so only a real printer choice
                    // counts.
                    if (ddlNetPrinter.SelectedIndex > 0)
                    {
                        hasAddr = true;
                    }
                    break;
                case 7: // Mobile Phone No.
                    if (!string.IsNullOrWhiteSpace(txtMobileNo.Text.Trim()))
                    {
                        hasAddr = true;
                        p = new TelcoParser(txtMobileNo.Text.Trim());
                    }
                    break;
                case 9: // RAWFAX
                    if (!string.IsNullOrWhiteSpace(txtRawFx.Text.Trim()))
                    {
                        hasAddr = true;
                    }
                    break;
                case 10: // Phone No.
                    if (!string.IsNullOrWhiteSpace(txtPhone.Text.Trim()))
                    {
                        hasAddr = true;
                        p = new TelcoParser(txtPhone.Text.Trim());
                    }
                    break;
                case 12: // CSID
                    if (!string.IsNullOrWhiteSpace(txtCSID.Text.Trim()))
                    {
                        hasAddr = true;
                    }
                    break;
            }

            if (hasAddr)
            {
                if (p is null)
                {
                    // Raw fax and CSID use the same typed text for display and canonical values;
                    // the net printer shows the item text and stores the item value.
                    a.DisplayAddress = addrType == 9 ? txtRawFx.Text.Trim() : addrType == 6 ? ddlNetPrinter.SelectedItem.Text.Trim() : addrType == 12 ? txtCSID.Text.Trim() : "";

                    a.CanonicalAddress = addrType == 9 ? txtRawFx.Text.Trim() : addrType == 6 ? ddlNetPrinter.SelectedValue.Trim() : addrType == 12 ? txtCSID.Text.Trim() : "";
                }
                else
                {
                    // A parser that rejects the input stops the whole save with a plain Exception
                    // carrying its ErrorInfo.
                    if (!p.IsValid) throw new Exception(p.ErrorInfo);
                    a.DisplayAddress = p.DisplayAddr;
                    a.CanonicalAddress = p.CanonicalAddr;
                }

                a.AddressTypeID = addrType;
                // Example: a preferred type value of "2" marks only the fax entry primary; every
                // other entry gets IsPrimary false, so changing the preference clears the old
                // primary.
                a.IsPrimary = ddlPreferAddrType.SelectedValue.Trim().Equals(addrType.ToString().Trim());
                a.NOR = true;
                a.NOS = true;
            }
            else
            {
                // A stored address whose field was emptied stays in the list flagged IsRemoved; a
                // never-saved one is dropped by returning null.
                if (a.AddressID > 0) a.IsRemoved = true;
                else a = null;
            }

            return a;
        }

        #endregion

        #region Support

        /// <summary>
        /// Kept in ViewState so the stored addresses and their ids survive from PopulateField to
        /// the postback that saves; when nothing is stored, each read yields a new empty list.
        /// </summary>
        private List<ContactAddress> AddressList
        {
            get
            {
                object obj = ViewState["AddressList"];
                if (obj is null) return new List<ContactAddress>();
                return (List<ContactAddress>)obj;
            }
            set { ViewState["AddressList"] = value; }
        }

        /// <summary>
        /// List.Find returns the first entry of that type, or null when there is none.
        /// </summary>
        private ContactAddress LookupAddrList(List<ContactAddress> list, int addrType)
        {
            return list.Find(delegate (ContactAddress ca)
            { return ca.AddressTypeID == addrType; });
        }

        /// <summary>
        /// An empty hfContactID resets every field to blank or its first item; otherwise the
        /// contact is fetched and its fields and addresses are written back into the form.
        /// </summary>
        private void PopulateField()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(hfContactID.Value.Trim()))
                {
                    txtDispNm.Text = string.Empty;
                    txtFNm.Text = string.Empty;
                    txtMNm.Text = string.Empty;
                    txtLNm.Text = string.Empty;
                    txtCompNm.Text = string.Empty;
                    txtDesc.Text = string.Empty;
                    ddlAddrBk.SelectedValue = Request.QueryString["abid"].Trim();
                    ddlPreferAddrType.SelectedIndex = 0;
                    ddlVisibility.SelectedIndex = 0;
                    chkNotiMF.Checked = false;
                    chkNotiMS.Checked = false;

                    txtEml.Text = string.Empty;
                    ddlEml.SelectedIndex = 0;
                    txtFaxNo.Text = string.Empty;
                    txtPhone.Text = string.Empty;
                    txtMobileNo.Text = string.Empty;
                    txtHttp1.Text = string.Empty;
                    txtHttp2.Text = string.Empty;
                    txtHttpPwd.Text = string.Empty;
                    ddlHttp.SelectedIndex = 0;
                    txtFtp1.Text = string.Empty;
                    txtFtp2.Text = string.Empty;
                    txtFtpPwd.Text = string.Empty;
                    ddlFtp.SelectedIndex = 0;
                    txtFile1.Text = string.Empty;
                    txtFile2.Text = string.Empty;
                    txtFile3.Text = string.Empty;
                    txtFilePwd.Text = string.Empty;
                    ddlFile.SelectedIndex = 0;
                    ddlNetPrinter.SelectedIndex = 0;
                    txtRawFx.Text = string.Empty;
                    txtCSID.Text = string.Empty;
                }
                else
                {
                    var r = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    var c = r.GetContact(Convert.ToInt64(hfContactID.Value.Trim()));

                    txtDispNm.Text = c.DisplayName;
                    txtFNm.Text = c.FirstName;
                    txtMNm.Text = c.MiddleName;
                    txtLNm.Text = c.LastName;
                    txtCompNm.Text = c.CompName;
                    txtDesc.Text = c.Desc;
                    ddlAddrBk.SelectedValue = c.AddrBookID.ToString().Trim();
                    ddlPreferAddrType.SelectedValue = c.PreferAddressTypeID.ToString().Trim();
                    ddlVisibility.SelectedValue = c.VisibilityID.ToString().Trim();
                    chkNotiMF.Checked = c.IsRRFOn;
                    chkNotiMS.Checked = c.IsRRSOn;

                    // Stores the loaded addresses so GetAddressList can reuse them on the next
                    // save.
                    AddressList = c.AddressList;
                    foreach (var addr in c.AddressList)
                    {
                        AddrParser p;
                        // Each canonical address is split back into its form fields by the same
                        // parser type that ParseAddress uses for that type; types not listed are
                        // ignored.
                        switch (addr.AddressTypeID)
                        {
                            case 1:
                                p = new EmailParser(addr.CanonicalAddress);
                                txtEml.Text = ((EmailParser)p).Email;
                                ddlEml.SelectedValue = ((EmailParser)p).FileFormat;
                                break;
                            case 2:
                                p = new TelcoParser(addr.CanonicalAddress);
                                txtFaxNo.Text = p.DisplayAddr;
                                break;
                            case 10:
                                p = new TelcoParser(addr.CanonicalAddress);
                                txtPhone.Text = p.DisplayAddr;
                                break;
                            case 7:
                                p = new TelcoParser(addr.CanonicalAddress);
                                txtMobileNo.Text = p.DisplayAddr;
                                break;
                            case 3:
                                p = new UrlParser(addr.CanonicalAddress);
                                txtHttp1.Text = ((UrlParser)p).Address;
                                txtHttp2.Text = ((UrlParser)p).AuthUsr;
                                // Passwords go only into hidden fields, never into the password
                                // text boxes.
                                hfHttpPwd.Value = ((UrlParser)p).AuthPwd;
                                ddlHttp.SelectedValue = ((UrlParser)p).FileFormat;
                                break;
                            case 4:
                                p = new UrlParser(addr.CanonicalAddress);
                                txtFtp1.Text = ((UrlParser)p).Address;
                                txtFtp2.Text = ((UrlParser)p).AuthUsr;
                                hfFtpPwd.Value = ((UrlParser)p).AuthPwd;
                                ddlFtp.SelectedValue = ((UrlParser)p).FileFormat;
                                break;
                            case 5:
                                p = new FileParser(addr.CanonicalAddress);
                                txtFile1.Text = ((FileParser)p).Server;
                                txtFile2.Text = ((FileParser)p).Path;
                                txtFile3.Text = ((FileParser)p).LoginName;
                                hfFilePwd.Value = ((FileParser)p).Password;
                                ddlFile.SelectedValue = ((FileParser)p).FileFormat;
                                break;
                            case 6:
                                // Net printer, raw fax and CSID canonical values are shown exactly
                                // as stored.
                                ddlNetPrinter.SelectedValue = addr.CanonicalAddress.ToString().Trim();
                                break;
                            case 9:
                                txtRawFx.Text = addr.CanonicalAddress.ToString().Trim();
                                break;
                            case 12:
                                txtCSID.Text = addr.CanonicalAddress.ToString().Trim();
                                break;
                        }

                    }
                }
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message
                           , FXCNotification.icon.delete
                           , FXCNotification.Position.TopRight
                           , -5, 5);
            }
        }

        #endregion
    }

    #endregion
}
