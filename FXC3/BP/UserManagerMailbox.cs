using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FXC3.DL.DC;
using FXC3.Entity;
using FXC3.Entity.Msg;

namespace FXC3.BP
{
    /// <summary>
    /// Mailbox actions on the entries (fxtb_Users_Messages) of the acting user, or of the delegator
    /// it acts for (DelegatorID, DelgProfileID): folders, read marks, and the state of outbound
    /// messages (statuses as the portal's: 0 completed, 1 failed, 5 in queue, 6 in schedule,
    /// 7 sending, 10 awaiting approval, 12 disapproved, 15 cancelled, 19 on hold, 23 paused).
    /// </summary>
    public partial class UserManager
    {
        /// <summary>The user whose mailbox the acting user works in: itself, or the delegator of a
        /// profile that has it as a delegatee.</summary>
        private long MailboxOwnerID() { return DelegatorFor(false); }

        /// <summary>The acting user, or the delegator whose profile (DelgProfileID) makes it a delegatee
        /// (toSend: one that may send).</summary>
        private long DelegatorFor(bool toSend)
        {
            if (DelegatorID <= 0) return _userID;
            if (Query(@"SELECT 1 FROM dbo.fxtb_DelgProfiles p JOIN dbo.fxtb_DelgProfiles_Delegatees d ON d.xProfileID = p.xProfileID
                        WHERE p.xProfileID = @pro AND p.xUserID = @delg AND d.xUserID = @uid" + (toSend ? " AND p.xAllowSend > 0" : ""),
                    P("@pro", DelgProfileID), P("@delg", DelegatorID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.DelgNotFound, toSend ? "You may not send on behalf of this user." : "You may not act for this user.", true);
            return DelegatorID;
        }

        /// <summary>Runs sql on the owner's given entries: um (its mailbox entries, @ids) joined to m (their messages).</summary>
        private int OnEntries(List<Owner> list, string sql, params InputDataParameter[] more)
        {
            var ids = (list ?? new List<Owner>()).Select(o => o.UserMsgID).ToArray();
            return Execute(sql, new[] { P("@ids", ids), P("@owner", MailboxOwnerID()) }.Concat(more).ToArray());
        }

        private const string Entries = " FROM dbo.fxtb_Users_Messages um WHERE um.xUserMsgID = ANY(@ids) AND um.xUserID = @owner";

        /// <summary>Sets the state of the owner's outbound messages among the entries that are in one
        /// of the given states, with their transactions and transmissions not yet done, and files them (unless file is false).</summary>
        private void SetState(List<Owner> list, string fromStates, int status, string transmitsFrom, bool file = true)
        {
            OnEntries(list, @"WITH m AS (UPDATE dbo.fxtb_Messages m SET xStatusID = @status
                                          WHERE m.xMessageID IN (SELECT um.xMessageID" + Entries + @") AND m.xMsgTypeID = 1 AND m.xStatusID IN (" + fromStates + @")
                                          RETURNING m.xMessageID),
                                   x AS (UPDATE dbo.fxtb_Messages_Transacts t SET xStatusID = @status FROM m
                                          WHERE t.xMessageID = m.xMessageID AND t.xStatusID IN (" + transmitsFrom + @") RETURNING t.xMsgTransactID)
                              UPDATE dbo.fxtb_Messages_Transmits_All a SET xStatusID = @status FROM x
                              WHERE a.xMsgTransactID = x.xMsgTransactID AND a.xStatusID IN (" + transmitsFrom + ")", P("@status", status));
            if (file) FileEntries(list);
        }

        /// <summary>Files the entries (but those in the Trash) in the folder their messages' state gives.</summary>
        private void FileEntries(List<Owner> list)
        {
            OnEntries(list, "UPDATE dbo.fxtb_Users_Messages um SET xFolderID = " + SystemFolderSql + @" FROM dbo.fxtb_Messages m
                             WHERE m.xMessageID = um.xMessageID AND um.xUserMsgID = ANY(@ids) AND um.xUserID = @owner AND um.xFolderID <> 1007");
        }

        /// <summary>Logs the action on each message of the entries, for the delegator acted for.</summary>
        private void LogEach(Entity.Log.LogType type, List<Owner> list)
        {
            foreach (var o in list ?? new List<Owner>()) Log(type, "MESSAGE", o.MessageID, string.Empty, DelegatorID);
        }

        public void MoveMsgListToTrash(List<Owner> list) { MoveMsgListToFolder(list, (int)SystemFolder.Trash); }

        /// <summary>Removes the entries that are in the Trash.</summary>
        public void DeleteMsgList(List<Owner> list)
        {
            OnEntries(list, "DELETE" + Entries + " AND um.xFolderID = 1007");
        }

        /// <summary>Removes the entries, and a message no mailbox holds any more.</summary>
        public void DeleteMsgListPermanently(List<Owner> list)
        {
            LogEach(Entity.Log.LogType.Message_Delete, list);
            OnEntries(list, @"WITH d AS (DELETE" + Entries + @" RETURNING um.xMessageID)
                              DELETE FROM dbo.fxtb_Messages m USING d WHERE m.xMessageID = d.xMessageID
                                AND NOT EXISTS (SELECT 1 FROM dbo.fxtb_Users_Messages o WHERE o.xMessageID = m.xMessageID AND o.xUserMsgID <> ALL(@ids))");
        }

        public void MarkMsgListAsRead(List<Owner> list) { OnEntries(list, "UPDATE dbo.fxtb_Users_Messages um SET xIsRead = true WHERE um.xUserMsgID = ANY(@ids) AND um.xUserID = @owner"); }

        public void MarkMsgListAsUnread(List<Owner> list) { OnEntries(list, "UPDATE dbo.fxtb_Users_Messages um SET xIsRead = false WHERE um.xUserMsgID = ANY(@ids) AND um.xUserID = @owner"); }

        public void MarkMsgAsRead(Owner msg) { MarkMsgListAsRead(new List<Owner> { msg }); }

        /// <summary>Files the entries in a folder; folder 0: the one their messages' state gives.</summary>
        public void MoveMsgListToFolder(List<Owner> list, int folderID)
        {
            if (folderID != 0 && !Enum.IsDefined(typeof(SystemFolder), folderID))
                throw new FXCException(ErrorCodes.FolderNotFound, "The folder does not exist.", true);
            OnEntries(list, "UPDATE dbo.fxtb_Users_Messages um SET xFolderID = CASE WHEN @folder = 0 THEN " + SystemFolderSql + @" ELSE @folder END
                             FROM dbo.fxtb_Messages m WHERE m.xMessageID = um.xMessageID AND um.xUserMsgID = ANY(@ids) AND um.xUserID = @owner", P("@folder", folderID));
        }

        /// <summary>Cancels the messages not yet sent; returns the transmissions an agent is sending
        /// ("agent address||job||session||https"), which the agent is asked to stop.</summary>
        public List<string> CancelMsgList(List<Owner> listOwner)
        {
            var ids = (listOwner ?? new List<Owner>()).Select(o => o.UserMsgID).ToArray();
            var sending = SendingTransmits("x.xMessageID IN (SELECT um.xMessageID" + Entries + ")", P("@ids", ids), P("@owner", MailboxOwnerID()));
            SetState(listOwner, "5, 6, 7, 10, 19, 23", 15, "5, 6, 7, 19, 23");
            LogEach(Entity.Log.LogType.Message_Cancel, listOwner);
            return sending;
        }

        public void PauseMsgList(List<Owner> list) { SetState(list, "5, 6", 23, "5, 6"); LogEach(Entity.Log.LogType.Message_Pause, list); }

        public void ResumeMsgList(List<Owner> list) { SetState(list, "19, 23", 5, "5, 6, 19, 23"); LogEach(Entity.Log.LogType.Message_Resume, list); }

        /// <summary>Sends the messages again to all their recipients.</summary>
        public void ResendMsgList(List<Owner> list)
        {
            SetState(list, "0, 1, 15", 5, "0, 1, 15", false);
            // As on a send, an internal user has it again at once (in its Inbox); a message with nothing else to send is sent.
            OnEntries(list, @"WITH a AS (UPDATE dbo.fxtb_Messages_Transmits_All a SET xStatusID = 0 WHERE a.xMessageID IN (SELECT um.xMessageID" + Entries + @")
                                          AND a.xBaseAddrTypeID = 11 AND a.xStatusID = 5 RETURNING a.xMsgTransmitID, a.xMsgTransactID, a.xMessageID),
                                   x AS (UPDATE dbo.fxtb_Messages_Transacts t SET xStatusID = 0 FROM a WHERE t.xMsgTransactID = a.xMsgTransactID),
                                   i AS (UPDATE dbo.fxtb_Messages_Transmits_11 i SET xCompleteDate = now() AT TIME ZONE 'UTC' FROM a
                                          WHERE i.xMsgTransmitID = a.xMsgTransmitID RETURNING i.xUserID, a.xMessageID),
                                   u AS (INSERT INTO dbo.fxtb_Users_Messages (xUserID, xMessageID, xFolderID) SELECT xUserID, xMessageID, 1001 FROM i)
                              UPDATE dbo.fxtb_Messages m SET xStatusID = 0 FROM a WHERE m.xMessageID = a.xMessageID AND m.xStatusID = 5
                                AND NOT EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Transmits_All o WHERE o.xMessageID = m.xMessageID AND o.xStatusID <> 0 AND o.xBaseAddrTypeID <> 11)");
            FileEntries(list);
            LogEach(Entity.Log.LogType.Message_Resend, list);
        }

        /// <summary>Sends the messages again to the recipients they failed to reach.</summary>
        public void RetryFailedMsgList(List<Owner> list) { SetState(list, "1", 5, "1"); LogEach(Entity.Log.LogType.Message_Resend, list); }

        /// <summary>Notifications are not kept (the notify flags are), so there is none to send again.</summary>
        public void RetryMsgFailedNotifyList(List<Owner> list) { MailboxOwnerID(); }

        public void ApproveMsgList(List<long> approvalReqIDs) { ReplyApproval(approvalReqIDs, 1, 5); }

        public void DisapproveMsgList(List<long> approvalReqIDs) { ReplyApproval(approvalReqIDs, 2, 12); }

        /// <summary>Answers the owner's pending approval requests and sets their messages' state.</summary>
        private void ReplyApproval(List<long> approvalReqIDs, int answer, int status, string reply = "")
        {
            Execute(@"WITH r AS (UPDATE dbo.fxtb_Messages_Approvals SET xStatusID = @answer, xReply = @reply
                                 WHERE xApprovalReqID = ANY(@ids) AND xApproverUserID = @owner AND xStatusID = 0 RETURNING xMessageID)
                      UPDATE dbo.fxtb_Messages m SET xStatusID = @status FROM r WHERE m.xMessageID = r.xMessageID AND m.xStatusID = 10",
                P("@ids", Ids(approvalReqIDs)), P("@owner", MailboxOwnerID()), P("@answer", answer), P("@status", status), P("@reply", reply));
        }

        /// <summary>The fax pages of the messages (their documents' fax TIFFs) as one multi-page TIFF
        /// or a PDF; the owner's entries are marked printed.</summary>
        public byte[] PrintMsgListLocal(List<long> lstMsg, DownloadFileType downType, bool p2)
        {
            return PrintLocal(lstMsg ?? new List<long>(), downType, new List<int>(), "xIsPrinted");
        }

        /// <summary>A message's fax pages but the deselected ones (numbers from 0), as PrintMsgListLocal.</summary>
        public byte[] PrintMsgLocal(long msgID, DownloadFileType downType, List<int> deselected, bool p2)
        {
            return PrintLocal(new List<long> { msgID }, downType, deselected ?? new List<int>(), "xIsPrinted");
        }

        /// <summary>As PrintMsgLocal, for a download: the owner's entry is marked saved.</summary>
        public byte[] SaveMsgFile(long msgID, DownloadFileType downType, List<int> deselected, bool p2)
        {
            return PrintLocal(new List<long> { msgID }, downType, deselected ?? new List<int>(), "xIsSaved");
        }

        public byte[] SaveXsactFile(long xsactID, DownloadFileType downType, List<int> deselected, bool p2)
        {
            return SaveMsgFile(XsactMessage(xsactID), downType, deselected, p2);
        }

        /// <summary>The fax pages a delivery sends (its message's), as PrintMsgLocal.</summary>
        public byte[] PrintXsactLocal(long xsactID, DownloadFileType downType, List<int> deselected, bool p2)
        {
            return PrintMsgLocal(XsactMessage(xsactID), downType, deselected, p2);
        }

        private long XsactMessage(long xsactID)
        {
            var dt = Query("SELECT xMessageID FROM dbo.fxtb_Messages_Transacts WHERE xMsgTransactID = @x", P("@x", xsactID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.MessageNotFound, "The message does not exist.", true);
            return Convert.ToInt64(dt.Rows[0][0]);
        }

        /// <summary>The pages of the owner's messages (mark: the entries' flag to set, xIsPrinted or xIsSaved).</summary>
        private byte[] PrintLocal(List<long> lstMsg, DownloadFileType downType, List<int> deselected, string mark)
        {
            var images = Query(@"SELECT d.xFaxImage FROM dbo.fxtb_Messages_Documents d JOIN dbo.fxtb_Users_Messages um ON um.xMessageID = d.xMessageID
                                 WHERE d.xMessageID = ANY(@ids) AND um.xUserID = @owner AND d.xFaxImage IS NOT NULL ORDER BY d.xMessageID, d.xSeq",
                    P("@ids", lstMsg.ToArray()), P("@owner", MailboxOwnerID()))
                .Rows.Cast<System.Data.DataRow>().Select(r => (byte[])r[0]).ToList();
            if (images.Count == 0) throw new FXCException(ErrorCodes.MessageNotFound, "The messages have no fax pages.", true);
            var pages = DocumentFactory.Render.JoinFaxPages(images);
            if (deselected.Count > 0 || downType == DownloadFileType.PDF)
                pages = Pages(pages, Enumerable.Range(0, Img.Util.ImgConvert.GetFrameCount(pages)).Except(deselected).ToList(), downType);
            Execute("UPDATE dbo.fxtb_Users_Messages SET " + mark + " = true WHERE xMessageID = ANY(@ids) AND xUserID = @owner",
                P("@ids", lstMsg.ToArray()), P("@owner", MailboxOwnerID()));
            foreach (var id in lstMsg) Log(mark == "xIsSaved" ? Entity.Log.LogType.Message_Save : Entity.Log.LogType.Message_Print, "MESSAGE", id, string.Empty, DelegatorID);
            return pages;
        }

        /// <summary>The given pages (numbers from 0) of a TIFF as a TIFF, or as a PDF of Letter-wide pages.</summary>
        private static byte[] Pages(byte[] tiff, List<int> keep, DownloadFileType downType)
        {
            if (keep.Count == 0) throw new FXCException(ErrorCodes.MessageNotFound, "Choose a page.", true);
            if (downType == DownloadFileType.PDF)
            {
                var pdf = new PdfSharp.Pdf.PdfDocument();
                foreach (var i in keep)
                    using (var bmp = Img.Util.ImgConvert.CreateBitmapFromFile(tiff, i, new System.Drawing.Rectangle(), Img.Util.ImgConvert.ImageScale.Original))
                    using (var jpeg = new MemoryStream())
                    {
                        bmp.Save(jpeg, System.Drawing.Imaging.ImageFormat.Jpeg);
                        jpeg.Position = 0;
                        var img = PdfSharp.Drawing.XImage.FromStream(jpeg);
                        var page = pdf.AddPage();
                        page.Width = PdfSharp.Drawing.XUnit.FromPoint(612);
                        page.Height = PdfSharp.Drawing.XUnit.FromPoint(612.0 * bmp.Height / bmp.Width);
                        using (var g = PdfSharp.Drawing.XGraphics.FromPdfPage(page)) g.DrawImage(img, 0, 0, page.Width.Point, page.Height.Point);
                    }
                using (var ms = new MemoryStream()) { pdf.Save(ms, false); return ms.ToArray(); }
            }
            return DocumentFactory.Render.KeepPages(tiff, keep);
        }

        /// <summary>Puts the messages in the Inbox of users of the owner's domains; marks them forwarded.</summary>
        public void ForwardMsgListToUser(List<Owner> list, List<long> userIDs)
        {
            GiveTo(list, userIDs);
            OnEntries(list, "UPDATE dbo.fxtb_Users_Messages um SET xIsForwarded = true WHERE um.xUserMsgID = ANY(@ids) AND um.xUserID = @owner");
        }

        /// <summary>Gives received messages to users of the owner's domains (their Inbox), out of the owner's mailbox.</summary>
        public void AssignMsgList(List<Owner> list, List<long> userIDs)
        {
            GiveTo(list, userIDs);
            LogEach(Entity.Log.LogType.Message_Assign, list);
            OnEntries(list, "DELETE" + Entries);
        }

        private void GiveTo(List<Owner> list, List<long> userIDs)
        {
            var users = Ids(userIDs);
            if (users.Length == 0) throw new FXCException(ErrorCodes.UserNotFound, "Choose a user.", true);
            OnEntries(list, @"INSERT INTO dbo.fxtb_Users_Messages (xUserID, xMessageID, xFolderID)
                              SELECT u.xUserID, um.xMessageID, 1001 FROM dbo.fxtb_Users_Messages um CROSS JOIN dbo.fxtb_Users u
                              WHERE um.xUserMsgID = ANY(@ids) AND um.xUserID = @owner AND u.xUserID = ANY(@users) AND u.xIsActive
                                AND u.xDomainID IN " + ScopeSql, P("@users", users));
        }
    }
}
