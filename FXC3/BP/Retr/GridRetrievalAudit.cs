using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace FXC3.BP.Retr
{
    /// <summary>The action log of the administrator's domains (the audit page).</summary>
    internal partial class GridRetrieval
    {
        private static readonly string[] LogSortColumns = { "xCrDate", "xActionGrp", "xActionTitle", "xPriUser", "xSecUser", "xIPAddress", "xIsError" };

        /// <summary>
        /// A page of the entries between start and end (dates written "G" in the invariant culture;
        /// empty: open), of a group and a title ("*" or empty: any), whose users' names hold
        /// priUser and secUser, that failed (isError 1), did not (0) or either (-1).
        /// </summary>
        public DataTable GetActionLogDt(int pageNumber, int pageSize, string orderByField, OrderBy orderBySort, string start, string end,
            string actGrp, string actTitle, string priUser, string secUser, int isError)
        {
            var p = new List<DL.DC.InputDataParameter>
            {
                P("@grp", actGrp == "*" ? string.Empty : actGrp ?? string.Empty), P("@title", actTitle == "*" ? string.Empty : actTitle ?? string.Empty),
                P("@pri", "%" + (priUser ?? string.Empty).Trim() + "%"), P("@sec", "%" + (secUser ?? string.Empty).Trim() + "%"), P("@err", isError),
                P("@size", pageSize <= 0 ? 25 : pageSize)
            };
            p.Add(P("@skip", (Math.Max(pageNumber, 1) - 1) * (pageSize <= 0 ? 25 : pageSize)));
            var where = new System.Text.StringBuilder();
            DateTime d;
            if (DateTime.TryParse(start, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) { where.Append(" AND l.xCrDate >= @from"); p.Add(new DL.DC.InputDataParameter("@from", d, DbType.DateTime2)); }
            if (DateTime.TryParse(end, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) { where.Append(" AND l.xCrDate <= @to"); p.Add(new DL.DC.InputDataParameter("@to", d, DbType.DateTime2)); }
            string column = LogSortColumns.FirstOrDefault(c => string.Equals(c, (orderByField ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
            string order = column == null || orderBySort == OrderBy.None ? @"""xLogID"" DESC" : string.Format(@"""{0}"" {1}, ""xLogID"" DESC", column, orderBySort == OrderBy.DESC ? "DESC" : "ASC");
            var dt = Query(@"SELECT * , count(*) OVER () AS ""xTotal"" FROM (
                               SELECT l.xLogID AS ""xLogID"", l.xCrDate AS ""xCrDate"", l.xActionGrp AS ""xActionGrp"", l.xActionTitle AS ""xActionTitle"",
                                      l.xMessage AS ""xMessage"", COALESCE(a.xUserName, '') AS ""xPriUser"", COALESCE(b.xUserName, '') AS ""xSecUser"",
                                      l.xIPAddress AS ""xIPAddress"", l.xIsError AS ""xIsError""
                               FROM dbo.fxtb_ActionLogs l LEFT JOIN dbo.fxtb_Users a ON a.xUserID = l.xUserID LEFT JOIN dbo.fxtb_Users b ON b.xUserID = l.xSecUserID
                               WHERE l.xDomainID IN " + ScopeSql + @" AND (@grp = '' OR l.xActionGrp = @grp) AND (@title = '' OR l.xActionTitle = @title)
                                 AND COALESCE(a.xUserName, '') ILIKE @pri AND COALESCE(b.xUserName, '') ILIKE @sec AND (@err < 0 OR l.xIsError = (@err = 1))" + where + @") q
                             ORDER BY " + order + " LIMIT @size OFFSET @skip", p.ToArray());
            ItemCount = dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0]["xTotal"]) : 0;
            dt.Columns.Remove("xTotal");
            return dt;
        }

        /// <summary>The fax agents with their licensed ports, their ports and whether they are active.</summary>
        public DataTable GetFaxAgentStatusDt()
        {
            var dt = Query(@"SELECT a.xAgentID AS ""xAgentID"", a.xServerName AS ""xServerName"", a.xServerIP AS ""xServerIP"", a.xNumOfPorts AS ""xNumOfPorts"",
                                  (SELECT count(*) FROM dbo.fxtb_FaxChannels c WHERE c.xAgentID = a.xAgentID)::int AS ""xPortCount"",
                                  CASE WHEN a.xIsActive THEN 'Active' ELSE 'Inactive' END AS ""xStatus""
                           FROM dbo.fxtb_FaxAgents a ORDER BY lower(a.xServerName)");
            // The licensed ports are those the licence allows the agent, as the fax agent console counts them.
            var obj = new ObjRetrieval(_userID, _conn);
            foreach (DataRow r in dt.Rows) r["xNumOfPorts"] = obj.GetTotalLicensedPort((int)r["xAgentID"]);
            return dt;
        }
    }
}
