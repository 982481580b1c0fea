using System;
using System.Data;
using System.Linq;
using FXC3.DL.DC;
using FXC3.Entity.Cfg;

namespace FXC3.BP
{
    /// <summary>The domains' auto-purge profiles, and the purge they schedule.</summary>
    internal partial class AdminManager
    {
        public void SavePurgeProfile(PurgeProfile prg) { SavePurge(prg, "(SELECT @dmn WHERE @dmn IN " + ScopeSql + ")"); }

        /// <summary>Gives every domain of the administrator the profile.</summary>
        public void ApplyAllPurgeProfile(PurgeProfile prg) { SavePurge(prg, ScopeSql); }

        private void SavePurge(PurgeProfile prg, string domains)
        {
            CheckDomain(prg.DomainID);
            if (prg.PurgeDay < 1) throw new FXCException(ErrorCodes.PurgeDayInvalid, "Purge messages older than at least one day.", true);
            Execute(@"INSERT INTO dbo.fxtb_PurgeProfiles (xDomainID, xPurgeType, xPurgeTime, xPurgeDay, xIsActive, xPurgeDownloadOption)
                      SELECT d, @type, @time, @days, @active, @dwl FROM " + domains + @" AS t(d)
                      ON CONFLICT (xDomainID) DO UPDATE SET xPurgeType = @type, xPurgeTime = @time, xPurgeDay = @days, xIsActive = @active, xPurgeDownloadOption = @dwl",
                P("@dmn", prg.DomainID), P("@type", prg.PurgeType == "DELETE" ? "DELETE" : "TRASH"), P("@time", prg.PurgeTime ?? "0000"), P("@days", prg.PurgeDay),
                P("@active", prg.IsActive), P("@dwl", prg.PurgeDownloadOption));
        }
    }

    /// <summary>Runs the purges that are due (the portal calls it every minute).</summary>
    public static class PurgeScheduler
    {
        /// <summary>
        /// For each active profile whose time of day (UTC) has come and that has not run today:
        /// moves to the trash, or deletes, the messages of the domain's users older than its days
        /// (a message no mailbox holds any more is deleted), logs it and notes the run. Returns the
        /// number of rows the purges changed.
        /// </summary>
        public static int RunDue(DateTime utcNow)
        {
            var conn = new DbConnectionString(true);
            utcNow = DateTime.SpecifyKind(utcNow, DateTimeKind.Unspecified);
            var p = new DataParameterCollection { new InputDataParameter("@now", utcNow, DbType.DateTime2), new InputDataParameter("@hhmm", utcNow.ToString("HHmm"), DbType.String) };
            int purged = 0;
            foreach (DataRow r in DbUtil.ExecuteQuery(@"SELECT xDomainID, xPurgeType, xPurgeDay FROM dbo.fxtb_PurgeProfiles
                                                        WHERE xIsActive AND xPurgeTime <= @hhmm AND (xLastPurgeDate IS NULL OR xLastPurgeDate::date < @now::date)", p, conn).Rows)
            {
                var q = new DataParameterCollection
                {
                    new InputDataParameter("@dmn", Convert.ToInt64(r["xDomainID"]), DbType.Int64), new InputDataParameter("@now", utcNow, DbType.DateTime2),
                    new InputDataParameter("@days", Convert.ToInt32(r["xPurgeDay"]), DbType.Int32)
                };
                // The domain's users' mailbox entries (um) of messages older than the profile's days.
                const string old = @" dbo.fxtb_Messages m, dbo.fxtb_Users u WHERE m.xMessageID = um.xMessageID AND u.xUserID = um.xUserID
                                      AND u.xDomainID = @dmn AND m.xCrDate < @now - make_interval(days => @days)";
                purged += r["xPurgeType"].ToString() == "DELETE"
                    ? DbUtil.ExecuteNonQuery(@"WITH d AS (DELETE FROM dbo.fxtb_Users_Messages um USING" + old + @" RETURNING um.xUserMsgID, um.xMessageID)
                                               DELETE FROM dbo.fxtb_Messages x WHERE x.xMessageID IN (SELECT xMessageID FROM d)
                                                 AND NOT EXISTS (SELECT 1 FROM dbo.fxtb_Users_Messages o WHERE o.xMessageID = x.xMessageID
                                                                 AND o.xUserMsgID NOT IN (SELECT xUserMsgID FROM d))", q, conn)
                    : DbUtil.ExecuteNonQuery("UPDATE dbo.fxtb_Users_Messages um SET xFolderID = 1007 FROM" + old + " AND um.xFolderID <> 1007", q, conn);
                DbUtil.ExecuteNonQuery(@"UPDATE dbo.fxtb_PurgeProfiles SET xLastPurgeDate = @now WHERE xDomainID = @dmn;
                                         INSERT INTO dbo.fxtb_ActionLogs (xDomainID, xActionID, xActionGrp, xActionTitle, xMessage, xSourceContent, xSourceID)
                                         VALUES (@dmn, 14, 'MESSAGE', 'PURGE', 'Messages older than ' || @days || ' days', 'DOMAIN', @dmn)", q, conn);
            }
            return purged;
        }
    }
}
