using System;
using System.Collections.Generic;

namespace FXC3.Entity.Dir
{
    /// <summary>A contact: its names, the kind of address preferred and its addresses; in an address
    /// book (AddrBookID), a single contact or a group (ContactTypeID, see BL.Data.ContactType).
    /// IsRRFOn / IsRRSOn: notify the contact when a fax to it fails / succeeds; IsContactGrpViewOnly:
    /// made for a group, shown only in it.</summary>
    [Serializable]
    public class Contact
    {
        public long ContactID { get; set; }
        public int AddrBookID { get; set; }
        public int ContactTypeID { get; set; }
        public int VisibilityID { get; set; }
        public string Desc { get; set; }
        public bool IsRRFOn { get; set; }
        public bool IsRRSOn { get; set; }
        public bool IsContactGrpViewOnly { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string CompName { get; set; }
        public int PreferAddressTypeID { get; set; }
        public List<ContactAddress> AddressList { get; set; }
    }

    /// <summary>One address of a contact (AddressTypeID: see Entity.Enum.AddressTypes); NOR and NOS:
    /// notify on receiving and on sending; IsRemoved: to be deleted when the contact is saved.</summary>
    [Serializable]
    public class ContactAddress
    {
        public long AddressID { get; set; }
        public long ContactID { get; set; }
        public int AddressTypeID { get; set; }
        public string DisplayAddress { get; set; }
        public string CanonicalAddress { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsRemoved { get; set; }
        public bool NOR { get; set; }
        public bool NOS { get; set; }
        public int Sequence { get; set; }
    }
}
