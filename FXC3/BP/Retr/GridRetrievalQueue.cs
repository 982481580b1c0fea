/*
 * Lists the send queue's transmissions of message type 1 for one address type, with sender,
 * recipient, a status label, priority, attempts, port, board and agent. Both public methods run
 * one shared query and differ only in the status filter they append, so queued and scheduled rows
 * have the same columns and order.
 */
using System.Data;

namespace FXC3.BP.Retr
{
    /// <summary>The message queue and schedule of the administrator's domains (Admin/Services/Queue).</summary>
    internal partial class GridRetrieval
    {
        /// <summary>
        /// where is appended verbatim after the domain scope test, so it must be a complete SQL
        /// condition over the aliases x and m. Rows come highest priority first, then by ascending
        /// transmit ID.
        /// </summary>
        private DataTable QueueDt(int type, string where)
        {
            // A transmit status other than 7, 23 or 5 gives a null xStatus, and xBoardID is null
            // when no channel matches the agent and port.
            return Query(@"SELECT x.xMsgTransmitID AS xmsgtransmitid, m.xMessageID, m.xMessageNo, '' AS xBatchNo, u.xUserName, r.xDisplayAddress AS xAddress,
                                  CASE x.xStatusID WHEN 7 THEN 'Sending' WHEN 23 THEN 'Paused' WHEN 5 THEN CASE WHEN m.xStatusID = 6 THEN 'Scheduled' ELSE 'In queue' END END AS xStatus,
                                  m.xPriority, f.xAttempts, m.xCrDate, m.xScheduleDate, f.xPortNo, (SELECT c.xModuleNo FROM dbo.fxtb_FaxChannels c WHERE c.xAgentID = f.xAgentID AND c.xPortNo = f.xPortNo) AS xBoardID, a.xServerIP, f.xAgentID
                           FROM dbo.fxtb_Messages_Transmits_All x JOIN dbo.fxtb_Messages m ON m.xMessageID = x.xMessageID
                           JOIN dbo.fxtb_Messages_Transacts t ON t.xMsgTransactID = x.xMsgTransactID
                           LEFT JOIN dbo.fxtb_Messages_Recipients r ON r.xRecipientID = t.xRecipientID
                           LEFT JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID
                           LEFT JOIN dbo.fxtb_Messages_Transmits_2 f ON f.xMsgTransmitID = x.xMsgTransmitID
                           LEFT JOIN dbo.fxtb_FaxAgents a ON a.xAgentID = f.xAgentID
                           WHERE m.xMsgTypeID = 1 AND x.xBaseAddrTypeID = @type AND m.xDomainID IN " + ScopeSql + " AND " + where + @"
                           ORDER BY m.xPriority DESC, x.xMsgTransmitID", P("@type", type));
        }

        /// <summary>
        /// Excludes message status 6, which GetMsgInScheduleDt requires, so a row never appears in
        /// both lists.
        /// </summary>
        public DataTable GetMsgInQueueDt(int type) { return QueueDt(type, "x.xStatusID IN (5, 7, 23) AND m.xStatusID NOT IN (6, 10, 19)"); }

        /// <summary>
        /// Transmit state 7 is left out, so here state 5 always reads Scheduled and state 23 reads
        /// Paused.
        /// </summary>
        public DataTable GetMsgInScheduleDt(int type) { return QueueDt(type, "x.xStatusID IN (5, 23) AND m.xStatusID = 6"); }
    }
}
