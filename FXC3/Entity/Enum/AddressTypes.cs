/*
 * Numeric address-kind IDs. The numbers 8 and 11 are skipped, so the values are not contiguous and
 * cannot serve as array indexes.
 */
namespace FXC3.Entity.Enum
{
    /// <summary>The kinds of address (xAddressTypeID).</summary>
    public enum AddressTypes
    {
        Email = 1,
        Fax = 2,
        Http = 3,
        Ftp = 4,
        File = 5,
        Printer = 6,
        Mobile = 7,
        RawFax = 9,
        Phone = 10,
        CSID = 12
    }
}
