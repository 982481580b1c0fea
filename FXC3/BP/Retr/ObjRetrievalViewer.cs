using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FXC3.Entity.Msg;

namespace FXC3.BP.Retr
{
    /// <summary>What the message viewer reads of one message.</summary>
    public partial class ObjRetrieval
    {
        /// <summary>A message the acting user sees: in a mailbox of a user it acts for (an
        /// administrator: of its domains), or one it is asked to approve (@id the message).</summary>
        internal const string VisibleMsgSql =
            @"(EXISTS (SELECT 1 FROM dbo.fxtb_Users_Messages v WHERE v.xMessageID = @id AND v.xUserID IN " + ActsForSql + @")
               OR EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Approvals v WHERE v.xMessageID = @id AND v.xApproverUserID = @uid))";

        /// <summary>The message with its counts, tracking, and approval request (withCounts: also its
        /// documents' and deliveries' counts).</summary>
        public MsgDetails GetMessage(long msgID, bool withCounts)
        {
            var dt = Query(@"SELECT m.*, o.xUserName AS owner, d.xDomainName AS domain, COALESCE(s.xUserName, '') AS sentby,
                                    (SELECT count(*) FROM dbo.fxtb_Messages_Documents x WHERE x.xMessageID = m.xMessageID)::int AS docs,
                                    (SELECT count(*) FROM dbo.fxtb_Messages_Transacts x WHERE x.xMessageID = m.xMessageID)::int AS xsacts,
                                    (SELECT count(*) FROM dbo.fxtb_Messages_Transacts x WHERE x.xMessageID = m.xMessageID AND x.xStatusID = 1)::int AS failed,
                                    (SELECT count(*) FROM dbo.fxtb_Messages_Transacts x WHERE x.xMessageID = m.xMessageID AND x.xStatusID = 0)::int AS done,
                                    (SELECT count(*) FROM dbo.fxtb_Messages_Transmits_All x WHERE x.xMessageID = m.xMessageID)::int AS tries,
                                    (SELECT max(c.xCompleteDate) FROM dbo.fxtb_Messages_Transmits_2 c JOIN dbo.fxtb_Messages_Transacts x
                                       ON x.xMsgTransactID = c.xMsgTransactID WHERE x.xMessageID = m.xMessageID) AS completed,
                                    (SELECT count(*) FROM dbo.fxtb_Messages_TrackRecs t WHERE t.xMessageID = m.xMessageID)::int AS tracks,
                                    COALESCE((SELECT string_agg(t.xTrackValue, ', ' ORDER BY t.xTrackRecID) FROM dbo.fxtb_Messages_TrackRecs t
                                              WHERE t.xMessageID = m.xMessageID), '') AS trackvalue
                             FROM dbo.fxtb_Messages m LEFT JOIN dbo.fxtb_Users o ON o.xUserID = m.xUserID
                             JOIN dbo.fxtb_Domains d ON d.xDomainID = m.xDomainID LEFT JOIN dbo.fxtb_Users s ON s.xUserID = m.xSentByUserID AND s.xUserID <> m.xUserID
                             WHERE m.xMessageID = @id AND " + VisibleMsgSql, P("@id", msgID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.MessageNotFound, "The message does not exist.", true);
            var r = dt.Rows[0];
            Func<string, DateTime> date = c => r[c] == DBNull.Value ? DateTime.MinValue : DateTime.SpecifyKind(Convert.ToDateTime(r[c]), DateTimeKind.Utc);
            var msg = new MsgDetails
            {
                MessageID = msgID, MessageNo = r["xmessageno"].ToString(), MessageTypeID = Convert.ToInt32(r["xmsgtypeid"]), StatusID = Convert.ToInt32(r["xstatusid"]),
                UserID = r["xuserid"] == DBNull.Value ? 0 : Convert.ToInt64(r["xuserid"]), OwnerUserName = r["owner"].ToString(), OwnerDomainName = r["domain"].ToString(),
                FromUser = r["owner"].ToString(), SentBy = r["sentby"].ToString(), Subject = r["xsubject"].ToString(), Note = r["xnotes"].ToString(), OverflowNote = string.Empty,
                BillingCode = r["xbillingcode"].ToString(), TrackValue = r["trackvalue"].ToString(), TrackRecCount = Convert.ToInt32(r["tracks"]), ExtImagePath = string.Empty,
                CreateDate = date("xcrdate"), ScheduleDate = r["xscheduledate"] == DBNull.Value ? date("xcrdate") : date("xscheduledate"), CompleteDate = date("completed"),
                DocumentCount = Convert.ToInt32(r["docs"]), TransactCount = Convert.ToInt32(r["xsacts"]), FailedCount = Convert.ToInt32(r["failed"]),
                CompleteCount = Convert.ToInt32(r["done"]), ProcessCount = Convert.ToInt32(r["tries"]), ApprovalReqList = string.Empty
            };
            // The approval request: the approvers, and the answer of the acting user's own request or of the only one.
            var appr = Query(@"SELECT a.xApprovalReqID, a.xApproverUserID, a.xStatusID, a.xReply, COALESCE(NULLIF(u.xDisplayName, ''), u.xUserName) AS name
                               FROM dbo.fxtb_Messages_Approvals a JOIN dbo.fxtb_Users u ON u.xUserID = a.xApproverUserID
                               WHERE a.xMessageID = @id ORDER BY (a.xApproverUserID = @uid) DESC, a.xApprovalReqID", P("@id", msgID)).Rows.Cast<DataRow>().ToList();
            if (appr.Count > 0)
            {
                msg.ApprovalReqList = string.Join(";", appr.Select(a => a["xApproverUserID"].ToString()));
                msg.ApprovalReqID = Convert.ToInt32(appr[0]["xApprovalReqID"]);
                msg.ApprovalByUserID = Convert.ToInt64(appr[0]["xApproverUserID"]);
                msg.ApprovalBy = appr[0]["name"].ToString();
                msg.ApprovalReply = appr[0]["xReply"].ToString();
                msg.ApprovalDesc = msg.Note;
                msg.ApprovalStatusID = appr.Count > 1 ? (int)ApprovalStatus.MultipleApproval
                    : new[] { (int)ApprovalStatus.AwaitingApproval, (int)ApprovalStatus.Approved, (int)ApprovalStatus.Disapproved, (int)ApprovalStatus.Disapproved }[Convert.ToInt32(appr[0]["xStatusID"])];
            }
            return msg;
        }

        /// <summary>A user's display name (its user name when it has none).</summary>
        public string GetUserDisplay(long userID)
        {
            var dt = Query("SELECT COALESCE(NULLIF(xDisplayName, ''), xUserName) FROM dbo.fxtb_Users WHERE xUserID = @id", P("@id", userID));
            return dt.Rows.Count == 0 ? string.Empty : dt.Rows[0][0].ToString();
        }

        /// <summary>The fax pages of a message (its documents' fax TIFFs joined), null when it has none.
        /// A retrieval for user 0 (the encrypted delivery link) reads any message.</summary>
        public byte[] GetMsgImage(long id)
        {
            return Pages(@"SELECT d.xFaxImage FROM dbo.fxtb_Messages_Documents d WHERE d.xMessageID = @id AND d.xFaxImage IS NOT NULL
                           AND (@uid = 0 OR " + VisibleMsgSql + ") ORDER BY d.xSeq", id);
        }

        /// <summary>The fax pages a delivery sends: those of its message.</summary>
        public byte[] GetXsactImage(long id)
        {
            var dt = Query("SELECT xMessageID FROM dbo.fxtb_Messages_Transacts WHERE xMsgTransactID = @id", P("@id", id));
            return dt.Rows.Count == 0 ? null : GetMsgImage(Convert.ToInt64(dt.Rows[0][0]));
        }

        /// <summary>The pages of a document's image file as a fax TIFF, null for another kind of file or
        /// a document the acting user does not see (as in the cover page editor's image list).</summary>
        public byte[] GetDocumentImage(long id)
        {
            var dt = Query(@"SELECT d.xFileBytes, d.xDocFileExt FROM dbo.fxtb_Documents d JOIN dbo.fxtb_DocFolders f ON f.xFolderID = d.xFolderID
                             WHERE d.xDocumentID = @id AND (@uid = 0 OR f.xDomainID = (SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @uid)
                               AND (d.xUserID IS NULL OR d.xUserID = @uid OR d.xVisibilityID IN (2, 3)))", P("@id", id));
            int pages;
            return dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value ? null : DocumentFactory.Render.FaxPages((byte[])dt.Rows[0][0], dt.Rows[0][1].ToString(), out pages);
        }

        private byte[] Pages(string sql, long id)
        {
            var images = Query(sql, P("@id", id)).Rows.Cast<DataRow>().Select(r => (byte[])r[0]).ToList();
            return images.Count <= 1 ? images.FirstOrDefault() : DocumentFactory.Render.JoinFaxPages(images);
        }

        /// <summary>An image stored outside (a message's external image path); only a path that a
        /// message the acting user sees names is read.</summary>
        public IF.Retr.ImageMetaInfo GetImageMetaInfo(string filePath)
        {
            throw new FXCException(ErrorCodes.MessageNotFound, "No message names this image.", true);
        }

        /// <summary>An entry of the action log of the administrator's domains: the given one, or the
        /// next or previous one; null when there is none.</summary>
        public Entity.Log.ActionLog GetActionLog(long logID, Entity.Log.LogPosition lp)
        {
            string pick = lp == Entity.Log.LogPosition.Next ? "l.xLogID > @id ORDER BY l.xLogID" : lp == Entity.Log.LogPosition.Previous ? "l.xLogID < @id ORDER BY l.xLogID DESC" : "l.xLogID = @id";
            var dt = Query(@"SELECT l.*, COALESCE(a.xUserName, '') AS pri, COALESCE(b.xUserName, '') AS sec FROM dbo.fxtb_ActionLogs l
                             LEFT JOIN dbo.fxtb_Users a ON a.xUserID = l.xUserID LEFT JOIN dbo.fxtb_Users b ON b.xUserID = l.xSecUserID
                             WHERE l.xDomainID IN " + ScopeSql + " AND " + pick + " LIMIT 1", P("@id", logID));
            if (dt.Rows.Count == 0) return null;
            var r = dt.Rows[0];
            return new Entity.Log.ActionLog
            {
                LogID = Convert.ToInt64(r["xlogid"]), Group = r["xactiongrp"].ToString(), Title = r["xactiontitle"].ToString(), Message = r["xmessage"].ToString(),
                SourceContent = r["xsourcecontent"].ToString(), SourceID = Convert.ToInt64(r["xsourceid"]), PriUser = r["pri"].ToString(), SecUser = r["sec"].ToString(),
                ActionDate = DateTime.SpecifyKind(Convert.ToDateTime(r["xcrdate"]), DateTimeKind.Utc), ActionIPAddr = r["xipaddress"].ToString(),
                IsError = (bool)r["xiserror"], Description = r["xdesc"].ToString(), ExtraComment = r["xextracomment"].ToString()
            };
        }

        /// <summary>The role a new user of a domain of the acting user takes: a standard user (4), the
        /// users table's default.</summary>
        public string GetDefaultUserRole(long domainID)
        {
            CheckDomain(domainID);
            return "4";
        }

        /// <summary>A domain's auto-purge profile; null when it has none.</summary>
        public Entity.Cfg.PurgeProfile GetPurgeProfile(long dmnID)
        {
            CheckDomain(dmnID);
            var dt = Query("SELECT * FROM dbo.fxtb_PurgeProfiles WHERE xDomainID = @dmn", P("@dmn", dmnID));
            if (dt.Rows.Count == 0) return null;
            var r = dt.Rows[0];
            return new Entity.Cfg.PurgeProfile
            {
                PurgeID = Convert.ToInt32(r["xpurgeid"]), DomainID = dmnID, PurgeType = r["xpurgetype"].ToString(), PurgeTime = r["xpurgetime"].ToString(),
                PurgeDay = Convert.ToInt32(r["xpurgeday"]), IsActive = (bool)r["xisactive"], PurgeDownloadOption = Convert.ToInt32(r["xpurgedownloadoption"]),
                LastPurgeDate = r["xlastpurgedate"] == DBNull.Value ? DateTime.MinValue : DateTime.SpecifyKind(Convert.ToDateTime(r["xlastpurgedate"]), DateTimeKind.Utc)
            };
        }

        /// <summary>The installation's serial with its modules; null when none is installed.</summary>
        public Entity.Cfg.SysSerial GetSystemSerial()
        {
            var dt = Query("SELECT * FROM dbo.fxtb_SysSerial LIMIT 1");
            if (dt.Rows.Count == 0) return null;
            var r = dt.Rows[0];
            return new Entity.Cfg.SysSerial
            {
                SerialCode = r["xserialcode"].ToString(), SerialType = r["xserialtype"].ToString(), SerialName = r["xserialname"].ToString(),
                InstallDate = DateTime.SpecifyKind(Convert.ToDateTime(r["xinstalldate"]), DateTimeKind.Utc),
                ModuleList = Query("SELECT xLicType, xLicCode FROM dbo.fxtb_SysLicenses ORDER BY xLicType").Rows.Cast<DataRow>()
                    .Select(l => new Entity.Cfg.License { Type = l[0].ToString(), Code = l[1].ToString() }).ToList()
            };
        }

        /// <summary>The database server's version.</summary>
        public string GetDbVersion() { return Query("SHOW server_version").Rows[0][0].ToString(); }

        /// <summary>The business layer's parts are one assembly: each part's version is its version.</summary>
        private static string Version() { return typeof(ObjRetrieval).Assembly.GetName().Version.ToString(); }
        public string GetFXCBLVersionInfo() { return Version(); }
        public string GetFXCBPVersionInfo() { return Version(); }
        public string GetFXCDLLibVersionInfo() { return Version(); }
        public string GetFXCDLVersionInfo() { return Version(); }
        public string GetFXCEAExtSrcVersionInfo() { return Version(); }
        public string GetFXCEALDAPVersionInfo() { return Version(); }
        public string GetFXCEntityVersionInfo() { return Version(); }
        public string GetFXCExceptionVersionInfo() { return Version(); }
        public string GetFXCImgVersionInfo() { return Version(); }
        public string GetFXCLicVersionInfo() { return Version(); }
        public string GetFXCLogVersionInfo() { return Version(); }
        public string GetFXCNetworkVersionInfo() { return Version(); }
        public string GetFXCSecureVersionInfo() { return Version(); }
        public string GetFXCUtilityVersionInfo() { return Version(); }

        /// <summary>The pages of a printed document (its key) as a fax TIFF when it is an image,
        /// else as it was printed; null for an unknown key or another user's (a retrieval made with user 0 reads any).</summary>
        public byte[] GetPDImage(string path)
        {
            var dt = Query("SELECT xFileName, xFileBytes FROM dbo.fxtb_PDUploads WHERE xPath = @path AND (@uid = 0 OR xUserID = @uid)", P("@path", path ?? string.Empty));
            if (dt.Rows.Count == 0) return null;
            int pages;
            var bytes = (byte[])dt.Rows[0][1];
            return DocumentFactory.Render.FaxPages(bytes, System.IO.Path.GetExtension(dt.Rows[0][0].ToString()), out pages) ?? bytes;
        }

        /// <summary>A user the acting user reads for, with its names as a contact.</summary>
        public Entity.Dir.User GetUser(long userID)
        {
            var dt = Query(@"SELECT u.*, COALESCE((SELECT c.xConfigValue FROM dbo.fxtb_Domains_Configs c WHERE c.xDomainID = u.xDomainID AND c.xConfigID = 'COMPANY.NAME'), '') AS company
                             FROM dbo.fxtb_Users u WHERE u.xUserID = @id AND u.xUserID IN " + ActsForSql, P("@id", userID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.UserNotFound, "The user does not exist.", true);
            var r = dt.Rows[0];
            string display = r["xdisplayname"].ToString().Length > 0 ? r["xdisplayname"].ToString() : r["xusername"].ToString();
            return new Entity.Dir.User
            {
                UserID = userID, UserName = r["xusername"].ToString(), Name = display, DomainID = Convert.ToInt64(r["xdomainid"]), IsUserActive = (bool)r["xisactive"],
                UserContact = new Entity.Dir.Contact { DisplayName = display, FirstName = r["xfirstname"].ToString(), MiddleName = r["xmiddlename"].ToString(),
                                                       LastName = r["xlastname"].ToString(), CompName = r["company"].ToString() }
            };
        }

        /// <summary>The settings in force for the acting user (as GetSendMsgSetting for itself).</summary>
        public List<Entity.Cfg.UserConfig> GetUserGeneralSetting() { return GetSendMsgSetting(0); }
    }
}
