/*
 * Serves a web page that lets a print-driver user send the printed document as a fax or email
 * message. Page_Load checks the xuserid query value against the session. On first load it also
 * loads the printed image and the user's send settings, and keeps the permission, approval and
 * notification flags in ViewState for later postbacks. Recipients typed into the form or picked
 * from the address book are kept in a ViewState list behind RecpList, which also picks up the
 * grid's checkbox states; the grid reads that list through GetDtRecps. Send, reached from the
 * toolbar, bundles an optional cover page, the printed file and the recipients into one message
 * request and then locks the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using FXC3;
using FXC3.BL;
using FXC3.BL.Data;
using FXC3.BL.UT.Parser;
using FXC3.BL.UT.Val;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using FXC3.Entity.Doc;
using FXC3.Entity.Msg;
using FXC3.Entity.Uti;
using FXC3.Img.Util;

namespace SelreLio.PrintDriver
{
    public partial class PrintDriverUI : Page
    {
        /// <summary>
        /// Address type used for typed fax recipients: RawFax unless the query string carries
        /// raw=0, in which case Fax; it is set again on every request in Page_Load.
        /// </summary>
        private AddressType _faxType;

        /// <summary>
        /// Cleared only when the raw query value is exactly "0"; it decides whether typed fax
        /// numbers are parsed and pre-filled with a country and area code.
        /// </summary>
        private bool _isRaw = true;
        private long _userID = 0;
        private int _imgPageCount = 0;
        /// <summary>
        /// Upload path from the xpath query value, with each "@" turned back into "+". It stays
        /// empty when xpath is absent or blank, and then Send adds no attachment.
        /// </summary>
        private string _path = String.Empty;

        /// <summary>
        /// _message and _hasError collect the outcome of a request. Page_Load shows _message as an
        /// error notification when _hasError is set, and toolbarMenu_ButtonClick reads _hasError
        /// after Send.
        /// </summary>
        private string _message = String.Empty;
        private bool _hasError = false;

        protected void Page_Load(object sender, EventArgs e)
        {
            String xsender = string.Empty;
            String xcompany = string.Empty;

            try
            {
                // A missing or empty xuserid disables the form and throws. The throw lands in the
                // catch below, so the page still renders and shows the error notification.
                if (Request["xuserid"] != null)
                {
                    if (String.IsNullOrEmpty(Request["xuserid"].ToString()))
                    {
                        DisableComponent();
                        throw new Exception(GetLocalResourceObject("MsgAuthenticationInvalid").ToString().Trim());
                    }
                    else
                    {
                        // long.Parse throws on non-numeric text, and the outer catch reports that
                        // as an error.
                        _userID = long.Parse(Request["xuserid"].ToString().Trim());
                        xuserid.Value = _userID.ToString();
                        // Rejects the IDs 0, 1 and 2. For 1 or 2 the negated test is true, and 0
                        // is caught by the second test; any other ID passes.
                        if (!(_userID != 1 && _userID != 2) || _userID == 0)
                        {
                            DisableComponent();
                            throw new Exception(GetLocalResourceObject("MsgAuthenticationLoginFail").ToString().Trim());
                        }
                 
                    }
                }
                else
                {
                    DisableComponent();
                    throw new Exception(GetLocalResourceObject("MsgAuthenticationInvalid").ToString().Trim());
                }

                if (Request["raw"] != null)
                {
                    // Only the exact value "0" switches to non-raw mode; any other value keeps raw
                    // mode.
                    if (Request["raw"].ToString() == "0") _isRaw = false;
                }

                if (Request["xpath"] != null)
                {
                    if (!String.IsNullOrEmpty(Request["xpath"].ToString().Trim()))
                        _path = Request["xpath"].ToString().Trim().Replace("@", "+");
                }

                // The driver's upload (xpath) that the signed-in driver made vouches for the user on the
                // first request; the session keeps it for the postbacks and the address book.
                byte[] printed = IsPostBack ? null : ProviderBP.CreateObjRetrieval(_userID).GetPDImage(_path);
                if (printed != null) Session["PDUserID"] = _userID;
                // On postbacks printed is null, so the request passes only when the session
                // already holds this same ID from an earlier first load. Equals compares against
                // the boxed session value, so a missing session entry fails the check.
                if (!_userID.Equals(Session["PDUserID"]))
                {
                    DisableComponent();
                    throw new Exception(GetLocalResourceObject("MsgAuthenticationLoginFail").ToString().Trim());
                }

                if (_isRaw)
                {
                    _faxType = AddressType.RawFax;
                    // Raw mode shows a hint in the empty fax box instead of pre-filling a country
                    // and area code.
                    txtRecpFax.EmptyMessage = GetLocalResourceObject("RecpFax.EmptyMessage").ToString().Trim();
                }
                else
                {
                    _faxType = AddressType.Fax;
                }

                if (!IsPostBack)
                {
                    // Sender and company from the query string override the user's display name
                    // and configured company name below.
                    xsender = Request["sender"] ?? string.Empty;
                    xcompany = Request["company"] ?? string.Empty;


                    var objretrieval = ProviderBP.CreateObjRetrieval(_userID);
                    var pdimg = printed;

                    _imgPageCount = ImgConvert.GetFrameCount(pdimg);

                    var user = objretrieval.GetUser(_userID);

                    if (_imgPageCount > 0)
                    {
                        // The image's frame count is its page count. For 3 frames the list gets
                        // "Page 1" to "Page 3" with values "0" to "2", and the preview opens on
                        // frame "0".
                        for (var i = 0; i < _imgPageCount; i++)
                        {
                            var page = i + 1;
                            ddlDocument.Items.Add(new RadComboBoxItem(Resources.Common.Page + " " + page.ToString(), i.ToString()));
                        }

                        // Example: a path "a+b" becomes "a@b" before URL encoding, matching the
                        // "@" form the query string uses.
                        SetImgPreviewPage("0", HttpUtility.UrlEncode(_path.Replace("+", "@")));
                    }

                    var ht = DataRetrieval.GetUserDataSources(_userID, RetrieveTypes.OwnedCover);
                    ddlCoverPage.DataSource = ht;
                    ddlCoverPage.DataBind();
                    // The "none" entry sits at index 0 with an empty value; Send treats index 0 as
                    // no cover page.
                    ddlCoverPage.Items.Insert(0, new RadComboBoxItem(GetLocalResourceObject("DDLCoverPageNone").ToString().Trim(), ""));
                    ddlCoverPage.SelectedIndex = 0;

                    List<UserConfig> userconfig = objretrieval.GetSendMsgSetting(0);
                    UserPreference pref = objretrieval.GetUserPreference(0, 0);

                    // When no settings come back, none of the ViewState flags are set, so
                    // xPermission reads as false below and sending is disabled.
                    if (userconfig.Count > 0)
                    {
                        // Non-raw fax boxes are pre-filled with "+" plus the country and area
                        // code; for example, country "1" and area "212" give "+1212".
                        if (_faxType == AddressType.Fax)
                            txtRecpFax.Text =
                                string.Format("+{0}{1}", GetUserSettingValue(userconfig, "TELCO.DIAL.RULES.COUNTRY.CODE"),
                                    GetUserSettingValue(userconfig, "TELCO.DIAL.RULES.AREA.CODE"));

                        lblUserValue.Text = user.UserContact.DisplayName;

                        if (string.IsNullOrEmpty(xsender))
                            txtSenderName.Text = user.UserContact.DisplayName;
                        else
                            txtSenderName.Text = xsender;

                        if (string.IsNullOrEmpty(xcompany))
                            txtSenderComp.Text = GetUserSettingValue(userconfig, "COMPANY.NAME");
                        else
                            txtSenderComp.Text = xcompany;

                        // The default cover page is selected only if it is one of the user's own
                        // cover pages already in the list.
                        if(ddlCoverPage.FindItemByValue(GetUserSettingValue(userconfig, "USER.DEFAULT.COVER.PAGE")) != null)
                        {
                            ddlCoverPage.SelectedValue = GetUserSettingValue(userconfig, "USER.DEFAULT.COVER.PAGE").Trim();
                        }
                        // Stored in ViewState so the permission check below still works on
                        // postbacks, where this block does not run.
                        ViewState["xPermission"] = pref.AllowSend;

                        // An approver ID of "-1" hides the approval description panel. Any other
                        // value is kept in ViewState and later makes Send include the approval
                        // description.
                        if (GetUserSettingValue(userconfig, "AUTH.APPROVAL.USER.ID").Trim() == "-1")
                        {
                            pnlApprovalDesc.Visible = false;
                        }
                        else
                        {
                            ViewState["xApproval"] = GetUserSettingValue(userconfig, "AUTH.APPROVAL.USER.ID").Trim();
                        }

                        // Each flag is an integer string turned into a bool, so "0" is false and
                        // any other number is true. Non-numeric text throws into the outer catch.
                        ViewState["xMSF"] = Convert.ToBoolean(int.Parse(GetUserSettingValue(userconfig, "USER.MSG.SEND.FAIL").Trim()));
                        ViewState["xMSS"] = Convert.ToBoolean(int.Parse(GetUserSettingValue(userconfig, "USER.MSG.SEND.SUCCESS").Trim()));
                    }
                }
                else
                {
                    // A postback whose event target is "FirstPostBack" returns at once. That skips
                    // the permission check, tracking setup, the lang field and any notification
                    // below.
                    var postEventSource = Request[postEventSourceID];
                    if (postEventSource == "FirstPostBack") return;
                }

                if (!Convert.ToBoolean(ViewState["xPermission"]))
                {
                    _message = GetLocalResourceObject("MsgNoSendPermission").ToString().Trim();
                    _hasError = true;
                    // Toolbar item "10" is the send button handled in toolbarMenu_ButtonClick.
                    toolbarMenu.FindItemByValue("10").Enabled = false;
                }

                tracking.UserID = _userID;
                tracking.SearchID = 0;
                // Tracking is rebuilt on each request that gets past the early return; Send later
                // reads its records through GetTrackRecList.
                tracking.CreateTracking(false);
            }
            catch (Exception ex)
            {
                _message = "ERROR: " + ex.Message;
                _hasError = true;
            }

            // Runs after the try block, so the language is passed on even when authentication
            // failed.
            if (Request.Params["lang"] != null)
            {
                hfLang.Value = Request.Params["lang"].ToString();
            }

            if (_hasError)
            {
                notification.SetNotification(_message, FXCNotification.icon.delete, FXCNotification.Position.TopRight,-5,5);
            }
            // Wires the client-side key-up handler on every request.
            txtRecpFax.Attributes.Add("onkeyup", "txtRecpFax_OnKeyUp()");
        }

        protected override void InitializeCulture()
        {
             // Falls back to en-US when lang is missing or empty. The specific culture drives
             // formatting, and the given culture drives resource lookup.
             String xculture = "en-US";
            if (Request["lang"] != null)
            {
                if (!String.IsNullOrEmpty(Request["lang"].ToString()))
                    xculture = Request["lang"].ToString();
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(xculture);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(xculture);
            base.InitializeCulture();
        }

        private String GetUserSettingValue(List<UserConfig> list, String configID)
        {
            // Matches the config ID case-insensitively and ignoring surrounding spaces. When
            // nothing matches, Find returns null and reading ConfigValue throws, so callers rely
            // on each requested ID being present.
            return list.Find(uc => uc.ConfigID.ToUpperInvariant().Trim().Equals(configID.ToUpperInvariant().Trim())).ConfigValue;
        }

        protected void DisableComponent()
        {
            // Locks every input, the toolbar and the recipient grid. It runs on authentication
            // failure and after a successful send, so the message can no longer be edited or sent
            // again.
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

        private void SetImgPreviewPage(String page, String path)
        {
            // The preview is a 180-pixel-wide thumbnail of one zero-based page, rendered by
            // imgutil.aspx from the encoded path.
            imgPreview.ImageUrl = string.Format("../imgutil.aspx?page={0}&width=180&path={1}", page, path);
            imgPreview.ToolTip = GetLocalResourceObject("ImgThumbToolTip").ToString().Trim();
        }

        private void Send()
        {
            List<OBRecipient> recpList;
            List<OBDocument> doclist;
            List<TrackRec> tracklist;

            try
            {
                // Fails early with a localized message when no recipient was added; the catch
                // below shows it.
                if (RecpList.Count == 0) throw new Exception(GetLocalResourceObject("MsgNoRecipientAdded").ToString().Trim());

                recpList = RecpList;
                doclist = new List<OBDocument>();
                tracklist = tracking.GetTrackRecList();

                // Index 0 is the "none" entry, so a cover page is added only when a real one is
                // chosen. It goes first, with sequence 0, and is marked for merging.
                if(ddlCoverPage.SelectedIndex != 0 && ddlCoverPage.Items.Count > 0)
                {
                    var objretrieval = ProviderBP.CreateObjRetrieval(_userID);
                    Document doc = objretrieval.GetDocument(long.Parse(ddlCoverPage.SelectedValue.Trim()));

                    var docObj = new OBDocument
                    {
                        Sequence = 0,
                        DocumentID = doc.DocumentID,
                        FileName = doc.DocName,
                        DocType = DocTypes.LibDocument,
                        IsMerge = true
                    };
                    doclist.Add(docObj);
                }

                if(!String.IsNullOrEmpty(_path))
                {
                    // The printed file follows the cover: its sequence is 2 when a cover page was
                    // added and 1 otherwise.
                    doclist.Add(new OBDocument
                    {
                        Sequence = doclist.Count + 1,
                        AttachSourcePath = _path,
                        IsMerge = false,
                        DocType = DocTypes.Attachment
                    });
                }

                // The approval description is sent only when an approver ID was stored in
                // ViewState on first load.
                var  approvalDesc = ViewState["xApproval"] != null ? txtApprovalDesc.Text.Trim() : String.Empty;

                IUserManager userMgr = ProviderBP.CreateUserManager(_userID, Request.UserHostAddress);

                // HoldPreview comes from the delivery list value read as an integer, so "1" holds
                // the message for preview and "0" does not.
                var obmessage = new OBMessage()
                {
                    SenderName = txtSenderName.Text.Trim(),
                    SenderCompName = txtSenderComp.Text.Trim(),
                    Subject = txtSubject.Text.Trim(),
                    Notes = txtNote.Text.Trim(),
                    BillingCode = txtBillingCode.Text.Trim(),
                    HoldPreview = Convert.ToBoolean(int.Parse(ddlDelivery.SelectedValue.Trim())),
                    ApprovalDesc = approvalDesc,
                    NotifySendFailed = Convert.ToBoolean(ViewState["xMSF"]),
                    NotifySendSuccess = Convert.ToBoolean(ViewState["xMSS"])
                };

                // One request carries the message fields, the documents, the recipients and the
                // tracking records; the returned message number is then shown to the user.
                OBMsgCreated result = userMgr.SendPDMessage(obmessage, doclist, recpList, tracklist);

                _message = GetLocalResourceObject("MsgSendInfo").ToString().Trim() + " " + result.MessageNo;
                notification.SetNotification(_message, FXCNotification.icon.ok, FXCNotification.Position.TopRight,-5,5);
                labeling.SetLabel(_message, false);
                // After a successful send the form is locked. On failure _hasError stays set, so
                // the toolbar button remains enabled for another try.
                DisableComponent();
            }
            catch (FXCException fxcEx)
            {
                // FXCException messages are mapped to localized text by HandleFXCException; other
                // exceptions show their raw message.
                HandleFXCException(fxcEx);
                _hasError = true;
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight,-5,5);
                _hasError = true;
            }
        }

        protected void ddlDocument_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetImgPreviewPage(ddlDocument.SelectedValue, HttpUtility.UrlEncode(_path.Replace("+", "@")));
        }

        protected void toolbarMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Acts only when the page validators pass. The flags are reset first so that Send's
            // outcome alone decides whether the button is disabled.
            if (Page.IsValid)
            {
                var i = 0;
                _message = string.Empty;
                _hasError = false;

                if (int.TryParse(e.Item.Value.Trim(), out i))
                {
                    // Value 10 is the send button; on success it is disabled to prevent a second
                    // send.
                    if (i == 10)
                    {

                        Send();
                        if(!_hasError) e.Item.Enabled = false;
                    }
                }
            }
        }

        protected void btnAddRecp_Click(object sender, EventArgs e)
        {
            try
            {
                // addr and canonicaladdr start as the typed fax text, which stays as typed in raw
                // fax mode.
                String addr = txtRecpFax.Text.Trim();
                String canonicaladdr = txtRecpFax.Text.Trim();
                bool isnotify = false;
                String notifyaddr = String.Empty;
                AddressType addrtype = _faxType;

                // With the fax box empty, the notify box becomes the recipient itself, parsed as
                // an email address, and no separate notify address is attached.
                if (String.IsNullOrEmpty(txtRecpFax.Text.Trim()))
                {
                    var ep = new EmailParser(txtRecpNotify.Text.Trim());
                    addr = ep.DisplayAddr;
                    canonicaladdr = ep.CanonicalAddr;
                    addrtype = AddressType.Email;
                }
                else
                {
                    if (_faxType == AddressType.Fax)
                    {
                        // Non-raw fax numbers are normalised by TelcoParser into display and
                        // canonical forms.
                        var tp = new TelcoParser(txtRecpFax.Text.Trim());
                        addr = tp.DisplayAddr;
                        canonicaladdr = tp.CanonicalAddr;
                    }

                    // A notify address turns on both the success and the failure receipt flags
                    // passed to AddRecp.
                    if (!String.IsNullOrEmpty(txtRecpNotify.Text.Trim()))
                        isnotify = true;

                    notifyaddr = txtRecpNotify.Text.Trim();
                }

                AddRecp(txtRecpName.Text.Trim(), txtRecpComp.Text.Trim(), canonicaladdr, notifyaddr, String.Empty
                    , addrtype, addr, "1", isnotify, isnotify, string.Empty);

                // Any exception in the steps above skips this clearing, so the inputs stay as
                // typed.
                txtRecpComp.Text = String.Empty;
                txtRecpFax.Text = String.Empty;
                txtRecpName.Text = String.Empty;
                txtRecpNotify.Text = String.Empty;

            }
            catch (Exception ex)
            {

                notification.SetNotification(GetLocalResourceObject("MsgAddRecpError").ToString() + ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight,-5,5);
            }
        }

        protected void grdRecipients_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                // The grid is fed from the ViewState recipient list on every rebind. The header
                // shows its resource text followed by the recipient count in parentheses.
                var dt = GetDtRecps();

                grdRecipients.DataSource = dt;

                lblRecipientHeader.Text = String.Format("{0} ({1})", GetLocalResourceObject("lblRecipientHeader.Text").ToString().Trim(), RecpList.Count.ToString());
            }
            catch (FXCException fxcEx)
            {
                HandleFXCException(fxcEx);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight,-5,5);
            }
        }

        protected void grdRecipients_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // Command "8" deletes the row's recipient, found by its xSeq cell. The remaining
            // recipients keep their sequence numbers.
            if (e.CommandName.Trim().Equals("8"))
            {
                var item = e.Item as GridDataItem;
                var xrecp = RecpList;

                var exstRecp = xrecp.Find(r => r.Seq.ToString().Equals(item["xSeq"].Text.Trim()));

                if (exstRecp != null) { xrecp.Remove(exstRecp); };
                RecpList = xrecp;

                grdRecipients.Rebind();
            }
        }

        protected void AjaxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Address book picks arrive as an argument starting with "addrbook" in any letter
            // case. The prefix is cut off and the rest is parsed into recipients.
            var returnarg = e.Argument.Trim();

            if (returnarg.Trim().ToLower().StartsWith("addrbook"))
            {
                returnarg = returnarg.Substring("addrbook".Length).Trim();

                AddRecpFromAddrBook(returnarg);
                grdRecipients.Rebind();
            }
        }

        private void HandleFXCException(FXCException fxcEx)
        {
            String errMsg = fxcEx.Description;
            // Looks up a localized message in the ActionError or GeneralError resources under the
            // exception's error code, and keeps the exception description when no entry exists.
            if (GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError",
                fxcEx.ErrorCodeRef) != null) errMsg = GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError",
                    fxcEx.ErrorCodeRef).ToString();

            notification.SetNotification(errMsg, FXCNotification.icon.delete, FXCNotification.Position.TopRight,-5,5);
        }

        private List<OBRecipient> RecpList
        {
            get
            {
                // When nothing is in ViewState yet, a new list is returned without being stored,
                // so callers must assign it back through the setter to keep changes.
                var xobj = ViewState["RecpList"];
                if (xobj == null) return new List<OBRecipient>();


                var recps = (List<OBRecipient>)xobj;

                // Copies each grid row's success and failure receipt checkboxes onto the recipient
                // with the same Seq, so ticks made in the grid are kept whenever the list is read.
                // Rows are matched by Seq text, and the first match wins.
                foreach (GridDataItem item in grdRecipients.Items)
                {
                    foreach (var recp in recps)
                    {
                        if (item["xSeq"].Text.Trim().Equals(recp.Seq.ToString().Trim()))
                        {
                            var chkIsRRSOn = item["xIsRRSOn"].FindControl("chkIsRRSOn") as CheckBox;
                            var chkIsRRFOn = item["xIsRRFOn"].FindControl("chkIsRRFOn") as CheckBox;

                            recp.IsRRSOn = chkIsRRSOn.Checked;
                            recp.IsRRFOn = chkIsRRFOn.Checked;
                            break;
                        }
                    }
                }

                return recps;
            }

            set { ViewState["RecpList"] = value; }
        }

        private void AddRecpFromAddrBook(String returnArg)
        {
            try
            {
                //addrBookID & "&&" & xAddBookID & "&&" & xExtAddrBookSeq & "&&" & xAddressType & "&&" & xName & "&&" & xCompanyName & "&&" & xCanonicalAddr & "&&" & xDisplayAddr & "&&" & xReceiveSuccess & "&&" & xReceiveFail & "&&" & xContactTypeID & "&&" & notifylst &"&&" & xContactID &"!!"
                //0                                  1                2                   3                 4        5               6                  7                  8                 9                 10              11                 12

                var xrecps = RecpList;

                // Each recipient ends with "!!" and its fields are separated by "&&". Empty
                // recipient entries are dropped, but empty fields are kept so that field positions
                // stay fixed.
                String[] recplst = returnArg.Split(new string[] { "!!" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var recp in recplst)
                {
                    String[] argary = recp.Split(new string[] { "&&" }, StringSplitOptions.None);

                    int addrBookID = Convert.ToInt32(argary[0].Trim());
                    // Blank address IDs and external sequences become 0.
                    long addressID = String.IsNullOrWhiteSpace(argary[1].Trim()) ? 0 : Convert.ToInt64(argary[1].Trim());
                    int extAddrBookSeq = String.IsNullOrWhiteSpace(argary[2].Trim()) ? 0 : Convert.ToInt32(argary[2].Trim());

                    var isadd = true;

                    // A pick is skipped when a recipient with the same address book and the same
                    // address ID is already listed. Without an address ID, the same external
                    // sequence is compared instead. When both IDs are 0, the pick is always added.
                    if (addressID > 0)
                    {
                        if (xrecps.Find(r => r.AddressID == addressID && r.AddrBookID == addrBookID) != null)
                        {
                            isadd = false;
                        }
                    }
                    else if (extAddrBookSeq > 0)
                    {
                        if (xrecps.Find(r => r.ExtAddrBookSeq == extAddrBookSeq && r.AddrBookID == addrBookID) != null)
                        {
                            isadd = false;
                        }
                    }

                    if (isadd)
                    {
                        // Literal "&" and "!" travel escaped as "\&\" and "\!\" so they do not
                        // clash with the separators, and they are restored here. A blank address
                        // type defaults to 2 and a blank contact type to 1. Seq is one above the
                        // current maximum, so picks added in one batch keep counting up, for
                        // example 1, 2, 3.
                        var obrecp = new OBRecipient
                        {
                            AddrBookID = addrBookID,
                            AddressID = addressID,
                            ExtAddrBookSeq = extAddrBookSeq,
                            AddressType = String.IsNullOrWhiteSpace(argary[3].Trim()) ? 2 : Convert.ToInt32(argary[3].Trim()),
                            Name = argary[4].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
                            CompanyName = argary[5].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
                            CanonicalAddr = argary[6].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
                            DisplayAddr = argary[7].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
                            IsRRSOn = String.IsNullOrWhiteSpace(argary[8].Trim()) ? false : Convert.ToBoolean(argary[8].Trim()),
                            IsRRFOn = String.IsNullOrWhiteSpace(argary[9].Trim()) ? false : Convert.ToBoolean(argary[9].Trim()),
                            ContactTypeID = String.IsNullOrWhiteSpace(argary[10].Trim()) ? 1 : Convert.ToInt32(argary[10].Trim()),
                            Seq = xrecps.Count == 0 ? 1 : xrecps.Max(r => r.Seq) + 1
                        };

                        // The contact ID from field 12 is used only for contact type 2.
                        if (obrecp.ContactTypeID == 2 && !String.IsNullOrWhiteSpace(argary[12].Trim()))
                            obrecp.ContactID = Convert.ToInt64(argary[12].Trim());

                        if (!String.IsNullOrWhiteSpace(argary[11].Trim()))
                        {
                            // Notify entries are split on "||". Each entry is an address,
                            // optionally followed by "##" and its type, which defaults to 1.
                            String[] notifylst = argary[11].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim().Split(new String[] { "||" }, StringSplitOptions.None);
                            foreach (var notify in notifylst)
                            {
                                if (String.IsNullOrWhiteSpace(notify))
                                {
                                    continue;
                                }

                                String[] notifyary = notify.Split(new string[] { "##" }, StringSplitOptions.None);
                                var notifyaddrtype = 1;
                                if (notifyary.Length > 1)
                                {
                                    if (!String.IsNullOrWhiteSpace(notifyary[1].Trim()))
                                        notifyaddrtype = Convert.ToInt32(notifyary[1].Trim());
                                }

                                if (!String.IsNullOrWhiteSpace(notifyary[0].Trim()))
                                {
                                    String notifycaddr;
                                    String notifydaddr;

                                    notifycaddr = notifyary[0].Trim();
                                    notifydaddr = notifyary[0].Trim();

                                    AddrParser parser = null;

                                    // Types 1 to 5 pick a parser to normalise the address; any
                                    // other type keeps the trimmed text for both the canonical and
                                    // the display form.
                                    switch (notifyaddrtype)
                                    {
                                        case 1:
                                            parser = new EmailParser(notifyary[0].Trim());
                                            break;
                                        case 2:
                                            parser = new TelcoParser(notifyary[0].Trim());
                                            break;
                                        case 3:
                                        case 4:
                                            parser = new UrlParser(notifyary[0].Trim());
                                            break;
                                        case 5:
                                            parser = new FileParser(notifyary[0].Trim());
                                            break;
                                    }

                                    if (parser != null)
                                    {
                                        notifycaddr = parser.CanonicalAddr;
                                        notifydaddr = parser.DisplayAddr;
                                    }

                                    obrecp.NotifyList.Add(new OBNotify() { AddressTypeID = notifyaddrtype, CanonicalAddress = notifycaddr, DisplayAddress = notifydaddr });

                                }
                            }
                        }

                        xrecps.Add(obrecp);

                    }
                }
                // Saving the list back persists the new recipients; the caller then rebinds the
                // grid.
                RecpList = xrecps;
            }
            catch (FXCException fxcEx)
            {
                HandleFXCException(fxcEx);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight,-5,5);
            }
        }

        private void AddRecp(String name, String compname, String canonicaladdr, String notifyaddr, String contactid, AddressType addrtype, String displayaddr, String contacttype, bool isrrson, bool isrrfon, String addressid)
        {
            var xrecips = RecpList;

            // Seq is one past the highest existing value. For example, after Seq 2 is removed from
            // 1, 2, 3, the next recipient gets 4.
            var recip = new OBRecipient
            {
                Name = name,
                CompanyName = compname,
                CanonicalAddr = canonicaladdr,
                DisplayAddr = displayaddr,
                AddressType = (int)addrtype,
                IsRRFOn = isrrfon,
                IsRRSOn = isrrson,
                Seq = xrecips.Count == 0 ? 1 : xrecips.Max(r => r.Seq) + 1
            };

            if (!String.IsNullOrWhiteSpace(notifyaddr))
            {
                // A typed notify address is always stored as an email notify entry, with the same
                // text for both forms.
                recip.NotifyList.Add(new OBNotify() { AddressTypeID = 1, CanonicalAddress = notifyaddr, DisplayAddress = notifyaddr });
            }

            xrecips.Add(recip);

            RecpList = xrecips;

            // Rebinding refreshes the grid through grdRecipients_NeedDataSource.
            grdRecipients.Rebind();
        }

        private DataTable GetDtRecps()
        {
            var dt = new DataTable();

            // Column names match the grid cell keys that RecpList and grdRecipients_ItemCommand
            // read back.
            dt.Columns.Add("xIsRRSOn", typeof(bool));
            dt.Columns.Add("xIsRRFOn", typeof(bool));
            dt.Columns.Add("xDisplayAddress");
            dt.Columns.Add("xSeq", typeof(int));
            dt.Columns.Add("xName");
            dt.Columns.Add("xCompanyName");
            dt.Columns.Add("xNotify");

            var recps = RecpList;

            foreach (var recp in recps)
            {
                var drow = dt.NewRow();

                drow["xIsRRSOn"] = recp.IsRRSOn;
                drow["xIsRRFOn"] = recp.IsRRFOn;
                // Display addresses pass through DataManipulate.HidePassword with the key "pwd"
                // before they are shown. Only the first notify address appears in the grid.
                drow["xDisplayAddress"] = DataManipulate.HidePassword(recp.DisplayAddr, "pwd");
                drow["xSeq"] = recp.Seq;
                drow["xName"] = recp.Name;
                drow["xCompanyName"] = recp.CompanyName;
                drow["xNotify"] = recp.NotifyList.Count > 0 ? DataManipulate.HidePassword(recp.NotifyList[0].DisplayAddress, "pwd") : String.Empty;

                dt.Rows.Add(drow);
            }

            return dt;
        }

    }
}
