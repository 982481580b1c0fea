namespace FXC3.Entity.Dir
{
    /// <summary>
    /// A domain address book. An internal one (IsAddrBookExt false, ConnectionType 0) holds its
    /// contacts; an external one reads them from a source: ConnectionType 1 (OLE DB) and 2 (ODBC)
    /// use ConnectionString and QueryExpression, 3 to 7 (Exchange) use ServerAddress, the login
    /// fields, FBAEnabled and PublicAddressBook.
    /// </summary>
    public class AddrBook
    {
        public int AddrBookID { get; set; }
        public long DomainID { get; set; }
        public string AddrBookName { get; set; }
        public string Desc { get; set; }
        public int VisibilityID { get; set; }
        public bool IsAddrBookExt { get; set; }
        public int ConnectionType { get; set; }
        public string ConnectionString { get; set; }
        public string QueryExpression { get; set; }
        public string ServerAddress { get; set; }
        public bool FBAEnabled { get; set; }
        public string LoginDomain { get; set; }
        public string LoginUserID { get; set; }
        public string LoginPassword { get; set; }
        public string PublicAddressBook { get; set; }
    }
}
