/*
 * Saves, deletes and assigns delegation profiles. DelegatorScopeSql is spliced into every
 * statement to limit it to profiles whose owner the acting user may manage. A profile outside that
 * scope is treated as missing: saves and assignment report DelgNotFound, while deletions skip it
 * silently. Assignment checks the profile against its delegator first, then inserts delegatees in
 * one statement that filters out unwanted users.
 */
using System;
using System.Collections.Generic;
using FXC3.Entity.Dir;

namespace FXC3.BP
{
    /// <summary>
    /// Delegation profiles, shared by both managers: a user acts on its own profiles, an
    /// administrator (role 1 or 2) also on those of the users of its domains.
    /// </summary>
    public abstract partial class DirManager
    {
        public int SaveDelgProfile(DelgProfile entity)
        {
            if (string.IsNullOrWhiteSpace(entity.Name))
                throw new FXCException(ErrorCodes.DelgNameRequired, "Enter the profile name.", true);
            const string exists = "A delegation profile with this name already exists.";
            var p = new[] { P("@id", entity.ProfileID), P("@owner", entity.UserID), P("@name", entity.Name.Trim()), P("@desc", entity.Desc),
                            P("@send", entity.AllowSend), P("@trash", entity.AllowMoveToTrash), P("@fwdUser", entity.AllowForwardToUser),
                            P("@fwdFax", entity.AllowForwardToFax), P("@print", entity.AllowPrint), P("@resend", entity.AllowResendMessage),
                            P("@retry", entity.AllowRetryFailed), P("@assign", entity.AllowAssign), P("@delete", entity.AllowDelete),
                            P("@approval", entity.AllowApproval), P("@tracking", entity.AllowTracking), P("@pf", entity.AllowPersonalFolder) };
            // Both branches use RETURNING, so the result is empty when the update finds no
            // in-scope profile or when the insert's WHERE rejects the owner. The update leaves
            // xUserID unchanged, so entity.UserID matters only for a new profile.
            var dt = entity.ProfileID > 0
                ? QueryUnique(ErrorCodes.DelgExists, exists,
                    @"UPDATE dbo.fxtb_DelgProfiles SET xProfileName = @name, xDescription = @desc, xAllowSend = @send, xAllowMoveToTrash = @trash,
                             xAllowForwardToUser = @fwdUser, xAllowForwardToFax = @fwdFax, xAllowPrint = @print, xAllowResendMessage = @resend,
                             xAllowRetryFailed = @retry, xAllowAssign = @assign, xAllowDelete = @delete, xAllowApproval = @approval,
                             xAllowTracking = @tracking, xAllowPersonalFolder = @pf
                      WHERE xProfileID = @id AND xUserID IN " + DelegatorScopeSql + " RETURNING xProfileID", p)
                : QueryUnique(ErrorCodes.DelgExists, exists,
                    @"INSERT INTO dbo.fxtb_DelgProfiles (xUserID, xProfileName, xDescription, xAllowSend, xAllowMoveToTrash, xAllowForwardToUser,
                             xAllowForwardToFax, xAllowPrint, xAllowResendMessage, xAllowRetryFailed, xAllowAssign, xAllowDelete, xAllowApproval,
                             xAllowTracking, xAllowPersonalFolder)
                      SELECT @owner, @name, @desc, @send, @trash, @fwdUser, @fwdFax, @print, @resend, @retry, @assign, @delete, @approval, @tracking, @pf
                      WHERE @owner IN " + DelegatorScopeSql + " RETURNING xProfileID", p);
            // An out-of-scope owner and a missing profile are reported the same way.
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.DelgNotFound, "The delegation profile does not exist.", false);
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        public void DeleteDelgProfileList(List<int> profileIDs)
        {
            // Unknown or out-of-scope IDs are skipped silently.
            Execute("DELETE FROM dbo.fxtb_DelgProfiles WHERE xProfileID = ANY(@ids) AND xUserID IN " + DelegatorScopeSql, P("@ids", Ids(profileIDs)));
        }

        /// <summary>Makes the users delegatees of the profile (of delegatorID); the delegator itself and
        /// users already in one of the delegator's profiles are left out.</summary>
        public void AssignDelegateeList(int profileID, long delegatorID, List<long> userIDs)
        {
            // The profile must belong to delegatorID, and that owner must be in scope. A profile
            // of another delegator is rejected even when it is in scope.
            if (Query("SELECT 1 FROM dbo.fxtb_DelgProfiles WHERE xProfileID = @id AND xUserID = @owner AND xUserID IN " + DelegatorScopeSql,
                    P("@id", profileID), P("@owner", delegatorID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.DelgNotFound, "The delegation profile does not exist.", false);
            // Selecting from fxtb_Users drops unknown IDs and yields each user once. For example,
            // [4, 4, 9], with 9 already a delegatee of another profile of this delegator, inserts
            // only 4. The NOT EXISTS spans all of the delegator's profiles, so through this method
            // a user is a delegatee in at most one of them.
            Execute(@"INSERT INTO dbo.fxtb_DelgProfiles_Delegatees (xProfileID, xUserID)
                      SELECT @id, u.xUserID FROM dbo.fxtb_Users u
                      WHERE u.xUserID = ANY(@users) AND u.xUserID <> @owner
                        AND NOT EXISTS (SELECT 1 FROM dbo.fxtb_DelgProfiles_Delegatees d JOIN dbo.fxtb_DelgProfiles p ON p.xProfileID = d.xProfileID
                                        WHERE p.xUserID = @owner AND d.xUserID = u.xUserID)",
                P("@id", profileID), P("@owner", delegatorID), P("@users", Ids(userIDs)));
        }

        public void UnassignDelegatee(long assignID)
        {
            // Deletes by assignment ID only when the profile's owner is in scope; otherwise
            // nothing happens, and no error is raised.
            Execute(@"DELETE FROM dbo.fxtb_DelgProfiles_Delegatees d USING dbo.fxtb_DelgProfiles p
                      WHERE p.xProfileID = d.xProfileID AND d.xAssignID = @id AND p.xUserID IN " + DelegatorScopeSql, P("@id", assignID));
        }
    }
}
