/*
 * Saves and deletes the global settings an administrator edits: document stores, blacklist
 * publications with their numbered entries, and external e-mail domain mappings. Each save checks
 * its required fields first and builds one parameter array that serves both the update and the
 * insert. An id above zero means an update of an existing row, and zero or less means an insert.
 * Duplicate names or labels go to ExecuteUnique or QueryUnique together with an error code and
 * message, and an update that matches no row raises a not-found error. Only e-mail mappings are
 * limited to the domains in ScopeSql on update and delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FXC3.Entity.Cfg;
using FXC3.Entity.Doc;

namespace FXC3.BP
{
    /// <summary>The administrator's global settings: document stores, blacklist publications, e-mail mappings.</summary>
    internal partial class AdminManager
    {
        /// <summary>
        /// Salt passed to EncryptPwd with each document store login password before it is written
        /// to xLoginPwd.
        /// </summary>
        internal const string DocStorePwdSalt = "fxtb_DocStores";

        /// <summary>Saves a document store; returns its id (a new store's too).</summary>
        public int SaveDocStore(DocStore ds)
        {
            // Name, label and root path are required; a null in any of them also fails here, so
            // the Trim calls below never see null.
            if (string.IsNullOrWhiteSpace(ds.Name) || string.IsNullOrWhiteSpace(ds.Label) || string.IsNullOrWhiteSpace(ds.AddrRootPath))
                throw new FXCException(ErrorCodes.DocStoreRequired, "Enter the name, label and root path of the document store.", true);
            const string exists = "A document store with this label already exists.";
            // The login password is stored only as EncryptPwd's result; @id goes unused by the
            // insert.
            var p = new[] { P("@id", ds.StorageID), P("@name", ds.Name.Trim()), P("@label", ds.Label.Trim()), P("@desc", ds.Description),
                            P("@root", ds.AddrRootPath.Trim()), P("@mask", ds.AddrMaskPath), P("@login", ds.LoginName),
                            P("@pwd", EncryptPwd(ds.LoginPwd, DocStorePwdSalt)),
                            P("@enc", ds.IsEncrypted) };
            if (ds.StorageID > 0)
            {
                // Stores with ids 101 to 106 keep their label whatever @label holds, though their
                // other columns are still updated. A row count of 0 means no store has this id.
                if (ExecuteUnique(ErrorCodes.DocStoreExists, exists,
                        @"UPDATE dbo.fxtb_DocStores SET xName = @name, xLabel = CASE WHEN xStorageID BETWEEN 101 AND 106 THEN xLabel ELSE @label END,
                                 xDescription = @desc, xAddrRootPath = @root, xAddrMaskPath = @mask, xLoginName = @login, xLoginPwd = @pwd, xIsEncrypted = @enc
                          WHERE xStorageID = @id", p) == 0)
                    throw new FXCException(ErrorCodes.DocStoreNotFound, "The document store does not exist.", false);
                return ds.StorageID;
            }
            // RETURNING hands back the generated xStorageID, read from the first cell of the
            // single result row.
            return Convert.ToInt32(QueryUnique(ErrorCodes.DocStoreExists, exists,
                @"INSERT INTO dbo.fxtb_DocStores (xName, xLabel, xDescription, xAddrRootPath, xAddrMaskPath, xLoginName, xLoginPwd, xIsEncrypted)
                  VALUES (@name, @label, @desc, @root, @mask, @login, @pwd, @enc) RETURNING xStorageID", p).Rows[0][0]);
        }

        public void DeleteDocStoreList(List<int> storageIDs)
        {
            // Ids 101 to 106 are never deleted even when listed, and ids that match no store are
            // ignored.
            Execute("DELETE FROM dbo.fxtb_DocStores WHERE xStorageID = ANY(@ids) AND xStorageID NOT BETWEEN 101 AND 106", P("@ids", Ids(storageIDs)));
        }

        public long SaveBLPub(BlackListPub pub, List<BlackListEntry> entries)
        {
            if (string.IsNullOrWhiteSpace(pub.Name))
                throw new FXCException(ErrorCodes.BlackListNameRequired, "Enter the name of the blacklist publication.", true);
            // A null entry list counts as empty, so the publication is saved with all of its
            // entries removed.
            entries = entries ?? new List<BlackListEntry>();
            // Every entry needs a dial string, and this is checked before anything is written.
            if (entries.Any(e => string.IsNullOrWhiteSpace(e.DialString)))
                throw new FXCException(ErrorCodes.DialStringMissing, "Enter the number of each blacklist entry.", true);
            const string exists = "A blacklist publication with this name already exists.";
            // Entries go to the database as two parallel arrays, dial strings and active flags as
            // "1" or "0", which the SQL unnests side by side. Entries ("123", active) and ("456",
            // inactive) give @dials {"123","456"} and @actives {"1","0"}, stored as xSeq 1 and 2.
            var p = new[] { P("@id", pub.BLpID), P("@name", pub.Name.Trim()), P("@desc", pub.Description), P("@type", pub.MsgTypeID),
                            P("@active", pub.IsActive), P("@dials", entries.Select(e => e.DialString.Trim()).ToArray()),
                            P("@actives", entries.Select(e => e.IsActive ? "1" : "0").ToArray()) };
            // The numbers are replaced by the list, numbered 1, 2, ... in its order, in the same statement.
            const string replace = @"del AS (DELETE FROM dbo.fxtb_BlackListPubs_Entries WHERE xBLpID = (SELECT xBLpID FROM pub)),
                                     ins AS (INSERT INTO dbo.fxtb_BlackListPubs_Entries (xBLpID, xSeq, xDialString, xIsActive)
                                             SELECT (SELECT xBLpID FROM pub), e.n, e.dial, e.active = '1'
                                             FROM unnest(@dials, @actives) WITH ORDINALITY e(dial, active, n) WHERE EXISTS (SELECT 1 FROM pub))
                                     SELECT xBLpID FROM pub";
            // pub either updates the publication by id or inserts it with the user name of the
            // fxtb_Users row whose id is @uid as creator; both return its id. The del and ins
            // steps run even though the final SELECT does not read them, and because they share
            // one snapshot, del never removes the rows ins adds. When pub yields no row, nothing
            // is deleted or inserted.
            var dt = pub.BLpID > 0
                ? QueryUnique(ErrorCodes.BlackListExists, exists,
                    @"WITH pub AS (UPDATE dbo.fxtb_BlackListPubs SET xBLpName = @name, xDescription = @desc, xMsgTypeID = @type, xIsActive = @active
                                   WHERE xBLpID = @id RETURNING xBLpID), " + replace, p)
                : QueryUnique(ErrorCodes.BlackListExists, exists,
                    @"WITH pub AS (INSERT INTO dbo.fxtb_BlackListPubs (xBLpName, xDescription, xCreator, xMsgTypeID, xIsActive)
                                   SELECT @name, @desc, xUserName, @type, @active FROM dbo.fxtb_Users WHERE xUserID = @uid RETURNING xBLpID), " + replace, p);
            // No row comes back when the id to update does not exist or, for a new publication,
            // when no user matches @uid.
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.BlackListPubNotFound, "The blacklist publication does not exist.", false);
            return Convert.ToInt64(dt.Rows[0][0]);
        }

        public void DeleteBLPubList(List<int> blpIDs)
        {
            // Ids are widened to long for the array parameter; ids that match nothing are ignored.
            Execute("DELETE FROM dbo.fxtb_BlackListPubs WHERE xBLpID = ANY(@ids)", P("@ids", blpIDs.Select(i => (long)i).ToArray()));
        }

        public int SaveEmailMap(EmailMap map)
        {
            // A null domain becomes empty text, which the pattern below rejects.
            var ext = (map.ExtDomain ?? string.Empty).Trim();
            // At least one dot-terminated label of letters, digits or hyphens must come before a
            // final part of two or more letters: "mail.example.com" passes, while "localhost" and
            // "example.c" fail.
            if (!Regex.IsMatch(ext, @"^([A-Za-z0-9-]+\.)+[A-Za-z]{2,}$"))
                throw new FXCException(ErrorCodes.ExtDomainInvalid, "Enter the external e-mail domain, such as example.com.", true);
            // The target domain is checked before any write.
            CheckDomain(map.DomainID);
            const string exists = "This e-mail domain is already mapped.";
            var p = new[] { P("@id", map.MapID), P("@ext", ext), P("@dmn", map.DomainID), P("@sub", map.IsAllowSubDomainSearch),
                            P("@anon", map.IsAllowAnonymousUser), P("@anonUser", map.AnonymousUserID), P("@active", map.IsActive) };
            // The anonymous user is kept only when it exists.
            const string anonUser = "(SELECT xUserID FROM dbo.fxtb_Users WHERE xUserID = @anonUser)";
            // An update changes a mapping only when its current domain is within ScopeSql;
            // otherwise no row returns and the not-found error follows, even though the id exists.
            // The anonUser subquery yields NULL for xAnonymousUserID when @anonUser names no user.
            var dt = map.MapID > 0
                ? QueryUnique(ErrorCodes.ExtDomainExists, exists,
                    @"UPDATE dbo.fxtb_EmailMaps SET xExtDomain = @ext, xDomainID = @dmn, xIsAllowSubDomainSearch = @sub, xIsAllowAnonymousUser = @anon,
                             xAnonymousUserID = " + anonUser + @", xIsActive = @active
                      WHERE xMapID = @id AND xDomainID IN " + ScopeSql + " RETURNING xMapID", p)
                : QueryUnique(ErrorCodes.ExtDomainExists, exists,
                    @"INSERT INTO dbo.fxtb_EmailMaps (xExtDomain, xDomainID, xIsAllowSubDomainSearch, xIsAllowAnonymousUser, xAnonymousUserID, xIsActive)
                      VALUES (@ext, @dmn, @sub, @anon, " + anonUser + ", @active) RETURNING xMapID", p);
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.EmailMapNotFound, "The e-mail mapping does not exist.", false);
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        public void DeleteEmailMapList(List<int> mapIDs)
        {
            // Mappings outside ScopeSql are skipped even when their ids are listed.
            Execute("DELETE FROM dbo.fxtb_EmailMaps WHERE xMapID = ANY(@ids) AND xDomainID IN " + ScopeSql, P("@ids", Ids(mapIDs)));
        }
    }
}
