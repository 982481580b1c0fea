/*
 * Runs the page that creates or edits a contact group: it fills the group fields and the member
 * grid, lets the user add or remove members, and saves the group with its members. On the first
 * request Page_Load binds the drop-downs. When the query string has an "id", PopulateField loads
 * that group and its members. Members are held as TmpCnt rows in view state under
 * "TmpContactList". AddGenericContact, ajxManager_AjaxRequest and grdCntGrp_ItemCommand each read
 * that list, change it, write it back and call Rebind, which makes grdCntGrp_NeedDataSource bind
 * the grid to it again. Save then sends the group contact and each member's address and contact
 * ids to SaveContactGrp.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;

using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;

using FXC3;
using FXC3.DL;
using FXC3.Log;
using FXC3.Secure;

using FXC3.BL.UT;
using FXC3.BL.UT.Val;
using FXC3.Entity.Dir;
using FXC3.BL.UT.Parser;
using FXC3.BL.Data;
using FXC3.BP;
using FXCoreEX.BL;
using FXC3.BP.IF.Retr;
using FXC3.BP.IF.Dir;

namespace SelreLio.User.AddrBook
{
    public partial class ContactGrp : SessionManagementBase
    {
        /// <summary>
        /// Field and direction of the latest sort request; only grdCntGrp_SortCommand sets them.
        /// </summary>
        private string orderByField = string.Empty;
        private OrderBy orderBySort = OrderBy.NONE;
        /// <summary>
        /// The group contact being edited; PopulateField and CreateOrGetContact set it, and Save
        /// passes it to SaveContactGrp.
        /// </summary>
        private Contact cnt = null;

        private IObjRetrieval objRetr;
        /// <summary>
        /// Parsed from the "id" query value only during the first load. It is not kept in view
        /// state, so postback handlers read the id from the query string again.
        /// </summary>
        long grpID;
        
        /// <summary>
        /// Binds all data sources only on the first request; on postbacks the controls and the
        /// member list come back from view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    IGridRetrieval gridRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);
                    
                    long userID = authUser.UserID;
                    grdCntGrp.PageSize = authUser.DefaultPageSize;
                    ddlFormat.LoadXml(Localize.FileFormatXml());
                    
                    // A non-numeric "id" makes Convert.ToInt64 throw a FormatException, which the
                    // general catch below rethrows.
                    if (Request.QueryString["id"] != null) grpID = Convert.ToInt64(Request.QueryString["id"]);

                    //Address Boook data source
                    IDictionary dictAB = null;
                    // "int=1" chooses the domain-wide address book list for the authenticated
                    // user's domain; any other value gives only the user's own address books.
                    if (Request.QueryString["int"] == "1")
                        dictAB = DataRetrieval.GetDomainDataSources(userID, RetrieveTypes.Contact_AddrBookList_Admin, authUser.DomainID);
                    else dictAB = DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.Contact_AddrBookList_User);
                    ddlAddrBook.DataSource = dictAB;

                    //Delivery method data source
                    IDictionary dictAddrTpy = DataRetrieval.GetGeneralDataSources(userID, RetrieveTypes.Contact_AddrTypeList_User, null);
                    ddlDelivery.DataSource = Localize.AddrTypeList(dictAddrTpy);

                    //User visibility and printer name - one database call
                    List<RetrieveTypes> retList = new List<RetrieveTypes>();
                    retList.Add(RetrieveTypes.Contact_VisibilityList_User);
                    retList.Add(RetrieveTypes.Contact_PrinterList);
                    // One call returns the dictionaries in the same order as retList, so index 0
                    // holds visibilities and index 1 holds printers.
                    List<IDictionary> dictList = DataRetrieval.GetUserDataSources(userID, retList);
                    ddlVisibility.DataSource = Localize.VisibilityList(dictList[0]);
                    ddlPrinter.DataSource = dictList[1];

                    // Binds every data source assigned above. The blank printer item is inserted
                    // afterwards so that binding does not drop it, and it stays at index 0 with
                    // value "-1"; AddGenericContact, ParseAddress and ResetField rely on index 0
                    // meaning "no printer".
                    Page.DataBind();
                    ddlPrinter.Items.Insert(0, new RadComboBoxItem("", "-1"));
                    
                    HttpBrowserCapabilities bc = Request.Browser;
                    // Header height depends on the browser name: 21 px for Chrome and IE, 31 px
                    // for all others.
                    if (bc.Browser == "Chrome" || bc.Browser == "IE") 
                        grdCntGrp.MasterTableView.HeaderStyle.Height = Unit.Pixel(21);
                    else
                        grdCntGrp.MasterTableView.HeaderStyle.Height = Unit.Pixel(31);                    

                    //set AddrBookID
                    ddlAddrBook.SelectedValue = Request.QueryString["abid"];
                    
                    // An "id" means edit mode: the Save button and its separator are shown and the
                    // stored group is loaded. This runs after binding so that the SelectedValue
                    // assignments in PopulateField can match existing items.
                    if (Request.QueryString["id"] != null)
                    {
                        tlbbtnSave.Visible = true;
                        tlbSepSave.Visible = true;

                        PopulateField();
                    } 
                }
            }
            catch(FXCException fxce)
            {            
                // Application exceptions are shown through the notification control; any other
                // exception is rethrown and leaves the page.
                HandleException(fxce, notification);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Reads the group with grpID into cnt, copies its name, description, address book and
        /// visibility into the form, then loads the member rows. grpID must already be set from the
        /// query string.
        /// </summary>
        private void PopulateField()
        {
            objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
            IGridRetrieval gridRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);

            cnt = objRetr.GetContact(grpID);
            
            txtGrpName.Text = cnt.DisplayName.Trim();
            txtDesc.Text = cnt.Desc.Trim();
            ddlAddrBook.SelectedValue = cnt.AddrBookID.ToString().Trim();
            ddlVisibility.SelectedValue = cnt.VisibilityID.ToString().Trim();
            
            //populate contact addresses
            DataTable dtGrp = gridRetr.GetGroupContactDt(grpID);
            PopulateViewState(dtGrp);
        }

        /// <summary>
        /// Turns each member row into a TmpCnt and replaces the whole view-state list with them.
        /// xSeq is the row index, so three rows get 0, 1 and 2. These numbers are what grid
        /// deletion matches on.
        /// </summary>
        private void PopulateViewState(DataTable dtGrp)
        {
            List<TmpCnt> tmpList = new List<TmpCnt>();
            for (int i = 0; i < dtGrp.Rows.Count; i++)
            {
                TmpCnt item = new TmpCnt();
                item.xAddressID = Convert.ToInt64(dtGrp.Rows[i]["xAddressID"].ToString());
                item.xContactID = Convert.ToInt64(dtGrp.Rows[i]["xContactID"].ToString());
                // An empty column gives false. Otherwise the text must be "True" or "False" in any
                // case, or Convert.ToBoolean throws a FormatException.
                item.xIsRRSOn = (!string.IsNullOrEmpty(dtGrp.Rows[i]["xIsRRSOn"].ToString()) && Convert.ToBoolean(dtGrp.Rows[i]["xIsRRSOn"].ToString().Trim()));
                item.xIsRRFOn = (!string.IsNullOrEmpty(dtGrp.Rows[i]["xIsRRFOn"].ToString()) && Convert.ToBoolean(dtGrp.Rows[i]["xIsRRFOn"].ToString().Trim()));
                item.xDisplayName = dtGrp.Rows[i]["xDisplayName"].ToString();
                item.xCompanyName = dtGrp.Rows[i]["xCompanyName"].ToString();
                item.xDisplayAddress = dtGrp.Rows[i]["xDisplayAddress"].ToString();
                item.xAddressTypeID = Convert.ToInt32(dtGrp.Rows[i]["xAddressTypeID"].ToString());
                // The stored notification value is reduced to a comma list of addresses for
                // display.
                item.xNotifyAddr = FormatNotiAddr(dtGrp.Rows[i]["xNotifyAddr"].ToString());
                item.xSeq = i;

                tmpList.Add(item);
            }

            TmpContactList = tmpList;
            grdCntGrp.Rebind();
        }

        /// <summary>
        /// Splits on "||" into entries and on "##" into fields, keeps the first field of each entry
        /// and joins them with commas. For example "a@x##1||b@y##2" becomes "a@x,b@y", and an empty
        /// input returns an empty string.
        /// </summary>
        private string FormatNotiAddr(string notiAddr)
        {
            string[] notiEmlArray = notiAddr.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
            string str = "";
            for (int j = 0; j < notiEmlArray.Length; j++)
            {
                string[] notiDet = notiEmlArray[j].Split(new string[] {"##"}, StringSplitOptions.RemoveEmptyEntries);
                str += notiDet[0] + ",";
            }
            // Strips the trailing comma added by the loop; it is skipped when nothing was
            // collected.
            if (!str.ToString().Equals(String.Empty))
                str = str.Substring(0, str.Length - 1);
            return str;
        }

        /// <summary>
        /// Builds the address list for a contact entered by hand: first the preferred delivery
        /// address from the form. When a notification e-mail exists, it adds a second entry parsed
        /// with address type 0. Either entry can be null when ParseAddress finds no input for its
        /// type.
        /// </summary>
        private List<ContactAddress> GetCntAddrList(short prefType, bool notiEmlExist)
        {
            List<ContactAddress> addrList = new List<ContactAddress>();
            addrList.Add(ParseAddress(prefType, new ContactAddress(), notiEmlExist));
            if (notiEmlExist) addrList.Add(ParseAddress(0, new ContactAddress(), notiEmlExist));
            return addrList;
        }

        /// <summary>
        /// Builds the address list for a contact sent by the client in an Ajax record. It always
        /// uses address type 1 and takes its text from fields 6 and 7 of the record.
        /// </summary>
        private List<ContactAddress> GetCntAddrList(long contactID, string[] cntInfo)
        {
            List<ContactAddress> addrList = new List<ContactAddress>();
            ContactAddress ca = new ContactAddress();
            short addrType = 1;
            ca = ParseAddress(addrType, ca, cntInfo);

            if (ca != null) addrList.Add(ca);
            return addrList;
        }

        /// <summary>
        /// Fills an address from a client record: field 7 is the display text and field 6 is the
        /// canonical text. The address is primary only when the delivery drop-down's value equals
        /// addrType, and both NOR and NOS are set.
        /// </summary>
        private ContactAddress ParseAddress(int addrType, ContactAddress address, string[] cntInfo)
        {
            ContactAddress ca = address == null ? new ContactAddress() : address;
            ca.AddressTypeID = addrType;
            ca.IsPrimary = ddlDelivery.SelectedValue.Trim().Equals(addrType.ToString().Trim());
            ca.NOR = true;
            ca.NOS = true;
            ca.DisplayAddress = cntInfo[7];
            ca.CanonicalAddress = cntInfo[6];

            return ca;
        }

        /// <summary>
        /// Fills an address from the form fields that belong to addrType. Each case sets blnAdd
        /// when its input box is non-blank and picks a parser. An invalid parse throws a plain
        /// Exception carrying the parser's ErrorInfo, which AddGenericContact shows as a
        /// notification. For a blank input, an already stored address is marked removed and a new
        /// one becomes null.
        /// </summary>
        private ContactAddress ParseAddress(int addrType, ContactAddress address, bool notiEmlExist)
        {
            ContactAddress ca = address == null ? new ContactAddress() : address;
            AddrParser addr = null;
            bool blnAdd = false;

            switch (addrType)
            {
                // Unlike the other cases, SMTP has no blank check and always parses the notify
                // e-mail box.
                case (int)FXEmailType.SMTP:
                    blnAdd = true;
                    addr = new EmailParser(txtNotifyEml.Text.Trim());
                    break;

                case (int)FXFaxType.AUTH_EMAIL:
                    if (!string.IsNullOrWhiteSpace(txtAddr.Text.Trim()))
                    {
                        blnAdd = true;
                        addr = new EmailParser(txtAddr.Text.Trim(), ddlFormat.SelectedValue.Trim());
                    }
                    break;

                case (int)FaxAddressType.Fax:
                    if (!string.IsNullOrWhiteSpace(txtFaxNum.Text.Trim()))
                    {
                        blnAdd = true;
                        addr = new TelcoParser(txtFaxNum.Text.Trim());
                    }
                    break;

                case (int)FXFaxType.PSTN:
                    if (!string.IsNullOrWhiteSpace(txtFaxNum.Text.Trim()))
                    {
                        blnAdd = true;
                        addr = new TelcoParser(txtFaxNum.Text.Trim());
                    }
                    break;

                case (int)FXFaxType.SIP:
                    if (!string.IsNullOrWhiteSpace(txtFaxNum.Text.Trim()))
                    {
                        blnAdd = true;
                        addr = new TelcoParser(txtFaxNum.Text.Trim());
                    }
                    break;

                case (int)FXTransType.HTTP:
                    if (!string.IsNullOrWhiteSpace(txtAddr.Text.Trim()))
                    {
                        blnAdd = true;
                        addr = new UrlParser(txtAddr.Text.Trim(), txtUID.Text.Trim(), txtPwd.Text.Trim(), ddlFormat.SelectedValue.Trim());
                    }
                    break;

                case (int)FXTransType.HTTPS:
                    if (!string.IsNullOrWhiteSpace(txtAddr.Text.Trim()))
                    {
                        blnAdd = true;
                        addr = new UrlParser(txtAddr.Text.Trim(), txtUID.Text.Trim(), txtPwd.Text.Trim(), ddlFormat.SelectedValue.Trim());
                    }
                    break;

                // A network file address needs the server box; the path, user, password and format
                // are passed to the parser as they are.
                case (int)FXFileType.NETWORK_FILE:
                    if (!string.IsNullOrWhiteSpace(txtSvr.Text.Trim()))
                    {
                        blnAdd = true;
                        addr = new FileParser(txtSvr.Text.Trim(), txtPath.Text.Trim(), txtUID.Text.Trim(), txtPwd.Text.Trim(), ddlFormat.SelectedValue.Trim());
                    }
                    break;

                // A local folder counts as entered only when a printer other than the blank first
                // item is selected. It has no parser, so it is handled in the addr == null branch
                // below.
                case (int)FXFileType.LOCAL_FOLDER:
                    if (ddlPrinter.SelectedIndex > 0) blnAdd = true;
                    break;

                // Hot folder and CPC take the address text with no parser and no validation.
                case (int)FXFaxType.HOTFOLDER:
                    if (!string.IsNullOrWhiteSpace(txtAddr.Text.Trim()))
                        blnAdd = true;
                    break;

                case (int)FXTransType.CPC:
                    if (!string.IsNullOrWhiteSpace(txtAddr.Text.Trim()))
                        blnAdd = true;
                    break;

                default: break;
            }
            
            if (blnAdd)
            {
                // Without a parser, a local folder shows the printer's text and stores the
                // printer's value; every other such type uses the address box for both.
                if (addr == null)
                {
                    ca.DisplayAddress = addrType == (int)FXFileType.LOCAL_FOLDER ? ddlPrinter.SelectedItem.Text.Trim() :  txtAddr.Text.Trim();
                    ca.CanonicalAddress = addrType == (int)FXFileType.LOCAL_FOLDER ? ddlPrinter.SelectedValue.Trim() :  txtAddr.Text.Trim();
                }
                else
                {
                    if (!addr.IsValid)
                        throw new Exception(addr.ErrorInfo);

                    ca.DisplayAddress = addr.DisplayAddr;
                    ca.CanonicalAddress = addr.CanonicalAddr;
                }

                // A notification e-mail is stored as an Email-type address, always primary, with
                // NOR and NOS on.
                if (addrType == (int)FXEmailType.SMTP)
                {
                    ca.AddressTypeID = (int)FaxAddressType.Email;
                    ca.IsPrimary = true;
                    ca.NOR = true;
                    ca.NOS = true;
                }
                else
                    ca.AddressTypeID = addrType;
            }
            else
            {
                // Callers in this page always pass a fresh ContactAddress, so here AddressID
                // decides between marking a stored address removed and returning null.
                if (ca.AddressID > 0)
                    ca.IsRemoved = true;
                else ca = null;
            }

            return ca;
        }
        /// <summary>
        /// Builds a new group contact from the group fields only; it has no ContactID, which marks
        /// it as an insert.
        /// </summary>
        private Contact CreateContact()
        {
            Contact cnt = new Contact();
            cnt.AddrBookID = Convert.ToInt32(ddlAddrBook.SelectedValue.Trim());
            cnt.DisplayName = txtGrpName.Text.Trim();
            cnt.VisibilityID = Convert.ToInt32(ddlVisibility.SelectedValue.Trim());
            cnt.Desc = txtDesc.Text.Trim();
            return cnt;
        }

        /// <summary>
        /// val 0 always builds a new group. For val 1 or 2, with an "id" present it reloads the
        /// stored group and overwrites its editable fields; without an id it builds a new one. Any
        /// other val leaves cnt unchanged.
        /// </summary>
        private void CreateOrGetContact(int val)
        {
            if (val == 0)
            {
                //insert new
                cnt = CreateContact();
            }
            else
            {
                //update
                objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                if (val == 1 || val == 2)
                {
                    //1- Save
                    //2- SaveNClose
                    if (Request.QueryString["id"] != null)
                    {
                        cnt = objRetr.GetContact(Convert.ToInt64(Request.QueryString["id"]));
                        // The ContactID is set again from the query string so that the save
                        // targets the group named in the URL.
                        cnt.ContactID = Convert.ToInt64(Request.QueryString["id"]);
                        cnt.DisplayName = txtGrpName.Text;
                        cnt.AddrBookID = Convert.ToInt32(ddlAddrBook.SelectedValue.Trim());
                        cnt.VisibilityID = Convert.ToInt32(ddlVisibility.SelectedValue.Trim());
                        cnt.Desc = txtDesc.Text.Trim();
                    }
                    else cnt = CreateContact();
                }
            }
        }

        /// <summary>
        /// Refuses to save a group with no members. Otherwise it prepares the group contact for
        /// val, saves it with the member ids and sends a script to the client. val 2 runs
        /// closeWindow, and 0 or 1 run rebindGrd and also show a notification. Messages fall back
        /// to built-in English text when the local resource is missing.
        /// </summary>
        private void Save(int val)
        {
            try
            {
                IUserManager userMgr = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                if (TmpContactList.Count == 0)
                {
                    string result = GetLocalResourceObject("ResultNoContact") == null ? 
                        "No contact added. Please add at least one contact" : GetLocalResourceObject("ResultNoContact").ToString();
                    notification.SetNotification(result, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
                else
                {
                    CreateOrGetContact(val);
                    userMgr.SaveContactGrp(cnt, ConvertToCntAddr());

                    string result = GetLocalResourceObject("ResultSaved") == null ?
                        "Contact is saved." : GetLocalResourceObject("ResultSaved").ToString();

                    string script;
                    if (val == 2)
                        script = String.Format("closeWindow('{0}','ok')", result);
                    else
                    {
                        script = String.Format("rebindGrd('{0}','ok')", result);
                        notification.SetNotification(result, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    }

                    ajxManager.ResponseScripts.Add(script);
                }
            }
            catch (FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception exc)
            {
                notification.SetNotification(exc.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Only the address and contact ids of each member are sent, in the list's current order;
        /// names and display text stay on this page.
        /// </summary>
        private List<ContactAddress> ConvertToCntAddr()
        {
            List<ContactAddress> cntAddrList = new List<ContactAddress>();
            foreach (TmpCnt tc in TmpContactList)
            {
                cntAddrList.Add(new ContactAddress() { AddressID = tc.xAddressID, ContactID = tc.xContactID });
            }
            return cntAddrList;
        }

        /// <summary>
        /// Recomputes the canonical text for the grid from the form, choosing parsers the same way
        /// as ParseAddress. It does not check validity or blank input. For a local folder it
        /// returns the printer's display text, and for unknown types an empty string.
        /// </summary>
        private string GetCanonicalAddr(int type)
        {
            AddrParser addr = null;
            string canonicalAddr = string.Empty;

            switch (type)
            {
                case (int)FXFaxType.AUTH_EMAIL: 
                    addr = new EmailParser(txtAddr.Text.Trim(), ddlFormat.SelectedValue.Trim()); 
                    break;

                case (int)FXTransType.CPC:
                case (int)FXFaxType.HOTFOLDER:
                    canonicalAddr = txtAddr.Text.Trim();
                    break;

                case (int)FXTransType.HTTP:
                case (int)FXTransType.HTTPS:
                    addr = new UrlParser(txtAddr.Text.Trim(), txtUID.Text.Trim(), txtPwd.Text.Trim(), ddlFormat.SelectedValue.Trim());
                    break;

                case (int)FaxAddressType.Fax:
                case (int)FXFaxType.PSTN:
                case (int)FXFaxType.SIP:
                    addr = new TelcoParser(txtFaxNum.Text.Trim());
                    break;

                case (int)FXFileType.NETWORK_FILE:
                    addr = new FileParser(txtSvr.Text.Trim(), txtPath.Text.Trim(), txtUID.Text.Trim(), txtPwd.Text.Trim(), ddlFormat.SelectedValue.Trim());
                    break;

                case (int)FXFileType.LOCAL_FOLDER:
                    canonicalAddr = ddlPrinter.SelectedItem.Text.Trim();
                    break;
                
                default: break;
            }

            // When a parser was chosen, its canonical output replaces the empty default.
            if (addr != null) canonicalAddr = addr.CanonicalAddr;
            return canonicalAddr;
        }

        /// <summary>
        /// Toolbar item values 0, 1 and 2 are passed straight to Save as its mode; other values do
        /// nothing.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            switch (Convert.ToInt32(e.Item.Value))
            {
                case 0: Save(0); break;
                case 1: Save(1); break;
                case 2: Save(2); break;
            }
        }

        /// <summary>
        /// Cancels the grid's built-in handling and replaces all sort expressions with this single
        /// one, so only one column sorts at a time. Rebind then re-sorts the view-state list.
        /// </summary>
        protected void grdCntGrp_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            e.Canceled = true;
            orderByField = e.SortExpression;
            // An ascending order maps to ASC and a descending order to DESC; clearing the sort
            // gives NONE.
            orderBySort = e.NewSortOrder == GridSortOrder.Ascending ? OrderBy.ASC :
                      e.NewSortOrder == GridSortOrder.Descending ? OrderBy.DESC : OrderBy.NONE;

            GridSortExpression sortexp = new GridSortExpression();
            sortexp.SortOrder = e.NewSortOrder;
            sortexp.FieldName = e.SortExpression;

            grdCntGrp.MasterTableView.SortExpressions.Clear();
            grdCntGrp.MasterTableView.SortExpressions.AddSortExpression(sortexp);

            grdCntGrp.Rebind();
        }

        /// <summary>
        /// Masks the password part of each display address with HidePassword, using key "pwd". The
        /// tooltip repeats the masked text, so the raw address never reaches the cell.
        /// </summary>
        protected void grdCntGrp_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                dataItem["xDisplayAddress"].Text = DataManipulate.HidePassword(dataItem["xDisplayAddress"].Text.Trim(), "pwd").Trim();
                dataItem["xDisplayAddress"].ToolTip = dataItem["xDisplayAddress"].Text;
            }
        }

        /// <summary>
        /// The grid is always bound to the view-state member list, whichever handler called Rebind.
        /// </summary>
        protected void grdCntGrp_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                grdCntGrp.DataSource = TmpContactList;                
            }
            catch (FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Only item value 1 does anything. ResetField runs after AddGenericContact returns,
        /// including when it returned early for a missing printer or showed an error.
        /// </summary>
        protected void tlbAddMenu_Click(object sender, RadToolBarEventArgs e)
        {
            string cmd = e.Item.Value;
            switch (Convert.ToInt32(cmd))
            {
                case 1: AddGenericContact(); ResetField(); break;
                default: break;
            }
        }

        /// <summary>
        /// Clears the add-contact form. The format goes back to index 1, not 0, and the printer
        /// goes back to the blank item at index 0.
        /// </summary>
        void ResetField()
        {
            txtName.Text = "";
            txtComp.Text = "";
            ddlDelivery.SelectedIndex = 0;
            txtNotifyEml.Text = "";
            txtAddr.Text = "";
            txtFaxNum.Text = "";
            txtUID.Text = "";
            txtPwd.Text = "";
            txtSvr.Text = "";
            txtPath.Text = "";
            ddlFormat.SelectedIndex = 1;
            ddlPrinter.SelectedIndex = 0;
            chkGrpContactView.Checked = false;
        }

        /// <summary>
        /// Adds a hand-entered contact. It checks the printer choice, builds the addresses (which
        /// can throw on invalid input) and sends the contact to SaveGenericContact right away. The
        /// returned ids are put into a new TmpCnt appended to the view-state list, so the group
        /// later refers to this saved address.
        /// </summary>
        private void AddGenericContact()
        {
            try
            {
                List<TmpCnt> tmpList = TmpContactList;
                short prefDelivery = Convert.ToInt16(ddlDelivery.SelectedValue.Trim());
                
                IUserManager userMgr = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                bool notiEmlExist = false; 

                // A local-folder delivery needs a real printer; index 0 is the blank item inserted
                // in Page_Load.
                if (prefDelivery == (short)FXFileType.LOCAL_FOLDER && ddlPrinter.SelectedIndex == 0)
                {
                    ajxManager.Alert("Please select a printer");
                    return;
                }


                // Both arguments are passed by ref. A non-blank notify e-mail sets notiEmlExist
                // and then changes prefDelivery to the Email type. For example, choosing Fax with
                // a notify e-mail gives [fax address, notification address] and a preferred type
                // of Email.
                List<ContactAddress> addrList = GetContactAddrList(ref notiEmlExist, ref prefDelivery);
                
                Contact ct = new Contact();
                ct.DisplayName = txtName.Text.Trim();
                ct.CompName = txtComp.Text.Trim();
                ct.PreferAddressTypeID = (int)prefDelivery;
                ct.IsContactGrpViewOnly = chkGrpContactView.Checked;
                ct.AddrBookID = Convert.ToInt32(ddlAddrBook.SelectedValue.Trim());
                    
                // A notification e-mail turns on both RRF and RRS for the contact.
                if (notiEmlExist)
                {
                    ct.IsRRFOn = true;
                    ct.IsRRSOn = true;
                }

                ContactAddress address = userMgr.SaveGenericContact(ct, addrList);

                TmpCnt cnt = new TmpCnt();
                cnt.xDisplayName = txtName.Text.Trim();
                cnt.xCompanyName = txtComp.Text.Trim();
                // The row's type is the possibly changed prefDelivery, while its display text is
                // computed from the original drop-down value. A fax with a notify e-mail therefore
                // shows the fax number with the Email type.
                cnt.xAddressTypeID = prefDelivery;
                cnt.xDisplayAddress = GetCanonicalAddr(Convert.ToInt16(ddlDelivery.SelectedValue.Trim()));

                cnt.IsContactGrpViewOnly = chkGrpContactView.Checked;
                cnt.xContactID = address.ContactID;
                cnt.xAddressID = address.AddressID;

                // NextSeq gives a number above every existing one, so deletions never cause a
                // reused xSeq to match two rows.
                cnt.xSeq = NextSeq(tmpList);
                if (notiEmlExist) cnt.xNotifyAddr = txtNotifyEml.Text.Trim();

                tmpList.Add(cnt);
                TmpContactList = tmpList;

                grdCntGrp.Rebind();
            }
            catch (FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception exc)
            {
                notification.SetNotification(exc.Message,
                                                FXCNotification.icon.delete,
                                                FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Member row kept in view state, which is why it is marked Serializable. Its property
        /// names are the grid's column and field names: ItemDataBound reads "xDisplayAddress" and
        /// ItemCommand reads "xSeq".
        /// </summary>
        [Serializable]
        internal class TmpCnt
        {
            private string _xDisplayName;
            private string _xCompName;
            private int _xAddressTypeID;
            private string _Address;
            private bool _xIsRRFOn;
            private bool _xIsRRSOn;
            private bool _IsContactGrpViewOnly;
            /// <summary>
            /// Defaults to an empty string, so a row added without a notify e-mail binds as blank
            /// rather than null.
            /// </summary>
            private string _xNotifyAddr = string.Empty;
            private long _xAddressID;
            private int _xAddressBookID;

            private long _xContactID;
            private int _xSeq;

            public int xSeq
            {
                get { return _xSeq; }
                set { _xSeq = value; }
            }

            public long xContactID
            {
                get { return _xContactID; }
                set { _xContactID = value; }
            }

            public int xAddressBookID
            {
                get { return _xAddressBookID; }
                set { _xAddressBookID = value; }
            }

            public long xAddressID
            {
                get { return _xAddressID; }
                set { _xAddressID = value; }
            }

            public string xNotifyAddr
            {
                get { return _xNotifyAddr; }
                set { _xNotifyAddr = value; }
            }

            public bool IsContactGrpViewOnly
            {
                get { return _IsContactGrpViewOnly; }
                set { _IsContactGrpViewOnly = value; }
            }

            public string xDisplayName
            {
                get { return _xDisplayName; }
                set { _xDisplayName = value; }
            }

            public string xCompanyName
            {
                get { return _xCompName; }
                set { _xCompName = value; }
            }

            public int xAddressTypeID
            {
                get { return _xAddressTypeID; }
                set { _xAddressTypeID = value; }
            }

            public string xDisplayAddress
            {
                get { return _Address; }
                set { _Address = value; }
            }

            public bool xIsRRFOn
            {
                get { return _xIsRRFOn; }
                set { _xIsRRFOn = value; }
            }

            public bool xIsRRSOn
            {
                get { return _xIsRRSOn; }
                set { _xIsRRSOn = value; }
            }
        }

        /// <summary>
        /// When nothing is stored, the getter returns a new empty list that is not saved, so every
        /// handler must assign the list back after changing it.
        /// </summary>
        private List<TmpCnt> TmpContactList
        {
            get
            {
                object o = ViewState["TmpContactList"];
                if (o == null) return new List<TmpCnt>();
                else return (List<TmpCnt>)o;
            }
            set
            {
                ViewState["TmpContactList"] = value;
            }
        }

        /// <summary>
        /// Returns one more than the highest xSeq, or 0 for an empty list. For example, 0, 1 and 4
        /// give 5.
        /// </summary>
        private int NextSeq(List<TmpCnt> list)
        {
            int seq = 0;
            foreach (TmpCnt tc in list)
                if (tc.xSeq >= seq) seq = tc.xSeq + 1;
            return seq;
        }

        /// <summary>
        /// Checks the notify box, builds the address list for the current preferred type, and only
        /// then switches prefDelivery to Email. The order matters: the preferred address must be
        /// built with the type the user chose.
        /// </summary>
        private List<ContactAddress> GetContactAddrList(ref bool notiEmlExist, ref short prefDelivery)
        {
            if (!string.IsNullOrWhiteSpace(txtNotifyEml.Text.Trim()))
                notiEmlExist = true;

            List<ContactAddress> addrList = GetCntAddrList(prefDelivery, notiEmlExist);
            if (notiEmlExist) prefDelivery = (int)FaxAddressType.Email;

            return addrList;
        }

        /// <summary>
        /// The argument holds records separated by "!!", each with fields separated by
        /// "&amp;&amp;". The fields used are 0 address book id, 1 address id, 4 name, 5 company, 6
        /// canonical, 7 display, 8 RRS, 9 RRF, 11 notification list and 12 contact id. A record
        /// whose address id is already in the list is skipped. A record with no address id is first
        /// saved as a generic contact.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            try
            {
                string args = e.Argument;   //cntinfo!!cntinfo...
                string[] cnt = args.Split(new string[] { "!!" }, StringSplitOptions.RemoveEmptyEntries);

                bool isAddr;
                TmpCnt existCnt = null;
                ContactAddress ca = null;
                List<TmpCnt> tmpList = TmpContactList;
                IUserManager userMgr = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                foreach (string cntInfo in cnt)
                {
                    bool match = false;

                    string[] cntDet = cntInfo.Split(new string[] { "&&" }, StringSplitOptions.None);
                    // An empty field 1 means a free-typed address that has no stored address yet.
                    isAddr = string.IsNullOrEmpty(cntDet[1]);
                    if (!isAddr)
                    {
                        if (tmpList.Count > 0)
                        {
                            existCnt = tmpList.Find(delegate(TmpCnt tc)
                            {
                                // Matching is by address id only, so the same address cannot be
                                // added twice. Field 1 is converted inside the predicate, once for
                                // each row compared.
                                return tc.xAddressID == Convert.ToInt64(cntDet[1]);
                            });

                            if (existCnt != null) match = true;
                        }
                    }

                    if (!match)
                    {
                        if (isAddr)
                        {
                            Contact ct = new Contact();
                            ct.DisplayName = cntDet[4].Trim();
                            ct.CompName = cntDet[5].Trim();
                            ct.AddrBookID = Convert.ToInt32(cntDet[0]);

                            List<ContactAddress> addrList = GetCntAddrList(ct.ContactID, cntDet);
                            ca = userMgr.SaveGenericContact(ct, addrList);
                        }

                        TmpCnt cnt1 = new TmpCnt();
                        cnt1.xDisplayName = cntDet[4].Trim();
                        cnt1.xCompanyName = cntDet[5].Trim();
                        cnt1.xDisplayAddress = cntDet[7].Trim();
                        // Rows added here always get the Email type, whatever kind the address is.
                        cnt1.xAddressTypeID = (int)FaxAddressType.Email;
                        cnt1.xIsRRFOn = (!string.IsNullOrEmpty(cntDet[9]) && Convert.ToBoolean(cntDet[9].Trim()));
                        cnt1.xIsRRSOn = (!string.IsNullOrEmpty(cntDet[8]) && Convert.ToBoolean(cntDet[8].Trim()));
                        cnt1.xNotifyAddr = FormatNotiAddr(cntDet[11]);
                        cnt1.xSeq = NextSeq(tmpList);
                        // Free-typed addresses take their ids from the contact just saved; stored
                        // ones take the address id from field 1 and the contact id from field 12.
                        if (isAddr)
                        {
                            cnt1.xAddressID = Convert.ToInt64(ca.AddressID);
                            cnt1.xContactID = Convert.ToInt64(ca.ContactID);
                        }
                        else
                        {
                            cnt1.xAddressID = Convert.ToInt64(cntDet[1]);
                            cnt1.xContactID = Convert.ToInt64(cntDet[12]);
                        }

                        tmpList.Add(cnt1);
                    }
                }

                // The list is written back once after all records are handled, followed by a
                // single grid refresh.
                TmpContactList = tmpList;
                grdCntGrp.Rebind();

            }
            catch (FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception exc)
            {
                notification.SetNotification(exc.Message,
                                                FXCNotification.icon.delete,
                                                FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Command "8" removes the clicked row from the view-state list by comparing its xSeq as
        /// text with the grid cell. Only the list changes here; the group's stored members change
        /// when Save runs.
        /// </summary>
        protected void grdCntGrp_ItemCommand(object sender, GridCommandEventArgs e)
        {
            string cmd = e.CommandName;

            switch (cmd.Trim())
            {
                case "8":

                    GridDataItem itm = e.Item as GridDataItem;

                    List<TmpCnt> tmpList = TmpContactList;
                    TmpCnt existCnt = tmpList.Find(delegate(TmpCnt tc)
                    {
                        return tc.xSeq.ToString().Trim().Equals(itm["xSeq"].Text.Trim());
                    });

                    if (existCnt != null)
                    {
                        tmpList.Remove(existCnt);
                    }

                    TmpContactList = tmpList;
                    grdCntGrp.Rebind();
                    break;

                default: break;
            }
        }
    }
}
