using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using FXC3.Entity.Doc;
using FXC3.Entity.Msg;
using FXC3.Entity.Uti;

namespace FXC3.BP.Retr
{
    /// <summary>What the send pages read: the sender's settings, internal users, a message to send
    /// again and tracking keys.</summary>
    public partial class ObjRetrieval
    {
        /// <summary>The settings in force for the sender: the acting user, or the delegator it sends for.</summary>
        public List<UserConfig> GetSendMsgSetting(long delegatorID)
        {
            long sender = delegatorID > 0 ? delegatorID : _userID;
            var dmn = Query("SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @id AND xUserID IN " + ActsForSql, P("@id", sender));
            if (dmn.Rows.Count == 0) throw new FXCException(ErrorCodes.DelgNotFound, "You may not send for this user.", true);
            long domain = Convert.ToInt64(dmn.Rows[0][0]);
            return Enum.GetValues(typeof(DomainConfigType)).Cast<DomainConfigType>()
                .SelectMany(t => DomainConfigs(t, domain))
                .Select(c => new UserConfig { ConfigID = c.ConfigID, ConfigValue = c.ConfigValue }).ToList();
        }

        /// <summary>
        /// The lists a broadcast takes its recipients from (xName, xValue "id|kind"): CSV files to
        /// import (id 0, the kinds of BL.Data.AddBookType), the user's books (kind 0), its domain's
        /// internal books (4) and external books (FAX_ADDR_BOOK) that it sees.
        /// </summary>
        public DataTable GetBroadcastAddrBooks()
        {
            return Query(@"SELECT * FROM (VALUES ('Fax numbers (CSV file)', '0|' || @fax, 1), ('E-mail addresses (CSV file)', '0|' || @email, 2),
                                                 ('Phonebook with tracking keys (CSV file)', '0|' || @phonebook, 3)) AS l(""xName"", ""xValue"", o)
                           UNION ALL
                           SELECT b.xAddrBookName, b.xAddrBookID || '|' || CASE WHEN b.xUserID IS NOT NULL THEN 0 WHEN b.xIsAddrBookExt THEN 6 ELSE 4 END,
                                  CASE WHEN b.xUserID IS NOT NULL THEN 4 ELSE 5 END
                           FROM dbo.fxtb_AddrBooks b JOIN dbo.fxtb_Users u ON u.xUserID = @uid
                           WHERE b.xAddrBookConnTypeID < 3 AND (b.xUserID = @uid OR (b.xUserID IS NULL AND ((b.xDomainID = u.xDomainID AND b.xVisibilityID IN (2, 3)) OR b.xVisibilityID = 3)))
                           ORDER BY 3, 1", P("@fax", ((int)BL.Data.AddBookType.FAX_ADDR_BOOK).ToString()),
                P("@email", ((int)BL.Data.AddBookType.EMAIL_ADDR_BOOK).ToString()), P("@phonebook", ((int)BL.Data.AddBookType.PHONEBOOK_ADDR_BOOK).ToString()));
        }

        /// <summary>What the acting user may do with messages: its domain's user permissions and, acting
        /// for a delegator (delegatorID, delgProID), what the delegation profile allows too.</summary>
        public UserPreference GetUserPreference(long delegatorID, int delgProID)
        {
            Func<string, bool> on = id => ConfigValue(id) == "1" || ConfigValue(id).Equals("True", StringComparison.OrdinalIgnoreCase);
            var up = new UserPreference
            {
                AllowSend = on("SEND.CTRL.USER.ON"), AllowBroadcast = on("USER.BROADCAST.ALLOW"), AllowMoveToTrash = true, AllowDelete = true,
                AllowDeletePermanent = on("USER.MSG.DELETE.PERMANENT.ALLOW"), AllowForward = true, AllowForwardToUser = true, AllowPrint = true,
                AllowResend = true, AllowRetry = true, AllowAssign = on("USER.MSG.ASSIGN"), AllowApproval = true, AllowTracking = true,
                AllowViewMsgHistory = on("USER.MSG.HISTORY.VIEW.ALLOW"), AllowPersonalFolder = Convert.ToInt32(ConfigValue("USER.P.FOLDER.LEVEL.ALLOW")),
                AllowOCR = on("DOMAIN.OCR.ALLOW"), PrintSaveFormat = "TIFF"
            };
            if (delegatorID <= 0) return up;
            var p = GetDelgProfile(delgProID);
            if (p.UserID != delegatorID) throw new FXCException(ErrorCodes.DelgNotFound, "The delegation profile does not exist.", false);
            up.AllowSend &= p.AllowSend > 0; up.AllowBroadcast &= p.AllowSend > 0; up.AllowMoveToTrash = p.AllowMoveToTrash; up.AllowDelete = p.AllowDelete;
            up.AllowDeletePermanent &= p.AllowDelete; up.AllowForward = p.AllowForwardToFax; up.AllowForwardToUser = p.AllowForwardToUser;
            up.AllowPrint = p.AllowPrint; up.AllowResend = p.AllowResendMessage; up.AllowRetry = p.AllowRetryFailed; up.AllowAssign &= p.AllowAssign;
            up.AllowApproval = p.AllowApproval; up.AllowTracking = p.AllowTracking; up.AllowPersonalFolder = Math.Min(up.AllowPersonalFolder, p.AllowPersonalFolder);
            return up;
        }

        /// <summary>The unread messages in a folder of the acting user or of the delegator it acts for.</summary>
        public int GetNewMsgCount(int folderID, long delegatorID)
        {
            return Convert.ToInt32(Query(@"SELECT count(*) FROM dbo.fxtb_Users_Messages WHERE xFolderID = @folder AND NOT xIsRead
                                             AND xUserID = @owner AND xUserID IN " + ActsForSql,
                P("@folder", folderID), P("@owner", delegatorID > 0 ? delegatorID : _userID)).Rows[0][0]);
        }

        /// <summary>The active users of a domain of the acting user's (Name, IDValue "user|domain").</summary>
        public DataTable GetActiveUsrListByDomain(long domainID)
        {
            CheckDomain(domainID);
            return Query(@"SELECT xUserName AS ""Name"", xUserID || '|' || xDomainID AS ""IDValue"" FROM dbo.fxtb_Users
                           WHERE xDomainID = @dmn AND xIsActive ORDER BY lower(xUserName)", P("@dmn", domainID));
        }

        /// <summary>Whether the message is in the mailbox of the acting user or of a user it acts for.</summary>
        public bool IsMsgAccessible(long msgID)
        {
            return Query("SELECT 1 FROM dbo.fxtb_Users_Messages WHERE xMessageID = @id AND xUserID IN " + ActsForSql, P("@id", msgID)).Rows.Count > 0;
        }

        /// <summary>The message's entry in the acting user's mailbox, else (withDelegated) in that of a
        /// user it acts for.</summary>
        public Owner GetMsgOwner(long msgID, bool withDelegated)
        {
            var dt = Query(@"SELECT xUserMsgID, xFolderID FROM dbo.fxtb_Users_Messages WHERE xMessageID = @id
                               AND (xUserID = @uid OR (@delegated AND xUserID IN " + ActsForSql + @"))
                             ORDER BY (xUserID = @uid) DESC, xUserMsgID LIMIT 1", P("@id", msgID), P("@delegated", withDelegated));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.MessageNotFound, "The message does not exist.", false);
            return new Owner { MessageID = msgID, UserMsgID = (long)dt.Rows[0]["xUserMsgID"], FolderID = (int)dt.Rows[0]["xFolderID"] };
        }

        /// <summary>"profile|delegator" when the message is only in the mailbox of a delegator of the
        /// acting user (the first profile that has it as a delegatee), else empty.</summary>
        public string GetDelegator(long msgID)
        {
            var dt = Query(@"SELECT p.xProfileID || '|' || p.xUserID FROM dbo.fxtb_Users_Messages um
                             JOIN dbo.fxtb_DelgProfiles p ON p.xUserID = um.xUserID
                             JOIN dbo.fxtb_DelgProfiles_Delegatees d ON d.xProfileID = p.xProfileID AND d.xUserID = @uid
                             WHERE um.xMessageID = @id AND NOT EXISTS (SELECT 1 FROM dbo.fxtb_Users_Messages o WHERE o.xMessageID = @id AND o.xUserID = @uid)
                             ORDER BY p.xProfileID LIMIT 1", P("@id", msgID));
            return dt.Rows.Count == 0 ? string.Empty : dt.Rows[0][0].ToString();
        }

        /// <summary>The images (documents of type 4) of a folder of the user's domain that the user sees.</summary>
        public List<Document> GetImageListByFolder(int folderID)
        {
            return Images("d.xFolderID = @fid", P("@fid", folderID));
        }

        /// <summary>The images others of the user's domain share.</summary>
        public List<Document> GetSharedImageList()
        {
            return Images("d.xUserID <> @uid AND d.xVisibilityID IN (2, 3)");
        }

        private List<Document> Images(string where, params DL.DC.InputDataParameter[] parameters)
        {
            return Query(@"SELECT d.xDocumentID, d.xDocName, d.xFolderID FROM dbo.fxtb_Documents d JOIN dbo.fxtb_DocFolders f ON f.xFolderID = d.xFolderID
                           WHERE d.xDocTypeID = 4 AND f.xDomainID = (SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @uid)
                             AND (d.xUserID IS NULL OR d.xUserID = @uid OR d.xVisibilityID IN (2, 3)) AND " + where + " ORDER BY lower(d.xDocName)", parameters)
                .Rows.Cast<DataRow>().Select(r => new Document { DocumentID = (long)r["xDocumentID"], DocName = (string)r["xDocName"], FolderID = (int)r["xFolderID"], DocTypeID = 4 }).ToList();
        }

        /// <summary>The users of the acting user's domains among the given IDs ("1,2,3").</summary>
        public List<InternalUser> GetInternalUserList(string userIDs)
        {
            var ids = (userIDs ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0)
                .Select(s => { long v; return long.TryParse(s, out v) ? v : 0; }).Where(v => v > 0).ToArray();
            return Query(@"SELECT xUserID, xUserName, xDisplayName FROM dbo.fxtb_Users
                           WHERE xUserID = ANY(@ids) AND xIsActive AND xDomainID IN " + ScopeSql + " ORDER BY lower(xUserName)", P("@ids", ids))
                .Rows.Cast<DataRow>().Select(r => new InternalUser
                {
                    UserID = (long)r["xUserID"], Name = (string)r["xUserName"],
                    DisplayName = ((string)r["xDisplayName"]).Length > 0 ? (string)r["xDisplayName"] : (string)r["xUserName"],
                    CompanyName = string.Empty, UserType = 1
                }).ToList();
        }

        /// <summary>A message of the mailbox of the acting user (or of the delegator it acts for), to
        /// send again (resend: with its recipients), reply to or forward (RecvForward: a received one).</summary>
        public RFMessage GetRFMessage(long userMsgID, bool resend, long delegatorID)
        {
            var dt = Query(@"SELECT m.* FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Messages m ON m.xMessageID = um.xMessageID
                             WHERE um.xUserMsgID = @umid AND um.xUserID = @owner AND um.xUserID IN " + ActsForSql,
                P("@umid", userMsgID), P("@owner", delegatorID > 0 ? delegatorID : _userID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.MessageNotFound, "The message does not exist.", false);
            var m = dt.Rows[0];
            long id = (long)m["xMessageID"];
            var rf = new RFMessage
            {
                MessageID = id,
                RecvForward = (int)m["xMsgTypeID"] == 2,
                Message = new OBMessage
                {
                    SenderName = (string)m["xSenderName"], SenderCompName = (string)m["xSenderCompName"], Subject = (string)m["xSubject"],
                    Notes = (string)m["xNotes"], Priority = (int)m["xPriority"], BillingCode = (string)m["xBillingCode"],
                    NotifySendFailed = (bool)m["xNotifySendFailed"], NotifySendSuccess = (bool)m["xNotifySendSuccess"],
                    NotifySendBatch = (bool)m["xNotifySendBatch"], HoldPreview = (bool)m["xHoldPreview"], SourceMessageID = id
                }
            };
            if (resend)
                rf.RecipientList = Query("SELECT * FROM dbo.fxtb_Messages_Recipients WHERE xMessageID = @id ORDER BY xSeq", P("@id", id))
                    .Rows.Cast<DataRow>().Select(r => new OBRecipient
                    {
                        Seq = (int)r["xSeq"], Name = (string)r["xName"], CompanyName = (string)r["xCompanyName"], AddressType = (int)r["xAddressTypeID"],
                        DisplayAddr = (string)r["xDisplayAddress"], CanonicalAddr = (string)r["xCanonicalAddress"],
                        UserID = r["xUserID"] is DBNull ? 0 : (long)r["xUserID"], ContactID = r["xContactID"] is DBNull ? 0 : (long)r["xContactID"],
                        AddressID = r["xAddressID"] is DBNull ? 0 : (long)r["xAddressID"], IsRRFOn = (bool)r["xIsRRFOn"], IsRRSOn = (bool)r["xIsRRSOn"],
                        ContactTypeID = (int)BL.Data.ContactType.SINGLE, ExtAddrBookID = string.Empty,
                        NotifyList = BL.UT.Val.DataManipulate.GetNotifyAddrList((string)r["xNotifyAddress"])
                    }).ToList();
            rf.DocumentList = Query("SELECT * FROM dbo.fxtb_Messages_Documents WHERE xMessageID = @id ORDER BY xSeq", P("@id", id))
                .Rows.Cast<DataRow>().Select((r, i) => new OBDocument
                {
                    Sequence = i + 1, DocumentID = r["xDocumentID"] is DBNull ? 0 : (long)r["xDocumentID"], FileName = (string)r["xDocName"],
                    DocType = (DocTypes)(int)r["xDocTypeID"], IsMerge = (bool)r["xIsMerge"],
                    FileBytes = r["xDocumentID"] is DBNull ? (r["xFileBytes"] as byte[] ?? r["xFaxImage"] as byte[]) : null
                }).ToList();
            return rf;
        }

        /// <summary>
        /// Tracking keys, each a TrackCfg: with searchID 0 the active keys of the acting user's domain
        /// to fill in; else the keys stored on that message of the acting user, with their values.
        /// </summary>
        public List<TrackRec> GetTrackRecList(long searchID)
        {
            var dt = searchID <= 0
                ? Query(@"SELECT c.*, 0::bigint AS xTrackRecID, '' AS xTrackValue, NULL::bigint AS xDictValueID FROM dbo.fxtb_TrackCfgs c
                          WHERE c.xIsActive AND c.xDomainID = (SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @uid) ORDER BY c.xTrackCfgID")
                : Query(@"SELECT c.*, t.xTrackRecID, t.xTrackValue, t.xDictValueID FROM dbo.fxtb_Messages_TrackRecs t
                          JOIN dbo.fxtb_TrackCfgs c ON c.xTrackCfgID = t.xTrackCfgID JOIN dbo.fxtb_Messages m ON m.xMessageID = t.xMessageID
                          WHERE t.xMessageID = @mid AND (m.xUserID = @uid OR m.xSentByUserID = @uid) ORDER BY t.xTrackRecID", P("@mid", searchID));
            return dt.Rows.Cast<DataRow>().Select(r => (TrackRec)new TrackCfg
            {
                TrackCfgID = (int)r["xTrackCfgID"], DomainID = (long)r["xDomainID"], DisplayLabel = (string)r["xDisplayLabel"],
                DataFormat = (int)r["xDataFormat"], MinLenSet = (int)r["xMinLen"], MaxLenSet = (int)r["xMaxLen"],
                IsRequired = (bool)r["xIsRequired"], IsActive = (bool)r["xIsActive"], CustomFormat = (string)r["xCustomFormat"],
                SetDictID = r["xDictID"] is DBNull ? 0 : (int)r["xDictID"], TrackRecID = (long)r["xTrackRecID"],
                TrackValue = (string)r["xTrackValue"], DictValueID = r["xDictValueID"] is DBNull ? 0 : (long)r["xDictValueID"]
            }).ToList();
        }
    }
}
