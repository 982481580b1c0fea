using System;
using System.Collections.Generic;

namespace FXC3.Entity.Dir
{
    /// <summary>A contact: its names and its addresses.</summary>
    [Serializable]
    public class Contact
    {
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompName { get; set; }
        public List<ContactAddress> AddressList { get; set; }
    }

    /// <summary>One address of a contact (AddressTypeID: 1 e-mail, 2 fax, 10 telephone, ...).</summary>
    [Serializable]
    public class ContactAddress
    {
        public int AddressTypeID { get; set; }
        public string DisplayAddress { get; set; }
    }
}
