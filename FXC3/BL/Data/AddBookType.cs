namespace FXC3.BL.Data
{
    /// <summary>Kinds of address book a contact import fills.</summary>
    public enum AddBookType
    {
        FAX_ADDR_BOOK = 1,
        EMAIL_ADDR_BOOK = 2,
        PHONE_ADDR_BOOK = 3,
        PHONEBOOK_ADDR_BOOK = 4,
        FAXFORWARD_ADDR_BOOK = 5,
        RAW_ADDR_BOOK = 6
    }
}
