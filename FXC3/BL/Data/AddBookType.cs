namespace FXC3.BL.Data
{
    /// <summary>
    /// A broadcast's recipient lists and kinds of address. List kinds beside the address books' (0 a
    /// user's book, 4 a domain's internal book): fax numbers (a domain's external book, or an imported
    /// CSV file), e-mail addresses and a phonebook with tracking keys (imported CSV files), fax
    /// forwarding. PHONE_ADDR_BOOK and RAW_ADDR_BOOK are the kinds of address (Entity.Enum.AddressTypes)
    /// a phonebook's entry and a recipient sent as RAW fax get.
    /// </summary>
    public enum AddBookType
    {
        PHONE_ADDR_BOOK = 2,
        RAW_ADDR_BOOK = 9,
        FAXFORWARD_ADDR_BOOK = 3,
        EMAIL_ADDR_BOOK = 5,
        FAX_ADDR_BOOK = 6,
        PHONEBOOK_ADDR_BOOK = 7
    }
}
