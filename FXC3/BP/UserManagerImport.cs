using System.Collections.Generic;
using System.Data;
using System.Linq;
using FXC3.Entity.Dir;
using FXC3.Entity.Uti;

namespace FXC3.BP
{
    public partial class UserManager
    {
        /// <summary>A new address book of the user's, named so (the name must be given and not taken).</summary>
        internal long CreateAddrBook(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) throw new FXCException(ErrorCodes.AddrBookNotFound, "Enter the address book's name.", true);
            return System.Convert.ToInt64(QueryUnique(ErrorCodes.AddrBookExists, "An address book with this name already exists.",
                @"INSERT INTO dbo.fxtb_AddrBooks (xDomainID, xUserID, xAddrBookName) SELECT xDomainID, xUserID, @name FROM dbo.fxtb_Users WHERE xUserID = @uid
                  RETURNING xAddrBookID", P("@name", name.Trim())).Rows[0][0]);
        }

        /// <summary>
        /// Makes a contact of each row (default columns: DisplayName, Company, FaxNumber, Email) in the
        /// user's address book, or in a new book of that name, with the given visibility, preferred
        /// address and notify flags; then puts their first addresses in the contact group, or in a new
        /// group of that name. A row that fails says why.
        /// </summary>
        public override DataTable ImportContact(ImportContact contact)
        {
            var rows = ImportRows(contact,
                "DisplayName", "Company", "FaxNumber", "Email");
            int book = contact.AddrBookID;
            if (book <= 0) book = (int)CreateAddrBook(contact.AddrBookName);
            var result = ImportResult();
            var members = new List<ContactAddress>();
            foreach (var row in rows)
            {
                string name = Field(row, "DisplayName");
                try
                {
                    var addresses = new[] { new { t = 2, v = Field(row, "FaxNumber") }, new { t = 1, v = Field(row, "Email") } }.Where(a => a.v.Length > 0)
                        .Select((a, i) => new ContactAddress { AddressTypeID = a.t, DisplayAddress = a.v, CanonicalAddress = a.v, IsPrimary = i == 0 }).ToList();
                    if (addresses.Count == 0) throw new FXCException(ErrorCodes.ImportLineInvalid, "The row has no fax number or e-mail address.", true);
                    long id = SaveContact(new Contact
                    {
                        AddrBookID = book, DisplayName = name, CompName = Field(row, "Company"), VisibilityID = contact.VisibilityID,
                        PreferAddressTypeID = contact.PreferAddrTypeID, IsRRSOn = contact.NotifySendSuccess, IsRRFOn = contact.NotifySendFail
                    }, addresses);
                    members.Add(addresses[0]);
                    Log(Entity.Log.LogType.Contact_Import, "CONTACT", id, name);
                    result.Rows.Add(System.Convert.ToInt32(row["#LINE"]), name, "Imported");
                }
                catch (FXCException ex)
                {
                    result.Rows.Add(System.Convert.ToInt32(row["#LINE"]), name, ex.Message);
                }
            }
            if (contact.ContactGrpID == 0 && !string.IsNullOrWhiteSpace(contact.ContactGrpName))
                SaveContactGrp(new Contact { AddrBookID = book, DisplayName = contact.ContactGrpName, Desc = contact.ContactGrpDesc, IsContactGrpViewOnly = contact.IsContactGrpViewOnly }, members);
            else if (contact.ContactGrpID > 0)
                Execute(@"INSERT INTO dbo.fxtb_Contacts_GrpMembers (xGroupID, xAddressID, xSeq)
                          SELECT g.xContactID, m.id, (SELECT COALESCE(max(x.xSeq), 0) FROM dbo.fxtb_Contacts_GrpMembers x WHERE x.xGroupID = g.xContactID) + m.seq
                          FROM dbo.fxtb_Contacts g CROSS JOIN unnest(@ids) WITH ORDINALITY m(id, seq)
                          WHERE g.xContactID = @grp AND g.xAddrBookID IN " + WritableBooksSql + " ON CONFLICT DO NOTHING",
                    P("@grp", contact.ContactGrpID), P("@ids", members.Select(a => a.AddressID).ToArray()));
            return result;
        }
    }
}
