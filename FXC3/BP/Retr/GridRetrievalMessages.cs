using System;
using System.Data;
using System.Linq;
using FXC3.Entity.Uti;

namespace FXC3.BP.Retr
{
    /// <summary>The mailbox lists: a folder's messages and the approval requests.</summary>
    internal partial class GridRetrieval
    {
        private static readonly string[] MsgSortColumns =
        {
            "xCrDate", "xMsgNo", "xSenderName", "xPageCount", "xTrackValue", "xMsgStatus", "xCallerID", "xRecpList", "xSubject", "xRouteInfo"
        };

        /// <summary>A message's row (m the message, um a mailbox entry of it or null).</summary>
        private const string MsgColumns =
            @"m.xMessageID AS ""xMessageID"", m.xCrDate AS ""xCrDate"", m.xMessageNo AS ""xMsgNo"", m.xSenderName AS ""xSenderName"",
              (SELECT COALESCE(sum(d.xPageCount), 0)::int FROM dbo.fxtb_Messages_Documents d WHERE d.xMessageID = m.xMessageID) AS ""xPageCount"",
              COALESCE((SELECT t.xTrackValue FROM dbo.fxtb_Messages_TrackRecs t WHERE t.xMessageID = m.xMessageID ORDER BY t.xTrackRecID LIMIT 1), '') AS ""xTrackValue"",
              CASE m.xStatusID WHEN 0 THEN 'Completed' WHEN 1 THEN 'Failed' WHEN 5 THEN 'In queue' WHEN 6 THEN 'In schedule' WHEN 7 THEN 'Sending'
                   WHEN 10 THEN 'Awaiting approval' WHEN 12 THEN 'Disapproved' WHEN 15 THEN 'Cancelled' WHEN 19 THEN 'On hold' WHEN 23 THEN 'Paused'
                   ELSE 'Processing' END AS ""xMsgStatus"", m.xStatusID AS ""xMsgStatusID"", '' AS ""xMsgStatusErrInfo"", '' AS ""xCallerID"",
              COALESCE((SELECT string_agg(CASE WHEN r.xName = '' THEN r.xDisplayAddress ELSE r.xName END, ', ' ORDER BY r.xSeq)
                        FROM dbo.fxtb_Messages_Recipients r WHERE r.xMessageID = m.xMessageID), '') AS ""xRecpList"",
              m.xSubject AS ""xSubject"", '' AS ""xRouteInfo"", (m.xNotifySendFailed OR m.xNotifySendSuccess) AS ""xWithNotification""";

        public DataTable GetUserMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderBySort, int folderID, string rtxt)
        {
            return MsgPage(@"SELECT um.xUserMsgID AS ""xUserMsgID"", um.xIsRead AS ""xIsRead"", um.xIsPrinted AS ""xIsPrinted"", um.xIsSaved AS ""xIsSave"",
                                    um.xIsForwarded AS ""xIsForwarded"", 0::bigint AS ""xApprovalReqID"", " + MsgColumns + @"
                             FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Messages m ON m.xMessageID = um.xMessageID
                             WHERE um.xUserID = @uid AND um.xFolderID = @folder", pageNum, pageSize, orderByField, orderBySort, rtxt, P("@folder", folderID));
        }

        /// <summary>The approval requests to the acting user, by their answer (filter).</summary>
        public DataTable GetApprovalMsgDt(ApprovalFilter appFilter, string rtxt, int pageNum, int pageSize, string orderByField, OrderBy orderBySort)
        {
            return MsgPage(@"SELECT a.xApprovalReqID AS ""xApprovalReqID"", 0::bigint AS ""xUserMsgID"", true AS ""xIsRead"", false AS ""xIsPrinted"",
                                    false AS ""xIsSave"", false AS ""xIsForwarded"", " + MsgColumns + @"
                             FROM dbo.fxtb_Messages_Approvals a JOIN dbo.fxtb_Messages m ON m.xMessageID = a.xMessageID
                             WHERE a.xApproverUserID = @uid AND (@filter = 4 OR a.xStatusID = @filter)", pageNum, pageSize, orderByField, orderBySort, rtxt,
                P("@filter", (int)appFilter));
        }

        /// <summary>A page of the rows of sql that match the search (subject, sender, recipients, number), sorted.</summary>
        private DataTable MsgPage(string sql, int pageNum, int pageSize, string orderByField, OrderBy orderBySort, string search, params DL.DC.InputDataParameter[] parameters)
        {
            string column = MsgSortColumns.FirstOrDefault(c => string.Equals(c, (orderByField ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
            string order = column == null || orderBySort == OrderBy.None ? @"""xCrDate"" DESC, ""xMessageID"" DESC"
                : string.Format(@"""{0}"" {1}, ""xMessageID"" DESC", column, orderBySort == OrderBy.DESC ? "DESC" : "ASC");
            if (pageSize <= 0) pageSize = 25;
            var dt = Query(@"SELECT *, count(*) OVER () AS ""xTotal"" FROM (" + sql + @") q
                             WHERE @search = '' OR q.""xSubject"" ILIKE @like OR q.""xSenderName"" ILIKE @like OR q.""xRecpList"" ILIKE @like OR q.""xMsgNo"" ILIKE @like
                             ORDER BY " + order + " LIMIT @size OFFSET @skip",
                parameters.Concat(new[] { P("@search", (search ?? string.Empty).Trim()), P("@like", "%" + (search ?? string.Empty).Trim() + "%"),
                    P("@size", pageSize), P("@skip", (Math.Max(pageNum, 1) - 1) * pageSize) }).ToArray());
            ItemCount = dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0]["xTotal"]) : 0;
            dt.Columns.Remove("xTotal");
            return dt;
        }
    }
}
