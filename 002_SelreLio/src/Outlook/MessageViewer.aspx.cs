/*
 * Shows one stored message with its delivery tree, tracking control and an action toolbar, and
 * carries out the toolbar's actions on that message. Page_Load re-reads the message, folder,
 * delegation and approval IDs from the request on every hit, so those parameters must stay on the
 * URL across postbacks. On the first load it fills the header fields, applies user preferences to
 * the toolbar, builds the approval panel and tree, and picks the initial frame URL. Tree clicks
 * and view buttons swap pnViews between image, detail, history and content pages. Action buttons
 * run through PerformMsgAction or ReplyApproval, which answer with a closeWin or rebindGrd script.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

using FXC3;
using FXC3.BP;
using FXC3.Entity;
using FXC3.Entity.Dir;
using FXC3.Entity.Msg;
using FXC3.Entity.Uti;
using FXC3.BP.IF.Retr;
using FXC3.BP.IF.Dir;
using SelreLio.App_Code;

namespace SelreLio.Outlook
{
    public partial class MessageViewer : SessionManagementBase
    {
        private const int _thumbnailSize = 150;

        protected int _frameCount = 0;
        /// <summary>
        /// These request-derived IDs are parsed again in Page_Load on every request, including
        /// postbacks, and stay 0 when their parameter is absent. Event handlers run after
        /// Page_Load, so they can rely on these values.
        /// </summary>
        private int _folderID = 0;
        private long _delgID = 0;
        private long _msgID = 0;        
        private long _userMsgID = 0;        
        private int _delgPro = 0;
        /// <summary>
        /// These two are rebuilt from ViewState in CreateTrackings on each request, because the
        /// MsgDetails they come from is only fetched on the first load.
        /// </summary>
        private int _trackRecCount = 0;
        private int _msgType = 0;
        private long _appReqID = 0;

        /// <summary>
        /// Created anew inside each action method, with delegation settings applied, rather than
        /// kept between requests.
        /// </summary>
        private IUserManager _userMgr;
        /// <summary>
        /// Looked up inside toolbar item "6" on every request, because a control found this way is
        /// not kept between requests; SetUserPreferences writes to it, so the lookup must happen
        /// first.
        /// </summary>
        private RadComboBox ddlOutputFile;

        /// <summary>
        /// Defaults to true when nothing was ever stored. SetUserPreferences writes it on the first
        /// load, and ViewState carries that value into postbacks, where Page_Load reads it to hide
        /// the tracking edit button.
        /// </summary>
        private bool AllowDelgTrack
        {
            get
            {
                object o = ViewState["AllowDelgTrack"];
                if (o == null)
                    return true;
                return (bool)o;
            }
            set
            {
                ViewState["AllowDelgTrack"] = value;
            }
        }
        private DelgProfile delgProfile;
        /// <summary>
        /// Assigned only in the first-load branch of Page_Load, so it is null on postbacks;
        /// SetUserPreferences depends on it being set before the call.
        /// </summary>
        private IObjRetrieval objRetr;

        #region Event Handlers
        /// <summary>
        /// The "ID" parameter is required: reading it when absent, or converting non-numeric text,
        /// throws before anything else runs. The optional parameters are converted the same way, so
        /// a value that is present but not numeric also throws.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            _msgID = Convert.ToInt64(Request.Params["ID"].ToString().Trim());
            // AJAX settings for the view buttons are registered on every request, ahead of the
            // IsPostBack branch, so they are in place for postbacks too.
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
                hfDelgPro.Value = _delgPro.ToString();
            }
            if (Request.QueryString["arid"] != null)
            {
                _appReqID = Convert.ToInt64(Request.QueryString["arid"].Trim());
            }
            // A delegated view (_delgID > 0) of a folder numbered above 1009 is refused, except
            // for 1011. For example, folder=1012&delg=7 throws, folder=1011&delg=7 passes, and
            // folder=1012 without delg passes. The exception is raised before any data is loaded,
            // using the localized ErrorMsg text when that resource exists.
            if (_folderID != 1011 && _folderID > 1009 && _delgID > 0 )
            {
                string ErrorMsg = "You are not allow to access this message!";
                if (GetLocalResourceObject("ErrorMsg") != null)
                {
                    ErrorMsg = GetLocalResourceObject("ErrorMsg").ToString().Trim();
                }
                throw new FXCException(0, ErrorMsg);
            }
            ddlOutputFile = tlbActions.FindItemByValue("6").FindControl("ddlOutputFile") as RadComboBox;
            if (!this.Page.IsPostBack)
            {
                // The first load is the only time the message is fetched. Values needed later are
                // stored in ViewState, because objRetr and md are not available on postbacks.
                objRetr = ProviderBP.CreateObjRetrieval(this.authUser.UserID);
                MsgDetails md = objRetr.GetMessage(_msgID, false);
                txtByUser.Text = md.SentBy;
                txtCreateDate.Text = md.CreateDate.ToString();
                txtMsgNo.Text = md.MessageNo.ToString();
                txtNote.Text = md.Note + md.OverflowNote;
                txtStatus.Text = Localize.MessageStatus(md.StatusID);
                ViewState["trackCount"] = md.TrackRecCount.ToString();
                // Takes MessageTypeID when the status converts to a non-empty string, and 0
                // otherwise. CreateTrackings later reads it back from ViewState.
                _msgType = !string.IsNullOrEmpty(md.StatusID.ToString()) ? md.MessageTypeID : 0;
                ViewState["msgType"] = _msgType;

                // The order matters here: SetUserPreferences needs objRetr, and the branch below
                // reads tvMsgDetail.SelectedNode, which only exists after PopulateTreeview has
                // loaded the tree.
                SetUserPreferences();
                ToggleApprovalPanel(md);
                PopulateTreeview(md);

                // The frame starts on the image viewer only when the showImageViewer app setting
                // is exactly "true". Any other value hides the image button and opens the detail
                // page for the selected tree node.
                if (ConfigurationManager.AppSettings["showImageViewer"] == "true")
                {
                    pnViews.ContentUrl = string.Format("../user/messages/uImageViewer.aspx?id={0}&isXsact={1}", _msgID, false);
                }
                else
                {
                    tlbbtnViewImage.Visible = false;
                    tlbbtnViewDetail.Checked = true;
                    bool isNotify = false;
                    if (!string.IsNullOrEmpty(tvMsgDetail.SelectedNode.Attributes["IsNotify"]))
                    {
                        isNotify = Convert.ToBoolean(tvMsgDetail.SelectedNode.Attributes["IsNotify"].Trim());
                    }
                    int selectedCategory = 1;
                    // A failed TryParse overwrites the initial 1 with 0, so a non-numeric category
                    // is handled like category 0.
                    int.TryParse(tvMsgDetail.SelectedNode.Category.Trim(), out selectedCategory);
                    // The addr argument depends on the category: 0 gives "0", 1 or 2 gives the
                    // node's "info" attribute, and any other value gives its "AddrType" attribute.
                    // For example, a category "3" node with AddrType "2" yields addr=2.
                    pnViews.ContentUrl = string.Format("../user/messages/uMessageDetail.aspx?type={0}&id={1}&addr={2}&isNotify={3}",
                            selectedCategory, tvMsgDetail.SelectedNode.Value.Trim(),
                            (selectedCategory == 0) ? "0" : ((selectedCategory == 1 || selectedCategory == 2) ? tvMsgDetail.SelectedNode.Attributes["info"].Trim() : tvMsgDetail.SelectedNode.Attributes["AddrType"].Trim()),
                            isNotify);     
                }
            }

            // Runs on every request, including postbacks, so the tracking control is rebuilt each
            // time from the ViewState values.
            CreateTrackings();
            if (!AllowDelgTrack)
            {
                btnEditTracking.Visible = false;
            }                        
        }

        /// <summary>
        /// Turns the delegation-aware user preference into toolbar visibility. Print and its
        /// separator follow the same flag, and the buttons shown depend on _folderID. Buttons not
        /// named in a branch keep the visibility they have in the markup.
        /// </summary>
        private void SetUserPreferences()
        {
            UserPreference userPreference = objRetr.GetUserPreference(_delgID, _delgPro);
            this.tlbbtnPrint.Visible = userPreference.AllowPrint;
            this.tlbbtnPrintSep.Visible = userPreference.AllowPrint;
            this.tlbbtnFwdToUsr.Visible = userPreference.AllowForwardToUser;
            this.AllowDelgTrack = userPreference.AllowTracking;
            // Folders 1001 and 1005 get the same three buttons as the default branch. Only 1002
            // shows cancel, pause and resume regardless of preferences, and 1011 and 1012 also
            // hide the failed-notification retry button.
            switch (_folderID)
            {
                case 1001:
                case 1005:                    
                    this.tlbbtnMoveToTrash.Visible = userPreference.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = userPreference.AllowDeletePermanent;
                    this.tlbbtnFwd.Visible = userPreference.AllowForward;
                    break;
                case 1002:
                    this.tlbbtnCancel.Visible = true;
                    this.tlbbtnPause.Visible = true;
                    this.tlbbtnResume.Visible = true;
                    break;
                case 1003:
                    this.tlbbtnMoveToTrash.Visible = userPreference.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = userPreference.AllowDeletePermanent;
                    this.tlbbtnResend.Visible = userPreference.AllowResend;
                    this.tlbbtnRetry.Visible = userPreference.AllowRetry;
                    this.tlbbtnFwd.Visible = userPreference.AllowForward;
                    break;
                case 1004:
                    this.tlbbtnMoveToTrash.Visible = userPreference.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = userPreference.AllowDeletePermanent;
                    this.tlbbtnRetry.Visible = userPreference.AllowRetry;
                    this.tlbbtnFwd.Visible = userPreference.AllowForward;
                    break;
                case 1006:
                    this.tlbbtnMoveToTrash.Visible = userPreference.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = userPreference.AllowDeletePermanent;
                    this.tlbbtnResume.Visible = true;
                    this.tlbbtnFwd.Visible = userPreference.AllowForward;
                    break;
                case 1007:
                    this.tlbbtnDelete.Visible = userPreference.AllowDelete;
                    this.tlbbtnDeletePerm.Visible = userPreference.AllowDeletePermanent;
                    break;
                case 1008:
                    this.tlbbtnMoveToTrash.Visible = userPreference.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = userPreference.AllowDeletePermanent;
                    this.tlbbtnAssign.Visible = userPreference.AllowAssign;
                    break;
                case 1011:
                    this.tlbbtnApprove.Visible = userPreference.AllowApproval;
                    this.tlbbtnDisapprove.Visible = userPreference.AllowApproval;
                    this.tlbbtnRetryFailNotification.Visible = false;
                    break;
                case 1012:
                    this.tlbbtnMoveToTrash.Visible = userPreference.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = userPreference.AllowDeletePermanent;
                    this.tlbbtnFwd.Visible = userPreference.AllowForward;
                    this.tlbbtnRetryFailNotification.Visible = false;
                    this.tlbbtnNotSpam.Visible = true;
                    break;
                default:
                    this.tlbbtnMoveToTrash.Visible = userPreference.AllowMoveToTrash;
                    this.tlbbtnDeletePerm.Visible = userPreference.AllowDeletePermanent;
                    this.tlbbtnFwd.Visible = userPreference.AllowForward;
                    break;
            }
            // Upper-cased before assignment, so the stored format must match the combo's item
            // values in upper case to be selected.
            ddlOutputFile.SelectedValue = userPreference.PrintSaveFormat.ToUpper();

            if (userPreference.AllowViewMsgHistory)
            {
                tlbbtnViewHistory.Visible = true;
            }
            else
            {
                tlbbtnViewHistory.Visible = false;
            }

            tlbBtnViewContent.Visible = userPreference.AllowOCR;
        }
        /// <summary>
        /// Only the top level of the tree comes from the message ID here; deeper levels are added
        /// on demand in tvMsgDetail_NodeExpand when a node with server-side expansion is opened.
        /// </summary>
        private void PopulateTreeview(MsgDetails msg)
        {
            IXmlRetrieval xmlRetr = ProviderBP.CreateXmlRetrieval(msg.MessageID);
            string xml = xmlRetr.GetXsactList();
            this.tvMsgDetail.LoadXmlString(xml);              
        }
        /// <summary>
        /// The panel shows only when the message has an approval request (ApprovalReqID &gt; 0) and
        /// the current user is either the message's UserID or its ApprovalByUserID. Everyone else
        /// gets the panel and its separator hidden.
        /// </summary>
        private void ToggleApprovalPanel(MsgDetails msg)
        {            
            long madeByUserID = msg.UserID;

            //if selected msg has approval request and user is requester or approver, show approval details
            if (msg.ApprovalReqID > 0 &&
                (authUser.UserID == madeByUserID || authUser.UserID == msg.ApprovalByUserID))
            {
                txtApprovalReply.Text = msg.ApprovalReply;
                txtApprovalReqDesc.Text = msg.ApprovalDesc;
                txtApprovalStatus.Text = Localize.ApprovalStatus(msg.ApprovalStatusID);
                tlbSep1.Visible = true;
                //if current user is requester, hide "Request By" label
                if (authUser.UserID != msg.ApprovalReqID 
                    && madeByUserID == authUser.UserID)
                {
                    txtApprovalReply.ReadOnly = true;
                    lblRequestBy.Visible = false;
                    txtByUser.Text = msg.ApprovalBy;
                }
                //if current user is approver, hide "Approve By" label
                else if (authUser.UserID != madeByUserID 
                    && msg.ApprovalByUserID == authUser.UserID)
                {
                    lblApproveBy.Visible = false;
                    txtApprovalReqDesc.ReadOnly = true;
                    txtByUser.Text = msg.FromUser.Trim();
                    // An approver can still edit the reply only while the status is Disapproved or
                    // PartiallyApproved; for every other status the reply box becomes read-only.
                    if (msg.ApprovalStatusID != (int)ApprovalStatus.Disapproved &&
                        msg.ApprovalStatusID != (int)ApprovalStatus.PartiallyApproved)
                    {
                        txtApprovalReply.ReadOnly = true;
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
        /// Each button in the toolbar's "View" group is wired to update panelContent through AJAX,
        /// with alp shown as the loading panel, instead of causing a full page postback.
        /// </summary>
        private void AddAjax()
        {
            foreach (RadToolBarButton rtbb in this.tlbActions.GetGroupButtons("View"))
            {
                this.AjaxManager.AjaxSettings.AddAjaxSetting(rtbb, this.panelContent, this.alp);
            }
        }
        #endregion


        #region Trackings
        /// <summary>
        /// The tracking control runs in edit mode when the message type is 1 or at least one
        /// tracking record exists. For example, msgType 0 with trackCount "3" gives Edit and
        /// hfEditTrack "1", while msgType 0 with "0" gives Add and "0". In edit mode SearchID is
        /// set to the message, so the control loads the existing records.
        /// </summary>
        private void CreateTrackings()
        {
            this.trackings.TrackingType = 2;
            if (this.ViewState["trackCount"] != null)
            {
                // The count is stored as a string, both on the first load and by the AJAX handler,
                // and is converted back here.
                _trackRecCount = Convert.ToInt32(this.ViewState["trackCount"]);
            }

            if (this.ViewState["msgType"] != null)
            {
                _msgType = Convert.ToInt32(this.ViewState["msgType"]);
            }
            
            if (_msgType == 1 || _trackRecCount > 0)
            {
                this.trackings.SearchID = _msgID;
                this.hfEditTrack.Value = "1";               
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
                this.hfEditTrack.Value = "0";
            }            
            this.trackings.UserID = authUser.UserID;
            this.trackings.CreateTracking(true);        
        }
        #endregion
        
        #region Telerik Events
        /// <summary>
        /// A client call with an argument such as "Tracking4" stores "4" as the new track count and
        /// rebuilds the tracking control, which switches the button between Add and Edit. The text
        /// after the prefix must be a whole number, because CreateTrackings converts it.
        /// </summary>
        protected void AjaxManager_OnAjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            string argType = e.Argument.Trim();
            
            #region Tracking
            if (argType.StartsWith("Tracking", StringComparison.InvariantCultureIgnoreCase))
            {
                this.ViewState["trackCount"] = argType.Substring("Tracking".Length).Trim();
                this.CreateTrackings();
                // Clears the control's "lbl" label, when the control has one, after the rebuild.
                if (this.trackings.FindControl("lbl") != null)
                {
                    Label lbl = this.trackings.FindControl("lbl") as Label;
                    lbl.Text = string.Empty;
                }
            }
            #endregion                        
        }
        /// <summary>
        /// Chooses the frame content for the clicked node. The image viewer is used unless the
        /// checked View button is the object-detail action or the node's category is "2"; in that
        /// case the detail button is checked instead.
        /// </summary>
        protected void tvMsgDetail_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            RadToolBarButton rbGroup = tlbActions.GetCheckedGroupButton("View");
            int action = Convert.ToInt32(rbGroup.Value.Trim());
            bool supportViewImage = true;
            if (action == (int)MsgActions.ViewObjDetail ||
                e.Node.Category.Equals("2"))
            {
                supportViewImage = false;
                tlbbtnViewDetail.Checked = true;
            }

            // Nodes created by NodeExpand from the notify list carry a Status attribute, which
            // replaces the status text when present.
            if (!string.IsNullOrEmpty(e.Node.Attributes["Status"]))
            {
                txtStatus.Text = e.Node.Attributes["Status"].ToString();
            }
            int nodeCatetgory = 1;
            int.TryParse(e.Node.Category.Trim(), out nodeCatetgory);
            
            if (supportViewImage)
            {
                // The image viewer id depends on the node type. A Message node gives _msgID with
                // isXsact=false, a Recipient node gives its own value, and any other node gives
                // its parent's value; the last two pass isXsact=true.
                pnViews.ContentUrl = string.Format("../user/messages/uImageViewer.aspx?id={0}&isXsact={1}",
                    nodeCatetgory == (int)MsgTreeNodeTypes.Message ? _msgID :
                    (nodeCatetgory == (int)MsgTreeNodeTypes.Recipient ? Convert.ToInt64(e.Node.Value.Trim()) : Convert.ToInt64(e.Node.ParentNode.Value.Trim())), nodeCatetgory == (int)MsgTreeNodeTypes.Message ? false : true);
                tlbbtnViewImage.Checked = true;
            }
            else
            {
                bool isNotify = false;
                if (!string.IsNullOrEmpty(e.Node.Attributes["IsNotify"]))
                {
                    isNotify = Convert.ToBoolean(e.Node.Attributes["IsNotify"].Trim());
                }
                // For Recipient or Dispatcher nodes that are not notifications, addr comes from
                // "info"; for other non-message nodes it comes from "AddrType". Message nodes
                // always send "0".
                pnViews.ContentUrl = string.Format("../user/messages/uMessageDetail.aspx?type={0}&id={1}&addr={2}&isNotify={3}", 
                    nodeCatetgory, e.Node.Value.Trim(), nodeCatetgory == (int)MsgTreeNodeTypes.Message ? "0" : (((nodeCatetgory == (int)MsgTreeNodeTypes.Recipient || nodeCatetgory == (int)MsgTreeNodeTypes.Dispatcher) && !isNotify) ? e.Node.Attributes["info"].Trim() : e.Node.Attributes["AddrType"].Trim()), isNotify);
            }
        }
        /// <summary>
        /// Loads the children of an expanded node, using the node's value as the ID passed to
        /// CreateXmlRetrieval. Categories "1" and "5" get the transmission list, and category "4"
        /// gets the notification list. Other categories add nothing.
        /// </summary>
        protected void tvMsgDetail_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            IXmlRetrieval xmlRetr = ProviderBP.CreateXmlRetrieval(Convert.ToInt64(e.Node.Value));
            if (e.Node.Category.Equals("1") ||
                e.Node.Category.Equals("5"))
            {
                List<TvNode> xmitList = xmlRetr.GetXmitList();               
                
                for (int i = 0; i < xmitList.Count; i++)
                {
                    RadTreeNode child = new RadTreeNode();
                    child.Text = xmitList[i].Name;
                    child.ToolTip = child.Text;
                    child.Value = xmitList[i].Value.ToString();
                    child.Category = xmitList[i].Category.ToString();
                    if (xmitList[i].Attributes["Info"] != null)
                    {
                        child.Attributes["Info"] = xmitList[i].Attributes["Info"].ToString();
                    }

                    if (xmitList[i].Attributes["CssClass"] != null)
                    {
                        child.CssClass = xmitList[i].Attributes["CssClass"].ToString();
                    }
                    if (xmitList[i].Attributes["Seq"] != null)
                    {
                        child.Attributes["Seq"] = xmitList[i].Attributes["Seq"].ToString();
                    }
                    // Any ExpandMode attribute, whatever its value, makes the child expand through
                    // a server callback, so opening it calls this handler again for the next
                    // level.
                    if (xmitList[i].Attributes["ExpandMode"] != null)
                    {
                        child.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                    }
                    e.Node.Nodes.Add(child);
                }
            }
            else if (e.Node.Category.Equals("4"))
            {
                List<TvNode> notifyList = xmlRetr.GetNotifyList();
                for (int i = 0; i < notifyList.Count; i++)
                {
                    RadTreeNode child = new RadTreeNode();
                    child.Value = notifyList[i].Value.ToString();
                    child.Text = notifyList[i].Name.ToString();
                    child.Category = notifyList[i].Category.ToString();
                    if (notifyList[i].Attributes["CssClass"] != null)
                    {
                        child.CssClass = notifyList[i].Attributes["CssClass"].ToString();
                    }
                    if (notifyList[i].Attributes["ExpandMode"] != null)
                    {
                        child.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                    }
                    // These attributes are read later by NodeClick, by the toolbar view buttons
                    // and by the notification retry action. Each notify entry must carry all four,
                    // because they are read without null checks.
                    child.Attributes["AddrType"] = notifyList[i].Attributes["AddrType"].ToString();
                    child.Attributes["DisplayAddr"] = notifyList[i].Attributes["DisplayAddr"].ToString();
                    child.Attributes["Status"] = notifyList[i].Attributes["Status"].ToString();
                    child.Attributes["IsNotify"] = notifyList[i].Attributes["IsNotify"].ToString();
                    e.Node.Nodes.Add(child);
                }
            }
        }
        /// <summary>
        /// Buttons in the "view" group (matched case-insensitively) only change the frame URL for
        /// the selected tree node. All other buttons are converted to an action code and sent to
        /// PerformMsgAction or ReplyApproval.
        /// </summary>
        protected void tlbActions_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            RadToolBarButton rtb = e.Item as RadToolBarButton;
            if (rtb.Group.Equals("view", StringComparison.InvariantCultureIgnoreCase))
            {
                bool isNotify = false;
                bool isMsg = false;
                txtStatus.Text = "Detail";
                string category = this.tvMsgDetail.SelectedNode.Category;
                string addrType = string.Empty;
                string value = this.tvMsgDetail.SelectedNode.Value;
                if (!string.IsNullOrEmpty(this.tvMsgDetail.SelectedNode.Attributes["IsNotify"]))
                {
                    isNotify = Convert.ToBoolean(this.tvMsgDetail.SelectedNode.Attributes["IsNotify"].Trim());
                }
                // AddrType takes precedence; the "info" attribute is used only when AddrType is
                // missing or empty.
                if (!string.IsNullOrEmpty(this.tvMsgDetail.SelectedNode.Attributes["AddrType"]))
                {
                    addrType = this.tvMsgDetail.SelectedNode.Attributes["AddrType"].ToString();
                }
                else if (!string.IsNullOrWhiteSpace(this.tvMsgDetail.SelectedNode.Attributes["info"].Trim()))
                {
                    addrType = this.tvMsgDetail.SelectedNode.Attributes["info"].Trim();
                }
                if (category == "1")
                {
                    isMsg = true;
                }

                if (GetLocalResourceObject("Detail") != null)
                {
                    string src = string.Empty;
                    txtStatus.Text = GetLocalResourceObject("Detail").ToString().Trim();
                    // Value "1" opens the image viewer, "2" the detail page, "3" the history of
                    // the whole message and "4" the content page. For "1", a category-0 or
                    // category-1 node passes its own value and anything deeper passes its
                    // parent's; only category 0 sends isXsact=false. For example, category "3"
                    // with parent value 88 gives id=88&isXsact=True.
                    switch (rtb.Value.ToLower())
                    {
                        case "1":
                            src = string.Format("../user/messages/uImageViewer.aspx?id={0}&isXsact={1}",
                            int.Parse(category) <= 1 ? value : this.tvMsgDetail.SelectedNode.ParentNode.Value.Trim(),
                            int.Parse(category) == 0 ? false : true);
                            break;
                        case "2":
                            src = string.Format("../user/messages/uMessageDetail.aspx?id={0}&type={1}&addr={2}&isNotify={3}", value, category, addrType, isNotify);
                            break;
                        case "3":
                            src = string.Format("../user/messages/uMessageHistory.aspx?id={0}", this._msgID);
                            break;
                        case "4":
                            // For the content page, a category-1 node uses its own value, a
                            // category-0 node uses its first child's value, and any other node
                            // uses its parent's value.
                            string xsactId = isMsg ? value : (category == "0" ? this.tvMsgDetail.SelectedNode.Nodes[0].Value.Trim() : this.tvMsgDetail.SelectedNode.ParentNode.Value.Trim());
                            src = string.Format("../user/messages/uMessageContent.aspx?id={0}", xsactId);
                            break;
                    }
                    pnViews.ContentUrl = src;
                }
            }
            else
            {
                // Values "114", "109" and "110" return here without any server-side action.
                if (rtb.Value.Equals("114", StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
                else if (rtb.Value.Equals("109") ||
                    rtb.Value.Equals("110"))
                {
                    return;
                }
                else
                {
                    // Non-view values must be numeric, or the conversion throws. Codes that match
                    // none of the cases below do nothing.
                    int opType = Convert.ToInt32(rtb.Value.Trim());
                    switch (opType)
                    {
                        case (int)MsgActions.MoveMsgToTrash:
                        case (int)MsgActions.DeleteMsgFrmTrash:
                        case (int)MsgActions.DeleteMsgPermanently:
                        case (int)MsgActions.RetryFailedXsact:
                        case (int)MsgActions.CancelXsact:
                        case (int)MsgActions.PauseXsact:
                        case (int)MsgActions.ResumeXsact:
                        case (int)MsgActions.NotSpam:
                            PerformMsgAction(opType);
                            break;
                        case (int)MsgActions.ReplyApproved:
                        case (int)MsgActions.ReplyDisapproved:
                            ReplyApproval(opType == (int)MsgActions.ReplyApproved);
                            break;
                        case (int)MsgActions.MarkMsgAsReaded:
                        case (int)MsgActions.MarkMsgAsUnreaded:
                        case (int)MsgActions.RetryFailedNotification:
                            PerformMsgAction(opType);
                            break;
                    }
                }
            }
        }
       #endregion

        /// <summary>
        /// Sends the approver's reply, taken from the reply box, for the approval request given by
        /// the "arid" parameter; that parameter is re-read on each postback. When the page is
        /// opened for a delegator, the manager is switched to that delegator and profile first.
        /// Errors end up in the labeling control: FXCException goes through HandleException, and
        /// any other exception shows its message.
        /// </summary>
        private void ReplyApproval(bool approved)
        {
            try
            {
                string js = string.Empty;
                _userMgr = ProviderBP.CreateUserManager(this.authUser.UserID, this.authUser.IpAddress);
                if (_delgID > 0)
                {
                    _userMgr.DelegatorID = _delgID;
                    _userMgr.DelgProfileID = _delgPro;
                }
                if (approved)
                {
                    _userMgr.ApproveMsg(_appReqID, txtApprovalReply.Text.Trim());
                    js = GetLocalResourceObject("MsgApproved") == null ?
                        "Message is approved." : GetLocalResourceObject("MsgApproved").ToString().Trim();
                }
                else
                {
                    _userMgr.DisapproveMsg(_appReqID, txtApprovalReply.Text.Trim());
                    js = GetLocalResourceObject("MsgDisapproved") == null ?
                        "Message is disapproved." : GetLocalResourceObject("MsgDisapproved").ToString().Trim();
                }
                string funcStr = string.Format("rebindGrd('{0}')", js);
                this.AjaxManager.ResponseScripts.Add(funcStr);
            }
            catch (FXCException ex)
            {
                HandleException(ex, this.labeling);
            }
            catch (Exception ex)
            {
                this.labeling.SetLabel(ex.Message, true);
            }
        }
        /// <summary>
        /// Runs one message action as the current user, or as the delegator when a delegation ID is
        /// present. Actions that can target one delivery act on the whole message when
        /// GetSelectedXsactID returns 0, and on that delivery otherwise. The localized or default
        /// result text is then passed to a client script. Exceptions are caught and shown the same
        /// way as in ReplyApproval.
        /// </summary>
        private void PerformMsgAction(int action)
        {
            try
            {
                string js = string.Empty;
                _userMgr = ProviderBP.CreateUserManager(this.authUser.UserID, this.authUser.IpAddress);
                if (_delgID > 0)
                {
                    _userMgr.DelegatorID = _delgID;
                    _userMgr.DelgProfileID = _delgPro;
                }
                long selectedXsactID = GetSelectedXsactID();
                switch (action)
                {
                    case (int)MsgActions.RetryFailedXsact:
                        if (selectedXsactID == 0)
                        {
                            _userMgr.RetryFailedMsg(GetOwner());
                            js = GetLocalResourceObject("MsgRetried") == null ?
                                "Message is retried." : GetLocalResourceObject("MsgRetried").ToString().Trim();
                        }
                        else
                        {
                            _userMgr.RetryFailedXsact(selectedXsactID);
                            js = GetLocalResourceObject("MsgSelectedRetried") == null ?
                                "Selected delivery is retried." : GetLocalResourceObject("MsgSelectedRetried").ToString().Trim();
                        }
                        break;
                    case (int)MsgActions.PauseXsact:
                        if (selectedXsactID == 0)
                        {
                            _userMgr.PauseMsg(GetOwner());
                            js = GetLocalResourceObject("MsgPaused") == null ?
                                "Message is paused." : GetLocalResourceObject("MsgPaused").ToString().Trim();
                        }
                        else
                        {
                            _userMgr.PauseXsact(selectedXsactID);
                            js = GetLocalResourceObject("MsgSelectedPaused") == null ?
                                "Selected delivery is paused." : GetLocalResourceObject("MsgSelectedPaused").ToString().Trim();
                        }
                        break;
                    case (int)MsgActions.ResumeXsact:
                        if (selectedXsactID == 0)
                        {
                            _userMgr.ResumeMsg(GetOwner());
                            js = GetLocalResourceObject("MsgResumed") == null ?
                                "Message is resumed." : GetLocalResourceObject("MsgResumed").ToString().Trim();
                        }
                        else
                        {
                            _userMgr.ResumeXsact(selectedXsactID);
                            js = GetLocalResourceObject("MsgSelectedResumed") == null ?
                                "Selected delivery is resumed." : GetLocalResourceObject("MsgSelectedResumed").ToString().Trim();
                        }
                        break;
                    case (int)MsgActions.CancelXsact:
                        List<string> fileList = new List<string>();
                        if (selectedXsactID == 0)
                        {
                            // Cancel returns a list of file names from the user manager for either
                            // scope, and that list is passed to Msg.CancelFax after the cancel
                            // call.
                            fileList = _userMgr.CancelMsg(GetOwner());
                            js = GetLocalResourceObject("MsgCancel") == null ?
                                "Message is cancelled." : GetLocalResourceObject("MsgCancel").ToString().Trim();
                        }
                        else
                        {
                            fileList = _userMgr.CancelXsact(selectedXsactID);
                            js = GetLocalResourceObject("MsgSelectedCancel") == null ?
                                "Selected delivery is cancelled." : GetLocalResourceObject("MsgSelectedCancel").ToString().Trim();
                        }
                        Msg.CancelFax(fileList);
                        break;
                    case (int)MsgActions.MoveMsgToTrash:
                    case (int)MsgActions.DeleteMsgFrmTrash:
                    case (int)MsgActions.NotSpam:
                    case (int)MsgActions.DeleteMsgPermanently:
                        Owner owner = GetOwner();
                        if (action == (int)MsgActions.MoveMsgToTrash)
                        {
                            _userMgr.MoveMsgToTrash(owner);
                            js = GetLocalResourceObject("MsgMovedToTrash") == null ?
                                "Message is moved to trash." : GetLocalResourceObject("MsgMovedToTrash").ToString().Trim();
                        }
                        else if (action == (int)MsgActions.DeleteMsgFrmTrash)
                        {
                            _userMgr.DeleteMsg(owner);
                            js = GetLocalResourceObject("MsgRemovedFrmTrash") == null ?
                                "Message is removed from trash." : GetLocalResourceObject("MsgRemovedFrmTrash").ToString().Trim();
                        }
                        else if (action == (int)MsgActions.NotSpam)
                        {
                            // Not-spam moves the message into the Inbox folder through the
                            // list-based move call, wrapping the single owner in a one-item list.
                            _userMgr.MoveMsgListToFolder(new List<Owner> { owner }, (int)Enums.UserFolders.Inbox);
                            js = GetLocalResourceObject("MsgNotSpam") == null ?
                                "Message is moved to Inbox!" : GetLocalResourceObject("MsgNotSpam").ToString().Trim();
                        }
                        else
                        {
                            _userMgr.DeleteMsgPermanently(owner);
                            js = GetLocalResourceObject("MsgDeletedPerm") == null ?
                                "Message is deleted permanently." : GetLocalResourceObject("MsgDeletedPerm").ToString().Trim();
                        }
                        break;
                    case (int)MsgActions.RetryFailedNotification:
                        if (selectedXsactID == 0)
                        {
                            Owner owner1 = GetOwner();
                            _userMgr.RetryMsgFailedNotify(owner1);
                            js = GetLocalResourceObject("MsgRetriedNotify") == null ?
                                "Message's notification is retried." : GetLocalResourceObject("MsgRetriedNotify").ToString().Trim();
                        }
                        else
                        {
                            // A selected node without an IsNotify attribute retries notification
                            // for its delivery. A notification node created by NodeExpand has the
                            // attribute and retries that notification, using the ID that
                            // GetSelectedXsactID derives from it.
                            if (this.tvMsgDetail.SelectedNode.Attributes["IsNotify"] == null)
                            {
                                _userMgr.RetryXsactFailedNotify(selectedXsactID);
                                js = GetLocalResourceObject("MsgSelectedRetriedNotify") == null ?
                                    "Selected delivery's notification is retried." : GetLocalResourceObject("MsgSelectedRetriedNotify").ToString().Trim();
                            }
                            else
                            {
                                _userMgr.RetryFailedNotify(selectedXsactID);
                                js = GetLocalResourceObject("MsgSelectedNotifyRetried") == null ?
                                    "Selected notification is retried." : GetLocalResourceObject("MsgSelectedNotifyRetried").ToString().Trim();
                            }
                        }
                        break;
                    case (int)MsgActions.MarkMsgAsReaded:
                        _userMgr.MarkMsgAsRead(GetOwner());
                        js = GetLocalResourceObject("MsgRead") == null ?
                                "Message is set to read." : GetLocalResourceObject("MsgRead").ToString().Trim();
                        break;
                    case (int)MsgActions.MarkMsgAsUnreaded:
                        _userMgr.MarkMsgAsUnread(GetOwner());
                        js = GetLocalResourceObject("MsgUnread") == null ?
                                "Message is set to unread." : GetLocalResourceObject("MsgUnread").ToString().Trim();
                        break;
                }
                // Actions that take the message out of the current view (trash, delete, cancel,
                // not-spam, permanent delete) answer with closeWin; all others answer with
                // rebindGrd. The text is JavaScript-encoded so that a quote, such as the
                // apostrophe in "Message's notification is retried.", cannot end the quoted script
                // argument early.
                string funcName = (action == (int)MsgActions.MoveMsgToTrash || 
                                   action == (int)MsgActions.DeleteMsgFrmTrash ||
                                   action == (int)MsgActions.CancelXsact ||
                                   action == (int)MsgActions.NotSpam||
                                   action == (int)MsgActions.DeleteMsgPermanently)
                                   ? "closeWin" : "rebindGrd";
                string funcStr = string.Format("{0}('{1}')", funcName, HttpUtility.JavaScriptStringEncode(js));
                this.AjaxManager.ResponseScripts.Add(funcStr);
            }
            catch (FXCException ex)
            {
                HandleException(ex, this.labeling);
            }
            catch (Exception ex)
            {
                this.labeling.SetLabel(ex.Message, true);
            }            
        }
        /// <summary>
        /// Identifies the message for whole-message actions. UserMsgID is 0 when the page was
        /// opened without a "umid" parameter.
        /// </summary>
        private Owner GetOwner()
        {
            Owner ow = new Owner
            {
                MessageID = this._msgID,
                UserMsgID = this._userMsgID
            };
            return ow;
        }
        /// <summary>
        /// Maps the selected tree node to a delivery ID. Category "0" gives 0, which means the
        /// whole message; "1" gives the node's own value; any other category gives its parent's
        /// value. For example, a child of a category-1 node whose value is 4521 returns 4521.
        /// </summary>
        private long GetSelectedXsactID()
        {
            long xsactID = 0;
            if (!this.tvMsgDetail.SelectedNode.Category.Equals("0"))
            {
                if (this.tvMsgDetail.SelectedNode.Category.Equals("1"))
                    xsactID = Convert.ToInt64(this.tvMsgDetail.SelectedNode.Value.Trim());
                else
                    xsactID = Convert.ToInt64(this.tvMsgDetail.SelectedNode.ParentNode.Value.Trim());
            }
            return xsactID;
        }
    }
}
