namespace FXC3.Entity.Abe
{
    /// <summary>
    /// The kinds of address book a user's address-book page shows (its "cat"): the user's own
    /// (Local), the contacts other users share (Shared), a domain's internal book (SharedOrg), a
    /// domain's external book of the user's domain (SharedGroup) or a global one (SharedGlobal),
    /// and an Exchange book.
    /// </summary>
    public enum BookCat
    {
        Local = 0,
        Shared = 1,
        SharedGlobal = 3,
        SharedOrg = 4,
        Exchange = 5,
        SharedGroup = 6
    }
}
