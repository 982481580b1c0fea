using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FXC3.BP
{
    /// <summary>
    /// The message queue and schedule of the administrator's domains (Admin/Services/Queue): the
    /// outbound transmissions to one kind of address (addrType, as Entity.Enum.AddressTypes) waiting,
    /// paused or being sent, and those of messages scheduled for later. Transmission states: 5 in
    /// queue, 7 sending (by a fax agent), 23 paused, 15 cancelled.
    /// </summary>
    internal partial class AdminManager
    {
        private const string QueueScope = @" x.xMsgTransmitID = ANY(@ids) AND x.xBaseAddrTypeID = @type
            AND x.xMessageID IN (SELECT xMessageID FROM dbo.fxtb_Messages WHERE xDomainID IN " + ScopeSql + ")";

        /// <summary>Sets the picked transmissions that are in one of the states to the state (and their
        /// transactions), then each message's state from its transmissions, and its owner's folder.</summary>
        private void SetTransmits(List<long> ids, int type, string fromStates, int status, string more = "")
        {
            Execute(@"WITH x AS (UPDATE dbo.fxtb_Messages_Transmits_All x SET xStatusID = @status WHERE" + QueueScope + " AND x.xStatusID IN (" + fromStates + @")
                                 RETURNING x.xMsgTransmitID, x.xMsgTransactID, x.xMessageID),
                           r AS (UPDATE dbo.fxtb_Messages_Transacts r SET xStatusID = @status FROM x WHERE r.xMsgTransactID = x.xMsgTransactID)
                      UPDATE dbo.fxtb_Messages_Transmits_2 f SET xErrorMsg = f.xErrorMsg" + more + " FROM x WHERE f.xMsgTransmitID = x.xMsgTransmitID",
                P("@ids", Ids(ids)), P("@type", type), P("@status", status));
            SettleMessages(ids);
        }

        /// <summary>A message none of whose transmissions waits or is sent any more is completed, failed
        /// or cancelled; one with a waiting transmission is in the queue again; its owner's entry moves
        /// to the folder of its state.</summary>
        private void SettleMessages(List<long> ids)
        {
            Execute(@"WITH m AS (UPDATE dbo.fxtb_Messages m SET xStatusID = CASE
                                     WHEN EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Transmits_All x WHERE x.xMessageID = m.xMessageID AND x.xStatusID IN (5, 7, 23))
                                         THEN CASE WHEN m.xStatusID IN (6, 7) THEN m.xStatusID ELSE 5 END
                                     WHEN EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Transmits_All x WHERE x.xMessageID = m.xMessageID AND x.xStatusID = 1) THEN 1
                                     WHEN EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Transmits_All x WHERE x.xMessageID = m.xMessageID AND x.xStatusID = 15) THEN 15
                                     ELSE 0 END
                                 WHERE m.xMessageID IN (SELECT xMessageID FROM dbo.fxtb_Messages_Transmits_All WHERE xMsgTransmitID = ANY(@ids))
                                   AND m.xStatusID IN (5, 6, 7, 23) RETURNING m.*)
                      UPDATE dbo.fxtb_Users_Messages um SET xFolderID = " + SystemFolderSql + @" FROM m
                      WHERE um.xMessageID = m.xMessageID AND um.xUserID = m.xUserID AND um.xFolderID = 1002",
                P("@ids", Ids(ids)));
        }

        /// <summary>Cancels the picked transmissions; returns those a fax agent is sending
        /// ("agent address||job||session||https"), which the agent is asked to stop.</summary>
        public List<string> CancelMessage(List<long> ids, int type)
        {
            var sending = SendingTransmits(QueueScope, P("@ids", Ids(ids)), P("@type", type));
            SetTransmits(ids, type, "5, 7, 23", 15);
            return sending;
        }

        public void PauseMessage(List<long> ids, int type) { SetTransmits(ids, type, "5", 23); }

        public void ResumeMessage(List<long> ids, int type) { SetTransmits(ids, type, "23", 5); }

        /// <summary>Takes the picked transmissions that are not being sent out of the queue for good (their
        /// messages settle as for a cancel).</summary>
        public void PurgeMessage(List<long> ids, int type)
        {
            SetTransmits(ids, type, "5, 23", 15);
            Execute("DELETE FROM dbo.fxtb_Messages_Transmits_All x WHERE" + QueueScope + " AND x.xStatusID = 15", P("@ids", Ids(ids)), P("@type", type));
        }

        /// <summary>Puts the picked waiting or paused transmissions (force: also those being sent) back
        /// at the end of the queue, for any port.</summary>
        public void RescheduleQMessage(List<long> ids, int type, bool force)
        {
            SetTransmits(ids, type, force ? "5, 7, 23" : "5, 23", 5, ", xAgentID = NULL, xPortNo = NULL, xStartDate = NULL");
        }

        /// <summary>As RescheduleQMessage, and the attempts and last error are cleared.</summary>
        public void ResetQMessage(List<long> ids, int type, bool force)
        {
            SetTransmits(ids, type, force ? "5, 7, 23" : "5, 23", 5, ", xAgentID = NULL, xPortNo = NULL, xStartDate = NULL, xAttempts = 0, xErrorMsg = ''");
        }

        /// <summary>The scheduled messages of the picked transmissions are sent now.</summary>
        public void RescheduleSchMessage(List<long> ids, int type)
        {
            Execute(@"UPDATE dbo.fxtb_Messages m SET xStatusID = 5, xScheduleDate = NULL FROM dbo.fxtb_Messages_Transmits_All x
                      WHERE m.xMessageID = x.xMessageID AND m.xStatusID = 6 AND" + QueueScope, P("@ids", Ids(ids)), P("@type", type));
        }

        /// <summary>The picked transmissions of scheduled messages wait again for their time (a paused one
        /// too), with their attempts and last error cleared.</summary>
        public void ResetSchMessage(List<long> ids, int type)
        {
            SetTransmits(ids, type, "5, 23", 5, ", xAttempts = 0, xErrorMsg = ''");
        }
    }
}
