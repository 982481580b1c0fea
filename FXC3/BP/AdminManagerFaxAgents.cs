/*
 * Administrator edits of fax agents and their ports, each done as a direct UPDATE, DELETE or
 * INSERT on the fax tables. Agent-level saves first call CheckAgent, which throws FaxAgentNotFound
 * for an unknown agent. Port updates filter on both channel and agent ID, so a port only changes
 * through its own agent. List saves, such as port group members and agent pool members, replace
 * the stored set with the given one and keep only IDs that exist.
 */
using System.Collections.Generic;
using System.Linq;
using FXC3.Entity.Fax;

namespace FXC3.BP
{
    /// <summary>The fax agents (fxtb_FaxAgents), their ports (fxtb_FaxChannels) and settings, port groups,
    /// licensed ports and agent groups.</summary>
    internal partial class AdminManager
    {
        /// <summary>
        /// Throws when no agent row has this ID; the saves below call it before writing.
        /// </summary>
        private void CheckAgent(int agentID)
        {
            if (Query("SELECT 1 FROM dbo.fxtb_FaxAgents WHERE xAgentID = @id", P("@id", agentID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.FaxAgentNotFound, "The fax agent does not exist.", false);
        }

        /// <summary>Saves what the administrator sets of an agent: label, address, country and area code, number pooling.</summary>
        public void SaveFaxAgent(FaxAgent objFXA)
        {
            // Null strings are stored as empty strings; the pooling flag is stored as given.
            CheckAgent(objFXA.AgentID);
            Execute(@"UPDATE dbo.fxtb_FaxAgents SET xServerLabel = @label, xServerIP = @ip, xCountryCode = @country, xAreaCode = @area, xIsFaxPoolingOn = @pool
                      WHERE xAgentID = @id", P("@id", objFXA.AgentID), P("@label", objFXA.ServerLabel ?? string.Empty), P("@ip", objFXA.ServerIP ?? string.Empty),
                P("@country", objFXA.CountryCode ?? string.Empty), P("@area", objFXA.AreaCode ?? string.Empty), P("@pool", objFXA.IsFaxPoolingOn));
        }

        /// <summary>Removes an agent with its ports, groups and rules (a running agent registers itself again when it starts).</summary>
        public void DeleteFaxAgent(int agentID)
        {
            CheckAgent(agentID);
            // The agent's custom rules are deleted before the agent row, in the same command text.
            Execute(@"DELETE FROM dbo.fxtb_FaxAgents_CustomRules WHERE xAgentID = @id; DELETE FROM dbo.fxtb_FaxAgents WHERE xAgentID = @id", P("@id", agentID));
        }

        /// <summary>Saves which of the ports send, receive and detect tones.</summary>
        public void UpdateChannelListPermission(List<FaxChannel> channelLst)
        {
            // A null list changes nothing. Each port gets its own UPDATE, and a port whose AgentID
            // does not match is left unchanged without error.
            foreach (var ch in channelLst ?? new List<FaxChannel>())
                Execute(@"UPDATE dbo.fxtb_FaxChannels SET xEnabled = @on, xSendEnabled = @send, xReceiveEnabled = @receive, xToneDetectEnabled = @tone
                          WHERE xChannelID = @id AND xAgentID = @agent", P("@id", ch.ChannelID), P("@agent", ch.AgentID), P("@on", ch.Enabled),
                    P("@send", ch.SendEnabled), P("@receive", ch.ReceiveEnabled), P("@tone", ch.ToneDetectEnabled));
        }

        public void SaveDialingRule(DialingRule objDR)
        {
            // The dialing rules are stored on the agent's own row, with every null prefix or
            // suffix saved as an empty string.
            CheckAgent(objDR.AgentID);
            Execute(@"UPDATE dbo.fxtb_FaxAgents SET xIntlDialPrefix = @ip, xIntlDialSuffix = @is, xDomesticDialPrefix = @dp, xDomesticDialSuffix = @ds,
                          xCustomDialPrefix = @cp, xCustomDialSuffix = @cs, xRawDialPrefix = @rp, xRawDialSuffix = @rs WHERE xAgentID = @id",
                P("@id", objDR.AgentID), P("@ip", objDR.IntlDialPrefix ?? string.Empty), P("@is", objDR.IntlDialSuffix ?? string.Empty),
                P("@dp", objDR.DomesticDialPrefix ?? string.Empty), P("@ds", objDR.DomesticDialSuffix ?? string.Empty), P("@cp", objDR.CustomDialPrefix ?? string.Empty),
                P("@cs", objDR.CustomDialSuffix ?? string.Empty), P("@rp", objDR.RawDialPrefix ?? string.Empty), P("@rs", objDR.RawDialSuffix ?? string.Empty));
        }

        /// <summary>Saves a port group (a new one when it has no ID; its name must be new to the agent) with its ports, in order.</summary>
        public void SaveChannelGrp(FaxChannelGroup chGrp, List<int> lstIDs)
        {
            CheckAgent(chGrp.AgentID);
            if (string.IsNullOrWhiteSpace(chGrp.ChannelGrpName))
                throw new FXCException(ErrorCodes.ChannelGrpNameRequired, "Enter the port group's name.", true);
            // The duplicate-name test runs only for a new group (ID 0), trimmed and ignoring case.
            // The name of an existing group is never rewritten.
            if (chGrp.ChannelGrpID == 0 && Query("SELECT 1 FROM dbo.fxtb_FaxChannelGroups WHERE xAgentID = @agent AND lower(xChannelGrpName) = lower(@name)",
                    P("@agent", chGrp.AgentID), P("@name", chGrp.ChannelGrpName.Trim())).Rows.Count > 0)
                throw new FXCException(ErrorCodes.ChannelGrpExists, "A port group with this name already exists.", true);
            // A positive ID is used as is; otherwise a group row is inserted and its new ID is
            // read back.
            int id = chGrp.ChannelGrpID > 0 ? chGrp.ChannelGrpID : System.Convert.ToInt32(Query(
                "INSERT INTO dbo.fxtb_FaxChannelGroups (xAgentID, xChannelGrpName) VALUES (@agent, @name) RETURNING xChannelGrpID",
                P("@agent", chGrp.AgentID), P("@name", chGrp.ChannelGrpName.Trim())).Rows[0][0]);
            // The description is set, then the membership is replaced. Only ports of the same
            // agent are kept, and duplicates are dropped. Example: ports [5,5,9] with 9 on another
            // agent leave only port 5.
            Execute(@"UPDATE dbo.fxtb_FaxChannelGroups SET xChannelGrpDesc = @desc WHERE xChannelGrpID = @id AND xAgentID = @agent;
                      DELETE FROM dbo.fxtb_FaxChannelGroups_Members WHERE xChannelGrpID = @id;
                      INSERT INTO dbo.fxtb_FaxChannelGroups_Members (xChannelGrpID, xChannelID)
                      SELECT DISTINCT @id, c.xChannelID FROM dbo.fxtb_FaxChannels c WHERE c.xChannelID = ANY(@ports) AND c.xAgentID = @agent",
                P("@id", id), P("@agent", chGrp.AgentID), P("@desc", chGrp.ChannelGrpDesc ?? string.Empty), P("@ports", Ids(lstIDs)));
        }

        public void DeleteChannelGrpList(List<int> groupIDs)
        {
            // Deletes by ID alone, with no agent or existence check; unknown IDs are ignored.
            Execute("DELETE FROM dbo.fxtb_FaxChannelGroups WHERE xChannelGrpID = ANY(@ids)", P("@ids", Ids(groupIDs)));
        }

        /// <summary>Makes the given ports an agent's licensed ports (the others are unlicensed); refused
        /// beyond the number of ports the installation's licence allows.</summary>
        public void AssignLicChannelList(List<LicChannel> assName)
        {
            var list = assName ?? new List<LicChannel>();
            // Each agent named in the list is handled separately; agents absent from the list keep
            // their licensing.
            foreach (var agent in list.Select(l => l.AgentID).Distinct())
            {
                int allowed = new Retr.ObjRetrieval(_userID, _conn).GetTotalLicensedPort(agent);
                var ports = list.Where(l => l.AgentID == agent && l.IsLicensed).Select(l => l.ChannelID).Distinct().ToArray();
                // The limit is compared with the distinct licensed ports. For example, with 4
                // allowed, five licensed ports throw LicensedPortsExceeded.
                if (ports.Length > allowed)
                    throw new FXCException(ErrorCodes.LicensedPortsExceeded, string.Format("Only {0} port(s) are licensed.", allowed), true);
                // xIsLicensed takes the result of the ANY test, so every port of the agent not
                // listed becomes unlicensed, and an empty array unlicenses them all.
                Execute("UPDATE dbo.fxtb_FaxChannels SET xIsLicensed = xChannelID = ANY(@ports) WHERE xAgentID = @agent", P("@agent", agent), P("@ports", ports));
            }
        }

        /// <summary>The agents that pool with the agent become those given.</summary>
        public void CreateAgentGroup(int agentID, List<int> addedID)
        {
            CheckAgent(agentID);
            // The pool is replaced with existing agents only, excluding the agent itself and
            // duplicates; an empty list clears it.
            Execute(@"DELETE FROM dbo.fxtb_FaxAgents_Groups WHERE xAgentID = @id;
                      INSERT INTO dbo.fxtb_FaxAgents_Groups (xAgentID, xMemberAgentID)
                      SELECT DISTINCT @id, a.xAgentID FROM dbo.fxtb_FaxAgents a WHERE a.xAgentID = ANY(@members) AND a.xAgentID <> @id",
                P("@id", agentID), P("@members", Ids(addedID)));
        }

        public void UpdateChannelConfig(FaxChannel fxCh, bool applyAll)
        {
            // With applyAll, every port of the agent gets the same settings; otherwise only the
            // named port does. Zero affected rows, meaning no such port on that agent, raises
            // ChannelNotFound.
            if (Execute(@"UPDATE dbo.fxtb_FaxChannels SET xAnswerRings = @rings, xDialTimeOut = @dial, xLocalCSID = @csid, xToneDetectDigits = @digits,
                              xToneWaitTimeOut = @wait, xGreetingType = @gtype, xGreetingWavFile = @wav, xHeaderStyle = @hstyle, xHeaderCustomString = @header
                          WHERE xAgentID = @agent AND (@all OR xChannelID = @id)",
                    P("@id", fxCh.ChannelID), P("@agent", fxCh.AgentID), P("@all", applyAll), P("@rings", fxCh.AnswerRings), P("@dial", fxCh.DialTimeOut),
                    P("@csid", fxCh.LocalCSID ?? string.Empty), P("@digits", fxCh.ToneDetectDigits), P("@wait", fxCh.ToneWaitTimeOut),
                    P("@gtype", fxCh.GreetingType ?? string.Empty), P("@wav", fxCh.GreetingWavFile ?? string.Empty), P("@hstyle", fxCh.HeaderStyle ?? string.Empty),
                    P("@header", fxCh.HeaderCustomString ?? string.Empty)) == 0)
                throw new FXCException(ErrorCodes.ChannelNotFound, "The port does not exist.", false);
        }
    }
}
