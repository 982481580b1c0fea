using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using FXC3.Entity.Cfg;
using FXC3.Entity.Fax;

namespace FXC3.BP
{
    /// <summary>The administrator's domain settings, custom dialing rules, inbound routes and relay test.</summary>
    internal partial class AdminManager
    {
        #region Settings
        public void SaveSetting(DomainConfigType domainConfigType, List<DomainConfig> configList)
        {
            foreach (var dmn in configList.Select(c => c.DomainID).Distinct()) CheckDomain(dmn);
            foreach (var g in configList.GroupBy(c => c.DomainID))
                StoreConfigs("SELECT @dmn", g.ToList(), P("@dmn", g.Key));
        }

        public void ApplyToAll(DomainConfigType domainConfigType, List<DomainConfig> configList)
        {
            StoreConfigs(ScopeSql, configList);
        }

        /// <summary>Writes the settings (the last of a repeated ID wins) for each domain the SQL selects.</summary>
        private void StoreConfigs(string domainsSql, List<DomainConfig> configList, params DL.DC.InputDataParameter[] parameters)
        {
            var last = configList.GroupBy(c => c.ConfigID).Select(g => g.Last()).ToList();
            var p = new List<DL.DC.InputDataParameter>(parameters)
            {
                P("@ids", last.Select(c => c.ConfigID).ToArray()),
                P("@vals", last.Select(c => c.ConfigValue ?? string.Empty).ToArray()),
                P("@sets", last.Select(c => c.IsSet ? "1" : "0").ToArray())
            };
            Execute(@"INSERT INTO dbo.fxtb_Domains_Configs (xDomainID, xConfigID, xConfigValue, xIsSet)
                      SELECT d.id, c.id, c.val, c.isset = '1'
                      FROM (" + domainsSql + @") d(id), unnest(@ids, @vals, @sets) c(id, val, isset)
                      ON CONFLICT (xDomainID, xConfigID) DO UPDATE SET xConfigValue = EXCLUDED.xConfigValue, xIsSet = EXCLUDED.xIsSet",
                p.ToArray());
        }
        #endregion

        #region Custom dialing rules
        public void SaveDmnCustomDialingRule(DomainCustomRule rule)
        {
            if (rule.CustomID > 0 && rule.DialString == null)
            {
                Execute("UPDATE dbo.fxtb_Domains_CustomRules SET xIsActive = @active WHERE xCustomID = @id AND xDomainID IN " + ScopeSql,
                    P("@id", rule.CustomID), P("@active", rule.IsActive));
                return;
            }
            if (string.IsNullOrWhiteSpace(rule.DialString))
                throw new FXCException(ErrorCodes.DialStringRequired, "Enter the dial string.", true);
            var replace = new DL.DC.InputDataParameter("@replace", rule.ReplaceWith, DbType.String);
            var append = new DL.DC.InputDataParameter("@append", rule.ReplaceWith == null ? rule.AppendWith ?? string.Empty : null, DbType.String);
            if (rule.CustomID > 0)
            {
                Execute(@"UPDATE dbo.fxtb_Domains_CustomRules SET xDialString = @dial, xReplaceWith = @replace, xAppendWith = @append,
                          xIsActive = @active WHERE xCustomID = @id AND xDomainID IN " + ScopeSql,
                    P("@id", rule.CustomID), P("@dial", rule.DialString.Trim()), replace, append, P("@active", rule.IsActive));
                return;
            }
            CheckDomain(rule.DomainID);
            Execute(@"INSERT INTO dbo.fxtb_Domains_CustomRules (xDomainID, xSeq, xDialString, xReplaceWith, xAppendWith, xIsActive)
                      SELECT @dmn, COALESCE(max(xSeq), 0) + 1, @dial, @replace, @append, @active
                      FROM dbo.fxtb_Domains_CustomRules WHERE xDomainID = @dmn",
                P("@dmn", rule.DomainID), P("@dial", rule.DialString.Trim()), replace, append, P("@active", rule.IsActive));
        }

        public void DeleteDmnCustomDialingRuleList(List<int> customIDs)
        {
            // The remaining rules of each domain are numbered 1, 2, ... again.
            Execute(@"WITH d AS (DELETE FROM dbo.fxtb_Domains_CustomRules WHERE xCustomID = ANY(@ids) AND xDomainID IN " + ScopeSql + @"
                                 RETURNING xDomainID, xCustomID)
                      UPDATE dbo.fxtb_Domains_CustomRules r SET xSeq = n.seq
                      FROM (SELECT xCustomID, row_number() OVER (PARTITION BY xDomainID ORDER BY xSeq) AS seq
                            FROM dbo.fxtb_Domains_CustomRules
                            WHERE xDomainID IN (SELECT xDomainID FROM d) AND xCustomID NOT IN (SELECT xCustomID FROM d)) n
                      WHERE r.xCustomID = n.xCustomID",
                P("@ids", Ids(customIDs)));
        }

        public void SwapDmnCustomDialingRule(int customID, int chgSeq)
        {
            var rule = DialRule(customID);
            Execute(@"UPDATE dbo.fxtb_Domains_CustomRules SET xSeq = CASE WHEN xCustomID = @id THEN @other ELSE @seq END
                      WHERE xDomainID = @dmn AND (xCustomID = @id OR xSeq = @other)
                        AND EXISTS (SELECT 1 FROM dbo.fxtb_Domains_CustomRules WHERE xDomainID = @dmn AND xSeq = @other)",
                P("@id", customID), P("@dmn", rule.Item1), P("@seq", rule.Item2), P("@other", rule.Item2 + Math.Sign(chgSeq)));
        }

        public void MoveDmnCustomDialingRule(int customID, int pos)
        {
            var rule = DialRule(customID);
            var count = Convert.ToInt32(Query("SELECT count(*) FROM dbo.fxtb_Domains_CustomRules WHERE xDomainID = @dmn", P("@dmn", rule.Item1)).Rows[0][0]);
            if (pos < 1 || pos > count)
                throw new FXCException(ErrorCodes.DialRulePosition, string.Format("Enter a position between 1 and {0}.", count), true);
            Execute(@"UPDATE dbo.fxtb_Domains_CustomRules SET xSeq = CASE WHEN xCustomID = @id THEN @pos
                                                                     WHEN @pos < @seq THEN xSeq + 1 ELSE xSeq - 1 END
                      WHERE xDomainID = @dmn AND xSeq BETWEEN least(@pos, @seq) AND greatest(@pos, @seq)",
                P("@id", customID), P("@dmn", rule.Item1), P("@seq", rule.Item2), P("@pos", pos));
        }

        /// <summary>The rule's domain and position; raises DialRuleNotFound outside the administrator's domains.</summary>
        private Tuple<long, int> DialRule(int customID)
        {
            var dt = Query("SELECT xDomainID, xSeq FROM dbo.fxtb_Domains_CustomRules WHERE xCustomID = @id AND xDomainID IN " + ScopeSql,
                P("@id", customID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.DialRuleNotFound, "The dialing rule does not exist.", false);
            return Tuple.Create(Convert.ToInt64(dt.Rows[0][0]), Convert.ToInt32(dt.Rows[0][1]));
        }

        public void ImportDmnCustomDialingRule(long domainID, string dialRules)
        {
            CheckDomain(domainID);
            foreach (var rule in ParseDialRules(dialRules))
            {
                rule.DomainID = domainID;
                SaveDmnCustomDialingRule(rule);
            }
        }

        public void ImportAgentCustomDialingRule(int agentID, string dialRules)
        {
            if (Query("SELECT 1 FROM dbo.fxtb_FaxAgents WHERE xAgentID = @id", P("@id", agentID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.FaxAgentNotFound, "The fax agent does not exist.", false);
            foreach (var rule in ParseDialRules(dialRules))
                Execute(@"INSERT INTO dbo.fxtb_FaxAgents_CustomRules (xAgentID, xSeq, xDialString, xReplaceWith, xAppendWith, xIsActive)
                          SELECT @agent, COALESCE(max(xSeq), 0) + 1, @dial, @replace, @append, @active FROM dbo.fxtb_FaxAgents_CustomRules WHERE xAgentID = @agent",
                    P("@agent", agentID), P("@dial", rule.DialString), new DL.DC.InputDataParameter("@replace", rule.ReplaceWith, DbType.String),
                    new DL.DC.InputDataParameter("@append", rule.AppendWith, DbType.String), P("@active", rule.IsActive));
        }

        /// <summary>The rules of a text, a line each: "dial string;r|a;digits[;1|0]" (replace or append; active).</summary>
        private static List<DomainCustomRule> ParseDialRules(string dialRules)
        {
            var rules = new List<DomainCustomRule>();
            var lines = (dialRules ?? string.Empty).Replace("\r", string.Empty).Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0) continue;
                var f = lines[i].Split(';').Select(s => s.Trim()).ToArray();
                string kind = f.Length > 1 ? f[1].ToLowerInvariant() : string.Empty;
                if (f.Length < 3 || f.Length > 4 || f[0].Length == 0 || (kind != "r" && kind != "a") || (f.Length == 4 && f[3] != "0" && f[3] != "1"))
                    throw new FXCException(ErrorCodes.DialRuleInvalid,
                        string.Format("Line {0} is not a dialing rule (dial string;r|a;digits[;1|0]): {1}", i + 1, lines[i].Trim()), true);
                rules.Add(new DomainCustomRule
                {
                    DialString = f[0], IsActive = f.Length < 4 || f[3] == "1",
                    ReplaceWith = kind == "r" ? f[2] : null, AppendWith = kind == "a" ? f[2] : null
                });
            }
            return rules;
        }

        public byte[] ExportDmnCustomDialingRule(long domainID)
        {
            CheckDomain(domainID);
            return ExportRules("SELECT * FROM dbo.fxtb_Domains_CustomRules WHERE xDomainID = @id ORDER BY xSeq", domainID);
        }

        public byte[] ExportAgentCustomDialingRule(int agentID)
        {
            return ExportRules("SELECT * FROM dbo.fxtb_FaxAgents_CustomRules WHERE xAgentID = @id ORDER BY xSeq", agentID);
        }

        /// <summary>The rules as text, a line each: "dial string;r;replace with;1" or "dial string;a;append;0".</summary>
        private byte[] ExportRules(string sql, long id)
        {
            var text = new StringBuilder();
            foreach (DataRow r in Query(sql, P("@id", id)).Rows)
                text.AppendFormat("{0};{1};{2};{3}\r\n", r["xDialString"], r["xReplaceWith"] is DBNull ? "a" : "r",
                    r["xReplaceWith"] is DBNull ? r["xAppendWith"] : r["xReplaceWith"], (bool)r["xIsActive"] ? 1 : 0);
            return Encoding.UTF8.GetBytes(text.ToString());
        }
        #endregion

        #region Inbound routes
        public void DeleteIBRouteList(List<int> ibRouteIDs)
        {
            Execute("DELETE FROM dbo.fxtb_IBRoutes r WHERE r.xIBRouteID = ANY(@ids) AND " + RouteDestDomainSql + " IN " + ScopeSql,
                P("@ids", Ids(ibRouteIDs)));
        }
        #endregion

        #region Relay
        public void TestSendEmail(long domainID, string sender, string mailTo, string mailCc, string mailBcc, int priorityID, string subject, string body)
        {
            var cfg = DomainConfigs(DomainConfigType.EMAIL_SEND_SERVER, domainID).ToDictionary(c => c.ConfigID, c => c.ConfigValue);
            if (string.IsNullOrWhiteSpace(cfg["EMAIL.SEND.SERVER"]))
                throw new FXCException(ErrorCodes.EmailServerRequired, "No relay server is set for the domain.", true);
            try
            {
                using (var mail = new MailMessage(sender, mailTo) { Subject = subject, Body = body, Priority = (MailPriority)priorityID })
                using (var smtp = new SmtpClient(cfg["EMAIL.SEND.SERVER"], Convert.ToInt32(cfg["EMAIL.SEND.PORT"])))
                {
                    if (!string.IsNullOrWhiteSpace(mailCc)) mail.CC.Add(mailCc);
                    if (!string.IsNullOrWhiteSpace(mailBcc)) mail.Bcc.Add(mailBcc);
                    smtp.EnableSsl = Convert.ToBoolean(cfg["EMAIL.SEND.SSL.ON"]);
                    smtp.Timeout = Convert.ToInt32(cfg["EMAIL.SEND.TIMEOUT"]) * 1000;
                    if (Convert.ToBoolean(cfg["EMAIL.SEND.DEFAULT.CREDENTIAL.ON"]))
                        smtp.UseDefaultCredentials = true;
                    else if (cfg["EMAIL.SEND.AUTH.USERNAME"].Length > 0)
                        smtp.Credentials = new NetworkCredential(cfg["EMAIL.SEND.AUTH.USERNAME"], cfg["EMAIL.SEND.AUTH.PWD"]);
                    smtp.Send(mail);
                }
            }
            catch (Exception ex) when (ex is SmtpException || ex is FormatException || ex is ArgumentException || ex is InvalidOperationException)
            {
                throw new FXCException(ErrorCodes.EmailSendFailed, "The e-mail could not be sent: " + ex.Message, true);
            }
        }
        #endregion
    }
}
