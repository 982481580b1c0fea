using System;
using System.Web;
using FXC3.DL.DC;

namespace report_lib
{
    /// <summary>
    /// Who may see what a report site shows: the administrator signed in to the portal (the sites read
    /// the portal's sign-in cookie), for a user (usrID) or a domain (dmnID, else wcDmnID) of the
    /// administrator's domain and its sub-domains; all domains (none of them given, or 0 or less) only
    /// an administrator of the top domain.
    /// </summary>
    public static class ReportAccess
    {
        /// <summary>Ends the response with 403 unless the signed-in user may see the report the query asks for.</summary>
        public static void Demand(HttpContext context)
        {
            Func<string, long> id = k => string.IsNullOrEmpty(context.Request.QueryString[k]) ? 0 : Convert.ToInt64(context.Request.QueryString[k]);
            long domain = id("dmnID") > 0 ? id("dmnID") : id("wcDmnID");
            DataParameterCollection p = new DataParameterCollection();
            p.Add(new InputDataParameter("@name", context.User == null ? string.Empty : context.User.Identity.Name, System.Data.DbType.String));
            p.Add(new InputDataParameter("@user", id("usrID"), System.Data.DbType.Int64));
            p.Add(new InputDataParameter("@dmn", domain, System.Data.DbType.Int64));
            if (DbUtil.ExecuteQuery(@"SELECT 1 FROM dbo.fxtb_Users a JOIN dbo.fxtb_Domains d ON d.xDomainID = a.xDomainID
                    WHERE lower(a.xUserName) = lower(@name) AND a.xRoleID <= 2 AND a.xIsActive
                      AND (CASE WHEN @user > 0 THEN (SELECT u.xDomainID FROM dbo.fxtb_Users u WHERE u.xUserID = @user) ELSE @dmn END
                             IN (SELECT j.xJntChildDomainID FROM dbo.fxtb_Domains_Joints j WHERE j.xJntParentDomainID = a.xDomainID)
                           OR @user <= 0 AND @dmn <= 0 AND d.xParentDomainID IS NULL)",
                    p, new DbConnectionString(true)).Rows.Count == 0)
            {
                context.Response.StatusCode = 403;
                context.Response.End();
            }
        }
    }
}
