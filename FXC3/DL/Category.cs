namespace FXC3.DL
{
    /// <summary>The address-book kinds as the Outlook pages name them (values as Entity.Abe.BookCat).</summary>
    public enum Category
    {
        Contacts = Entity.Abe.BookCat.Local,
        SharedContacts = Entity.Abe.BookCat.Shared,
        InternalDomainAddressBook = Entity.Abe.BookCat.SharedOrg,
        Exchange = Entity.Abe.BookCat.Exchange
    }
}
