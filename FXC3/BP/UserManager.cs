using System.Collections.Generic;
using System.Linq;
using FXC3.BP.IF.Dir;
using FXC3.DL.DC;
using FXC3.Entity.Dir;

namespace FXC3.BP
{
    /// <summary>A user's changes (see IUserManager).</summary>
    internal class UserManager : DirManager, IUserManager
    {
        public UserManager(long userID, string ipAddress) : this(userID, ipAddress, null) { }

        public UserManager(long userID, string ipAddress, DbConnectionString conn) : base(userID, ipAddress, conn) { }

        public void EditDomainAddrBook(AddrBook addrBook)
        {
            SaveAddrBook(addrBook);
        }

        protected override bool OwnsDocuments { get { return true; } }

        public void DeleteDocList(List<long> documentIDs)
        {
            Execute("DELETE FROM dbo.fxtb_Documents WHERE xDocumentID = ANY(@ids) AND xUserID = @uid", P("@ids", Ids(documentIDs)));
        }

        public void MoveDocList(List<long> documentIDs, int folderID)
        {
            if (Query(@"SELECT 1 FROM dbo.fxtb_DocFolders f JOIN dbo.fxtb_Users u ON u.xDomainID = f.xDomainID
                        WHERE f.xFolderID = @fid AND u.xUserID = @uid", P("@fid", folderID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.DocFolderNotFound, "The document folder does not exist in this domain.", true);
            ExecuteUnique(ErrorCodes.ERR_OBJ_EXISTS, "A document of the same name is already in that folder.",
                "UPDATE dbo.fxtb_Documents SET xFolderID = @fid WHERE xDocumentID = ANY(@ids) AND xUserID = @uid", P("@fid", folderID), P("@ids", Ids(documentIDs)));
        }

        public void SaveNewPassword(string currentPassword, string newPassword)
        {
            CheckNewPassword(newPassword);
            if (Execute(@"UPDATE dbo.fxtb_Users SET xPassword = crypt(@new, gen_salt('bf'))
                          WHERE xUserID = @uid AND xPassword = crypt(@current, xPassword)", P("@current", currentPassword), P("@new", newPassword)) == 0)
                throw new FXCException(ErrorCodes.PasswordWrong, "The current password is not right.", true);
        }

        public void ResetPassword(string newPassword)
        {
            CheckNewPassword(newPassword);
            Execute(@"UPDATE dbo.fxtb_Users SET xPassword = crypt(@new, gen_salt('bf')) WHERE xUserID = @uid;
                      DELETE FROM dbo.fxtb_Users_PwdResets WHERE xUserID = @uid", P("@new", newPassword));
        }

        public void SaveUser(Contact contact, List<ContactAddress> addressList)
        {
            var kept = (addressList ?? new List<ContactAddress>()).Where(a => !a.IsRemoved).ToList();
            if (!kept.Any(a => a.AddressTypeID == contact.PreferAddressTypeID))
                throw new FXCException(ErrorCodes.PreferredAddressMissing, "There is no {0} address for the preferred kind of address.", true);
            var n = Enumerable.Range(1, kept.Count).ToList();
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
            if (string.IsNullOrEmpty(newPassword))
                throw new FXCException(ErrorCodes.PasswordRequired, "Enter the new password.", true);
        }
    }
}
