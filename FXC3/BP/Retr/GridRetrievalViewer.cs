/*
 * Fetches each viewer pane as a DataTable through Visible, which wraps the pane's query in a
 * subselect and keeps its rows only when ObjRetrieval.VisibleMsgSql accepts the owning message.
 * Callers pass either a plain @x, when the ID already is a message, or a subselect that maps a
 * delivery or transmission ID to its message, so every pane applies the same visibility rule.
 * Aliases are double-quoted so PostgreSQL keeps their mixed case in the returned column names.
 */
using System.Data;

namespace FXC3.BP.Retr
{
    /// <summary>The message viewer's panes: a delivery, a transmission, the message's history and
    /// content, and what delegatees did with it (messages the acting user sees, see ObjRetrieval.VisibleMsgSql).</summary>
    internal partial class GridRetrieval
    {
        private const string XsactMsg = "(SELECT x.xMessageID FROM dbo.fxtb_Messages_Transacts x WHERE x.xMsgTransactID = @x)";

        private DataTable Visible(string sql, string idSql, params DL.DC.InputDataParameter[] p)
        {
            // Each textual @id in VisibleMsgSql becomes idSql, so p must bind every parameter that
            // both sql and idSql use. When the message is not visible, the result is an empty
            // table, not an error.
            return Query("SELECT * FROM (" + sql + ") q WHERE " + ObjRetrieval.VisibleMsgSql.Replace("@id", idSql), p);
        }

        /// <summary>A delivery (transaction): its recipient, state, dates, pages and attempts.</summary>
        public DataTable GetXsactDetailDt(long xsactID)
        {
            // xAttempts counts all transmit rows of the delivery, and xPageCountSent is the
            // highest count among its Transmits_2 rows, 0 when there are none. The ::int casts
            // turn count(*), a bigint, into an int column.
            return Visible(@"SELECT t.xMsgTransactID AS ""xMsgTransactID"", r.xName AS ""xName"", r.xCompanyName AS ""xCompanyName"", r.xDisplayAddress AS ""xAddress"",
                                    " + XmlRetrieval.StatusSql("t.xStatusID") + @" AS ""xStatus"", t.xCrDate AS ""xCrDate"",
                                    (SELECT count(*) FROM dbo.fxtb_Messages_Transmits_All a WHERE a.xMsgTransactID = t.xMsgTransactID)::int AS ""xAttempts"",
                                    (SELECT COALESCE(max(f.xPageCountSent), 0) FROM dbo.fxtb_Messages_Transmits_2 f WHERE f.xMsgTransactID = t.xMsgTransactID)::int AS ""xPageCountSent""
                             FROM dbo.fxtb_Messages_Transacts t JOIN dbo.fxtb_Messages_Recipients r ON r.xRecipientID = t.xRecipientID
                             WHERE t.xMsgTransactID = @x", XsactMsg, P("@x", xsactID));
        }

        /// <summary>A transmission: where to, its state, dates, pages, agent and port, and error.</summary>
        public DataTable GetXmitDetailDt(long transmitID)
        {
            // Transmits_2 and Transmits_11 are both left-joined, so either can fill the row. The
            // address falls back from xFaxNumber to a non-empty display name, then the user name,
            // then an empty string, and the completion date and page count prefer Transmits_2's
            // values.
            return Visible(@"SELECT a.xMsgTransmitID AS ""xMsgTransmitID"", a.xMsgTransactID AS ""xMsgTransactID"",
                                    COALESCE(f.xFaxNumber, COALESCE(NULLIF(u.xDisplayName, ''), u.xUserName), '') AS ""xAddress"",
                                    " + XmlRetrieval.StatusSql("a.xStatusID") + @" AS ""xStatus"", f.xStartDate AS ""xStartDate"",
                                    COALESCE(f.xCompleteDate, i.xCompleteDate) AS ""xCompleteDate"", COALESCE(f.xPageCountSent, i.xPageCountSent, 0) AS ""xPageCountSent"",
                                    COALESCE(g.xServerName, '') AS ""xAgent"", f.xPortNo AS ""xPortNo"", COALESCE(f.xErrorMsg, '') AS ""xErrorMsg""
                             FROM dbo.fxtb_Messages_Transmits_All a LEFT JOIN dbo.fxtb_Messages_Transmits_2 f ON f.xMsgTransmitID = a.xMsgTransmitID
                             LEFT JOIN dbo.fxtb_FaxAgents g ON g.xAgentID = f.xAgentID
                             LEFT JOIN dbo.fxtb_Messages_Transmits_11 i ON i.xMsgTransmitID = a.xMsgTransmitID LEFT JOIN dbo.fxtb_Users u ON u.xUserID = i.xUserID
                             WHERE a.xMsgTransmitID = @x", "(SELECT a.xMessageID FROM dbo.fxtb_Messages_Transmits_All a WHERE a.xMsgTransmitID = @x)", P("@x", transmitID));
        }

        /// <summary>What happened to a message, oldest first: its creation, each transmission's start
        /// and end, and the actions logged on it.</summary>
        public DataTable GetMsgHistoryDt(long messageID)
        {
            // UNION ALL takes its column names from the first branch. Transmit events need a
            // Transmits_2 row and are dated by completion, else start, else the transmit's
            // creation. If xFaxNumber or xErrorMsg is null, the || concatenation makes the detail
            // null.
            var dt = Visible(@"SELECT m.xCrDate AS ""xDate"", 'Created' AS ""xEvent"", COALESCE(u.xUserName, '') AS ""xDetail"" FROM dbo.fxtb_Messages m
                             LEFT JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID WHERE m.xMessageID = @x
                             UNION ALL SELECT COALESCE(f.xCompleteDate, f.xStartDate, a.xCrDate), " + XmlRetrieval.StatusSql("a.xStatusID") + @", f.xFaxNumber || CASE WHEN f.xErrorMsg = '' THEN '' ELSE ': ' || f.xErrorMsg END
                             FROM dbo.fxtb_Messages_Transmits_All a JOIN dbo.fxtb_Messages_Transmits_2 f ON f.xMsgTransmitID = a.xMsgTransmitID WHERE a.xMessageID = @x
                             UNION ALL SELECT l.xCrDate, l.xActionTitle, COALESCE(u.xUserName, '') FROM dbo.fxtb_ActionLogs l
                             LEFT JOIN dbo.fxtb_Users u ON u.xUserID = l.xUserID WHERE l.xSourceContent = 'MESSAGE' AND l.xSourceID = @x", "@x", P("@x", messageID));
            // The sort runs on the client because the union sits inside Visible's subselect; the
            // sort is ascending, so the oldest event comes first.
            dt.DefaultView.Sort = "xDate";
            // ToTable copies the rows in the view's sorted order; returning dt itself would keep
            // the union's order.
            return dt.DefaultView.ToTable();
        }

        /// <summary>The documents a delivery sends (its message's), with their pages.</summary>
        public DataTable GetXsactContentDt(long xsactID)
        {
            // XsactMsg appears twice, once to choose the delivery's documents and once as the
            // visibility ID, and both are bound to the same @x.
            return Visible(@"SELECT d.xSeq AS ""xSeq"", d.xDocName AS ""xDocName"", d.xPageCount AS ""xPageCount"" FROM dbo.fxtb_Messages_Documents d
                             WHERE d.xMessageID = " + XsactMsg + " ORDER BY d.xSeq", XsactMsg, P("@x", xsactID));
        }

        /// <summary>What delegatees did with the message (actions logged acting for a delegator).</summary>
        public DataTable GetDelgActionTrail(long messageID)
        {
            // A set xSecUserID marks an entry that was logged while acting for a delegator, and u
            // is the acting user. The title and message each come back under two aliases, in log
            // ID order.
            return Visible(@"SELECT l.xActionID AS ""xActionID"", l.xActionTitle AS ""xActiontitle"", l.xMessage AS ""xActionDesc"", u.xUserName AS ""xDelegatee"",
                                    l.xActionTitle AS ""xTitle"", l.xMessage AS ""xDesc"", l.xCrDate AS ""xCrDate""
                             FROM dbo.fxtb_ActionLogs l JOIN dbo.fxtb_Users u ON u.xUserID = l.xUserID
                             WHERE l.xSourceContent = 'MESSAGE' AND l.xSourceID = @x AND l.xSecUserID IS NOT NULL ORDER BY l.xLogID", "@x", P("@x", messageID));
        }
    }
}
