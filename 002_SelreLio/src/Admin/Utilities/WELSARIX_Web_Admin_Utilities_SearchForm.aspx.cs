/*
 * Runs an admin search page that finds messages across a domain tree and lists them in a grid with
 * paging and sorting done on the server. Page_Load fills the domain tree and date formats. The
 * grid's data handler then builds filters from the form controls and asks the grid retrieval
 * provider for one page of rows. Sort state lives in ViewState so each rebind can pass it back to
 * the query. Toolbar buttons either clear the filters or run a bulk action on the selected rows
 * through the admin manager and then rebind. An AJAX request handler shows client-sent
 * notifications and rebinds as well.
 */
using System;
using System.Collections.Generic;
using FXC3;
using FXC3.BL.UT;
using FXC3.BP;
using FXC3.Entity.Msg;
using Telerik.Web.UI;
using System.Data;
using System.Drawing;
using System.Web.UI.WebControls;


namespace SelreLio.Admin.Utilities
{
    public partial class Admin_Utilities_SearchForm : AdminManagementBase //System.Web.UI.Page
    {
        #region Private Member
        /// <summary>
        /// Set only during the current request, on first load or by Reset. While true,
        /// grdSearch_NeedDataSource skips the search and binds an empty table.
        /// </summary>
        private bool reset = false;
        /// <summary>
        /// Lives inside the first item of the ddlDomain combo box. Page_Load looks it up on every
        /// request, so the grid handler and Reset can use it later in the same request.
        /// </summary>
        private RadTreeView tvDomain;
        #endregion
        #region Properties
        /// <summary>
        /// Sort column passed to the search, kept in ViewState so it survives postbacks. Empty
        /// string when no sort has been chosen yet.
        /// </summary>
        private string OrderByField
        {
            get
            {
                Object obj = ViewState["orderByField"];
                if (obj == null)
                    return string.Empty;
                else
                    return (string)obj;
            }
            set { ViewState["orderByField"] = value; }
        }

        /// <summary>
        /// Sort direction passed to the search along with OrderByField. NONE until a header sort
        /// sets it.
        /// </summary>
        private OrderBy OrderBySort
        {
            get
            {
                Object obj = ViewState["OrderBySort"];
                if (obj == null)
                    return OrderBy.NONE;
                else
                    return (OrderBy)obj;
            }
            set { ViewState["OrderBySort"] = value; }
        }
        #endregion

        
        //Module Area type: ADMIN
        //Auth Level: ADMIN
        //Function Description: Search for faxes from the main directory for troubleshooting purposes, etc.

        #region Page Event Handle
        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Must run on postbacks too, because tvDomain is a plain field and is null at the
                // start of each request.
                tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                if (!Page.IsPostBack)
                {
                    // Uses the first general ('G') date-time pattern of the user's culture, so
                    // both pickers show dates the way that user reads them.
                    dtpFrom.DateInput.DisplayDateFormat = authUser.Culture.DateTimeFormat.GetAllDateTimePatterns('G')[0];
                    dtpTo.DateInput.DisplayDateFormat = authUser.Culture.DateTimeFormat.GetAllDateTimePatterns('G')[0];

                    // The domain list comes back as XML that the tree loads directly, scoped by
                    // the signed-in user's domain.
                    FXC3.BP.IF.Retr.IXmlRetrieval retr = FXC3.BP.ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    tvDomain.LoadXml(retr.GetDomainList());                                 

                    // Preselects the user's own domain only if it is in the loaded tree. Otherwise
                    // no node is selected.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    
                    // The first grid bind on initial load then returns an empty table instead of
                    // running a search.
                    reset = true;
                    grdSearch.PageSize = authUser.DefaultPageSize;
                    
                    // 155 px is the minimum list width. Each item's text is measured, and a wider
                    // one raises the width.
                    int MaxDomainWidth = 155; //defalt value
                    foreach (RadComboBoxItem ddlItem in ddlDomain.Items) //calculate the DDL Drop Down Width by finding the longest domain name
                    {
                        int TxtWidth=TextWidth(ddlItem.Text);
                        if (TxtWidth > MaxDomainWidth)
                        {
                            MaxDomainWidth = TxtWidth;
                        }
                    }
                    // Adds 30 px of padding. For example, a longest name measuring 200 px gives a
                    // 230 px list, and names all under 155 px give 185 px.
                    MaxDomainWidth += 30;//add more width
                    ddlDomain.DropDownWidth = Unit.Pixel(MaxDomainWidth);                    
                }
            }
            catch (FXCException fxE)
            {
                // Framework errors are shown through the notification control. Any other exception
                // is rethrown.
                HandleException(fxE, notification);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #endregion

        #region Controls Event Handle

        #region Grid
        #region grdSearch_SortCommand
        protected void grdSearch_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            // Cancels the grid's own sort, so rows are ordered only by the server query through
            // the stored field and direction.
            e.Canceled = true;
            OrderByField = e.SortExpression;
            // Maps the grid's order to the search enum. Any state other than ascending or
            // descending, such as removing the sort, becomes NONE.
            OrderBySort = e.NewSortOrder == GridSortOrder.Ascending ? OrderBy.ASCENDING : e.NewSortOrder == GridSortOrder.Descending ? OrderBy.DESCENDING : OrderBy.NONE ;
            GridSortExpression sortExpression = new GridSortExpression();
            sortExpression.SortOrder = e.NewSortOrder;
            sortExpression.FieldName = e.SortExpression;
            // Replaces any earlier expression, so only one sort column is ever active.
            grdSearch.MasterTableView.SortExpressions.Clear();
            grdSearch.MasterTableView.SortExpressions.AddSortExpression(sortExpression);
            grdSearch.Rebind();
        }
        #endregion
        
        #region grdSearch_NeedDataSource
        /// <summary>
        /// Supplies one server-side page at a time. The grid gets VirtualItemCount from the
        /// provider, so the pager can show every page while holding only the current rows.
        /// </summary>
        protected void grdSearch_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                FXC3.BP.IF.Retr.IGridRetrieval retr = FXC3.BP.ProviderBP.CreateGridRetrieval(authUser.UserID);
                // The grid's page index counts from 0 and the search counts from 1. Grid index 2
                // asks for page 3.
                int currentPageIndex = grdSearch.CurrentPageIndex + 1;
                DataTable dt = new DataTable();
                if (!reset)
                {
                    // Defaults for the basic form: the user's own domain, subdomains included, no
                    // date range, any type, and BOTH for each yes/no filter. Sender, number,
                    // tracking, fax number and subject always come from their text boxes.
                    long P_DomainID = authUser.DomainID;
                    bool P_IncludeSubDomain = true;
                    string P_Sender = txtMsgUser.Text.Trim();
                    bool P_SenderExactMatch = chkMsgUser.Checked;
                    string P_StartDate = string.Empty;
                    string P_EndDate = string.Empty;
                    string P_MessageNum = txtMsgNum.Text.Trim();
                    bool P_MessageNumExactMatch = chkMsgNum.Checked;
                    string P_TrackingNumber = txtMsgTrack.Text.Trim();
                    bool P_TrackingNumberExactMatch = chkMsgTrack.Checked;
                    string P_ToFax = string.Empty;
                    bool P_ToFaxExactMatch = false;
                    string P_DialDID = txtMsgFaxNum.Text.Trim();
                    bool P_DialDIDExactMatch = chkMsgFaxNum.Checked;
                    string P_Email = string.Empty;
                    bool P_EmailExactMatch = false;
                    string P_CSID = string.Empty;
                    bool P_CSIDExactMatch = false;
                    string P_Subject = txtMsgSub.Text.Trim();
                    bool P_SubjectExactMatch = chkMsgSub.Checked;
                    string P_Content = string.Empty;
                    MsgType P_Type = MsgType.NONE;
                    YesNoOption P_Failed = YesNoOption.BOTH;
                    YesNoOption P_Held = YesNoOption.BOTH;
                    string P_RoutingInfo = string.Empty;
                    bool P_RoutingInfoExactMatch = false;
                    YesNoOption P_Print = YesNoOption.BOTH;
                    YesNoOption P_Save = YesNoOption.BOTH;

                    // When the hidden field holds "0", the remaining filters are read from their
                    // controls and replace the defaults above.
                    if (hfBasic.Value.Trim().Equals("0"))
                    {
                        // Throws if no tree node is selected. That exception falls to the general
                        // catch, which shows its message and binds an empty table.
                        P_DomainID = Convert.ToInt64(tvDomain.SelectedNode.Value.Trim());
                        // The dropdown value is an integer, and any non-zero value means include
                        // subdomains.
                        P_IncludeSubDomain = Convert.ToBoolean(int.Parse(ddlMsgSubDmn.SelectedValue.Trim()));
                        // Converts from the user's time zone to UTC and formats with US "G",
                        // giving month/day/year and 12-hour time, whatever the user's own culture
                        // is.
                        P_StartDate = dtpFrom.IsEmpty ? string.Empty : TimeZoneInfo.ConvertTimeToUtc(Convert.ToDateTime(dtpFrom.SelectedDate),authUser.TimezoneInfo).ToString("G", new System.Globalization.CultureInfo("en-US"));
                        P_EndDate = dtpTo.IsEmpty ? string.Empty : TimeZoneInfo.ConvertTimeToUtc(Convert.ToDateTime(dtpTo.SelectedDate), authUser.TimezoneInfo).ToString("G", new System.Globalization.CultureInfo("en-US"));
                        P_ToFax = txtMsgRecp.Text.Trim();
                        P_ToFaxExactMatch = chkMsgRecp.Checked;
                        P_Email = txtMsgEml.Text.Trim();
                        P_EmailExactMatch = chkMsgEml.Checked;
                        P_CSID = txtMsgCsid.Text.Trim();
                        P_CSIDExactMatch = chkMsgCsid.Checked;
                        P_RoutingInfo = txtMsgRoutingInfo.Text.Trim();
                        P_RoutingInfoExactMatch = chkMsgRoutingInfo.Checked;
                        P_Content = ddlMsgState.SelectedValue.Trim();
                        // Each enum dropdown value must match an enum member name or number, or
                        // Enum.Parse throws into the general catch.
                        P_Type = (MsgType)Enum.Parse(typeof(MsgType), ddlMsgType.SelectedValue.Trim());
                        P_Failed = (YesNoOption)Enum.Parse(typeof(YesNoOption), ddlMsgFailed.SelectedValue.Trim());
                        P_Held = (YesNoOption)Enum.Parse(typeof(YesNoOption), ddlMsgHeld.SelectedValue.Trim());
                        P_Print = (YesNoOption)Enum.Parse(typeof(YesNoOption), ddlMsgPrint.SelectedValue.Trim());
                        P_Save = (YesNoOption)Enum.Parse(typeof(YesNoOption), ddlMsgSave.SelectedValue.Trim());
                    }

                    dt = retr.SearchDmnMsgDt(currentPageIndex, grdSearch.PageSize, OrderByField, OrderBySort,
                        P_DomainID, P_IncludeSubDomain, P_Sender, P_SenderExactMatch, P_StartDate, P_EndDate, P_MessageNum, P_MessageNumExactMatch,
                        P_TrackingNumber, P_TrackingNumberExactMatch, P_ToFax, P_ToFaxExactMatch, P_DialDID, P_DialDIDExactMatch, P_Email,
                        P_EmailExactMatch, P_CSID, P_CSIDExactMatch, P_Subject, P_SubjectExactMatch, P_Content, P_Type, P_Failed, P_Held, P_RoutingInfo,
                        P_RoutingInfoExactMatch, P_Print, P_Save, txtContent.Text.Trim());

                    // An empty page past the first, for example after rows were deleted from the
                    // last page, steps back one page. Grid index 4 asks for page 5, and if that is
                    // empty, page 4 is fetched and the grid index becomes 3.
                    if (dt.Rows.Count == 0 && currentPageIndex > 1)
                    {
                        currentPageIndex = currentPageIndex - 1;
                        grdSearch.CurrentPageIndex = currentPageIndex - 1;
                        dt = retr.SearchDmnMsgDt(currentPageIndex, grdSearch.PageSize, OrderByField, OrderBySort,
                        P_DomainID, P_IncludeSubDomain, P_Sender, P_SenderExactMatch, P_StartDate, P_EndDate, P_MessageNum, P_MessageNumExactMatch,
                        P_TrackingNumber, P_TrackingNumberExactMatch, P_ToFax, P_ToFaxExactMatch, P_DialDID, P_DialDIDExactMatch, P_Email,
                        P_EmailExactMatch, P_CSID, P_CSIDExactMatch, P_Subject, P_SubjectExactMatch, P_Content, P_Type, P_Failed, P_Held,
                        P_RoutingInfo, P_RoutingInfoExactMatch, P_Print, P_Save, txtContent.Text.Trim());
                    }

                    // Past the last page the grid resets to the first below, so fetch page 1 now unless it is the page fetched.
                    if (currentPageIndex > 1 && currentPageIndex > Math.Ceiling(Convert.ToDouble(retr.ItemCount) / Convert.ToDouble(grdSearch.PageSize)))
                        dt = retr.SearchDmnMsgDt(1, grdSearch.PageSize, OrderByField, OrderBySort,
                        P_DomainID, P_IncludeSubDomain, P_Sender, P_SenderExactMatch, P_StartDate, P_EndDate, P_MessageNum, P_MessageNumExactMatch,
                        P_TrackingNumber, P_TrackingNumberExactMatch, P_ToFax, P_ToFaxExactMatch, P_DialDID, P_DialDIDExactMatch, P_Email,
                        P_EmailExactMatch, P_CSID, P_CSIDExactMatch, P_Subject, P_SubjectExactMatch, P_Content, P_Type, P_Failed, P_Held,
                        P_RoutingInfo, P_RoutingInfoExactMatch, P_Print, P_Save, txtContent.Text.Trim());

                    // Adds display columns for type and status, filled per row from the numeric
                    // IDs below.
                    dt.Columns.Add(new DataColumn("xMsgType"));
                    dt.Columns.Add(new DataColumn("xMsgStatus"));

                    foreach (DataRow row in dt.Rows)
                    {
                        // Status text is built from the status ID together with its error info.
                        row["xMsgStatus"] = Localize.MessageStatus(Convert.ToInt32(row["xMsgStatusID"].ToString().Trim()), row["xMsgStatusErrInfo"].ToString().Trim());
                        row["xMsgType"] = Localize.MessageType(Convert.ToInt32(row["xMsgTypeID"].ToString().Trim()));
                    }
                }

                grdSearch.DataSource = dt;
                // ItemCount is read after the searches above and sets the pager's total.
                grdSearch.VirtualItemCount = retr.ItemCount;

                // With 25 items and a page size of 10 there are 3 pages, so a requested page 4
                // sends the grid back to index 0. This matches the page-1 fetch above. The same
                // check also runs when reset skipped the search.
                if (currentPageIndex > Math.Ceiling(Convert.ToDouble(retr.ItemCount) / Convert.ToDouble(grdSearch.PageSize))) //WELSARIXV6-582
                    grdSearch.CurrentPageIndex = 0;                
            }
            catch (FXCException fxe)
            {
                HandleException(fxe, notification);
                // An empty table keeps the grid rendering with no rows instead of failing the
                // request.
                grdSearch.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdSearch.DataSource = new DataTable();
            }
        }
        #endregion

        #region grdSearch_ItemDataBound
        protected void grdSearch_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Shared row formatting runs first, then the data-row extras below.
            grd_ItemDataBound(sender, e);
            if (e.Item is GridDataItem)
            {

                GridDataItem item = (GridDataItem)e.Item;
                
                    // The view column's first control is expected to be an image. Clicking it
                    // calls the client function showWin with that row's message ID and user
                    // message ID.
                    System.Web.UI.WebControls.Image viewImg = item["view"].Controls[0] as System.Web.UI.WebControls.Image;
                    viewImg.Attributes.Add("onclick", string.Format("showWin('{0}','{1}')", item["xMessageID"].Text.Trim(), item["xUserMsgID"].Text.Trim()));
                    viewImg.Style.Add("cursor", "pointer");
                
            }
        }
        #endregion
        #endregion  
      
        #region Toolbar
        #region tlbMenu_ButtonClick
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Toolbar values must be integers, or Convert.ToInt32 throws.
            int itemValue = Convert.ToInt32(e.Item.Value.Trim());
            switch (itemValue)
            {
                case 3://search click
                    // Clears every filter and sets reset, so the rebind below binds an empty table
                    // instead of running a search.
                    Reset();
                    break;
                case 611:
                case 612:
                case 613:
                case 614:
                case 615:
                case 616:
                case 617:
                case 618:
                case 619:
                case 621:                   
                    PerformAction(itemValue);
                    break;
                default:
                    break;

            }
            // Runs after every button, including ones not listed, so the grid reflects any action
            // just taken or the cleared filters.
            grdSearch.Rebind();
        }        
        #endregion
        #endregion
        #endregion

        #region Personal Methods

        #region PerformAction
        /// <summary>
        /// Sends the selected rows to the admin manager call chosen by actionType, then shows a
        /// success message. Each message comes from the page's local resources, with the built-in
        /// English text used when the resource is missing.
        /// </summary>
        private void PerformAction(int actionType)
        {
            try
            {
                FXC3.BP.IF.Dir.IAdminManager dirMgr = FXC3.BP.ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                string ResultNotification = string.Empty;
                // Read from the current grid selection before the toolbar's rebind. With nothing
                // selected the list is empty and is passed on as is.
                List< FXC3.Entity.Msg.Owner> listOwner = GetSelectedOwnerMsg();
                switch (actionType)
                {
                    case 611:
                        dirMgr.DeleteMsgList(listOwner);
                        ResultNotification = GetLocalResourceObject("ResultRemove") == null ? "Selected message(s) is deleted successfully." : GetLocalResourceObject("ResultRemove").ToString();
                        break;
                    case 612:
                        dirMgr.DeleteMsgListPermanently(listOwner);
                        ResultNotification = GetLocalResourceObject("ResultRemovePermanent") == null ? "Selected message(s) is permanently deleted." : GetLocalResourceObject("ResultRemovePermanent").ToString();
                        break;
                    case 613:                       
                        ResultNotification = GetLocalResourceObject("ResultFwdUser") == null ? "Selected message(s) is forwarded to user(s) successfully." : GetLocalResourceObject("ResultFwdUser").ToString();
                        break;
                    case 616:
                        // Cancel returns file paths, which are handed to App_Code.Msg.CancelFax
                        // after the manager call.
                        List<string> listFilePath = dirMgr.CancelMsgList(listOwner);
                        App_Code.Msg.CancelFax(listFilePath);
                        ResultNotification = GetLocalResourceObject("ResultCancel") == null ? "Selected message(s) is cancelled successfully." : GetLocalResourceObject("ResultCancel").ToString();                        
                        break;
                    case 617:
                        dirMgr.PauseMsgList(listOwner);
                        ResultNotification = GetLocalResourceObject("ResultPause") == null ? "Selected message(s) is paused successfully." : GetLocalResourceObject("ResultPause").ToString();                        
                        break;
                    case 618:
                        dirMgr.ResumeMsgList(listOwner);
                        ResultNotification = GetLocalResourceObject("ResultResume") == null ? "Selected message(s) is resumed successfully." : GetLocalResourceObject("ResultResume").ToString();                        
                        break;
                    case 614:
                        dirMgr.ResendMsgList(listOwner);
                        ResultNotification = GetLocalResourceObject("ResultResend") == null ? "Selected message(s) is resent successfully." : GetLocalResourceObject("ResultResend").ToString();                        
                        break;
                    case 615:
                        dirMgr.RetryFailedMsgList(listOwner);
                        ResultNotification = GetLocalResourceObject("ResultRetry") == null ? "The failed message(s) have been resent successfully." : GetLocalResourceObject("ResultRetry").ToString();
                        break;
                    case 619:
                        dirMgr.RetryMsgFailedNotifyList(listOwner);
                        ResultNotification = GetLocalResourceObject("ResultRetryNotification") == null ? "The failed notification(s) have been resent successfully." : GetLocalResourceObject("ResultRetryNotification").ToString();
                        break;
                    case 621:
                        ResultNotification = GetLocalResourceObject("ResultAssign") == null ? "The selected message(s) is assigned successfully." : GetLocalResourceObject("ResultAssign").ToString();                        break;
                    default: 
                        break;
                }

                // Reached only when the chosen call did not throw. For a value with no case, the
                // message is empty.
                notification.SetNotification(ResultNotification, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);

            }
            catch (FXCException fxe)
            {
                // Any failure replaces the success message with an error notification, and the
                // toolbar handler still rebinds the grid.
                HandleException(fxe, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region GetSelectedOwnerMsg
        /// <summary>
        /// Builds one owner entry per selected grid row from the text of its xUserMsgID and
        /// xMessageID cells. Non-numeric text makes Convert.ToInt64 throw.
        /// </summary>
        private List<FXC3.Entity.Msg.Owner> GetSelectedOwnerMsg()
        {
            List< FXC3.Entity.Msg.Owner> list = new List<FXC3.Entity.Msg.Owner>();
            foreach (GridDataItem dataItem in grdSearch.SelectedItems)
            {
                list.Add(new  FXC3.Entity.Msg.Owner()
                {
                    UserMsgID = Convert.ToInt64(dataItem["xUserMsgID"].Text.Trim()),
                    MessageID = Convert.ToInt64(dataItem["xMessageID"].Text.Trim())
                });
            }
            return list;
        }
        #endregion

        #region Reset
        /// <summary>
        /// Returns every filter to its first-load state: empty text, unchecked exact-match boxes,
        /// empty dates, the user's own domain, and the first item in each dropdown.
        /// </summary>
        private void Reset()
        {
            reset = true;
            txtMsgCsid.Text = string.Empty;
            txtMsgEml.Text = string.Empty;
            txtMsgFaxNum.Text = string.Empty;
            txtMsgNum.Text = string.Empty;
            txtMsgRecp.Text = string.Empty;
            txtMsgRoutingInfo.Text = string.Empty;
            txtMsgSub.Text = string.Empty;
            txtMsgTrack.Text = string.Empty;
            txtMsgUser.Text = string.Empty;

            chkMsgCsid.Checked = false;
            chkMsgEml.Checked = false;
            chkMsgFaxNum.Checked = false;
            chkMsgNum.Checked = false;
            chkMsgRecp.Checked = false;
            chkMsgRoutingInfo.Checked = false;
            chkMsgSub.Checked = false;
            chkMsgTrack.Checked = false;
            chkMsgUser.Checked = false;

            dtpFrom.Clear();
            dtpTo.Clear();

            // Selects the user's domain only when that node exists in the tree, as Page_Load does.
            if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;

            ddlMsgFailed.SelectedIndex = 0;
            ddlMsgHeld.SelectedIndex = 0;
            ddlMsgPrint.SelectedIndex = 0;
            ddlMsgSave.SelectedIndex = 0;
            ddlMsgState.SelectedIndex = 0;
            ddlMsgSubDmn.SelectedIndex = 0;
            ddlMsgType.SelectedIndex = 0;
            txtContent.Text = string.Empty;
        }
        #endregion

        #region private int TextWidth(string TheText)
        //calculate the text length in pixels
        private int TextWidth(string TheText)
        {
            // Declared outside try so the finally block can dispose them.
            Font font = null;
            Graphics g =null;
            Bitmap bitmap = null;
            try
            {
                //Create a Bitmap and Graphics object, that will allow you to measure the string
                bitmap = new Bitmap(1, 1);
                // A 1x1 bitmap is enough here because it only supplies a Graphics object for
                // measuring, not for drawing.
                g = Graphics.FromImage(bitmap);
 
                //use your font and size here that you will use in your drop down too.
                //defult fonts maybe wrong, but the maximum width will be longer than the width text
                 font = new Font("Segoe UI", 18F);
 
                // I added the .Width so that this function will only return the width and nothing else.
                int intTextWidth = (int)g.MeasureString(TheText, font).Width;
                // The cast drops the fraction, so a width of 200.7 returns 200.
                return intTextWidth;
            }
            finally
            {
                // Runs whether or not measuring succeeded.
                bitmap.Dispose();
                font.Dispose();
                g.Dispose();
            }
        }

        #endregion
        

        #endregion
        #region AJAX Request Handlering
        /// <summary>
        /// Handles client arguments shaped like "notification;type;message". Arguments not starting
        /// with "notification" in any case are ignored.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                string[] arg = e.Argument.Trim().Split(';');
                // The message is the third ';' field and the type is the second.
                string message = arg[2].ToString();
                string type = arg[1].ToString();
               
                // A blank message shows nothing, but the grid still rebinds below.
                if (!string.IsNullOrWhiteSpace(message))
                {
                    // A type of "ok" in any case shows the ok icon. Any other type shows the
                    // delete icon.
                    if (type.ToLower() == "ok")
                        notification.SetNotification(message, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
                // Refreshes the grid after any notification request, blank or not.
                grdSearch.Rebind();
            }           
        }
        #endregion
     }
}
