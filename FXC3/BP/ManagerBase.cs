using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FXC3.DL.DC;
using FXC3.Entity.Cfg;
using Npgsql;

namespace FXC3.BP
{
    /// <summary>
    /// What the managers share: the acting user, the connection, and the check that a domain lies
    /// in the acting user's domain or below it (fxtb_Domains_Joints holds each domain with itself
    /// and with each of its ancestors).
    /// </summary>
    public abstract class ManagerBase
    {
        /// <summary>The IDs of the acting user's domain and of all its sub-domains (@uid).</summary>
        protected const string ScopeSql =
            @"(SELECT j.xJntChildDomainID FROM dbo.fxtb_Domains_Joints j
               JOIN dbo.fxtb_Users u ON u.xDomainID = j.xJntParentDomainID WHERE u.xUserID = @uid)";

        /// <summary>Delegators the acting user may act for (@uid's own ID, or users of its domains for an administrator).</summary>
        protected const string DelegatorScopeSql =
            @"(SELECT u.xUserID FROM dbo.fxtb_Users u WHERE u.xUserID = @uid
               OR ((SELECT a.xRoleID FROM dbo.fxtb_Users a WHERE a.xUserID = @uid) <= 2 AND u.xDomainID IN " + ScopeSql + "))";

        /// <summary>The users the acting user (@uid) reads and sends for: those of DelegatorScopeSql and
        /// those who made it a delegatee of one of their profiles.</summary>
        protected const string ActsForSql =
            "(SELECT xUserID FROM dbo.fxtb_Users WHERE xUserID IN " + DelegatorScopeSql + @"
              UNION SELECT p.xUserID FROM dbo.fxtb_DelgProfiles p JOIN dbo.fxtb_DelgProfiles_Delegatees d ON d.xProfileID = p.xProfileID
              WHERE d.xUserID = @uid)";

        protected readonly long _userID;
        protected readonly string _ipAddress;
        protected readonly DbConnectionString _conn;

        protected ManagerBase(long userID, string ipAddress, DbConnectionString conn)
        {
            _userID = userID;
            _ipAddress = ipAddress;
            _conn = conn ?? new DbConnectionString(true);
        }

        protected DataTable Query(string sql, params InputDataParameter[] parameters)
        {
            return DbUtil.ExecuteQuery(sql, Params(parameters), _conn);
        }

        protected int Execute(string sql, params InputDataParameter[] parameters)
        {
            return DbUtil.ExecuteNonQuery(sql, Params(parameters), _conn);
        }

        /// <summary>Runs a command; a unique-key violation becomes FXCException(code, message).</summary>
        /// <summary>The fax transmissions (x) being sent that the condition picks, each as "agent address||job||session||https",
        /// for their fax agent to be asked to stop them.</summary>
        protected List<string> SendingTransmits(string condition, params InputDataParameter[] parameters)
        {
            return Query(@"SELECT a.xServerIP || '||' || x.xMsgTransmitID || '||' || '' || '||' || 'False' FROM dbo.fxtb_Messages_Transmits_All x
                           JOIN dbo.fxtb_Messages_Transmits_2 f ON f.xMsgTransmitID = x.xMsgTransmitID JOIN dbo.fxtb_FaxAgents a ON a.xAgentID = f.xAgentID
                           WHERE x.xStatusID = 7 AND " + condition, parameters).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
        }

        protected DataTable QueryUnique(int code, string message, string sql, params InputDataParameter[] parameters)
        {
            try
            {
                return Query(sql, parameters);
            }
            catch (PostgresException ex) when (ex.SqlState == PostgresErrorCodes.UniqueViolation)
            {
                throw new FXCException(code, message, true);
            }
        }

        protected int ExecuteUnique(int code, string message, string sql, params InputDataParameter[] parameters)
        {
            try
            {
                return Execute(sql, parameters);
            }
            catch (PostgresException ex) when (ex.SqlState == PostgresErrorCodes.UniqueViolation)
            {
                throw new FXCException(code, message, true);
            }
        }

        /// <summary>The user the manager acts for (the @uid of its queries).</summary>
        protected virtual long ActingUserID { get { return _userID; } }

        private DataParameterCollection Params(InputDataParameter[] parameters)
        {
            var p = new DataParameterCollection { new InputDataParameter("@uid", ActingUserID, DbType.Int64) };
            p.AddRange(parameters);
            return p;
        }

        protected static InputDataParameter P(string name, long value) { return new InputDataParameter(name, value, DbType.Int64); }
        protected static InputDataParameter P(string name, int value) { return new InputDataParameter(name, value, DbType.Int32); }
        protected static InputDataParameter P(string name, bool value) { return new InputDataParameter(name, value, DbType.Boolean); }
        protected static InputDataParameter P(string name, string value) { return new InputDataParameter(name, value ?? string.Empty, DbType.String); }
        protected static InputDataParameter P(string name, byte[] value) { return new InputDataParameter(name, value, DbType.Binary); }
        protected static InputDataParameter P(string name, long[] value) { return new InputDataParameter(name, value, DbType.Object); }
        protected static InputDataParameter P(string name, int[] value) { return new InputDataParameter(name, value, DbType.Object); }
        protected static InputDataParameter P(string name, string[] value) { return new InputDataParameter(name, value, DbType.Object); }

        protected static long[] Ids(List<long> list) { return list == null ? new long[0] : list.ToArray(); }
        protected static int[] Ids(List<int> list) { return list == null ? new int[0] : list.ToArray(); }

        /// <summary>A password as stored: empty stays empty, else encrypted with the salt of its kind.</summary>
        protected static string EncryptPwd(string pwd, string salt) { return string.IsNullOrEmpty(pwd) ? string.Empty : Secure.InfoSecure.FXCEncrypt(pwd, salt); }

        /// <summary>A stored password in clear: empty stays empty.</summary>
        protected static string DecryptPwd(string stored, string salt) { return string.IsNullOrEmpty(stored) ? string.Empty : Secure.InfoSecure.FXCDecrypt(stored, salt); }

        /// <summary>
        /// The domain's settings of one kind: the value in force is that of the nearest domain, from
        /// the domain itself up to the root, that holds its own value (a row not marked inherited),
        /// else the default. IsSet: the domain inherits (its row says so, or it has none and a parent).
        /// </summary>
        protected List<DomainConfig> DomainConfigs(DomainConfigType type, long domainID)
        {
            CheckDomain(domainID);
            var dt = Query(
                @"SELECT c.xConfigID AS ""xConfigID"", COALESCE(own.xIsSet, d.xParentDomainID IS NOT NULL) AS ""xIsSet"",
                         COALESCE((SELECT v.xConfigValue FROM dbo.fxtb_Domains_Configs v
                                   JOIN dbo.fxtb_Domains_Joints j ON j.xJntParentDomainID = v.xDomainID
                                   WHERE j.xJntChildDomainID = @dmn AND v.xConfigID = c.xConfigID AND NOT v.xIsSet
                                   ORDER BY (SELECT count(*) FROM dbo.fxtb_Domains_Joints a WHERE a.xJntChildDomainID = v.xDomainID) DESC
                                   LIMIT 1), c.xDefaultValue) AS ""xConfigValue""
                  FROM dbo.fxtb_Configs c JOIN dbo.fxtb_Domains d ON d.xDomainID = @dmn
                  LEFT JOIN dbo.fxtb_Domains_Configs own ON own.xDomainID = @dmn AND own.xConfigID = c.xConfigID
                  WHERE c.xConfigTypeID = @type ORDER BY c.xConfigID",
                P("@dmn", domainID), P("@type", (int)type));
            var list = new List<DomainConfig>();
            foreach (DataRow r in dt.Rows)
                list.Add(new DomainConfig
                {
                    DomainID = domainID,
                    ConfigID = (string)r["xConfigID"],
                    ConfigValue = (string)r["xConfigValue"],
                    IsSet = (bool)r["xIsSet"]
                });
            return list;
        }

        /// <summary>A route's condition in readable form: each $$TOKEN$$ as [its name].</summary>
        protected static string RouteExpr(string routeByString)
        {
            return System.Text.RegularExpressions.Regex.Replace(routeByString ?? string.Empty, @"\$\$[A-Z0-9_.]+\$\$",
                m => "[" + (BL.Data.DataRetrieval.RouteConditions[m.Value] ?? m.Value) + "]");
        }

        /// <summary>Joins a route's (alias r) destination: u the user (type 11), g the group (type 12).</summary>
        protected const string RouteDestJoinSql =
            @" LEFT JOIN dbo.fxtb_Users u ON r.xDestTypeID = 11 AND u.xUserID::text = r.xDestExprID
               LEFT JOIN dbo.fxtb_UserGroups g ON r.xDestTypeID = 12 AND g.xUserGrpID::text = r.xDestExprID ";

        /// <summary>The ID of the domain a route's destination (11 user, 12 group) belongs to.</summary>
        protected const string RouteDestDomainSql = "(SELECT COALESCE(u.xDomainID, g.xDomainID) FROM (SELECT 1) one" + RouteDestJoinSql + ")";

        /// <summary>The system folder (Entity.SystemFolder) a message (m) belongs in by its kind and state.</summary>
        protected const string SystemFolderSql =
            "CASE WHEN m.xMsgTypeID = 2 THEN 1001 WHEN m.xStatusID = 0 THEN 1003 WHEN m.xStatusID IN (1, 12) THEN 1004 WHEN m.xStatusID = 15 THEN 1005 WHEN m.xStatusID = 19 THEN 1006 ELSE 1002 END";

        /// <summary>The address books the acting user (@uid) sees: its own, the domain books of its
        /// domains and the global ones.</summary>
        protected const string VisibleBooksSql =
            @"(SELECT xAddrBookID FROM dbo.fxtb_AddrBooks WHERE xUserID = @uid
               OR (xUserID IS NULL AND (xDomainID IN " + ScopeSql + " OR xVisibilityID = 3)))";

        /// <summary>The value in force of a setting (fxtb_Configs) for the acting user's domain.</summary>
        protected string ConfigValue(string configID)
        {
            var type = Query("SELECT xConfigTypeID FROM dbo.fxtb_Configs WHERE xConfigID = @id", P("@id", configID));
            if (type.Rows.Count == 0) throw new ArgumentException("No such setting: " + configID, "configID");
            return DomainConfigs((DomainConfigType)Convert.ToInt32(type.Rows[0][0]), OwnDomainID()).Find(c => c.ConfigID == configID).ConfigValue;
        }

        /// <summary>The acting user's own domain (0 when the user has no row).</summary>
        protected long OwnDomainID()
        {
            var dt = Query("SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @uid");
            return dt.Rows.Count == 0 ? 0 : Convert.ToInt64(dt.Rows[0][0]);
        }

        /// <summary>Raises DomainNotFound or DomainAccessDenied unless the acting user may act on the domain.</summary>
        protected void CheckDomain(long domainID)
        {
            var dt = Query(@"SELECT EXISTS (SELECT 1 FROM dbo.fxtb_Domains WHERE xDomainID = @dmn) AS ""xExists"",
                                    @dmn IN " + ScopeSql + @" AS ""xInScope""", P("@dmn", domainID));
            if (!Convert.ToBoolean(dt.Rows[0]["xExists"]))
                throw new FXCException(ErrorCodes.DomainNotFound, "The domain does not exist.", false);
            if (!Convert.ToBoolean(dt.Rows[0]["xInScope"]))
                throw new FXCException(ErrorCodes.DomainAccessDenied, "You have no rights on this domain.", true);
        }

        /// <summary>Writes an action of the acting user to the action log: on an object (source, its
        /// ID), for another user (secUserID, 0: none), with a message; isError: it failed.</summary>
        protected void Log(Entity.Log.LogType type, string source, long sourceID, string message, long secUserID = 0, bool isError = false)
        {
            var field = typeof(Entity.Log.LogType).GetField(type.ToString());
            Execute(@"INSERT INTO dbo.fxtb_ActionLogs (xUserID, xSecUserID, xDomainID, xActionID, xActionGrp, xActionTitle, xMessage, xSourceContent, xSourceID, xIPAddress, xIsError)
                      SELECT u.xUserID, NULLIF(@sec, 0), u.xDomainID, @action, @grp, @title, @msg, @src, @srcid, @ip, @err FROM dbo.fxtb_Users u WHERE u.xUserID = @uid",
                P("@sec", secUserID), P("@action", (int)type),
                P("@grp", ((System.ComponentModel.CategoryAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.CategoryAttribute))).Category),
                P("@title", ((System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute))).Description),
                P("@msg", message), P("@src", source), P("@srcid", sourceID), P("@ip", _ipAddress ?? string.Empty), P("@err", isError));
        }

        /// <summary>
        /// The rows of an import file, each by column name (upper case; "#LINE" its line number): a
        /// delimited text file (delimiter COMMA, SEMICOLON, TAB, PIPE or the text itself) whose first
        /// line is skipped when it is a header; the columns are named by the header file's first line,
        /// else by the default ones.
        /// </summary>
        /// <summary>The separator a delimiter name (COMMA, the default; SEMICOLON, TAB, PIPE) stands for; any other text is the separator.</summary>
        protected static string Separator(string delimiter)
        {
            return string.IsNullOrEmpty(delimiter) || delimiter.Equals("COMMA", StringComparison.OrdinalIgnoreCase) ? ","
                : delimiter.Equals("SEMICOLON", StringComparison.OrdinalIgnoreCase) ? ";" : delimiter.Equals("TAB", StringComparison.OrdinalIgnoreCase) ? "\t"
                : delimiter.Equals("PIPE", StringComparison.OrdinalIgnoreCase) ? "|" : delimiter;
        }

        internal static List<Dictionary<string, string>> ImportRows(Entity.Uti.ImportFile import, params string[] defaultColumns)
        {
            string delimiter = import.DelimiterFormat;
            byte[] customHeader = import.UseDefaultHeader ? null : import.CustomHeader;
            if (import.FileType != (int)Entity.Uti.FileType.Delimited)
                throw new FXCException(ErrorCodes.ImportLineInvalid, "Only delimited text files can be imported.", true);
            string sep = Separator(delimiter);
            Func<string, string[]> split = l => l.Split(new[] { sep }, StringSplitOptions.None).Select(v => v.Trim().Trim('"').Trim()).ToArray();
            var names = customHeader != null && customHeader.Length > 0
                ? split(System.Text.Encoding.UTF8.GetString(customHeader).Split('\n')[0].TrimEnd('\r')) : defaultColumns;
            var lines = System.Text.Encoding.UTF8.GetString(import.ImportFileBytes ?? new byte[0]).Split('\n');
            var rows = new List<Dictionary<string, string>>();
            for (int l = import.HasHeader ? 1 : 0; l < lines.Length; l++)
            {
                if (lines[l].Trim().Length == 0) continue;
                var f = split(lines[l].TrimEnd('\r'));
                var row = new Dictionary<string, string> { { "#LINE", (l + 1).ToString() } };
                for (int c = 0; c < names.Length; c++) row[names[c].Trim().ToUpperInvariant()] = c < f.Length ? f[c] : string.Empty;
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>A value of an import row ("" when the column is missing).</summary>
        internal static string Field(Dictionary<string, string> row, string column)
        {
            string v;
            return row.TryGetValue((column ?? string.Empty).ToUpperInvariant(), out v) ? v : string.Empty;
        }

        /// <summary>The result of an import: a row a line of the file, with what became of it.</summary>
        internal static DataTable ImportResult()
        {
            var dt = new DataTable();
            dt.Columns.Add("xLine", typeof(int));
            dt.Columns.Add("xName", typeof(string));
            dt.Columns.Add("xResult", typeof(string));
            return dt;
        }
    }
}
