/*
 * Builds the paged message lists for a user's folder, approval requests and message searches. Each
 * public method writes a SELECT over MsgColumns plus its own row flags and hands it to MsgPage.
 * MsgPage wraps the query with a free-text filter, a whitelisted sort and LIMIT/OFFSET, and
 * records the total match count in ItemCount. The two search entry points only choose a scope
 * condition and then delegate to SearchMsg. SearchMsg appends one AND clause per supplied
 * criterion and appends a numbered parameter alongside each.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FXC3.Entity.Uti;

namespace FXC3.BP.Retr
{
    /// <summary>The mailbox lists: a folder's messages and the approval requests.</summary>
    internal partial class GridRetrieval
    {
        /// <summary>
        /// These are the only names MsgPage will place into ORDER BY. A requested field that
        /// matches none of them falls back to the newest-first order.
        /// </summary>
        private static readonly string[] MsgSortColumns =
        {
            "xCrDate", "xMsgNo", "xSenderName", "xPageCount", "xTrackValue", "xMsgStatus", "xCallerID", "xRecpList", "xSubject", "xRouteInfo"
        };

        /// <summary>A message's row (m the message, um a mailbox entry of it or null).</summary>
        private static readonly string MsgColumns =
            @"m.xMessageID AS ""xMessageID"", m.xCrDate AS ""xCrDate"", m.xMessageNo AS ""xMsgNo"", m.xSenderName AS ""xSenderName"",
              (SELECT COALESCE(sum(d.xPageCount), 0)::int FROM dbo.fxtb_Messages_Documents d WHERE d.xMessageID = m.xMessageID) AS ""xPageCount"",
              COALESCE((SELECT t.xTrackValue FROM dbo.fxtb_Messages_TrackRecs t WHERE t.xMessageID = m.xMessageID ORDER BY t.xTrackRecID LIMIT 1), '') AS ""xTrackValue"",
              " + XmlRetrieval.StatusSql("m.xStatusID") + @" AS ""xMsgStatus"", m.xStatusID AS ""xMsgStatusID"",
              COALESCE((SELECT f.xErrorMsg FROM dbo.fxtb_Messages_Transmits_2 f JOIN dbo.fxtb_Messages_Transacts x USING (xMsgTransactID)
                        WHERE x.xMessageID = m.xMessageID AND f.xErrorMsg <> '' ORDER BY f.xMsgTransmitID LIMIT 1), '') AS ""xMsgStatusErrInfo"",
              CASE WHEN m.xMsgTypeID = 2 THEN COALESCE((SELECT f.xFaxNumber FROM dbo.fxtb_Messages_Transmits_2 f JOIN dbo.fxtb_Messages_Transacts x USING (xMsgTransactID)
                        WHERE x.xMessageID = m.xMessageID LIMIT 1), '') ELSE '' END AS ""xCallerID"",
              COALESCE((SELECT string_agg(CASE WHEN r.xName = '' THEN r.xDisplayAddress ELSE r.xName END, ', ' ORDER BY r.xSeq)
                        FROM dbo.fxtb_Messages_Recipients r WHERE r.xMessageID = m.xMessageID), '') AS ""xRecpList"",
              m.xSubject AS ""xSubject"", '' AS ""xRouteInfo"", (m.xNotifySendFailed OR m.xNotifySendSuccess) AS ""xWithNotification""";

        public DataTable GetUserMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderBySort, int folderID, string rtxt)
        {
            // xApprovalReqID is fixed at 0 so these rows carry the same columns as
            // GetApprovalMsgDt. rtxt becomes MsgPage's free-text search.
            return MsgPage(@"SELECT um.xUserMsgID AS ""xUserMsgID"", um.xIsRead AS ""xIsRead"", um.xIsPrinted AS ""xIsPrinted"", um.xIsSaved AS ""xIsSave"",
                                    um.xIsForwarded AS ""xIsForwarded"", 0::bigint AS ""xApprovalReqID"", " + MsgColumns + @"
                             FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Messages m ON m.xMessageID = um.xMessageID
                             WHERE um.xUserID = @uid AND um.xFolderID = @folder", pageNum, pageSize, orderByField, orderBySort, rtxt, P("@folder", folderID));
        }

        /// <summary>The approval requests to the acting user, by their answer (filter).</summary>
        public DataTable GetApprovalMsgDt(ApprovalFilter appFilter, string rtxt, int pageNum, int pageSize, string orderByField, OrderBy orderBySort)
        {
            // A filter value of 4 accepts every approval status, and any other value must equal
            // a.xStatusID. Approval rows are always read, and never printed, saved or forwarded.
            return MsgPage(@"SELECT a.xApprovalReqID AS ""xApprovalReqID"", 0::bigint AS ""xUserMsgID"", true AS ""xIsRead"", false AS ""xIsPrinted"",
                                    false AS ""xIsSave"", false AS ""xIsForwarded"", " + MsgColumns + @"
                             FROM dbo.fxtb_Messages_Approvals a JOIN dbo.fxtb_Messages m ON m.xMessageID = a.xMessageID
                             WHERE a.xApproverUserID = @uid AND (@filter = 4 OR a.xStatusID = @filter)", pageNum, pageSize, orderByField, orderBySort, rtxt,
                P("@filter", (int)appFilter));
        }

        /// <summary>
        /// Searches the acting user's mailbox (dmn: for an administrator, the messages of its domains'
        /// users) by the given criteria; see SearchMsg.
        /// </summary>
        public DataTable SearchUsrMsgDt(int pageIndex, int pageSize, string orderByField, OrderBy orderBySort, bool dmn, string usn, bool chkusn,
            string frmdate, string todate, string msgno, bool chkmsgno, string msgtrackvalue, bool chkmsgtrackvalue, string recpname, bool chkrecpname,
            string faxno, bool chkfaxno, string email, bool chkemail, string csid, bool chkcsid, string subj, bool chksubj, string boxID,
            Entity.Msg.MsgType type, Entity.Msg.YesNoOption fail, Entity.Msg.YesNoOption held, string ri, bool chkri,
            Entity.Msg.YesNoOption print, Entity.Msg.YesNoOption save, string ocrs)
        {
            // Admin rights need both dmn and a role ID of 2 or less. A user without them gets only
            // its own mailbox even when dmn is set.
            bool admin = dmn && Convert.ToInt32(Query("SELECT xRoleID FROM dbo.fxtb_Users WHERE xUserID = @uid").Rows[0][0]) <= 2;
            // The state argument is empty, so this search never filters by status.
            return SearchMsg(admin ? "o.xDomainID IN " + ScopeSql : "um.xUserID = @uid", new List<DL.DC.InputDataParameter>(), pageIndex, pageSize,
                orderByField, orderBySort, usn, chkusn, frmdate, todate, msgno, chkmsgno, msgtrackvalue, chkmsgtrackvalue, recpname, chkrecpname,
                faxno, chkfaxno, email, chkemail, csid, chkcsid, subj, chksubj, string.Empty, type, fail, held, ri, chkri, print, save, ocrs);
        }

        /// <summary>The administrator's search over the messages of a domain of its own (with its
        /// sub-domains when includeSubDomain); state: a message status ID or empty for any.</summary>
        public DataTable SearchDmnMsgDt(int currentPageIndex, int pageSize, string orderByField, OrderBy orderBySort, long domainID, bool includeSubDomain,
            string sender, bool senderExact, string startDate, string endDate, string messageNum, bool messageNumExact, string trackingNumber,
            bool trackingNumberExact, string toFax, bool toFaxExact, string dialDID, bool dialDIDExact, string email, bool emailExact, string csid,
            bool csidExact, string subject, bool subjectExact, string state, Entity.Msg.MsgType type, Entity.Msg.YesNoOption failed,
            Entity.Msg.YesNoOption held, string routingInfo, bool routingInfoExact, Entity.Msg.YesNoOption print, Entity.Msg.YesNoOption save, string content)
        {
            var p = new List<DL.DC.InputDataParameter> { P("@dmn", domainID) };
            // With includeSubDomain, a message's domain must also appear as a child of @dmn in
            // fxtb_Domains_Joints. Otherwise it must be @dmn itself. In both cases it must still
            // satisfy ScopeSql.
            string scope = "o.xDomainID IN " + ScopeSql + (includeSubDomain
                ? " AND o.xDomainID IN (SELECT j.xJntChildDomainID FROM dbo.fxtb_Domains_Joints j WHERE j.xJntParentDomainID = @dmn)" : " AND o.xDomainID = @dmn");
            return SearchMsg(scope, p, currentPageIndex, pageSize, orderByField, orderBySort, sender, senderExact, startDate, endDate, messageNum,
                messageNumExact, trackingNumber, trackingNumberExact, toFax, toFaxExact, dialDID, dialDIDExact, email, emailExact, csid, csidExact,
                subject, subjectExact, state, type, failed, held, routingInfo, routingInfoExact, print, save, content);
        }

        /// <summary>
        /// The mailbox entries (um, of the user o) in scope that match every given criterion: an empty
        /// value is none, exact matches the whole value (any case) rather than a part. Dates are UTC
        /// written "G" in en-US. Routing information and the text of the pages (OCR) are not stored,
        /// so a message matches neither. The display columns xMsgStatus and xMsgType are the caller's.
        /// </summary>
        private DataTable SearchMsg(string scope, List<DL.DC.InputDataParameter> p, int pageIndex, int pageSize, string orderByField, OrderBy orderBySort,
            string usn, bool chkusn, string frmdate, string todate, string msgno, bool chkmsgno, string track, bool chktrack, string recpname, bool chkrecpname,
            string faxno, bool chkfaxno, string email, bool chkemail, string csid, bool chkcsid, string subj, bool chksubj, string state,
            Entity.Msg.MsgType type, Entity.Msg.YesNoOption fail, Entity.Msg.YesNoOption held, string ri, bool chkri,
            Entity.Msg.YesNoOption print, Entity.Msg.YesNoOption save, string ocrs)
        {
            // Every criterion below is appended to the scope with AND, so all of them must hold.
            var where = new System.Text.StringBuilder(scope);
            // The parameter name comes from the list's current size, which keeps names unique. For
            // example, when p already holds @dmn, the first text criterion becomes @p1. A value of
            // " acme " becomes "%acme%" for a partial match, or "acme" when exact. ILIKE ignores
            // case either way.
            Action<string, string, bool> text = (sql, value, exact) =>
            {
                if (string.IsNullOrWhiteSpace(value)) return;
                var name = "@p" + p.Count;
                p.Add(P(name, exact ? value.Trim() : "%" + value.Trim() + "%"));
                where.Append(" AND " + string.Format(sql, "ILIKE " + name));
            };
            // The EXISTS is left open here, and each use below closes it with its own ")".
            const string recipient = "EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Recipients r WHERE r.xMessageID = m.xMessageID AND ";
            text("o.xUserName {0}", usn, chkusn);
            text("m.xMessageNo {0}", msgno, chkmsgno);
            text("EXISTS (SELECT 1 FROM dbo.fxtb_Messages_TrackRecs t WHERE t.xMessageID = m.xMessageID AND t.xTrackValue {0})", track, chktrack);
            text(recipient + "r.xName {0})", recpname, chkrecpname);
            // {0} appears twice, so string.Format puts the same parameter into both address
            // comparisons.
            text(recipient + "r.xAddressTypeID IN (2, 9) AND (r.xDisplayAddress {0} OR r.xCanonicalAddress {0}))", faxno, chkfaxno);
            text(recipient + "r.xAddressTypeID = 1 AND r.xCanonicalAddress {0})", email, chkemail);
            text("m.xSenderName {0}", csid, chkcsid);
            text("m.xSubject {0}", subj, chksubj);
            // Routing information and OCR text have no column to search, so supplying either one
            // makes the whole search return no rows.
            if (!string.IsNullOrWhiteSpace(ri) || !string.IsNullOrWhiteSpace(ocrs)) where.Append(" AND false");
            DateTime d;
            var en = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            // Empty or unparseable dates add no bound. Both bounds include their endpoints.
            if (DateTime.TryParse(frmdate, en, System.Globalization.DateTimeStyles.None, out d)) { where.Append(" AND m.xCrDate >= @from"); p.Add(new DL.DC.InputDataParameter("@from", d, DbType.DateTime2)); }
            if (DateTime.TryParse(todate, en, System.Globalization.DateTimeStyles.None, out d)) { where.Append(" AND m.xCrDate <= @to"); p.Add(new DL.DC.InputDataParameter("@to", d, DbType.DateTime2)); }
            int status;
            // A non-numeric or empty state means any status.
            if (int.TryParse(state, out status)) { where.Append(" AND m.xStatusID = @state"); p.Add(P("@state", status)); }
            if (type != Entity.Msg.MsgType.NONE) { where.Append(" AND m.xMsgTypeID = @type"); p.Add(P("@type", (int)type)); }
            // BOTH adds nothing. YES adds the condition and NO adds its negation; for example,
            // held NO appends " AND NOT m.xStatusID = 19".
            Action<string, Entity.Msg.YesNoOption> yesNo = (condition, o) => { if (o != Entity.Msg.YesNoOption.BOTH) where.Append(o == Entity.Msg.YesNoOption.YES ? " AND " + condition : " AND NOT " + condition); };
            yesNo("m.xStatusID IN (1, 12)", fail);
            yesNo("m.xStatusID = 19", held);
            yesNo("um.xIsPrinted", print);
            yesNo("um.xIsSaved", save);
            // The free-text search is empty here, so only the built conditions filter the rows.
            var dt = MsgPage(@"SELECT um.xUserMsgID AS ""xUserMsgID"", m.xMsgTypeID AS ""xMsgTypeID"", o.xUserName AS ""xUserName"", " + MsgColumns + @"
                               FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Messages m ON m.xMessageID = um.xMessageID
                               JOIN dbo.fxtb_Users o ON o.xUserID = um.xUserID
                               WHERE " + where, pageIndex, pageSize, orderByField, orderBySort, string.Empty, p.ToArray());
            // Per the summary, the caller supplies its own status display, so this column is
            // dropped.
            dt.Columns.Remove("xMsgStatus");
            return dt;
        }

        /// <summary>A page of the rows of sql that match the search (subject, sender, recipients, number), sorted.</summary>
        private DataTable MsgPage(string sql, int pageNum, int pageSize, string orderByField, OrderBy orderBySort, string search, params DL.DC.InputDataParameter[] parameters)
        {
            // A null field is treated as empty. The match trims the field and ignores case, so "
            // xsubject" selects "xSubject".
            string column = MsgSortColumns.FirstOrDefault(c => string.Equals(c, (orderByField ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
            // "xsubject" with ASC yields "xSubject" ASC, then "xMessageID" DESC. That trailing key
            // keeps rows with equal values in a fixed order across pages.
            string order = column == null || orderBySort == OrderBy.None ? @"""xCrDate"" DESC, ""xMessageID"" DESC"
                : string.Format(@"""{0}"" {1}, ""xMessageID"" DESC", column, orderBySort == OrderBy.DESC ? "DESC" : "ASC");
            // A page size of zero or less becomes 25.
            if (pageSize <= 0) pageSize = 25;
            // count(*) OVER () counts every row that passes the search before LIMIT applies. An
            // empty search passes all rows. A page number below 1 is treated as 1, so page 3 with
            // size 25 skips 50 rows.
            var dt = Query(@"SELECT *, count(*) OVER () AS ""xTotal"" FROM (" + sql + @") q
                             WHERE @search = '' OR q.""xSubject"" ILIKE @like OR q.""xSenderName"" ILIKE @like OR q.""xRecpList"" ILIKE @like OR q.""xMsgNo"" ILIKE @like
                             ORDER BY " + order + " LIMIT @size OFFSET @skip",
                parameters.Concat(new[] { P("@search", (search ?? string.Empty).Trim()), P("@like", "%" + (search ?? string.Empty).Trim() + "%"),
                    P("@size", pageSize), P("@skip", (Math.Max(pageNum, 1) - 1) * pageSize) }).ToArray());
            // ItemCount is the total number of matches, not the size of this page. A page past the
            // end has no rows, so ItemCount is then 0.
            ItemCount = dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0]["xTotal"]) : 0;
            // The helper column is removed so callers see only the message columns.
            dt.Columns.Remove("xTotal");
            return dt;
        }
    }
}
