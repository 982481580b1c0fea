/*
 * Builds and sends an outgoing message by collecting recipients and documents into lists that
 * persist across postbacks and AJAX calls, then passing them to the user manager to send. On every
 * request, Page_Load reads the query-string modes (rf, delg). On the first load only, it fills the
 * document tree, data sources and notification defaults, and then either pre-fills from an
 * existing message or sets the sender and a default cover page. The recipient and document lists
 * live in ViewState behind RecpList and DocList. Every change reads a list, edits it, writes it
 * back and rebinds the grid, whose NeedDataSource handler rebuilds rows through GetRecpDt or
 * GetDocDt. btnSend_OnClick reads the hidden fields and ViewState values saved at first load and
 * picks the send type from rf, resend and ReceiveForward.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using WelsaRix.Web.Common.UserControl;
using SelreLio.Common.UserControl;
using FXC3;
using FXC3.BL.Data;
using FXC3.BL.UT;
using FXC3.BL.UT.Parser;
using FXC3.BL.UT.Val;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using FXC3.Entity.Doc;
using FXC3.Entity.Msg;
using FXC3.Entity.Uti;
using FXC3.Log;

namespace SelreLio.User.Messages
{
    public partial class fSendMessage : SessionManagementBase
    {
        /// <summary>
        /// Recomputed from the query string on every request, because instance fields start over
        /// with each page instance.
        /// </summary>
        private bool rf = false;
        private bool resend = false;
        /// <summary>
        /// Both stay 0 unless a numeric delg value is supplied; every delegation branch tests
        /// delegatorID &gt; 0.
        /// </summary>
        private long delegatorID = 0;
        private int profileID = 0;
        /// <summary>
        /// These fields are assigned only during the first, non-postback load and are lost
        /// afterwards; only values copied into controls, hidden fields or ViewState reach later
        /// postbacks.
        /// </summary>
        private string _recpFaxIntl = string.Empty;
        private string _recpFaxArea = string.Empty;
        private string _fromSender = string.Empty;
        private string _companySender = string.Empty;
        private bool _chkNotifyFailed = false;
        private bool _chkNotifySuccess = false;
        private bool _chkNotifyBatch = false;
        /// <summary>
        /// Starts at 50 and is replaced by the source message's priority when pre-filling from an
        /// existing message.
        /// </summary>
        private int _priority = 50;
        private string _billingCode = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // FXCException goes to HandleException; any other exception shows its message in the
            // notification control.
            try
            {
                //Refax 
                if (Request.QueryString["rf"] != null)
                {
                    rf = true;
                    // Only a trimmed, case-insensitive value of "r" sets resend; any other rf
                    // value still sets rf, which is the forward/reply path.
                    resend = Request.QueryString["rf"].Trim().ToLowerInvariant().Equals("r") ? true : false;
                }
                //Delegating
                if (Request.QueryString["delg"] != null)
                {
                    // TryParse leaves the ID at 0 on a non-numeric value, so a bad delg value
                    // behaves like no delegation.
                    long.TryParse(Request.QueryString["delg"].Trim(), out delegatorID);
                    int.TryParse(Request.QueryString["pro"].Trim(), out profileID);
                    // Tracking is attributed to the delegator when delegating, and otherwise to
                    // the signed-in user.
                    tracking.UserID = delegatorID;
                }
                else tracking.UserID = authUser.UserID;

                // Runs only on the first GET; postbacks rely on ViewState, hidden fields and
                // control state to keep what is set here.
                if (!IsPostBack)
                {
                    IXmlRetrieval xmlObj = ProviderBP.CreateXmlRetrieval(authUser.UserID);
                    // Only the top folders are loaded here; tvDoc_NodeExpand adds child nodes when
                    // a folder is expanded.
                    xmlObj.SetChildLoadOnDemand = true;
                    tvDoc.LoadXmlString(xmlObj.GetDocFolders());

                    grdDoc.PageSize = authUser.DefaultPageSize;
                    grdRecp.PageSize = authUser.DefaultPageSize;

                    RFMessage rfMsg = null;

                    //Set Data Sources
                    IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    // The order of types decides the index of each source in the returned list.
                    // Four types are always added, so ds[3] is always the C_ADDRESSBOOK_LIST
                    // source.
                    List<RetrieveTypes> types = new List<RetrieveTypes>();

                    if (rf)
                    {
                        // umid is required in rf mode; a missing or non-numeric value throws and
                        // ends the load in the general catch.
                        long umid = Convert.ToInt64(Request.QueryString["umid"].Trim());
                        rfMsg = objRetr.GetRFMessage(umid, resend, delegatorID);
                        // Kept in ViewState so the send postback can set SourceMessageID on the
                        // new message.
                        SourceMsgID = rfMsg.MessageID;

                        // A receive-forward source switches the recipient source to internal fax
                        // users, and ReceiveForward makes btnSend choose REFAX_RECVFWD.
                        if (rfMsg.RecvForward)
                        {
                            types.Add(RetrieveTypes.C_InternalFax_ALL);
                            hfRF.Value = "1";
                            ReceiveForward = true;
                        }
                        else types.Add(RetrieveTypes.C_USERADDRBK_ALL);
                    }
                    else
                    {
                        types.Add(RetrieveTypes.C_USERADDRBK_ALL);
                    }

                    types.Add(RetrieveTypes.C_BILLINGCODE_ALL);
                    types.Add(RetrieveTypes.C_DOCTYPE_WEB);
                    types.Add(RetrieveTypes.C_ADDRESSBOOK_LIST);
                    // Returns one dictionary per requested type, in the same order as types.
                    List<System.Collections.IDictionary> ds = DataRetrieval.GetUserDataSources(authUser.UserID, types);
                    ddlAddToAddrBk.DataSource = ds[3];

                    // Must follow the DataSource assignment, because DataBind on the page binds
                    // ddlAddToAddrBk along with every other control.
                    Page.DataBind();
                    
                    //Setting User Setting
                    List<UserConfig> setting = objRetr.GetSendMsgSetting(delegatorID);
                    // Every key read through GetUserSettingValue must exist in setting, or the
                    // lookup throws and the rest of the first load is skipped.
                    _recpFaxIntl = GetUserSettingValue(setting, "TELCO.DIAL.RULES.COUNTRY.CODE");
                    _recpFaxArea = GetUserSettingValue(setting, "TELCO.DIAL.RULES.AREA.CODE");
                    txtFaxNo.Text = objRetr.GetUserTelco();
                    // Settings hold integer flags: "1" parses to 1 and Convert.ToBoolean gives
                    // true, "0" gives false, and a non-numeric value throws.
                    _chkNotifyFailed = Convert.ToBoolean(int.Parse(GetUserSettingValue(setting, "USER.MSG.SEND.FAIL")));
                    _chkNotifySuccess = Convert.ToBoolean(int.Parse(GetUserSettingValue(setting, "USER.MSG.SEND.SUCCESS")));
                    _chkNotifyBatch = Convert.ToBoolean(int.Parse(GetUserSettingValue(setting, "USER.MSG.SEND.BATCH")));
                    // The raw flag strings go into hidden fields so that btnSend can parse them
                    // again on postback.
                    hfMSF.Value = GetUserSettingValue(setting, "USER.MSG.SEND.FAIL");
                    hfMSS.Value = GetUserSettingValue(setting, "USER.MSG.SEND.SUCCESS");
                    hfMSB.Value = GetUserSettingValue(setting, "USER.MSG.SEND.BATCH");

                    if (rf)
                    {
                        _fromSender = rfMsg.Message.SenderName;
                        _companySender = rfMsg.Message.SenderCompName;
                        // A resend prefixes "RE: " and a forward/reply prefixes "FWD: ", so a
                        // source subject "Invoice" becomes "FWD: Invoice".
                        txtSubject.Text = string.Format("{0}{1}", resend ? "RE: " : "FWD: ", rfMsg.Message.Subject);
                        txtNote.Text = rfMsg.Message.Notes;
                        _priority = rfMsg.Message.Priority;
                        txtBillingCode.Text = rfMsg.Message.BillingCode;
                        _billingCode = rfMsg.Message.BillingCode;

                        // Recipients are copied only on a resend; a forward or reply starts with
                        // an empty recipient list.
                        if (rfMsg.RecipientList.Count > 0 && resend)
                        {
                            // A new list holds the same recipient objects, and storing it in
                            // ViewState gives it its Seq values for the grid.
                            List<OBRecipient> recpList = new List<OBRecipient>();
                            recpList.AddRange(rfMsg.RecipientList);
                            RecpList = recpList;
                        }

                        // Documents are copied for both resend and forward/reply.
                        if (rfMsg.DocumentList.Count > 0)
                        {
                            List<OBDocument> docList = new List<OBDocument>();
                            docList.AddRange(rfMsg.DocumentList);
                            DocList = docList;
                        }
                    }
                    else
                    {
                        // Falls back to the user name when no display name is set.
                        _fromSender = string.IsNullOrWhiteSpace(authUser.DisplayName) ?
                            authUser.UserName : authUser.DisplayName;
                        if (delegatorID > 0)
                        {
                            DelgProfile profile = objRetr.GetDelgProfile(profileID);
                            // The resource string is a format with {0} as the sender and {1} as
                            // the delegator; the literal is used when no resource exists.
                            string sendBehalf = this.GetLocalResourceObject("StrSendOnBehalf") == null ? "Sent by {0} on behalf of {1}"
                                : this.GetLocalResourceObject("StrSendOnBehalf").ToString().Trim();
                            // With AllowSend == 1 only the delegator's name is shown. Otherwise,
                            // user X sending for delegator Y shows "Sent by X on behalf of Y".
                            _fromSender = profile.AllowSend == 1 ? profile.DelegatorName : string.Format(sendBehalf, _fromSender, profile.DelegatorName);
                        }

                        _companySender = GetUserSettingValue(setting, "COMPANY.NAME");

                        string documentID = GetUserSettingValue(setting, "USER.DEFAULT.COVER.PAGE");
                        // An empty setting means no default cover page is attached.
                        if (!string.IsNullOrWhiteSpace(documentID))
                        {
                            Document coverPage = objRetr.GetDocument(Convert.ToInt64(documentID));
                            StringBuilder doc = new StringBuilder();
                            // Builds the same pipe-delimited "id|name|type|merge|" text that the
                            // "SD:" AJAX command sends, so AddServerDoc parses both the same way.
                            // Document 12, named Cover, of type 3 and not merged gives
                            // "12|Cover|3|False|".
                            doc.AppendFormat("{0}|", coverPage.DocumentID);
                            doc.AppendFormat("{0}|", coverPage.DocName);
                            doc.AppendFormat("{0}|", coverPage.DocTypeID);
                            doc.AppendFormat("{0}|", coverPage.IsMerge);
                            AddServerDoc(doc.ToString());
                        }
                    }
                    // _companySender does not survive the postback, so btnSend reads the company
                    // name from ViewState instead.
                    ViewState["CompanySender"] = _companySender;
                }

                // Tracking is created on every request, including postbacks, and the rf query
                // value is read each time.
                if (rf)
                {
                    // In rf mode the mid parameter is required; a missing or non-numeric value
                    // throws into the general catch.
                    tracking.SearchID = Convert.ToInt64(Request.QueryString["mid"].Trim());
                    tracking.TrackingType = (int)TrackingType.REFAX;
                    tracking.CreateTracking(true);
                }
                else tracking.CreateTracking(false);
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                    FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// The argument is a three-character command prefix followed by a payload; for example
        /// "SD:12|Cover|3|False|" gives the command "SD:" and the payload "12|Cover|3|False|".
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {
            // An argument shorter than three characters makes Substring throw; prefixes are
            // matched case-insensitively, and an unknown prefix does nothing.
            string command = e.Argument.Substring(0, 3);
            string returnArg = e.Argument.Trim().Remove(0, 3).Trim();
            switch (command.ToUpperInvariant())
            {
                case "AC:":
                    AddRecpFromAddrBook(returnArg);
                    // Rebind makes the grid raise NeedDataSource, which rebuilds its rows from the
                    // updated ViewState list.
                    grdRecp.Rebind();
                    break;
                case "AU:":
                    AddRecpFromInternal(returnArg);
                    grdRecp.Rebind();
                    break;
                case "SD:":
                    AddServerDoc(returnArg);
                    grdDoc.Rebind();
                    break;
                case "AD:":
                    // The "AD:" payload is ignored; the files come from the upload session entry.
                    this.AttachDoc();
                    grdDoc.Rebind();
                    break;
            }
        }

        protected void tlbMenu_ButtonClick(object sender, Telerik.Web.UI.RadToolBarEventArgs e)
        {

        }

        protected void btnSend_OnClick(object sender, EventArgs e)
        {
            // Stops before building the message when any page validator fails.
            if (!Page.IsValid) return;
            try
            {
                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                List<UserConfig> setting = objRetr.GetSendMsgSetting(delegatorID);
                IUserManager userMgr = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                // The delegation IDs are set only when delegating, so a normal send leaves the
                // manager's defaults.
                if (delegatorID > 0)
                {
                    userMgr.DelegatorID = delegatorID;
                    userMgr.DelgProfileID = profileID;
                }

                string senderName = string.IsNullOrWhiteSpace(authUser.DisplayName) ?
                    authUser.UserName : authUser.DisplayName;
                // The sender name is always the signed-in user's own name, priority is fixed at
                // NORMAL, and the company name falls back to empty when ViewState lacks it.
                OBMessage msg = new OBMessage()
                {
                    SenderName = senderName,
                    SenderCompName = ViewState["CompanySender"] as string ?? string.Empty,
                    Subject = txtSubject.Text.Trim(),
                    Notes = txtNote.Text.Trim(),
                    NotifySendFailed = Convert.ToBoolean(int.Parse(hfMSF.Value)),
                    NotifySendSuccess = Convert.ToBoolean(int.Parse(hfMSS.Value)),
                    NotifySendBatch = Convert.ToBoolean(int.Parse(hfMSB.Value)),
                    HoldPreview = chkHold.Checked,
                    Priority = (int)MsgPriority.NORMAL,
                    BillingCode = txtBillingCode.Text.Trim(),
                    ApprovalDesc = string.Empty,
                    ScheduleDate = chkDelay.Checked ? dtpDelay.SelectedDate.Value.ToString() : string.Empty,
                    SourceMessageID = SourceMsgID
                };

                // Reading RecpList also copies the current checkbox states from the grid rows, so
                // the sent recipients reflect the user's latest ticks.
                List<OBRecipient> recpList = RecpList;
                List<OBDocument> docList = DocList;
                List<TrackRec> trackList = tracking.GetTrackRecList();

                // Without rf the send type is NORMAL. With rf, a resend gives REFAX; otherwise a
                // receive-forward source gives REFAX_RECVFWD and anything else gives REPLIEDFAX.
                SendType sendType = rf ? resend ? SendType.REFAX : ReceiveForward ? SendType.REFAX_RECVFWD : SendType.REPLIEDFAX : SendType.NORMAL;
                OBMsgCreated newMsg = userMgr.SendWebMessage(msg, docList, recpList, trackList, sendType);
                string ResultMsgCreated = this.GetLocalResourceObject("ResultMsgCreated") == null ? "Message {0} created."
                    : this.GetLocalResourceObject("ResultMsgCreated").ToString().Trim();
                string result = string.Format(ResultMsgCreated, newMsg.MessageNo);
                notification.SetNotification(result, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                // Passes the result text to the client-side rebindGrd function with the status
                // "ok".
                ajxManager.ResponseScripts.Add(string.Format("rebindGrd('{0}','ok')", result));
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                    FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// The grid raises this whenever it needs rows, including after each Rebind call.
        /// </summary>
        protected void grdRecp_NeedDataSource(object o, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            try
            {
                grdRecp.DataSource = GetRecpDt();
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        protected void grdRecp_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {
            // Grid commands carry the enum's integer as text, so DELETE is compared as a string.
            if (e.CommandName.Trim().Equals(((int)Gencode.DELETE).ToString()))
            {
                Telerik.Web.UI.GridDataItem itm = e.Item as Telerik.Web.UI.GridDataItem;

                List<OBRecipient> list = RecpList;
                // Rows are matched to recipients through the hidden xSeq column. Deleting leaves
                // gaps in Seq, which AddRecp tolerates by using the maximum plus one.
                OBRecipient recp = list.Find(r => r.Seq.ToString().Equals(itm["xSeq"].Text.Trim()));
                if (recp != null)
                {
                    list.Remove(recp);
                }

                // Writing the list back keeps the ViewState entry set even when the getter created
                // a new empty list.
                RecpList = list;
                grdRecp.Rebind();
            }
        }

        /// <summary>
        /// Adds a single fax recipient typed in by hand, optionally saves it as a contact, and then
        /// resets the entry fields.
        /// </summary>
        protected void btnAddRecp_Clicked(object sender, EventArgs e)
        {
            OBRecipient recp = new OBRecipient()
            {
                Name = txtRecipientName.Text.Trim(),
                CompanyName = txtCompany.Text.Trim(),
                AddressType = (int)AddrTypes.TELCO,
                ContactTypeID = (int)ContactType.SINGLE
            };
            // TelcoParser derives both the display form and the canonical form from the typed
            // number.
            AddrParser obj = new TelcoParser(txtFaxNo.Text.Trim());
            recp.DisplayAddr = obj.DisplayAddr;
            recp.CanonicalAddr = obj.CanonicalAddr;

            // AddRecp assigns the next Seq, saves the list and rebinds the recipient grid.
            AddRecp(recp);

            if (chkAddToAddrBk.Checked)
            {
                //Save To AddressBook
                IUserManager objMgr = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                Contact rcp = new Contact()
                {
                    CompName = recp.CompanyName,
                    DisplayName = recp.Name,
                    IsRRFOn = recp.IsRRFOn,
                    IsRRSOn = recp.IsRRSOn,
                    PreferAddressTypeID = recp.AddressType,
                    AddrBookID = Convert.ToInt32(ddlAddToAddrBk.SelectedValue.Trim()),
                    ContactTypeID = (int)ContactType.SINGLE
                };
                // The recipient's fax number becomes the contact's primary address.
                List<ContactAddress> addrList = new List<ContactAddress>();
                addrList.Add(new ContactAddress()
                {
                    AddressTypeID = recp.AddressType,
                    DisplayAddress = recp.DisplayAddr,
                    CanonicalAddress = recp.CanonicalAddr,
                    IsPrimary = true
                });

                // Each notify address is saved as an extra, non-primary address with NOS and NOR
                // set.
                if (recp.NotifyList.Count > 0)
                {
                    foreach (OBNotify notify in recp.NotifyList)
                    {
                        addrList.Add(new ContactAddress()
                        {
                            AddressTypeID = notify.AddressTypeID,
                            DisplayAddress = notify.DisplayAddress,
                            CanonicalAddress = notify.CanonicalAddress,
                            NOS = true,
                            NOR = true
                        });
                    }
                }
                objMgr.SaveContact(rcp, addrList);

                string resultAdd2AB = this.GetLocalResourceObject("ResultAdd2AB") == null ? "Contact is added to address book."
                    : this.GetLocalResourceObject("ResultAdd2AB").ToString().Trim();
                notification.SetNotification(resultAdd2AB, FXCNotification.icon.ok,
                    FXCNotification.Position.TopRight, -5, 5);

                // Clears the box so the next recipient is saved only if it is ticked again.
                chkAddToAddrBk.Checked = false;
            }

            IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
            // Resets the fax field to the same default that the first load sets.
            txtFaxNo.Text = objRetr.GetUserTelco();
            txtRecipientName.Text = string.Empty;
            txtCompany.Text = string.Empty;
        }


        protected void grdDoc_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {
            int cmd;
            // Non-numeric commands, such as the grid's own paging or sorting commands, are
            // ignored.
            if (!int.TryParse(e.CommandName.Trim(), out cmd)) return;

            Telerik.Web.UI.GridDataItem itm = e.Item as Telerik.Web.UI.GridDataItem;

            List<OBDocument> list = DocList;
            // Documents are matched by Sequence through the hidden xSeq column. The move logic
            // assumes sequences run 1..Count with no gaps, which every add and delete path keeps.
            OBDocument doc = list.Find(d => d.Sequence.ToString().Equals(itm["xSeq"].Text.Trim()));
            if (doc != null)
            {
                switch (cmd)
                {
                    case ((int)Gencode.DELETE):
                        list.Remove(doc);
                        // Renumbers from 1 to keep sequences contiguous; deleting sequence 2 from
                        // 1,2,3 leaves the old 3 as the new 2.
                        for (int x = 0; x < list.Count; x++)
                        {
                            list[x].Sequence = x + 1;
                        }
                        break;
                    case ((int)Gencode.ARROW_DOWN):
                        // The last document cannot move down. For sequence 2 of 3, the loop swaps
                        // it with the document at 3, then stops once both are found.
                        if (doc.Sequence < list.Count)
                        {
                            int s1 = doc.Sequence;
                            bool found1 = false;
                            bool found2 = false;
                            foreach (OBDocument d in list)
                            {
                                if (d.Sequence == s1)
                                {
                                    d.Sequence = s1 + 1;
                                    found1 = true;
                                }
                                else if (d.Sequence == s1 + 1)
                                {
                                    d.Sequence = s1;
                                    found2 = true;
                                }

                                if (found2 & found1) break;
                            }

                            // Re-sorting makes the list order match the new sequence numbers,
                            // which is the order GetDocDt shows.
                            list.Sort(SortBySequence);
                        }
                        break;
                    case ((int)Gencode.ARROW_UP):
                        // The first document cannot move up; otherwise the loop swaps it with the
                        // document one position above.
                        if (doc.Sequence > 1)
                        {
                            int s2 = doc.Sequence;
                            bool found3 = false;
                            bool found4 = false;
                            foreach (OBDocument d in list)
                            {
                                if (d.Sequence == s2)
                                {
                                    d.Sequence = s2 - 1;
                                    found3 = true;
                                }
                                else if (d.Sequence == s2 - 1)
                                {
                                    d.Sequence = s2;
                                    found4 = true;
                                }

                                if (found4 & found3) break;
                            }
                        }
                        // This sort runs even when nothing moved, which leaves an already ordered
                        // list unchanged.
                        list.Sort(SortBySequence);
                        break;
                }

                // Saves the edited list and refreshes the grid from it.
                DocList = list;
                grdDoc.Rebind();
            }
        }

        protected void grdDoc_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            try
            {
                grdDoc.DataSource = GetDocDt();
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void tvDoc_NodeExpand(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            // Document leaves have no children.
            if (e.Node.Category.Equals(((int)DocCategory.DOCUMENT).ToString())) return;

            IXmlRetrieval xmlObj = ProviderBP.CreateXmlRetrieval(authUser.UserID);
            // A system folder lists the domain's document folders; any other folder lists the
            // documents of the folder whose ID is the node's value, which must be numeric.
            List<TvNode> list = e.Node.Category.Trim().Equals(((int)DocCategory.FOLDER_SYSTEM).ToString())
                ? xmlObj.GetDomainDocFolderList() : xmlObj.GetDocumentList(Convert.ToInt32(e.Node.Value.Trim()));

            foreach (TvNode n in list)
            {
                Telerik.Web.UI.RadTreeNode node = new Telerik.Web.UI.RadTreeNode()
                {
                    Text = n.Name,
                    Value = n.Value,
                    Category = n.Category,
                    ImageUrl = string.IsNullOrWhiteSpace(n.ImageUrl) ? e.Node.Category.Trim().Equals(((int)DocCategory.FOLDER_SYSTEM).ToString())
                    ? e.Node.ImageUrl : "~\\Images\\document.gif" : n.ImageUrl,
                };

                // Copies every attribute key and value, trimmed, onto the new node.
                for (int i = 0; i < n.Attributes.Count; i++)
                {
                    node.Attributes.Add(n.Attributes.GetKey(i).Trim(), n.Attributes.Get(i).Trim());
                }

                // Only folders under the system folder can be expanded again through a server
                // callback; document nodes get no expand mode.
                if (e.Node.Category.Trim().Equals(((int)DocCategory.FOLDER_SYSTEM).ToString()))
                    node.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;

                e.Node.Nodes.Add(node);
            }
        }

        #region private method
        /// <summary>
        /// Compares config IDs trimmed and case-insensitively and returns the first match. With no
        /// match, Find returns null and reading ConfigValue throws a NullReferenceException.
        /// </summary>
        private string GetUserSettingValue(List<UserConfig> list, string configID)
        {
            return list.Find(uc => uc.ConfigID.ToUpperInvariant().Trim()
                .Equals(configID.ToUpperInvariant().Trim())).ConfigValue;
        }

        private void AddRecp(OBRecipient recp)
        {
            List<OBRecipient> list = RecpList;
            // Uses the maximum Seq plus one, not the count, so that numbers stay unique after
            // deletions; existing 1 and 3 give 4.
            recp.Seq = list.Count == 0 ? 1 : list.Max(x => x.Seq) + 1;
            list.Add(recp);
            RecpList = list;
            grdRecp.Rebind();
        }

        /// <summary>
        /// Adds address-book recipients from a payload whose records are separated by "!!" and
        /// whose fields are separated by "&amp;&amp;".
        /// </summary>
        private void AddRecpFromAddrBook(string returnArg)
        {
            try
            {
                // Empty records are dropped, but empty fields are kept in split so that each field
                // stays at its fixed position.
                string[] recpArgs = returnArg.Split(new[] { "!!" }, StringSplitOptions.RemoveEmptyEntries);
                List<OBRecipient> list = RecpList;

                foreach (string recp in recpArgs)
                {
                    // Fields, in order: book ID, address ID, external sequence, address type,
                    // name, company, canonical address, display address, the IsRRSOn flag, the
                    // IsRRFOn flag, contact type, notify list and group contact ID. A record with
                    // fewer than 13 fields throws and is reported by the catch.
                    string[] member = recp.Split(new[] { "&&" }, StringSplitOptions.None);

                    int addrBookID = 0;
                    // When field 0 is not numeric, addrBookID stays 0 and the raw text is later
                    // stored as ExtAddrBookID.
                    int.TryParse(member[0].Trim(), out addrBookID);
                    long addressID = string.IsNullOrWhiteSpace(member[1].Trim()) ? 0 : Convert.ToInt64(member[1].Trim());
                    int extAddrBookSeq = string.IsNullOrWhiteSpace(member[2].Trim()) ? 0 : Convert.ToInt32(member[2].Trim());

                    bool addRecp = true;
                    // A record with address ID 101 in book 5 is skipped if the list already holds
                    // that pair. External entries are matched on sequence, book ID and external
                    // ID, and a record with neither ID is always added.
                    if (addressID > 0)
                    {
                        if (list.Find(r => r.AddressID == addressID && r.AddrBookID == addrBookID) != null)
                        {
                            addRecp = false;
                        }
                    }
                    else if (extAddrBookSeq > 0)
                    {
                        if (list.Find(r => r.ExtAddrBookSeq == extAddrBookSeq && r.AddrBookID == addrBookID && r.ExtAddrBookID.Equals(member[0].Trim())) != null)
                        {
                            addRecp = false;
                        }
                    }

                    if (addRecp)
                    {
                        OBRecipient r = new OBRecipient()
                        {
                            AddrBookID = addrBookID,
                            AddressID = addressID,
                            ExtAddrBookSeq = extAddrBookSeq,
                            AddressType = string.IsNullOrWhiteSpace(member[3].Trim()) ? (int)AddrTypes.TELCO
                            : Convert.ToInt32(member[3].Trim()),
                            Name = member[4].Trim(),
                            CompanyName = member[5].Trim(),
                            CanonicalAddr = member[6].Trim(),
                            DisplayAddr = member[7].Trim(),
                            IsRRSOn = !string.IsNullOrWhiteSpace(member[8].Trim()) && Convert.ToBoolean(member[8].Trim()),
                            IsRRFOn = !string.IsNullOrWhiteSpace(member[9].Trim()) && Convert.ToBoolean(member[9].Trim()),
                            ContactTypeID = string.IsNullOrWhiteSpace(member[10].Trim()) ? (int)ContactType.SINGLE : Convert.ToInt32(member[10].Trim()),
                            Seq = list.Count == 0 ? 1 : list.Max(x => x.Seq) + 1,
                            ExtAddrBookID = addrBookID == 0 ? member[0].Trim() : string.Empty
                        };
                        // A contact ID is set only for group contacts whose field 12 is not empty.
                        if (r.ContactTypeID == (int)ContactType.GROUP && !string.IsNullOrWhiteSpace(member[12].Trim()))
                            r.ContactID = Convert.ToInt64(member[12].Trim());

                        //Notify List
                        if (!string.IsNullOrWhiteSpace(member[11].Trim()))
                        {
                            r.NotifyList = DataManipulate.GetNotifyAddrList(member[11].Trim());
                        }

                        list.Add(r);
                    }
                }

                RecpList = list;
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Adds internal users as recipients, skipping any user ID that is already in the list.
        /// </summary>
        private void AddRecpFromInternal(string returnArg)
        {
            try
            {
                List<OBRecipient> list = RecpList;

                IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                // Trailing commas are removed from the payload before it is passed to the lookup.
                List<InternalUser> users = objRetr.GetInternalUserList(returnArg.TrimEnd(new char[] { ',' }));

                foreach (InternalUser user in users)
                {
                    bool addRecp = true;
                    foreach (OBRecipient r in list)
                    {
                        if (r.UserID == user.UserID)
                        {
                            addRecp = false;
                            break;
                        }
                    }

                    if (addRecp)
                    {
                        // Internal recipients use the user ID as the canonical address, the user's
                        // Name as the display address and the user's UserType as the contact type.
                        OBRecipient r = new OBRecipient()
                        {
                            UserID = user.UserID,
                            Seq = list.Count == 0 ? 1 : list.Max(x => x.Seq) + 1,
                            AddressType = (int)AddrTypes.INTERNAL,
                            CanonicalAddr = user.UserID.ToString(),
                            DisplayAddr = user.Name,
                            Name = user.DisplayName,
                            CompanyName = user.CompanyName,
                            ContactTypeID = user.UserType
                        };
                        list.Add(r);
                    }
                }

                RecpList = list;
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// The column names must match the names the grid templates, grdRecp_ItemCommand and the
        /// RecpList getter read, especially xSeq and the two checkbox columns.
        /// </summary>
        private DataTable GetRecpDt()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("xIsRRSOn", typeof(bool));
            dt.Columns.Add("xIsRRFOn", typeof(bool));
            dt.Columns.Add("xDisplayAddress");
            dt.Columns.Add("xSeq", typeof(int));
            dt.Columns.Add("xName");
            dt.Columns.Add("xCompanyName");
            dt.Columns.Add("xNotify");

            List<OBRecipient> list = RecpList;

            foreach (OBRecipient recp in list)
            {
                DataRow row = dt.NewRow();
                row["xIsRRSOn"] = recp.IsRRSOn;
                row["xIsRRFOn"] = recp.IsRRFOn;
                // Display addresses pass through DataManipulate.HidePassword with "pwd" before
                // they are shown.
                row["xDisplayAddress"] = DataManipulate.HidePassword(recp.DisplayAddr, "pwd");
                row["xSeq"] = recp.Seq;
                row["xName"] = recp.Name;
                row["xCompanyName"] = recp.CompanyName;
                // Only the first notify address is shown; a recipient with no notify addresses
                // shows an empty cell.
                row["xNotify"] = recp.NotifyList.Count > 0 ? DataManipulate.HidePassword(recp.NotifyList[0].DisplayAddress, "pwd") : string.Empty;

                dt.Rows.Add(row);
            }

            return dt;
        }

        /// <summary>
        /// The recipient list stored in ViewState, merged with the live checkbox states from the
        /// grid on every read.
        /// </summary>
        private List<OBRecipient> RecpList
        {
            get
            {
                object obj = ViewState["RecpList"];
                // The empty list returned here is not stored, so callers must assign RecpList to
                // keep any changes.
                if (obj == null) return new List<OBRecipient>();

                List<OBRecipient> list = (List<OBRecipient>)obj;

                // For each grid row, finds the recipient with the same Seq and copies the two
                // checkbox states into it. This captures the user's ticks before the list is used
                // or saved again.
                foreach (Telerik.Web.UI.GridDataItem itm in grdRecp.Items)
                {
                    foreach (OBRecipient recp in list)
                    {
                        if (itm["xSeq"].Text.Trim().Equals(recp.Seq.ToString().Trim()))
                        {
                            CheckBox chkRRS = itm["xIsRRSOn"].FindControl("chkIsRRSOn") as CheckBox;
                            CheckBox chkRRF = itm["xIsRRFOn"].FindControl("chkIsRRFOn") as CheckBox;
                            recp.IsRRSOn = chkRRS.Checked;
                            recp.IsRRFOn = chkRRF.Checked;
                            break;
                        }
                    }
                }
                return list;
            }
            set
            {
                ViewState["RecpList"] = value;
            }
        }

        /// <summary>
        /// Builds one row per document with its sequence and file name, in list order.
        /// </summary>
        private DataTable GetDocDt()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("xSeq", typeof(int));
            dt.Columns.Add("xDocument");

            List<OBDocument> list = DocList;

            foreach (OBDocument doc in list)
            {
                DataRow row = dt.NewRow();
                row["xSeq"] = doc.Sequence;
                row["xDocument"] = doc.FileName;

                dt.Rows.Add(row);
            }

            return dt;
        }

        /// <summary>
        /// The document list stored in ViewState; unlike RecpList, nothing is synced from the grid
        /// when it is read.
        /// </summary>
        private List<OBDocument> DocList
        {
            get
            {
                object obj = ViewState["DocList"];
                if (obj == null) return new List<OBDocument>();

                List<OBDocument> list = obj as List<OBDocument>;
                return list;
            }
            set { ViewState["DocList"] = value; }
        }

        /// <summary>
        /// Appends every uploaded attachment held in the session, numbering each after the current
        /// list.
        /// </summary>
        private void AttachDoc()
        {
            if (Session["UploadAttach"] != null)
            {
                List<AttachDoc> attachDocList = Session["UploadAttach"] as List<AttachDoc>;

                List<OBDocument> list = DocList;

                foreach (AttachDoc doc in attachDocList)
                {
                    list.Add(new OBDocument()
                    {
                        Sequence = list.Count + 1,
                        FileBytes = doc.DocBytes,
                        FileName = doc.DocName,
                        DocType = DocTypes.URLDOCATTACH
                    });
                }

                // Clearing the session entry stops the same uploads being attached again by a
                // later "AD:" request.
                Session["UploadAttach"] = null;
                DocList = list;
            }
        }

        /// <summary>
        /// Parses "id|name|type|merge" text, from the "SD:" command or the default cover page, and
        /// adds the document unless its ID is already listed.
        /// </summary>
        private void AddServerDoc(string document)
        {
            try
            {
                string[] doc = document.Split(new Char[] { '|' });

                long docID = Convert.ToInt64(doc[0].Trim());

                List<OBDocument> list = DocList;

                bool add = true;
                foreach (OBDocument d in list)
                {
                    if (d.DocumentID.Equals(docID))
                    {
                        add = false;
                        break;
                    }
                }

                if (add)
                {
                    list.Add(new OBDocument()
                    {
                        DocumentID = docID,
                        FileName = doc[1].Trim(),
                        Sequence = list.Count + 1,
                        DocType = (DocTypes)Enum.Parse(typeof(DocTypes), doc[2].Trim()),
                        IsMerge = Convert.ToBoolean(doc[3].Trim()),
                    });
                }

                DocList = list;
            }
            catch (FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// An ascending comparison on Sequence, used by List.Sort after moving a document.
        /// </summary>
        private static int SortBySequence(OBDocument docA, OBDocument docB)
        {
            if (docA.Sequence < docB.Sequence) return -1;
            else if (docA.Sequence > docB.Sequence) return 1;
            else return 0;
        }

        /// <summary>
        /// Set only during the first load of a receive-forward source; false when unset.
        /// </summary>
        private bool ReceiveForward
        {
            get
            {
                object obj = ViewState["ReceiveForward"];
                if (obj == null) return false;
                return (bool)obj;
            }
            set { ViewState["ReceiveForward"] = value; }
        }

        /// <summary>
        /// ID of the message being resent or forwarded; 0 when unset, as in a normal send.
        /// </summary>
        private long SourceMsgID
        {
            get
            {
                object obj = ViewState["SourceMsgID"];
                if (obj == null) return 0;
                return (long)obj;
            }
            set { ViewState["SourceMsgID"] = value; }
        }
        #endregion
    }
}
