/*
 * Runs a message search page: it reads search criteria from the query string, fetches one page of
 * matching messages from a grid retrieval provider, and binds them to a grid that pages and sorts
 * on the server. The sort column and direction are kept in ViewState, so they survive postbacks
 * and feed each fetch. Toolbar clicks either send the selected rows to a user manager for a bulk
 * action or change the auto-refresh timer, and then rebind the grid. On the first request the page
 * sets the page size, builds the refresh interval buttons and hides toolbar buttons the user's
 * preferences do not allow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Msg;
using FXC3.Entity.Uti;
using Telerik.Web.UI;

namespace SelreLio.Outlook
{
    public partial class search : SessionManagementBase
    {
        #region constants

        /// <summary>
        /// These values are matched against the clicked toolbar item's Value, parsed as an integer
        /// in tlbMenu_ButtonClick. The codes from 100 to 108 are passed to PerformAction, and
        /// DeleteDisplayedAction only leads to a rebind.
        /// </summary>
        private const int DeleteDisplayedAction = 3;
        private const int MoveToTrashAction = 100;
        private const int DeletePermanentlyAction = 102;
        private const int ResendMessageAction = 104;
        private const int RetryFailedAction = 105;
        private const int CancelMsgAction = 106;
        private const int PauseMsgAction = 107;
        private const int ResumeMsgAction = 108;
        /// <summary>
        /// Command name given to every interval button, so the default branch of the click handler
        /// can tell interval buttons from other items. Their Value holds seconds, so an interval
        /// equal to one of the action codes above would be handled as that action instead.
        /// </summary>
        private const string RefreshIntervalCommand = "5";

        #endregion

        #region properties

        /// <summary>
        /// Sort column kept in ViewState across postbacks. It is an empty string until a sort
        /// command stores one, and it is passed unchanged to SearchUsrMsgDt.
        /// </summary>
        private String OrderByField
        {
            get
            {
                object o = ViewState["orderByField"];
                if (o == null)
                    return string.Empty;
                return (string)o;
            }
            set { ViewState["orderByField"] = value; }
        }

        /// <summary>
        /// Sort direction in ViewState. It is OrderBy.Default until grdSearch_SortCommand stores a
        /// value.
        /// </summary>
        private OrderBy OrderBySort
        {
            get
            {
                object o = ViewState["OrderBySort"];
                if (o == null)
                    return OrderBy.Default;
                return (OrderBy)o;
            }
            set { ViewState["OrderBySort"] = value; }
        }
        #endregion

        #region controller

        /// <summary>
        /// Setup runs only on the first request; on postbacks the controls keep the state they
        /// already have.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    //pager, page size & sort
                    grdSearch.PageSize = authUser.DefaultPageSize;
                    //intervalButtons
                    LoadIntervalButtons();
                    //toolbar buttons, move to trash, permanently delete, etc
                    IObjRetrieval objR = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    // The preference flags decide which toolbar buttons are visible.
                    UserPreference up = objR.GetUserPreference(0L, 0);
                    tlbbtnAssignMsg.Visible = up.AllowAssign;
                    // The separator is hidden together with the assign button so no divider is
                    // left on its own.
                    if (!up.AllowAssign) tlbSep3.Visible = false;
                    tlbbtnDelPerm.Visible = up.AllowDeletePermanent;
                    tlbbtnFwdToUsr.Visible = up.AllowForwardToUser;
                }

            }
            catch (FXC3.FXCException ex) { HandleException(ex, labeling); }
            catch (Exception ex) { labeling.SetLabel(ex.Message, true); }
        }

        /// <summary>
        /// The grid raises this whenever it needs data, on first bind, on Rebind and on paging. If
        /// the query string has no frmdate, an empty table is bound. A required parameter that is
        /// missing makes Trim or Parse throw, and the general catch then shows the message and
        /// binds an empty table.
        /// </summary>
        protected void grdSearch_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval objR = ProviderBP.CreateGridRetrieval(authUser.UserID);
                // The provider counts pages from 1, while the grid's CurrentPageIndex counts from
                // 0.
                Int32 pageIndex = grdSearch.CurrentPageIndex + 1;
                System.Data.DataTable dt = new System.Data.DataTable();
                // Retrieve the search criteria from the query string
                if (Request.QueryString["frmdate"] != null)
                {
                    // dmn arrives as an integer string and any non-zero value means true. The chk
                    // flags go through Convert.ToBoolean(string), which accepts only "True" or
                    // "False" in any letter case.
                    bool dmn = Convert.ToBoolean(Int32.Parse(Request.QueryString["dmn"]));
                    string usn = Request.QueryString["usn"].Trim();
                    bool chkusn = Convert.ToBoolean(Request.QueryString["chkusn"]);
                    // Dates are URL-unescaped and passed to the provider as strings, without being
                    // parsed here.
                    string frmdate = Uri.UnescapeDataString(Request.QueryString["frmdate"]);
                    string todate = Uri.UnescapeDataString(Request.QueryString["todate"]);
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
                    MsgType type = (MsgType)(Enum.Parse(typeof(MsgType), Request.QueryString["type"].Trim()));
                    YesNoOption fail = (YesNoOption)(Enum.Parse(typeof(YesNoOption), Request.QueryString["fail"].Trim()));
                    YesNoOption held = (YesNoOption)(Enum.Parse(typeof(YesNoOption), Request.QueryString["held"].Trim()));
                    string ri = Request.QueryString["ri"].Trim();
                    bool chkri = Convert.ToBoolean(Request.QueryString["chkri"]);
                    YesNoOption print = (YesNoOption)(Enum.Parse(typeof(YesNoOption), Request.QueryString["print"].Trim()));
                    YesNoOption save = (YesNoOption)(Enum.Parse(typeof(YesNoOption), Request.QueryString["save"].Trim()));
                    // ocr is the only criterion that may be missing from the query string; it then
                    // becomes an empty string.
                    string ocr = Request.QueryString["ocr"] == null ? string.Empty : Request.QueryString["ocr"].Trim();
                    string ocrCaseSensitive = string.Empty;
                  
                    // objR.ItemCount is read after this call, both for the page checks and for the
                    // pager's total.
                    dt = objR.SearchUsrMsgDt(pageIndex, grdSearch.PageSize, OrderByField, OrderBySort, dmn, usn, chkusn, frmdate, todate, msgno, chkmsgno, msgtrackvalue, chkmsgtrackvalue, recpname, chkrecpname, faxno, chkfaxno, email, chkemail, csid, chkcsid, subj, chksubj, ocrCaseSensitive, type, fail, held, ri, chkri, print, save, ocr);
                    // Past the last page the grid resets to the first below, so fetch page 1 now unless it is the page fetched.
                    if (pageIndex > 1 && pageIndex > Math.Ceiling(System.Convert.ToDouble(objR.ItemCount) / System.Convert.ToDouble(grdSearch.PageSize)))
                        dt = objR.SearchUsrMsgDt(1, grdSearch.PageSize, OrderByField, OrderBySort, dmn, usn, chkusn, frmdate, todate, msgno, chkmsgno, msgtrackvalue, chkmsgtrackvalue, recpname, chkrecpname, faxno, chkfaxno, email, chkemail, csid, chkcsid, subj, chksubj, ocrCaseSensitive, type, fail, held, ri, chkri, print, save, ocr);
                    // Add two temporary column
                    dt.Columns.Add(new System.Data.DataColumn("xMsgType"));
                    // The two added columns hold localized text built from the ID columns in each
                    // row.
                    dt.Columns.Add("xMsgStatus");
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // The status text comes from the numeric status ID together with the row's
                        // error info. A non-numeric ID makes Convert.ToInt32 throw, which is
                        // handled by the catch blocks below.
                        dr["xMsgStatus"] = Localize.MessageStatus(Convert.ToInt32(dr["xMsgStatusID"].ToString().Trim()), ((System.Data.DataRow)dr)["xMsgStatusErrInfo"].ToString().Trim());
                        dr["xMsgType"] = Localize.MessageType(Convert.ToInt32(dr["xMsgTypeID"].ToString().Trim()));
                    }
                }

                grdSearch.DataSource = dt;
                // The pager gets the total number of matches, so it shows every page even though
                // the table holds only one. For example, 45 matches with a page size of 20 give 3
                // pages.
                grdSearch.VirtualItemCount = objR.ItemCount;
                // This is the same test as the refetch above. With 45 matches, a size of 20 and
                // page index 4, 4 is greater than 3, so the grid is set back to the first page,
                // matching the page 1 rows already fetched. With 0 matches the ceiling is 0, so
                // page 1 also resets to index 0.
                if (pageIndex > System.Convert.ToDouble(Math.Ceiling(System.Convert.ToDouble(objR.ItemCount) / System.Convert.ToDouble(grdSearch.PageSize))))
                {
                    grdSearch.CurrentPageIndex = 0;
                }

            }
            catch (FXC3.FXCException ex)
            {
                HandleException(ex, labeling);
                // An empty table is bound so the grid still renders after a failure.
                grdSearch.DataSource = new System.Data.DataTable();
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, true);
                grdSearch.DataSource = new System.Data.DataTable();
            }
        }
        /// <summary>
        /// The grid's own sort is cancelled because the provider sorts the data. The new field and
        /// direction go to ViewState, and a "none" order maps to OrderBy.Default. The sort
        /// expressions are replaced so only one column is marked, and Rebind then triggers a new
        /// fetch in that order.
        /// </summary>
        protected void grdSearch_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            e.Canceled = true;
            OrderByField = e.SortExpression;
            OrderBySort = (e.NewSortOrder == GridSortOrder.Ascending
                                ? FXC3.BP.OrderBy.Ascending
                                : (e.NewSortOrder == GridSortOrder.Descending
                                    ? FXC3.BP.OrderBy.Descending
                                    : FXC3.BP.OrderBy.Default));

            GridSortExpression sortExpr = new GridSortExpression();
            sortExpr.SortOrder = e.NewSortOrder;
            sortExpr.FieldName = e.SortExpression;
            grdSearch.MasterTableView.SortExpressions.Clear();
            grdSearch.MasterTableView.SortExpressions.AddSortExpression(sortExpr);
            grdSearch.Rebind();
        }
        /// <summary>
        /// Each tick refetches with the same criteria, page and sort.
        /// </summary>
        protected void tmRefresh_Tick(object sender, EventArgs e)
        {
            grdSearch.Rebind();
        }

        /// <summary>
        /// Each ITEM element in the localized interval XML becomes an entry of the refresh split
        /// button. Its label is translated from global resources when a resource exists, and the
        /// user's default interval picks the preselected button and the starting timer state.
        /// </summary>
        private void LoadIntervalButtons()
        {
            // Load refresh interval xml into seleciton button
            System.IO.StringReader sr = new System.IO.StringReader(Localize.RefreshIntervalXml());
            XmlTextReader xtr = new XmlTextReader(sr);
            string defRefInt = "0";
            while (xtr.Read())
            {
                if (xtr.NodeType == XmlNodeType.Element && xtr.Name.Trim().ToUpperInvariant().Equals("ITEM"))
                {
                    if (!String.IsNullOrWhiteSpace(xtr.GetAttribute("Selected")))
                    {
                        defRefInt = xtr.GetAttribute("Value");
                    }
                    string itemText = xtr.GetAttribute("Text");
                    // "minutes" is tested before "minute" because "minute" is a substring of
                    // "minutes". In the other order, "5 minutes" would become the singular
                    // resource text followed by a stray "s".
                    if (itemText.Trim().ToLowerInvariant().Contains("no auto"))
                    {
                        itemText = (GetGlobalResourceObject("Common", "IntervalNoAuto") == null ? itemText : GetGlobalResourceObject("Common", "IntervalNoAuto").ToString().Trim());
                    }
                    else if (itemText.Trim().ToLowerInvariant().Contains("seconds"))
                    {
                        // Replace runs on the lowercased text, so the rest of the label ends up in
                        // lower case.
                        itemText = (GetGlobalResourceObject("Common", "IntervalSeconds") == null ? itemText : itemText.ToLowerInvariant().Replace("seconds", (GetGlobalResourceObject("Common", "IntervalSeconds").ToString().Trim())));
                    }
                    else if (itemText.Trim().ToLowerInvariant().Contains("minutes"))
                    {
                        itemText = (GetGlobalResourceObject("Common", "IntervalMinutes") == null ? itemText : itemText.ToLowerInvariant().Replace("minutes", (GetGlobalResourceObject("Common", "IntervalMinutes").ToString().Trim())));
                    }
                    else if (itemText.Trim().ToLowerInvariant().Contains("minute"))
                    {
                        itemText = (GetGlobalResourceObject("Common", "IntervalMinute") == null ? itemText : itemText.ToLowerInvariant().Replace("minute", (GetGlobalResourceObject("Common", "IntervalMinute").ToString().Trim())));
                    }
                    RadToolBarButton btnItem = new RadToolBarButton(itemText);
                    // The Value is a number of seconds, with "0" meaning no auto refresh, and it
                    // is read back in tlbMenu_ButtonClick.
                    btnItem.Value = xtr.GetAttribute("Value").Trim();
                    btnItem.CommandName = RefreshIntervalCommand;
                    tlbbtnRefreshInt.Buttons.Add(btnItem);
                    // Registers the button as an AJAX initiator that updates pnlTimer, so picking
                    // an interval does not need a full postback.
                    ajxManager.AjaxSettings.AddAjaxSetting(btnItem, pnlTimer);
                }
            }
            // The user's default interval in seconds decides the preselected button and the timer.
            defRefInt = authUser.DefaultRefreshInterval.ToString();
            int defRefIntIdx = -1;
            if (!String.IsNullOrWhiteSpace(defRefInt))
            {
                // A default that equals no interval button value selects no button.
                var defRefIntBtn = tlbbtnRefreshInt.Buttons.FindButtonByValue(defRefInt);
                if (defRefIntBtn != null) defRefIntIdx = defRefIntBtn.Index;
            }
            // DefaultButtonIndex stays unset when no button has the default's value.
            if (defRefIntIdx > -1)
            {
                tlbbtnRefreshInt.DefaultButtonIndex = defRefIntIdx;
                tlbbtnRefreshInt.EnableDefaultButton = true;
            }
            if (defRefInt.Equals("0"))
            {
                tmRefresh.Enabled = false;
            }
            else
            {
                tmRefresh.Enabled = true;
                tmRefresh.Interval = Convert.ToInt32(TimeSpan.FromSeconds(System.Convert.ToDouble(defRefInt)).TotalMilliseconds);
            }
        }
        /// <summary>
        /// For each data row, the image in the view cell gets a client onclick that calls ShowWin
        /// with the row's message ID and user message ID, taken from the row's cell text.
        /// </summary>
        protected void grdSearch_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                System.Web.UI.WebControls.TableCell tc = item["view"];
                // The as cast yields null if the cell's first control is not an Image.
                System.Web.UI.WebControls.Image imgView = tc.Controls[0] as System.Web.UI.WebControls.Image;
                tc.ToolTip = "View Message";
                imgView.Attributes.Add("onclick", (string.Format("ShowWin('{0}','{1}')", ((GridEditableItem)item)["xMessageID"].Text.Trim(), ((GridEditableItem)item)["xUserMsgID"].Text.Trim())));
                imgView.Style.Add("cursor", "pointer");
            }
        }
        #endregion

        #region purivate method
        /// <summary>
        /// Builds one Owner per selected row from the ID cells, and returns an empty list when no
        /// row is selected. Cell text that is not a whole number makes Convert.ToInt64 throw, which
        /// PerformAction catches.
        /// </summary>
        private List<Owner> GetSelectedOwnerMsg()
        {
            List<Owner> owners = new List<Owner>();
            foreach (GridDataItem msg in grdSearch.SelectedItems)
            {
                owners.Add(new Owner()
                {
                    UserMsgID = Convert.ToInt64(((GridEditableItem)msg)["xUserMsgID"].Text.Trim()),
                    MessageID = Convert.ToInt64(((GridEditableItem)msg)["xMessageID"].Text.Trim()),
                });
            }
            return owners;
        }

        /// <summary>
        /// Sends the selected rows to the user manager call that matches the action code. Errors
        /// are shown on the label instead of being raised, and the caller still rebinds the grid
        /// afterwards.
        /// </summary>
        private void PerformAction(int action)
        {
            try
            {

                IUserManager objM = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                List<Owner> owners = GetSelectedOwnerMsg();

                switch (action)
                {
                    case MoveToTrashAction:
                        objM.MoveMsgListToTrash(owners);
                        break;
                    case DeletePermanentlyAction:
                        objM.DeleteMsgListPermanently(owners);
                        break;
                    case ResendMessageAction:
                        objM.ResendMsgList(owners);
                        break;
                    case RetryFailedAction:
                        objM.RetryFailedMsgList(owners);
                        break;
                    case CancelMsgAction:
                        // Cancelling returns job ID strings, which are passed to CancelFax after
                        // the messages are cancelled.
                        List<string> jobIdList = objM.CancelMsgList(owners);
                        App_Code.Msg.CancelFax(jobIdList);
                        break;
                    case PauseMsgAction:
                        objM.PauseMsgList(owners);
                        break;
                    case ResumeMsgAction:
                        objM.ResumeMsgList(owners);
                        break;
                }

            }
            catch (FXC3.FXCException ex) { HandleException(ex, labeling); }
            catch (Exception ex) { labeling.SetLabel(ex.Message, true); }
        }
        #endregion

        #region overrides
        /// <summary>
        /// All toolbar clicks arrive here. Action codes go to PerformAction, interval buttons reset
        /// the timer, and every path ends with a rebind.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // A Value that is not an integer throws FormatException, and nothing in this method
            // catches it.
            int itemAction = System.Convert.ToInt32(((ControlItem)e.Item).Value);
            switch (itemAction)
            {
                case DeleteDisplayedAction:
                    break;
                case MoveToTrashAction:
                case DeletePermanentlyAction:
                case ResendMessageAction:
                case RetryFailedAction:
                case CancelMsgAction:
                case PauseMsgAction:
                case ResumeMsgAction:
                    PerformAction(itemAction);
                    break;
                default:
                    if (((RadToolBarButton)e.Item).CommandName.Trim().Equals(RefreshIntervalCommand))
                    {
                        // An interval value of 0 turns auto refresh off. Any other value is
                        // seconds, so for example 60 gives an interval of 60000 ms.
                        if (itemAction == 0)
                        {
                            tmRefresh.Enabled = false;
                        }
                        else
                        {
                            tmRefresh.Enabled = true;
                            tmRefresh.Interval = Convert.ToInt32(TimeSpan.FromSeconds(System.Convert.ToDouble(itemAction)).TotalMilliseconds);
                        }
                    }
                    break;
            }

            // Rebinding refetches the current page, so the grid shows the result of the action or
            // the new refresh setting.
            grdSearch.Rebind();
        }
        #endregion
    }
}
