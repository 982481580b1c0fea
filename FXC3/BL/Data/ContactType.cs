namespace FXC3.BL.Data
{
    /// <summary>A contact's kind (xContactTypeID): one contact or a contact group.</summary>
    public enum ContactType
    {
        SINGLE = 1,
        SingleContact = SINGLE,
        GROUP = 2
    }

    /// <summary>As ContactType, under the Outlook pages' name.</summary>
    public enum ContactTypes
    {
        Single = ContactType.SINGLE,
        Group = ContactType.GROUP
    }
}
