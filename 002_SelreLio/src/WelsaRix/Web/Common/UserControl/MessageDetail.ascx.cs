/*
 * Shows the stored details of one message and its delegation history. On the first request,
 * Page_Load fetches the message by MessageID and fills the text boxes. It shows the delegatee row
 * when there is a sender and passes the barcodes to BarcodeDisplay, whose own Load runs afterwards
 * and draws them. The grdDelgHist grid gets rows via NeedDataSource. ItemDataBound then localizes
 * titles and descriptions, sets plain-text tooltips and shifts UTC dates into TZI. MessageID lives
 * in view state so the grid can reload on postbacks. User ID, IP and time zone are plain fields
 * the host sets on every request.
 */
namespace WelsaRix.Web.Common.UserControl
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Resources;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Telerik.Web.UI;
    using FXC3.Common;
    using FXC3.BP.IF.Retr;
    using DL = FXC3.DL;

    /// <summary>
    /// Defines the <see cref="MessageDetail" />
    /// </summary>
    public class MessageDetail : System.Web.UI.UserControl
    {
        /// <summary>
        /// Controls declared in the markup. LoadMessageDetail fills the RadTextBox fields, and
        /// rowDelegatee is shown only when the message has a sender.
        /// </summary>
        protected RadScriptBlock RadScriptBlock1;
        protected Label lblMsgDetailTitle;
        protected Label lblMsgID;
        protected RadTextBox txtMsgID;
        protected Label lblMsgNo;
        protected RadTextBox txtMsgNo;
        protected Label lblOwnerName;
        protected RadTextBox txtOwnerName;
        protected Label lblOwnerDomain;
        protected RadTextBox txtOwnerDomain;
        protected HtmlTableRow rowDelegatee;
        protected Label lblDelegatee;
        protected RadTextBox txtDelegatee;
        protected Label lblMsgType;
        protected RadTextBox txtMsgType;
        protected Label lblSubject;
        protected RadTextBox txtSubject;
        protected Label lblBillingCode;
        protected RadTextBox txtBillingCode;
        protected Label lblTracking;
        protected RadTextBox txtTracking;
        protected Label lblBarcodeInfo;
        protected BarcodeDisplay BarcodeDisplay1;
        protected Label lblTotalDoc;
        protected RadTextBox txtTotalDoc;
        protected Label lblTotalTransact;
        protected RadTextBox txtTotalTransact;
        protected Label lblTotalFail;
        protected RadTextBox txtTotalFail;
        protected Label lblTotalComplete;
        protected RadTextBox txtTotalComplete;
        protected Label lblProcCount;
        protected RadTextBox txtProcCount;
        protected Label lblCrDate;
        protected RadTextBox txtCrDate;
        protected Label lblSchDate;
        protected RadTextBox txtSchDate;
        protected Label lblCompDate;
        protected RadTextBox txtCompDate;
        protected Button btnViewTif;
        protected Button btnViewPDF;
        protected RadGrid grdDelgHist;

        /// <summary>
        /// Defines the _id
        /// </summary>
        protected string _id = string.Empty;

        /// <summary>
        /// Defines the _IP
        /// </summary>
        private string _IP = string.Empty;

        /// <summary>
        /// Defines the _userID
        /// </summary>
        private long _userID = 0;

        /// <summary>
        /// Defines the _TZI
        /// </summary>
        private TimeZoneInfo _TZI = TimeZoneInfo.FindSystemTimeZoneById("Greenwich Standard Time");

        /// <summary>
        /// Gets or sets the MessageID
        /// </summary>
        public string MessageID
        {
            // Kept in view state so it survives postbacks, where NeedDataSource reads it again. It
            // is null until set, and while null or empty Page_Load skips loading.
            get { return (string)ViewState["id"]; }
            set { ViewState["id"] = value; }
        }

        /// <summary>
        /// Gets or sets the UserID
        /// </summary>
        public long UserID
        {
            // Passed to both retrieval objects. It is a plain field, so it starts at 0 on each
            // request unless the host sets it.
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// Gets or sets the IPAddress
        /// </summary>
        public string IPAddress
        {
            get { return _IP; }
            set { _IP = value; }
        }

        /// <summary>
        /// Gets or sets the TimeZoneInfo
        /// </summary>
        public TimeZoneInfo TZI
        {
            // Target zone for every date shown, since stored values are treated as UTC. It
            // defaults to the system zone "Greenwich Standard Time" and is not kept across
            // requests.
            get { return _TZI; }
            set { _TZI = value; }
        }

        /// <summary>
        /// The Page_Load
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Details load only on the first request. A postback neither refetches the message nor
            // refills the boxes from it.
            if (!this.Page.IsPostBack)
            {
                if (!string.IsNullOrEmpty(this.MessageID))
                {
                    this.LoadMessageDetail(this.MessageID);
                }
            }
        }

        /// <summary>
        /// The LoadMessageDetail
        /// </summary>
        /// <param name="id">The id<see cref="string"/></param>
        private void LoadMessageDetail(string id)
        {
            // The retrieval object is created with the current user ID before the lookup.
            IObjRetrieval objStore = new FXC3.BP.Retr.ObjRetrieval(_userID);
            // The id must be a decimal integer string, because Convert.ToInt64 parses it and
            // throws on anything else.
            FXC3.Entity.Msg.MsgDetails objDetail = objStore.GetMessage(Convert.ToInt64(id), true);

            this.txtBillingCode.Text = objDetail.BillingCode;
            // DateTime.MinValue marks a message that has not completed, and then the completion
            // box is left as the markup sets it. Create and schedule dates are converted without
            // this check.
            if (objDetail.CompleteDate != DateTime.MinValue)
                this.txtCompDate.Text = TimeZoneInfo.ConvertTimeFromUtc(objDetail.CompleteDate, this.TZI).ToString();
            // Stored dates are treated as UTC and shown in TZI, in the server culture's default
            // date format.
            this.txtCrDate.Text = TimeZoneInfo.ConvertTimeFromUtc(objDetail.CreateDate, this.TZI).ToString();
            this.txtSchDate.Text = TimeZoneInfo.ConvertTimeFromUtc(objDetail.ScheduleDate, this.TZI).ToString();
            this.txtMsgID.Text = objDetail.MessageID.ToString();
            this.txtMsgNo.Text = objDetail.MessageNo.ToString();
            // ParseMsgID turns the numeric type into localized text, or into an empty string for
            // types other than outbound and inbound.
            this.txtMsgType.Text = this.ParseMsgID(objDetail.MessageTypeID);
            this.txtOwnerDomain.Text = objDetail.OwnerDomainName.ToString();
            this.txtOwnerName.Text = objDetail.OwnerUserName.ToString();
            this.txtProcCount.Text = objDetail.ProcessCount.ToString();
            this.txtSubject.Text = objDetail.Subject;
            this.txtTotalComplete.Text = objDetail.CompleteCount.ToString();
            this.txtTotalDoc.Text = objDetail.DocumentCount.ToString();
            this.txtTotalFail.Text = objDetail.FailedCount.ToString();
            this.txtTotalTransact.Text = objDetail.TransactCount.ToString();
            this.txtTracking.Text = objDetail.TrackValue;

            // The delegatee row becomes visible, by clearing its display style, only when SentBy
            // has text.
            if (!string.IsNullOrEmpty(objDetail.SentBy))
            {
                this.rowDelegatee.Style[HtmlTextWriterStyle.Display] = "";
                this.txtDelegatee.Text = objDetail.SentBy;
            }

            List<FXC3.Entity.Msg.BarCode> barList = objDetail.BarCodeList;

            // BarcodeDisplay renders in its own Page_Load, which runs after this parent's Load, so
            // setting these here is early enough. MsgID is the message number's text, which is
            // never empty, so the table draws whenever the list has entries.
            this.BarcodeDisplay1.BarCodeList = barList;
            this.BarcodeDisplay1.MsgID = objDetail.MessageID.ToString();
            // A string that BarcodeDisplay passes to Unit.Parse for its panel width.
            this.BarcodeDisplay1.Width = "80%";
        }

        /// <summary>
        /// The grdDelgHist_NeedDataSource
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="GridNeedDataSourceEventArgs"/></param>
        protected void grdDelgHist_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Runs whenever the grid needs data, postbacks included. It therefore reads MessageID
            // from view state instead of depending on LoadMessageDetail having run.
            FXC3.BP.IF.Retr.IGridRetrieval objStore = FXC3.BP.ProviderBP.CreateGridRetrieval(_userID);
            DataTable dt = objStore.GetDelgActionTrail(Convert.ToInt64(this.MessageID));
            // With zero rows this handler does not assign DataSource at all.
            if (dt.Rows.Count > 0)
            {
                this.grdDelgHist.DataSource = dt;
            }
        }

        /// <summary>
        /// The grdDelgHist_ItemDataBound
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="GridItemEventArgs"/></param>
        protected void grdDelgHist_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Header, footer and other non-data items skip the rewriting, since only data items
            // carry these cells.
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;

                // xActionID must hold an integer. Its value picks the ProcessID case below.
                int actionID = Convert.ToInt32(dataItem["xActionID"].Text.Trim());
                string desc = dataItem["xActionDesc"].Text;
                string title = dataItem["xActiontitle"].Text;
                string mktext = dataItem["xDelegatee"].Text;

                // Each listed action swaps in a localized title and a description whose {0} is
                // filled with the delegatee text. For example, a description resource "Forwarded
                // to {0}" with xDelegatee "Sales" gives "Forwarded to Sales". When a resource is
                // missing, the row's own value is kept.
                switch (actionID)
                {
                    case (int)ProcessID.MoveToTrash: //move to trash
                        if (this.GetLocalResourceObject("TitleMoveToTrash") != null) title = this.GetLocalResourceObject("TitleMoveToTrash").ToString().Trim();
                        if (this.GetLocalResourceObject("DescMoveToTrash") != null) desc = string.Format(this.GetLocalResourceObject("DescMoveToTrash").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.ForwardSend:
                        if (this.GetLocalResourceObject("TitleForwardToUser") != null) title = this.GetLocalResourceObject("TitleForwardToUser").ToString().Trim();
                        if (this.GetLocalResourceObject("DescForwardToUser") != null) desc = string.Format(this.GetLocalResourceObject("DescForwardToUser").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.ForwardAgent:
                        if (this.GetLocalResourceObject("TitleForwardToFax") != null) title = this.GetLocalResourceObject("TitleForwardToFax").ToString().Trim();
                        if (this.GetLocalResourceObject("DescForwardToFax") != null) desc = string.Format(this.GetLocalResourceObject("DescForwardToFax").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.Print:
                        if (this.GetLocalResourceObject("TitlePrint") != null) title = this.GetLocalResourceObject("TitlePrint").ToString().Trim();
                        if (this.GetLocalResourceObject("DescPrint") != null) desc = string.Format(this.GetLocalResourceObject("DescPrint").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.Send:
                        if (this.GetLocalResourceObject("TitleSend") != null) title = this.GetLocalResourceObject("TitleSend").ToString().Trim();
                        if (this.GetLocalResourceObject("DescSend") != null) desc = string.Format(this.GetLocalResourceObject("DescSend").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.Resend:
                        if (this.GetLocalResourceObject("TitleResend") != null) title = this.GetLocalResourceObject("TitleResend").ToString().Trim();
                        if (this.GetLocalResourceObject("DescResend") != null) desc = string.Format(this.GetLocalResourceObject("DescResend").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.RetryGateway:
                        if (this.GetLocalResourceObject("TitleRetry") != null) title = this.GetLocalResourceObject("TitleRetry").ToString().Trim();
                        if (this.GetLocalResourceObject("DescRetry") != null) desc = string.Format(this.GetLocalResourceObject("DescRetry").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.AssignSize:
                        if (this.GetLocalResourceObject("TitleAssign") != null) title = this.GetLocalResourceObject("TitleAssign").ToString().Trim();
                        if (this.GetLocalResourceObject("DescAssign") != null) desc = string.Format(this.GetLocalResourceObject("DescAssign").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.Delete:
                        if (this.GetLocalResourceObject("TitleDelete") != null) title = this.GetLocalResourceObject("TitleDelete").ToString().Trim();
                        if (this.GetLocalResourceObject("DescDelete") != null) desc = string.Format(this.GetLocalResourceObject("DescDelete").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.Notification:
                        if (this.GetLocalResourceObject("TitleApproval") != null) title = this.GetLocalResourceObject("TitleApproval").ToString().Trim();
                        if (this.GetLocalResourceObject("DescApproval") != null) desc = string.Format(this.GetLocalResourceObject("DescApproval").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.Cancel:
                        if (this.GetLocalResourceObject("TitleCancel") != null) title = this.GetLocalResourceObject("TitleCancel").ToString().Trim();
                        if (this.GetLocalResourceObject("DescCancel") != null) desc = string.Format(this.GetLocalResourceObject("DescCancel").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.Pause:
                        if (this.GetLocalResourceObject("TitlePause") != null) title = this.GetLocalResourceObject("TitlePause").ToString().Trim();
                        if (this.GetLocalResourceObject("DescPause") != null) desc = string.Format(this.GetLocalResourceObject("DescPause").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.Save:
                        if (this.GetLocalResourceObject("TitleSave") != null) title = this.GetLocalResourceObject("TitleSave").ToString().Trim();
                        if (this.GetLocalResourceObject("DescSave") != null) desc = string.Format(this.GetLocalResourceObject("DescSave").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.Resume:
                        if (this.GetLocalResourceObject("TitleResume") != null) title = this.GetLocalResourceObject("TitleResume").ToString().Trim();
                        if (this.GetLocalResourceObject("DescResume") != null) desc = string.Format(this.GetLocalResourceObject("DescResume").ToString().Trim(), mktext);
                        break;
                    case (int)ProcessID.Read:
                        if (this.GetLocalResourceObject("TitleRead") != null) title = this.GetLocalResourceObject("TitleRead").ToString().Trim();
                        if (this.GetLocalResourceObject("DescRead") != null) desc = string.Format(this.GetLocalResourceObject("DescRead").ToString().Trim(), mktext);
                        break;
                    // An action ID not listed above leaves the title and description as read from
                    // the row.
                    default:
                        break;
                }

                // A value equal to "System.Data.DataRowView", in any letter case, is not copied,
                // so that cell keeps what it had. Any other chosen title replaces the xTitle cell
                // text.
                if (!title.ToUpper(new CultureInfo("en-US")).Equals("SYSTEM.DATA.DATAROWVIEW", StringComparison.InvariantCultureIgnoreCase))
                {
                    dataItem["xTitle"].Text = title;
                }
                if (!desc.ToUpper(new CultureInfo("en-US")).Equals("SYSTEM.DATA.DATAROWVIEW", StringComparison.InvariantCultureIgnoreCase))
                {
                    dataItem["xDesc"].Text = desc;
                }

                // Tooltips for every column are set from the cell text as it stands now. Date
                // columns get theirs replaced below, after conversion.
                for (int i = 0; i < dataItem.OwnerTableView.Columns.Count; i++)
                {
                    GridColumn column = dataItem.OwnerTableView.Columns[i];
                    // Tooltips carry plain cell text: <nobr>Print</nobr> becomes Print, and &nbsp;
                    // is removed.
                    dataItem[column].ToolTip = dataItem[column].Text.Replace("<nobr>", string.Empty).Replace("</nobr>", string.Empty).Replace("&nbsp;", string.Empty).Trim();
                }
            }

            // Only plain and alternating rows get time conversion. Other data item types, such as
            // edit items, keep their raw text.
            if (e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem)
            {
                GridDataItem dataitem = e.Item as GridDataItem;
                if (e.Item.OwnerTableView.Columns.Count > 0)
                {
                    foreach (GridColumn gcol in e.Item.OwnerTableView.Columns)
                    {
                        // Columns are picked by name alone: any unique name containing "date" or
                        // "time" in any case, such as a name like xActionDate, is treated as
                        // holding a UTC timestamp.
                        if (gcol.UniqueName.ToLowerInvariant().Contains("date") || gcol.UniqueName.ToLowerInvariant().Contains("time"))
                        {
                            // Empty cells and the &nbsp; placeholder for an empty value are left
                            // alone.
                            if (!string.IsNullOrWhiteSpace(dataitem[gcol].Text.Trim()) && !dataitem[gcol].Text.Trim().Equals("&nbsp;"))
                            {
                                // Trim with a character set removes every leading and trailing
                                // '<', '>', 'n', 'o', 'b', 'r' and '/' character, which strips a
                                // surrounding <nobr> wrapper. What remains must parse under the
                                // invariant culture, or DateTime.Parse throws.
                                DateTime utc = DateTime.Parse(dataitem[gcol].Text.Trim(new char[] { '<', '>', 'n', 'o', 'b', 'r', '/' }), CultureInfo.InvariantCulture);
                                // The parsed value is treated as UTC and shown in TZI. The tooltip
                                // then mirrors the converted text, replacing the one set above.
                                dataitem[gcol].Text = TimeZoneInfo.ConvertTimeFromUtc(utc, this.TZI).ToString();
                                dataitem[gcol].ToolTip = dataitem[gcol].Text;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The ParseMsgID
        /// </summary>
        /// <param name="id">The id<see cref="int"/></param>
        /// <returns>The <see cref="string"/></returns>
        private string ParseMsgID(int id)
        {
            // Starts empty, so message types outside the two cases below return an empty string.
            string ret = string.Empty;

            switch (id)
            {
                // Case labels are the integer values of MessageType, matching the int passed in.
                case (int)FXC3.Common.MessageType.Outbound:
                    // Looks up the text in the global "Message" resource file. The English word is
                    // used when the key is missing.
                    if (this.GetGlobalResourceObject("Message", "MsgOutbound") != null)
                    {
                        ret = this.GetGlobalResourceObject("Message", "MsgOutbound").ToString();
                    }
                    else
                    {
                        ret = "Outbound";
                    }
                    break;
                case (int)FXC3.Common.MessageType.Inbound:
                    if (this.GetGlobalResourceObject("Message", "MsgInbound") != null)
                    {
                        ret = this.GetGlobalResourceObject("Message", "MsgInbound").ToString();
                    }
                    else
                    {
                        ret = "Inbound";
                    }
                    break;
            }

            return ret;
        }

        /// <summary>
        /// The btnViewTif_Click
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        protected void btnViewTif_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The btnViewPDF_Click
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        protected void btnViewPDF_Click(object sender, EventArgs e)
        {
        }
    }
}
