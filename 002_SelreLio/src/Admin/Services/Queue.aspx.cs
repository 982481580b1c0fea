/*
 * Shows either the fax message queue or the message schedule in one grid, chosen on every request
 * by the "re" query value. On the first request, Page_Load builds the auto-refresh buttons, sets
 * the page size and header, and hides the force actions in schedule view. The grid gets its rows
 * from grdQueue_NeedDataSource, filtered by the message-type combo box. Toolbar actions act on the
 * selected rows' transmit IDs through IAdminManager and then rebind the grid. The tmRefresh timer
 * and a change of message type also rebind the grid.
 */
using System;
using System.Web.UI;
using System.ServiceModel;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using FXC3.BP;
using FXC3.BL.UT;
using FXC3.BL.Data;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using log4net;
using log4net.Config;
using SelreLio.App_Code;
using CommonMsg = SelreLio.App_Code.Msg;


namespace SelreLio.Admin.Services
{
    public partial class Admin_Services_Queue : AdminManagementBase
    {
        /// <summary>
        /// This field is not kept between requests. Page_Load sets it again before any event
        /// handler, and PerformAction relies on it to pick the queue or the schedule method.
        /// </summary>
        bool isQueue = false;
        #region -- Page_Load --
        protected void Page_Load(object sender, EventArgs e)
        {
            // The match ignores case and surrounding spaces, so "Queue" also selects queue view.
            // Any other value selects schedule view, and a missing "re" makes Trim throw outside
            // any catch.
            if (Request.QueryString["re"].Trim().ToLowerInvariant().Equals("queue"))
                isQueue = true;

            if (!base.Page.IsPostBack)
            {

                LoadIntervalButtons();

                grdQueue.PageSize = authUser.DefaultPageSize;

                Label msgBox = (Label)tlbbtnLabel.FindControl("lblMessage");
                string strLabel = "";
                //Display SubHeader string
                if (isQueue)
                {
                    // The batch-number column is hidden only in queue view and stays visible in
                    // schedule view.
                    grdQueue.Columns.FindByUniqueName("xBatchNo").Display = false;
                    //Queue view
                    strLabel = "header";
                    strLabel = GetLocalResourceObject("strMsgQueueLbl") == null ? "Message Queue" : GetLocalResourceObject("strMsgQueueLbl").ToString();
                    
                    msgBox.Text = strLabel;
                }
                else
                {
                    //Schedule view
                    strLabel = GetLocalResourceObject("strMsgScheduleLbl") == null ? "Message Schedule" : GetLocalResourceObject("strMsgScheduleLbl").ToString();
                    msgBox.Text = strLabel;

                    // In schedule view the force buttons are hidden, and PerformAction always
                    // sends their actions to the queue methods.
                    tlbbtnForceReschedule.Visible = false;
                    tlbbtnForceReset.Visible = false;
                }

            }
        }
        #endregion

        #region -- LoadIntervalButtons --
        private void LoadIntervalButtons()
        {
            // Each ITEM element of the interval XML becomes one toolbar button. XmlResolver is set
            // to null so no external resources referenced by the XML are fetched.
            XmlTextReader t = new XmlTextReader(new StringReader(Localize.RefreshIntervalXml()));
            t.XmlResolver = null;

            // Any value taken from a Selected attribute in the loop is replaced after the loop by
            // the user's DefaultRefreshInterval, so the user's default decides the selection and
            // the timer.
            string selInterval = "0";
            while (t.Read())
            {
                if (t.NodeType == XmlNodeType.Element && t.Name.Trim().ToUpperInvariant().Equals("ITEM"))
                {
                    if (!string.IsNullOrWhiteSpace(t.GetAttribute("Selected")))
                    {
                        selInterval = t.GetAttribute("Value");
                    }

                    string intVal = t.GetAttribute("Text");

                    //Localization
                    if (intVal.Trim().ToLowerInvariant().Equals("no auto"))
                    {
                        intVal = GetGlobalResourceObject("Common","IntervalNoAuto") == null ? intVal : GetGlobalResourceObject("Common","IntervalNoAuto").ToString().Trim();
                    }
                    else if (intVal.Trim().ToLowerInvariant().Contains("seconds"))
                    {
                        // Replace runs on the lower-cased text, so the whole label ends up lower
                        // case apart from the inserted resource text; "30 Seconds" becomes "30 "
                        // followed by the IntervalSeconds text.
                        intVal = GetGlobalResourceObject("Common","IntervalSeconds") == null ? intVal : intVal.ToLowerInvariant().Replace("seconds", GetGlobalResourceObject("Common","IntervalSeconds").ToString().Trim());
                    }
                    else if (intVal.Trim().ToLowerInvariant().Contains("minutes"))
                    {
                        intVal = GetGlobalResourceObject("Common","IntervalMinutes") == null ? intVal : intVal.ToLowerInvariant().Replace("minutes", GetGlobalResourceObject("Common","IntervalMinutes").ToString().Trim());
                    }
                    else if (intVal.Trim().ToLowerInvariant().Contains("minute"))
                    {
                        // "minutes" must be tested before "minute" because "minute" is also found
                        // inside "minutes"; in the other order "5 minutes" would become the
                        // IntervalMinute text followed by a stray "s".
                        intVal = GetGlobalResourceObject("Common","IntervalMinute") == null ? intVal : intVal.ToLowerInvariant().Replace("minute", GetGlobalResourceObject("Common","IntervalMinute").ToString().Trim());
                    }



                    RadToolBarButton rbButton = new RadToolBarButton(intVal);
                    // The button Value is the interval in seconds, with "0" meaning no auto
                    // refresh; tlbMenu_ButtonClick later parses this Value as the action number.
                    rbButton.Value = t.GetAttribute("Value").Trim();
                    // The RefreshInterval command name is how tlbMenu_ButtonClick tells these
                    // buttons apart from the action buttons in its default branch.
                    rbButton.CommandName = ((int)MessageAction.RefreshInterval).ToString();

                    tlbbtnRefreshInt.Buttons.Add(rbButton);
                    // Registers each button with the ajax manager so a click updates pnlTimer,
                    // which holds the timer, through an ajax request.
                    ajxManager.AjaxSettings.AddAjaxSetting(rbButton, pnlTimer);

                }
            }
            //////////---To load the default refresh interval-
            selInterval = authUser.DefaultRefreshInterval.ToString();
            int idx = -1;
            if (!string.IsNullOrWhiteSpace(selInterval))
            {
                // A default interval that matches no Value of the buttons built above selects no button.
                RadToolBarButton rtb = (RadToolBarButton)tlbbtnRefreshInt.Buttons.FindButtonByValue(selInterval);
                if (rtb != null) idx = rtb.Index;
            }


            //Select the default interval
            if (idx > -1)
            {
                // Makes the button that matches the user's default interval the split button's
                // default, so it shows as the chosen interval.
                tlbbtnRefreshInt.DefaultButtonIndex = idx;
                tlbbtnRefreshInt.EnableDefaultButton = true;
            }

            //Start Refresh timer
            if (selInterval.Equals("0"))
            {
                tmRefresh.Enabled = false;
            }
            else
            {
                tmRefresh.Enabled = true;
                // The seconds value is turned into milliseconds for the Timer, so "30" gives an
                // Interval of 30000.
                tmRefresh.Interval = Convert.ToInt32( TimeSpan.FromSeconds(Convert.ToDouble(selInterval)).TotalMilliseconds);
            }
        }
        #endregion

        #region -- GetSelectMsgList --
        private List<long> GetSelectedMsgList()
        {
            GridDataItem[] gdCol;
            gdCol = grdQueue.SelectedItems;

            List<long> msgList = new List<long>();

            foreach (GridDataItem gd in gdCol)
            {
                // Each selected row's xmsgtransmitid cell text is parsed as a long. An empty
                // selection gives an empty list, which is still passed to the admin calls.
                msgList.Add(Convert.ToInt64(gd["xmsgtransmitid"].Text.Trim()));
            }
            return msgList;
        }
        #endregion 

        #region -- PerformAction --
        private void PerformAction(int actionType)
        {
            try
            {
                IAdminManager admin = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                List<long> msgList = GetSelectedMsgList();
               
                RadComboBox ddlMsgType = (RadComboBox)tlbbtnMsgType.FindControl("ddlMsgType");
                // The selected message type is passed with every action, the same filter
                // grdQueue_NeedDataSource uses to load the rows.
                int con = Convert.ToInt32(ddlMsgType.SelectedValue.Trim());

                string strNotification = string.Empty;

                switch (actionType)
                {
                    case ((int)MessageAction.Cancel):
                        // Cancel returns a list of printer names, which is handed to
                        // CommonMsg.CancelFax after the cancel call succeeds.
                        List<string> rtnPrinterList = admin.CancelMessage(msgList, con);
                        strNotification = GetLocalResourceObject("ResultMsgCancel") == null ? "Selected message(s) cancelled successfully." : GetLocalResourceObject("ResultMsgCancel").ToString();
                        CommonMsg.CancelFax(rtnPrinterList);

                        break;
                    case ((int)MessageAction.Pause):
                        admin.PauseMessage(msgList, con);
                        strNotification = GetLocalResourceObject("ResultMsgPause") == null ? "Selected message(s) paused successfully." : GetLocalResourceObject("ResultMsgPause").ToString();
                        break;
                    case ((int)MessageAction.Resume):
                        admin.ResumeMessage(msgList, con);
                        strNotification = GetLocalResourceObject("ResultMsgResume") == null ? "Selected message(s) resumed successfully." : GetLocalResourceObject("ResultMsgResume").ToString();
                        break;
                    case ((int)MessageAction.Purge):
                        admin.PurgeMessage(msgList, con);
                        strNotification = GetLocalResourceObject("ResultMsgPurge") == null ? "Selected message(s) purged successfully." : GetLocalResourceObject("ResultMsgPurge").ToString();
                        break;
                    case ((int)MessageAction.Reschedule):
                        // Plain Reschedule and Reset follow the current view and pass false to the
                        // queue method. The Force variants below always use the queue method with
                        // true.
                        if(isQueue)
                            admin.RescheduleQMessage(msgList, con, false);
                        else
                            admin.RescheduleSchMessage(msgList, con);
                        strNotification = GetLocalResourceObject("ResultMsgSchedule") == null ? "Selected message(s) rescheduled successfully." : GetLocalResourceObject("ResultMsgSchedule").ToString();
                        break;
                    case ((int)MessageAction.Reset):
                        if(isQueue)
                            admin.ResetQMessage(msgList, con, false);
                        else
                            admin.ResetSchMessage(msgList, con);
                        strNotification = GetLocalResourceObject("ResultMsgReset") == null ? "Selected message(s) reset successfully." : GetLocalResourceObject("ResultMsgReset").ToString();
                        break;
                    case ((int)MessageAction.ForceReschedule):
                        admin.RescheduleQMessage(msgList, con, true);
                        strNotification = GetLocalResourceObject("ResultMsgFSchedule") == null ? "Selected message(s) force rescheduled successfully." : GetLocalResourceObject("ResultMsgFSchedule").ToString();
                        break;
                    case ((int)MessageAction.ForceReset):
                        admin.ResetQMessage(msgList, con, true);
                        strNotification = GetLocalResourceObject("ResultMsgFReset") == null ? "Selected message(s) force reset successfully." : GetLocalResourceObject("ResultMsgFReset").ToString();
                        break;
                }
                    
                  

                // The success message is shown only when the chosen admin call did not throw; a
                // thrown error skips it and goes to a catch instead.
                notification.SetNotification(strNotification, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXC3.FXCException fxcEx)
            {
                base.HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region -- tlbMenu_ButtonClick --
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Action buttons carry a MessageAction number in Value, and interval buttons carry
            // their seconds there. Interval buttons therefore reach the default branch, which
            // checks the CommandName.
            int action = Convert.ToInt32(e.Item.Value.Trim());

            switch (action)
            {
                case ((int)MessageAction.Refresh):
                    break;
                case ((int)MessageAction.Cancel):
                case ((int)MessageAction.Pause):
                case ((int)MessageAction.Resume):
                case ((int)MessageAction.Purge):
                case ((int)MessageAction.Reschedule):
                case ((int)MessageAction.Reset):
                case ((int)MessageAction.ForceReschedule):
                case ((int)MessageAction.ForceReset):
                    PerformAction(action);
                    break;
                default:
                    if (((RadToolBarButton)e.Item).CommandName.Trim().Equals(((int)MessageAction.RefreshInterval).ToString()))
                    {
                        //Refresh Auto interval
                        if(action == 0)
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
            // Every toolbar click ends in a rebind. For Refresh this is the only work done, and
            // after an action it shows the messages' new state.
            grdQueue.Rebind();
        }
        #endregion

        #region -- tmRefresh_Tick --
        protected void tmRefresh_Tick(object sender, EventArgs e)
        {
            // Each timer tick reloads the grid through NeedDataSource with the current
            // message-type filter.
            grdQueue.Rebind();
        }
        #endregion

        #region -- grdQueue_NeedDataSource --
        protected void grdQueue_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                RadComboBox control = (RadComboBox)tlbbtnMsgType.FindControl("ddlMsgType");
                int con = Convert.ToInt32(control.SelectedValue.Trim());

                IGridRetrieval gr = ProviderBP.CreateGridRetrieval(authUser.UserID);

                // Reads the query value again rather than isQueue, with the same match rules as in
                // Page_Load.
                if (Request.QueryString["re"].Trim().ToLowerInvariant().Equals("queue"))
                    grdQueue.DataSource = gr.GetMsgInQueueDt(con);
                else
                    grdQueue.DataSource = gr.GetMsgInScheduleDt(con);

                // The port, board, server IP and agent columns are shown only when the
                // message-type value is 2 and are hidden for every other type.
                grdQueue.Columns.FindByUniqueName("xPortNo").Visible = con == 2 ? true : false;
                grdQueue.Columns.FindByUniqueName("xBoardID").Visible = con == 2 ? true : false;
                grdQueue.Columns.FindByUniqueName("xServerIP").Visible = con == 2 ? true : false;
                grdQueue.Columns.FindByUniqueName("xAgentID").Visible = con == 2 ? true : false;
            }
            catch (FXC3.FXCException fxcEx)
            {
                base.HandleException(fxcEx, notification);
                // Setting an empty table after an error lets the grid render with no rows instead
                // of failing to bind.
                grdQueue.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdQueue.DataSource = new DataTable();
            }
        }
        #endregion

        #region -- grdQueue_ItemDataBound --
        protected void grdQueue_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // The shared grd_ItemDataBound runs first, and then data rows get the edit handler.
            grd_ItemDataBound(sender, e);

            if (e.Item is GridDataItem)
            {
                GridDataItem gdItem = (GridDataItem)e.Item;

                // Expects the first control in the "edit" cell to be an Image and wires its click
                // to showWin with the row's xMessageID, not the transmit ID that the actions use.
                System.Web.UI.WebControls.Image l = (System.Web.UI.WebControls.Image)((GridEditableItem)gdItem)["edit"].Controls[0];
                l.Attributes.Add("onclick", "showWin('" + ((GridEditableItem)gdItem)["xMessageID"].Text.Trim() + "')");
                l.Style.Add("cursor", "pointer");
            }
        }
        #endregion

        #region -- ddlMsgType_SelectedIndexChanged --
        protected void ddlMsgType_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // The rebind makes NeedDataSource read the newly selected message type.
            grdQueue.Rebind();
        }
        #endregion      
    }
}
