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
    }
}
