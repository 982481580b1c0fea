/*
 * Code-behind for a message search results page that reads every search criterion from the query
 * string and runs a paged search on the server. It also lets the user act on the selected
 * messages. On first load only, Page_Load sets the page size, builds the auto-refresh interval
 * buttons and shows or hides action buttons from the user's preferences. grdSearch_NeedDataSource
 * turns the query values into typed arguments, converts the date range to UTC and adds localized
 * status and type columns; the sort kept in ViewState is passed along. Toolbar clicks either run a
 * bulk action on the selected rows through PerformAction or change the refresh timer. Every click
 * and every timer tick rebinds the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml;

using SelreLio.App_Code;
using SelreLio.Common.UserControl;

using FXC3;
using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity;
using FXC3.Entity.Msg;
using FXC3.Entity.Uti;

using Telerik.Web.UI;

namespace SelreLio.User.Search
{
    public partial class search : SessionManagementBase
    {
        #region Properties

        /// <summary>
        /// OrderByField
        /// </summary>
        private string OrderByField
        {
            get
            {
                object o = this.ViewState["orderByField"];
                // Empty until a sort command stores a field; it is passed to the search unchanged.
                return (o == null) ? string.Empty : (string)o;
            }
            set
            {
                this.ViewState["orderByField"] = value;
            }
        }


        /// <summary>
        /// OrderBySort
        /// </summary>
        private OrderBy OrderBySort
        {
            get
            {
                object o = this.ViewState["OrderBySort"];
                // OrderBy.None until a sort command stores a direction.
                return (o == null) ? OrderBy.None : (OrderBy)o;
            }
            set
            {
                this.ViewState["OrderBySort"] = value;
            }
        }

        #endregion

        #region Page Control Event Handler


        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Setup runs on the first request only.
                if (!Page.IsPostBack)
                {
                    grdSearch.PageSize = authUser.DefaultPageSize;

                    LoadIntervalButtons();

                    IObjRetrieval objRetrieval = ProviderBP.CreateObjRetrieval(authUser.UserID);

                    // The preference flags decide which action buttons appear; the separator next
                    // to the assign button is hidden along with it.
                    UserPreference objUserPreference = objRetrieval.GetUserPreference(0, 0);

                    tlbbtnAssignMsg.Visible = objUserPreference.AllowAssign;
                    if (!objUserPreference.AllowAssign)
                        tlbSep3.Visible = false;

                    tlbbtnDelPerm.Visible = objUserPreference.AllowDeletePermanent;
                    tlbbtnFwdToUsr.Visible = objUserPreference.AllowForwardToUser;
                }
            }
            catch (FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                // Errors are shown in the notification instead of being thrown, so the page still
                // renders.
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }


        /// <summary>
        /// grdSearch_NeedDataSource
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        protected void grdSearch_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval objGridRetrieval = ProviderBP.CreateGridRetrieval(authUser.UserID);

                int pageIndex = grdSearch.CurrentPageIndex + 1;

                DataTable dt = new DataTable();
                // The search runs only when frmdate is in the query; otherwise the grid is bound
                // to the empty table created above.
                if (Request.QueryString["frmdate"] != null)
                {
                    // dmn is an integer flag: 0 gives false and any other number gives true.
                    bool dmn = Convert.ToBoolean(int.Parse(Request.QueryString["dmn"]));
                    string usn = Request.QueryString["usn"].Trim();
                    // Convert.ToBoolean on a string accepts True or False in any case and gives
                    // false for a missing value. Trim on a missing text value throws, and the
                    // general catch turns that into a notification and an empty grid.
                    bool chkusn = Convert.ToBoolean(Request.QueryString["chkusn"]);
                    string frmdate = Uri.UnescapeDataString(Request.QueryString["frmdate"]);
                    // The unescaped date is parsed in the user's culture, read as the user's time
                    // zone, converted to UTC and written back in en-US general format for the
                    // search.
                    if (!string.IsNullOrWhiteSpace(frmdate))
                    {
                        // A time ending in a bare A or P, such as 2:30 P, gets an M appended so it
                        // reads 2:30 PM before parsing; the check ignores case.
                        if (frmdate.Trim().ToUpperInvariant().EndsWith("A") || frmdate.Trim().ToUpperInvariant().EndsWith("P"))
                            frmdate = string.Format("{0}M", frmdate);

                        //convert to UTC
                        frmdate = TimeZoneInfo.ConvertTimeToUtc(Convert.ToDateTime(frmdate, authUser.Culture), authUser.TimezoneInfo).ToString("G", new CultureInfo("en-US"));
                    }
                    // todate gets the same AM/PM repair and UTC conversion as frmdate.
                    string todate = Uri.UnescapeDataString(Request.QueryString["todate"]);
                    if (!string.IsNullOrWhiteSpace(todate))
                    {
                        if (todate.Trim().ToUpperInvariant().EndsWith("A") || todate.Trim().ToUpperInvariant().EndsWith("P"))
                            todate = string.Format("{0}M", todate);

                        //convert to UTC
                        todate = TimeZoneInfo.ConvertTimeToUtc(Convert.ToDateTime(todate, authUser.Culture), authUser.TimezoneInfo).ToString("G", new CultureInfo("en-US"));
                    }
                    string msgno = Request.QueryString["msgno"].Trim();
                    bool chkmsgno = Convert.ToBoolean(Request.QueryString["chkmsgno"]);
                    string msgtrackvalue = Request.QueryString["msgtrackvalue"].Trim();
                    bool chkmsgtrackvalue = Convert.ToBoolean(Request.QueryString["chkmsgtrackvalue"]);
                    string recpname = Request.QueryString["recpname"].Trim();
                    bool chkrecpname = Convert.ToBoolean(Request.QueryString["chkrecpname"]);
                    string faxno = Request.QueryString["faxno"].Trim();
                    bool chkfaxno = Convert.ToBoolean(Request.QueryString["chkfaxno"]);
                    string email = Request.QueryString["email"].Trim();
                    bool chkemail = Convert.ToBoolean(Request.QueryString["chkemail"]);
                    string csid = Request.QueryString["csid"].Trim();
                    bool chkcsid = Convert.ToBoolean(Request.QueryString["chkcsid"]);
                    string subj = Request.QueryString["subj"].Trim();
                    bool chksubj = Convert.ToBoolean(Request.QueryString["chksubj"]);
                    // Enum.Parse accepts a member name or a numeric string and throws on anything
                    // else, which sends the whole search to the catch below.
                    MsgType type = (MsgType)Enum.Parse(typeof(MsgType), Request.QueryString["type"].Trim());
                    YesNoOption fail = (YesNoOption)Enum.Parse(typeof(YesNoOption), Request.QueryString["fail"].Trim());
                    YesNoOption held = (YesNoOption)Enum.Parse(typeof(YesNoOption), Request.QueryString["held"].Trim());
                    string ri = Request.QueryString["ri"].Trim();
                    bool chkri = Convert.ToBoolean(Request.QueryString["chkri"]);
                    YesNoOption print = (YesNoOption)Enum.Parse(typeof(YesNoOption), Request.QueryString["print"].Trim());
                    YesNoOption save = (YesNoOption)Enum.Parse(typeof(YesNoOption), Request.QueryString["save"].Trim());
                    // ocr is the only optional criterion; when it is missing, an empty string is
                    // used.
                    string ocrs = (Request.QueryString["ocr"] == null) ? string.Empty : Request.QueryString["ocr"].Trim();

                    // No box filter is applied here; an empty box ID is passed.
                    string boxID = string.Empty;

                    // Each text criterion is paired with its chk flag. The call also sets
                    // ItemCount, which the paging checks below read.
                    dt = objGridRetrieval.SearchUsrMsgDt(pageIndex, grdSearch.PageSize, this.OrderByField, this.OrderBySort
                                                         , dmn, usn, chkusn, frmdate, todate, msgno, chkmsgno, msgtrackvalue, chkmsgtrackvalue, recpname, chkrecpname, faxno, chkfaxno, email, chkemail, csid, chkcsid, subj, chksubj, boxID
                                                         , type, fail, held, ri, chkri, print, save, ocrs);
                    // Past the last page the grid resets to the first below, so fetch page 1 now unless it is the page fetched.
                    if (pageIndex > 1 && pageIndex > Math.Ceiling(Convert.ToDouble(objGridRetrieval.ItemCount) / Convert.ToDouble(grdSearch.PageSize)))
                        dt = objGridRetrieval.SearchUsrMsgDt(1, grdSearch.PageSize, this.OrderByField, this.OrderBySort
                                                             , dmn, usn, chkusn, frmdate, todate, msgno, chkmsgno, msgtrackvalue, chkmsgtrackvalue, recpname, chkrecpname, faxno, chkfaxno, email, chkemail, csid, chkcsid, subj, chksubj, boxID
                                                             , type, fail, held, ri, chkri, print, save, ocrs);
                    // Both added columns are untyped. Each row gets localized text built from the
                    // numeric status ID plus its error info, and from the type ID.
                    dt.Columns.Add(new DataColumn("xMsgType"));
                    dt.Columns.Add("xMsgStatus");
                    foreach (DataRow r in dt.Rows)
                    {
                        r["xMsgStatus"] = Localize.MessageStatus(Convert.ToInt32(r["xMsgStatusID"].ToString().Trim()), r["xMsgStatusErrInfo"].ToString().Trim());
                        r["xMsgType"] = Localize.MessageType(Convert.ToInt32(r["xMsgTypeID"].ToString().Trim()));
                    }
                }
                grdSearch.DataSource = dt;
                // VirtualItemCount comes from the last search call, so the pager counts all
                // matches while the table holds one page.
                grdSearch.VirtualItemCount = objGridRetrieval.ItemCount;
                // Example: 12 matches with a page size of 10 give 2 pages, so a stored page 3 is
                // reset to index 0 here, matching the page-1 data fetched above.
                if (pageIndex > Math.Ceiling(Convert.ToDouble(objGridRetrieval.ItemCount) / Convert.ToDouble(grdSearch.PageSize))) grdSearch.CurrentPageIndex = 0;
            }
            catch (FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
                // An empty table is bound so the grid still renders after a failed search.
                grdSearch.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdSearch.DataSource = new DataTable();
            }
        }


        /// <summary>
        /// grdSearch_SortCommand
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void grdSearch_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            // Built-in sorting is canceled. The field and direction go to ViewState for the search
            // call, and the one expression added below keeps the grid's sort state matching.
            e.Canceled = true;
            this.OrderByField = e.SortExpression;
            this.OrderBySort = (e.NewSortOrder == GridSortOrder.Ascending) ? OrderBy.Ascending : (e.NewSortOrder == GridSortOrder.Descending) ? OrderBy.Decending : OrderBy.None;
            GridSortExpression gridSortExpr = new GridSortExpression();
            gridSortExpr.SortOrder = e.NewSortOrder;
            gridSortExpr.FieldName = e.SortExpression;
            grdSearch.MasterTableView.SortExpressions.Clear();
            grdSearch.MasterTableView.SortExpressions.AddSortExpression(gridSortExpr);
            grdSearch.Rebind();
        }


        /// <summary>
        /// tmRefresh_Tick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tmRefresh_Tick(object sender, EventArgs e)
        {
            // Each timer tick reruns the search through NeedDataSource.
            grdSearch.Rebind();
        }


        /// <summary>
        /// LoadIntervalButtons
        /// </summary>
        private void LoadIntervalButtons()
        {
            // The interval list arrives as XML; each Item element, matched by name in any case,
            // becomes a button.
            XmlReader reader = new XmlTextReader(new StringReader(Localize.RefreshIntervalXml()));

            string selectedValue = "0";
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name.Trim().ToUpperInvariant().Equals("ITEM"))
                {
                    if (!string.IsNullOrWhiteSpace(reader.GetAttribute("Selected")))
                    {
                        selectedValue = reader.GetAttribute("Value");
                    }

                    //localize button text
                    string btnTxt = reader.GetAttribute("Text");
                    // Text is localized by keyword, with minutes tested before minute because
                    // minute also matches inside minutes. When a resource exists, the whole text
                    // is lowercased before the word is replaced; without one, the XML text stays
                    // as it is.
                    if (btnTxt.Trim().ToLowerInvariant().Contains("no auto"))
                    {
                        btnTxt = (this.GetGlobalResourceObject("Common", "IntervalNoAuto") == null) ? btnTxt : this.GetGlobalResourceObject("Common", "IntervalNoAuto").ToString().Trim();
                    }
                    else if (btnTxt.Trim().ToLowerInvariant().Contains("seconds"))
                    {
                        btnTxt = (this.GetGlobalResourceObject("Common", "IntervalSeconds") == null) ? btnTxt : btnTxt.ToLowerInvariant().Replace("seconds", this.GetGlobalResourceObject("Common", "IntervalSeconds").ToString().Trim());
                    }
                    else if (btnTxt.Trim().ToLowerInvariant().Contains("minutes"))
                    {
                        btnTxt = (this.GetGlobalResourceObject("Common", "IntervalMinutes") == null) ? btnTxt : btnTxt.ToLowerInvariant().Replace("minutes", this.GetGlobalResourceObject("Common", "IntervalMinutes").ToString().Trim());
                    }
                    else if (btnTxt.Trim().ToLowerInvariant().Contains("minute"))
                    {
                        btnTxt = (this.GetGlobalResourceObject("Common", "IntervalMinute") == null) ? btnTxt : btnTxt.ToLowerInvariant().Replace("minute", this.GetGlobalResourceObject("Common", "IntervalMinute").ToString().Trim());
                    }

                    RadToolBarButton button = new RadToolBarButton(btnTxt);
                    button.Value = reader.GetAttribute("Value").Trim();
                    // CommandName 5 marks interval buttons for tlbMenu_ButtonClick, and their
                    // Value is the interval in seconds.
                    button.CommandName = "5";
                    tlbbtnRefreshInt.Buttons.Add(button);
                    // Each button is registered with the AJAX manager so its click updates
                    // pnlTimer.
                    ajxManager.AjaxSettings.AddAjaxSetting(button, pnlTimer);
                }
            }

            //select default button
            selectedValue = authUser.DefaultRefreshInterval.ToString();
            // selectedIndex stays -1 when no button has the user's default value; then no default
            // button is set, but the timer below still uses that value.
            int selectedIndex = -1;
            if (!string.IsNullOrWhiteSpace(selectedValue))
            {
                RadToolBarButton selectedButton = tlbbtnRefreshInt.Buttons.FindButtonByValue(selectedValue);
                selectedIndex = (selectedButton == null) ? -1 : selectedButton.Index;
            }
            if (selectedIndex > -1)
            {
                tlbbtnRefreshInt.DefaultButtonIndex = selectedIndex;
                tlbbtnRefreshInt.EnableDefaultButton = true;
            }

            //start timer
            if (selectedValue.Equals("0"))
            {
                tmRefresh.Enabled = false;
            }
            else
            {
                // Example: a default of 30 seconds gives an interval of 30000 milliseconds; a
                // value of 0 turns the timer off above.
                tmRefresh.Enabled = true;
                tmRefresh.Interval = Convert.ToInt32(TimeSpan.FromSeconds(Convert.ToDouble(selectedValue)).TotalMilliseconds);
            }
        }


        protected void grdSearch_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // The shared row handling runs first; this handler then adds the view image's click
            // action.
            grd_ItemDataBound(sender, e);

            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;

                System.Web.UI.WebControls.TableCell detail = item["view"];
                System.Web.UI.WebControls.Image edit = detail.Controls[0] as System.Web.UI.WebControls.Image;
                detail.ToolTip = "View Message";
                // The client-side ShowWin call receives the row's message ID and user message ID.
                edit.Attributes.Add("onclick", string.Format("ShowWin('{0}','{1}')", item["xMessageID"].Text.Trim(), item["xUserMsgID"].Text.Trim()));
                edit.Style.Add("cursor", "pointer");
            }
        }

        /// <summary>
        /// Pairs each selected row's user message ID with its message ID; the list is empty when
        /// nothing is selected.
        /// </summary>
        List<Owner> GetSelectedOwnerMsg()
        {
            List<Owner> owners = new List<Owner>();
            foreach (GridDataItem item in grdSearch.SelectedItems)
            {
                owners.Add(new Owner() { UserMsgID = Convert.ToInt64(item["xUserMsgID"].Text.Trim()), MessageID = Convert.ToInt64(item["xMessageID"].Text.Trim()) });
            }

            return owners;
        }


        /// <summary>
        /// PerformAction
        /// </summary>
        /// <param name="action"></param>
        void PerformAction(int action)
        {
            try
            {
                IUserManager objUserManager = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                
                // All actions work on the rows that were selected when the postback was made.
                List<Owner> owners = GetSelectedOwnerMsg();

                switch (action)
                {
                    case (int)SearchAction.Delete:
                        objUserManager.MoveMsgListToTrash(owners);
                        break;
                    case (int)SearchAction.DeletePermanently:
                        objUserManager.DeleteMsgListPermanently(owners);
                        break;
                    case (int)SearchAction.Resend:
                        objUserManager.ResendMsgList(owners);
                        break;
                    case (int)SearchAction.RetryFailed:
                        objUserManager.RetryFailedMsgList(owners);
                        break;
                    case (int)SearchAction.Cancel:
                        // Cancel is the only action with a second step: the strings the manager
                        // returns are handed to Msg.CancelFax.
                        List<string> cids = objUserManager.CancelMsgList(owners);
                        Msg.CancelFax(cids);
                        break;
                    case (int)SearchAction.Pause:
                        objUserManager.PauseMsgList(owners);
                        break;
                    case (int)SearchAction.Resume:
                        objUserManager.ResumeMsgList(owners);
                        break;
                    case (int)SearchAction.RetryFailedNotification:
                        objUserManager.RetryMsgFailedNotifyList(owners);
                        break;

                }
            }
            catch (FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                // Failures are reported in the notification; the caller still rebinds the grid
                // afterwards.
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }


        /// <summary>
        /// tlbMenu_ButtonClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Button values are parsed as integers: action buttons hold a SearchAction value, and
            // interval buttons hold seconds.
            int action = Convert.ToInt32(e.Item.Value);
            switch (action)
            {
                case (int)SearchAction.AssignMessage:
                    // Assign has no server action here; the grid is still rebound below.
                    break;
                case (int)SearchAction.Delete:
                case (int)SearchAction.DeletePermanently:
                case (int)SearchAction.Resend:
                case (int)SearchAction.RetryFailed:
                case (int)SearchAction.Cancel:
                case (int)SearchAction.Pause:
                case (int)SearchAction.Resume:
                case (int)SearchAction.RetryFailedNotification:
                    PerformAction(action);
                    break;
                default:
                    // Only interval buttons, marked by CommandName 5, change the timer; a value of
                    // 0 stops it.
                    if (((RadToolBarButton)e.Item).CommandName.Trim().Equals("5"))
                    {
                        if (action == 0)
                        {
                            tmRefresh.Enabled = false;
                        }
                        else
                        {
                            tmRefresh.Enabled = true;
                            tmRefresh.Interval = Convert.ToInt32(TimeSpan.FromSeconds(Convert.ToDouble(action)).TotalMilliseconds);
                        }
                    }
                    break;
            }

            // Every click rebinds, so the grid shows the result of an action or the new refresh
            // setting at once.
            grdSearch.Rebind();
        }

        #endregion
    }
}
