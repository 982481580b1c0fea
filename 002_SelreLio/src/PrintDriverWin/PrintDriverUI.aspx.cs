/*
 * Builds a web page that turns a print-driver document into an outbound fax or email message: it
 * authenticates the caller from the query string, previews the document's image pages, pre-fills
 * sender and cover-page fields from the user's settings and lets the user build a recipient list.
 * The recipient list lives in ViewState as a list of OBRecipient objects, is read back through
 * RecpList (which also copies the grid's checkbox states onto it) and is shown through a DataTable
 * bound to the grid. Recipients come from the typed fields or from an address-book string posted
 * through an AJAX request. Pressing the toolbar item with value "10" calls Send, which assembles
 * cover page, uploaded document, recipients and tracking records into one SendPDMessage call.
 * Settings read on the first load (permission, approval, notification flags) are kept in ViewState
 * so later postbacks can use them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

using FXC3.BL.Data;
using FXC3.BL.UT.Parser;
using FXC3.BL.UT.Val;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Dir;
using FXC3.Entity.Cfg;
using FXC3.Entity.Doc;
using FXC3.Entity.Msg;
using FXC3.Entity.Uti;
using FXC3.Img.Util;

namespace SelreLio.PrintDriverWin
{
    using User = FXC3.Entity.Dir.User;

    public partial class PrintDriverUI : SessionManagementBase
    {
        /// <summary>
        /// Defaults to raw fax, where typed fax numbers are kept as entered; only a "raw" query
        /// value of "0" switches to the standard fax type.
        /// </summary>
        private bool _isRaw = true;
        /// <summary>
        /// Set on every load from _isRaw; it decides whether typed numbers go through TelcoParser
        /// and which address type new recipients get.
        /// </summary>
        private AddressType _faxType;
        private long _userID = 0;
        /// <summary>
        /// Number of image frames in the document, filled only on the first, non-postback load,
        /// where it sizes the page drop-down.
        /// </summary>
        private int _imgPageCount = 0;
        /// <summary>
        /// Document path taken from "xpath", with '@' turned back into '+'; it is sent back out
        /// with '+' swapped for '@' in preview URLs and is attached as the uploaded document in
        /// Send.
        /// </summary>
        private string _path = string.Empty;
        private string _message = string.Empty;
        /// <summary>
        /// Set by any failure during load or send; Page_Load shows _message as an error
        /// notification when it is true, and the toolbar handler keeps the send button enabled when
        /// it is true.
        /// </summary>
        private bool _hasError = false;

        protected void Page_Load(object sender, EventArgs e)
        {
            string company = string.Empty;
            string sender2 = string.Empty;
            try
            {
                // A missing or empty "xuserid" disables the form and throws, so the catch at the
                // end shows the localized message and everything after this check is skipped.
                if (Request["xuserid"] != null)
                {
                    if (string.IsNullOrEmpty(Request["xuserid"].ToString()))
                    {
                        DisableComponent();
                        throw new Exception(
                            GetLocalResourceObject("MsgAuthenticationInvalid").ToString().Trim());
                    }
                    // long.Parse throws on non-numeric input, which also lands in the catch below
                    // as an error notification.
                    _userID = long.Parse(Request["xuserid"].ToString().Trim());
                    xuserid.Value = _userID.ToString();
                    // Rejects IDs 1 and 2, zero, and any ID that differs from the authenticated
                    // session user, so the query string cannot select another user's data.
                    if (!(_userID != 1 && _userID != 2) || _userID == 0 || _userID != authUser.UserID)
                    {
                        DisableComponent();
                        throw new Exception(GetLocalResourceObject("MsgAuthenticationLoginFail").ToString().Trim());
                    }
                }
                else
                {
                    DisableComponent();
                    throw new Exception(GetLocalResourceObject("MsgAuthenticationInvalid").ToString().Trim());
                }
                if (Request["raw"] != null)
                {
                    if (Request["raw"].ToString() == "0")
                    {
                        _isRaw = false;
                    }
                }
                if (Request["xpath"] != null)
                {
                    if (!string.IsNullOrEmpty(Request["xpath"].ToString().Trim()))
                    {
                        // A literal '+' in a query string reads as a space, so the path arrives
                        // with '@' in its place and is restored here.
                        _path = Request["xpath"].ToString().Trim().Replace("@", "+");
                    }
                }
                if (_isRaw)
                {
                    _faxType = AddressType.RawFax;
                    txtRecpFax.EmptyMessage = GetLocalResourceObject("RecpFax.EmptyMessage").ToString().Trim();
                }
                else
                {
                    _faxType = AddressType.Fax;
                }
                if (!IsPostBack)
                {
                    // Sender and company values from the query string override the user's stored
                    // defaults below when they are not empty.
                    sender2 = Request["sender"] ?? string.Empty;
                    company = Request["company"] ?? string.Empty;
                    IObjRetrieval objRetrieve = ProviderBP.CreateObjRetrieval(_userID);
                    //----Image Preview----
                    byte[] content = objRetrieve.GetPDImage(_path);
                    // Each image frame becomes one preview page; a document with no frames leaves
                    // the page drop-down empty and sets no preview image.
                    _imgPageCount = ImgConvert.GetFrameCount(content);
                    User user = objRetrieve.GetUser(_userID);
                    if (_imgPageCount > 0)
                    {
                        // Item text is one-based while the value is the zero-based frame index
                        // passed to imgutil.aspx; three frames give "Page 1".."Page 3" with values
                        // "0".."2".
                        for (int i = 0; i < _imgPageCount; i++)
                        {
                            int j = i + 1;
                            ddlDocument.Items.Add(
                                new RadComboBoxItem(Resources.Common.Page + " " + j, i.ToString()));
                        }
                        SetImgPreviewPage("0", HttpUtility.UrlEncode(_path.Replace("+", "@")));
                    }
                    //----Cover page template----
                    IDictionary list = DataRetrieval.GetUserDataSources(_userID, RetrieveTypes.PQCoverpage);
                    ddlCoverPage.DataSource = list;
                    ddlCoverPage.DataBind();
                    // The "None" entry is inserted at index 0 after binding, and Send relies on
                    // index 0 meaning no cover page.
                    ddlCoverPage.Items.Insert(0,
                        new RadComboBoxItem(GetLocalResourceObject("DDLCoverPageNone").ToString().Trim(), ""));
                    ddlCoverPage.SelectedIndex = 0;

                    //----User setting----
                    List<UserConfig> configList = objRetrieve.GetSendMsgSetting(0);
                    UserPreference preference = objRetrieve.GetUserPreference(0, 0);
                    // With an empty settings list, none of the sender fields or ViewState flags
                    // are set, so the permission check below finds no "xPermission" and reports no
                    // send permission.
                    if (configList.Count > 0)
                    {
                        if (_faxType == AddressType.Fax)
                        {
                            // Only the standard fax type gets a "+country area" prefix typed into
                            // the fax box; raw fax shows an empty-message hint instead.
                            txtRecpFax.Text = string.Format("+{0}{1}",
                                GetUserSettingValue(configList, "TELCO.DIAL.RULES.COUNTRY.CODE"),
                                GetUserSettingValue(configList, "TELCO.DIAL.RULES.AREA.CODE"));
                        }
                        lblUserValue.Text = user.UserContact.DisplayName;
                        if (string.IsNullOrEmpty(sender2))
                        {
                            txtSenderName.Text = user.UserContact.DisplayName;
                        }
                        else { txtSenderName.Text = sender2; }
                        if (string.IsNullOrEmpty(company))
                        {
                            txtSenderComp.Text = GetUserSettingValue(configList, "COMPANY.NAME");
                        }
                        else { txtSenderComp.Text = company; }

                        // The stored default cover page is selected only if it exists among the
                        // user's bound cover pages, so a stale setting leaves "None" selected.
                        if (ddlCoverPage.FindItemByValue(GetUserSettingValue(configList, "USER.DEFAULT.COVER.PAGE")) !=
                            null)
                        {
                            ddlCoverPage.SelectedValue = GetUserSettingValue(configList, "USER.DEFAULT.COVER.PAGE").Trim();
                        }
                        ViewState["xPermission"] = preference.AllowSend;
                        // An approval user ID of "-1" hides the approval panel and leaves
                        // "xApproval" unset; Send uses the presence of "xApproval" to decide
                        // whether the approval description is sent.
                        if (GetUserSettingValue(configList, "AUTH.APPROVAL.USER.ID").Trim() == "-1")
                        {
                            pnlApprovalDesc.Visible = false;
                        }
                        else
                        {
                            ViewState["xApproval"] = GetUserSettingValue(configList, "AUTH.APPROVAL.USER.ID").Trim();
                        }
                        // The setting is an integer string; 0 gives false and any other integer
                        // gives true, and a non-numeric value throws into the catch below.
                        ViewState["xMSF"] =
                            Convert.ToBoolean(
                                int.Parse(GetUserSettingValue(configList, "USER.MSG.SEND.FAIL").Trim()));
                        ViewState["xMSS"] =
                            Convert.ToBoolean(
                                int.Parse(GetUserSettingValue(configList, "USER.MSG.SEND.SUCCESS").Trim()));
                    }
                }
                else
                {
                    // A postback raised by "FirstPostBack" returns here, skipping the permission
                    // check and the tracking setup that follow.
                    string postEventSource = Request[postEventSourceID];
                    if (postEventSource == "FirstPostBack")
                        return;
                }

                // Runs on every load that gets this far; because "xPermission" comes from
                // ViewState, a missing value counts as no permission and disables the send item.
                if (!Convert.ToBoolean(ViewState["xPermission"]))
                {
                    _message = GetLocalResourceObject("MsgNoSendPermission").ToString().Trim();
                    _hasError = true;

                    toolbarMenu.FindItemByValue("10").Enabled = false;
                }

                tracking.UserID = _userID;
                tracking.SearchID = 0;
                // Tracking is re-created on each load that reaches this point, and Send later
                // reads its records through GetTrackRecList.
                tracking.CreateTracking(false);
            }
            catch (Exception ex)
            {
                _message = "ERROR: " + ex.Message;
                _hasError = true;
            }
            // Copied into a hidden field so client script can use the requested language; this
            // runs even after a load error.
            if (Request.Params["lang"] != null)
            {
                hfLang.Value = Request.Params["lang"].ToString();
            }
            if (_hasError)
            {
                notification.SetNotification(_message,
                    FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
            // Wires the client-side key handler on every request, including failed loads.
            txtRecpFax.Attributes.Add("onkeyup", "txtRecpFax_OnKeyUp()");
        }

        protected override void InitializeCulture()
        {
            // With no "lang" value the page uses en-US; an unknown culture name makes CultureInfo
            // throw before the page loads.
            string culture = "en-US";
            if (Request["lang"] != null)
            {
                if (!string.IsNullOrEmpty(Request["lang"].ToString()))
                {
                    culture = Request["lang"].ToString();
                }
            }
            // CreateSpecificCulture turns a neutral name such as "fr" into a specific culture for
            // formatting, while the UI culture keeps the name as given for resource lookup.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            base.InitializeCulture();
        }

        /// <summary>
        /// Matches config IDs without regard to case or surrounding spaces; if none matches, Find
        /// returns null and reading ConfigValue throws, which in Page_Load becomes an error
        /// notification.
        /// </summary>
        private string GetUserSettingValue(List<UserConfig> list, string configID)
        {
            return
                list.Find(
                    uc => (uc.ConfigID.ToUpperInvariant().Trim().Equals(configID.ToUpperInvariant().Trim())))
                    .ConfigValue;
        }

        /// <summary>
        /// Used both when authentication fails and after a successful send, leaving the form
        /// read-only and hiding tracking.
        /// </summary>
        protected void DisableComponent()
        {
            toolbarMenu.Enabled = false;
            toolbarMenu.Items.FindItemByValue("10").Enabled = false;
            txtApprovalDesc.Enabled = false;
            txtBillingCode.Enabled = false;
            txtNote.Enabled = false;
            txtRecpComp.Enabled = false;
            txtRecpFax.Enabled = false;
            txtRecpName.Enabled = false;
            txtRecpNotify.Enabled = false;
            txtSenderComp.Enabled = false;
            txtSenderName.Enabled = false;
            txtSubject.Enabled = false;
            btnAddRecp.Enabled = false;
            btnPOPAddrBook.Enabled = false;
            grdRecipients.Enabled = false;
            ddlDelivery.Enabled = false;
            ddlDocument.Enabled = false;
            ddlCoverPage.Enabled = false;
            tracking.Visible = false;
        }

        private void SetImgPreviewPage(string page, string path)
        {
            // The preview is served by imgutil.aspx at a fixed width of 180, using the zero-based
            // page index and the URL-encoded, '@'-substituted path.
            imgPreview.ImageUrl = string.Format("../imgutil.aspx?page={0}&width=180&path={1}", page, path);
            imgPreview.ToolTip = GetLocalResourceObject("ImgThumbToolTip").ToString().Trim();
        }

        private void Send()
        {
            try
            {
                // Sending with an empty recipient list is reported through the general catch below
                // as a notification.
                if (RecpList.Count == 0)
                {
                    throw new Exception(GetLocalResourceObject("MsgNoRecipientAdded").ToString().Trim());
                }
                List<OBRecipient> list = RecpList;
                List<OBDocument> listAttach = new List<OBDocument>();
                List<TrackRec> listTrackRec = tracking.GetTrackRecList();
                // Index 0 is the "None" entry, so a cover page is attached only when another entry
                // is selected; its value is parsed as the document ID.
                if (ddlCoverPage.SelectedIndex != 0 && ddlCoverPage.Items.Count > 0)
                {
                    IObjRetrieval objRetrieve = ProviderBP.CreateObjRetrieval(_userID);
                    Document docu =
                        objRetrieve.GetDocument(long.Parse(ddlCoverPage.SelectedValue.Trim()));
                    OBDocument attach = new OBDocument
                    {
                        Sequence = 0,
                        DocumentID = docu.DocumentID,
                        FileName = docu.DocName,
                        DocType = DocTypes.DocCoverPage,
                        IsMerge = true
                    };
                    listAttach.Add(attach);
                }
                if (!string.IsNullOrEmpty(_path))
                {
                    // The upload gets sequence 2 when a cover page (sequence 0) was added and 1
                    // otherwise, because the count is taken before adding.
                    listAttach.Add(new OBDocument
                    {
                        Sequence = listAttach.Count + 1,
                        AttachSourcePath = _path,
                        IsMerge = false,
                        DocType = DocTypes.DocUpload
                    });
                }
                // The approval description is sent only when an approval user was recorded on the
                // first load; otherwise it is empty.
                string approvaldesc = ViewState["xApproval"] != null ? txtApprovalDesc.Text.Trim() : string.Empty;
                IUserManager mgr = ProviderBP.CreateUserManager(_userID, Request.UserHostAddress);
                OBMessage msg = new OBMessage
                {
                    SenderName = txtSenderName.Text.Trim(),
                    SenderCompName = txtSenderComp.Text.Trim(),
                    Subject = txtSubject.Text.Trim(),
                    Notes = txtNote.Text.Trim(),
                    BillingCode = txtBillingCode.Text.Trim(),
                    HoldPreview = Convert.ToBoolean(int.Parse(ddlDelivery.SelectedValue.Trim())),
                    ApprovalDesc = approvaldesc,
                    NotifySendFailed = Convert.ToBoolean(ViewState["xMSF"]),
                    NotifySendSuccess = Convert.ToBoolean(ViewState["xMSS"])
                };
                // One call submits message, attachments, recipients and tracking records; on
                // success the returned message number is shown and the form is locked.
                OBMsgCreated msgCreated = mgr.SendPDMessage(msg, listAttach, list, listTrackRec);
                _message = GetLocalResourceObject("MsgSendInfo").ToString().Trim() + " " + msgCreated.MessageNo;
                this.notification.SetNotification(_message,
                    FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                this.labeling.SetLabel(_message, false);
                DisableComponent();
            }
            catch (FXC3.FXCException fe)
            {
                // Errors from the business layer are turned into localized text by
                // HandleFXCException; any other error shows its raw message.
                HandleFXCException(fe);
                _hasError = true;
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message,
                    FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                _hasError = true;
            }
        }

        protected void ddlDocument_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetImgPreviewPage(ddlDocument.SelectedValue, HttpUtility.UrlEncode(_path.Replace("+", "@")));
        }

        protected void toolbarMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Does nothing when page validation fails, and clears the previous message and error
            // flag before acting.
            if (Page.IsValid)
            {
                int itemClicked = 0;
                _message = string.Empty;
                _hasError = false;
                if (int.TryParse(e.Item.Value.Trim(), out itemClicked))
                {
                    switch (itemClicked)
                    {
                        case 10:

                            Send();
                            // The send item stays enabled after a failed send so the user can
                            // retry.
                            if (!_hasError) e.Item.Enabled = false;
                            break;
                    }
                }
            }
        }

        protected void btnAddRecp_Click(object sender, EventArgs e)
        {
            try
            {
                string displayAddr = txtRecpFax.Text.Trim();
                string canonicalAddr = txtRecpFax.Text.Trim();
                bool notify = false;
                string notifyAddr = string.Empty;
                AddressType addrType = _faxType;
                // An empty fax box turns the notify box into the recipient itself: it is parsed as
                // an email address and no separate notification is attached.
                if (string.IsNullOrEmpty(txtRecpFax.Text.Trim()))
                {
                    EmailParser parser = new EmailParser(txtRecpNotify.Text.Trim());
                    displayAddr = parser.DisplayAddr;
                    canonicalAddr = parser.CanonicalAddr;
                    addrType = AddressType.Email;
                }
                else
                {
                    // Raw fax numbers keep the text as typed for both display and canonical forms;
                    // only the standard fax type is normalized by TelcoParser.
                    if (_faxType == AddressType.Fax)
                    {
                        TelcoParser parser = new TelcoParser(txtRecpFax.Text.Trim());
                        displayAddr = parser.DisplayAddr;
                        canonicalAddr = parser.CanonicalAddr;
                    }
                    // A non-empty notify address turns on both receipt flags passed below.
                    if (!string.IsNullOrEmpty(txtRecpNotify.Text.Trim())) notify = true;
                    notifyAddr = txtRecpNotify.Text.Trim();
                }
                AddRecp(txtRecpName.Text.Trim(),
                    txtRecpComp.Text.Trim(),
                    canonicalAddr,
                    notifyAddr,
                    string.Empty,
                    addrType,
                    displayAddr,
                    "1",
                    notify,
                    notify,
                    string.Empty);
                // Inputs are cleared only when adding succeeds, so a parse error leaves the typed
                // values in place for correction.
                txtRecpComp.Text = string.Empty;
                txtRecpFax.Text = string.Empty;
                txtRecpName.Text = string.Empty;
                txtRecpNotify.Text = string.Empty;
            }
            catch (Exception ex)
            {
                notification.SetNotification(GetLocalResourceObject("MsgAddRecpError").ToString() + ex.Message,
                    FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void grdRecipients_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                System.Data.DataTable dt = GetDtRecps();
                grdRecipients.DataSource = dt;
                // The header shows the recipient count after the grid's checkbox states have been
                // copied onto the list by RecpList.
                this.lblRecipientHeader.Text = string.Format("{0} ({1})",
                    GetLocalResourceObject("lblRecipientHeader.Text").ToString().Trim(),
                    RecpList.Count.ToString());
            }
            catch (FXC3.FXCException fe)
            {
                HandleFXCException(fe);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message,
                    FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void grdRecipients_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // Command "8" deletes the row whose xSeq matches a recipient's Seq; an unmatched row
            // leaves the list unchanged.
            if (e.CommandName.Trim().Equals("8"))
            {
                GridDataItem itm = e.Item as GridDataItem;
                List<OBRecipient> list = RecpList;
                OBRecipient r = list.Find(recp => (recp.Seq.ToString().Equals(itm["xSeq"].Text.Trim())));
                if (r != null)
                {
                    list.Remove(r);
                }
                // Writes the list back to ViewState before rebinding so the grid shows the
                // removal.
                RecpList = list;
                grdRecipients.Rebind();
            }
        }

        protected void AjaxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            string returnArg = e.Argument.Trim();
            // Only arguments starting with "addrbook" (any case) are handled; the rest of the
            // string is the encoded address-book selection.
            if (returnArg.Trim().ToLower().StartsWith("addrbook"))
            {
                returnArg = returnArg.Substring("addrbook".Length).Trim();
                AddRecpFromAddrBook(returnArg);
                grdRecipients.Rebind();
            }
        }

        private void HandleFXCException(FXC3.FXCException fxcEx)
        {
            string errMsg = fxcEx.Description;
            // Looks up ErrorCodeRef in the ActionError or GeneralError global resources, depending
            // on IsActionError, and falls back to the exception's Description when no entry
            // exists.
            if (GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError", fxcEx.ErrorCodeRef) != null)
                errMsg = GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError",
                    fxcEx.ErrorCodeRef).ToString();

            notification.SetNotification(errMsg,
                FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
        }

        #region Recipient list staff

        /// <summary>
        /// Reading copies each grid row's two receipt checkboxes onto the recipient with the same
        /// Seq, so unsaved checkbox edits are kept when the list is written back. With nothing in
        /// ViewState it returns a new empty list that is stored only when assigned.
        /// </summary>
        private List<OBRecipient> RecpList
        {
            get
            {
                object objList = ViewState["RecpList"];
                if (objList == null)
                    return new List<OBRecipient>();

                List<OBRecipient> list = (List<OBRecipient>)objList;
                foreach (GridDataItem itm in grdRecipients.Items)
                {
                    foreach (OBRecipient recp in list)
                    {
                        if (itm["xSeq"].Text.Trim().Equals(recp.Seq.ToString().Trim()))
                        {
                            CheckBox chkIsRRS = (itm["xIsRRSOn"].FindControl("chkIsRRSOn") as CheckBox);
                            CheckBox chkIsRRF = (itm["xIsRRFOn"].FindControl("chkIsRRFOn") as CheckBox);
                            recp.IsRRSOn = chkIsRRS.Checked;
                            recp.IsRRFOn = chkIsRRF.Checked;
                            break;
                        }
                    }
                }
                return list;
            }
            set { ViewState["RecpList"] = value; }
        }
        private void AddRecpFromAddrBook(string returnArg)
        {
            try
            {
                // Each address-book entry is separated by "!!" and its fields by "&&"; field
                // indexes 0 to 11 are always read, so an entry with fewer fields throws and is
                // reported by the catch below.
                string[] details = returnArg.Split(new string[] { "!!" }, StringSplitOptions.RemoveEmptyEntries);
                List<OBRecipient> list = RecpList;
                foreach (string detail in details)
                {
                    string[] elements = detail.Split(new string[] { "&&" }, StringSplitOptions.None);
                    int addrBookID = Convert.ToInt32(elements[0].Trim());
                    long addressID = string.IsNullOrWhiteSpace(elements[1].Trim()) ? 0 : Convert.ToInt64(elements[1].Trim());
                    int extAddrBookSeq = string.IsNullOrWhiteSpace(elements[2].Trim()) ? 0 : Convert.ToInt32(elements[2].Trim());
                    bool add = true;
                    // Entries already in the list are skipped: a positive address ID is matched
                    // with its address book, otherwise a positive external sequence is. When both
                    // are zero, no duplicate check is made.
                    if (addressID > 0)
                    {
                        if (list.Find(r => ((r.AddressID == addressID) && (r.AddrBookID == addrBookID))) != null)
                        {
                            add = false;
                        }
                    }
                    else if (extAddrBookSeq > 0)
                    {
                        if (list.Find(r => ((r.ExtAddrBookSeq == extAddrBookSeq) && (r.AddrBookID == addrBookID))) != null)
                        {
                            add = false;
                        }
                    }

                    if (add)
                    {
                        OBRecipient recp = new OBRecipient
                        {
                            AddrBookID = addrBookID,
                            AddressID = addressID,
                            ExtAddrBookSeq = extAddrBookSeq,
                            AddressType = string.IsNullOrWhiteSpace(elements[3].Trim()) ? 2 : Convert.ToInt32(elements[3].Trim()),
                            Name = elements[4].Replace(@"\&\", "&").Replace(@"\!\", "!").Trim(),
                            CompanyName = elements[5].Replace(@"\&\", "&").Replace(@"\!\", "!").Trim(),
                            CanonicalAddr = elements[6].Replace(@"\&\", "&").Replace(@"\!\", "!").Trim(),
                            DisplayAddr = elements[7].Replace(@"\&\", "&").Replace(@"\!\", "!").Trim(),
                            IsRRSOn = (!string.IsNullOrWhiteSpace(elements[8].Trim()) && Convert.ToBoolean(elements[8].Trim())),
                            IsRRFOn = (!string.IsNullOrWhiteSpace(elements[9].Trim()) && Convert.ToBoolean(elements[9].Trim())),
                            ContactTypeID = string.IsNullOrWhiteSpace(elements[10].Trim()) ? 1 : Convert.ToInt32(elements[10].Trim()),
                            Seq = list.Count == 0 ? 1 : list.Max(x => x.Seq) + 1
                        };
                        // Field 12 is read only for contact type 2 with a non-blank field 11 check
                        // not required, so shorter entries work for other contact types.
                        if (recp.ContactTypeID == 2 && !string.IsNullOrWhiteSpace(elements[12].Trim()))
                            recp.ContactID = Convert.ToInt64(elements[12].Trim());
                        if (!string.IsNullOrWhiteSpace(elements[11].Trim()))
                        {
                            // Notification addresses are separated by "||", each as
                            // "address##type", with type 1 assumed when missing or blank.
                            string[] ls = elements[11].Replace(@"\&\", "&").Replace(@"\!\", "!").Trim().Split(new string[] { "||" }, StringSplitOptions.None);
                            foreach (string notify in ls)
                            {
                                if (string.IsNullOrWhiteSpace(notify))
                                {
                                    continue;
                                }
                                string[] nElements = notify.Split(new string[] { "##" }, StringSplitOptions.None);
                                int notifyTypeID = 1;
                                if (nElements.Length > 1)
                                {
                                    if (!string.IsNullOrWhiteSpace(nElements[1].Trim()))
                                        notifyTypeID = Convert.ToInt32(nElements[1].Trim());
                                }
                                if (!string.IsNullOrWhiteSpace(nElements[0].Trim()))
                                {
                                    string canonicalAddr = nElements[0].Trim();
                                    string displayAddr = nElements[0].Trim();
                                    AddrParser parser = null;
                                    // Types 1 to 5 choose a parser for the canonical and display
                                    // forms; any other type keeps the trimmed text for both.
                                    switch (notifyTypeID)
                                    {
                                        case 1:
                                            parser = new EmailParser(nElements[0].Trim());
                                            break;

                                        case 2:
                                            parser = new TelcoParser(nElements[0].Trim());
                                            break;

                                        case 3:
                                        case 4:
                                            parser = new UrlParser(nElements[0].Trim());
                                            break;

                                        case 5:
                                            parser = new FileParser(nElements[0].Trim());
                                            break;
                                    }
                                    if (parser != null)
                                    {
                                        canonicalAddr = parser.CanonicalAddr;
                                        displayAddr = parser.DisplayAddr;
                                    }
                                    recp.NotifyList.Add(new OBNotify
                                    {
                                        AddressTypeID = notifyTypeID,
                                        CanonicalAddress = canonicalAddr,
                                        DisplayAddress = displayAddr
                                    });
                                }
                            }
                        }
                        list.Add(recp);
                    }
                }
                RecpList = list;
            }
            catch (FXC3.FXCException fe)
            {
                HandleFXCException(fe);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message,
                    FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// The recipient gets its Seq from the current maximum plus one and, when a notify address
        /// is given, a single notification of type 1 carrying that address unchanged.
        /// </summary>
        private void AddRecp(string name, string compname, string canonicaladdr, string notifyaddr, string contactid,
            AddressType addrtype, string displayaddr, string contacttype, bool isrrson, bool isrrfon, string addressid)
        {
            List<OBRecipient> list = RecpList;
            OBRecipient newRecp = new OBRecipient
            {
                Name = name,
                CompanyName = compname,
                CanonicalAddr = canonicaladdr,
                DisplayAddr = displayaddr,
                AddressType = (int)addrtype,
                IsRRFOn = isrrfon,
                IsRRSOn = isrrson,
                Seq = list.Count == 0 ? 1 : list.Max(x => x.Seq) + 1
            };
            if (!string.IsNullOrWhiteSpace(notifyaddr))
            {
                newRecp.NotifyList.Add(new OBNotify
                {
                    AddressTypeID = 1,
                    CanonicalAddress = notifyaddr,
                    DisplayAddress = notifyaddr
                });
            }
            list.Add(newRecp);
            RecpList = list;
            // Rebinding makes the grid call NeedDataSource, which rebuilds its rows from the list
            // just stored.
            grdRecipients.Rebind();
        }
        /// <summary>
        /// Column names match the grid's column keys; RecpList and the delete command find rows by
        /// "xSeq". Display and first notification addresses pass through HidePassword with "pwd"
        /// before reaching the grid, and only the first notification of each recipient is shown.
        /// </summary>
        private System.Data.DataTable GetDtRecps()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("xIsRRSOn", typeof(bool));
            dt.Columns.Add("xIsRRFOn", typeof(bool));
            dt.Columns.Add("xDisplayAddress");
            dt.Columns.Add("xSeq", typeof(int));
            dt.Columns.Add("xName");
            dt.Columns.Add("xCompanyName");
            dt.Columns.Add("xNotify");

            List<OBRecipient> list = RecpList;
            foreach (OBRecipient r in list)
            {
                System.Data.DataRow dr = dt.NewRow();
                dr["xIsRRSOn"] = r.IsRRSOn;
                dr["xIsRRFOn"] = r.IsRRFOn;
                dr["xDisplayAddress"] = DataManipulate.HidePassword(r.DisplayAddr, "pwd");
                dr["xSeq"] = r.Seq;
                dr["xName"] = r.Name;
                dr["xCompanyName"] = r.CompanyName;
                dr["xNotify"] = r.NotifyList.Count > 0 ? DataManipulate.HidePassword(r.NotifyList[0].DisplayAddress, "pwd") : string.Empty;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        #endregion Recipient list staff
    }
}
