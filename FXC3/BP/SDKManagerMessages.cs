/*
 * Carries out the web-service message operations for one active user. Each public method first
 * ties the message to that user's mailbox through Entry, then reads or changes rows with Query and
 * Execute, or hands the work to a UserManager that Mailbox makes for the same user, IP address and
 * connection. Both SendMessage overloads and DelegateMessage turn their input into recipient and
 * document lists and pass them to Send. Send resolves library documents and tracking labels before
 * calling SendWebMessage. The constructor runs first: it rejects unknown or inactive users and
 * records AuthenticatedUID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using FXC3.DL.DC;
using FXC3.Entity;
using FXC3.Entity.Msg;
using FXC3.Entity.Sdk;

namespace FXC3.BP
{
    /// <summary>The web services' message operations, for the user the manager was made for.</summary>
    internal partial class SDKManager
    {
        /// <summary>
        /// Fails with SDK_USER_NOT_FOUND unless the user row exists and xIsActive is true, so no
        /// manager is built for an inactive user; AuthenticatedUID is set only after that check
        /// passes.
        /// </summary>
        public SDKManager(long userID, string ipAddress, DbConnectionString conn) : base(userID, ipAddress, conn)
        {
            if (Query("SELECT 1 FROM dbo.fxtb_Users WHERE xUserID = @uid AND xIsActive").Rows.Count == 0)
                throw new FXCException(ErrorCodes.SDK_USER_NOT_FOUND, "The user does not exist.");
            AuthenticatedUID = userID;
        }

        /// <summary>
        /// Makes a fresh UserManager on each call, so the delegation settings DelegateMessage puts
        /// on one instance never carry over to later sends or actions.
        /// </summary>
        private UserManager Mailbox() { return new UserManager(ActingUserID, _ipAddress, _conn); }

        /// <summary>The user's mailbox entry of a message.</summary>
        private Owner Entry(long msgID)
        {
            // When the user has more than one mailbox row for the same message, the lowest
            // xUserMsgID is used, so repeated calls always pick the same entry.
            var dt = Query("SELECT xUserMsgID FROM dbo.fxtb_Users_Messages WHERE xMessageID = @m AND xUserID = @uid ORDER BY xUserMsgID LIMIT 1", P("@m", msgID));
            // Most public methods call Entry before anything else as the check that the message is
            // in this user's mailbox; the throw stops them before any read or change.
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.SDK_MESSAGE_NOT_FOUND, "The message does not exist.");
            return new Owner { MessageID = msgID, UserMsgID = Convert.ToInt64(dt.Rows[0][0]) };
        }

        /// <summary>
        /// Reads a parallel list by position: a null list or an index past its end gives the type's
        /// default (null, false or 0), so lists shorter than the address or name list are allowed.
        /// </summary>
        private static T At<T>(T[] list, int i) { return list != null && i < list.Length ? list[i] : default(T); }

        public OBMsgCreated SendMessage(string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate, int priority,
            bool isOnHold, bool mss, bool msf, bool p10, bool p11, bool p12, string[] trackLabel, string[] trackValue, string[] recpName, string[] recpCompName,
            string[] recpAddress, bool[] recpRawFax, string[] recpNotifyAddr, bool[] recpIsRRFOn, bool[] recpIsRRSOn, string[] documentName, string[] documentPath,
            object[] documentBytes, bool[] documentIsMerge, int[] agentID, int[] presetType, int[] presetValue, bool byPassRender)
        {
            // Only the listed arguments reach Send; Recipients and Documents first turn the
            // parallel lists into objects.
            return Send(Mailbox(), senderName, senderCompName, subject, note, billingCode, scheduleDate, priority, isOnHold, mss, msf, trackLabel, trackValue,
                Recipients(recpName, recpCompName, recpAddress, recpRawFax, recpNotifyAddr, recpIsRRFOn, recpIsRRSOn),
                Documents(documentName, documentPath, documentBytes, documentIsMerge));
        }

        public OBMsgCreated SendMessage(string senderName, string senderCompName, string subject, string note, string billingCode, int priority, string scheduleDate,
            bool isOnHold, bool mss, bool msf, bool msb, bool useDefaultNotify, bool useDefaultCP, MsgDocument[] documentList, MsgRecipient[] recipientList,
            MsgTracking[] trackingList, string empty, PresetAgent[] presetAgentList, bool byPassRender)
        {
            // The tracking objects are split into two parallel arrays, labels and values, so Send
            // can pair them by index as it does for the list-based overload; a null trackingList
            // gives empty arrays.
            return Send(Mailbox(), senderName, senderCompName, subject, note, billingCode, scheduleDate, priority, isOnHold, mss, msf,
                (trackingList ?? new MsgTracking[0]).Select(t => t.TrackLabel).ToArray(), (trackingList ?? new MsgTracking[0]).Select(t => t.TrackValue).ToArray(),
                recipientList, documentList);
        }

        /// <summary>Sends for another user (userName) who made the acting user a delegatee of a profile that allows sending.</summary>
        public OBMsgCreated DelegateMessage(string userName, string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate,
            int priority, bool isOnHold, bool mss, bool msf, bool p11, bool p12, bool p13, string[] trackLabel, string[] trackValue, string[] recpName, string[] recpCompName,
            string[] recpAddress, bool[] recpRawFax, string[] recpNotifyAddr, bool[] recpIsRRFOn, bool[] recpIsRRSOn, string[] documentName, string[] documentPath,
            object[] documentBytes, bool[] documentIsMerge, int[] agentID, int[] presetType, int[] presetValue, bool byPassRender)
        {
            // Finds a delegation profile whose owner has the given user name, compared ignoring
            // case, where the acting user is a delegatee and xAllowSend is positive; only the
            // first match is used.
            var pro = Query(@"SELECT p.xProfileID, p.xUserID FROM dbo.fxtb_DelgProfiles p JOIN dbo.fxtb_DelgProfiles_Delegatees d ON d.xProfileID = p.xProfileID
                              JOIN dbo.fxtb_Users u ON u.xUserID = p.xUserID WHERE lower(u.xUserName) = lower(@name) AND d.xUserID = @uid AND p.xAllowSend > 0 LIMIT 1",
                P("@name", userName ?? string.Empty));
            // With no matching profile, nothing is built or sent.
            if (pro.Rows.Count == 0) throw new FXCException(ErrorCodes.SDK_INVALID_DELEGATOR, "You may not send on behalf of this user.");
            var mailbox = Mailbox();
            // The delegator and profile are set on this mailbox before Send, so the message goes
            // out through this instance under the delegation; column 1 is the owner's user ID and
            // column 0 the profile ID.
            mailbox.DelegatorID = Convert.ToInt64(pro.Rows[0][1]);
            mailbox.DelgProfileID = Convert.ToInt32(pro.Rows[0][0]);
            return Send(mailbox, senderName, senderCompName, subject, note, billingCode, scheduleDate, priority, isOnHold, mss, msf, trackLabel, trackValue,
                Recipients(recpName, recpCompName, recpAddress, recpRawFax, recpNotifyAddr, recpIsRRFOn, recpIsRRSOn),
                Documents(documentName, documentPath, documentBytes, documentIsMerge));
        }

        /// <summary>The recipients the parallel lists give (an address with "@" is an e-mail address).</summary>
        private static MsgRecipient[] Recipients(string[] recpName, string[] recpCompName, string[] recpAddress, bool[] recpRawFax, string[] recpNotifyAddr,
            bool[] recpIsRRFOn, bool[] recpIsRRSOn)
        {
            return (recpAddress ?? new string[0]).Select((a, i) => new MsgRecipient
            {
                Name = At(recpName, i), CompanyName = At(recpCompName, i), Address = a, IsRawFax = At(recpRawFax, i),
                AddressType = a != null && a.Contains("@") ? Entity.Sdk.AddressType.Email : Entity.Sdk.AddressType.Fax,
                NotifyAddress = At(recpNotifyAddr, i), IsRRFOn = At(recpIsRRFOn, i), IsRRSOn = At(recpIsRRSOn, i)
            }).ToArray();
        }

        /// <summary>The documents the parallel lists give (bytes, or a server document's name).</summary>
        private static MsgDocument[] Documents(string[] documentName, string[] documentPath, object[] documentBytes, bool[] documentIsMerge)
        {
            // The name list sets the count. A bytes entry that is not a byte array becomes null,
            // which makes Send look the name up as a server document.
            return (documentName ?? new string[0]).Select((n, i) => new MsgDocument
            {
                FileName = n, FilePath = At(documentPath, i), FileBytes = At(documentBytes, i) as byte[], IsMerge = At(documentIsMerge, i)
            }).ToArray();
        }

        /// <summary>Builds the message, its recipients (fax, RAW fax or e-mail, with a notification
        /// address), its documents (uploaded bytes, or a server document by name) and tracking keys
        /// by label, and sends it as the portal's send page does.</summary>
        private OBMsgCreated Send(UserManager mailbox, string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate,
            int priority, bool isOnHold, bool mss, bool msf, string[] trackLabel, string[] trackValue, MsgRecipient[] recipients, MsgDocument[] documents)
        {
            // Null recipients and blank addresses are dropped before numbering, so Seq stays
            // consecutive: with recipients A, blank, C, A gets Seq 1 and C gets Seq 2.
            var recps = (recipients ?? new MsgRecipient[0]).Where(r => r != null && !string.IsNullOrWhiteSpace(r.Address)).Select((r, i) =>
            {
                // E-mail addresses become type 1, RAW fax 9 and any other fax 2.
                int type = r.AddressType == Entity.Sdk.AddressType.Email ? 1 : r.IsRawFax ? 9 : 2;
                // For type 2, the canonical address keeps only digits and '+', so "+1 (555)
                // 010-2030" becomes "+15550102030"; other types keep the trimmed address. Missing
                // names become empty strings.
                var o = new OBRecipient
                {
                    Seq = i + 1, Name = r.Name ?? string.Empty, CompanyName = r.CompanyName ?? string.Empty, AddressType = type, DisplayAddr = r.Address.Trim(),
                    CanonicalAddr = type == 2 ? new string(r.Address.Where(c => char.IsDigit(c) || c == '+').ToArray()) : r.Address.Trim(), ContactTypeID = 1,
                    IsRRFOn = r.IsRRFOn, IsRRSOn = r.IsRRSOn
                };
                // A notification address is added as type 1, with the same trimmed text as both
                // display and canonical form.
                if (!string.IsNullOrWhiteSpace(r.NotifyAddress))
                    o.NotifyList.Add(new OBNotify { AddressTypeID = 1, DisplayAddress = r.NotifyAddress.Trim(), CanonicalAddress = r.NotifyAddress.Trim() });
                return o;
            }).ToList();
            // Documents are numbered by their position in docs, so skipped null entries leave no
            // gaps.
            var docs = new List<OBDocument>();
            foreach (var d in (documents ?? new MsgDocument[0]).Where(d => d != null))
            {
                // Non-empty uploaded bytes become an attachment; anything else is treated as the
                // name of a document in the user's domain.
                if (d.FileBytes != null && d.FileBytes.Length > 0)
                    docs.Add(new OBDocument { Sequence = docs.Count + 1, FileName = d.FileName, FileBytes = d.FileBytes, DocType = DocTypes.Attachment, IsMerge = d.IsMerge });
                else
                {
                    // Matches the name, ignoring case, in any document folder of the user's domain
                    // and takes the first row found.
                    var lib = Query(@"SELECT d.xDocumentID, d.xDocTypeID FROM dbo.fxtb_Documents d JOIN dbo.fxtb_DocFolders f ON f.xFolderID = d.xFolderID
                                      JOIN dbo.fxtb_Users u ON u.xDomainID = f.xDomainID WHERE u.xUserID = @uid AND lower(d.xDocName) = lower(@name) LIMIT 1", P("@name", d.FileName ?? string.Empty));
                    // A missing library document stops the whole send before SendWebMessage is
                    // reached, so no part of the message goes out.
                    if (lib.Rows.Count == 0) throw new FXCException(ErrorCodes.DocumentNotFound, "The document " + d.FileName + " does not exist.");
                    // A library document of type 2 is sent as a cover page; any other type is sent
                    // as a library document.
                    docs.Add(new OBDocument { Sequence = docs.Count + 1, DocumentID = Convert.ToInt64(lib.Rows[0][0]), FileName = d.FileName,
                                              DocType = Convert.ToInt32(lib.Rows[0][1]) == 2 ? DocTypes.COVERPAGE : DocTypes.LibDocument, IsMerge = d.IsMerge });
                }
            }
            // Maps each tracking key configured for the user's domain, by lower-cased label, to
            // its xTrackCfgID, so the caller's labels match ignoring case.
            var keys = Query(@"SELECT t.xTrackCfgID, t.xDisplayLabel FROM dbo.fxtb_TrackCfgs t JOIN dbo.fxtb_Users u ON u.xDomainID = t.xDomainID WHERE u.xUserID = @uid")
                .Rows.Cast<DataRow>().ToDictionary(r => r[1].ToString().ToLowerInvariant(), r => Convert.ToInt64(r[0]));
            var tracks = new List<TrackRec>();
            // Labels that are null or not configured are skipped silently, and a missing value at
            // the same index becomes an empty string. For labels ["Dept", "Nope"] with only "dept"
            // configured, one TrackRec is made, keeping the caller's spelling "Dept" as
            // DisplayLabel.
            for (int i = 0; trackLabel != null && i < trackLabel.Length; i++)
                if (trackLabel[i] != null && keys.ContainsKey(trackLabel[i].ToLowerInvariant()))
                    tracks.Add(new TrackRec { TrackCfgID = keys[trackLabel[i].ToLowerInvariant()], DisplayLabel = trackLabel[i], TrackValue = At(trackValue, i) ?? string.Empty });
            // Null text fields become empty strings; isOnHold maps to HoldPreview, and mss and msf
            // map to the send-success and send-failure notifications.
            return mailbox.SendWebMessage(new OBMessage
            {
                SenderName = senderName ?? string.Empty, SenderCompName = senderCompName ?? string.Empty, Subject = subject ?? string.Empty, Notes = note ?? string.Empty,
                BillingCode = billingCode ?? string.Empty, ScheduleDate = scheduleDate ?? string.Empty, Priority = priority, HoldPreview = isOnHold,
                NotifySendSuccess = mss, NotifySendFailed = msf
            }, docs, recps, tracks, SendType.NORMAL);
        }

        /// <summary>A message of the user as XML: its number, state, subject, dates, pages, whether the
        /// user has read it, and its recipients with their states.</summary>
        public string GetMessageDetails(long messageID)
        {
            // Entry proves ownership and gives the mailbox row whose read flag is reported.
            var owner = Entry(messageID);
            // Pages is the sum of the page counts of the message's documents, or 0 when it has
            // none.
            var m = Query(@"SELECT m.xMessageNo, m.xSubject, m.xStatusID, m.xCrDate, um.xIsRead,
                                   (SELECT COALESCE(sum(d.xPageCount), 0) FROM dbo.fxtb_Messages_Documents d WHERE d.xMessageID = m.xMessageID)::int AS pages
                            FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Users_Messages um ON um.xMessageID = m.xMessageID WHERE um.xUserMsgID = @um", P("@um", owner.UserMsgID)).Rows[0];
            // Created is written in the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss);
            // Retr.XmlRetrieval.StatusName turns status numbers into names.
            var x = new XElement("Message", new XAttribute("ID", messageID), new XAttribute("No", m[0]), new XAttribute("Subject", m[1]),
                new XAttribute("Status", Retr.XmlRetrieval.StatusName(Convert.ToInt32(m[2]))), new XAttribute("Created", Convert.ToDateTime(m[3]).ToString("s")),
                new XAttribute("Pages", m[5]), new XAttribute("IsRead", m[4]));
            // Recipients come in xSeq order; a recipient with no transaction row gets an empty
            // Status instead of a name.
            foreach (DataRow r in Query(@"SELECT r.xName, r.xDisplayAddress, t.xStatusID FROM dbo.fxtb_Messages_Recipients r
                                          LEFT JOIN dbo.fxtb_Messages_Transacts t ON t.xRecipientID = r.xRecipientID WHERE r.xMessageID = @m ORDER BY r.xSeq", P("@m", messageID)).Rows)
                x.Add(new XElement("Recipient", new XAttribute("Name", r[0]), new XAttribute("Address", r[1]),
                    new XAttribute("Status", r[2] == DBNull.Value ? string.Empty : Retr.XmlRetrieval.StatusName(Convert.ToInt32(r[2])))));
            // The XML is returned on one line, without indentation.
            return x.ToString(SaveOptions.DisableFormatting);
        }

        public string GetMessageStatus(long messageID)
        {
            // Called only for its ownership check; its result is not needed.
            Entry(messageID);
            return Retr.XmlRetrieval.StatusName(Convert.ToInt32(Query("SELECT xStatusID FROM dbo.fxtb_Messages WHERE xMessageID = @m", P("@m", messageID)).Rows[0][0]));
        }

        /// <summary>Whether the message is in the user's trash or out of its mailbox.</summary>
        public bool IsMessageDeleted(long msgID)
        {
            // Unlike Entry, this never throws: a message absent from the user's mailbox counts as
            // deleted, as does one whose only rows are in folder 1007.
            return Query("SELECT 1 FROM dbo.fxtb_Users_Messages WHERE xMessageID = @m AND xUserID = @uid AND xFolderID <> 1007", P("@m", msgID)).Rows.Count == 0;
        }

        /// <summary>1 delete (to the trash), 2 retry failed, 3 cancel, 4 forward to users, 5 assign to users (by user name).</summary>
        public void PerformMsgAction(int action, long messageID, string[] usernames)
        {
            // Entry runs first, so no action runs on a message outside the user's mailbox.
            var list = new List<Owner> { Entry(messageID) };
            var mailbox = Mailbox();
            // Deferred so that user names are looked up only for forward and assign. Names are
            // lower-cased and matched against active users; unknown names are ignored as long as
            // at least one matches.
            Func<List<long>> users = () =>
            {
                var ids = Query("SELECT xUserID FROM dbo.fxtb_Users WHERE lower(xUserName) = ANY(@names) AND xIsActive",
                    P("@names", (usernames ?? new string[0]).Select(n => (n ?? string.Empty).ToLowerInvariant()).ToArray())).Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])).ToList();
                if (ids.Count == 0) throw new FXCException(ErrorCodes.SDK_INVALID_FORWARD_TO_USER, "No such user.");
                return ids;
            };
            // Action codes outside 1 to 5 do nothing and raise no error.
            switch (action)
            {
                case 1: mailbox.MoveMsgListToTrash(list); break;
                case 2: mailbox.RetryFailedMsgList(list); break;
                case 3: mailbox.CancelMsgList(list); break;
                case 4: mailbox.ForwardMsgListToUser(list, users()); break;
                case 5: mailbox.AssignMsgList(list, users()); break;
            }
        }

        /// <summary>The IDs of the user's messages in a folder (its name; "All" for every one), read or
        /// not (isRead, isDownloaded: 1 yes, 0 no, other either), created between the dates, newest
        /// first or not, at most maxResults (0: all).</summary>
        public string[] GetMessageList(string folder, int isRead, string startDate, string endDate, bool sortDescending, int maxResults, int isDownloaded)
        {
            // An unknown folder name throws before the query runs; "All" gives 0, which the query
            // treats as no folder filter.
            int folderID = FolderID(folder, true);
            DateTime from, to;
            var en = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            // Dates are read with US English rules. A date that does not parse turns its bound off
            // instead of failing, so a null or malformed startDate lists from the earliest
            // message.
            bool hasFrom = DateTime.TryParse(startDate, en, System.Globalization.DateTimeStyles.None, out from), hasTo = DateTime.TryParse(endDate, en, System.Globalization.DateTimeStyles.None, out to);
            // isRead and isDownloaded filter only when they are 0 or 1: (@read = 1) turns 1 into
            // true and 0 into false, and any other value skips the test. Ties in creation time are
            // ordered by message ID. When maxResults is not positive, the CASE yields NULL, and
            // LIMIT NULL returns every row.
            return Query(@"SELECT um.xMessageID FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Messages m ON m.xMessageID = um.xMessageID
                           WHERE um.xUserID = @uid AND (@folder = 0 OR um.xFolderID = @folder) AND (@read NOT IN (0, 1) OR um.xIsRead = (@read = 1))
                             AND (@saved NOT IN (0, 1) OR um.xIsSaved = (@saved = 1)) AND (NOT @hasFrom OR m.xCrDate >= @from) AND (NOT @hasTo OR m.xCrDate <= @to)
                           ORDER BY m.xCrDate " + (sortDescending ? "DESC" : "ASC") + ", m.xMessageID LIMIT CASE WHEN @max > 0 THEN @max END",
                    P("@folder", folderID), P("@read", isRead), P("@saved", isDownloaded), P("@hasFrom", hasFrom), P("@hasTo", hasTo),
                    new InputDataParameter("@from", from, DbType.DateTime2), new InputDataParameter("@to", to, DbType.DateTime2), P("@max", maxResults))
                .Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }

        /// <summary>A folder by its name (Entity.SystemFolder, any case; "All": 0 when allowed).</summary>
        private static int FolderID(string folder, bool allowAll)
        {
            SystemFolder f;
            // The "All" check comes first and applies only when allowed, so MoveMessage can refuse
            // it.
            if (allowAll && string.Equals(folder, "All", StringComparison.OrdinalIgnoreCase)) return 0;
            // Enum.TryParse also accepts numeric strings such as "42", so IsDefined is needed to
            // reject numbers that name no SystemFolder member; name matching ignores case.
            if (!Enum.TryParse(folder ?? string.Empty, true, out f) || !Enum.IsDefined(typeof(SystemFolder), f))
                throw new FXCException(ErrorCodes.SDK_FOLDER_NOT_FOUND, "The folder does not exist.");
            return (int)f;
        }

        /// <summary>A message's pages (isMsg; deliveryNum, from 0, names one of its deliveries, whose
        /// pages are the message's), or a delivery's (id a delivery ID), as TIFF or PDF, from
        /// startPageIndex on and but the excluded pages; the message is marked downloaded.</summary>
        public byte[] DownloadMessage(long msgID, bool isMsg, int deliveryNum, string downloadType, int startPageIndex, int[] excludePageList)
        {
            // For a delivery ID, its message is looked up first; an unknown delivery yields 0,
            // which is then passed to Entry.
            long message = isMsg ? msgID : Convert.ToInt64(Query("SELECT COALESCE((SELECT xMessageID FROM dbo.fxtb_Messages_Transacts WHERE xMsgTransactID = @x), 0)", P("@x", msgID)).Rows[0][0]);
            Entry(message);
            // Pages before startPageIndex are excluded along with the listed pages, without
            // duplicates: startPageIndex 2 with excludePageList [5, 1] gives [0, 1, 5]. A negative
            // start excludes nothing extra.
            var exclude = Enumerable.Range(0, Math.Max(0, startPageIndex)).Concat(excludePageList ?? new int[0]).Distinct().ToList();
            // Only "PDF", in any case, gives a PDF; every other downloadType gives TIFF.
            return Mailbox().SaveMsgFile(message, string.Equals(downloadType, "PDF", StringComparison.OrdinalIgnoreCase) ? DownloadFileType.PDF : DownloadFileType.TIFF, exclude, false);
        }

        /// <summary>Marks the user's message: 1 downloaded, 2 read, 3 unread.</summary>
        public void MarkMessage(long messageID, int mark)
        {
            var entry = Entry(messageID);
            // The mark chooses the column: 1 sets the downloaded flag, 2 sets read, and any other
            // value, not only 3, sets unread. Entry's row limits the change to this user's mailbox
            // entry.
            Execute("UPDATE dbo.fxtb_Users_Messages SET " + (mark == 1 ? "xIsSaved = true" : mark == 2 ? "xIsRead = true" : "xIsRead = false") + " WHERE xUserMsgID = @um",
                P("@um", entry.UserMsgID));
        }

        public bool IsMessageRead(long messageID)
        {
            // Entry proves ownership and supplies the row; the boolean column is cast directly.
            return (bool)Query("SELECT xIsRead FROM dbo.fxtb_Users_Messages WHERE xUserMsgID = @um", P("@um", Entry(messageID).UserMsgID)).Rows[0][0];
        }

        public MsgTracking[] GetTrackRecords(long messageID)
        {
            Entry(messageID);
            // Tracking records whose key is no longer configured still come back, with an empty
            // label; IDs are returned as strings in record order.
            return Query(@"SELECT r.xTrackRecID, COALESCE(c.xDisplayLabel, ''), r.xTrackValue FROM dbo.fxtb_Messages_TrackRecs r
                           LEFT JOIN dbo.fxtb_TrackCfgs c ON c.xTrackCfgID = r.xTrackCfgID WHERE r.xMessageID = @m ORDER BY r.xTrackRecID", P("@m", messageID))
                .Rows.Cast<DataRow>().Select(r => new MsgTracking { TrackID = r[0].ToString(), TrackLabel = r[1].ToString(), TrackValue = r[2].ToString() }).ToArray();
        }

        public void UpdateTrackRecord(long messageID, long trackID, string trackValue)
        {
            Entry(messageID);
            // The message ID in the WHERE clause keeps a tracking record of another message from
            // being changed; no updated row means the ID does not belong to this message.
            if (Execute("UPDATE dbo.fxtb_Messages_TrackRecs SET xTrackValue = @v WHERE xTrackRecID = @t AND xMessageID = @m",
                    P("@v", trackValue ?? string.Empty), P("@t", trackID), P("@m", messageID)) == 0)
                throw new FXCException(ErrorCodes.SDK_MESSAGE_NOT_FOUND, "The tracking key does not exist.");
        }

        public void MoveMessage(long messageID, string newFolderName)
        {
            // Entry runs before the folder name is checked, and "All" is not allowed as a target.
            Mailbox().MoveMsgListToFolder(new List<Owner> { Entry(messageID) }, FolderID(newFolderName, false));
        }

        /// <summary>The user's folders: the system folders (no personal folders are kept).</summary>
        public string[] GetMsgFolders() { return ActingUserID > 0 ? Enum.GetNames(typeof(SystemFolder)) : null; }
    }
}
