using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FXC3.Entity.Msg;

namespace FXC3.BP
{
    /// <summary>The administrator's actions on messages of its domains' users (the search page's).</summary>
    internal partial class AdminManager
    {
        /// <summary>Runs the mailbox action on the given entries of users in the administrator's
        /// domains, as each entry's owner (entries out of scope are left alone).</summary>
        private List<T> AsOwners<T>(List<Owner> list, Func<UserManager, List<Owner>, IEnumerable<T>> action)
        {
            var ids = (list ?? new List<Owner>()).Select(o => o.UserMsgID).ToArray();
            var result = new List<T>();
            foreach (var owner in Query(@"SELECT um.xUserMsgID, um.xMessageID, um.xUserID FROM dbo.fxtb_Users_Messages um
                                          JOIN dbo.fxtb_Users u ON u.xUserID = um.xUserID WHERE um.xUserMsgID = ANY(@ids) AND u.xDomainID IN " + ScopeSql,
                                          P("@ids", ids)).Rows.Cast<DataRow>().GroupBy(r => Convert.ToInt64(r[2])))
                result.AddRange(action(new UserManager(owner.Key, _ipAddress, _conn),
                    owner.Select(r => new Owner { UserMsgID = Convert.ToInt64(r[0]), MessageID = Convert.ToInt64(r[1]) }).ToList()));
            return result;
        }

        private void AsOwners(List<Owner> list, Action<UserManager, List<Owner>> action)
        {
            AsOwners<int>(list, (m, l) => { action(m, l); return new int[0]; });
        }

        public void DeleteMsgList(List<Owner> list) { AsOwners(list, (m, l) => m.MoveMsgListToTrash(l)); }

        public void DeleteMsgListPermanently(List<Owner> list) { AsOwners(list, (m, l) => m.DeleteMsgListPermanently(l)); }

        public List<string> CancelMsgList(List<Owner> list) { return AsOwners<string>(list, (m, l) => m.CancelMsgList(l)); }

        public void PauseMsgList(List<Owner> list) { AsOwners(list, (m, l) => m.PauseMsgList(l)); }

        public void ResumeMsgList(List<Owner> list) { AsOwners(list, (m, l) => m.ResumeMsgList(l)); }

        public void ResendMsgList(List<Owner> list) { AsOwners(list, (m, l) => m.ResendMsgList(l)); }

        public void RetryFailedMsgList(List<Owner> list) { AsOwners(list, (m, l) => m.RetryFailedMsgList(l)); }

        public void RetryMsgFailedNotifyList(List<Owner> list) { AsOwners(list, (m, l) => m.RetryMsgFailedNotifyList(l)); }

        public void ForwardMsgListToUser(List<Owner> list, List<long> userIDs) { GiveTo(list, userIDs, "UPDATE dbo.fxtb_Users_Messages um SET xIsForwarded = true"); }

        /// <summary>Gives the messages to the users, out of their owners' mailboxes.</summary>
        public void AssignMsgList(List<Owner> list, List<long> userIDs) { GiveTo(list, userIDs, "DELETE FROM dbo.fxtb_Users_Messages um"); }

        /// <summary>Puts the messages of the given entries (of users of the administrator's domains) in
        /// the Inbox of active users of its domains, then runs then (an UPDATE or DELETE of um) on the entries.</summary>
        private void GiveTo(List<Owner> list, List<long> userIDs, string then)
        {
            var users = Ids(userIDs);
            if (users.Length == 0) throw new FXCException(ErrorCodes.UserNotFound, "Choose a user.", true);
            var ids = P("@ids", (list ?? new List<Owner>()).Select(o => o.UserMsgID).ToArray());
            const string inScope = " um.xUserMsgID = ANY(@ids) AND um.xUserID IN (SELECT o.xUserID FROM dbo.fxtb_Users o WHERE o.xDomainID IN " + ScopeSql + ")";
            Execute(@"INSERT INTO dbo.fxtb_Users_Messages (xUserID, xMessageID, xFolderID)
                      SELECT u.xUserID, um.xMessageID, 1001 FROM dbo.fxtb_Users_Messages um CROSS JOIN dbo.fxtb_Users u
                      WHERE" + inScope + " AND u.xUserID = ANY(@users) AND u.xIsActive AND u.xDomainID IN " + ScopeSql, ids, P("@users", users));
            Execute(then + " WHERE" + inScope, ids);
        }

        /// <summary>Removes the entries of the action log of the administrator's domains.</summary>
        public void DeleteActionLogList(List<long> logIDs)
        {
            Execute("DELETE FROM dbo.fxtb_ActionLogs WHERE xLogID = ANY(@ids) AND xDomainID IN " + ScopeSql, P("@ids", Ids(logIDs)));
        }

        public void DeleteActionLog(long logID) { DeleteActionLogList(new List<long> { logID }); }

        public void DeleteAllActionLog() { Execute("DELETE FROM dbo.fxtb_ActionLogs WHERE xDomainID IN " + ScopeSql); }

        /// <summary>Keeps an administrator's comment on an entry of the action log.</summary>
        public void SaveActionLog(Entity.Log.ActionLog log)
        {
            if (Execute("UPDATE dbo.fxtb_ActionLogs SET xExtraComment = @cmt WHERE xLogID = @id AND xDomainID IN " + ScopeSql,
                    P("@cmt", log.ExtraComment), P("@id", log.LogID)) == 0)
                throw new FXCException(ErrorCodes.MessageNotFound, "The log entry does not exist.", true);
        }
    }
}
