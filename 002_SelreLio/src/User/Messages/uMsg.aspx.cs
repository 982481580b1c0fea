/*
 * Shows one message folder in a paged grid with a toolbar of actions. On the first request
 * Page_Load reads the folder and optional delegation IDs from the query string, shows the actions
 * the user's preferences allow for that folder, fills the Move and refresh-interval drop-downs,
 * and builds grid columns from an XML header list. grdMsg_NeedDataSource fetches one page at a
 * time using the search text, sort and approval filter, and reports the total for custom paging.
 * Toolbar clicks, timer ticks, searches and AJAX calls act on the selected rows, save the
 * selection in ViewState through CheckGrdSelection, then rebind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;

using FXC3.Entity;
using FXC3.Entity.Uti;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using SelreLio.Common.UserControl;
using SelreLio.App_Code;
using Telerik.Web.UI;

namespace SelreLio.User.Messages
{
    /// <summary>
    /// authUser, AppCode, HandleException and grd_ItemDataBound come from the base classes. Every
    /// member here reads folderID, delegatorID and delgProID, which Page_Load sets, so Page_Load
    /// must run before any handler.
    /// </summary>
    public class umsg : SessionManagementBase
    {
        #region Page Controls
        protected HtmlForm frmUsrMsg;
        protected RadScriptBlock sb;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnFolderName;
        protected RadToolBarSplitButton tlbbtnNew;
        protected RadToolBarButton tlbbtnBC;
        protected RadToolBarButton tlbbtnNewSep;
        protected RadToolBarDropDown tlbddlAction;
        protected RadToolBarButton tlbbtnMarkRead;
        protected RadToolBarButton tlbbtnMarkUnread;
        protected RadToolBarButton tlbbtnSep0;
        protected RadToolBarButton tlbbtnMoveToTrash;
        protected RadToolBarButton tlbbtnDeleteMsg;
        protected RadToolBarButton tlbbtnDeletePermanent;
        protected RadToolBarButton tlbbtnSep1;
        protected RadToolBarButton tlbbtnFwdUsr;
        protected RadToolBarButton tlbbtnSep2;
        protected RadToolBarButton tlbbtnResendMsg;
        protected RadToolBarButton tlbbtnRetryFailDelivery;
        protected RadToolBarButton tlbbtnCancelMsg;
        protected RadToolBarButton tlbbtnPauseMsg;
        protected RadToolBarButton tlbbtnResumeMsg;
        protected RadToolBarButton tlbbtnSep3;
        protected RadToolBarButton tlbbtnPrintLocal;
        protected RadToolBarButton tlbbtnPrintNetwork;
        protected RadToolBarButton tlbbtnSep4;
        protected RadToolBarButton tlbbtnAssignMsg;
        protected RadToolBarButton tlbbtnDisapproveMsg;
        protected RadToolBarButton tlbbtnSep5;
        protected RadToolBarButton tlbbtnRetryFailedNoti;
        protected RadToolBarButton tlbbtnNotSpam;
        protected RadToolBarButton tlbbtnApproveMsg;
        /// <summary>
        /// Page_Load fills this drop-down only when SetActionDDL left it visible. Each button's
        /// Value is a target folder key and its CommandName is the Move action number.
        /// </summary>
        protected RadToolBarDropDown tlbbtnMove;
        protected RadToolBarButton tlbbtnMoveSep;
        protected RadToolBarButton tlbbtnRefresh;
        /// <summary>
        /// LoadIntervalButtons fills this. Each child button's Value is a refresh period in
        /// seconds, and 0 means no automatic refresh.
        /// </summary>
        protected RadToolBarSplitButton tlbbtnRefreshInt;
        protected RadToolBarButton tlbbtnSearch;
        protected RadToolBarButton tlbbtnFilter;
        protected RadToolBarSplitButton tlbddlFilter;
        protected RadToolBarButton tlbbtnAwaitApproval;
        protected RadToolBarButton tlbbtnAll;
        protected RadToolBarButton tlbbtnApproved;
        protected RadToolBarButton tlbbtnDisapproved;
        protected RadToolBarButton tlbbtnCancel;
        protected RadToolBarButton tlbbtnFilterSep;
        protected RadToolBarButton tlbbtnToMsgView;
        protected ValidationSummary vs;
        protected FXCNotification notification;
        /// <summary>
        /// Uses custom paging: grdMsg_NeedDataSource supplies one page of rows and sets the total
        /// through VirtualItemCount. SetGridColumn appends bound columns after the columns already
        /// defined.
        /// </summary>
        protected FXGrid grdMsg;
        protected Label lblNoRecords;
        protected Panel pnlTimer;
        /// <summary>
        /// Each tick posts back and rebinds the grid. LoadIntervalButtons enables and times it on
        /// the first load, and refresh buttons change it in tlbMenu_ButtonClick.
        /// </summary>
        protected Timer tmRefresh;
        protected RadWindowManager winMgr;
        protected RadWindow winAction;
        protected RadWindow winPrintNet;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;
        #endregion

        #region Private/Protected Member Variables
        //Private/Protected Member Variables
        private long delegatorID = 0;
        /// <summary>
        /// Profile ID that goes with delegatorID. It is read from the pro query value only when
        /// delg is present, and otherwise stays 0.
        /// </summary>
        private int delgProID = 0;
        /// <summary>
        /// Folder being shown, parsed from the id query value on every request. It is compared with
        /// SystemFolder members to choose toolbar buttons, grid headers, and the key that
        /// identifies each row.
        /// </summary>
        private int folderID = 0;

        /// <summary>
        /// Approval filter for the Approval folder. The field resets on each request, so Page_Load
        /// restores it from ViewState["appFilter"], which tlbMenu_ButtonClick writes after every
        /// click.
        /// </summary>
        private ApprovalFilter appFilter = ApprovalFilter.PendingApproval;
        #endregion

        #region Page Ready and Display Methods
        //Page Level Events
        private string OrderByField
        {
            get
            {
                // Sort field kept in ViewState across postbacks. The default, an empty string, is
                // passed to the retrieval calls as it is; grdMsg_SortCommand sets the field.
                object orderByFlieldViewState = ViewState["orderByField"];
                if (orderByFlieldViewState == null) return string.Empty;
                return (string)orderByFlieldViewState;
            }

            set
            {
                ViewState["orderByField"] = value;
            }
        }

        private OrderBy OrderBySort
        {
            get
            {
                // Sort direction paired with OrderByField; it stays NONE until the user sorts a
                // column.
                object orderBySortViewState = ViewState["OrderBySort"];
                if (orderBySortViewState == null) return OrderBy.NONE;
                return (OrderBy)orderBySortViewState;
            }

            set
            {
                ViewState["OrderBySort"] = value;
            }
        }

        private bool IsNotifyRebind
        {
            get
            {
                // True only in the request where a notification AJAX call set it, because
                // Page_Load resets it to false first. While it is true, grdMsg_ItemDataBound skips
                // restoring the saved row selection.
                object obj = ViewState["IsNotifyRebind"];
                if (obj == null)
                    return false;
                else
                    return (bool)(obj);
            }

            set
            {
                ViewState["IsNotifyRebind"] = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The id query value is required. A missing value makes Trim throw and non-numeric
                // text makes Convert throw, and the generic catch below rethrows both out of the
                // page.
                folderID = Convert.ToInt32(Request.QueryString["id"].Trim());
                
                // Cleared on every request so that a notification rebind from an earlier postback
                // does not keep suppressing the selection restore.
                IsNotifyRebind = false;

                // When delg is present, the page acts on the delegator's messages and the pro
                // value must also be present. Without delg, both IDs stay 0 and the signed-in
                // user's own data is used.
                if (Request.QueryString["delg"] != null)
                {
                    delegatorID = Convert.ToInt64(Request.QueryString["delg"].Trim());
                    delgProID = Convert.ToInt32(Request.QueryString["pro"].Trim());
                }
                // Restores the filter that tlbMenu_ButtonClick saved as an int. On the first
                // request nothing is stored, so the PendingApproval default holds.
                if (ViewState["appFilter"] != null)
                    appFilter = (ApprovalFilter)(int)ViewState["appFilter"];

                // The setup below runs only on the first request, not on postbacks.
                if (!Page.IsPostBack)
                {
                    // Page size comes from the user's default setting.
                    grdMsg.PageSize = authUser.DefaultPageSize;
                    LoadIntervalButtons();

                    // For Approval and Unrouted, the msgView toolbar item is hidden and its link
                    // points to the folder's own page, with the delegation IDs added when present.
                    // For example, delegator 42 with profile 7 in Approval gives
                    // uApproval.aspx?delg=42&pro=7.
                    if (folderID == (int)SystemFolder.Approval ||
                        folderID == (int)SystemFolder.Unrouted)
                    {
                        RadToolBarItem msgItem = tlbMenu.FindItemByValue("msgView", true);
                        // The as cast gives null unless the msgView item is a RadToolBarButton.
                        RadToolBarButton msgBtn = msgItem as RadToolBarButton;

                        string url = "";
                        switch (folderID)
                        {
                            case ((int)SystemFolder.Approval):
                                msgItem.Visible = false;
                                url = "uApproval.aspx";
                                break;
                            case ((int)SystemFolder.Unrouted):
                                msgItem.Visible = false;
                                url = "uUnrouted.aspx";
                                break;
                        }

                        if (delegatorID > 0)
                        {
                            url = string.Format("{0}?delg={1}&pro={2}", url, delegatorID, delgProID);
                        }
                        msgBtn.NavigateUrl = url;
                    }

                    // Must run before the Move block below, because it decides whether tlbbtnMove
                    // is visible.
                    SetActionDDL();

                    if (tlbbtnMove.Visible)
                    {
                        // The first Move entry targets folder value 0. Its label comes from the
                        // local resource, or the English text if the resource is missing.
                        string sysAssignText = (GetLocalResourceObject("strSysAssign") == null) ? "-System Assigned-" : GetLocalResourceObject("strSysAssign").ToString();
                        tlbbtnMove.Buttons.Add(new RadToolBarButton()
                        {
                            Text = sysAssignText,
                            ToolTip = sysAssignText,
                            Value = "0",
                            CommandName = ((int)Action.Move).ToString()
                        });
                        // Personal folders come from the delegator when delegating, otherwise from
                        // the user. Each key becomes a button Value and each value becomes its
                        // text, and a click passes the key to PerformMsgAction as a folder ID.
                        IDictionary storageDs = DataRetrieval.GetUserDataSources(delegatorID > 0 ? delegatorID : authUser.UserID, RetrieveTypes.PersonalFolder);
                        foreach (DictionaryEntry pair in storageDs)
                        {
                            tlbbtnMove.Buttons.Add(new RadToolBarButton()
                            {
                                Text = pair.Value.ToString(),
                                ToolTip = pair.Value.ToString(),
                                Value = pair.Key.ToString(),
                                CommandName = ((int)Action.Move).ToString()
                            });
                        }

                        // Below 10 entries, the height is 23 pixels per entry, counting the system
                        // entry. For example, 3 folders give 4 entries and 92 pixels, while 9 or
                        // more folders keep the default height.
                        if (storageDs.Count + 1 < 10)
                        {
                            tlbbtnMove.DropDownHeight = Unit.Pixel((storageDs.Count + 1) * 23);
                        }


                    }
                    // Columns are built last, once folderID is known, because GetHeaders picks the
                    // header list by folder.
                    SetGridColumn();
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Application exceptions are shown through the notification control. Any other
                // exception propagates out of the page.
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Turns the folder's header list into bound columns. Each comma-separated entry is a name
        /// with an optional width after a pipe, such as "Date|20". GetDataField packs the data
        /// field, default width, label and tooltip for that name into one comma string. DataField,
        /// SortExpression and UniqueName all use the data field, so sorting sends that field name
        /// to the retrieval calls.
        /// </summary>
        private void SetGridColumn()
        {
            string headers = GetHeaders();
            // An empty header string still yields one entry. GetDataField then returns empty
            // parts, and a column with an empty data field is added.
            string[] headerTexts = headers.Split(new char[] { ',' });
            for (int i = 0; i < headerTexts.Length; i++)
            {
                var column = new GridBoundColumn();
                string[] headerTextW = headerTexts[i].Split(new char[] { '|' });
                string headerText = headerTextW[0].Trim();

                // Labels and tooltips must contain no commas, because this packed value is split
                // on commas below and an extra one shifts the parts.
                string dataStr = GetDataField(headerText);

                string[] rowStr = dataStr.Split(new char[] { ',' });
                string dataMember = rowStr[0];
                // A programmatic Telerik grid column is expected to join the Columns collection
                // before its properties are set, so keep this order.
                grdMsg.Columns.Add(column);
                column.DataField = dataMember;
                column.SortExpression = dataMember;
                column.UniqueName = dataMember;

                // From and Subject never get a fixed width. Neither does any name whose default
                // width is empty, which covers Routing Info and unknown names, so these columns
                // share the remaining space.
                if (!headerText.Trim().ToUpperInvariant().Equals("FROM") &&
                    !headerText.Trim().ToUpperInvariant().Equals("SUBJECT") &&
                    !string.IsNullOrWhiteSpace(rowStr[1]))
                {
                    // A width after the pipe overrides the default unless it is blank. "Date|20"
                    // gives 20 percent, while "Date" or "Date|" gives the default 14. A
                    // non-numeric width makes double.Parse throw.
                    double headerPer = (headerTextW.Length > 1) ?
                        (string.IsNullOrWhiteSpace(headerTextW[1].Trim())) ? double.Parse(rowStr[1].Trim()) : double.Parse(headerTextW[1].Trim())
                        : double.Parse(rowStr[1].Trim());

                    column.HeaderStyle.Width = Unit.Percentage(headerPer);
                    column.ItemStyle.Width = Unit.Percentage(headerPer);
                }

                // Assumes the grid already holds 14 columns before those added here, so the i-th
                // added column is at index i + 14. Header text and tooltip come from the third and
                // fourth packed parts.
                grdMsg.Columns[i + 14].HeaderText = rowStr[2];
                grdMsg.Columns[i + 14].HeaderTooltip = rowStr[3];
            }
        }

        /// <summary>
        /// Shows toolbar actions based on the preference of the user, or of the delegated profile,
        /// and on the current folder. Buttons not touched here keep their earlier visibility.
        /// Separator flags are gathered along the way and applied together after the switch, so
        /// each separator follows the buttons chosen for its group.
        /// </summary>
        private void SetActionDDL()
        {
            IObjRetrieval r = ProviderBP.CreateObjRetrieval(authUser.UserID);
            // Both delegation IDs are 0 when the user is not delegating.
            UserPreference up = r.GetUserPreference(delegatorID, delgProID);

            if (up.AllowSend)
            {
                tlbbtnNew.Visible = true;
                tlbbtnNewSep.Visible = true;

                // Broadcast needs both the send right and the broadcast right.
                if (up.AllowBroadcast) tlbbtnBC.Visible = true;
            }

            // sep0 follows the mark read/unread buttons and is turned off where they are hidden.
            // sep4 follows the print buttons.
            bool sep0 = true;
            bool sep1 = false;
            bool sep2 = false;
            bool sep3 = false;
            bool sep4 = up.AllowPrint;
            bool sep5 = false;


            if (up.AllowForwardToUser)
            {
                tlbbtnFwdUsr.Visible = true;
                sep2 = true;
            }

            if (!up.AllowPrint)
            {
                tlbbtnPrintLocal.Visible = false;
                tlbbtnPrintNetwork.Visible = false;
            }


            // Trash offers Delete instead of Move to Trash. Outbox and Hold drop the Move
            // drop-down. Approval replaces the read marks and Move with the approval filter and
            // the approve/disapprove buttons.
            switch (folderID)
            {
                case ((int)SystemFolder.Inbox):
                case ((int)SystemFolder.Cancelled):
                    if (up.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (up.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }
                    if (up.AllowMoveToTrash || up.AllowDeletePermanent) sep1 = true;

                    break;
                case ((int)SystemFolder.Outbox):
                    // Outbox messages get cancel, pause and resume regardless of preferences, and
                    // cannot be moved.
                    tlbbtnMove.Visible = false;
                    tlbbtnMoveSep.Visible = false;
                    tlbbtnCancelMsg.Visible = true;
                    tlbbtnPauseMsg.Visible = true;
                    tlbbtnResumeMsg.Visible = true;

                    sep3 = true;

                    break;
                case ((int)SystemFolder.Sent):
                    if (up.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (up.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }
                    if (up.AllowResend)
                    {
                        tlbbtnResendMsg.Visible = true;
                    }
                    if (up.AllowRetry)
                    {
                        tlbbtnRetryFailDelivery.Visible = true;
                    }

                    if (up.AllowMoveToTrash || up.AllowDeletePermanent) sep1 = true;
                    if (up.AllowResend || up.AllowRetry) sep3 = true;


                    break;
                case ((int)SystemFolder.Failed):
                    if (up.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (up.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }
                    if (up.AllowRetry)
                    {
                        sep3 = true;
                        tlbbtnRetryFailDelivery.Visible = true;
                    }
                    if (up.AllowMoveToTrash || up.AllowDeletePermanent) sep1 = true;
                    break;
                case ((int)SystemFolder.Hold):
                    if (up.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (up.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }

                    // Held messages can always be resumed but cannot be moved.
                    tlbbtnResumeMsg.Visible = true;
                    sep3 = true;
                    tlbbtnMove.Visible = false;
                    tlbbtnMoveSep.Visible = false;

                    if (up.AllowMoveToTrash || up.AllowDeletePermanent) sep1 = true;

                    break;
                case ((int)SystemFolder.Trash):
                    if (up.AllowDelete)
                    {
                        tlbbtnDeleteMsg.Visible = true;
                    }
                    if (up.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }

                    tlbbtnMarkRead.Visible = false;
                    tlbbtnMarkUnread.Visible = false;
                    sep0 = false;

                    if (up.AllowDelete || up.AllowDeletePermanent) sep1 = true;
                    break;
                case ((int)SystemFolder.Unrouted):
                    if (up.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (up.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }
                    if (up.AllowAssign)
                    {
                        tlbbtnAssignMsg.Visible = true;
                        sep5 = true;
                    }

                    if (up.AllowMoveToTrash || up.AllowDeletePermanent) sep1 = true;
                    break;
                case ((int)SystemFolder.Approval):
                    tlbbtnMove.Visible = false;
                    tlbbtnMoveSep.Visible = false;
                    tlbbtnMarkUnread.Visible = false;
                    tlbbtnMarkRead.Visible = false;
                    tlbddlFilter.Visible = true;
                    tlbbtnFilter.Visible = true;
                    tlbbtnFilterSep.Visible = true;
                    if (up.AllowApproval)
                    {
                        tlbbtnApproveMsg.Visible = true;
                        tlbbtnDisapproveMsg.Visible = true;
                        sep5 = true;
                    }
                    sep0 = false;
                    break;
                case ((int)SystemFolder.Spam):
                    // Spam hides the notification retry button and the print separator, and always
                    // offers Not Spam.
                    tlbbtnRetryFailedNoti.Visible = false;
                    if (up.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (up.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                        sep1 = true;
                    }
                    if (up.AllowMoveToTrash || up.AllowDeletePermanent) sep1 = true;
                    sep5 = true;
                    tlbbtnNotSpam.Visible = true;
                    sep4 = false;
                    break;
                // Any folder ID not matched above gets only Move to Trash and permanent delete,
                // each by preference.
                default:
                    if (up.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (up.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                        sep1 = true;
                    }

                    if (up.AllowMoveToTrash || up.AllowDeletePermanent) sep1 = true;
                    break;
            }

            tlbbtnSep0.Visible = sep0;
            tlbbtnSep1.Visible = sep1;
            tlbbtnSep2.Visible = sep2;
            tlbbtnSep3.Visible = sep3;
            tlbbtnSep4.Visible = sep4;
            tlbbtnSep5.Visible = sep5;

            // When delegating with AllowPersonalFolder below 2, moving is removed whatever the
            // folder allowed.
            if (up.AllowPersonalFolder < 2 &&
                delegatorID > 0
                )
            {
                tlbbtnMove.Visible = false;
                tlbbtnMoveSep.Visible = false;
            }
        }

        /// <summary>
        /// Maps a header name, ignoring case, to "dataField,width,label,tooltip". With no
        /// resources, "msgno" gives "xMsgNo,10,Message No,Message Number". Labels and tooltips come
        /// from the page's local resources, with English fallbacks. An unknown name gives ",,," so
        /// every part is empty.
        /// </summary>
        private string GetDataField(string headerText)
        {
            string col = "";
            string width = "";
            string headerLblText = "";
            string headerToolTip = "";
            switch (headerText.ToUpperInvariant())
            {
                case "DATE":
                    col = "xCrDate";
                    headerLblText = (GetLocalResourceObject("colDate.HeaderText") == null) ? "Date" : GetLocalResourceObject("colDate.HeaderText").ToString();
                    headerToolTip = (GetLocalResourceObject("colDate.HeaderToolTip") == null) ? "Date" : GetLocalResourceObject("colDate.HeaderToolTip").ToString();
                    width = "14";
                    break;
                case "MSGNO":
                    col = "xMsgNo";
                    headerLblText = (GetLocalResourceObject("colMsgNo.HeaderText") == null) ? "Message No" : GetLocalResourceObject("colMsgNo.HeaderText").ToString();
                    headerToolTip = (GetLocalResourceObject("colMsgNo.HeaderToolTip") == null) ? "Message Number" : GetLocalResourceObject("colMsgNo.HeaderToolTip").ToString();
                    width = "10";
                    break;
                case "FROM":
                    col = "xSenderName";
                    headerLblText = (GetLocalResourceObject("colSenderName.HeaderText") == null) ? "From" : GetLocalResourceObject("colSenderName.HeaderText").ToString();
                    headerToolTip = (GetLocalResourceObject("colSenderName.HeaderToolTip") == null) ? "From" : GetLocalResourceObject("colSenderName.HeaderToolTip").ToString();
                    width = "";
                    break;
                case "PAGES":
                    col = "xPageCount";
                    headerLblText = (GetLocalResourceObject("colPageCount.HeaderText") == null) ? "Pages" : GetLocalResourceObject("colPageCount.HeaderText").ToString();
                    headerToolTip = (GetLocalResourceObject("colPageCount.HeaderToolTip") == null) ? "Pages" : GetLocalResourceObject("colPageCount.HeaderToolTip").ToString();
                    width = "7";
                    break;
                case "TRACKING":
                    col = "xTrackValue";
                    headerLblText = (GetLocalResourceObject("colTrackValue.HeaderText") == null) ? "Tracking" : GetLocalResourceObject("colTrackValue.HeaderText").ToString();
                    headerToolTip = (GetLocalResourceObject("colTrackValue.HeaderToolTip") == null) ? "Tracking" : GetLocalResourceObject("colTrackValue.HeaderToolTip").ToString();
                    width = "7";
                    break;
                case "STATUS":
                    col = "xMsgStatus";
                    headerLblText = (GetLocalResourceObject("colMsgStatus.HeaderText") == null) ? "Status" : GetLocalResourceObject("colMsgStatus.HeaderText").ToString();
                    headerToolTip = (GetLocalResourceObject("colMsgStatus.HeaderToolTip") == null) ? "Status" : GetLocalResourceObject("colMsgStatus.HeaderToolTip").ToString();
                    width = "10";
                    break;
                case "CALLERID":
                    col = "xCallerID";
                    headerLblText = (GetLocalResourceObject("colCallerID.HeaderText") == null) ? "Caller ID" : GetLocalResourceObject("colCallerID.HeaderText").ToString();
                    headerToolTip = (GetLocalResourceObject("colCallerID.HeaderToolTip") == null) ? "Caller ID" : GetLocalResourceObject("colCallerID.HeaderToolTip").ToString();
                    width = "10";
                    break;
                case "RECIPIENT":
                    col = "xRecpList";
                    headerLblText = (GetLocalResourceObject("colRecpList.HeaderText") == null) ? "Recipient" : GetLocalResourceObject("colRecpList.HeaderText").ToString();
                    headerToolTip = (GetLocalResourceObject("colRecpList.HeaderToolTip") == null) ? "Recipient" : GetLocalResourceObject("colRecpList.HeaderToolTip").ToString();
                    width = "13";
                    break;
                case "SUBJECT":
                    col = "xSubject";
                    headerLblText = (GetLocalResourceObject("colSubject.HeaderText") == null) ? "Subject" : GetLocalResourceObject("colSubject.HeaderText").ToString();
                    headerToolTip = (GetLocalResourceObject("colSubject.HeaderToolTip") == null) ? "Subject" : GetLocalResourceObject("colSubject.HeaderToolTip").ToString();
                    width = "";
                    break;
                case "ROUTINGINFO":
                    col = "xRouteInfo";
                    headerLblText = (GetLocalResourceObject("colRouteInfo.HeaderText") == null) ? "Routing Info" : GetLocalResourceObject("colRouteInfo.HeaderText").ToString();
                    headerToolTip = (GetLocalResourceObject("colRouteInfo.HeaderToolTip") == null) ? "Routing Info" : GetLocalResourceObject("colRouteInfo.HeaderToolTip").ToString();
                    // Routing Info sets no width, so its width part stays empty.
                    break;
                default:
                    break;
            }
            return String.Format("{0},{1},{2},{3}", col, width, headerLblText, headerToolTip);
        }

        /// <summary>
        /// Reads MessageGridHeader.xml in one pass and returns the headers attribute of the first
        /// Folder element whose name matches the current folder name, ignoring case. The headers of
        /// a Folder named PersonalFolder are kept as the fallback when no name matches. If neither
        /// exists, the result is an empty string.
        /// </summary>
        private string GetHeaders()
        {
            string folderHeaders = GetFolderTextHeader();
            XmlTextReader reader = new XmlTextReader(Server.MapPath("~/Common/Xml/MessageGridHeader.xml"));
            // A null resolver stops the reader from fetching external entities or DTDs referenced
            // in the file.
            reader.XmlResolver = null;

            var folderName = "0";
            var psHeaders = "";
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Trim().Equals("Folder"))
                    {
                        // Each Folder element needs a name attribute, because GetAttribute returns
                        // null when it is absent.
                        folderName = reader.GetAttribute("name");
                        if (folderHeaders.ToUpperInvariant().Equals(folderName.ToUpperInvariant()))
                        {
                            return reader.GetAttribute("headers");
                        }
                        else if ("PERSONALFOLDER".Equals(folderName.ToUpperInvariant()))
                        {
                            psHeaders = reader.GetAttribute("headers");
                        }
                    }
                }
            } //while

            return psHeaders;
        }

        /// <summary>
        /// Gives the Folder name used in MessageGridHeader.xml for the current folderID. Any ID not
        /// listed, including Spam, maps to PersonalFolder.
        /// </summary>
        private string GetFolderTextHeader()
        {
            string folderName = "";
            switch ((SystemFolder)folderID)
            {
                case SystemFolder.Inbox:
                    folderName = "inbox";
                    break;
                case SystemFolder.Outbox:
                    folderName = "outbox";
                    break;
                case SystemFolder.Sent:
                    folderName = "sent";
                    break;
                case SystemFolder.Failed:
                    folderName = "failed";
                    break;
                case SystemFolder.Cancelled:
                    folderName = "cancelled";
                    break;
                case SystemFolder.Hold:
                    folderName = "hold";
                    break;
                case SystemFolder.Trash:
                    folderName = "trash";
                    break;
                case SystemFolder.Unrouted:
                    folderName = "unrouted";
                    break;
                case SystemFolder.Approval:
                    folderName = "approval";
                    break;
                default:
                    folderName = "PersonalFolder";
                    break;
            }

            return folderName;
        }

        /// <summary>
        /// Builds one refresh button per Item element in RefreshInterval.xml, with its Value in
        /// seconds and its text localised from the global Common resources. It then selects the
        /// user's DefaultRefreshInterval as the default button and starts or stops the timer to
        /// match. Each button's CommandName is the Refresh action, so tlbMenu_ButtonClick can tell
        /// it apart from other buttons with numeric values.
        /// </summary>
        private void LoadIntervalButtons()
        {
            XmlTextReader reader = new XmlTextReader(Server.MapPath("~/Common/Xml/RefreshInterval.xml"));
            reader.XmlResolver = null;

            string setValue = "0";
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Trim().ToUpperInvariant().Equals("ITEM"))
                    {
                        if (!string.IsNullOrWhiteSpace(reader.GetAttribute("Selected")))
                        {
                            setValue = reader.GetAttribute("Value");
                        }
                        // Each Item needs Text and Value attributes, because the Trim calls throw
                        // when one is missing.
                        string text = reader.GetAttribute("Text");
                        // The checks run in this order because "minute" is inside "minutes", and
                        // testing the singular first would replace only part of the plural.
                        // Replacing lowercases the whole text, so "5 Minutes" becomes "5 "
                        // followed by the IntervalMinutes resource.
                        if (text.Trim().ToLowerInvariant().Contains("no auto"))
                        {
                            text = (GetGlobalResourceObject("Common", "IntervalNoAuto") == null) ? text : GetGlobalResourceObject("Common", "IntervalNoAuto").ToString().Trim();
                        }
                        else if (text.Trim().ToLowerInvariant().Contains("seconds"))
                        {
                            text = (GetGlobalResourceObject("Common", "IntervalSeconds") == null) ? text : text.ToLowerInvariant().Replace("seconds", GetGlobalResourceObject("Common", "IntervalSeconds").ToString().Trim());
                        }
                        else if (text.Trim().ToLowerInvariant().Contains("minutes"))
                        {
                            text = (GetGlobalResourceObject("Common", "IntervalMinutes") == null) ? text : text.ToLowerInvariant().Replace("minutes", GetGlobalResourceObject("Common", "IntervalMinutes").ToString().Trim());
                        }
                        else if (text.Trim().ToLowerInvariant().Contains("minute"))
                        {
                            text = (GetGlobalResourceObject("Common", "IntervalMinute") == null) ? text : text.ToLowerInvariant().Replace("minute", GetGlobalResourceObject("Common", "IntervalMinute").ToString().Trim());
                        }

                        var button = new RadToolBarButton()
                        {
                            Value = reader.GetAttribute("Value").Trim(),
                            ToolTip = text,
                            Text = text,
                            CommandName = ((int)Action.Refresh).ToString()
                        };

                        tlbbtnRefreshInt.Buttons.Add(button);

                        // Clicking an interval button refreshes pnlTimer through AJAX.
                        ajxManager.AjaxSettings.AddAjaxSetting(button, pnlTimer);
                    }
                }
            }

            // The user's stored interval decides the default button and the timer. It must equal
            // some button's Value for a default button to be set.
            setValue = authUser.DefaultRefreshInterval.ToString();
            int defIndex = -1;
            if (!string.IsNullOrWhiteSpace(setValue))
            {
                defIndex = tlbbtnRefreshInt.Buttons.FindButtonByValue(setValue).Index;
            }
            if (defIndex > -1)
            {
                tlbbtnRefreshInt.DefaultButtonIndex = defIndex;
                tlbbtnRefreshInt.EnableDefaultButton = true;
            }

            // Zero, the no-auto value, disables the timer.
            if (setValue.Equals("0"))
            {
                tmRefresh.Enabled = false;
            }
            else
            {
                tmRefresh.Enabled = true;
                // Converts seconds to milliseconds for the Timer, so 30 becomes 30000.
                tmRefresh.Interval = Convert.ToInt32(TimeSpan.FromSeconds(Convert.ToDouble(setValue)).TotalMilliseconds);
            }
        }
        #endregion


        #region Private Member Methods

        /// <summary>
        /// Marks one message read for the user or the delegator. ids is "messageId|userMsgId",
        /// taken from after the "1:" prefix of an AJAX argument; for example, "1:120|455" marks
        /// message 120 with user message 455.
        /// </summary>
        private void MarkMsgAsRead(string ids)
        {
            try
            {
                //DataKey      xMessageID , xUserMsgID
                string[] keyValues = ids.Split(new char[] { '|' });

                // Each action method builds a user manager for the signed-in user. When
                // delegating, it also sets the delegator and profile so the change applies to the
                // delegator's messages.
                IUserManager u = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                if (delegatorID > 0)
                {
                    u.DelegatorID = delegatorID;
                    u.DelgProfileID = delgProID;
                }

                FXC3.Entity.Msg.Owner msg = new FXC3.Entity.Msg.Owner()
                {
                    MessageID = Convert.ToInt64(keyValues[0].Trim()),
                    UserMsgID = Convert.ToInt64(keyValues[1].Trim())
                };
                u.MarkMsgAsRead(msg);
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                // Other failures show the exception message in the top-right notification instead
                // of ending the request.
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                    FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Sends the rows selected on the current page as one TIFF download named image.tif. Only
        /// message IDs go to PrintMsgListLocal, and the returned bytes are written as an attachment
        /// with their length.
        /// </summary>
        private void PrintLocal()
        {
            try
            {
                IUserManager u = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                if (delegatorID > 0)
                {
                    u.DelegatorID = delegatorID;
                    u.DelgProfileID = delgProID;
                }
                List<long> msgIDList = new List<long>();

                foreach (GridDataItem item in grdMsg.SelectedItems)
                {
                    msgIDList.Add(Convert.ToInt64(item["xMessageID"].Text.Trim()));
                }

                // TIFF output is requested, matching the content type and file name written below.
                byte[] pdfArr = u.PrintMsgListLocal(msgIDList, DownloadFileType.TIFF, false);

                HttpResponse response = System.Web.HttpContext.Current.Response;

                response.AddHeader("Content-Type", "image/tiff");
                response.AddHeader("Content-Disposition", "attachment; filename=image.tif");
                Response.AddHeader("Content-Length", pdfArr.Length.ToString());
                response.BinaryWrite(pdfArr);
                response.Flush();
                // End stops the request after the file, so no page markup is added to the download
                // and the rebind that tlbMenu_ButtonClick would do next does not run.
                response.End();
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                    FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Collects keys only from rows selected on the current grid page; IDs saved in
        /// SelectedItems from other pages are not included. Both key cells must hold numbers.
        /// </summary>
        private List<FXC3.Entity.Msg.Owner> GetSelectedOwnerMsg()
        {
            List<FXC3.Entity.Msg.Owner> msgItems = new List<FXC3.Entity.Msg.Owner>();
            foreach (GridDataItem item in grdMsg.SelectedItems)
            {
                msgItems.Add(new FXC3.Entity.Msg.Owner()
                {
                    UserMsgID = Convert.ToInt64(item["xUserMsgID"].Text.Trim()),
                    MessageID = Convert.ToInt64(item["xMessageID"].Text.Trim())
                });
            }

            return msgItems;
        }

        /// <summary>
        /// Approves or disapproves the approval requests of the selected rows, keyed by
        /// xApprovalReqID, which Approval folder rows carry.
        /// </summary>
        private void ReplyApproval(bool approved)
        {
            try
            {
                IUserManager u = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                if (delegatorID > 0)
                {
                    u.DelegatorID = delegatorID;
                    u.DelgProfileID = delgProID;
                }
                List<long> approvalReqIDs = new List<long>();

                foreach (GridDataItem item in grdMsg.SelectedItems)
                {
                    approvalReqIDs.Add(Convert.ToInt64(item["xApprovalReqID"].Text.Trim()));
                }

                if (approved)
                    u.ApproveMsgList(approvalReqIDs);
                else
                    u.DisapproveMsgList(approvalReqIDs);

            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                    FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Applies a toolbar action to the selected rows. Known action numbers call the matching
        /// bulk method. Any other number is taken as a destination folder ID, which is how Move
        /// drop-down buttons reach here with a folder key such as 0 for the system entry.
        /// </summary>
        private void PerformMsgAction(int action)
        {
            try
            {
                IUserManager u = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);

                if (delegatorID > 0)
                {
                    u.DelegatorID = delegatorID;
                    u.DelgProfileID = delgProID;
                }

                List<FXC3.Entity.Msg.Owner> msgItems = GetSelectedOwnerMsg();

                switch (action)
                {
                    case ((int)Action.MoveToTrash):
                        u.MoveMsgListToTrash(msgItems);
                        break;
                    case ((int)Action.Delete):
                        u.DeleteMsgList(msgItems);
                        break;
                    case ((int)Action.DeletePermanent):
                        u.DeleteMsgListPermanently(msgItems);
                        break;
                    case ((int)Action.Resend):
                        u.ResendMsgList(msgItems);
                        break;
                    case ((int)Action.Retry):
                        u.RetryFailedMsgList(msgItems);
                        break;
                    case ((int)Action.Cancel):
                        // The strings returned for cancelled messages go on to Msg.CancelFax.
                        List<string> cancelledItems = u.CancelMsgList(msgItems);
                        Msg.CancelFax(cancelledItems);
                        break;
                    case ((int)Action.Pause):
                        u.PauseMsgList(msgItems);
                        break;
                    case ((int)Action.Resume):
                        u.ResumeMsgList(msgItems);
                        break;
                    case ((int)Action.RetryNotification):
                        u.RetryMsgFailedNotifyList(msgItems);
                        break;
                    case ((int)Action.MarkAsRead):
                        u.MarkMsgListAsRead(msgItems);
                        break;
                    case ((int)Action.MarkAsUnread):
                        u.MarkMsgListAsUnread(msgItems);
                        break;
                    case ((int)Action.MoveToInbox):
                        // Move to Inbox uses the Inbox folder ID instead of the action number.
                        u.MoveMsgListToFolder(msgItems, (int)SystemFolder.Inbox);
                        break;
                    default:
                        u.MoveMsgListToFolder(msgItems, action);
                        break;
                }
            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                    FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Fetches one page of rows for the folder with the same paging, key and status steps as
        /// grdMsg_NeedDataSource, but without the page-count check. pageNum reports the 1-based
        /// page it returned.
        /// </summary>
        private DataTable GetMsgDt(out int pageNum)
        {
            // Rows are retrieved for the delegator when delegating.
            IGridRetrieval r = ProviderBP.CreateGridRetrieval(delegatorID > 0 ? delegatorID : authUser.UserID);

            pageNum = grdMsg.CurrentPageIndex + 1;

            DataTable msgDt = new DataTable();

            RadTextBox txtSearch = (RadTextBox)tlbbtnSearch.FindControl("txtQSearch");
            if (folderID == (int)SystemFolder.Approval)
            {
                msgDt = r.GetApprovalMsgDt(appFilter, txtSearch.Text.Trim(), pageNum, grdMsg.PageSize, this.OrderByField, this.OrderBySort);
                // An empty page past the first is retried once on the previous page. For example,
                // on page 3 (index 2) an empty result refetches page 2.
                if (msgDt.Rows.Count == 0 && pageNum > 1)
                {
                    pageNum = grdMsg.CurrentPageIndex;
                    msgDt = r.GetApprovalMsgDt(appFilter, txtSearch.Text.Trim(), pageNum, grdMsg.PageSize, this.OrderByField, this.OrderBySort);
                }

                // Client key names differ by folder, matching the key columns each kind of row
                // carries.
                grdMsg.MasterTableView.ClientDataKeyNames = new string[] { "xMessageID", "xApprovalReqID" };
            }
            else
            {
                msgDt = r.GetUserMsgDt(pageNum, grdMsg.PageSize, this.OrderByField, this.OrderBySort, folderID, txtSearch.Text.Trim());
                if (msgDt.Rows.Count == 0 && pageNum > 1)
                {
                    pageNum = grdMsg.CurrentPageIndex;
                    msgDt = r.GetUserMsgDt(pageNum, grdMsg.PageSize, this.OrderByField, this.OrderBySort, folderID, txtSearch.Text.Trim());
                }

                grdMsg.MasterTableView.ClientDataKeyNames = new string[] { "xMessageID", "xUserMsgID", "xIsRead" };
            }

            // The status description column is always added, but it is filled only when all three
            // status columns exist. Localize.MessageStatus builds it from the status ID and the
            // error info.
            msgDt.Columns.Add("xMsgStatusDesc");
            foreach (DataRow row in msgDt.Rows)
            {
                if (msgDt.Columns.Contains("xMsgStatus") &&
                    msgDt.Columns.Contains("xMsgStatusID") &&
                    msgDt.Columns.Contains("xMsgStatusErrInfo"))
                    row["xMsgStatusDesc"] = Localize.MessageStatus(Convert.ToInt32(row["xMsgStatusID"].ToString().Trim()), row["xMsgStatusErrInfo"].ToString().Trim());
            }
            return msgDt;
        }

        /// <summary>
        /// Merges the current page's selection into the ViewState key list so selections survive
        /// paging and rebinding. Keys are xApprovalReqID in the Approval folder and xUserMsgID
        /// elsewhere. Keys for rows not on this page are left alone. A stored key whose row is now
        /// unselected is dropped, and a newly selected row is added. For example, stored {5, 9}
        /// with row 5 unselected and row 7 selected gives {9, 7}.
        /// </summary>
        private void CheckGrdSelection()
        {
            List<long> itemSelected = SelectedItems;

            foreach (GridDataItem gridItem in grdMsg.Items)
            {
                long id = (folderID == (int)SystemFolder.Approval) ? Convert.ToInt64(gridItem["xApprovalReqID"].Text.Trim()) : Convert.ToInt64(gridItem["xUserMsgID"].Text.Trim());
                //0-not found, 1-found - selected, 2 found - not selected
                int found = 0;
                foreach (long item in itemSelected)
                {
                    if (id == item)
                    {
                        if (gridItem.Selected)
                        {
                            found = 1;
                        }
                        else
                        {
                            found = 2;
                        }
                        break;
                    }
                }

                if (found == 2)
                    itemSelected.Remove(id);
                else if (found == 0 && gridItem.Selected)
                    itemSelected.Add(id);
            }

            // Written back so that a new list, which the getter returns when nothing is stored, is
            // kept.
            SelectedItems = itemSelected;
        }

        /// <summary>
        /// The getter returns the stored list itself, so a caller that changes it also changes
        /// ViewState. When nothing is stored, it returns a new empty list.
        /// </summary>
        private List<long> SelectedItems
        {
            get
            {
                object selectedViewState = ViewState["SelectedItems"];
                if (selectedViewState == null)
                    return new List<long>();
                else
                    return (List<long>)selectedViewState;
            }
            set
            {
                ViewState["SelectedItems"] = value;
            }
        }

        /// <summary>
        /// Returns 1 when nothing is stored.
        /// </summary>
        private int PageNum
        {
            get
            {
                object pageViewState = ViewState["PageNum"];
                if (pageViewState == null)
                    return 1;
                else
                    return (int)pageViewState;
            }
            set
            {
                ViewState["PageNum"] = value;
            }
        }

        /// <summary>
        /// Returns an empty table when nothing is stored.
        /// </summary>
        private DataTable MsgDt
        {
            get
            {
                object dtViewState = ViewState["MsgDt"];
                if (dtViewState == null)
                    return new DataTable();
                else
                    return dtViewState as DataTable;
            }
            set
            {
                ViewState["MsgDt"] = value;
            }
        }

        #endregion

        #region Protected Control/Grid Methods
        /// <summary>
        /// Saves the page's selection before rebinding so that grdMsg_ItemDataBound can reselect
        /// the refreshed rows.
        /// </summary>
        protected void tmRefresh_Tick(object sender, EventArgs e)
        {
            CheckGrdSelection();
            grdMsg.Rebind();
        }

        /// <summary>
        /// Handles client AJAX calls. "1:messageId|userMsgId" marks a message read, and an argument
        /// starting with "notification" carries ";status;message" parts to display. Every call,
        /// including unrecognised ones, then saves the selection and rebinds.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument.Trim().StartsWith("1:"))
            {
                // Strips the "1:" prefix. Remove works on the untrimmed argument, so the prefix
                // must be at its very start.
                string ids = e.Argument.Remove(0, 2).Trim();
                MarkMsgAsRead(ids);
            }
            else if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                // For one application code, a notification rebind also skips restoring saved
                // selections.
                if (AppCode.ToLowerInvariant().Equals("northgate"))
                    IsNotifyRebind = true;

                // Needs at least three parts, or indexing throws. For example,
                // "notification;ok;Message sent" shows "Message sent" with the ok icon. Any status
                // other than ok uses the delete icon, and an empty message shows nothing.
                string[] arr = e.Argument.Trim().Split(new char[] { ';' });
                string message = arr[2].ToString();
                string ok_error = arr[1].ToString();
                if (!string.IsNullOrWhiteSpace(message))
                {
                    if (ok_error.ToLower() == "ok")
                        notification.SetNotification(message, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
            }
            CheckGrdSelection();
            grdMsg.Rebind();
        }
        /// <summary>
        /// Cancels the grid's own sorting because rows arrive already sorted from the server. The
        /// field and direction are saved for the retrieval calls, and one sort expression is kept
        /// on the table view so the header shows the current order. Clearing first allows only one
        /// sort column. Any order other than ascending or descending maps to OrderBy.NONE.
        /// </summary>
        protected void grdMsg_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            e.Canceled = true;
            this.OrderByField = e.SortExpression;
            this.OrderBySort = e.NewSortOrder == GridSortOrder.Descending ? OrderBy.DESC :
                    e.NewSortOrder == GridSortOrder.Ascending ? OrderBy.ASC : OrderBy.NONE;

            GridSortExpression newExpr = new GridSortExpression() { SortOrder = e.NewSortOrder, FieldName = e.SortExpression };
            grdMsg.MasterTableView.SortExpressions.Clear();
            grdMsg.MasterTableView.SortExpressions.AddSortExpression(newExpr);
            grdMsg.Rebind();
        }

        /// <summary>
        /// Binds one page. It sets the folder label with its new-message count, fetches the page
        /// for the folder using the search text, sort and approval filter, and gives the grid the
        /// total for custom paging. Errors bind an empty table.
        /// </summary>
        protected void grdMsg_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                Label lbl = (Label)tlbbtnFolderName.FindControl("lblFolder");
                // The folder caption comes from the folder query value and is HTML-encoded before
                // display.
                lbl.Text = HttpUtility.HtmlEncode(Request.QueryString["folder"]);

                if (folderID != (int)SystemFolder.Approval)
                {
                    IObjRetrieval r = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    int newMsgCount = r.GetNewMsgCount(folderID, delegatorID);
                    if (newMsgCount > 0)
                    {
                        // A positive count is appended to the caption, as in "Inbox (3)".
                        lbl.Text = string.Format("{0} ({1})", lbl.Text.Trim(), newMsgCount.ToString());
                    }
                }

                IGridRetrieval r2 = ProviderBP.CreateGridRetrieval(delegatorID > 0 ? delegatorID : authUser.UserID);

                int pageNum = grdMsg.CurrentPageIndex + 1;

                DataTable msgDt = new DataTable();

                RadTextBox txtSearch = (RadTextBox)tlbbtnSearch.FindControl("txtQSearch");
                if (folderID == (int)SystemFolder.Approval)
                {
                    // Approval rows have no print, save, notify or forward state, so those columns
                    // are hidden when present.
                    GridColumn printCol = grdMsg.Columns.FindByUniqueName("print");
                    GridColumn saveCol = grdMsg.Columns.FindByUniqueName("save");
                    GridColumn notifyCol = grdMsg.Columns.FindByUniqueName("notify");
                    GridColumn forwardCol = grdMsg.Columns.FindByUniqueName("forward");

                    if (printCol != null) printCol.Display = false;
                    if (saveCol != null) saveCol.Display = false;
                    if (notifyCol != null) notifyCol.Display = false;
                    if (forwardCol != null) forwardCol.Display = false;

                    msgDt = r2.GetApprovalMsgDt(appFilter, txtSearch.Text.Trim(), pageNum, grdMsg.PageSize, this.OrderByField, this.OrderBySort);
                    // An empty page past the first is retried once on the previous page, as in
                    // GetMsgDt.
                    if (msgDt.Rows.Count == 0 && pageNum > 1)
                    {
                        pageNum = grdMsg.CurrentPageIndex;
                        msgDt = r2.GetApprovalMsgDt(appFilter, txtSearch.Text.Trim(), pageNum, grdMsg.PageSize, this.OrderByField, this.OrderBySort);
                    }

                    grdMsg.MasterTableView.ClientDataKeyNames = new string[] { "xMessageID", "xApprovalReqID" };
                }
                else
                {
                    msgDt = r2.GetUserMsgDt(pageNum, grdMsg.PageSize, this.OrderByField, this.OrderBySort, folderID, txtSearch.Text.Trim());
                    if (msgDt.Rows.Count == 0 && pageNum > 1)
                    {
                        pageNum = grdMsg.CurrentPageIndex;
                        msgDt = r2.GetUserMsgDt(pageNum, grdMsg.PageSize, this.OrderByField, this.OrderBySort, folderID, txtSearch.Text.Trim());
                    }

                    grdMsg.MasterTableView.ClientDataKeyNames = new string[] { "xMessageID", "xUserMsgID", "xIsRead" };
                }

                // Past the last page the grid resets to the first below, so fetch page 1 now unless it is the page fetched.
                if (pageNum > 1 && pageNum > Math.Ceiling(Convert.ToDouble(r2.ItemCount) / Convert.ToDouble(grdMsg.PageSize)))
                {
                    if (folderID == (int)SystemFolder.Approval) msgDt = r2.GetApprovalMsgDt(appFilter, txtSearch.Text.Trim(), 1, grdMsg.PageSize, this.OrderByField, this.OrderBySort);
                    else msgDt = r2.GetUserMsgDt(1, grdMsg.PageSize, this.OrderByField, this.OrderBySort, folderID, txtSearch.Text.Trim());
                }

                // The status description column is added and filled the same way as in GetMsgDt.
                msgDt.Columns.Add("xMsgStatusDesc");
                foreach (DataRow row in msgDt.Rows)
                {
                    if (msgDt.Columns.Contains("xMsgStatus") &&
                        msgDt.Columns.Contains("xMsgStatusID") &&
                        msgDt.Columns.Contains("xMsgStatusErrInfo"))
                        row["xMsgStatusDesc"] = Localize.MessageStatus(Convert.ToInt32(row["xMsgStatusID"].ToString().Trim()), row["xMsgStatusErrInfo"].ToString().Trim());
                }
                grdMsg.DataSource = msgDt;
                // VirtualItemCount gives the grid the total from the last retrieval, so its pager
                // counts pages over all rows while DataSource holds only one page.
                grdMsg.VirtualItemCount = r2.ItemCount;
                // Makes the page index match the page 1 data fetched above. With 40 items and page
                // size 20 there are 2 pages, so pageNum 3 resets to index 0. With no items the
                // ceiling is 0, so page 1 also resets to index 0, which is the same page.
                if (pageNum > Math.Ceiling(Convert.ToDouble(r2.ItemCount) / Convert.ToDouble(grdMsg.PageSize)))
                    grdMsg.CurrentPageIndex = 0;
            }
            catch (FXC3.FXCException ex)
            {
                // A failed load binds an empty table so the grid can still bind and render.
                grdMsg.DataSource = new DataTable();
                HandleException(ex, notification);
            }
            catch (Exception ex)
            {
                grdMsg.DataSource = new DataTable();
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                    FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Runs the shared base handling first. Then, for each row, it wires the view icon, sets
        /// unread bolding and state icons outside the Approval folder, and reselects rows whose key
        /// is in SelectedItems.
        /// </summary>
        protected void grdMsg_ItemDataBound(object sender, GridItemEventArgs e)
        {
            grd_ItemDataBound(sender, e);


            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;

                Image img = (Image)item["view"].Controls[0];
                // The view icon calls the client ShowMsgViewer with the message ID, row index,
                // user message ID and approval request ID, leaving empty whichever ID the folder
                // lacks. Message 10 in row 0 with user message 55 gives ShowMsgViewer('10','0',
                // '55', '').
                img.Attributes.Add("onclick", string.Format("ShowMsgViewer('{0}','{1}', {2})", item["xMessageID"].Text.Trim(), e.Item.ItemIndex,
                    string.Format("'{0}', '{1}'", (folderID == (int)SystemFolder.Approval) ? string.Empty : item["xUserMsgID"].Text.Trim(),
                        (folderID == (int)SystemFolder.Approval) ? item["xApprovalReqID"].Text.Trim() : string.Empty)));
                img.Style.Add("cursor", "pointer");

                if (folderID != (int)SystemFolder.Approval)
                {
                    Image imgPrint = (Image)item["print"].Controls[0];
                    Image imgSave = (Image)item["save"].Controls[0];
                    Image imgNotify = (Image)item["notify"].Controls[0];
                    Image imgForward = (Image)item["forward"].Controls[0];


                    //FONT Read/Unread
                    if (item["xIsRead"].Text.ToUpperInvariant().Equals(false.ToString().ToUpperInvariant()))
                    {
                        item.Font.Bold = true;
                    }
                    else
                    {
                        item.Font.Bold = false;
                    }

                    //Messge Icon
                    string tText = (GetLocalResourceObject("colViewMsg.ToolTip") == null) ? "View Message" : GetLocalResourceObject("colViewMsg.ToolTip").ToString();
                    item["view"].ToolTip = tText;

                    // Each state icon keeps its normal image when its flag is set and switches to
                    // a mono image when the flag is false, with a matching tooltip.
                    if (item["xIsPrinted"].Text.ToUpperInvariant().Equals(false.ToString().ToUpperInvariant()) || folderID == (int)SystemFolder.Approval)
                    {
                        imgPrint.ImageUrl = "../../Images/print_mono.gif";
                        tText = (GetLocalResourceObject("colNotPrinted.ToolTip") == null) ? "Not Printed" : GetLocalResourceObject("colNotPrinted.ToolTip").ToString();
                        item["print"].ToolTip = tText;
                    }
                    else
                    {
                        tText = (GetLocalResourceObject("colPrinted.ToolTip") == null) ? "Printed" : GetLocalResourceObject("colPrinted.ToolTip").ToString();
                        item["print"].ToolTip = tText;
                    }

                    if (item["xIsSave"].Text.ToUpperInvariant().Equals(false.ToString().ToUpperInvariant()))
                    {
                        imgSave.ImageUrl = "../../Images/save_mono.gif";
                        tText = (GetLocalResourceObject("colNotSaved.ToolTip") == null) ? "Not Saved" : GetLocalResourceObject("colNotSaved.ToolTip").ToString();
                        item["save"].ToolTip = tText;
                    }
                    else
                    {
                        tText = (GetLocalResourceObject("colSaved.ToolTip") == null) ? "Saved" : GetLocalResourceObject("colSaved.ToolTip").ToString();
                        item["save"].ToolTip = tText;
                    }

                    if (item["xIsForwarded"].Text.ToUpperInvariant().Equals(false.ToString().ToUpperInvariant()))
                    {
                        imgForward.ImageUrl = "../../Images/forward_msg_mono.gif";
                        tText = (GetLocalResourceObject("colNotForwarded.ToolTip") == null) ? "Not Forwarded" : GetLocalResourceObject("colNotForwarded.ToolTip").ToString();
                        item["forward"].ToolTip = tText;
                    }
                    else
                    {
                        tText = (GetLocalResourceObject("colForwarded.ToolTip") == null) ? "Forwarded" : GetLocalResourceObject("colForwarded.ToolTip").ToString();
                        item["forward"].ToolTip = tText;
                    }

                    if (item["xWithNotification"].Text.ToUpperInvariant().Equals(false.ToString().ToUpperInvariant()))
                    {
                        imgNotify.ImageUrl = "../../Images/user_info_mono.gif";
                        tText = (GetLocalResourceObject("colNotNotified.ToolTip") == null) ? "Not Notified" : GetLocalResourceObject("colNotNotified.ToolTip").ToString();
                        item["notify"].ToolTip = tText;
                    }
                    else
                    {
                        tText = (GetLocalResourceObject("colNotified.ToolTip") == null) ? "Notified" : GetLocalResourceObject("colNotified.ToolTip").ToString();
                        item["notify"].ToolTip = tText;
                    }
                }

                // Selection is restored from the keys CheckGrdSelection saved, except during a
                // notification rebind.
                if (SelectedItems.Count > 0 && !IsNotifyRebind)
                {
                    long id = (folderID == (int)SystemFolder.Approval) ? Convert.ToInt64(item["xApprovalReqID"].Text.Trim()) : Convert.ToInt64(item["xUserMsgID"].Text.Trim());
                    foreach (long key in SelectedItems)
                    {
                        if (key == id)
                        {
                            item.Selected = true;
                            break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Saves the selection and rebinds; grdMsg_NeedDataSource reads the new search text from
        /// txtQSearch.
        /// </summary>
        protected void txtQSearch_TextChanged(object sender, EventArgs e)
        {
            CheckGrdSelection();
            grdMsg.Rebind();
        }
        #endregion

        #region Protected ToolBar Methods
        /// <summary>
        /// Every toolbar button's Value must be numeric, or Convert throws. It holds an action
        /// code, an approval filter code, a refresh period in seconds, or a Move target key. Named
        /// actions are matched first, and anything else is told apart by CommandName. After any
        /// click, the filter is saved, the selection captured and the grid rebound.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int value = Convert.ToInt32(e.Item.Value);

            switch (value)
            {
                // Add does nothing here.
                case ((int)Action.Add): //3
                    break;
                case ((int)Action.MoveToTrash): //100
                case ((int)Action.Delete): //101
                case ((int)Action.DeletePermanent): //102
                case ((int)Action.Resend): //104
                case ((int)Action.Retry): //105
                case ((int)Action.Cancel): //106
                case ((int)Action.Pause): //107
                case ((int)Action.Resume): //108
                case ((int)Action.RetryNotification): //114
                case ((int)Action.MoveToInbox): //115
                case ((int)Action.MarkAsRead): //121
                case ((int)Action.MarkAsUnread): //122
                    PerformMsgAction(value);
                    break;
                case ((int)Action.PrintLocal): //109
                    PrintLocal();
                    break;
                case ((int)Action.ApprovalApproved): //112
                    ReplyApproval(true);
                    break;
                case ((int)Action.ApprovalDisapproved): //113
                    ReplyApproval(false);
                    break;

                // Filter buttons only change appFilter. The save below keeps it for later
                // requests, and the rebind applies it.
                case ((int)Action.PendingApprovalFilter): //200
                    appFilter = ApprovalFilter.PendingApproval;
                    break;
                case ((int)Action.Approved): //201
                    appFilter = ApprovalFilter.Approved;
                    break;
                case ((int)Action.Disapproved): //202
                    appFilter = ApprovalFilter.Disapproved;
                    break;
                case ((int)Action.CancelledApproval): //203
                    appFilter = ApprovalFilter.Cancelled;
                    break;
                case ((int)Action.AllApprovalFilter): //204
                    appFilter = ApprovalFilter.All;
                    break;

                default:

                    // For interval buttons, 0 stops the timer and any other value is seconds, so
                    // 60 sets 60000 milliseconds.
                    if (((RadToolBarButton)e.Item).CommandName.Trim().Equals(((int)Action.Refresh).ToString()))
                    {
                        if (value == 0)
                        {
                            tmRefresh.Enabled = false;
                        }
                        else
                        {
                            tmRefresh.Enabled = true;
                            tmRefresh.Interval = Convert.ToInt32(TimeSpan.FromSeconds(Convert.ToDouble(value)).TotalMilliseconds);
                        }
                    }
                    else if (((RadToolBarButton)e.Item).CommandName.Trim().Equals(((int)Action.Move).ToString()))
                    {
                        // Reached only when the folder key matched none of the cases above;
                        // PerformMsgAction then treats it as a folder ID.
                        PerformMsgAction(value);
                    }
                    break;
            }

            // Saved as an int because Page_Load reads it back with an int cast.
            ViewState["appFilter"] = (int)appFilter;
            // The selection is captured from the rows still shown, before the action's result is
            // rebound.
            CheckGrdSelection();
            grdMsg.Rebind();
        }
        #endregion

    }



}
