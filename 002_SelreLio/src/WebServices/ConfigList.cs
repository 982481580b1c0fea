namespace SelreLio.WebServices
{
    /// <summary>
    /// Fax and Email match SelreLio.AddressType, and FaxRaw matches RawFax. Role matches
    /// FXC3UserRole.
    /// </summary>
    public enum AddressType
    {
        Fax = 2,
        Email = 1,
        FaxRaw = 9
    }
    public enum Role
    {
        SystemAdmin = 1,
        DomainAdmin = 2,
        SuperUser = 3,
        StandardUser = 4
    }

    public enum ConditionType
    {
        None = 0,
        BarCode = 1, FaxPortNo = 2, RoutingDigits = 3, RemoteCallerID = 4, RemoteCSID = 5, ServerName =6
    }
}
