using FXC3.Entity.Dir;

namespace FXC3.BP.IF.Dir
{
    /// <summary>A user's changes.</summary>
    public interface IUserManager : IDirManager
    {
        /// <summary>Saves a domain address book (of the user's domain or its sub-domains).</summary>
        void EditDomainAddrBook(AddrBook addrBook);
    }
}
