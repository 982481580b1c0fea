/*
 * Reads one fax agent's settings for the admin grids. Each method runs a single query filtered by
 * the agent ID, through the partial class's shared Query and P helpers, and returns the rows as a
 * DataTable.
 */
using System.Data;

namespace FXC3.BP.Retr
{
    /// <summary>A fax agent's ports, custom dialing rules and port groups (Admin/Services/Admin_Services_FaxAgent).</summary>
    internal partial class GridRetrieval
    {
        public DataTable GetChannelDt(int agentID)
        {
            // xStatus is decided in order. "Sending" wins whenever any transmit on this agent and
            // port has xStatusID 7 in the all-transmits table, even on a disabled channel.
            // Otherwise an enabled channel reads "Idle" and any other reads "Disabled".
            return Query(@"SELECT c.xChannelID, c.xPortNo, c.xModuleNo, c.xEnabled, c.xSendEnabled, c.xReceiveEnabled, c.xToneDetectEnabled, c.xIsLicensed,
                                  CASE WHEN EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Transmits_2 f JOIN dbo.fxtb_Messages_Transmits_All x ON x.xMsgTransmitID = f.xMsgTransmitID
                                                    WHERE f.xAgentID = c.xAgentID AND f.xPortNo = c.xPortNo AND x.xStatusID = 7) THEN 'Sending'
                                       WHEN c.xEnabled THEN 'Idle' ELSE 'Disabled' END AS xStatus
                           FROM dbo.fxtb_FaxChannels c WHERE c.xAgentID = @agent ORDER BY c.xPortNo", P("@agent", agentID));
        }

        public DataTable GetAgentCustomDialRuleDt(int agentID)
        {
            // Rules come back in xSeq order, which is the order a caller sees them listed.
            return Query(@"SELECT xCustomID, xSeq, xDialString, xReplaceWith, xAppendWith, xIsActive FROM dbo.fxtb_FaxAgents_CustomRules
                           WHERE xAgentID = @agent ORDER BY xSeq", P("@agent", agentID));
        }

        public DataTable GetChannelGroupDt(int agentID)
        {
            // xPorts joins each group's member port numbers in port order, so members on ports 3
            // and 1 give "1, 3". A group with no members gets an empty string rather than null.
            // Groups are sorted by lowercased name, so the case of a name does not change its
            // place.
            return Query(@"SELECT g.xChannelGrpID, g.xChannelGrpName, g.xChannelGrpDesc,
                                  COALESCE((SELECT string_agg(c.xPortNo::text, ', ' ORDER BY c.xPortNo) FROM dbo.fxtb_FaxChannelGroups_Members m
                                            JOIN dbo.fxtb_FaxChannels c ON c.xChannelID = m.xChannelID WHERE m.xChannelGrpID = g.xChannelGrpID), '') AS xPorts
                           FROM dbo.fxtb_FaxChannelGroups g WHERE g.xAgentID = @agent ORDER BY lower(g.xChannelGrpName)", P("@agent", agentID));
        }
    }
}
