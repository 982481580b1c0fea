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
    }
}
