/*
 * Stores domain settings for one domain or for all domains in scope, and keeps custom dialing
 * rules for domains and fax agents in numbered order. Those rules can be added, deleted, swapped,
 * moved, imported and exported. The file also deletes inbound routes and sends a test e-mail
 * through a domain's relay settings. All dialing rule methods share one implementation driven by a
 * RuleSet, which supplies the table, the owner column and the scope condition spliced into every
 * statement. Positions in xSeq run 1, 2, ... per owner, and every change keeps them contiguous.
 * Import parses the whole text before saving any rule, and export writes the line format that
 * import reads.
 */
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
            // Every distinct domain is checked before any is written, so one domain that fails the
            // check stops the whole save.
            foreach (var dmn in configList.Select(c => c.DomainID).Distinct()) CheckDomain(dmn);
            // Settings are written one domain at a time, each with a domain set of just that
            // domain.
            foreach (var g in configList.GroupBy(c => c.DomainID))
                StoreConfigs("SELECT @dmn", g.ToList(), P("@dmn", g.Key));
        }

        public void ApplyToAll(DomainConfigType domainConfigType, List<DomainConfig> configList)
        {
            // The same settings go to every domain ScopeSql selects, in one statement.
            StoreConfigs(ScopeSql, configList);
        }

        /// <summary>Writes the settings (the last of a repeated ID wins) for each domain the SQL selects.</summary>
        private void StoreConfigs(string domainsSql, List<DomainConfig> configList, params DL.DC.InputDataParameter[] parameters)
        {
            // Only the last entry per ConfigID is kept, because ON CONFLICT DO UPDATE fails when
            // one statement would update the same row twice. For (A,"1"), (B,"x"), (A,"2") the
            // stored values are A = "2" and B = "x".
            var last = configList.GroupBy(c => c.ConfigID).Select(g => g.Last()).ToList();
            // The three arrays are parallel, one position per setting; a null value is stored as
            // an empty string, and IsSet travels as "1" or "0" and is compared back to a boolean
            // in SQL.
            var p = new List<DL.DC.InputDataParameter>(parameters)
            {
                P("@ids", last.Select(c => c.ConfigID).ToArray()),
                P("@vals", last.Select(c => c.ConfigValue ?? string.Empty).ToArray()),
                P("@sets", last.Select(c => c.IsSet ? "1" : "0").ToArray())
            };
            // Every selected domain is paired with every setting, and an existing row for that
            // domain and setting is overwritten, not duplicated.
            Execute(@"INSERT INTO dbo.fxtb_Domains_Configs (xDomainID, xConfigID, xConfigValue, xIsSet)
                      SELECT d.id, c.id, c.val, c.isset = '1'
                      FROM (" + domainsSql + @") d(id), unnest(@ids, @vals, @sets) c(id, val, isset)
                      ON CONFLICT (xDomainID, xConfigID) DO UPDATE SET xConfigValue = EXCLUDED.xConfigValue, xIsSet = EXCLUDED.xIsSet",
                p.ToArray());
        }
        #endregion

        #region Custom dialing rules
        /// <summary>A set of custom dialing rules: its table, the column of its owner (a domain or a fax
        /// agent) and the condition on the rules the administrator may change.</summary>
        private sealed class RuleSet { public string Table, Owner, Scope; }

        /// <summary>
        /// Domain rules may be changed only within ScopeSql, while the agent rules' scope "true"
        /// puts no limit on which agent rules are changed.
        /// </summary>
        private static readonly RuleSet DomainRules = new RuleSet { Table = "dbo.fxtb_Domains_CustomRules", Owner = "xDomainID", Scope = "xDomainID IN " + ScopeSql };
        private static readonly RuleSet AgentRules = new RuleSet { Table = "dbo.fxtb_FaxAgents_CustomRules", Owner = "xAgentID", Scope = "true" };

        public void SaveDmnCustomDialingRule(DomainCustomRule rule)
        {
            // A new rule is checked against its domain only when it has a dial string; changes to
            // existing rules rely on the scope condition in the SQL.
            if (rule.CustomID == 0 && !string.IsNullOrWhiteSpace(rule.DialString)) CheckDomain(rule.DomainID);
            SaveRule(DomainRules, rule.CustomID, rule.DomainID, rule.DialString, rule.ReplaceWith, rule.AppendWith, rule.IsActive);
        }

        /// <summary>A new rule (the page passes null for the kind it did not choose), a rule's
        /// active flag (only CustomID and IsActive given).</summary>
        public void SaveAgentCustomDialingRule(AgentCustomRule rule)
        {
            // Only a new rule checks its agent.
            if (rule.CustomID == 0) CheckAgent(rule.AgentID);
            SaveRule(AgentRules, rule.CustomID, rule.AgentID, rule.DialString, rule.ReplaceWith, rule.AppendWith, rule.IsActive);
        }

        /// <summary>Adds a rule at the end of its owner's rules, or changes one (only its active flag when no dial string is given).</summary>
        private void SaveRule(RuleSet set, int customID, long owner, string dialString, string replaceWith, string appendWith, bool isActive)
        {
            // A known rule given a null dial string only has its active flag set, and no error
            // follows when no rule in scope matches.
            if (customID > 0 && dialString == null)
            {
                Execute("UPDATE " + set.Table + " SET xIsActive = @active WHERE xCustomID = @id AND " + set.Scope, P("@id", customID), P("@active", isActive));
                return;
            }
            // Every other call needs a dial string; an empty or blank one raises
            // DialStringRequired.
            if (string.IsNullOrWhiteSpace(dialString))
                throw new FXCException(ErrorCodes.DialStringRequired, "Enter the dial string.", true);
            // Only one of replace and append is stored: a given replaceWith wins and @append
            // becomes NULL, otherwise @append is appendWith, or empty when that is null too.
            // Replace "0049" with append "9" stores replace "0049" and append NULL; DbType.String
            // gives the NULL values a type.
            var replace = new DL.DC.InputDataParameter("@replace", replaceWith, DbType.String);
            var append = new DL.DC.InputDataParameter("@append", replaceWith == null ? appendWith ?? string.Empty : null, DbType.String);
            if (customID > 0)
            {
                Execute("UPDATE " + set.Table + " SET xDialString = @dial, xReplaceWith = @replace, xAppendWith = @append, xIsActive = @active WHERE xCustomID = @id AND " + set.Scope,
                    P("@id", customID), P("@dial", dialString.Trim()), replace, append, P("@active", isActive));
                return;
            }
            // An aggregate without GROUP BY always returns one row, so an owner's first rule is
            // inserted too, at xSeq 1; later rules go one above the highest.
            Execute("INSERT INTO " + set.Table + " (" + set.Owner + @", xSeq, xDialString, xReplaceWith, xAppendWith, xIsActive)
                      SELECT @owner, COALESCE(max(xSeq), 0) + 1, @dial, @replace, @append, @active FROM " + set.Table + " WHERE " + set.Owner + " = @owner",
                P("@owner", owner), P("@dial", dialString.Trim()), replace, append, P("@active", isActive));
        }

        public void DeleteDmnCustomDialingRuleList(List<int> customIDs) { DeleteRules(DomainRules, customIDs); }

        public void DeleteAgentCustomDialingRuleList(List<int> customIDs) { DeleteRules(AgentRules, customIDs); }

        /// <summary>
        /// As with outbound attempts, the renumbering still sees the rows being deleted and
        /// excludes them by id; rules outside the scope are neither deleted nor renumbered.
        /// </summary>
        private void DeleteRules(RuleSet set, List<int> customIDs)
        {
            // The remaining rules of each owner are numbered 1, 2, ... again.
            Execute("WITH d AS (DELETE FROM " + set.Table + " WHERE xCustomID = ANY(@ids) AND " + set.Scope + " RETURNING " + set.Owner + @" AS owner, xCustomID)
                      UPDATE " + set.Table + @" r SET xSeq = n.seq
                      FROM (SELECT xCustomID, row_number() OVER (PARTITION BY " + set.Owner + " ORDER BY xSeq) AS seq FROM " + set.Table + @"
                            WHERE " + set.Owner + @" IN (SELECT owner FROM d) AND xCustomID NOT IN (SELECT xCustomID FROM d)) n
                      WHERE r.xCustomID = n.xCustomID",
                P("@ids", Ids(customIDs)));
        }

        public void SwapDmnCustomDialingRule(int customID, int chgSeq) { SwapRule(DomainRules, customID, chgSeq); }

        public void SwapAgentCustomDialingRule(int customID, int chgSeq) { SwapRule(AgentRules, customID, chgSeq); }

        private void SwapRule(RuleSet set, int customID, int chgSeq)
        {
            var rule = DialRule(set, customID);
            Execute("UPDATE " + set.Table + " SET xSeq = CASE WHEN xCustomID = @id THEN @other ELSE @seq END WHERE " + set.Owner + @" = @owner AND (xCustomID = @id OR xSeq = @other)
                        AND EXISTS (SELECT 1 FROM " + set.Table + " WHERE " + set.Owner + " = @owner AND xSeq = @other)",
                P("@id", customID), P("@owner", rule.Item1), P("@seq", rule.Item2), P("@other", rule.Item2 + Math.Sign(chgSeq)));
        }

        public void MoveDmnCustomDialingRule(int customID, int pos) { MoveRule(DomainRules, customID, pos); }

        public void MoveAgentCustomDialingRule(int customID, int pos) { MoveRule(AgentRules, customID, pos); }

        /// <summary>
        /// The target is checked against the owner's rule count, and only the rules between the old
        /// and new positions shift. With rules 1 to 5, moving the one at 2 to 4 puts it at 4 and
        /// moves 3 and 4 down to 2 and 3; moving 4 to 2 moves 2 and 3 up to 3 and 4.
        /// </summary>
        private void MoveRule(RuleSet set, int customID, int pos)
        {
            var rule = DialRule(set, customID);
            var count = Convert.ToInt32(Query("SELECT count(*) FROM " + set.Table + " WHERE " + set.Owner + " = @owner", P("@owner", rule.Item1)).Rows[0][0]);
            if (pos < 1 || pos > count)
                throw new FXCException(ErrorCodes.DialRulePosition, string.Format("Enter a position between 1 and {0}.", count), true);
            Execute("UPDATE " + set.Table + @" SET xSeq = CASE WHEN xCustomID = @id THEN @pos WHEN @pos < @seq THEN xSeq + 1 ELSE xSeq - 1 END
                      WHERE " + set.Owner + " = @owner AND xSeq BETWEEN least(@pos, @seq) AND greatest(@pos, @seq)",
                P("@id", customID), P("@owner", rule.Item1), P("@seq", rule.Item2), P("@pos", pos));
        }

        /// <summary>The rule's owner and position; raises DialRuleNotFound outside what the administrator may change.</summary>
        private Tuple<long, int> DialRule(RuleSet set, int customID)
        {
            // The scope condition makes a rule the administrator may not change look missing.
            var dt = Query("SELECT " + set.Owner + ", xSeq FROM " + set.Table + " WHERE xCustomID = @id AND " + set.Scope, P("@id", customID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.DialRuleNotFound, "The dialing rule does not exist.", false);
            return Tuple.Create(Convert.ToInt64(dt.Rows[0][0]), Convert.ToInt32(dt.Rows[0][1]));
        }

        public void ImportDmnCustomDialingRule(long domainID, string dialRules)
        {
            CheckDomain(domainID);
            // ParseDialRules reads every line before any is saved, so one bad line leaves the
            // domain's rules unchanged; each parsed rule is then appended after the existing ones.
            foreach (var rule in ParseDialRules(dialRules))
            {
                rule.DomainID = domainID;
                SaveDmnCustomDialingRule(rule);
            }
        }

        public void ImportAgentCustomDialingRule(int agentID, string dialRules)
        {
            CheckAgent(agentID);
            // After one CheckAgent for the whole import, each rule goes straight to SaveRule as a
            // new rule.
            foreach (var rule in ParseDialRules(dialRules))
                SaveRule(AgentRules, 0, agentID, rule.DialString, rule.ReplaceWith, rule.AppendWith, rule.IsActive);
        }

        /// <summary>The rules of a text, a line each: "dial string;r|a;digits[;1|0]" (replace or append; active).</summary>
        private static List<DomainCustomRule> ParseDialRules(string dialRules)
        {
            var rules = new List<DomainCustomRule>();
            // Lines may end in CRLF or LF, and blank lines are skipped but still counted, so the
            // line number in an error matches the text.
            var lines = (dialRules ?? string.Empty).Replace("\r", string.Empty).Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0) continue;
                var f = lines[i].Split(';').Select(s => s.Trim()).ToArray();
                string kind = f.Length > 1 ? f[1].ToLowerInvariant() : string.Empty;
                // A line needs three or four fields, a non-empty dial string, r or a in either
                // case, and an optional last field of exactly 0 or 1; the third field is not
                // checked and may be empty. "0049;R;0" gives an active replace rule and "12;a;5;0"
                // an inactive append rule.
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
            // A row without xReplaceWith is written as an append rule with its xAppendWith,
            // otherwise as a replace rule; dial "00" with no replace value, append "5" and active
            // gives "00;a;5;1".
            foreach (DataRow r in Query(sql, P("@id", id)).Rows)
                text.AppendFormat("{0};{1};{2};{3}\r\n", r["xDialString"], r["xReplaceWith"] is DBNull ? "a" : "r",
                    r["xReplaceWith"] is DBNull ? r["xAppendWith"] : r["xReplaceWith"], (bool)r["xIsActive"] ? 1 : 0);
            // Lines end in CRLF and the bytes are UTF-8 without a byte order mark, in the line
            // format ParseDialRules accepts.
            return Encoding.UTF8.GetBytes(text.ToString());
        }
        #endregion

        #region Inbound routes
        public void DeleteIBRouteList(List<int> ibRouteIDs)
        {
            // The alias r lets RouteDestDomainSql limit the delete to routes whose destination
            // lies within ScopeSql.
            Execute("DELETE FROM dbo.fxtb_IBRoutes r WHERE r.xIBRouteID = ANY(@ids) AND " + RouteDestDomainSql + " IN " + ScopeSql,
                P("@ids", Ids(ibRouteIDs)));
        }
        #endregion

        #region Relay
        public void TestSendEmail(long domainID, string sender, string mailTo, string mailCc, string mailBcc, int priorityID, string subject, string body)
        {
            // The domain's send-server settings are keyed by ConfigID, and every key read below
            // must be present.
            var cfg = DomainConfigs(DomainConfigType.EMAIL_SEND_SERVER, domainID).ToDictionary(c => c.ConfigID, c => c.ConfigValue);
            if (string.IsNullOrWhiteSpace(cfg["EMAIL.SEND.SERVER"]))
                throw new FXCException(ErrorCodes.EmailServerRequired, "No relay server is set for the domain.", true);
            try
            {
                // The message and client are disposed after the send; the priority number is cast
                // straight to MailPriority.
                using (var mail = new MailMessage(sender, mailTo) { Subject = subject, Body = body, Priority = (MailPriority)priorityID })
                using (var smtp = new SmtpClient(cfg["EMAIL.SEND.SERVER"], Convert.ToInt32(cfg["EMAIL.SEND.PORT"])))
                {
                    if (!string.IsNullOrWhiteSpace(mailCc)) mail.CC.Add(mailCc);
                    if (!string.IsNullOrWhiteSpace(mailBcc)) mail.Bcc.Add(mailBcc);
                    smtp.EnableSsl = Convert.ToBoolean(cfg["EMAIL.SEND.SSL.ON"]);
                    // The timeout setting is in seconds and SmtpClient takes milliseconds, so 30
                    // becomes 30000.
                    smtp.Timeout = Convert.ToInt32(cfg["EMAIL.SEND.TIMEOUT"]) * 1000;
                    // Default credentials take precedence; otherwise credentials are set only when
                    // a user name is given, and an empty one leaves the send unauthenticated.
                    if (Convert.ToBoolean(cfg["EMAIL.SEND.DEFAULT.CREDENTIAL.ON"]))
                        smtp.UseDefaultCredentials = true;
                    else if (cfg["EMAIL.SEND.AUTH.USERNAME"].Length > 0)
                        smtp.Credentials = new NetworkCredential(cfg["EMAIL.SEND.AUTH.USERNAME"], cfg["EMAIL.SEND.AUTH.PWD"]);
                    smtp.Send(mail);
                }
            }
            catch (Exception ex) when (ex is SmtpException || ex is FormatException || ex is ArgumentException || ex is InvalidOperationException)
            {
                // Send, address, number-format and setting errors become EmailSendFailed carrying
                // the original message, while other exceptions pass through unchanged.
                throw new FXCException(ErrorCodes.EmailSendFailed, "The e-mail could not be sent: " + ex.Message, true);
            }
        }
        #endregion
    }
}
