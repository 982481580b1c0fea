/*
 * Administrator changes to domains and to the address books, user groups, document folders and
 * delivery templates filed under them, each written to the database with parameterised SQL.
 * Domains form a tree that is stored twice: as a parent column on fxtb_Domains, and as a closure
 * table, fxtb_Domains_Joints, with one row per ancestor–descendant pair, including each domain
 * paired with itself. Creating or moving a domain must keep both in step. Each change first checks
 * its target domain with CheckDomain, and list deletes and moves only touch rows whose domain
 * matches ScopeSql. New rows are inserted together with their child rows in one statement, and the
 * new ID is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FXC3.BP.IF.Dir;
using FXC3.DL.DC;
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using FXC3.Entity.Doc;

namespace FXC3.BP
{
    /// <summary>The administrator's changes (see IAdminManager).</summary>
    internal partial class AdminManager : DirManager, IAdminManager
    {
        public AdminManager(long userID, string ipAddress, DbConnectionString conn) : base(userID, ipAddress, conn) { }

        #region Domains
        public long SaveDomain(Domain domain)
        {
            // The name is checked before anything else, so a blank or whitespace-only name is
            // refused for both new and existing domains; the name is always stored trimmed.
            if (string.IsNullOrWhiteSpace(domain.DomainName))
                throw new FXCException(ErrorCodes.DomainNameRequired, "Enter the domain name.", true);
            const string exists = "A domain with this name already exists under the same parent domain.";

            // A positive DomainID means an update of name, description and active flag only; the
            // parent column is not written here, so the joints stay as they are.
            if (domain.DomainID > 0)
            {
                CheckDomain(domain.DomainID);
                // Only deactivating the caller's own domain is refused; renaming it or changing
                // its description still passes.
                if (!domain.IsActive && domain.DomainID == OwnDomainID())
                    throw new FXCException(ErrorCodes.OwnDomain, "You cannot delete or deactivate your own domain.", true);
                ExecuteUnique(ErrorCodes.DomainExists, exists,
                    @"UPDATE dbo.fxtb_Domains SET xDomainName = @name, xDescription = @desc, xIsActive = @active
                      WHERE xDomainID = @id",
                    P("@id", domain.DomainID), P("@name", domain.DomainName.Trim()), P("@desc", domain.Description), P("@active", domain.IsActive));
                return domain.DomainID;
            }

            // For a new domain only the parent has to pass CheckDomain. Example: if root R has
            // child P, P's joints are (R,P) and (P,P), so the statement gives the new domain D the
            // joints (R,D), (P,D) and (D,D).
            CheckDomain(domain.ParentDomainID);
            // The new domain is joined to itself and to every ancestor of its parent (the parent included).
            var dt = QueryUnique(ErrorCodes.DomainExists, exists,
                @"WITH d AS (INSERT INTO dbo.fxtb_Domains (xParentDomainID, xDomainName, xDescription)
                             VALUES (@parent, @name, @desc) RETURNING xDomainID),
                       j AS (INSERT INTO dbo.fxtb_Domains_Joints (xJntParentDomainID, xJntChildDomainID)
                             SELECT a.xJntParentDomainID, d.xDomainID FROM dbo.fxtb_Domains_Joints a, d
                             WHERE a.xJntChildDomainID = @parent
                             UNION ALL SELECT d.xDomainID, d.xDomainID FROM d)
                  SELECT xDomainID FROM d",
                P("@parent", domain.ParentDomainID), P("@name", domain.DomainName.Trim()), P("@desc", domain.Description));
            // The data-modifying CTE yields exactly one row, holding the ID of the inserted
            // domain.
            return Convert.ToInt64(dt.Rows[0][0]);
        }

        /// <summary>
        /// Changes the name only, with the same blank-name rule and trimming as SaveDomain; the
        /// parent, description and active flag are left alone.
        /// </summary>
        public void RenameDomain(long domainID, string domainName)
        {
            if (string.IsNullOrWhiteSpace(domainName))
                throw new FXCException(ErrorCodes.DomainNameRequired, "Enter the domain name.", true);
            CheckDomain(domainID);
            ExecuteUnique(ErrorCodes.DomainExists, "A domain with this name already exists under the same parent domain.",
                "UPDATE dbo.fxtb_Domains SET xDomainName = @name WHERE xDomainID = @id",
                P("@id", domainID), P("@name", domainName.Trim()));
        }

        public void MoveDomain(long domainID, long parentDomainID)
        {
            CheckDomain(domainID);
            CheckDomain(parentDomainID);
            // This runs before the joints are read, so the root and the caller's own domain are
            // refused even when the target parent is valid.
            if (domainID == OwnDomainID() || IsRoot(domainID))
                throw new FXCException(ErrorCodes.RootDomain, "The root domain and your own domain cannot be moved or deleted.", true);
            // A joint from the moved domain down to the target parent means the target lies inside
            // the moved subtree. The domain's joint to itself also catches a move under itself.
            var dt = Query(@"SELECT 1 FROM dbo.fxtb_Domains_Joints WHERE xJntParentDomainID = @id AND xJntChildDomainID = @parent",
                P("@id", domainID), P("@parent", parentDomainID));
            // Example: R has children A and X, B is under A and C is under B, and A moves under X.
            // The delete drops (R,A), (R,B) and (R,C) but keeps (A,B), (A,C), (B,C) and the
            // self-joints, whose parents lie inside A's subtree. The insert then adds (R,A),
            // (R,B), (R,C), (X,A), (X,B) and (X,C). The delete must come first, because the new
            // ancestors lie outside the subtree and it would remove them too.
            if (dt.Rows.Count > 0)
                throw new FXCException(ErrorCodes.DomainMoveInvalid, "A domain cannot be moved under itself or one of its sub-domains.", true);

            // The moved subtree loses its joints to the old ancestors and gets joints to the new
            // parent and its ancestors; the statements run as one transaction.
            ExecuteUnique(ErrorCodes.DomainExists, "A domain with this name already exists under the same parent domain.",
                @"DELETE FROM dbo.fxtb_Domains_Joints
                  WHERE xJntChildDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WHERE xJntParentDomainID = @id)
                    AND xJntParentDomainID NOT IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WHERE xJntParentDomainID = @id);
                  INSERT INTO dbo.fxtb_Domains_Joints (xJntParentDomainID, xJntChildDomainID)
                  SELECT a.xJntParentDomainID, s.xJntChildDomainID
                  FROM dbo.fxtb_Domains_Joints a, dbo.fxtb_Domains_Joints s
                  WHERE a.xJntChildDomainID = @parent AND s.xJntParentDomainID = @id;
                  UPDATE dbo.fxtb_Domains SET xParentDomainID = @parent WHERE xDomainID = @id",
                P("@id", domainID), P("@parent", parentDomainID));
        }

        /// <summary>
        /// Deletes one empty domain; the root and the caller's own domain are refused, as in
        /// MoveDomain.
        /// </summary>
        public void DeleteDomain(long domainID)
        {
            CheckDomain(domainID);
            if (domainID == OwnDomainID() || IsRoot(domainID))
                throw new FXCException(ErrorCodes.RootDomain, "The root domain and your own domain cannot be moved or deleted.", true);
            // A single query answers both tests as one boolean, true when any sub-domain or user
            // still points at the domain.
            var dt = Query(@"SELECT EXISTS (SELECT 1 FROM dbo.fxtb_Domains WHERE xParentDomainID = @id)
                                 OR EXISTS (SELECT 1 FROM dbo.fxtb_Users WHERE xDomainID = @id)", P("@id", domainID));
            if (Convert.ToBoolean(dt.Rows[0][0]))
                throw new FXCException(ErrorCodes.DomainNotEmpty, "The domain still has sub-domains or users; move or delete them first.", true);
            Execute("DELETE FROM dbo.fxtb_Domains WHERE xDomainID = @id", P("@id", domainID));
        }

        /// <summary>
        /// A domain is the root when its parent column is NULL; an unknown ID returns no row and
        /// counts as not the root.
        /// </summary>
        private bool IsRoot(long domainID)
        {
            var dt = Query("SELECT xParentDomainID IS NULL FROM dbo.fxtb_Domains WHERE xDomainID = @id", P("@id", domainID));
            return dt.Rows.Count > 0 && Convert.ToBoolean(dt.Rows[0][0]);
        }
        #endregion

        #region Address books
        /// <summary>
        /// Delegates entirely to SaveAddrBook and returns its result.
        /// </summary>
        public int SaveDomainAddrBook(AddrBook addrBook)
        {
            return SaveAddrBook(addrBook);
        }

        /// <summary>
        /// Books whose domain lies outside ScopeSql are skipped without error, so fewer rows than
        /// asked may be deleted.
        /// </summary>
        public void DeleteDomainAddrBookList(List<int> addrBookIDs)
        {
            Execute("DELETE FROM dbo.fxtb_AddrBooks WHERE xAddrBookID = ANY(@ids) AND xDomainID IN " + ScopeSql,
                P("@ids", Ids(addrBookIDs)));
        }

        /// <summary>
        /// Only the target domain goes through CheckDomain; books outside ScopeSql stay where they
        /// are without error.
        /// </summary>
        public void MoveDomainAddrBookList(List<int> addrBookIDs, long domainID)
        {
            CheckDomain(domainID);
            ExecuteUnique(ErrorCodes.AddrBookExists, "An address book with this name already exists in the domain.",
                "UPDATE dbo.fxtb_AddrBooks SET xDomainID = @dmn WHERE xAddrBookID = ANY(@ids) AND xDomainID IN " + ScopeSql,
                P("@dmn", domainID), P("@ids", Ids(addrBookIDs)));
        }
        #endregion

        #region User groups
        /// <summary>
        /// A group travels in a User object: UserName holds the group name and UserID the group ID,
        /// with zero or less meaning a new group.
        /// </summary>
        public long SaveUserGroup(User grp, List<long> memberIDs)
        {
            if (string.IsNullOrWhiteSpace(grp.UserName))
                throw new FXCException(ErrorCodes.GroupNameRequired, "Enter the group name.", true);
            CheckDomain(grp.DomainID);
            const string exists = "A user group with this name already exists in the domain.";
            // Member IDs are de-duplicated once and the same parameter serves both branches; only
            // IDs found in fxtb_Users become members, and the others are dropped silently.
            var members = P("@members", Ids(memberIDs).Distinct().ToArray());

            if (grp.UserID <= 0)
            {
                // The group and its members are inserted in one statement, and the group's new ID
                // is read back from the first row.
                var dt = QueryUnique(ErrorCodes.GroupExists, exists,
                    @"WITH g AS (INSERT INTO dbo.fxtb_UserGroups (xDomainID, xUserGrpName, xDescription)
                                 VALUES (@dmn, @name, @desc) RETURNING xUserGrpID),
                           m AS (INSERT INTO dbo.fxtb_UserGroups_Members (xUserGrpID, xUserID)
                                 SELECT g.xUserGrpID, u.xUserID FROM g, dbo.fxtb_Users u WHERE u.xUserID = ANY(@members))
                      SELECT xUserGrpID FROM g",
                    P("@dmn", grp.DomainID), P("@name", grp.UserName.Trim()), P("@desc", grp.Description), members);
                return Convert.ToInt64(dt.Rows[0][0]);
            }

            // An existing group must lie in a ScopeSql domain; otherwise GroupNotFound is thrown
            // before anything changes.
            var found = Query("SELECT 1 FROM dbo.fxtb_UserGroups WHERE xUserGrpID = @id AND xDomainID IN " + ScopeSql, P("@id", grp.UserID));
            if (found.Rows.Count == 0) throw new FXCException(ErrorCodes.GroupNotFound, "The user group does not exist.", false);
            // The list is the complete new member set. The "<> ALL" delete removes those no longer
            // listed, or everyone for an empty list, and ON CONFLICT DO NOTHING keeps existing
            // memberships while adding new ones. Example: members {1,2} and list [2,3,3] leave
            // {2,3}.
            ExecuteUnique(ErrorCodes.GroupExists, exists,
                @"UPDATE dbo.fxtb_UserGroups SET xDomainID = @dmn, xUserGrpName = @name, xDescription = @desc WHERE xUserGrpID = @id;
                  DELETE FROM dbo.fxtb_UserGroups_Members WHERE xUserGrpID = @id AND xUserID <> ALL(@members);
                  INSERT INTO dbo.fxtb_UserGroups_Members (xUserGrpID, xUserID)
                  SELECT @id, u.xUserID FROM dbo.fxtb_Users u WHERE u.xUserID = ANY(@members)
                  ON CONFLICT DO NOTHING",
                P("@id", grp.UserID), P("@dmn", grp.DomainID), P("@name", grp.UserName.Trim()), P("@desc", grp.Description), members);
            return grp.UserID;
        }

        /// <summary>
        /// Groups outside ScopeSql and unknown IDs are ignored without error.
        /// </summary>
        public void DeleteUserGroupList(List<long> groupIDs)
        {
            Execute("DELETE FROM dbo.fxtb_UserGroups WHERE xUserGrpID = ANY(@ids) AND xDomainID IN " + ScopeSql,
                P("@ids", Ids(groupIDs)));
        }

        /// <summary>
        /// The target domain is checked; groups outside ScopeSql keep their domain.
        /// </summary>
        public void MoveUserGroupList(List<long> groupIDs, long domainID)
        {
            CheckDomain(domainID);
            ExecuteUnique(ErrorCodes.GroupExists, "A user group with this name already exists in the domain.",
                "UPDATE dbo.fxtb_UserGroups SET xDomainID = @dmn WHERE xUserGrpID = ANY(@ids) AND xDomainID IN " + ScopeSql,
                P("@dmn", domainID), P("@ids", Ids(groupIDs)));
        }
        #endregion

        #region Documents
        /// <summary>
        /// Same scoping as the other list deletes: folders outside ScopeSql are left untouched.
        /// </summary>
        public void DeleteDocFolderList(List<int> folderIDs)
        {
            Execute("DELETE FROM dbo.fxtb_DocFolders WHERE xFolderID = ANY(@ids) AND xDomainID IN " + ScopeSql,
                P("@ids", Ids(folderIDs)));
        }

        /// <summary>
        /// Only the target domain is checked; folders outside ScopeSql are not moved.
        /// </summary>
        public void MoveDocFolderList(List<int> folderIDs, long domainID)
        {
            CheckDomain(domainID);
            ExecuteUnique(ErrorCodes.DocFolderExists, "A document folder with this name already exists in the domain.",
                "UPDATE dbo.fxtb_DocFolders SET xDomainID = @dmn WHERE xFolderID = ANY(@ids) AND xDomainID IN " + ScopeSql,
                P("@dmn", domainID), P("@ids", Ids(folderIDs)));
        }

        #endregion

        #region Delivery templates
        /// <summary>
        /// A template is always saved with its whole component list, which replaces any stored
        /// list.
        /// </summary>
        public long SaveTemplate(Template template)
        {
            if (string.IsNullOrWhiteSpace(template.Name))
                throw new FXCException(ErrorCodes.TemplateNameRequired, "Enter the template name.", true);
            CheckDomain(template.DomainID);
            const string exists = "A delivery template with this name already exists in the domain.";
            // A null list means no components. A null UsageRef or Data becomes an empty string, so
            // both arrays keep the same length and unnest pairs them by position.
            var comps = template.ComponentList ?? new List<RawComponent>();
            var refs = P("@refs", comps.Select(c => c.UsageRef ?? string.Empty).ToArray());
            var data = P("@data", comps.Select(c => c.Data ?? string.Empty).ToArray());

            if (template.TemplateID <= 0)
            {
                // DISTINCT ON keeps one row per UsageRef, and with no ORDER BY, which duplicate
                // survives is not fixed. Example: refs [a, a, b] give two component rows.
                var dt = QueryUnique(ErrorCodes.TemplateExists, exists,
                    @"WITH t AS (INSERT INTO dbo.fxtb_Templates (xDomainID, xTemplateName, xDescription, xVisibilityID)
                                 VALUES (@dmn, @name, @desc, @vis) RETURNING xTemplateID),
                           c AS (INSERT INTO dbo.fxtb_Templates_Components (xTemplateID, xUsageRef, xData)
                                 SELECT DISTINCT ON (r.xUsageRef) t.xTemplateID, r.xUsageRef, r.xData
                                 FROM t, unnest(@refs, @data) AS r (xUsageRef, xData))
                      SELECT xTemplateID FROM t",
                    P("@dmn", template.DomainID), P("@name", template.Name.Trim()), P("@desc", template.Desc), P("@vis", template.VisibilityID), refs, data);
                return Convert.ToInt64(dt.Rows[0][0]);
            }

            // An existing template must lie in a ScopeSql domain, or TemplateNotFound is thrown
            // before any write.
            var found = Query("SELECT 1 FROM dbo.fxtb_Templates WHERE xTemplateID = @id AND xDomainID IN " + ScopeSql, P("@id", template.TemplateID));
            if (found.Rows.Count == 0) throw new FXCException(ErrorCodes.TemplateNotFound, "The delivery template does not exist.", false);
            // All stored components are deleted and the given ones inserted, so an empty list
            // clears them.
            ExecuteUnique(ErrorCodes.TemplateExists, exists,
                @"UPDATE dbo.fxtb_Templates SET xDomainID = @dmn, xTemplateName = @name, xDescription = @desc, xVisibilityID = @vis
                  WHERE xTemplateID = @id;
                  DELETE FROM dbo.fxtb_Templates_Components WHERE xTemplateID = @id;
                  INSERT INTO dbo.fxtb_Templates_Components (xTemplateID, xUsageRef, xData)
                  SELECT DISTINCT ON (r.xUsageRef) @id, r.xUsageRef, r.xData FROM unnest(@refs, @data) AS r (xUsageRef, xData)",
                P("@id", template.TemplateID), P("@dmn", template.DomainID), P("@name", template.Name.Trim()), P("@desc", template.Desc),
                P("@vis", template.VisibilityID), refs, data);
            return template.TemplateID;
        }
        #endregion
    }
}
