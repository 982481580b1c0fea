/*
 * Serves a message detail page. It reads the message ID and optional folder, user-message,
 * delegator, profile and approval-request IDs from the request. On first load it fetches the
 * message, fills the header fields and the approval panel, and loads a tree of xsact nodes from
 * XML. A frame panel shows either an image viewer or a detail page, and its URL is rebuilt when a
 * tree node is clicked or a view toolbar button is pressed. Action buttons are shown per folder
 * and per user preference, and their clicks go to a user manager that acts on the whole message or
 * on the tree selection. Tracking is rebuilt on every request from values kept in ViewState.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using Image = System.Web.UI.WebControls.Image;
using System.Configuration;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXCConstants = FXC3.Entity.Uti.Constant;
using FXC3.Entity.Msg;
using FXC3.Entity.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Search;
using FXC3.Entity.Uti;
using FXC3.Entity.Log;
using System.Text;
using SelreLio.App_Code;

namespace SelreLio.User.Messages
{
    public partial class MessageViewer : SessionManagementBase
    {
        const int _thumbnailSize = 150;
        /// <summary>
        /// Created on first load only to log the view, and created again inside ReplyApproval and
        /// PerformMsgAction with the caller's user ID and IP. Delegator settings are applied to it
        /// only when _delgID is above zero.
        /// </summary>
        private IUserManager _userMgr;
        /// <summary>
        /// Looked up again in every Page_Load from inside the toolbar item whose value is "6".
        /// SetUserPreferences then selects the user's preferred print/save format in it.
        /// </summary>
        private RadComboBox ddlOutputFile;
        private DelgProfile delgProfile;

        /// <summary>
        /// The request-derived fields below are filled again on each request, because a new page
        /// instance serves every postback. Zero means the parameter was absent. _trackRecCount and
        /// _msgType are restored from ViewState inside CreateTrackings.
        /// </summary>
        protected int _frameCount = 0;
        private int _folderID = 0;
        private long _delgID = 0;
        private long _msgID = 0;
        private long _userMsgID = 0;
        private int _delgPro = 0;
        private int _trackRecCount = 0;
        private int _msgType = 0;
        private long _appReqID = 0;

        /// <summary>
        /// Assigned only in the first-load branch of Page_Load. SetUserPreferences and
        /// ToggleApprovalPanel call it, so both must run after that assignment and never on a
        /// postback.
        /// </summary>
        private IObjRetrieval objRetr;

        /// <summary>
        /// Kept in ViewState so the tracking permission read from preferences on first load still
        /// applies on postbacks. It reads as true when it was never set.
        /// </summary>
        private bool AllowDelgTrack
        {
            get
            {
                object o = ViewState["AllowDelgTrack"];
                if (o == null)
                    return true;
                else
                    return (bool)o;
            }
            set { ViewState["AllowDelgTrack"] = value; }
        }

        /// <summary>
        /// Kept in ViewState and empty when unset. It is filled only for one specific application
        /// code, and is passed URL-encoded to the alternate image viewer.
        /// </summary>
        private string ImagePath
        {
            get
            {
                object o = ViewState["ImagePath"];
                if (o == null)
                    return string.Empty;
                else
                    return (string)o;
            }
            set { ViewState["ImagePath"] = value; }
        }

        /// <summary>
        /// Request parameters are parsed on every request. "ID" is required: a missing value throws
        /// NullReferenceException, and a non-numeric one throws FormatException. The other
        /// parameters are optional and keep their zero defaults when absent.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            _msgID = Convert.ToInt64(Request.Params["ID"].ToString().Trim());
            // Runs before the first-load check, so the view buttons are wired to refresh the
            // content panel on postbacks as well as on the first load.
            AddAjax();

            if (Request.Params["folder"] != null)
            {
                _folderID = Convert.ToInt32(Request.Params["folder"].ToString());
            }
            if (Request.Params["umid"] != null)
            {
                _userMsgID = Convert.ToInt64(Request.Params["umid"].ToString().Trim());
            }
            if (Request.Params["delg"] != null)
            {
                _delgID = Convert.ToInt64(Request.Params["delg"].ToString());

            }
            if (Request.Params["pro"] != null)
            {
                _delgPro = Convert.ToInt32(Request.Params["pro"].ToString().Trim());
                // Copies the parsed profile number into the hfDelgPro hidden field.
                this.hfDelgPro.Value = _delgPro.ToString();
            }
            // Unlike the other parameters, which come from Request.Params (query string, form,
            // cookies and server variables), the approval request ID is read only from the query
            // string.
            if (Request.QueryString["arid"] != null)
            {
                _appReqID = Convert.ToInt64(Request.QueryString["arid"].Trim());
            }

            ddlOutputFile = tlbActions.FindItemByValue("6").FindControl("ddlOutputFile") as RadComboBox;

            if (!Page.IsPostBack)
            {
                if (_userMgr == null)
                    _userMgr = ProviderBP.CreateUserManager(this.authUser.UserID, this.authUser.IpAddress, Global.connStr);

                // Records the view with the message ID, and passes an empty string instead of "0"
                // when no user message ID was given.
                _userMgr.LogAction(LogType.MessageViewer_QueryMsgDetail, _msgID.ToString(),
                    _userMsgID == 0 ? string.Empty : _userMsgID.ToString());

                this.objRetr = ProviderBP.CreateObjRetrieval(this.authUser.UserID);
                MsgDetails msg = objRetr.GetMessage(_msgID, false);
                this.txtByUser.Text = msg.SentBy;
                // CreateDate is treated as UTC and converted to the signed-in user's time zone. It
                // is then formatted with the current culture.
                this.txtCreateDate.Text = TimeZoneInfo.ConvertTimeFromUtc(msg.CreateDate, this.authUser.TimezoneInfo).ToString();
                this.txtMsgNo.Text = msg.MessageNo.ToString();
                // Note and OverflowNote are joined, and every angle bracket is padded with a
                // space. For example, "<b>" becomes "< b >" after both replacements.
                this.txtNote.Text = msg.Note.Replace("<", "< ").Replace(">", " >") + msg.OverflowNote.Replace("<", "< ").Replace(">", " >");
                txtStatus.Text = Localize.MessageStatus(msg.StatusID);
                // The track count and message type are saved in ViewState because CreateTrackings
                // needs them on postbacks, when the message is not fetched again.
                ViewState["trackCount"] = msg.TrackRecCount.ToString();
                this._msgType = !string.IsNullOrEmpty(msg.StatusID.ToString()) ? msg.MessageTypeID : 0;
                ViewState["msgType"] = _msgType;

                // Only this application code takes the message's external image path. Every other
                // code leaves ImagePath empty.
                if(this.AppCode.ToLowerInvariant().Equals("prudential"))
                {
                    ImagePath = msg.ExtImagePath;
                }

                // Order matters here. SetUserPreferences and ToggleApprovalPanel use objRetr.
                // PopulateTreeview must run before the branch below, because that branch reads
                // tvMsgDetail.SelectedNode from the loaded XML.
                SetUserPreferences();

                ToggleApprovalPanel(msg);
                PopulateTreeview(msg);
                // The raw setting goes to the client. The image viewer is enabled only when the
                // setting is exactly "true", since the comparison is case-sensitive.
                hfImageViewerEnabled.Value = ConfigurationManager.AppSettings["showImageViewer"];

                if (ConfigurationManager.AppSettings["showImageViewer"] == "true")
                {
                    if (this.AppCode.Equals("prudential", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // isXsact is false because the viewer opens at message level. The image
                        // path is URL-encoded so it survives as a single query value.
                        pnViews.ContentUrl = string.Format("uImageViewerP.aspx?id={0}&isXsact={1}&path={2}", _msgID, false, System.Web.HttpUtility.UrlEncode(this.ImagePath));
                    }
                    else
                    {
                        pnViews.ContentUrl = string.Format("uImageViewer.aspx?id={0}&isXsact={1}", _msgID, false);
                    }
                }
                else
                {
                    // With the image viewer switched off, the image button is hidden and the
                    // detail view is forced. The detail URL is then built from whichever tree node
                    // the loaded XML selected.
                    this.tlbbtnViewImage.Visible = false;
                    this.tlbbtnViewDetail.Checked = true;

                    bool isNotify = false;
                    if (!string.IsNullOrEmpty(tvMsgDetail.SelectedNode.Attributes["IsNotify"]))
                    {
                        isNotify = Convert.ToBoolean(tvMsgDetail.SelectedNode.Attributes["IsNotify"].Trim());
                    }
                    int nodeCategory = 1; // xsact
                    // TryParse overwrites nodeCategory. If Category is not an integer it is left
                    // at 0, which selects the message-level "addr" value below.
                    int.TryParse(tvMsgDetail.SelectedNode.Category.Trim(), out nodeCategory);

                    // The addr value depends on the category. Category 0 sends "0". Categories 1
                    // and 2 send the node's "info" attribute. Any other category, such as 4, sends
                    // its "AddrType" attribute.
                    pnViews.ContentUrl = string.Format("uMessageDetail.aspx?type={0}&id={1}&addr={2}&isNotify={3}",
                        nodeCategory,
                        tvMsgDetail.SelectedNode.Value.Trim(),
                        (nodeCategory == 0 ? "0" : (nodeCategory == 1 || nodeCategory == 2 ? tvMsgDetail.SelectedNode.Attributes["info"].Trim() : tvMsgDetail.SelectedNode.Attributes["AddrType"].Trim())),
                        isNotify);
                }
            }
            // Runs on every request, first load and postback, so the tracking control is always
            // rebuilt from the ViewState counts.
            CreateTrackings();
            if (!this.AllowDelgTrack)
            {
                this.btnEditTracking.Visible = false;
            }
        }

        /// <summary>
        /// Fetches preferences for the delegator and profile, which are both 0 when not delegated.
        /// Common buttons are set first, then folder-specific ones. Buttons a case does not touch
        /// keep the visibility set in markup. For example, in-progress sends always show cancel,
        /// pause and resume, whatever the preferences say.
        /// </summary>
        private void SetUserPreferences()
        {
            UserPreference pref = objRetr.GetUserPreference(_delgID, _delgPro);

            this.tlbbtnPrint.Visible = pref.AllowPrint;
            this.tlbbtnPrintSep.Visible = pref.AllowPrint;
            this.tlbbtnFwdToUsr.Visible = pref.AllowForwardToUser;
            this.AllowDelgTrack = pref.AllowTracking;

            switch (_folderID)
            {
                case (int)MsgFolderEnum.All:
                case (int)MsgFolderEnum.SendReceived:
                    this.tlbbtnMoveToTrash.Visible = pref.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = pref.AllowDeletePermanent;
                    this.tlbbtnFwd.Visible = pref.AllowForward;
                    break;
                case (int)MsgFolderEnum.SendInProg:
                    this.tlbbtnCancel.Visible = true;
                    this.tlbbtnPause.Visible = true;
                    this.tlbbtnResume.Visible = true;
                    break;
                case (int)MsgFolderEnum.SendFail:
                    this.tlbbtnMoveToTrash.Visible = pref.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = pref.AllowDeletePermanent;
                    this.tlbbtnResend.Visible = pref.AllowResend;
                    this.tlbbtnRetry.Visible = pref.AllowRetry;
                    this.tlbbtnFwd.Visible = pref.AllowForward;
                    break;
                case (int)MsgFolderEnum.SendFailOnlyNotification:
                    this.tlbbtnMoveToTrash.Visible = pref.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = pref.AllowDeletePermanent;
                    this.tlbbtnRetry.Visible = pref.AllowRetry;
                    this.tlbbtnFwd.Visible = pref.AllowForward;
                    break;
                case (int)MsgFolderEnum.SendPause:
                    this.tlbbtnMoveToTrash.Visible = pref.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = pref.AllowDeletePermanent;
                    this.tlbbtnResume.Visible = true;
                    this.tlbbtnFwd.Visible = pref.AllowForward;
                    break;
                case (int)MsgFolderEnum.Trash:
                    this.tlbbtnDelete.Visible = pref.AllowDelete;
                    this.tlbbtnDeletePerm.Visible = pref.AllowDeletePermanent;
                    break;
                case (int)MsgFolderEnum.History:
                    this.tlbbtnMoveToTrash.Visible = pref.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = pref.AllowDeletePermanent;
                    this.tlbbtnAssign.Visible = pref.AllowAssign;
                    break;
                case (int)MsgFolderEnum.Approval:
                    this.tlbbtnApprove.Visible = pref.AllowApproval;
                    this.tlbbtnDisapprove.Visible = pref.AllowApproval;
                    this.tlbbtnRetryFailNotification.Visible = false;
                    break;
                case (int)MsgFolderEnum.Spam:
                    this.tlbbtnMoveToTrash.Visible = pref.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = pref.AllowDeletePermanent;
                    this.tlbbtnFwd.Visible = pref.AllowForward;
                    this.tlbbtnRetryFailNotification.Visible = false;
                    this.tlbbtnNotSpam.Visible = true;
                    break;
                // Any folder ID not listed above, including the 0 used when no folder parameter
                // was given, gets the trash, permanent-delete, forward and resend buttons
                // according to preferences.
                default:
                    this.tlbbtnMoveToTrash.Visible = pref.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = pref.AllowDeletePermanent;
                    this.tlbbtnFwd.Visible = pref.AllowForward;
                    this.tlbbtnResend.Visible = pref.AllowResend;
                    break;
            }

            // The combo is matched against the upper-cased format, so a match needs upper-case
            // item values.
            ddlOutputFile.SelectedValue = pref.PrintSaveFormat.ToUpper();
            this.tlbbtnViewHistory.Visible = pref.AllowViewMsgHistory;
            this.tlbBtnViewContent.Visible = pref.AllowOCR;
        }

        /// <summary>
        /// Replaces the tree with the xsact list XML for the message. Deeper nodes are added on
        /// demand by tvMsgDetail_NodeExpand when a node has server-side expand mode.
        /// </summary>
        private void PopulateTreeview(MsgDetails msg)
        {
            IXmlRetrieval xmlRetr = ProviderBP.CreateXmlRetrieval(msg.MessageID);
            string xml = xmlRetr.GetXsactList();
            tvMsgDetail.LoadXmlString(xml);
        }

        /// <summary>
        /// The approval panel is shown only when the message has a non-blank approval request list.
        /// Otherwise the panel and its separator are hidden. The sender box is overwritten with
        /// FromUser, replacing the SentBy value set earlier in Page_Load.
        /// </summary>
        private void ToggleApprovalPanel(MsgDetails msg)
        {
            if (!string.IsNullOrWhiteSpace(msg.ApprovalReqList))
            {
                txtApprovalReply.Text = msg.ApprovalReply;
                txtApprovalReqDesc.Text = msg.ApprovalDesc;
                txtApprovalStatus.Text = Localize.ApprovalStatus(msg.ApprovalStatusID);                
                tlbSep1.Visible = true;

                txtApprovalBy.Text = msg.ApprovalBy;
                txtByUser.Text = msg.FromUser;
                // For multiple approval, the list is split on ';' with empty entries dropped, and
                // each trimmed ID is resolved to a display name, one per line. For example,
                // "12;34;" leads to two lookups. A non-numeric entry throws FormatException.
                if (msg.ApprovalStatusID == (int)ApprovalStatus.MultipleApproval)
                {
                    var list = msg.ApprovalReqList.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    var sb = new StringBuilder();
                    foreach(var item in list)
                    {
                        sb.AppendFormat("{0}", objRetr.GetUserDisplay(Convert.ToInt64(item.Trim())));
                        sb.AppendLine();
                    }
                    this.txtApprovalBy.Text = sb.ToString().Trim();
                    this.txtApprovalBy.TextMode = InputMode.MultiLine;
                    this.txtApprovalBy.Height = Unit.Pixel(50);
                }

                // The requester cannot reply and does not see the request row. Other users get a
                // read-only reply box unless they are the named approver or the approval is
                // multiple. Those users instead have the approval row hidden.
                if (msg.UserID == authUser.UserID)
                {
                    txtApprovalReply.ReadOnly = true;
                    rowRequest.Visible = false;
                }
                else
                {
                    if (msg.ApprovalByUserID != authUser.UserID && msg.ApprovalStatusID != (int)ApprovalStatus.MultipleApproval)
                    {
                        txtApprovalReply.ReadOnly = true;
                    }
                    else
                    {
                        rowApproval.Visible = false;
                    }
                }
            }
            else
            {
                pnlApproval.Visible = false;
                tlbSep1.Visible = false;
            }
        }

        /// <summary>
        /// Registers every button in the "View" group so that an Ajax click refreshes panelContent
        /// while showing the alp loading panel.
        /// </summary>
        private void AddAjax()
        {
            foreach (RadToolBarButton btn in tlbActions.GetGroupButtons("View"))
            {
                AjaxManager.AjaxSettings.AddAjaxSetting(btn, panelContent, alp);
            }
        }

        /// <summary>
        /// Restores the track count and message type from ViewState, then picks edit or add mode.
        /// Edit mode is used for delivery messages or when records already exist. Only edit mode
        /// sets SearchID to the message ID. The button label comes from the "Common" global
        /// resources, with English text as the fallback.
        /// </summary>
        private void CreateTrackings()
        {
            trackings.TrackingType = (int)FXCConstants.TrackingType.Message;

            if (ViewState["trackCount"] != null)
            {
                _trackRecCount = Convert.ToInt32(ViewState["trackCount"]);
            }

            if (ViewState["msgType"] != null)
            {
                _msgType = Convert.ToInt32(ViewState["msgType"]);
            }

            // hfEditTrack is "1" in edit mode and "0" in add mode, matching the button label
            // chosen in each branch.
            if (_msgType == (int)FXCConstants.MessageType.Delivery || _trackRecCount > 0) 
            {
                trackings.SearchID = _msgID;
                hfEditTrack.Value = "1";
                btnEditTracking.Text = "Edit";
                if (GetGlobalResourceObject("Common", "LabelEdit") != null)
                {
                    btnEditTracking.Text = GetGlobalResourceObject("Common", "LabelEdit").ToString().Trim();
                }
            }
            else
            {
                btnEditTracking.Text = "Add";
                if (GetGlobalResourceObject("Common", "LabelAdd") != null)
                {
                    btnEditTracking.Text = GetGlobalResourceObject("Common", "LabelAdd").ToString().Trim();
                }
                hfEditTrack.Value = "0";
            }

            trackings.UserID = authUser.UserID;
            trackings.CreateTracking(true);
        }

        /// <summary>
        /// Handles client Ajax calls whose argument starts with "Tracking", compared
        /// case-insensitively. The rest of the argument is the new record count. For example,
        /// "Tracking3" stores "3". A non-numeric or empty remainder makes CreateTrackings throw
        /// FormatException when it converts the count.
        /// </summary>
        protected void AjaxManager_OnAjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            string arg = e.Argument.Trim();
            if (arg.StartsWith("Tracking", StringComparison.InvariantCultureIgnoreCase))
            {
                this.ViewState["trackCount"] = arg.Substring("Tracking".Length).Trim();
                // Page_Load has already built tracking with the old count, so this rebuilds it
                // with the new one. Afterwards any text in the control's "lbl" label is cleared.
                CreateTrackings();

                if (trackings.FindControl("lbl") != null)
                {
                    var label = trackings.FindControl("lbl") as Label;
                    label.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// The view mode comes from the checked "View" group button. The detail view is used when
        /// that mode is Detail or when the node's Category equals Detail's numeric value. Otherwise
        /// the standard image viewer opens, never the alternate one.
        /// </summary>
        protected void tvMsgDetail_NodeClick(object sender, RadTreeNodeEventArgs e)
        {           
            RadToolBarButton tbtn = tlbActions.GetCheckedGroupButton("View");
            int newViewMode = Convert.ToInt32(tbtn.Value.Trim());

            bool openImageViewer = true;
            bool isNotify = false;
            if (!string.IsNullOrEmpty(e.Node.Attributes["IsNotify"]))
            {
                isNotify = Convert.ToBoolean(e.Node.Attributes["IsNotify"].Trim());
            }
            int nodeCategory = 1; // xsact
            // If Category is not numeric, TryParse leaves nodeCategory at 0, so the URLs below use
            // the message-level values.
            int.TryParse(e.Node.Category.Trim(), out nodeCategory);

            if (newViewMode == (int)XsactView.Detail || e.Node.Category.Equals(((int)XsactView.Detail).ToString()))
            {

                openImageViewer = false;
                tlbbtnViewDetail.Checked = true;
            }

            if (!string.IsNullOrEmpty(e.Node.Attributes["Status"]))
            {
                txtStatus.Text = e.Node.Attributes["Status"].ToString();
            }

            if (openImageViewer)
            {
                // The image viewer ID depends on the category. Category 0 uses the message ID.
                // Category 1 uses the node's own value. Any deeper node uses its parent's value.
                // isXsact is false only for category 0.
                pnViews.ContentUrl = string.Format("uImageViewer.aspx?id={0}&isXsact={1}", 
                    nodeCategory == 0 ? _msgID : (nodeCategory == 1 ? Convert.ToInt64(e.Node.Value.Trim()) : Convert.ToInt64(e.Node.ParentNode.Value.Trim())), 
                    nodeCategory == 0 ? false : true);
                tlbbtnViewImage.Checked = true;
            }
            else
            {
                pnViews.ContentUrl = string.Format("uMessageDetail.aspx?type={0}&id={1}&addr={2}&isNotify={3}",
                    nodeCategory,
                    e.Node.Value.Trim(),
                    (nodeCategory == 0 ? "0" : ((nodeCategory == 1 || nodeCategory == 2) && !isNotify ? e.Node.Attributes["info"].Trim() : e.Node.Attributes["AddrType"].Trim())),
                    isNotify);
            }
        }

        /// <summary>
        /// Loads children on demand, using the expanded node's value as the retrieval ID.
        /// Categories 1 and 5 receive transmit nodes, category 4 receives notify nodes, and other
        /// categories receive nothing. Any "ExpandMode" attribute, whatever its value, makes a
        /// child expandable through this same handler.
        /// </summary>
        protected void tvMsgDetail_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            var xmlRetr = ProviderBP.CreateXmlRetrieval(Convert.ToInt64(e.Node.Value));
            if (e.Node.Category.Equals("1") || e.Node.Category.Equals("5"))
            {
                List<TvNode> transmitNodes = xmlRetr.GetXmitList();

                for (int i = 0; i < transmitNodes.Count; i++)
                {
                    RadTreeNode curNode = new RadTreeNode();
                    curNode.Text = transmitNodes[i].Name;
                    curNode.ToolTip = curNode.Text;
                    curNode.Value = transmitNodes[i].Value.ToString();
                    curNode.Category = transmitNodes[i].Category.ToString();
                    // Transmit attributes are copied only when present. Node clicks later read
                    // "info", "AddrType" and "IsNotify" from these nodes.
                    if (transmitNodes[i].Attributes["Info"] != null)
                    {
                        curNode.Attributes["Info"] = transmitNodes[i].Attributes["Info"].ToString();
                    }
                    if (transmitNodes[i].Attributes["CssClass"] != null)
                    {
                        curNode.CssClass = transmitNodes[i].Attributes["CssClass"].ToString();
                    }
                    if (transmitNodes[i].Attributes["Seq"] != null)
                    {
                        curNode.Attributes["Seq"] = transmitNodes[i].Attributes["Seq"].ToString();
                    }
                    if (transmitNodes[i].Attributes["ExpandMode"] != null)
                    {
                        curNode.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                    }

                    e.Node.Nodes.Add(curNode);
                }
            }
            else if (e.Node.Category.Equals("4"))
            {
                List<FXC3.Entity.Uti.TvNode> notifyNodes = xmlRetr.GetNotifyList();

                for (int i = 0; i < notifyNodes.Count; i++)
                {
                    RadTreeNode curNode = new RadTreeNode();
                    curNode.Value = notifyNodes[i].Value.ToString();
                    curNode.Text = notifyNodes[i].Name.ToString();
                    curNode.Category = notifyNodes[i].Category.ToString();
                    if (notifyNodes[i].Attributes["CssClass"] != null)
                    {
                        curNode.CssClass = notifyNodes[i].Attributes["CssClass"].ToString();
                    }
                    if (notifyNodes[i].Attributes["ExpandMode"] != null)
                    {
                        curNode.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                    }

                    // Notify children always carry AddrType, DisplayAddr, Status and IsNotify.
                    // Node clicks, the view buttons and the retry-notification action use IsNotify
                    // to choose their paths, and node clicks use Status for the status box.
                    curNode.Attributes["AddrType"] = notifyNodes[i].Attributes["AddrType"].ToString();
                    curNode.Attributes["DisplayAddr"] = notifyNodes[i].Attributes["DisplayAddr"].ToString();
                    curNode.Attributes["Status"] = notifyNodes[i].Attributes["Status"].ToString();
                    curNode.Attributes["IsNotify"] = notifyNodes[i].Attributes["IsNotify"].ToString();

                    e.Node.Nodes.Add(curNode);
                }
            }
        }

        /// <summary>
        /// Buttons in the "view" group (case-insensitive) rebuild the content URL from the selected
        /// tree node. All other buttons are parsed as numeric action codes and sent to the approval
        /// or message-action handlers.
        /// </summary>
        protected void tlbActions_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            RadToolBarButton tbtn = e.Item as RadToolBarButton;
            if (tbtn.Group.Equals("view", StringComparison.InvariantCultureIgnoreCase))
            {
                bool viewDetail = false;
                bool isNotify = false;

                txtStatus.Text = "Detail";

                string nodeCategory = tvMsgDetail.SelectedNode.Category;

                string nodeAddrType = string.Empty;

                string nodeValue = tvMsgDetail.SelectedNode.Value;

                if (!string.IsNullOrEmpty(tvMsgDetail.SelectedNode.Attributes["IsNotify"]))
                {
                    isNotify = Convert.ToBoolean(tvMsgDetail.SelectedNode.Attributes["IsNotify"].Trim());
                }

                // The address sent to the detail page is AddrType when present, otherwise the
                // trimmed "info" attribute, otherwise empty.
                if (!string.IsNullOrEmpty(tvMsgDetail.SelectedNode.Attributes["AddrType"]))
                {
                    nodeAddrType = tvMsgDetail.SelectedNode.Attributes["AddrType"].ToString();
                }
                else if (!string.IsNullOrWhiteSpace(tvMsgDetail.SelectedNode.Attributes["info"].Trim()))
                {
                    nodeAddrType = tvMsgDetail.SelectedNode.Attributes["info"].Trim();
                }

                if (nodeCategory == "1")
                {
                    viewDetail = true;
                }

                // The content URL changes only when the local "Detail" resource exists. Without
                // it, txtStatus keeps the literal "Detail" text and the panel stays as it was.
                if (GetLocalResourceObject("Detail") != null)
                {
                    var url = string.Empty;
                    txtStatus.Text = GetLocalResourceObject("Detail").ToString().Trim();

                    switch (tbtn.Value.ToLower())
                    {
                        case "1": //image
                            // Category 0 or 1 uses the node's own value, and deeper nodes use
                            // their parent's value. isXsact is false only for category 0.
                            url = string.Format("uImageViewer.aspx?id={0}&isXsact={1}", int.Parse(nodeCategory) <= 1 ? nodeValue : tvMsgDetail.SelectedNode.ParentNode.Value.Trim(), int.Parse(nodeCategory) == 0 ? false : true);
                            break;
                        case "2": //detail
                            url = string.Format("uMessageDetail.aspx?id={0}&type={1}&addr={2}&isNotify={3}", nodeValue, nodeCategory, nodeAddrType, isNotify);
                            break;
                        case "3": //history
                            url = string.Format("uMessageHistory.aspx?id={0}", _msgID);
                            break;
                        case "4": //content
                            // The delivery ID depends on the category. Category 1 uses its own
                            // value. Other non-zero categories use the parent's value. Category 0
                            // uses its first child's value, so a root with no children would
                            // throw.
                            var dlvryID = viewDetail ? nodeValue : (nodeCategory != "0" ? tvMsgDetail.SelectedNode.ParentNode.Value.Trim() : tvMsgDetail.SelectedNode.Nodes[0].Value.Trim());
                            url = string.Format("uMessageContent.aspx?id={0}", dlvryID);
                            break;
                    }

                    // A button value outside "1" to "4" leaves url empty, and the panel is then
                    // given an empty content URL.
                    pnViews.ContentUrl = url;
                }
            }
            else
            {
                // These codes return before the integer parse, so they never reach the action
                // switch.
                if (((RadToolBarButton)e.Item).Value.Equals("114", StringComparison.InvariantCultureIgnoreCase)) 
                {
                    return;
                }
                if (((RadToolBarButton)e.Item).Value.Equals("109") 
                || ((RadToolBarButton)e.Item).Value.Equals("110"))
                {
                    return;
                }

                // A non-numeric button value throws FormatException here. Codes not listed in the
                // switch, such as 104, do nothing.
                int newAction = Convert.ToInt32(((RadToolBarButton)e.Item).Value.Trim());

                switch (newAction)
                {
                    case 103: //forward to user
                    case 115:
                    case 111:
                    case 116:
                        break;
                    case 100: //move to trash
                    case 101: //delete
                    case 102: //delete perm
                    case 105: //retry failed
                    case 106: //cancel send
                    case 107: //pause
                    case 108: //resume
                    case 124: //not spam
                        PerformMsgAction(newAction);
                        break;
                    case 112: //approve
                    case 113: //disapprove
                        this.ReplyApproval(newAction == 112 ? true : false);
                        break;
                    case 121: //mark as read
                    case 122: //mark as unread
                    case 123: //retry notification
                        PerformMsgAction(newAction);                        
                        break;
                }
            }
        }

        /// <summary>
        /// Approves or disapproves the request whose ID came from the "arid" query parameter, which
        /// is 0 when it was absent. The reply text is sent trimmed. On success the client is asked
        /// to rebind its grid with a localized message. FXCException errors go to HandleException,
        /// and any other error is shown in the notification control.
        /// </summary>
        private void ReplyApproval(bool approved)
        {
            try
            {
                string msg = string.Empty;
                // Build User Manager Business Object
                _userMgr = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                if (_delgID > 0)
                {
                    _userMgr.DelegatorID = _delgID;
                    _userMgr.DelgProfileID = _delgPro;
                }
                if(approved)
                {
                    _userMgr.ApproveMsg(_appReqID, txtApprovalReply.Text.Trim());
                    msg = GetLocalResourceObject("MsgApproved") == null ? "Message is approved." : GetLocalResourceObject("MsgApproved").ToString().Trim();
                }
                else
                {
                    _userMgr.DisapproveMsg(_appReqID, txtApprovalReply.Text.Trim());
                    msg = GetLocalResourceObject("MsgDisapproved") == null ? "Message is disapproved." : GetLocalResourceObject("MsgDisapproved").ToString().Trim();
                }

                string script = string.Format("rebindGrd('{0}','ok')", msg);
                AjaxManager.ResponseScripts.Add(script);

            }
            catch (FXC3.FXCException ex)
            {
                this.HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Runs a message-level or delivery-level action. GetSelectedXsactID returns 0 when the
        /// message root is selected, and then the whole message (GetOwner) is the target. Otherwise
        /// the selected delivery is the target. Exceptions are reported the same way as in
        /// ReplyApproval.
        /// </summary>
        private void PerformMsgAction(int action)
        {
            try
            {
                string msg = string.Empty;
                // Build User Manager Business Object
                _userMgr = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                if (_delgID > 0)
                {
                    _userMgr.DelegatorID = _delgID;
                    _userMgr.DelgProfileID = _delgPro;
                }

                long xsactID = GetSelectedXsactID();

                switch (action)
                {
                    case 105: //retry failed
                        if (xsactID == 0)
                        {
                            _userMgr.RetryFailedMsg(GetOwner());
                            msg = GetLocalResourceObject("MsgRetried") == null ? "Message is retried." : GetLocalResourceObject("MsgRetried").ToString().Trim();
                        }
                        else
                        {
                            _userMgr.RetryFailedXsact(xsactID);
                            msg = GetLocalResourceObject("MsgSelectedRetried") == null ? "Selected delivery is retried." : GetLocalResourceObject("MsgSelectedRetried").ToString().Trim();
                        }
                        break;
                    case 107: //pause                        
                        if (xsactID == 0)
                        {
                            _userMgr.PauseMsg(GetOwner());
                            msg = GetLocalResourceObject("MsgPaused") == null ? "Message is paused." : GetLocalResourceObject("MsgPaused").ToString().Trim();
                        }
                        else
                        {
                            _userMgr.PauseXsact(xsactID);
                            msg = GetLocalResourceObject("MsgSelectedPaused") == null ? "Selected delivery is paused." : GetLocalResourceObject("MsgSelectedPaused").ToString().Trim();
                        }
                        break;
                    case 108: //resume
                        if (xsactID == 0)
                        {
                            _userMgr.ResumeMsg(GetOwner());
                            msg = GetLocalResourceObject("MsgResumed") == null ? "Message is resumed." : GetLocalResourceObject("MsgResumed").ToString().Trim();
                        }
                        else
                        {
                            _userMgr.ResumeXsact(xsactID);
                            msg = GetLocalResourceObject("MsgSelectedResumed") == null ? "Selected delivery is resumed." : GetLocalResourceObject("MsgSelectedResumed").ToString().Trim();
                        }
                        break;
                    case 106: //cancel send
                        List<string> cancelledXsactList = new List<string>();
                        if (xsactID == 0)
                        {
                            cancelledXsactList = _userMgr.CancelMsg(GetOwner());
                            msg = GetLocalResourceObject("MsgCancel") == null ? "Message is cancelled." : GetLocalResourceObject("MsgCancel").ToString().Trim();
                        }
                        else
                        {
                            cancelledXsactList = _userMgr.CancelXsact(xsactID);
                            msg = GetLocalResourceObject("MsgSelectedCancel") == null ? "Selected delivery is cancelled." : GetLocalResourceObject("MsgSelectedCancel").ToString().Trim();
                        }
                        // Both cancel paths return a list of strings, which is passed to
                        // Msg.CancelFax after the cancel.
                        SelreLio.App_Code.Msg.CancelFax(cancelledXsactList);
                        break;
                    case 100: //move to trash
                    case 101: //delete
                    case 102: //delete perm
                    case 124: //not spam
                        // These actions always work on the whole message and ignore the tree
                        // selection. "Not spam" moves the message to the KIV folder type.
                        Owner owner = GetOwner();
                        if (action == 100)
                        {                            
                            _userMgr.MoveMsgToTrash(owner);
                            msg = GetLocalResourceObject("MsgMovedToTrash") == null ? "Message is moved to trash." : GetLocalResourceObject("MsgMovedToTrash").ToString().Trim();                            
                        }
                        else if (action == 101)
                        {                            
                            _userMgr.DeleteMsg(owner);
                            msg = GetLocalResourceObject("MsgRemovedFrmTrash") == null ? "Message is removed from trash." : GetLocalResourceObject("MsgRemovedFrmTrash").ToString().Trim();
                        }
                        else if (action == 124)
                        {
                            _userMgr.MoveMsgListToFolder(new List<Owner>() { owner }, (int)FolderType.KIV);
                            msg = GetLocalResourceObject("MsgNotSpam") == null ? "Message is moved to Inbox!" : GetLocalResourceObject("MsgNotSpam").ToString().Trim();
                        }
                        else
                        {                            
                            _userMgr.DeleteMsgPermanently(owner);
                            msg = GetLocalResourceObject("MsgDeletedPerm") == null ? "Message is deleted permanently." : GetLocalResourceObject("MsgDeletedPerm").ToString().Trim();
                        }
                        break;
                    case 123: //retry notification
                        if (xsactID == 0)
                        {
                            Owner owner2 = GetOwner();
                            _userMgr.RetryMsgFailedNotify(owner2);
                            msg = GetLocalResourceObject("MsgRetriedNotify") == null ? "Message's notification is retried." : GetLocalResourceObject("MsgRetriedNotify").ToString().Trim();
                        }
                        else
                        {
                            // A selected node without an IsNotify attribute retries that
                            // delivery's notifications. A notify node retries the notification
                            // itself. Both calls receive the same ID from GetSelectedXsactID.
                            if (tvMsgDetail.SelectedNode.Attributes["IsNotify"] == null)
                            {
                                _userMgr.RetryXsactFailedNotify(xsactID);
                                msg = GetLocalResourceObject("MsgSelectedRetriedNotify") == null ? "Selected delivery's notification is retried." : GetLocalResourceObject("MsgSelectedRetriedNotify").ToString().Trim();
                            }
                            else
                            {
                                _userMgr.RetryFailedNotify(xsactID);
                                msg = GetLocalResourceObject("MsgSelectedNotifyRetried") == null ? "Selected notification is retried." : GetLocalResourceObject("MsgSelectedNotifyRetried").ToString().Trim();
                            }
                        }
                        break;
                    case 121:
                        _userMgr.MarkMsgAsRead(GetOwner());
                        msg = GetLocalResourceObject("MsgRead") == null ? "Message is set to read." : GetLocalResourceObject("MsgRead").ToString().Trim();
                        break;
                    case 122:
                        _userMgr.MarkMsgAsUnread(GetOwner());
                        msg = GetLocalResourceObject("MsgUnread") == null ? "Message is set to unread." : GetLocalResourceObject("MsgUnread").ToString().Trim();
                        break;
                    case 103: //forward to user
                        break;
                    case 104: //print
                        break;
                }

                // Trash, delete, permanent delete, cancel and not-spam call closeWin. Every other
                // action calls rebindGrd. Each receives the localized message and "ok".
                string script = string.Format("{0}('{1}','ok')", action == 100 || action == 101 || action == 102 || action == 106 || action==124 ? "closeWin" : "rebindGrd", msg);
                AjaxManager.ResponseScripts.Add(script);

            }
            catch (FXC3.FXCException ex)
            {
                this.HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Builds a new Owner for each call from the message ID and the user message ID. The user
        /// message ID is 0 when no "umid" was given.
        /// </summary>
        private Owner GetOwner()
        {
            Owner owner = new Owner()
            {
                MessageID = _msgID,
                UserMsgID = _userMsgID
            };
            return owner;
        }

        /// <summary>
        /// Category "0" means the message itself and returns 0. Category "1" returns the node's own
        /// value. Any other category returns its parent's value. For example, a notify node under
        /// delivery 5521 yields 5521.
        /// </summary>
        private long GetSelectedXsactID()
        {
            long xsactID = 0;
            if (!tvMsgDetail.SelectedNode.Category.Equals("0"))
            {
                if (tvMsgDetail.SelectedNode.Category.Equals("1"))
                    xsactID = Convert.ToInt64(tvMsgDetail.SelectedNode.Value.Trim());
                else
                    xsactID = Convert.ToInt64(tvMsgDetail.SelectedNode.ParentNode.Value.Trim());
            }
            return xsactID;
        }
    }

}
