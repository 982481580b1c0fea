using System;

namespace FXC3.Entity.Uti
{
    /// <summary>An address picked in the recipient picker, as its grid row gives it (all as text):
    /// its book (AddrBookID) and address (AddressID), or an external book's row (Seq).</summary>
    [Serializable]
    public class Address
    {
        public string AddrBookID { get; set; } = string.Empty;
        public string AddressID { get; set; } = string.Empty;
        public string Seq { get; set; } = string.Empty;
        public string AddressTypeID { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string CompanyName { get; set; } = string.Empty;
        public string CanonicalAddress { get; set; } = string.Empty;
        public string DisplayAddress { get; set; } = string.Empty;
        public string IsRRSOn { get; set; } = string.Empty;
        public string IsRRFOn { get; set; } = string.Empty;
        public string ContactTypeID { get; set; } = string.Empty;
        public string NotifyAddress { get; set; } = string.Empty;
        public string ContactID { get; set; } = string.Empty;
    }
}
