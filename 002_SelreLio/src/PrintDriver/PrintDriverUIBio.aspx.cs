/*
 * Runs the page where a user of the print driver reviews a printed job and sends it as a fax.
 * Page_Load checks the xuserid query value against the upload named by xpath and then against the
 * session. On the first request it fills the page preview, the cover page list and the sender
 * defaults from the user's send settings. Recipients come from the entry boxes or from address
 * book picks sent over AJAX. They are kept as a list of OBRecipient in ViewState, which the grid,
 * the delete command and Send all read and write through RecpList. Send builds the message with a
 * cover page and the uploaded attachment and submits it in one call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using FXC3;
using SelreLio.Common.UserControl;
using FXC3.BL.UT;
using FXC3.BL.UT.Parser;
using FXC3.BL.UT.Val;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Msg;
using FXC3.Entity.Uti;
using FXC3.Entity.Dir;
using FXC3.Entity.Cfg;
using FXC3.Entity.Doc;
using Telerik.Web.UI;
using FXC3.Img.Util;
using System.IO;
using FXC3.BL.Data;
using WelsaRix.Web.Common.UserControl;

namespace SelreLio.PrintDriver
{
    using User = FXC3.Entity.Dir.User;

    public partial class PrintDriverUIBio : System.Web.UI.Page
    {
        #region Private Variables and Dim
        /// <summary>
        /// Fax address type for recipients typed by hand: RawFax when the raw flag is on, plain Fax
        /// otherwise.
        /// </summary>
        private AddressType _faxType = default(AddressType);
        /// <summary>
        /// Starts true, so a request without a raw parameter is treated as raw; only the exact
        /// value "0" turns raw mode off.
        /// </summary>
        private bool _isRaw = true;
        private long _userID = 0;
        private int _imgPageCount = 0;
        /// <summary>
        /// Path of the uploaded print job, with any "@" from the query string turned back into "+".
        /// </summary>
        private string _path = String.Empty;
        /// <summary>
        /// _message and _hasError are shared by Page_Load, Send and the toolbar handler; Page_Load
        /// shows the message only when _hasError is set.
        /// </summary>
        private string _message = String.Empty;
        private bool _hasError = false;
        #endregion
        #region Event handlers
        /// <summary>
        /// Rejects the request and disables the form unless xuserid is present, numeric and not 0,
        /// 1 or 2. It also requires that the user is the one the session holds. Any exception,
        /// including a failed Int64.Parse, is caught and becomes an "ERROR: " notification rather
        /// than a server error.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            string guiName = String.Empty;
            string company = String.Empty;
            try
            {
                if (Request["xuserid"] != null)
                {
                    if (String.IsNullOrEmpty(Request["xuserid"].ToString()))
                    {
                        DisableComponent();
                        throw new Exception(GetLocalResourceObject("MsgAuthenticationInvalid").ToString().Trim());
                    }
                    _userID = Int64.Parse(Request["xuserid"].ToString().Trim());
                    xuserid.Value = _userID.ToString();
                    // The condition is true for user IDs 1, 2 and 0, so those three IDs are
                    // refused here.
                    if (!((_userID != 1L) && (_userID != 2L)) || _userID == 0)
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
                    _isRaw = Request["raw"].ToString() == "0" ? false : true;
                }

                if (Request["xpath"] != null)
                {
                    if (!string.IsNullOrEmpty(Request["xpath"].ToString().Trim()))
                        _path = Request["xpath"].ToString().Trim().Replace("@", "+");
                }

                // The driver's upload (xpath) that the signed-in driver made vouches for the user on the
                // first request; the session keeps it for the postbacks and the address book.
                byte[] printed = IsPostBack ? null : FXC3.BP.ProviderBP.CreateObjRetrieval(_userID).GetPDImage(_path);
                if (printed != null) Session["PDUserID"] = _userID;
                // A long is compared with the boxed session value. On a postback printed is null,
                // so the session must already hold this user from the first request, or the form
                // is disabled.
                if (!_userID.Equals(Session["PDUserID"]))
                {
                    DisableComponent();
                    throw new Exception(GetLocalResourceObject("MsgAuthenticationLoginFail").ToString().Trim());
                }

                // Raw mode only changes the address type and the hint text of the fax box; Fax
                // mode later sends the typed number through TelcoParser.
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
                    guiName = Request["sender"] != null ? Request["sender"].ToString() : String.Empty;
                    company = Request["company"] != null ? Request["company"].ToString() : String.Empty;
                    FXC3.BP.IF.Retr.IObjRetrieval objretrieval = FXC3.BP.ProviderBP.CreateObjRetrieval(_userID);
                    byte[] bytes = printed;
                    // The number of frames in the printed image sets how many pages the preview
                    // list offers.
                    _imgPageCount = ImgConvert.GetFrameCount(bytes);
                    User user = objretrieval.GetUser(_userID);
                    if (_imgPageCount > 0)
                    {
                        for (int i = 0; i < _imgPageCount; i++)
                        {
                            int j = i + 1;
                            // Item text is one-based and value zero-based, e.g. a 3-frame image
                            // gives "Page 1".."Page 3" with values "0".."2", which
                            // SetImgPreviewPage passes as the page number.
                            ddlDocument.Items.Add(new RadComboBoxItem(Resources.Common.Page + " " + j.ToString(), i.ToString()));
                        }
                        // The "+" is swapped back to "@" before URL encoding, matching the form in
                        // which the path arrived.
                        SetImgPreviewPage("0", HttpUtility.UrlEncode(_path.Replace("+", "@")));
                    }
                    IDictionary datasources = DataRetrieval.GetUserDataSources(_userID, FXC3.BL.Data.RetrieveTypes.UserAuthorized);
                    ddlCoverPage.DataSource = datasources;
                    ddlCoverPage.DataBind();
                    // The "None" entry at index 0 has an empty value; Send treats index 0 as no
                    // cover page.
                    ddlCoverPage.Items.Insert(0, new RadComboBoxItem(GetLocalResourceObject("DDLCoverPageNone").ToString().Trim(), ""));
                    ddlCoverPage.SelectedIndex = 0;
                    List<UserConfig> retrUserSettings = objretrieval.GetSendMsgSetting(0);
                    UserPreference userPreference = objretrieval.GetUserPreference(0, (Int32)default(FXC3.BP.IF.Disp.PreferenceTypes));
                    // With no settings, none of the defaults below are set. xPermission then stays
                    // unset and the send button is disabled further down.
                    if (retrUserSettings.Count > 0)
                    {
                        // Prefills the fax box with the dial prefix, e.g. country code "1" and
                        // area code "212" give "+1212".
                        txtRecpFax.Text = string.Format("+{0}{1}", GetUserSettingValue(retrUserSettings, "TELCO.DIAL.RULES.COUNTRY.CODE"), GetUserSettingValue(retrUserSettings, "TELCO.DIAL.RULES.AREA.CODE"));
                        lblUserValue.Text = user.UserContact.DisplayName;
                        if (string.IsNullOrEmpty(guiName))
                        {
                            txtSenderName.Text = user.UserContact.DisplayName;
                        }
                        else
                        {
                            txtSenderName.Text = guiName;
                        }
                        if (string.IsNullOrEmpty(company))
                        {
                            txtSenderComp.Text = GetUserSettingValue(retrUserSettings, "COMPANY.NAME");
                        }
                        else
                        {
                            txtSenderComp.Text = company;
                        }
                        // The user's default cover page is selected only if it is one of the data
                        // sources just bound, so a stale setting leaves "None" selected.
                        if (ddlCoverPage.FindItemByValue(GetUserSettingValue(retrUserSettings, "USER.DEFAULT.COVER.PAGE")) != null)
                        {
                            ddlCoverPage.SelectedValue = GetUserSettingValue(retrUserSettings, "USER.DEFAULT.COVER.PAGE").Trim();
                        }
                        ViewState["xPermission"] = userPreference.AllowSend;
                        // An approval user ID of "-1" hides the approval description panel. Any
                        // other value is kept in ViewState, and Send includes the approval text
                        // only when it is set.
                        if (GetUserSettingValue(retrUserSettings, "AUTH.APPROVAL.USER.ID").Trim() == "-1")
                        {
                            pnlApprovalDesc.Visible = false;
                        }
                        else
                        {
                            ViewState["xApproval"] = GetUserSettingValue(retrUserSettings, "AUTH.APPROVAL.USER.ID").Trim();
                        }

                        // The setting is parsed as an integer and any non-zero value means true,
                        // e.g. "1" gives true and "0" false; a non-numeric value throws and lands
                        // in the catch below.
                        ViewState["xMSF"] = Convert.ToBoolean(int.Parse(GetUserSettingValue(retrUserSettings, "USER.MSG.SEND.FAIL").Trim()));
                        ViewState["xMSS"] = Convert.ToBoolean(int.Parse(GetUserSettingValue(retrUserSettings, "USER.MSG.SEND.SUCCESS").Trim()));
                    }
                }
                else
                {
                    string postevent = Request[postEventSourceID];
                    // This returns from inside the try, so the permission check, tracking setup,
                    // lang hidden field and onkeyup attribute below are all skipped for this
                    // postback.
                    if (postevent == "FirstPostBack") return;
                }
                // Convert.ToBoolean of a missing ViewState entry gives false, so a user whose
                // settings were never loaded also loses the send button (value "10").
                if (!Convert.ToBoolean(ViewState["xPermission"]))
                {
                    _message = GetLocalResourceObject("MsgNoSendPermission").ToString().Trim();
                    _hasError = true;
                    toolbarMenu.FindItemByValue("10").Enabled = false;
                }
                tracking.UserID = _userID;
                tracking.SearchID = 0;
                tracking.CreateTracking(false);
            }
            catch (Exception ex)
            {
                _message = "ERROR: " + ex.Message;
                _hasError = true;
            }
            // This runs after the catch as well, so the language and the notification are set even
            // when loading failed.
            if (Request.Params["lang"] != null)
            {
                hfLang.Value = Request.Params["lang"].ToString();
            }
            if (_hasError)
                notification.SetNotification(_message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);

            txtRecpFax.Attributes.Add("onkeyup", "txtRecpFax_OnKeyUp()");
        }
        /// <summary>
        /// Uses the lang request value as the culture, defaulting to "en-US". CreateSpecificCulture
        /// turns a neutral name such as "fr" into a specific one for formatting, while the UI
        /// culture keeps the name as given. An unknown name throws CultureNotFoundException, which
        /// nothing here catches.
        /// </summary>
        protected override void InitializeCulture()
        {
            string culturestring = "en-US";
            if (Request["lang"] != null)
            {
                if (!String.IsNullOrEmpty(Request["lang"].ToString()))
                {
                    culturestring = Request["lang"].ToString();
                }
            }
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(culturestring);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culturestring);
            base.InitializeCulture();
            return;
        }
        /// <summary>
        /// Matches the config ID case-insensitively and ignoring surrounding spaces. The ID must be
        /// in the list: Find returns null when none matches, and reading ConfigValue then throws,
        /// which Page_Load's catch reports as an error.
        /// </summary>
        private string GetUserSettingValue(List<UserConfig> list, string configID)
        {
            return list.Find(delegate (UserConfig uc) { return uc.ConfigID.ToUpperInvariant().Trim().Equals(configID.ToUpperInvariant().Trim()); }).ConfigValue;
        }
        /// <summary>
        /// Locks every input, the toolbar including the send item "10", and the recipient grid, and
        /// hides the tracking control. It is used after a failed check and after a successful send,
        /// so one page view sends at most once.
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
        /// <summary>
        /// The path must already be URL-encoded by the caller; the preview is requested at a fixed
        /// width of 180.
        /// </summary>
        private void SetImgPreviewPage(string page, string path)
        {
            imgPreview.ImageUrl = string.Format("../imgutil.aspx?page={0}&width=180&path={1}", page, path);
            imgPreview.ToolTip = GetLocalResourceObject("ImgThumbToolTip").ToString().Trim();
        }

        /// <summary>
        /// Sends the message with the recipients in ViewState, the tracking records, an optional
        /// cover page and the uploaded job. FXCException errors are mapped to resource text, and
        /// any other error shows its own message. Either way _hasError is set, so the toolbar keeps
        /// the send button enabled for another try.
        /// </summary>
        private void Send()
        {
            try
            {
                //1 recipient validation
                if (RecpList.Count == 0)
                {
                    throw new Exception(GetLocalResourceObject("MsgNoRecipientAdded").ToString().Trim());
                }

                List<OBRecipient> recps = RecpList;

                //3 composing documents
                List<OBDocument> docs = new List<OBDocument>();

                //2 composing tracking
                List<TrackRec> tracks = tracking.GetTrackRecList();

                // Index 0 is the "None" entry, so a cover page is added only when the user picked
                // a real document; its value is the document ID.
                if (ddlCoverPage.SelectedIndex != 0 && ddlCoverPage.Items.Count > 0)
                {
                    FXC3.BP.IF.Retr.IObjRetrieval objRetr = FXC3.BP.ProviderBP.CreateObjRetrieval(_userID);
                    Document doc = objRetr.GetDocument(Int64.Parse(ddlCoverPage.SelectedValue.Trim()));
                    OBDocument d = new OBDocument()
                    {
                        Sequence = 0,
                        DocumentID = doc.DocumentID,
                        FileName = doc.DocName,
                        DocType = FXC3.Entity.Msg.DocTypes.Cover,
                        IsMerge = true
                    };
                    docs.Add(d);
                }

                // Cover is sequence 0 and the attachment takes docs.Count + 1, i.e. 2 with a cover
                // page and 1 without.
                if (!string.IsNullOrEmpty(_path))
                {
                    docs.Add(new OBDocument()
                    {
                        Sequence = docs.Count + 1,
                        AttachSourcePath = _path,
                        IsMerge = false,
                        DocType = FXC3.Entity.Msg.DocTypes.Attach

                    });
                }

                // The approval text is sent only when an approval user was found on the first
                // load.
                string sendapprovaldesc = ViewState["xApproval"] != null ? txtApprovalDesc.Text.Trim() : string.Empty;
                FXC3.BP.IF.Dir.IUserManager proxy = FXC3.BP.ProviderBP.CreateUserManager(_userID, Request.UserHostAddress);
                OBMessage objMsg = new OBMessage()
                {
                    SenderName = txtSenderName.Text.Trim(),
                    SenderCompName = txtSenderComp.Text.Trim(),
                    Subject = txtSubject.Text.Trim(),
                    Notes = txtNote.Text.Trim(),
                    BillingCode = txtBillingCode.Text.Trim(),
                    HoldPreview = Convert.ToBoolean(int.Parse(ddlDelivery.SelectedValue.Trim())),
                    ApprovalDesc = sendapprovaldesc,
                    NotifySendFailed = Convert.ToBoolean(ViewState["xMSF"]),
                    NotifySendSuccess = Convert.ToBoolean(ViewState["xMSS"])
                };
                OBMsgCreated newMessage = proxy.SendPDMessage(objMsg, docs, recps, tracks);
                // The success notice appends the new message number to the localized text.
                _message = GetLocalResourceObject("MsgSendInfo").ToString().Trim() + " " + newMessage.MessageNo;
                notification.SetNotification(_message, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                DisableComponent();
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleFXCException(fxcEx);
                _hasError = true;
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                _hasError = true;
            }
        }
        protected void ddlDocument_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetImgPreviewPage(ddlDocument.SelectedValue, HttpUtility.UrlEncode(_path.Replace("+", "@")));
        }
        /// <summary>
        /// Acts only when page validation passed and the item value parses as an integer; 10 is the
        /// send button. The button is disabled after a send without errors.
        /// </summary>
        protected void toolbarMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            if (Page.IsValid)
            {
                int toolbarValue = 0;
                _message = String.Empty;
                _hasError = false;
                if (int.TryParse(e.Item.Value.Trim(), out toolbarValue))
                {
                    if (toolbarValue == 10)
                    {
                        Send();
                        if (!_hasError) e.Item.Enabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// With the fax box empty, the notify box text is parsed as an email address and becomes
        /// the recipient itself. Otherwise the fax box is the recipient and the notify box, if
        /// filled, becomes an email notification. In that case both receipt flags are also turned
        /// on. Parser errors are caught and shown after the localized "add recipient" error text.
        /// </summary>
        protected void btnAddRecp_Click(object sender, EventArgs e)
        {
            try
            {
                string displayaddr = txtRecpFax.Text.Trim();
                string calonicaladdr = txtRecpFax.Text.Trim();
                bool hasNodify = false;
                string notifyaddr = string.Empty;
                AddressType addrtype = _faxType;
                if (String.IsNullOrEmpty(txtRecpFax.Text.Trim()))
                {
                    EmailParser parser = new EmailParser(txtRecpNotify.Text.Trim());
                    displayaddr = parser.DisplayAddr;
                    calonicaladdr = parser.CanonicalAddr;
                    addrtype = AddressType.Email;
                }
                else
                {
                    // Only in Fax mode is the number parsed, and the pause hidden value and
                    // billing code are appended to the canonical address. In raw mode the typed
                    // text is used as-is for both addresses.
                    if (_faxType == AddressType.Fax)
                    {
                        TelcoParser parser = new TelcoParser(txtRecpFax.Text.Trim());
                        displayaddr = parser.DisplayAddr;
                        calonicaladdr = parser.CanonicalAddr + hfPause.Value.Trim() + txtBillingCode.Text.Trim();
                    }
                    if (!string.IsNullOrEmpty(txtRecpNotify.Text.Trim()))
                        hasNodify = true;
                    // The notify address is kept even when blank; AddRecp skips blank ones.
                    notifyaddr = txtRecpNotify.Text.Trim();
                }
                AddRecp(txtRecpName.Text.Trim().Trim(), txtRecpComp.Text.Trim().Trim(), calonicaladdr, notifyaddr, string.Empty, addrtype, displayaddr, "1", hasNodify, hasNodify, string.Empty);
                // The boxes are cleared only after the recipient was added, so a failed parse
                // keeps the user's input.
                txtRecpComp.Text = string.Empty;
                txtRecpFax.Text = string.Empty;
                txtRecpName.Text = string.Empty;
                txtRecpNotify.Text = string.Empty;
            }
            catch (Exception ex)
            {
                notification.SetNotification(GetLocalResourceObject("MsgAddRecpError").ToString() + ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        /// <summary>
        /// Rebuilds the grid rows from the recipient list on each bind and shows the recipient
        /// count in the header.
        /// </summary>
        protected void grdRecipients_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                DataTable dtRecps = GetDtRecps();
                grdRecipients.DataSource = dtRecps;
                lblRecipientHeader.Text = string.Format("{0} ({1})", GetLocalResourceObject("lblRecipientHeader.Text").ToString().Trim(), RecpList.Count.ToString());
            }
            catch (FXC3.FXCException ex)
            {
                HandleFXCException(ex);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        /// <summary>
        /// Deletes the recipient whose Seq matches the row's hidden xSeq cell. A row with no match
        /// changes nothing, but the list is still saved and the grid rebound.
        /// </summary>
        protected void grdRecipients_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName.Trim().Equals(((Int32)FXC3.Entity.GridCommandName.DeleteRecp).ToString()))
            {
                GridDataItem gridrow = e.Item as GridDataItem;
                List<OBRecipient> recps = RecpList;
                OBRecipient recp = recps.Find(delegate (OBRecipient r) { return r.Seq.ToString().Equals(gridrow["xSeq"].Text.Trim()); });
                if (recp != null)
                {
                    recps.Remove(recp);
                }
                RecpList = recps;
                grdRecipients.Rebind();
            }
        }

        /// <summary>
        /// The client sends address book picks as "addrbook" followed by the encoded records; the
        /// prefix is matched case-insensitively and cut off by length before parsing.
        /// </summary>
        protected void AjaxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            string argTrim = e.Argument.Trim();
            if (argTrim.Trim().ToLower().StartsWith("addrbook"))
            {
                argTrim = argTrim.Substring("addrbook".Length).Trim();
                AddRecpFromAddrBook(argTrim);
                grdRecipients.Rebind();
            }
        }
        #endregion
        #region Private methods and functions
        /// <summary>
        /// Prefers the localized text found in the ActionError or GeneralError global resources
        /// under the error's code, and falls back to the exception's Description when none exists.
        /// </summary>
        private void HandleFXCException(FXC3.FXCException fxcEx)
        {
            string msg = fxcEx.Description;
            if (GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError", fxcEx.ErrorCodeRef) != null)
                msg = GetGlobalResourceObject(fxcEx.IsActionError ? "ActionError" : "GeneralError", fxcEx.ErrorCodeRef).ToString();
            notification.SetNotification(msg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
        }
        #endregion


        #region Recipients
        /// <summary>
        /// Getter returns the ViewState list after copying each grid row's two receipt checkboxes
        /// onto the recipient with the same Seq, so edits made in the grid are not lost. When
        /// ViewState holds nothing, a new empty list is returned but not stored, so callers must
        /// assign RecpList to keep changes.
        /// </summary>
        private List<OBRecipient> RecpList
        {
            get
            {
                object _list = ViewState["RecpList"];
                if (_list == null) return new List<OBRecipient>();
                else
                {
                    List<OBRecipient> list = (List<OBRecipient>)_list;
                    foreach (GridDataItem row in grdRecipients.Items)
                    {
                        foreach (OBRecipient recp in list)
                        {
                            if (row["xSeq"].Text.Trim().Equals(recp.Seq.ToString().Trim()))
                            {
                                CheckBox chkbxRRS = row["xIsRRSOn"].FindControl("chkIsRRSOn") as CheckBox;
                                CheckBox chkbxRRF = row["xIsRRFOn"].FindControl("chkIsRRFOn") as CheckBox;
                                recp.IsRRSOn = chkbxRRS.Checked;
                                recp.IsRRFOn = chkbxRRF.Checked;
                                break;
                            }
                        }
                    }
                    return list;
                }
            }
            set
            {
                ViewState["RecpList"] = value;
            }
        }
        /// <summary>
        /// Records are split on "!!" and fields on "&amp;&amp;", and after the split "\&amp;\" and
        /// "\!\" are turned back into "&amp;" and "!", so values can contain the delimiters. Each
        /// record needs at least 13 fields. A short record or a non-numeric ID throws, is reported
        /// through the notification, and stops the batch.
        /// </summary>
        private void AddRecpFromAddrBook(string returnArg)
        {
            try
            {
                //for each recp in return string, check if the recp is already exist
                string[] addrs = returnArg.Split(new string[] { "!!" }, StringSplitOptions.RemoveEmptyEntries);
                List<OBRecipient> recps = RecpList;
                foreach (string addr in addrs)
                {
                    string[] AddrBookRecord = addr.Split(new string[] { "&&" }, StringSplitOptions.None);
                    int addrBookID = Convert.ToInt32(AddrBookRecord[0].Trim());
                    long addressID = string.IsNullOrWhiteSpace(AddrBookRecord[1].Trim()) ? 0 : Convert.ToInt64(AddrBookRecord[1].Trim());
                    int extAddrBookSeq = string.IsNullOrWhiteSpace(AddrBookRecord[2].Trim()) ? 0 : Convert.ToInt32(AddrBookRecord[2].Trim());
                    bool isAdded = true;//used as flag

                    //Rows from the internal address book
                    if (addressID > 0)
                    {
                        if (recps.Find(delegate (OBRecipient r) { return r.AddressID == addressID && r.AddrBookID == addrBookID; }) != null)
                        {
                            isAdded = false;
                        }
                    }
                    //Rows from the external address book
                    else if (extAddrBookSeq > 0)
                    {
                        if (recps.Find(delegate (OBRecipient r) { return r.ExtAddrBookSeq == extAddrBookSeq && r.AddrBookID == addrBookID; }) != null)
                        {
                            isAdded = false;
                        }
                    }
                    if (isAdded)
                    {
                        // Fields by position: 0 book ID, 1 address ID, 2 external seq, 3 address
                        // type (Fax when blank), 4 name, 5 company, 6 canonical and 7 display
                        // address, 8 and 9 receipt flags, 10 contact type (1 when blank), 11
                        // notifications, 12 contact ID.
                        OBRecipient recp = new OBRecipient()
                        {
                            AddrBookID = addrBookID,
                            AddressID = addressID,
                            ExtAddrBookSeq = extAddrBookSeq,
                            AddressType = string.IsNullOrWhiteSpace(AddrBookRecord[3].Trim()) ? (int)AddressType.Fax : Convert.ToInt32(AddrBookRecord[3].Trim()),
                            Name = AddrBookRecord[4].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
                            CompanyName = AddrBookRecord[5].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
                            CanonicalAddr = AddrBookRecord[6].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
                            DisplayAddr = AddrBookRecord[7].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim(),
                            IsRRSOn = (!string.IsNullOrWhiteSpace(AddrBookRecord[8].Trim())) && Convert.ToBoolean(AddrBookRecord[8].Trim()),
                            IsRRFOn = (!string.IsNullOrWhiteSpace(AddrBookRecord[9].Trim())) && Convert.ToBoolean(AddrBookRecord[9].Trim()),
                            ContactTypeID = string.IsNullOrWhiteSpace(AddrBookRecord[10].Trim()) ? 1 : Convert.ToInt32(AddrBookRecord[10].Trim()),
                            Seq = recps.Count > 0 ? recps.Max(x => x.Seq) + 1 : 1,
                            ContactID = Convert.ToInt64(AddrBookRecord[12].Trim())
                        };
                        //add notification list
                        if (!string.IsNullOrWhiteSpace(AddrBookRecord[11].Trim()))
                        {
                            string[] notifyfieldlist = AddrBookRecord[11].Replace("\\&\\", "&").Replace("\\!\\", "!").Trim().Split(new string[] { "||" }, StringSplitOptions.None);

                            foreach (string notifyfield in notifyfieldlist)
                            {
                                if (String.IsNullOrWhiteSpace(notifyfield))
                                {
                                    continue;
                                }
                                string[] fields = notifyfield.Split(new string[] { "##" }, StringSplitOptions.None);
                                int notifytype = 1;
                                if (!string.IsNullOrWhiteSpace(fields[1].Trim()))  //only condition logic that reset notifytype
                                    notifytype = Convert.ToInt32(fields[1].Trim());
                                //condition to add notificaiton list
                                if (!string.IsNullOrWhiteSpace(fields[0].Trim()))
                                {
                                    string CanonicalAddress = fields[0].Trim();
                                    string DisplayAddress = fields[0].Trim();
                                    AddrParser pNotifyAddr = null;
                                    // Known types are normalized by their parser. Any other type
                                    // keeps the raw text for both the canonical and the display
                                    // address.
                                    switch (notifytype)
                                    {
                                        case ((int)AddressType.Email):
                                            pNotifyAddr = new EmailParser(fields[0].Trim());
                                            break;
                                        case ((int)AddressType.Fax):
                                            pNotifyAddr = new TelcoParser(fields[0].Trim());
                                            break;
                                        case ((int)AddressType.UrlHttp):
                                        case ((int)AddressType.UrlHttps):
                                            pNotifyAddr = new UrlParser(fields[0].Trim());
                                            break;
                                        case ((int)AddressType.File):
                                            pNotifyAddr = new FileParser(fields[0].Trim());
                                            break;
                                    }
                                    if (pNotifyAddr != null)
                                    {
                                        CanonicalAddress = pNotifyAddr.CanonicalAddr;
                                        DisplayAddress = pNotifyAddr.DisplayAddr;
                                    }
                                    recp.NotifyList.Add(new OBNotify()
                                    {
                                        AddressTypeID = notifytype,
                                        CanonicalAddress = CanonicalAddress,
                                        DisplayAddress = DisplayAddress
                                    });

                                }
                            }
                        }
                        // Added to the same list used for the duplicate checks, so a repeat within
                        // one batch is also skipped.
                        recps.Add(recp);
                    }
                }
                RecpList = recps;
            }
            catch (FXCException fxcEx)
            {
                HandleFXCException(fxcEx);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

        }
        /// <summary>
        /// Seq is one more than the largest existing Seq, not the count, so it stays unique after
        /// deletes. For example, with Seqs 1 and 3 left the new recipient gets 4. A non-blank
        /// notify address is always stored as an email notification.
        /// </summary>
        private void AddRecp(string name, string compname, string canonicaladdr, string notifyaddr, string contactid, AddressType addrtype, string displayaddr, string contacttype, bool isrrson, bool isrrfon, string addressid)
        {
            List<OBRecipient> recps = RecpList;
            OBRecipient recp = new OBRecipient()
            {
                Name = name,
                CompanyName = compname,
                CanonicalAddr = canonicaladdr,
                DisplayAddr = displayaddr,
                AddressType = (int)addrtype,
                IsRRFOn = isrrfon,
                IsRRSOn = isrrson,
                Seq = recps.Count > 0 ? recps.Max(x => x.Seq) + 1 : 1
            };
            if (!string.IsNullOrWhiteSpace(notifyaddr))
            {
                recp.NotifyList.Add(new OBNotify()
                {
                    AddressTypeID = (int)AddressType.Email,
                    CanonicalAddress = notifyaddr,
                    DisplayAddress = notifyaddr
                });
            }
            recps.Add(recp);
            RecpList = recps;
            grdRecipients.Rebind();
        }
        /// <summary>
        /// Column names match the grid's unique names, which RecpList and the delete command use to
        /// find xSeq and the checkbox cells. Display and notify addresses pass through
        /// DataManipulate.HidePassword with "pwd" before being shown.
        /// </summary>
        private DataTable GetDtRecps()
        {
            DataTable dtRecps = new DataTable();
            dtRecps.Columns.Add("xIsRRSOn", typeof(Boolean));
            dtRecps.Columns.Add("xIsRRFOn", typeof(Boolean));
            dtRecps.Columns.Add("xDisplayAddress");
            dtRecps.Columns.Add("xSeq", typeof(int));
            dtRecps.Columns.Add("xName");
            dtRecps.Columns.Add("xCompanyName");
            dtRecps.Columns.Add("xNotify");

            List<OBRecipient> recps = RecpList;
            foreach (OBRecipient r in recps)
            {
                DataRow drRecps = dtRecps.NewRow();
                drRecps["xIsRRSOn"] = r.IsRRSOn;
                drRecps["xIsRRFOn"] = r.IsRRFOn;
                drRecps["xDisplayAddress"] = DataManipulate.HidePassword(r.DisplayAddr, "pwd");
                drRecps["xSeq"] = r.Seq;
                drRecps["xName"] = r.Name;
                drRecps["xCompanyName"] = r.CompanyName;
                // Only the first notification of a recipient is shown in the grid; the rest stay
                // in the list and are still sent.
                drRecps["xNotify"] = r.NotifyList.Count > 0 ? DataManipulate.HidePassword(r.NotifyList[0].DisplayAddress, "pwd") : string.Empty;
                dtRecps.Rows.Add(drRecps);
            }
            return dtRecps;
        }
        #endregion
    }
}
