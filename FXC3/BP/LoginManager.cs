/*
 * Looks up and checks sign-ins against the user and domain tables for one client IP address.
 * GetLoggedUser reads a user and its domain into a LoggedUser by name, ignoring case. ValidateUser
 * checks the password in the database, stamps the last sign-in time and IP on success, and writes
 * an action-log row for any known user name whether or not the check passed.
 */
using System;
using System.Data;
using System.Globalization;
using FXC3.BP.IF.Dir;
using FXC3.DL.DC;
using FXC3.Entity.Dir;

namespace FXC3.BP
{
    /// <summary>
    /// Keeps only the caller's IP address and the connection, and uses both for every query it
    /// runs.
    /// </summary>
    internal class LoginManager : ILoginManager
    {
        private readonly string _ipAddress;
        private readonly DbConnectionString _conn;

        public LoginManager(string ipAddress, DbConnectionString conn)
        {
            _ipAddress = ipAddress;
            _conn = conn;
        }

        /// <summary>
        /// Returns null when no user has the name, and the name is compared in lower case on both
        /// sides, so "Alice" finds "alice". The active flags of the user and its domain are
        /// returned as they are, leaving the caller to act on them. A NULL last-login date becomes
        /// DateTime.MinValue. The culture column must hold a name CultureInfo.GetCultureInfo
        /// accepts, or the call throws.
        /// </summary>
        public LoggedUser GetLoggedUser(string userName)
        {
            var p = new DataParameterCollection { new InputDataParameter("@name", userName, DbType.String) };
            var dt = DbUtil.ExecuteQuery(
                @"SELECT u.xUserID, u.xUserName, u.xDisplayName, u.xEmail, u.xRoleID, u.xIsActive, u.xIsExtAuth,
                         u.xDomainID, d.xDomainName, d.xIsActive AS xDomainActive, u.xLastLoginDate, u.xTimeZone,
                         u.xCulture, u.xSyncObjectID, u.xSyncUserName, u.xAllowDelg, u.xDefaultPageSize,
                         u.xDefaultRefreshInterval
                  FROM dbo.fxtb_Users u JOIN dbo.fxtb_Domains d ON d.xDomainID = u.xDomainID
                  WHERE lower(u.xUserName) = lower(@name)", p, _conn);
            if (dt.Rows.Count == 0) return null;
            var r = dt.Rows[0];
            return new LoggedUser
            {
                UserID = Convert.ToInt64(r["xUserID"]),
                UserName = r["xUserName"].ToString(),
                DisplayName = r["xDisplayName"].ToString(),
                EmailAddress = r["xEmail"].ToString(),
                RoleID = Convert.ToInt32(r["xRoleID"]),
                IsUserActive = Convert.ToBoolean(r["xIsActive"]),
                IsExternalAuth = Convert.ToBoolean(r["xIsExtAuth"]),
                DomainID = Convert.ToInt64(r["xDomainID"]),
                DomainName = r["xDomainName"].ToString(),
                IsDomainActive = Convert.ToBoolean(r["xDomainActive"]),
                LastLoginDate = r["xLastLoginDate"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(r["xLastLoginDate"]),
                TimeZone = r["xTimeZone"].ToString(),
                UserCulture = CultureInfo.GetCultureInfo(r["xCulture"].ToString()),
                SyncObjectID = r["xSyncObjectID"].ToString(),
                SyncUserName = r["xSyncUserName"].ToString(),
                AllowDelg = Convert.ToBoolean(r["xAllowDelg"]),
                DefaultPageSize = Convert.ToInt32(r["xDefaultPageSize"]),
                DefaultRefreshInterval = Convert.ToInt32(r["xDefaultRefreshInterval"])
            };
        }

        public bool ValidateUser(string userName, string password)
        {
            var p = new DataParameterCollection
            {
                new InputDataParameter("@name", userName, DbType.String),
                new InputDataParameter("@pwd", password, DbType.String),
                new InputDataParameter("@ip", _ipAddress, DbType.String)
            };
            // PostgreSQL's crypt, given the stored hash as salt, hashes the given password again,
            // so the row matches only for the right password. The row is updated only when the
            // name, the password, the user's active flag and its domain's active flag all hold.
            // One updated row means valid, so an inactive user or domain with the right password
            // is refused.
            bool valid = DbUtil.ExecuteNonQuery(
                @"UPDATE dbo.fxtb_Users u SET xLastLoginDate = now() AT TIME ZONE 'UTC', xLastLoginIP = @ip
                  FROM dbo.fxtb_Domains d
                  WHERE d.xDomainID = u.xDomainID AND lower(u.xUserName) = lower(@name)
                    AND u.xPassword = crypt(@pwd, u.xPassword) AND u.xIsActive AND d.xIsActive", p, _conn) == 1;
            // The sign-in of a known user name is written to the action log (a refused one as an error).
            p.Add(new InputDataParameter("@err", !valid, DbType.Boolean));
            // The INSERT takes its values from the matching user row, so an unknown name writes no
            // log row. The action ID and the labels are fixed values.
            DbUtil.ExecuteNonQuery(
                @"INSERT INTO dbo.fxtb_ActionLogs (xUserID, xDomainID, xActionID, xActionGrp, xActionTitle, xSourceContent, xSourceID, xIPAddress, xIsError)
                  SELECT u.xUserID, u.xDomainID, 2, 'USER', 'LOGIN', 'USER', u.xUserID, @ip, @err FROM dbo.fxtb_Users u WHERE lower(u.xUserName) = lower(@name)", p, _conn);
            return valid;
        }
    }
}
