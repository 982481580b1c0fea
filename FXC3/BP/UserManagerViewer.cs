using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Data;
using System.Linq;
using FXC3.Entity.Log;
using FXC3.Entity.Msg;

namespace FXC3.BP
{
    /// <summary>The message viewer's actions: on the one message it shows, or on one of its
    /// deliveries (transactions) of the owner's outbound messages; and the action log.</summary>
    public partial class UserManager
    {
        /// <summary>Writes an action on a message to the action log (msgID the message, p2 what else
        /// tells it, such as the mailbox entry), for the delegator acted for.</summary>
        public void LogAction(LogType logType, string msgID, string p2)
        {
            long msg;
            long.TryParse(msgID, out msg);
            Log(logType, "MESSAGE", msg, p2, DelegatorID);
        }

        private static List<Owner> One(Owner o) { return new List<Owner> { o }; }

        public void RetryFailedMsg(Owner o) { RetryFailedMsgList(One(o)); }
        public void PauseMsg(Owner o) { PauseMsgList(One(o)); }
        public void ResumeMsg(Owner o) { ResumeMsgList(One(o)); }
        public List<string> CancelMsg(Owner o) { return CancelMsgList(One(o)); }
        public void MoveMsgToTrash(Owner o) { MoveMsgListToTrash(One(o)); }
        public void DeleteMsg(Owner o) { DeleteMsgList(One(o)); }
        public void DeleteMsgPermanently(Owner o) { DeleteMsgListPermanently(One(o)); }
        public void RetryMsgFailedNotify(Owner o) { RetryMsgFailedNotifyList(One(o)); }
        public void MarkMsgAsUnread(Owner o) { MarkMsgListAsUnread(One(o)); }

        public void ApproveMsg(long approvalReqID, string reply) { ReplyApproval(new List<long> { approvalReqID }, 1, 5, reply); }
        public void DisapproveMsg(long approvalReqID, string reply) { ReplyApproval(new List<long> { approvalReqID }, 2, 12, reply); }

        /// <summary>
        /// Sets a delivery of one of the owner's outbound messages, and its transmissions not yet done,
        /// from one of the given states to status; the message takes it when it is back in the queue
        /// (5) or all its deliveries have it, and the owner's entries are filed by its state.
        /// </summary>
        private long SetXsactState(long xsactID, string fromStates, int status)
        {
            var owner = MailboxOwnerID();
            long message = OwnXsactMessage(xsactID, owner);
            Execute(@"WITH x AS (UPDATE dbo.fxtb_Messages_Transacts SET xStatusID = @status WHERE xMsgTransactID = @x AND xStatusID IN (" + fromStates + @")
                                 RETURNING xMsgTransactID, xMessageID),
                           a AS (UPDATE dbo.fxtb_Messages_Transmits_All a SET xStatusID = @status FROM x
                                 WHERE a.xMsgTransactID = x.xMsgTransactID AND a.xStatusID IN (" + fromStates + @"))
                      UPDATE dbo.fxtb_Messages m SET xStatusID = @status FROM x WHERE m.xMessageID = x.xMessageID
                        AND (@status = 5 OR NOT EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Transacts o
                                                        WHERE o.xMessageID = m.xMessageID AND o.xMsgTransactID <> x.xMsgTransactID AND o.xStatusID <> @status))",
                P("@x", xsactID), P("@status", status));
            Execute("UPDATE dbo.fxtb_Users_Messages um SET xFolderID = " + SystemFolderSql + @" FROM dbo.fxtb_Messages m
                     WHERE m.xMessageID = um.xMessageID AND um.xMessageID = @m AND um.xUserID = @owner AND um.xFolderID <> 1007",
                P("@m", message), P("@owner", owner));
            return message;
        }

        /// <summary>The message of a delivery of one of the owner's outbound messages (none: MessageNotFound).</summary>
        private long OwnXsactMessage(long xsactID, long owner)
        {
            var dt = Query(@"SELECT t.xMessageID FROM dbo.fxtb_Messages_Transacts t JOIN dbo.fxtb_Messages m ON m.xMessageID = t.xMessageID
                             WHERE t.xMsgTransactID = @x AND m.xMsgTypeID = 1
                               AND EXISTS (SELECT 1 FROM dbo.fxtb_Users_Messages um WHERE um.xMessageID = m.xMessageID AND um.xUserID = @owner)",
                P("@x", xsactID), P("@owner", owner));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.MessageNotFound, "The message does not exist.", true);
            return (long)dt.Rows[0][0];
        }

        public void RetryFailedXsact(long xsactID) { SetXsactState(xsactID, "1", 5); }
        public void PauseXsact(long xsactID) { SetXsactState(xsactID, "5, 6", 23); }
        public void ResumeXsact(long xsactID) { SetXsactState(xsactID, "19, 23", 5); }

        /// <summary>Cancels a delivery not yet done; returns its transmissions an agent is sending
        /// (as CancelMsgList), which the agent is asked to stop.</summary>
        public List<string> CancelXsact(long xsactID)
        {
            var sending = SendingTransmits("x.xMsgTransactID = @x", P("@x", xsactID));
            SetXsactState(xsactID, "5, 6, 7, 19, 23", 15);
            return sending;
        }

        /// <summary>Notifications are not kept (see RetryMsgFailedNotifyList): the delivery is only checked.</summary>
        public void RetryXsactFailedNotify(long xsactID) { OwnXsactMessage(xsactID, MailboxOwnerID()); }
        public void RetryFailedNotify(long xsactID) { RetryXsactFailedNotify(xsactID); }

        public void PrintMsgNetwork(long msgID, int printerProID, string paper, bool banner, List<int> deselected)
        {
            PrintNetwork(new List<long> { msgID }, printerProID, paper, banner, deselected);
        }

        public void PrintXsactNetwork(long xsactID, int printerProID, string paper, bool banner, List<int> deselected)
        {
            PrintNetwork(new List<long> { XsactMessage(xsactID) }, printerProID, paper, banner, deselected);
        }

        public void PrintMsgListNetwork(List<long> msgIDs, int printerProID, string paper, bool banner)
        {
            PrintNetwork(msgIDs ?? new List<long>(), printerProID, paper, banner, new List<int>());
        }

        /// <summary>
        /// Prints the owner's messages' pages on a network printer of the user's domain (\\server\name),
        /// on the paper given (a PaperKind name; "-1" or Custom: the profile's), after a banner page
        /// (the profile's banner text, or who printed it and when) when asked and the profile allows it.
        /// </summary>
        private void PrintNetwork(List<long> msgIDs, int printerProID, string paper, bool banner, List<int> deselected)
        {
            var dt = Query(@"SELECT p.* FROM dbo.fxtb_Printers p JOIN dbo.fxtb_Users u ON u.xDomainID = p.xDomainID
                             WHERE u.xUserID = @uid AND p.xPrinterID = @id AND p.xIsActive", P("@id", printerProID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.PrintFailed, "The printer does not exist.", true);
            var printer = dt.Rows[0];
            var path = @"\\" + printer["xServerName"] + @"\" + printer["xName"];
            PaperKind kind;
            if (!Enum.TryParse(paper == "-1" ? printer["xPageSize"].ToString() : paper, true, out kind)) kind = PaperKind.Custom;
            Func<string, int> inch = v => { double d; return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)(d * 100) : 0; };
            int h = inch(printer["xHorizontalMargin"].ToString()), v2 = inch(printer["xVerticalMargin"].ToString());
            var pages = PrintLocal(msgIDs, DownloadFileType.TIFF, deselected, "xIsPrinted");
            if (banner && (bool)printer["xAllowBannerPage"])
            {
                var text = printer["xBannerPageValue"].ToString();
                using (var page = new Bitmap(1728, 2200))
                using (var g = Graphics.FromImage(page))
                using (var font = new Font(FontFamily.GenericSansSerif, 48))
                using (var png = new MemoryStream())
                {
                    g.Clear(Color.White);
                    g.DrawString(text.Length > 0 ? text : Query("SELECT xUserName FROM dbo.fxtb_Users WHERE xUserID = @uid").Rows[0][0] + "\n" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm") + " UTC", font, Brushes.Black, 100, 200);
                    page.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                    int count;
                    pages = DocumentFactory.Render.JoinFaxPages(new[] { DocumentFactory.Render.FaxPages(png.ToArray(), ".png", out count), pages });
                }
            }
            var output = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(output, pages);
                if (new WelsaRix.FaxServer.Imaging.FaxImagePrint().Print(output, path, kind, new Margins(h, h, v2, v2)) < 1)
                    throw new FXCException(ErrorCodes.PrintFailed, "The pages could not be printed on " + path + ".", true);
            }
            finally
            {
                File.Delete(output);
            }
        }
    }
}
