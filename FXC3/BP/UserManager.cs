/*
 * Carries out a user's own directory changes: contacts and their addresses, contact groups, the
 * user's documents, passwords and profile addresses, each as SQL run through the inherited Query
 * and Execute. Contact saves go through SaveContactRow, which checks the target book against
 * WritableBooksSql before inserting or updating. SaveAddresses then writes the address rows in the
 * given order and puts the new IDs back into the caller's objects. Password changes store a bcrypt
 * hash made by the database's crypt and gen_salt functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FXC3.BP.IF.Dir;
using FXC3.DL.DC;
using FXC3.Entity.Dir;

namespace FXC3.BP
{
    /// <summary>A user's changes (see IUserManager).</summary>
    public partial class UserManager : DirManager, IUserManager
    {
        public UserManager(long userID, string ipAddress) : this(userID, ipAddress, null) { }

        public UserManager(long userID, string ipAddress, DbConnectionString conn) : base(userID, ipAddress, conn) { }

        public void EditDomainAddrBook(AddrBook addrBook)
        {
            SaveAddrBook(addrBook);
        }

        protected override bool OwnsDocuments { get { return true; } }

        /// <summary>A user changes the contacts of its own books, and those of its domains' internal
        /// books when the domain lets its role edit them (USER.ADDRBOOK.EDIT, USER.ADDRBOOK.EDIT.PRIV).</summary>
        protected override string WritableBooksSql
        {
            get
            {
                // Domain books are writable only when USER.ADDRBOOK.EDIT is "1" and the user's
                // role ID is at most USER.ADDRBOOK.EDIT.PRIV: with a limit of 3, role 2 may edit
                // them and role 4 may not. The getter runs a query on every read.
                bool domainBooks = ConfigValue("USER.ADDRBOOK.EDIT") == "1"
                    && Convert.ToInt32(Query("SELECT xRoleID FROM dbo.fxtb_Users WHERE xUserID = @uid").Rows[0][0]) <= Convert.ToInt32(ConfigValue("USER.ADDRBOOK.EDIT.PRIV"));
                // The result is a parenthesised subquery for use after IN: the user's own books,
                // plus, when allowed, books with no owner that are not external and belong to a
                // domain in ScopeSql.
                return "(SELECT xAddrBookID FROM dbo.fxtb_AddrBooks WHERE xUserID = @uid"
                    + (domainBooks ? " OR (xUserID IS NULL AND NOT xIsAddrBookExt AND xDomainID IN " + ScopeSql + ")" : string.Empty) + ")";
            }
        }

        public long SaveContact(Contact c, List<ContactAddress> addressList)
        {
            // The contact row is saved first because its ID, new or existing, is needed for the
            // address rows; the ID is also written back into c.
            c.ContactID = SaveContactRow(c, (int)BL.Data.ContactType.SINGLE);
            SaveAddresses(c.ContactID, addressList);
            return c.ContactID;
        }

        /// <summary>Saves a contact made for a group with its addresses; returns the first (the one the group takes).</summary>
        public ContactAddress SaveGenericContact(Contact ct, List<ContactAddress> addrList)
        {
            // Null and removed addresses are dropped before anything is written, so a list with
            // none left fails without saving the contact.
            var kept = (addrList ?? new List<ContactAddress>()).Where(a => a != null && !a.IsRemoved).ToList();
            if (kept.Count == 0)
                throw new FXCException(ErrorCodes.ContactAddressRequired, "Enter the contact's address.", true);
            ct.ContactID = SaveContactRow(ct, (int)BL.Data.ContactType.SINGLE);
            SaveAddresses(ct.ContactID, kept);
            // By this point SaveAddresses has set the first kept address's AddressID and
            // ContactID.
            return kept[0];
        }

        /// <summary>Saves a contact group; its members are the given addresses (AddressID), in order.</summary>
        public void SaveContactGrp(Contact cnt, List<ContactAddress> p1)
        {
            // A group is a contact row of type GROUP; its member list is then replaced as a whole.
            long id = SaveContactRow(cnt, (int)BL.Data.ContactType.GROUP);
            // The old members are deleted and the new set inserted in one batch. WITH ORDINALITY
            // numbers the IDs from 1 by position, and DISTINCT ON keeps one row per address. The
            // joins keep only addresses whose contact is in a book of VisibleBooksSql, dropping
            // unknown IDs. For IDs [7, 9, 7], the group gets two members; a null list empties the
            // group.
            Execute(@"DELETE FROM dbo.fxtb_Contacts_GrpMembers WHERE xGroupID = @grp;
                      INSERT INTO dbo.fxtb_Contacts_GrpMembers (xGroupID, xAddressID, xSeq)
                      SELECT DISTINCT ON (a.xAddressID) @grp, a.xAddressID, m.seq FROM unnest(@ids) WITH ORDINALITY m(id, seq)
                      JOIN dbo.fxtb_Contacts_Addresses a ON a.xAddressID = m.id JOIN dbo.fxtb_Contacts c ON c.xContactID = a.xContactID
                      WHERE c.xAddrBookID IN " + VisibleBooksSql,
                P("@grp", id), P("@ids", (p1 ?? new List<ContactAddress>()).Select(a => a.AddressID).ToArray()));
        }

        /// <summary>Inserts (ContactID 0) or updates a contact of a book the user may change; returns its ID.</summary>
        private long SaveContactRow(Contact c, int contactTypeID)
        {
            // The display name is required and is stored trimmed.
            if (string.IsNullOrWhiteSpace(c.DisplayName))
                throw new FXCException(ErrorCodes.ContactNameRequired, "Enter the display name.", true);
            // Visibility defaults to 1 and the preferred address type to 2 when not positive. The
            // same parameter array serves both the check and the write.
            var values = new[]
            {
                P("@id", c.ContactID), P("@ab", c.AddrBookID), P("@type", contactTypeID), P("@display", c.DisplayName.Trim()),
                P("@first", c.FirstName), P("@middle", c.MiddleName), P("@last", c.LastName), P("@comp", c.CompName), P("@desc", c.Desc),
                P("@vis", c.VisibilityID > 0 ? c.VisibilityID : 1), P("@pref", c.PreferAddressTypeID > 0 ? c.PreferAddressTypeID : 2),
                P("@rrf", c.IsRRFOn), P("@rrs", c.IsRRSOn), P("@grp", c.IsContactGrpViewOnly)
            };
            // Read once, because each read of WritableBooksSql runs a query and the text is used
            // by both the check and the update.
            string books = WritableBooksSql;
            // The target book must be writable before any insert or update, so a contact cannot be
            // created in, or moved into, another book.
            if (Query("SELECT 1 WHERE @ab IN " + books, values).Rows.Count == 0)
                throw new FXCException(ErrorCodes.AddrBookNotFound, "The address book does not exist or you may not change it.", true);
            // A ContactID of 0 or less inserts. Otherwise the update matches only a contact of the
            // same type in a writable book, and it never changes the type or the group view-only
            // flag, which are set only on insert.
            var dt = Query(c.ContactID <= 0
                ? @"INSERT INTO dbo.fxtb_Contacts (xAddrBookID, xContactTypeID, xDisplayName, xFirstName, xMiddleName, xLastName, xCompanyName,
                        xDescription, xVisibilityID, xPreferAddressTypeID, xIsRRFOn, xIsRRSOn, xIsGrpViewOnly)
                    VALUES (@ab, @type, @display, @first, @middle, @last, @comp, @desc, @vis, @pref, @rrf, @rrs, @grp) RETURNING xContactID"
                : @"UPDATE dbo.fxtb_Contacts SET xAddrBookID = @ab, xDisplayName = @display, xFirstName = @first, xMiddleName = @middle,
                        xLastName = @last, xCompanyName = @comp, xDescription = @desc, xVisibilityID = @vis, xPreferAddressTypeID = @pref,
                        xIsRRFOn = @rrf, xIsRRSOn = @rrs
                    WHERE xContactID = @id AND xContactTypeID = @type AND xAddrBookID IN " + books + " RETURNING xContactID", values);
            // An update that matched no row returns nothing and is reported as a missing contact.
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.ContactNotFound, "The contact does not exist.", false);
            return Convert.ToInt64(dt.Rows[0][0]);
        }

        /// <summary>Adds, changes and removes (IsRemoved) a contact's addresses, in the given order.</summary>
        private void SaveAddresses(long contactID, List<ContactAddress> list)
        {
            // seq counts every non-null entry, removed ones included, so [A, removed B, C] stores
            // A at 0 and C at 2.
            int seq = 0;
            foreach (var a in (list ?? new List<ContactAddress>()).Where(a => a != null))
            {
                var values = new[]
                {
                    P("@cid", contactID), P("@aid", a.AddressID), P("@type", a.AddressTypeID), P("@display", a.DisplayAddress),
                    P("@canonical", a.CanonicalAddress), P("@prim", a.IsPrimary), P("@seq", seq++)
                };
                // Deletes and updates also match the contact ID, so an address of another contact
                // is left untouched.
                if (a.IsRemoved) Execute("DELETE FROM dbo.fxtb_Contacts_Addresses WHERE xAddressID = @aid AND xContactID = @cid", values);
                else if (a.AddressID > 0)
                    Execute(@"UPDATE dbo.fxtb_Contacts_Addresses SET xAddressTypeID = @type, xDisplayAddress = @display,
                                  xCanonicalAddress = @canonical, xIsPrimary = @prim, xSeq = @seq WHERE xAddressID = @aid AND xContactID = @cid", values);
                else
                    a.AddressID = Convert.ToInt64(Query(@"INSERT INTO dbo.fxtb_Contacts_Addresses (xContactID, xAddressTypeID, xDisplayAddress, xCanonicalAddress, xIsPrimary, xSeq)
                                                          VALUES (@cid, @type, @display, @canonical, @prim, @seq) RETURNING xAddressID", values).Rows[0][0]);
                // Every saved or removed address is tied to the contact in memory, and an inserted
                // one also carries its generated ID.
                a.ContactID = contactID;
            }
        }

        public void DeleteDocList(List<long> documentIDs)
        {
            // Only documents the user owns are deleted; other IDs in the list are ignored.
            Execute("DELETE FROM dbo.fxtb_Documents WHERE xDocumentID = ANY(@ids) AND xUserID = @uid", P("@ids", Ids(documentIDs)));
        }

        public void MoveDocList(List<long> documentIDs, int folderID)
        {
            // The target folder must belong to the user's domain.
            if (Query(@"SELECT 1 FROM dbo.fxtb_DocFolders f JOIN dbo.fxtb_Users u ON u.xDomainID = f.xDomainID
                        WHERE f.xFolderID = @fid AND u.xUserID = @uid", P("@fid", folderID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.DocFolderNotFound, "The document folder does not exist in this domain.", true);
            // Only the user's own documents move. ExecuteUnique is given the code and message to
            // report when a document of the same name is already in the target folder.
            ExecuteUnique(ErrorCodes.ERR_OBJ_EXISTS, "A document of the same name is already in that folder.",
                "UPDATE dbo.fxtb_Documents SET xFolderID = @fid WHERE xDocumentID = ANY(@ids) AND xUserID = @uid", P("@fid", folderID), P("@ids", Ids(documentIDs)));
        }

        public void SaveNewPassword(string currentPassword, string newPassword)
        {
            // The new password is checked before the database is touched.
            CheckNewPassword(newPassword);
            // crypt with the stored hash as salt reproduces that hash only for the right current
            // password, so zero updated rows means the password was wrong. The new password is
            // hashed with a fresh bcrypt salt.
            if (Execute(@"UPDATE dbo.fxtb_Users SET xPassword = crypt(@new, gen_salt('bf'))
                          WHERE xUserID = @uid AND xPassword = crypt(@current, xPassword)", P("@current", currentPassword), P("@new", newPassword)) == 0)
                throw new FXCException(ErrorCodes.PasswordWrong, "The current password is not right.", true);
        }

        public void ResetPassword(string newPassword)
        {
            CheckNewPassword(newPassword);
            // No current password is asked for; the user's password-reset rows are removed in the
            // same batch.
            Execute(@"UPDATE dbo.fxtb_Users SET xPassword = crypt(@new, gen_salt('bf')) WHERE xUserID = @uid;
                      DELETE FROM dbo.fxtb_Users_PwdResets WHERE xUserID = @uid", P("@new", newPassword));
        }

        public void SaveUser(Contact contact, List<ContactAddress> addressList)
        {
            // Removed addresses are dropped, and at least one kept address must have the preferred
            // address type.
            var kept = (addressList ?? new List<ContactAddress>()).Where(a => !a.IsRemoved).ToList();
            if (!kept.Any(a => a.AddressTypeID == contact.PreferAddressTypeID))
                throw new FXCException(ErrorCodes.PreferredAddressMissing, "There is no {0} address for the preferred kind of address.", true);
            // Kept addresses get sequence numbers 1 to n in list order: three addresses get 1, 2
            // and 3.
            var n = Enumerable.Range(1, kept.Count).ToList();
            // The profile row is updated and every address replaced in one batch. The parallel
            // arrays are unnested row by row, and the flags, sent as "1" or "0" strings, become
            // booleans through the comparisons.
            Execute(@"UPDATE dbo.fxtb_Users SET xDisplayName = @display, xFirstName = @first, xMiddleName = @middle, xLastName = @last,
                             xPreferAddressTypeID = @pref WHERE xUserID = @uid;
                      DELETE FROM dbo.fxtb_Users_Addresses WHERE xUserID = @uid;
                      INSERT INTO dbo.fxtb_Users_Addresses (xUserID, xAddressTypeID, xDisplayAddress, xCanonicalAddress, xIsPrimary, xNOR, xNOS, xSeq)
                      SELECT @uid, a.type, a.display, a.canonical, a.prim = '1', a.nor = '1', a.nos = '1', a.seq
                      FROM unnest(@types, @displays, @canonicals, @prims, @nors, @noss, @seqs) a(type, display, canonical, prim, nor, nos, seq)",
                P("@display", contact.DisplayName), P("@first", contact.FirstName), P("@middle", contact.MiddleName), P("@last", contact.LastName),
                P("@pref", contact.PreferAddressTypeID), P("@types", kept.Select(a => a.AddressTypeID).ToArray()),
                P("@displays", kept.Select(a => a.DisplayAddress ?? string.Empty).ToArray()),
                P("@canonicals", kept.Select(a => a.CanonicalAddress ?? string.Empty).ToArray()),
                P("@prims", kept.Select(a => a.IsPrimary ? "1" : "0").ToArray()), P("@nors", kept.Select(a => a.NOR ? "1" : "0").ToArray()),
                P("@noss", kept.Select(a => a.NOS ? "1" : "0").ToArray()), P("@seqs", n.ToArray()));
        }

        private static void CheckNewPassword(string newPassword)
        {
            // Null or empty passwords are refused; a password of spaces passes.
            if (string.IsNullOrEmpty(newPassword))
                throw new FXCException(ErrorCodes.PasswordRequired, "Enter the new password.", true);
        }
    }
}
