using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FXC3.Entity;
using FXC3.Entity.Msg;
using WelsaRix.FaxServer.Imaging;

namespace FXC3.BP
{
    /// <summary>Sending messages: a message is stored with its recipients (one transaction each,
    /// with a transmission to its address), documents and tracking keys, and put in its owner's
    /// Outbox (Hold when it waits for a preview, Sent when it has nothing left to send); the fax agent then delivers the fax transmissions.
    /// An internal user receives the message in its Inbox at once.</summary>
    public partial class UserManager
    {
        /// <summary>The user the acting user sends for (0: itself), under its delegation profile.</summary>
        public long DelegatorID { get; set; }
        public int DelgProfileID { get; set; }


        public OBMsgCreated SendWebMessage(OBMessage msg, List<OBDocument> docList, List<OBRecipient> recpList, List<TrackRec> trackList, SendType sendType)
        {
            if (recpList == null || recpList.Count == 0)
                throw new FXCException(ErrorCodes.RecipientRequired, "Add at least one recipient.", true);
            long owner = SenderID();
            DateTime schedule = DateTime.MinValue;
            bool scheduled = !string.IsNullOrWhiteSpace(msg.ScheduleDate);
            if (scheduled && !DateTime.TryParse(msg.ScheduleDate, out schedule))
                throw new FXCException(ErrorCodes.ScheduleInvalid, "The schedule date is not valid.", true);

            var m = Query(@"INSERT INTO dbo.fxtb_Messages (xMsgTypeID, xUserID, xSentByUserID, xDomainID, xSendTypeID, xSourceMessageID, xSenderName,
                                xSenderCompName, xSubject, xNotes, xPriority, xBillingCode, xNotifySendFailed, xNotifySendSuccess, xNotifySendBatch,
                                xHoldPreview, xScheduleDate, xStatusID)
                            SELECT 1, u.xUserID, @uid, u.xDomainID, @type, NULLIF(@src, 0), @sender, @comp, @subject, @notes, @prio, @billing,
                                   @nfail, @nsuccess, @nbatch, @hold, CASE WHEN @scheduled THEN @schedule END, @status
                            FROM dbo.fxtb_Users u WHERE u.xUserID = @owner RETURNING xMessageID",
                P("@owner", owner), P("@type", (int)sendType), P("@src", msg.SourceMessageID), P("@sender", msg.SenderName), P("@comp", msg.SenderCompName),
                P("@subject", msg.Subject), P("@notes", msg.Notes), P("@prio", msg.Priority > 0 ? msg.Priority : (int)MsgPriority.NORMAL),
                P("@billing", msg.BillingCode), P("@nfail", msg.NotifySendFailed), P("@nsuccess", msg.NotifySendSuccess), P("@nbatch", msg.NotifySendBatch),
                P("@hold", msg.HoldPreview), P("@scheduled", scheduled), new DL.DC.InputDataParameter("@schedule", schedule, System.Data.DbType.DateTime2),
                P("@status", msg.HoldPreview ? 19 : scheduled ? 6 : 5));
            long id = Convert.ToInt64(m.Rows[0][0]);
            var created = new OBMsgCreated { MessageID = id, MessageNo = id.ToString("D8") };
            Execute("UPDATE dbo.fxtb_Messages SET xMessageNo = @no WHERE xMessageID = @id", P("@no", created.MessageNo), P("@id", id));

            int seq = 0;
            foreach (var doc in (docList ?? new List<OBDocument>()).OrderBy(d => d.Sequence))
                SaveMsgDocument(id, ++seq, doc);
            seq = 0;
            foreach (var r in recpList)
                SaveRecipient(id, ++seq, r);
            foreach (var t in trackList ?? new List<TrackRec>())
                AddTrackRec(id, t);
            // A message with nothing left to send (to internal users only, delivered at once even when scheduled) is sent;
            // the owner's entry goes in the folder of its state.
            Execute(@"UPDATE dbo.fxtb_Messages m SET xStatusID = 0 WHERE m.xMessageID = @id AND m.xStatusID IN (5, 6)
                        AND NOT EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Transmits_All x WHERE x.xMessageID = m.xMessageID AND x.xStatusID <> 0);
                      INSERT INTO dbo.fxtb_Users_Messages (xUserID, xMessageID, xFolderID, xIsRead)
                      SELECT @owner, m.xMessageID, " + SystemFolderSql + ", true FROM dbo.fxtb_Messages m WHERE m.xMessageID = @id",
                P("@owner", owner), P("@id", id));
            Log(Entity.Log.LogType.Message_Send, "MESSAGE", id, msg.Subject, DelegatorID);
            return created;
        }

        /// <summary>Sends one message to all the recipients, or (oneEach) one message to each of them;
        /// a recipient's own tracking keys are stored with it.</summary>
        public void BroadcastMessage(OBMessage msg, List<OBDocument> docLst, List<OBRecipient> recpList, List<TrackRec> trackRecList, bool oneEach)
        {
            if (!oneEach)
            {
                SendWebMessage(msg, docLst, recpList, trackRecList, SendType.NORMAL);
                return;
            }
            foreach (var r in recpList ?? new List<OBRecipient>())
                SendWebMessage(msg, docLst, new List<OBRecipient> { r }, trackRecList, SendType.NORMAL);
        }

        /// <summary>The user the acting user sends for: itself, or the delegator whose profile
        /// (DelgProfileID) makes it a delegatee that may send.</summary>
        private long SenderID() { return DelegatorFor(true); }

        /// <summary>Stores a tracking key's value given for a message (none when empty); a key that offers
        /// a dictionary posts the entry's ID, and the entry's value is stored beside it.</summary>
        private void AddTrackRec(long messageID, TrackRec t)
        {
            if (!string.IsNullOrWhiteSpace(t.TrackValue))
                Execute(@"INSERT INTO dbo.fxtb_Messages_TrackRecs (xMessageID, xTrackCfgID, xDictValueID, xTrackValue)
                          SELECT @id, c.xTrackCfgID, v.xDictValueID, COALESCE(v.xEntryValue, @value) FROM dbo.fxtb_TrackCfgs c
                          LEFT JOIN dbo.fxtb_TrackDicts_Values v ON v.xDictID = c.xDictID AND v.xDictValueID::text = @value
                          WHERE c.xTrackCfgID = @cfg", P("@id", messageID), P("@cfg", t.TrackCfgID), P("@value", t.TrackValue.Trim()));
        }

        /// <summary>Changes the values of a message's tracking keys (TrackRecID, TrackValue; a key
        /// with a dictionary takes the entry's ID) on a message the sender owns or sent; a key not
        /// yet on the message (TrackRecID 0, as the "Add" dialog posts them) is added.</summary>
        public void SaveMsgTrackRec(long messageID, List<TrackRec> list)
        {
            if (Query("SELECT 1 FROM dbo.fxtb_Messages WHERE xMessageID = @id AND (xUserID = @owner OR xSentByUserID = @uid)",
                    P("@id", messageID), P("@owner", SenderID())).Rows.Count == 0)
                throw new FXCException(ErrorCodes.MessageNotFound, "The message does not exist.", false);
            const string entry = @"(SELECT v.xDictValueID, v.xEntryValue FROM dbo.fxtb_TrackDicts_Values v JOIN dbo.fxtb_TrackCfgs c ON c.xDictID = v.xDictID
                                    WHERE c.xTrackCfgID = r.xTrackCfgID AND v.xDictValueID::text = @value)";
            foreach (var t in list ?? new List<TrackRec>())
                if (t.TrackRecID == 0) AddTrackRec(messageID, t);
                else Execute(@"UPDATE dbo.fxtb_Messages_TrackRecs r SET xDictValueID = (SELECT e.xDictValueID FROM " + entry + @" e),
                              xTrackValue = COALESCE((SELECT e.xEntryValue FROM " + entry + @" e), @value)
                          WHERE r.xTrackRecID = @rec AND r.xMessageID = @id",
                    P("@id", messageID), P("@rec", t.TrackRecID), P("@value", (t.TrackValue ?? string.Empty).Trim()));
        }

        /// <summary>Stores a document of the message: a server document the user sees, or an uploaded
        /// file, with its fax pages (an image file or a server cover page, by 001's imaging).</summary>
        private void SaveMsgDocument(long messageID, int seq, OBDocument doc)
        {
            string name = doc.FileName;
            int type = (int)doc.DocType;
            byte[] file = doc.FileBytes;
            if (doc.DocumentID > 0)
            {
                var d = Query(@"SELECT d.xDocName || d.xDocFileExt, d.xDocTypeID, COALESCE(d.xFileBytes, convert_to(d.xContent, 'UTF8'))
                                FROM dbo.fxtb_Documents d JOIN dbo.fxtb_DocFolders f ON f.xFolderID = d.xFolderID
                                WHERE d.xDocumentID = @doc AND f.xDomainID IN " + ScopeSql + @"
                                  AND (d.xUserID IS NULL OR d.xUserID = @uid OR d.xVisibilityID IN (2, 3))", P("@doc", doc.DocumentID));
                if (d.Rows.Count == 0)
                    throw new FXCException(ErrorCodes.DocumentNotFound, "The document does not exist.", false);
                name = (string)d.Rows[0][0];
                type = Convert.ToInt32(d.Rows[0][1]);
                file = d.Rows[0][2] as byte[];
            }
            // Its fax pages, as the fax agent sends them.
            int pages;
            byte[] fax = DocumentFactory.Render.Document(file, name, type, out pages);
            Execute(@"INSERT INTO dbo.fxtb_Messages_Documents (xMessageID, xSeq, xDocumentID, xDocName, xDocTypeID, xIsMerge, xFileBytes, xFaxImage, xPageCount)
                      VALUES (@id, @seq, NULLIF(@doc, 0), @name, @type, @merge, @bytes, @fax, @pages)",
                P("@id", messageID), P("@seq", seq), P("@doc", doc.DocumentID), P("@name", name), P("@type", type), P("@merge", doc.IsMerge),
                P("@bytes", file), P("@fax", fax), P("@pages", pages));
        }

        /// <summary>Stores a recipient with a transaction and a transmission for each address it
        /// stands for (each member's address for a contact group).</summary>
        private void SaveRecipient(long messageID, int seq, OBRecipient r)
        {
            var recp = Query(@"INSERT INTO dbo.fxtb_Messages_Recipients (xMessageID, xSeq, xName, xCompanyName, xAddressTypeID, xDisplayAddress,
                                   xCanonicalAddress, xUserID, xContactID, xAddressID, xIsRRFOn, xIsRRSOn, xNotifyAddress)
                               VALUES (@id, @seq, @name, @comp, @type, @display, @canonical, NULLIF(@user, 0), NULLIF(@contact, 0), NULLIF(@address, 0),
                                   @rrf, @rrs, @notify) RETURNING xRecipientID",
                P("@id", messageID), P("@seq", seq), P("@name", r.Name), P("@comp", r.CompanyName), P("@type", r.AddressType),
                P("@display", r.DisplayAddr), P("@canonical", r.CanonicalAddr), P("@user", r.UserID), P("@contact", r.ContactID),
                P("@address", Math.Max(r.AddressID, 0)), P("@rrf", r.IsRRFOn), P("@rrs", r.IsRRSOn),
                P("@notify", string.Join("||", (r.NotifyList ?? new List<OBNotify>()).Select(n => n.CanonicalAddress))));
            long recipient = Convert.ToInt64(recp.Rows[0][0]);
            foreach (var t in (r.TrackRecList ?? new List<TrackRec>()).Where(t => !string.IsNullOrWhiteSpace(t.TrackValue)))
                Execute(@"INSERT INTO dbo.fxtb_Messages_TrackRecs (xMessageID, xRecipientID, xTrackCfgID, xTrackValue) VALUES (@id, @recp, @cfg, @value)",
                    P("@id", messageID), P("@recp", recipient), P("@cfg", t.TrackCfgID), P("@value", t.TrackValue.Trim()));
            var targets = new List<Tuple<int, string>>();
            if (r.ContactTypeID == (int)BL.Data.ContactType.GROUP && r.ContactID > 0)
                foreach (System.Data.DataRow a in Query(@"SELECT a.xAddressTypeID, a.xCanonicalAddress FROM dbo.fxtb_Contacts_GrpMembers m
                                                         JOIN dbo.fxtb_Contacts_Addresses a ON a.xAddressID = m.xAddressID
                                                         JOIN dbo.fxtb_Contacts g ON g.xContactID = m.xGroupID
                                                         WHERE m.xGroupID = @grp AND g.xAddrBookID IN " + VisibleBooksSql + " ORDER BY m.xSeq",
                                                         P("@grp", r.ContactID)).Rows)
                    targets.Add(Tuple.Create((int)a["xAddressTypeID"], (string)a["xCanonicalAddress"]));
            else targets.Add(Tuple.Create(r.AddressType, r.CanonicalAddr));

            foreach (var t in targets)
            {
                bool internalUser = t.Item1 == (int)AddrTypes.INTERNAL;
                long target = 0;
                if (internalUser && (!long.TryParse(t.Item2, out target)
                        || Query("SELECT 1 FROM dbo.fxtb_Users WHERE xUserID = @user AND xDomainID IN " + ScopeSql, P("@user", target)).Rows.Count == 0))
                    throw new FXCException(ErrorCodes.UserNotFound, "The user does not exist.", false);
                // An internal user has it at once (status 0, completed); other addresses wait in the queue (5).
                var values = new[] { P("@id", messageID), P("@recp", recipient), P("@type", t.Item1), P("@address", t.Item2), P("@user", target), P("@status", internalUser ? 0 : 5) };
                var transmit = Query(@"WITH x AS (INSERT INTO dbo.fxtb_Messages_Transacts (xMessageID, xRecipientID, xStatusID) VALUES (@id, @recp, @status) RETURNING xMsgTransactID)
                                       INSERT INTO dbo.fxtb_Messages_Transmits_All (xMessageID, xMsgTransactID, xBaseAddrTypeID, xStatusID)
                                       SELECT @id, x.xMsgTransactID, @type, @status FROM x RETURNING xMsgTransmitID, xMsgTransactID", values);
                var more = values.Concat(new[] { P("@xmit", Convert.ToInt64(transmit.Rows[0][0])), P("@xact", Convert.ToInt64(transmit.Rows[0][1])) }).ToArray();
                if (internalUser)
                    Execute(@"INSERT INTO dbo.fxtb_Messages_Transmits_11 (xMsgTransmitID, xMsgTransactID, xUserID, xCompleteDate)
                              VALUES (@xmit, @xact, @user, now() AT TIME ZONE 'UTC');
                              INSERT INTO dbo.fxtb_Users_Messages (xUserID, xMessageID, xFolderID) VALUES (@user, @id, 1001)", more);
                else if (t.Item1 == (int)Entity.Enum.AddressTypes.Fax || t.Item1 == (int)Entity.Enum.AddressTypes.RawFax)
                    Execute("INSERT INTO dbo.fxtb_Messages_Transmits_2 (xMsgTransmitID, xMsgTransactID, xFaxNumber) VALUES (@xmit, @xact, @address)", more);
            }
        }
    }
}
