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

        private static void CheckNewPassword(string newPassword)
        {
            if (string.IsNullOrEmpty(newPassword))
                throw new FXCException(ErrorCodes.PasswordRequired, "Enter the new password.", true);
        }
    }
}
