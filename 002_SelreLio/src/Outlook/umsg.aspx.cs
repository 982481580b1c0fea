/*
 * Shows one message folder of the signed-in user, or of a delegator the user acts for, in a
 * server-paged Telerik grid with a toolbar of message actions. On the first request, Page_Load
 * reads the folder and delegate IDs from the query string, fills the refresh-interval and
 * move-to-folder drop-downs, shows only the toolbar buttons the user's preferences allow for that
 * folder, and adds grid columns listed in an XML header file. Rows arrive only when the grid
 * raises NeedDataSource, which pages, sorts and searches through a grid retrieval object. Toolbar
 * clicks, AJAX requests, search changes and timer ticks each do their work, then call
 * CheckGrdSelection before Rebind so that checked rows survive paging. The selection list, sort
 * and approval filter are kept in ViewState, while folderID, delegatorID and delgProID are parsed
 * again from the query string on every request.
 */
using SelreLio.App_Code;
using SelreLio.Common.UserControl;
using FXC3;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Msg;
using FXC3.Entity.Uti;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using System.Xml;
using Telerik.Web.UI;

namespace SelreLio.Outlook
{
    /// <summary>
    /// User message center
    /// </summary>
    public partial class umsg : SessionManagementBase
    {
        #region Field
        /// <summary>
        /// Set from the "delg" query value. Above 0, the page acts for that user: retrieval objects
        /// are created for this ID instead of the signed-in user's, and each user manager gets it
        /// with delgProID before an action runs.
        /// </summary>
        long delegatorID = 0;
        /// <summary>
        /// Read from "pro" only when "delg" is present, so it stays 0 when not delegating.
        /// </summary>
        int delgProID = 0;
        /// <summary>
        /// Drives most branches on the page: which toolbar buttons show, which XML header set is
        /// used, which retrieval call runs and which cell keys a row. Folder 1011 keys rows by
        /// approval request ID, and every other folder keys them by user message ID.
        /// </summary>
        int folderID = 0; //1001: inbox; 1002: outbox; 1003: sent; 1004: failed; 1005: cancel; 1006: hold; 1007: trash; 1008: unrouted; 1011: approval
        /// <summary>
        /// Field values do not survive a postback, so Page_Load restores this from
        /// ViewState["appFilter"] and tlbMenu_ButtonClick writes it back after every click. On a
        /// first visit it is All.
        /// </summary>
        ApprovalFilter appFilter = ApprovalFilter.All;
        #endregion

        #region Properties
        /// <summary>
        /// Sort column set by grdMsg_SortCommand and passed to every retrieval call. It is an empty
        /// string until the user first sorts.
        /// </summary>
        string OrderByField
        {
            get
            {
                object objOrderBy = ViewState["orderByField"];
                if (objOrderBy == null)
                    return string.Empty;
                else
                    return (string)objOrderBy;
            }
            set
            {
                ViewState["orderByField"] = value;
            }
        }
        /// <summary>
        /// Sort direction kept alongside OrderByField. It is None until the first sort command.
        /// </summary>
        OrderBy OrderBySort
        {
            get
            {
                object objOrderBySort = ViewState["OrderBySort"];
                if (objOrderBySort == null)
                    return OrderBy.None;
                else
                    return (OrderBy)objOrderBySort;
            }
            set
            {
                ViewState["OrderBySort"] = value;
            }
        }
        #endregion

        /// <summary>
        /// The query-string reads run on every request, postbacks included, because the ID fields
        /// are plain fields and not saved. A missing "id" makes Trim throw, which reaches the
        /// general catch and is rethrown.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                folderID = Convert.ToInt32(Request.QueryString["id"].Trim());
                // Once "delg" is present, "pro" is read as well. Without "pro", the Trim call
                // throws.
                if (Request.QueryString["delg"] != null)
                {
                    delegatorID = Convert.ToInt64(Request.QueryString["delg"].Trim());
                    delgProID = Convert.ToInt32(Request.QueryString["pro"].Trim());
                }
                // The filter was saved as an int, so it is unboxed as int before the cast to the
                // enum.
                if (ViewState["appFilter"] != null)
                    appFilter = (ApprovalFilter)(int)ViewState["appFilter"];
                // Page size, toolbar items and grid columns are set up only on the first request.
                // Later postbacks rely on the controls' saved state for them.
                if (!Page.IsPostBack)
                {
                    grdMsg.PageSize = authUser.DefaultPageSize;
                    LoadIntervalButtons();

                    // The approval and unrouted folders point the "msgView" toolbar item at a page
                    // of their own and hide it. The switch below covers only these two IDs.
                    if (folderID == 1011 || folderID == 1008)
                    {
                        // tbi and tbb are the same item. The cast exposes NavigateUrl, which the
                        // base item type does not offer here.
                        RadToolBarItem tbi = tlbMenu.FindItemByValue("msgView", true);
                        RadToolBarButton tbb = tbi as RadToolBarButton;
                        string navUrl = "";
                        switch (folderID)
                        {
                            case 1011:
                                tbi.Visible = false;
                                navUrl = "uApproval.aspx";
                                break;
                            case 1008:
                                tbi.Visible = false;
                                navUrl = "uUnrouted.aspx";
                                break;
                        }
                        if (delegatorID > 0)
                        {
                            // Passes the delegation on to the target page. For example,
                            // delegatorID 42 and delgProID 3 on approval give
                            // "uApproval.aspx?delg=42&pro=3".
                            navUrl = String.Format("{0}?delg={1}&pro={2}", navUrl, delegatorID, delgProID);
                        }
                        tbb.NavigateUrl = navUrl;
                    }

                    // Moving messages between folders is not offered while acting for a delegator.
                    if (delegatorID > 0)
                    {
                        tlbbtnMove.Visible = false;
                        tlbbtnMoveSep.Visible = false;
                    }

                    // SetActionDDL can also hide tlbbtnMove (outbox, hold and approval), so it
                    // must run before the move drop-down is filled below. Otherwise entries would
                    // be built for a hidden control.
                    SetActionDDL();

                    //Move
                    if (tlbbtnMove.Visible)
                    {
                        // Uses the local resource when one exists; otherwise the English text is
                        // the fallback.
                        string sysAssign = GetLocalResourceObject("strSysAssign") == null ? "-System Assigned-" : GetLocalResourceObject("strSysAssign").ToString();
                        // The System Assigned entry carries value "0". CommandName "7" marks every
                        // entry in this drop-down as a folder move, so tlbMenu_ButtonClick passes
                        // the value to PerformMsgAction, whose default branch moves the selection
                        // to that ID.
                        tlbbtnMove.Buttons.Add(new RadToolBarButton() { Text = sysAssign, ToolTip = sysAssign, Value = "0", CommandName = "7" });

                        // Each data source becomes a move target: its key is the button value
                        // later passed as the folder ID, and its value is the visible text.
                        IDictionary dtSources = DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.UserDataSources);
                        foreach (DictionaryEntry de in dtSources)
                        {
                            tlbbtnMove.Buttons.Add(new RadToolBarButton() { Text = de.Value.ToString(), ToolTip = de.Value.ToString(), Value = de.Key.ToString(), CommandName = "7" });
                        }
                        // The drop-down is sized at 23 px per entry, counting System Assigned, for
                        // up to 9 entries. For example, 4 sources give 5 entries and 115 px. With
                        // 10 or more entries, the control's own height is left in place.
                        if (dtSources.Count + 1 < 10)
                        {
                            tlbbtnMove.DropDownHeight = Unit.Pixel((dtSources.Count + 1) * 23);
                        }
                    }

                    SetGridColumn();
                }
            }
            catch (FXCException fxcEx)
            {
                // Business-layer exceptions are shown on the page label through HandleException.
                // Any other exception goes on to the caller.
                HandleException(fxcEx, labeling);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Dynamically generate grid columns
        /// </summary>
        private void SetGridColumn()
        {
            // Header names come from the XML entry chosen for the current folder as a
            // comma-separated list, such as "Date,From,Subject".
            string sHeaders = GetHeaders();
            string[] sArrHeadersColumn = sHeaders.Split(new char[] { ',' });
            for (int i = 0; i < sArrHeadersColumn.Length; i++)
            {
                GridBoundColumn gridColumn = new GridBoundColumn();
                // GetDataField returns "dataField,width,header,tooltip". An unknown name returns
                // ",,,", which gives a column with an empty data field and header.
                string dataField = GetDataField(sArrHeadersColumn[i].Trim());
                // Only parts 0 to 3 are read. A localized header or tooltip containing a comma
                // would shift the text that lands in parts 2 and 3.
                string[] strArr = dataField.Split(new char[] { ',' });
                // The column joins the grid's collection before its properties are assigned.
                grdMsg.Columns.Add(gridColumn);
                gridColumn.DataField = strArr[0];
                gridColumn.SortExpression = strArr[0];
                gridColumn.UniqueName = strArr[0];
                // From and Subject get no fixed width, so they share the remaining space. Other
                // columns take part 1 as a percentage, so "14" gives 14% for both header and
                // cells. When part 1 is empty, as for RoutingInfo, no width is set.
                if (!sArrHeadersColumn[i].Trim().ToUpperInvariant().Equals("FROM") && !sArrHeadersColumn[i].Trim().ToUpperInvariant().Equals("SUBJECT") && !String.IsNullOrWhiteSpace(strArr[1]))
                {
                    gridColumn.HeaderStyle.Width = Unit.Percentage(double.Parse(strArr[1]));
                    gridColumn.ItemStyle.Width = Unit.Percentage(double.Parse(strArr[1]));
                }
                // Column i of the header list is addressed as grid column i + 14. This is the
                // column just added only when the grid held exactly 14 columns before the loop.
                grdMsg.Columns[i + 14].HeaderText = strArr[2];
                grdMsg.Columns[i + 14].HeaderTooltip = strArr[3];
            }
        }

        /// <summary>
        /// Set Action DropDownList
        /// </summary>
        private void SetActionDDL()
        {
            // Preferences are read for the signed-in user with the delegate IDs, which are both 0
            // when not delegating.
            IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
            UserPreference userPref = objRetr.GetUserPreference(delegatorID, delgProID);
            // Buttons are switched on here only when a preference allows them, and a few are
            // switched off explicitly. Every other button keeps the visibility set in markup.
            if (userPref.AllowSend)
            {
                tlbbtnNew.Visible = true;
                tlbbtnNewSep.Visible = true;
                if (userPref.AllowBroadcast)
                    tlbbtnBC.Visible = true;
            }

            // Each flag records whether its button group ended up with a visible button. They are
            // applied to the separators after the switch, so a separator is not left between empty
            // groups.
            bool isInboxType = true;
            bool sepApp = false;
            bool sepRo = false;
            bool sepDel = false;
            // The print separator follows the print permission, except in folder 1012, which turns
            // it off.
            bool sepPrint = userPref.AllowPrint;
            bool sepAss = false;
            if (userPref.AllowForwardToUser)
            {
                tlbbtnFwdUsr.Visible = true;
                sepApp = true;
            }
            if (!userPref.AllowPrint)
            {
                tlbbtnPrintLocal.Visible = false;
                tlbbtnPrintNetwork.Visible = false;
            }
            switch (folderID)
            {
                // Inbox and Cancelled share one rule set: Move to Trash and Delete Permanently
                // each depend on their own preference.
                case 1001:      //Inbox
                case 1005:      //Cancelled
                    if (userPref.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (userPref.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }
                    if (userPref.AllowMoveToTrash || userPref.AllowDeletePermanent)
                        sepDel = true;
                    break;
                // The outbox cannot be moved from. Cancel, pause and resume are shown without
                // checking any preference.
                case 1002:       //outbox
                    tlbbtnMove.Visible = false;
                    tlbbtnMoveSep.Visible = false;
                    tlbbtnCancelMsg.Visible = true;
                    tlbbtnPauseMsg.Visible = true;
                    tlbbtnResumeMsg.Visible = true;
                    sepRo = true;
                    break;
                // Sent adds resend and retry to the delete buttons, each gated by its preference,
                // and the resend/retry separator shows if either is allowed.
                case 1003:       //sent
                    if (userPref.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (userPref.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }
                    if (userPref.AllowResend)
                    {
                        tlbbtnResendMsg.Visible = true;
                    }
                    if (userPref.AllowRetry)
                    {
                        tlbbtnRetryFailDelivery.Visible = true;
                    }
                    if (userPref.AllowMoveToTrash || userPref.AllowDeletePermanent)
                        sepDel = true;
                    if (userPref.AllowResend || userPref.AllowRetry)
                        sepRo = true;
                    break;
                // In the failed folder, retry controls both its button and its separator.
                case 1004:       //failed
                    if (userPref.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (userPref.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }
                    if (userPref.AllowRetry)
                    {
                        sepRo = true;
                        tlbbtnRetryFailDelivery.Visible = true;
                    }
                    if (userPref.AllowMoveToTrash || userPref.AllowDeletePermanent)
                        sepDel = true;
                    break;
                // Hold always offers Resume and hides the move controls.
                case 1006:       //hold
                    if (userPref.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (userPref.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }
                    tlbbtnResumeMsg.Visible = true;
                    sepRo = true;
                    tlbbtnMove.Visible = false;
                    tlbbtnMoveSep.Visible = false;
                    if (userPref.AllowMoveToTrash || userPref.AllowDeletePermanent)
                        sepDel = true;
                    break;
                // Trash uses AllowDelete for a plain delete instead of Move to Trash. Read marking
                // is hidden, and isInboxType false also hides separator 0.
                case 1007:       //trash
                    if (userPref.AllowDelete)
                    {
                        tlbbtnDeleteMsg.Visible = true;
                    }
                    if (userPref.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }
                    tlbbtnMarkRead.Visible = false;
                    tlbbtnMarkUnread.Visible = false;
                    isInboxType = false;
                    if (userPref.AllowDelete || userPref.AllowDeletePermanent)
                        sepDel = true;
                    break;
                // Unrouted adds Assign when allowed, with its separator.
                case 1008:      //unrouted
                    if (userPref.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (userPref.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                    }
                    if (userPref.AllowAssign)
                    {
                        tlbbtnAssignMsg.Visible = true;
                        sepAss = true;
                    }
                    if (userPref.AllowMoveToTrash || userPref.AllowDeletePermanent)
                        sepDel = true;
                    break;
                // The approval folder swaps read marking and moving for the filter controls.
                // Approve and disapprove appear only with AllowApproval.
                case 1011:        //approval
                    tlbbtnMove.Visible = false;
                    tlbbtnMoveSep.Visible = false;
                    tlbbtnMarkUnread.Visible = false;
                    tlbbtnMarkRead.Visible = false;
                    tlbddlFilter.Visible = true;
                    tlbbtnFilter.Visible = true;
                    tlbbtnFilterSep.Visible = true;
                    if (userPref.AllowApproval)
                    {
                        tlbbtnApproveMsg.Visible = true;
                        tlbbtnDisapproveMsg.Visible = true;
                        sepAss = true;
                    }
                    isInboxType = false;
                    break;
                // Folder 1012 always shows Not Spam and hides the print separator. It shows the
                // assign-group separator even when no assign button is visible.
                case 1012:        //Not spam
                    tlbbtnRetryFailedNoti.Visible = false;
                    if (userPref.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (userPref.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                        sepDel = true;
                    }
                    if (userPref.AllowMoveToTrash || userPref.AllowDeletePermanent)
                        sepDel = true;
                    tlbbtnNotSpam.Visible = true;
                    sepPrint = false;
                    sepAss = true;
                    break;
                // Any folder not listed above, such as a personal folder, gets only the two
                // delete-style buttons.
                default:
                    if (userPref.AllowMoveToTrash)
                    {
                        tlbbtnMoveToTrash.Visible = true;
                    }
                    if (userPref.AllowDeletePermanent)
                    {
                        tlbbtnDeletePermanent.Visible = true;
                        sepDel = true;
                    }
                    if (userPref.AllowMoveToTrash || userPref.AllowDeletePermanent)
                        sepDel = true;
                    break;
            }

            // Applies the group flags. Separator 0 stays hidden only for trash and approval.
            tlbbtnSep0.Visible = isInboxType;
            tlbbtnSep1.Visible = sepDel;
            tlbbtnSep2.Visible = sepApp;
            tlbbtnSep3.Visible = sepRo;
            tlbbtnSep4.Visible = sepPrint;
            tlbbtnSep5.Visible = sepAss;
        }

        /// <summary>
        /// Return data field based on header text
        /// </summary>
        /// <param name="headerText"></param>
        private string GetDataField(string headerText)
        {
            // Maps a header name (matched without regard to case) to four comma-joined parts: data
            // field, width percent, header text and tooltip. With no resources, "pages" returns
            // "xPageCount,7,Pages,Pages".
            string dataFld = "";
            string fldType = "";
            string headerText1 = "";
            string hToolTip = "";
            switch (headerText.ToUpperInvariant())
            {
                case "DATE":
                    dataFld = "xCrDate";
                    headerText1 = GetLocalResourceObject("colDate.HeaderText") == null ? "Date" : GetLocalResourceObject("colDate.HeaderText").ToString();
                    hToolTip = GetLocalResourceObject("colDate.HeaderToolTip") == null ? "Date" : GetLocalResourceObject("colDate.HeaderToolTip").ToString();
                    fldType = "14";
                    break;
                case "MSGNO":
                    dataFld = "xMsgNo";
                    headerText1 = GetLocalResourceObject("colMsgNo.HeaderText") == null ? "Message No" : GetLocalResourceObject("colMsgNo.HeaderText").ToString();
                    hToolTip = GetLocalResourceObject("colMsgNo.HeaderToolTip") == null ? "Message Number" : GetLocalResourceObject("colMsgNo.HeaderToolTip").ToString();
                    fldType = "10";
                    break;
                // From has an empty width part, and SetGridColumn skips From for width in any
                // case.
                case "FROM":
                    dataFld = "xSenderName";
                    headerText1 = GetLocalResourceObject("colSenderName.HeaderText") == null ? "From" : GetLocalResourceObject("colSenderName.HeaderText").ToString();
                    hToolTip = GetLocalResourceObject("colSenderName.HeaderToolTip") == null ? "From" : GetLocalResourceObject("colSenderName.HeaderToolTip").ToString();
                    fldType = "";
                    break;
                case "PAGES":
                    dataFld = "xPageCount";
                    headerText1 = GetLocalResourceObject("colPageCount.HeaderText") == null ? "Pages" : GetLocalResourceObject("colPageCount.HeaderText").ToString();
                    hToolTip = GetLocalResourceObject("colPageCount.HeaderToolTip") == null ? "Pages" : GetLocalResourceObject("colPageCount.HeaderToolTip").ToString();
                    fldType = "7";
                    break;
                case "TRACKING":
                    dataFld = "xTrackValue";
                    headerText1 = GetLocalResourceObject("colTrackValue.HeaderText") == null ? "Tracking" : GetLocalResourceObject("colTrackValue.HeaderText").ToString();
                    hToolTip = GetLocalResourceObject("colTrackValue.HeaderToolTip") == null ? "Tracking" : GetLocalResourceObject("colTrackValue.HeaderToolTip").ToString();
                    fldType = "7";
                    break;
                case "STATUS":
                    dataFld = "xMsgStatus";
                    headerText1 = GetLocalResourceObject("colMsgStatus.HeaderText") == null ? "Status" : GetLocalResourceObject("colMsgStatus.HeaderText").ToString();
                    hToolTip = GetLocalResourceObject("colMsgStatus.HeaderToolTip") == null ? "Status" : GetLocalResourceObject("colMsgStatus.HeaderToolTip").ToString();
                    fldType = "10";
                    break;
                case "CALLERID":
                    dataFld = "xCallerID";
                    headerText1 = GetLocalResourceObject("colCallerID.HeaderText") == null ? "Caller ID" : GetLocalResourceObject("colCallerID.HeaderText").ToString();
                    hToolTip = GetLocalResourceObject("colCallerID.HeaderToolTip") == null ? "Caller ID" : GetLocalResourceObject("colCallerID.HeaderToolTip").ToString();
                    fldType = "10";
                    break;
                case "RECIPIENT":
                    dataFld = "xRecpList";
                    headerText1 = GetLocalResourceObject("colRecpList.HeaderText") == null ? "Recipient" : GetLocalResourceObject("colRecpList.HeaderText").ToString();
                    hToolTip = GetLocalResourceObject("colRecpList.HeaderToolTip") == null ? "Recipient" : GetLocalResourceObject("colRecpList.HeaderToolTip").ToString();
                    fldType = "13";
                    break;
                case "SUBJECT":
                    dataFld = "xSubject";
                    headerText1 = GetLocalResourceObject("colSubject.HeaderText") == null ? "Subject" : GetLocalResourceObject("colSubject.HeaderText").ToString();
                    hToolTip = GetLocalResourceObject("colSubject.HeaderToolTip") == null ? "Subject" : GetLocalResourceObject("colSubject.HeaderToolTip").ToString();
                    fldType = "";
                    break;
                // RoutingInfo sets no width, so fldType stays empty and its column gets no fixed
                // width.
                case "ROUTINGINFO":
                    dataFld = "xRouteInfo";
                    headerText1 = GetLocalResourceObject("colRouteInfo.HeaderText") == null ? "Routing Info" : GetLocalResourceObject("colRouteInfo.HeaderText").ToString();
                    hToolTip = GetLocalResourceObject("colRouteInfo.HeaderToolTip") == null ? "Routing Info" : GetLocalResourceObject("colRouteInfo.HeaderToolTip").ToString();
                    break;
            }
            // Any name not in the switch returns ",,,", since all four parts are still empty.
            return String.Format("{0},{1},{2},{3}", dataFld, fldType, headerText1, hToolTip);
        }

        /// <summary>
        /// Get current folder header
        /// </summary>
        /// <returns></returns>
        private string GetHeaders()
        {
            // The key is compared with each Folder element's name attribute in
            // MessageGridHeader.xml without regard to case.
            string headersFromFolder = GetFolderTextHeader();
            // Reads the file forward one node at a time. With XmlResolver set to null, no external
            // resources referenced by the document are resolved.
            XmlTextReader reader = new XmlTextReader(Server.MapPath("~/Common/Xml/MessageGridHeader.xml"));
            reader.XmlResolver = null;
            string fldName = "0";
            string pfHeaders = "";
            while (reader.Read())
            {
                // The first Folder whose name matches returns its headers at once. A
                // PersonalFolder entry met on the way is remembered, so any folder without an
                // entry of its own falls back to it. If neither exists, the result is an empty
                // string.
                if (reader.NodeType == XmlNodeType.Element && reader.Name.Trim().Equals("Folder"))
                {
                    fldName = reader.GetAttribute("name");
                    if (headersFromFolder.ToUpperInvariant().Equals(fldName.ToUpperInvariant()))
                    {
                        return reader.GetAttribute("headers");
                    }
                    else if ("PERSONALFOLDER".Equals(fldName.ToUpperInvariant()))
                    {
                        pfHeaders = reader.GetAttribute("headers");
                    }
                }
            }
            return pfHeaders;
        }

        /// <summary>
        /// Get folder header after querystring
        /// </summary>
        /// <returns></returns>
        private string GetFolderTextHeader()
        {
            // Turns folderID into the name looked up in the header XML. Every ID not listed, 1012
            // included, uses the PersonalFolder entry.
            string path = "";
            switch (folderID)
            {
                case 1001:
                    path = "inbox";        //Inbox 
                    break;
                case 1002:
                    path = "outbox";        //Outbox
                    break;
                case 1003:
                    path = "sent";      //Sent
                    break;
                case 1004:
                    path = "failed";     //Failed
                    break;
                case 1005:
                    path = "cancelled";     //Cancelled
                    break;
                case 1006:
                    path = "hold";     //Hold
                    break;
                case 1007:
                    path = "trash";      //Trash
                    break;
                case 1008:
                    path = "unrouted";      //Unrouted
                    break;
                case 1011:
                    path = "approval";      //Approval
                    break;
                default:
                    path = "PersonalFolder";
                    break;
            }
            return path;
        }

        /// <summary>
        /// Load refresh interval buttons
        /// </summary>
        private void LoadIntervalButtons()
        {
            // create Xml reader and load xml file
            XmlTextReader reader = new XmlTextReader(Server.MapPath("~/Common/Xml/RefreshInterval.xml"));
            // With XmlResolver set to null, the reader does not fetch external resources
            // referenced by the XML.
            reader.XmlResolver = null;
            string defaultValue = "0";
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name.Trim().ToUpperInvariant().Equals("ITEM"))
                {
                    if (!String.IsNullOrWhiteSpace(reader.GetAttribute("Selected")))
                    {
                        defaultValue = reader.GetAttribute("Value");
                    }
                    string hText = reader.GetAttribute("Text");
                    // Localizes the interval text. A "no auto" entry is replaced whole; otherwise
                    // the unit word is replaced in the lowercased text, so "30 Seconds" becomes
                    // "30 " plus the resource text. "minutes" is tested before "minute" so that a
                    // plural does not end as the singular resource followed by a stray "s".
                    if (hText.Trim().ToLowerInvariant().Contains("no auto"))
                    {
                        hText = GetGlobalResourceObject("Common", "IntervalNoAuto") == null ? hText : GetGlobalResourceObject("Common", "IntervalNoAuto").ToString().Trim();
                    }
                    else if (hText.Trim().ToLowerInvariant().Contains("seconds"))
                    {
                        hText = GetGlobalResourceObject("Common", "IntervalSeconds") == null ? hText : hText.ToLowerInvariant().Replace("seconds", GetGlobalResourceObject("Common", "IntervalSeconds").ToString().Trim());
                    }
                    else if (hText.Trim().ToLowerInvariant().Contains("minutes"))
                    {
                        hText = GetGlobalResourceObject("Common", "IntervalMinutes") == null ? hText : hText.ToLowerInvariant().Replace("minutes", GetGlobalResourceObject("Common", "IntervalMinutes").ToString().Trim());
                    }
                    else if (hText.Trim().ToLowerInvariant().Contains("minute"))
                    {
                        hText = GetGlobalResourceObject("Common", "IntervalMinute") == null ? hText : hText.ToLowerInvariant().Replace("minute", GetGlobalResourceObject("Common", "IntervalMinute").ToString().Trim());
                    }
                    // The value is a number of seconds. CommandName "5" sends clicks to the timer
                    // branch in tlbMenu_ButtonClick.
                    RadToolBarButton tlBntRefreshInt = new RadToolBarButton() { Value = reader.GetAttribute("Value").Trim(), ToolTip = hText, Text = hText, CommandName = "5" };
                    tlbbtnRefreshInt.Buttons.Add(tlBntRefreshInt);
                    // Lets each interval button update pnlTimer through an AJAX request, so the
                    // timer change reaches the page without a full postback.
                    ajxManager.AjaxSettings.AddAjaxSetting(tlBntRefreshInt, pnlTimer);
                }
            }

            //Default value
            defaultValue = authUser.DefaultRefreshInterval.ToString();
            // The grid shows the user's default interval as the split button's face, but only if a
            // button with that exact value exists.
            int defaultIdx = -1;
            if (!String.IsNullOrWhiteSpace(defaultValue))
            {
                RadToolBarItem defaultButton = tlbbtnRefreshInt.Buttons.FindButtonByValue(defaultValue) as RadToolBarItem;
                if (defaultButton != null)
                    defaultIdx = defaultButton.Index;
            }
            if (defaultIdx > -1)
            {
                tlbbtnRefreshInt.DefaultButtonIndex = defaultIdx;
                tlbbtnRefreshInt.EnableDefaultButton = true;
            }
            // "0" means no auto refresh. Any other value is in seconds, so "60" gives an interval
            // of 60000 ms.
            if (defaultValue.Equals("0"))
            {
                tmRefresh.Enabled = false;
            }
            else
            {
                tmRefresh.Enabled = true;
                tmRefresh.Interval = Convert.ToInt32(TimeSpan.FromSeconds(Convert.ToDouble(defaultValue)).TotalMilliseconds);
            }
        }

        /// <summary>
        /// Mark the msg as read
        /// </summary>
        /// <param name="ids"></param>
        private void MarkMsgAsRead(string ids)
        {
            // ids arrives as "messageID|userMsgID" after the "1:" prefix is removed. For example,
            // "123|456" gives MessageID 123 and UserMsgID 456. Fewer than two parts, or
            // non-numeric text, fall to the general catch and show the message on the label.
            try
            {
                string[] strIDs = ids.Split(new char[] { '|' });
                // Each action creates a new user manager and copies the delegate IDs onto it, so
                // the action is recorded against the delegator when one is set.
                IUserManager userMger = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                if (delegatorID > 0)
                {
                    userMger.DelegatorID = delegatorID;
                    userMger.DelgProfileID = delgProID;
                }
                Owner ownerEty = new Owner() { MessageID = Convert.ToInt64(strIDs[0].Trim()), UserMsgID = Convert.ToInt64(strIDs[1].Trim()) };
                userMger.MarkMsgAsRead(ownerEty);
            }
            catch (FXCException fxcEx)
            {
                HandleException(fxcEx, labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
            }
        }

        /// <summary>
        /// Print selected messages locally
        /// </summary>
        private void PrintLocal()
        {
            // Only rows selected on the posted page are printed. IDs kept in ViewState for other
            // pages are not read here.
            try
            {
                IUserManager userMger = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                if (delegatorID > 0)
                {
                    userMger.DelegatorID = delegatorID;
                    userMger.DelgProfileID = delgProID;
                }
                var msgIDs = new List<long>();
                foreach (GridDataItem gdi in grdMsg.SelectedItems)
                {
                    msgIDs.Add(Convert.ToInt64(gdi["xMessageID"].Text.Trim()));
                }
                // All chosen messages come back as one TIFF byte array.
                byte[] imgByte = userMger.PrintMsgListLocal(msgIDs, DownloadFileType.SingleTiff, false);
                // The bytes are sent as a file download named image.tif. The length header lets
                // the browser know the full size.
                System.Web.HttpResponse resp = System.Web.HttpContext.Current.Response;
                resp.AddHeader("Content-Type", "image/tiff");
                resp.AddHeader("Content-Disposition", "attachment; filename=image.tif");
                Response.AddHeader("Content-Length", imgByte.Length.ToString());
                resp.BinaryWrite(imgByte);
                resp.Flush();
                // Ending the response stops the page at this point, so the selection save and
                // Rebind at the end of tlbMenu_ButtonClick do not run for a print.
                resp.End();
            }
            catch (FXCException fxcEx)
            {
                HandleException(fxcEx, labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
            }
        }

        /// <summary>
        /// Get selected owner messages
        /// </summary>
        /// <returns></returns>
        private List<Owner> GetSelectedOwnerMsg()
        {
            // Builds an owner entry for each row selected on the current page from its hidden
            // xUserMsgID and xMessageID cells. The list is empty if no row is selected.
            List<Owner> selectedOwnMsgs = new List<Owner>();
            foreach (GridDataItem gdi in grdMsg.SelectedItems)
            {
                selectedOwnMsgs.Add(new Owner() { UserMsgID = Convert.ToInt64(gdi["xUserMsgID"].Text.Trim()), MessageID = Convert.ToInt64(gdi["xMessageID"].Text.Trim()) });
            }
            return selectedOwnMsgs;
        }

        /// <summary>
        /// Reply approval
        /// </summary>
        private void ReplyApproval(bool approved)
        {
            // Approval rows are keyed by xApprovalReqID, and every selected request is sent in a
            // single approve or disapprove call.
            try
            {
                IUserManager userMger = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                if (delegatorID > 0)
                {
                    userMger.DelegatorID = delegatorID;
                    userMger.DelgProfileID = delgProID;
                }
                List<long> appReqs = new List<long>();
                foreach (GridDataItem gdi in grdMsg.SelectedItems)
                {
                    appReqs.Add(Convert.ToInt64(gdi["xApprovalReqID"].Text.Trim()));
                }
                if(approved)
                    userMger.ApproveMsgList(appReqs);
                else
                    userMger.DisapproveMsgList(appReqs);
            }
            catch (FXCException fxcEx)
            {
                HandleException(fxcEx, labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
            }
        }

        /// <summary>
        /// Perform message action
        /// </summary>
        /// <param name="action"></param>
        private void PerformMsgAction(int action)
        {
            // The action code is the toolbar item's value. Codes 100 to 122 map to the named list
            // operations, and 115 moves the selection to the inbox. Any other code is taken as a
            // target folder ID: a move drop-down entry passes its data source key, or 0 for System
            // Assigned.
            try
            {
                IUserManager userMger = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                if (delegatorID > 0)
                {
                    userMger.DelegatorID = delegatorID;
                    userMger.DelgProfileID = delgProID;
                }
                List<Owner> ownerEtys = GetSelectedOwnerMsg();
                switch (action)
                {
                    case 100: //MoveToTrash
                        userMger.MoveMsgListToTrash(ownerEtys);
                        break;
                    case 101: //Delete 
                        userMger.DeleteMsgList(ownerEtys);
                        break;
                    case 102: //Delete Permanently
                        userMger.DeleteMsgListPermanently(ownerEtys);
                        break;
                    case 104: //Resend
                        userMger.ResendMsgList(ownerEtys);
                        break;
                    case 105: //Retry Failed
                        userMger.RetryFailedMsgList(ownerEtys);
                        break;
                    case 106: //Cancel
                        // Cancelling returns file paths, which are then handed to Msg.CancelFax in
                        // the same step.
                        List<string> faxClientFilePaths = userMger.CancelMsgList(ownerEtys);
                        Msg.CancelFax(faxClientFilePaths);
                        break;
                    case 107: //Pause
                        userMger.PauseMsgList(ownerEtys);
                        break;
                    case 108: //Resume
                        userMger.ResumeMsgList(ownerEtys);
                        break;
                    case 114: //RetryFailedNotification
                        userMger.RetryMsgFailedNotifyList(ownerEtys);
                        break;
                    case 121: //Mark as Read
                        userMger.MarkMsgListAsRead(ownerEtys);
                        break;
                    case 122: //Mark as Unread
                        userMger.MarkMsgListAsUnread(ownerEtys);
                        break;
                    case 115:
                        // Code 115 moves to the folder given by Common.Folder.InBox, converted to
                        // its numeric value.
                        userMger.MoveMsgListToFolder(ownerEtys, Convert.ToInt32(Common.Folder.InBox));
                        break;
                    default:
                        userMger.MoveMsgListToFolder(ownerEtys, action);
                        break;
                }
            }
            catch (FXCException fxcEx)
            {
                HandleException(fxcEx, labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
            }
        }

        /// <summary>
        /// Get messages based on current folder
        /// </summary>
        /// <returns></returns>
        private DataTable GetMsgDt(out int pageNum)
        {
            // Returns the same page data as grdMsg_NeedDataSource and reports through pageNum the
            // page actually fetched, but without the reset to page 1 or the column hiding.
            IGridRetrieval gridRetr = ProviderBP.CreateGridRetrieval(delegatorID > 0 ? delegatorID : authUser.UserID);
            pageNum = grdMsg.CurrentPageIndex + 1;
            DataTable dt = new DataTable();
            RadTextBox rtxt = ((RadTextBox)tlbbtnSearch.FindControl("txtQSearch"));
            if (folderID == 1011)        //Approval
            {
                dt = gridRetr.GetApprovalMsgDt(appFilter, rtxt.Text.Trim(), pageNum, grdMsg.PageSize, OrderByField, OrderBySort);
                // A later page that comes back empty is queried once more using CurrentPageIndex
                // as the page number. For example, an empty page 4 (index 3) is retried as page 3.
                if (dt.Rows.Count == 0 && pageNum > 1)
                {
                    pageNum = grdMsg.CurrentPageIndex;
                    dt = gridRetr.GetApprovalMsgDt(appFilter, rtxt.Text.Trim(), pageNum, grdMsg.PageSize, OrderByField, OrderBySort);
                }
                // The client keys match the row keys used elsewhere: the approval request ID here,
                // and the user message ID with the read flag for other folders.
                grdMsg.MasterTableView.ClientDataKeyNames = new string[] { "xMessageID", "xApprovalReqID" };
            }
            else
            {
                dt = gridRetr.GetUserMsgDt(pageNum, grdMsg.PageSize, OrderByField, OrderBySort, folderID, rtxt.Text.Trim());
                if (dt.Rows.Count == 0 && pageNum > 1)
                {
                    pageNum = grdMsg.CurrentPageIndex;
                    dt = gridRetr.GetUserMsgDt(pageNum, grdMsg.PageSize, OrderByField, OrderBySort, folderID, rtxt.Text.Trim());
                }
                grdMsg.MasterTableView.ClientDataKeyNames = new string[] { "xMessageID", "xUserMsgID", "xIsRead" };
            }

            // The added column holds the localized status text. It is filled only when the status
            // ID and error-info columns are also present; otherwise it stays empty.
            dt.Columns.Add("xMsgStatusDesc");
            foreach (DataRow dr in dt.Rows)
            {
                if (dt.Columns.Contains("xMsgStatus") && dt.Columns.Contains("xMsgStatusID") && dt.Columns.Contains("xMsgStatusErrInfo"))
                    dr["xMsgStatusDesc"] = Localize.MessageStatus(Convert.ToInt32(dr["xMsgStatusID"].ToString().Trim()), dr["xMsgStatusErrInfo"].ToString().Trim());
            }
            return dt;
        }

        /// <summary>
        /// Check grid selection and add to selected items
        /// </summary>
        private void CheckGrdSelection()
        {
            // Merges the current page's checkbox state into the ViewState list so that selections
            // on other pages are kept. Rows not on this page are never touched.
            List<long> selectedItems = SelectedItems;
            foreach (GridDataItem gdi in grdMsg.Items)
            {
                // Uses the same key rule as grdMsg_ItemDataBound, so saved selections can be
                // matched again when rows are bound.
                long dataKey = folderID == 1011 ? Convert.ToInt64(gdi["xApprovalReqID"].Text.Trim()) : Convert.ToInt64(gdi["xUserMsgID"].Text.Trim());
                // Worked case: with saved [5, 9] and page rows 5 (unchecked) and 7 (checked), 5 is
                // found unchecked and removed, and 7 is not found and is added, giving [9, 7].
                // Duplicates are not added because a found key is never added again.
                int isAlreadySelected = 0; // 0: not found; 1: selected; 2; not selected
                foreach (long i in selectedItems)
                {
                    if (dataKey == i)
                    {
                        if (gdi.Selected)
                        {
                            isAlreadySelected = 1;
                        }
                        else
                        {
                            isAlreadySelected = 2;
                        }
                        break;
                    }
                }

                if (isAlreadySelected == 2)
                    selectedItems.Remove(dataKey);
                else if (isAlreadySelected == 0 && gdi.Selected)
                    selectedItems.Add(dataKey);
            }

            // Written back because the getter returns a new, unsaved list while ViewState holds
            // none.
            SelectedItems = selectedItems;
        }
        #region View State
        /// <summary>
        /// Returns an empty list when nothing is saved. Changes to that list are lost unless it is
        /// assigned back through the setter.
        /// </summary>
        List<long> SelectedItems
        {
            get
            {
                object objSelectedItems = ViewState["SelectedItems"];
                if (objSelectedItems == null)
                    return new List<long>();
                else
                    return (List<long>)objSelectedItems;
            }
            set
            {
                ViewState["SelectedItems"] = value;
            }
        }
        /// <summary>
        /// Defaults to page 1 when nothing is stored.
        /// </summary>
        int PageNum
        {
            get
            {
                object objpn = ViewState["PageNum"];
                if (objpn == null)
                    return 1;
                else
                    return (int)objpn;
            }
            set
            {
                ViewState["PageNum"] = value;
            }
        }
        /// <summary>
        /// Returns an empty table when nothing is stored, or when the stored object is not a
        /// DataTable.
        /// </summary>
        DataTable MsgDt
        {
            get
            {
                object objpn = ViewState["MsgDt"];
                if (objpn == null)
                    return new DataTable();
                else
                    return (objpn as DataTable);
            }
            set
            {
                ViewState["MsgDt"] = value;
            }
        }
        #endregion

        /// <summary>
        /// The selection is saved before Rebind so that checked rows on the visible page are still
        /// selected after the refresh.
        /// </summary>
        protected void tmRefresh_Tick(object sender, EventArgs e)
        {
            CheckGrdSelection();
            grdMsg.Rebind();
        }

        /// <summary>
        /// Two argument forms are handled: "1:" followed by message IDs marks one message as read,
        /// and "label" followed by text shows that text as a non-error label, so "labelSaved" shows
        /// "Saved". The "1:" prefix must match exactly, while "label" is matched without regard to
        /// case. Both forms, and any other argument, end in a selection save and a rebind.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument.Trim().StartsWith("1:"))
            {
                string ids = e.Argument.Remove(0, 2).Trim();
                MarkMsgAsRead(ids);
            }
            else if (e.Argument.Trim().ToLowerInvariant().StartsWith("label"))
            {
                string strlabel = e.Argument.Trim().Substring("label".Length);
                if (!string.IsNullOrWhiteSpace(strlabel))
                    labeling.SetLabel(strlabel, false);
            }

            CheckGrdSelection();
            grdMsg.Rebind();
        }

        protected void grdMsg_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            // The built-in sort is cancelled because rows come back already sorted from the
            // retrieval call. The single sort expression kept on the table lets the grid show the
            // sort indicator on the chosen column.
            e.Canceled = true;
            OrderByField = e.SortExpression;
            // Maps the grid's three sort states onto OrderBy; "no sort" becomes None.
            OrderBySort = e.NewSortOrder == GridSortOrder.Descending ? OrderBy.Descending : e.NewSortOrder == GridSortOrder.Ascending ? OrderBy.Ascending : OrderBy.None;
            GridSortExpression expression = new GridSortExpression();
            expression.SortOrder = e.NewSortOrder;
            expression.FieldName = e.SortExpression;
            grdMsg.MasterTableView.SortExpressions.Clear();
            grdMsg.MasterTableView.SortExpressions.AddSortExpression(expression);
            grdMsg.Rebind();
        }

        protected void grdMsg_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                // The folder caption comes from the "folder" query value, HTML-encoded before it
                // is shown.
                Label lblFolder = ((Label)tlbbtnFolderName.FindControl("lblFolder"));
                lblFolder.Text = Server.HtmlEncode(Request.QueryString["folder"]);

                //New message number, not in approval folder
                if (folderID != 1011)
                {
                    // Except in approval, the count of new messages is appended to the caption, so
                    // 3 new messages in Inbox show as "Inbox (3)". Nothing is added when the count
                    // is 0.
                    IObjRetrieval objRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    int newMsgCount = objRetr.GetNewMsgCount(folderID, delegatorID);
                    if (newMsgCount > 0)
                    {
                        lblFolder.Text = String.Format("{0} ({1})", lblFolder.Text.Trim(), newMsgCount.ToString());
                    }
                }

                // Retrieval runs as the delegator when one is set, so the grid shows that user's
                // folder.
                IGridRetrieval gridRetr = ProviderBP.CreateGridRetrieval(delegatorID > 0 ? delegatorID : authUser.UserID);
                int pageNum = grdMsg.CurrentPageIndex + 1;
                DataTable dt = new DataTable();
                RadTextBox rtxt = ((RadTextBox)tlbbtnSearch.FindControl("txtQSearch"));

                if (folderID == 1011)        //Approval
                {
                    // Approval rows have no print, save, notify or forward state, so those icon
                    // columns are hidden when the grid has them.
                    GridColumn cellPrn = grdMsg.Columns.FindByUniqueName("print");
                    GridColumn cellSave = grdMsg.Columns.FindByUniqueName("save");
                    GridColumn cellNotify = grdMsg.Columns.FindByUniqueName("notify");
                    GridColumn cellFwd = grdMsg.Columns.FindByUniqueName("forward");
                    if (cellPrn != null)
                        cellPrn.Display = false;
                    if (cellSave != null)
                        cellSave.Display = false;
                    if (cellNotify != null)
                        cellNotify.Display = false;
                    if (cellFwd != null)
                        cellFwd.Display = false;

                    dt = gridRetr.GetApprovalMsgDt(appFilter, rtxt.Text.Trim(), pageNum, grdMsg.PageSize, OrderByField, OrderBySort);
                    // When a later page comes back empty, one more query runs with
                    // CurrentPageIndex as the one-based page number. From index 2 (page 3),
                    // that asks for page 2.
                    if (dt.Rows.Count == 0 && pageNum > 1)
                    {
                        pageNum = grdMsg.CurrentPageIndex;
                        dt = gridRetr.GetApprovalMsgDt(appFilter, rtxt.Text.Trim(), pageNum, grdMsg.PageSize, OrderByField, OrderBySort);
                    }
                    grdMsg.MasterTableView.ClientDataKeyNames = new string[] { "xMessageID", "xApprovalReqID"};
                }
                else
                {
                    dt = gridRetr.GetUserMsgDt(pageNum, grdMsg.PageSize, OrderByField, OrderBySort, folderID, rtxt.Text.Trim());
                    // Same retry as in the approval branch: an empty later page is queried again
                    // one page earlier.
                    if (dt.Rows.Count == 0 && pageNum > 1)
                    {
                        pageNum = grdMsg.CurrentPageIndex;
                        dt = gridRetr.GetUserMsgDt(pageNum, grdMsg.PageSize, OrderByField, OrderBySort, folderID, rtxt.Text.Trim());
                    }
                    grdMsg.MasterTableView.ClientDataKeyNames = new string[] { "xMessageID", "xUserMsgID", "xIsRead" };
                }

                // Past the last page the grid resets to the first below, so fetch page 1 now unless it is the page fetched.
                if (pageNum > 1 && pageNum > Math.Ceiling(Convert.ToDouble(gridRetr.ItemCount) / Convert.ToDouble(grdMsg.PageSize)))
                {
                    // Example: 45 items at 20 per page give 3 pages, so a pageNum of 4 triggers a
                    // fetch of page 1, matching the index reset below.
                    if (folderID == 1011) dt = gridRetr.GetApprovalMsgDt(appFilter, rtxt.Text.Trim(), 1, grdMsg.PageSize, OrderByField, OrderBySort);
                    else dt = gridRetr.GetUserMsgDt(1, grdMsg.PageSize, OrderByField, OrderBySort, folderID, rtxt.Text.Trim());
                }

                // The status description is filled as in GetMsgDt, from the status ID and error
                // info when those columns exist.
                dt.Columns.Add("xMsgStatusDesc");
                foreach (DataRow dr in dt.Rows)
                {
                    if (dt.Columns.Contains("xMsgStatus") && dt.Columns.Contains("xMsgStatusID") && dt.Columns.Contains("xMsgStatusErrInfo"))
                        dr["xMsgStatusDesc"] = Localize.MessageStatus(Convert.ToInt32(dr["xMsgStatusID"].ToString().Trim()), dr["xMsgStatusErrInfo"].ToString().Trim());
                }

                grdMsg.DataSource = dt;
                // The virtual count drives the pager for server-side paging, since the data source
                // holds only one page.
                grdMsg.VirtualItemCount = gridRetr.ItemCount;
                // Moves the grid back to the first page whenever the fetched page number is past
                // the last page, so the page index agrees with the rows just fetched.
                if (pageNum > Math.Ceiling(Convert.ToDouble(gridRetr.ItemCount) / Convert.ToDouble(grdMsg.PageSize)))
                    grdMsg.CurrentPageIndex = 0;
            }
            catch (FXCException fxcEx)
            {
                // On any failure the grid is bound to an empty table, so it still renders, and the
                // error is shown on the label.
                grdMsg.DataSource = new DataTable();
                HandleException(fxcEx, labeling);
            }
            catch (Exception ex)
            {
                grdMsg.DataSource = new DataTable();
                labeling.SetLabel(ex.Message, true);
            }
        }

        protected void grdMsg_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem gdi = (GridDataItem)e.Item;
                // The view icon opens the viewer with message ID, row index, user message ID and
                // approval request ID, one of the last two left empty. For a normal row with
                // message 10, user message 20 and index 0, this gives ShowMsgViewer('10','0',
                // '20', '').
                Image imgView = (gdi["view"].Controls[0] as Image);
                imgView.Attributes.Add("onclick", String.Format("ShowMsgViewer('{0}','{1}', {2})", gdi["xMessageID"].Text.Trim(), e.Item.ItemIndex, String.Format("'{0}', '{1}'", folderID == 1011 ? string.Empty : gdi["xUserMsgID"].Text.Trim(), folderID == 1011 ? gdi["xApprovalReqID"].Text.Trim() : string.Empty)));
                imgView.Style.Add("cursor", "pointer");
                // Status icons are set only outside approval, where those columns are hidden.
                if (folderID != 1011)
                {
                    Image imgPrint = (gdi["print"].Controls[0] as Image);
                    Image imgSave = (gdi["save"].Controls[0] as Image);
                    Image imgUser = (gdi["notify"].Controls[0] as Image);
                    Image imgFwd = (gdi["forward"].Controls[0] as Image);

                    // Flags are compared as text with "FALSE" without regard to case, so a cell
                    // holding "False" makes the row bold as unread.
                    if (gdi["xIsRead"].Text.ToUpperInvariant().Equals(false.ToString().ToUpperInvariant()))
                    {
                        gdi.Font.Bold = true;
                    }
                    else
                    {
                        gdi.Font.Bold = false;
                    }
                    string strTooltip = GetLocalResourceObject("colViewMsg.ToolTip") == null ? "View Message" : GetLocalResourceObject("colViewMsg.ToolTip").ToString();
                    gdi["view"].ToolTip = strTooltip;
                    // A false flag swaps in the mono icon and the "not" tooltip. Otherwise the
                    // image from the markup stays, and only the tooltip is set.
                    if (gdi["xIsPrinted"].Text.ToUpperInvariant().Equals(false.ToString().ToUpperInvariant()))
                    {
                        imgPrint.ImageUrl = "~/Images/print_mono.gif";
                        strTooltip = GetLocalResourceObject("colNotPrinted.ToolTip") == null ? "Not Printed" : GetLocalResourceObject("colNotPrinted.ToolTip").ToString();
                        gdi["print"].ToolTip = strTooltip;
                    }
                    else
                    {
                        strTooltip = GetLocalResourceObject("colPrinted.ToolTip") == null ? "Printed" : GetLocalResourceObject("colPrinted.ToolTip").ToString();
                        gdi["print"].ToolTip = strTooltip;
                    }

                    if (gdi["xIsSave"].Text.ToUpperInvariant().Equals(false.ToString().ToUpperInvariant()))
                    {
                        imgSave.ImageUrl = "~/Images/save_mono.gif";
                        strTooltip = GetLocalResourceObject("colNotSaved.ToolTip") == null ? "Not Saved" : GetLocalResourceObject("colNotSaved.ToolTip").ToString();
                        gdi["save"].ToolTip = strTooltip;
                    }
                    else
                    {
                        strTooltip = GetLocalResourceObject("colSaved.ToolTip") == null ? "Saved" : GetLocalResourceObject("colSaved.ToolTip").ToString();
                        gdi["save"].ToolTip = strTooltip;
                    }

                    if (gdi["xIsForwarded"].Text.ToUpperInvariant().Equals(false.ToString().ToUpperInvariant()))
                    {
                        imgFwd.ImageUrl = "~/Images/forward_msg_mono.gif";
                        strTooltip = GetLocalResourceObject("colNotForwarded.ToolTip") == null ? "Not Forwarded" : GetLocalResourceObject("colNotForwarded.ToolTip").ToString();
                        gdi["forward"].ToolTip = strTooltip;
                    }
                    else
                    {
                        strTooltip = GetLocalResourceObject("colForwarded.ToolTip") == null ? "Forwarded" : GetLocalResourceObject("colForwarded.ToolTip").ToString();
                        gdi["forward"].ToolTip = strTooltip;
                    }

                    if (gdi["xWithNotification"].Text.ToUpperInvariant().Equals(false.ToString().ToUpperInvariant()))
                    {
                        imgUser.ImageUrl = "~/Images/user_info_mono.gif";
                        strTooltip = GetLocalResourceObject("colNotNotified.ToolTip") == null ? "Not Notified" : GetLocalResourceObject("colNotNotified.ToolTip").ToString();
                        gdi["notify"].ToolTip = strTooltip;
                    }
                    else
                    {
                        strTooltip = GetLocalResourceObject("colNotified.ToolTip") == null ? "Notified" : GetLocalResourceObject("colNotified.ToolTip").ToString();
                        gdi["notify"].ToolTip = strTooltip;
                    }
                }
                // Rows whose key is in the saved selection are checked again as they bind. This is
                // the counterpart of CheckGrdSelection and uses the same key rule.
                if (SelectedItems.Count > 0)
                {
                    long dataKey = folderID == 1011 ? Convert.ToInt64(gdi["xApprovalReqID"].Text.Trim()) : Convert.ToInt64(gdi["xUserMsgID"].Text.Trim());
                    foreach (long i in SelectedItems)
                    {
                        if (i == dataKey)
                        {
                            gdi.Selected = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The new search term is read from txtQSearch during the rebind, and the selection is
        /// saved first so it is kept.
        /// </summary>
        protected void txtQSearch_TextChanged(object sender, EventArgs e)
        {
            CheckGrdSelection();
            grdMsg.Rebind();
        }

        /// <summary>
        /// Menu ActionButtons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Every toolbar item's value must be an integer. A non-numeric value throws here,
            // before any action runs.
            int actionValue = Convert.ToInt32((e.Item as ControlItem).Value);
            switch (actionValue)
            {
                case (int)Common.MenuCommand.None:
                    break;
                case (int)Common.MenuCommand.MoveToTrash:
                case (int)Common.MenuCommand.Delete:
                case (int)Common.MenuCommand.DeletePermantently:
                case (int)Common.MenuCommand.Resend:
                case (int)Common.MenuCommand.RetyFailed:
                case (int)Common.MenuCommand.Cancel:
                case (int)Common.MenuCommand.Pause:
                case (int)Common.MenuCommand.Resume:
                case (int)Common.MenuCommand.RetryFailedNotification:
                // Each of these commands goes to PerformMsgAction with its numeric value as the
                // action code.
                case (int)Common.MenuCommand.NotSpam:
                case (int)Common.MenuCommand.MarkAsRead:
                case (int)Common.MenuCommand.MarkAsUnRead:
                    PerformMsgAction(actionValue);
                    break;
                case (int)Common.MenuCommand.PrintLocal:
                    PrintLocal();
                    break;
                case (int)Common.MenuCommand.Approve:
                    ReplyApproval(true);
                    break;
                case (int)Common.MenuCommand.Disapprove:
                    ReplyApproval(false);
                    break;
                // The filter commands only change appFilter. The value is saved below and used by
                // the rebind that follows.
                case (int)Common.MenuCommand.Filter_All:
                    appFilter = ApprovalFilter.All;
                    break;
                case (int)Common.MenuCommand.Filter_AwaitApproval:
                    appFilter = ApprovalFilter.AwaitingOnly;
                    break;
                case (int)Common.MenuCommand.Filter_Approved:
                    appFilter = ApprovalFilter.ApprovedOnly;
                    break;
                case (int)Common.MenuCommand.Filter_Disapproved:
                    appFilter = ApprovalFilter.DisapprovedOnly;
                    break;
                case (int)Common.MenuCommand.Filter_Canceled:
                    appFilter = ApprovalFilter.ExceptDisApproved;
                    break;
                default:
                    // Buttons added in code end up here. CommandName "5" changes the refresh
                    // timer, with the value in seconds, and "7" moves the selection to the folder
                    // whose ID is the value, with 0 meaning System Assigned.
                    if (((RadToolBarButton)e.Item).CommandName.Trim().Equals("5"))
                    {
                        if (actionValue == 0)
                        {
                            tmRefresh.Enabled = false;
                        }
                        else
                        {
                            tmRefresh.Enabled = true;
                            // Seconds become milliseconds, so 30 gives a 30000 ms interval.
                            tmRefresh.Interval = Convert.ToInt32(TimeSpan.FromSeconds(Convert.ToDouble(actionValue)).TotalMilliseconds);
                        }
                    }
                    else if (((RadToolBarButton)e.Item).CommandName.Trim().Equals("7"))             //Move Folder
                    {
                        PerformMsgAction(actionValue);
                    }
                    break;
            }

            // Saved on every click, not only on filter clicks, so the current filter survives the
            // next postback.
            ViewState["appFilter"] = (int)appFilter;
            // Saving the selection before Rebind keeps the rows checked on this page across the
            // reload that shows the action's result.
            CheckGrdSelection();
            grdMsg.Rebind();
        }
    }
}
