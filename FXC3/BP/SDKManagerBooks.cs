/*
 * Serves the web services' address book calls for the acting user: its books, their contacts, and
 * the cover pages it may send. Ownership is enforced in SQL, by comparing xUserID with @uid or
 * through the OwnBook subquery, so another user's ID behaves as if it did not exist. Creating
 * books and saving contacts go through Mailbox(); SaveContact first checks an existing contact and
 * clears its addresses. CreateContact and UpdateContact both end in SaveContact. Lists come back
 * as "ID|…" strings and details as unindented XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using FXC3.Entity.Dir;
using FXC3.Entity.Sdk;

namespace FXC3.BP
{
    /// <summary>The web services' address books and contacts of the user the manager acts for (its own books).</summary>
    internal partial class SDKManager
    {
        /// <summary>
        /// Subquery of the acting user's book IDs. Statements splice it into "IN (…)" so they touch
        /// only rows in those books.
        /// </summary>
        private const string OwnBook = "SELECT xAddrBookID FROM dbo.fxtb_AddrBooks WHERE xUserID = @uid";

        public long CreateAddrBook(string addrBookName)
        {
            return Mailbox().CreateAddrBook(addrBookName);
        }

        public void UpdateAddrBook(int addrBookID, string addrBookName)
        {
            // ExecuteUnique reports a name already in use as AddrBookExists. Zero updated rows
            // means the ID is missing or belongs to another user. The name is trimmed, with null
            // read as empty.
            if (ExecuteUnique(ErrorCodes.AddrBookExists, "An address book with this name already exists.",
                    "UPDATE dbo.fxtb_AddrBooks SET xAddrBookName = @name WHERE xAddrBookID = @id AND xUserID = @uid", P("@id", addrBookID), P("@name", (addrBookName ?? string.Empty).Trim())) == 0)
                throw new FXCException(ErrorCodes.AddrBookNotFound, "The address book does not exist.");
        }

        public void DeleteAddrBook(int addrBookID)
        {
            // Another user's book deletes zero rows and gives the same not-found error.
            if (Execute("DELETE FROM dbo.fxtb_AddrBooks WHERE xAddrBookID = @id AND xUserID = @uid", P("@id", addrBookID)) == 0)
                throw new FXCException(ErrorCodes.AddrBookNotFound, "The address book does not exist.");
        }

        /// <summary>The user's address books as "ID|name".</summary>
        public string[] GetAddressBookList()
        {
            // Sorted by name ignoring case, e.g. "12|Clients".
            return Query("SELECT xAddrBookID || '|' || xAddrBookName FROM dbo.fxtb_AddrBooks WHERE xUserID = @uid ORDER BY lower(xAddrBookName)")
                .Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }

        /// <summary>Makes (contactID 0) or changes a contact of one of the user's books with its
        /// addresses (those given replace the contact's); preferAddressType is any address-type enum.</summary>
        private long SaveContact(long contactID, int addrBookID, string displayName, string firstName, string middleName, string lastName, string compName,
            Enum preferAddressType, int visibility, string description, bool notifyOnFailed, bool notifyOnSuccess, List<AddressDetail> addressList)
        {
            // Only an existing contact (ID above 0) is checked here; ID 0 means a new contact.
            if (contactID > 0)
            {
                var book = Query("SELECT xAddrBookID FROM dbo.fxtb_Contacts WHERE xContactID = @id AND xAddrBookID IN (" + OwnBook + ")", P("@id", contactID));
                if (book.Rows.Count == 0) throw new FXCException(ErrorCodes.SDK_CONTACT_NOT_FOUND, "The contact does not exist.");
                // The contact stays in its current book: the addrBookID passed in (0 from
                // UpdateContact) is replaced by the one found.
                addrBookID = Convert.ToInt32(book.Rows[0][0]);
                // The old addresses are removed first, so the list below replaces them instead of
                // adding to them.
                Execute("DELETE FROM dbo.fxtb_Contacts_Addresses WHERE xContactID = @id", P("@id", contactID));
            }
            // The preferred type is stored as the enum's integer value. Blank and null addresses
            // are dropped before numbering, so the first kept address becomes primary. An Email
            // type becomes 1 and all others 2.
            return Mailbox().SaveContact(new Contact
            {
                ContactID = contactID, AddrBookID = addrBookID, DisplayName = displayName, FirstName = firstName ?? string.Empty, MiddleName = middleName ?? string.Empty,
                LastName = lastName ?? string.Empty, CompName = compName ?? string.Empty, PreferAddressTypeID = Convert.ToInt32(preferAddressType), VisibilityID = visibility,
                Desc = description ?? string.Empty, IsRRFOn = notifyOnFailed, IsRRSOn = notifyOnSuccess
            }, (addressList ?? new List<AddressDetail>()).Where(a => a != null && !string.IsNullOrWhiteSpace(a.Address)).Select((a, i) => new ContactAddress
            {
                AddressTypeID = a.AddressType == Entity.Sdk.AddressType.Email ? 1 : 2, DisplayAddress = a.Address.Trim(), CanonicalAddress = a.Address.Trim(), IsPrimary = i == 0
            }).ToList());
        }

        public long CreateContact(int addrBookID, string displayName, string firstName, string middleName, string lastName, string compName, Enum preferAddressType,
            int visibility, string description, bool notifyOnFailed, bool notifyOnSuccess, List<AddressDetail> addressList)
        {
            // ID 0 makes SaveContact create the contact in the given book.
            return SaveContact(0, addrBookID, displayName, firstName, middleName, lastName, compName, preferAddressType, visibility, description, notifyOnFailed, notifyOnSuccess, addressList);
        }

        public void UpdateContact(long contactID, string displayName, string firstName, string middleName, string lastName, string compName, Enum preferAddressType,
            int visibility, string description, bool notifyOnFailed, bool notifyOnSuccess, List<AddressDetail> addressList)
        {
            // Book 0 is passed because SaveContact takes the book from the existing contact.
            SaveContact(contactID, 0, displayName, firstName, middleName, lastName, compName, preferAddressType, visibility, description, notifyOnFailed, notifyOnSuccess, addressList);
        }

        public void DeleteContact(long contactID)
        {
            // A missing contact and one in another user's book fail alike.
            if (Execute("DELETE FROM dbo.fxtb_Contacts WHERE xContactID = @id AND xAddrBookID IN (" + OwnBook + ")", P("@id", contactID)) == 0)
                throw new FXCException(ErrorCodes.SDK_CONTACT_NOT_FOUND, "The contact does not exist.");
        }

        /// <summary>Moves contacts of the user's books to another of its books.</summary>
        public void MoveContact(List<long> contactList, int addrBookID)
        {
            // The target book must be one of the user's books.
            if (Query(OwnBook + " AND xAddrBookID = @ab", P("@ab", addrBookID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.AddrBookNotFound, "The address book does not exist.");
            // Contacts outside the user's books stay where they are, and the update's row count is
            // not used, so unknown or foreign IDs are ignored without error.
            Execute("UPDATE dbo.fxtb_Contacts SET xAddrBookID = @ab WHERE xContactID = ANY(@ids) AND xAddrBookID IN (" + OwnBook + ")",
                P("@ab", addrBookID), P("@ids", Ids(contactList)));
        }

        /// <summary>The contacts of one of the user's books as "ID|display name|company".</summary>
        public string[] GetContactList(int addrBookID)
        {
            // A book that is not the user's yields an empty array instead of an error.
            return Query("SELECT xContactID || '|' || xDisplayName || '|' || xCompanyName FROM dbo.fxtb_Contacts WHERE xAddrBookID = @ab AND xAddrBookID IN (" + OwnBook + ") ORDER BY lower(xDisplayName)",
                P("@ab", addrBookID)).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }

        /// <summary>A contact of the user's books as XML, with its addresses.</summary>
        public string GetContactDetails(long contactID)
        {
            // The column keys below are lower case because PostgreSQL folds unquoted names.
            var dt = Query("SELECT * FROM dbo.fxtb_Contacts WHERE xContactID = @id AND xAddrBookID IN (" + OwnBook + ")", P("@id", contactID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.SDK_CONTACT_NOT_FOUND, "The contact does not exist.");
            var c = dt.Rows[0];
            var x = new XElement("Contact", new XAttribute("ID", contactID), new XAttribute("AddrBookID", c["xaddrbookid"]), new XAttribute("DisplayName", c["xdisplayname"]),
                new XAttribute("FirstName", c["xfirstname"]), new XAttribute("LastName", c["xlastname"]), new XAttribute("Company", c["xcompanyname"]),
                new XAttribute("Visibility", c["xvisibilityid"]), new XAttribute("NotifyOnFailed", c["xisrrfon"]), new XAttribute("NotifyOnSuccess", c["xisrrson"]));
            // Addresses are listed in their stored order (xSeq).
            foreach (DataRow a in Query("SELECT xAddressTypeID, xDisplayAddress FROM dbo.fxtb_Contacts_Addresses WHERE xContactID = @id ORDER BY xSeq", P("@id", contactID)).Rows)
                x.Add(new XElement("Address", new XAttribute("Type", a[0]), new XAttribute("Address", a[1])));
            return x.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The cover pages the user may send, by name.</summary>
        public string[] GetCoverPageList()
        {
            // Returns the string form of each value in the acting user's cover page data source.
            return BL.Data.DataRetrieval.GetUserDataSources(ActingUserID, BL.Data.RetrieveTypes.CoverPage).Values.Cast<object>().Select(v => v.ToString()).ToArray();
        }
    }
}
