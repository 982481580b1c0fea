namespace FXC3.BL.Data
{
    /// <summary>The lists DataRetrieval gives for combo boxes and menus.</summary>
    public enum RetrieveTypes
    {
        /// <summary>Kinds of external address-book source, 1 to 7.</summary>
        Contact_Extenal_Connection_Type,
        /// <summary>Visibilities of an address book.</summary>
        Contact_VisibilityID,
        /// <summary>Visibilities of a delivery template.</summary>
        USER_VISIBILITY_LIST,
        /// <summary>Document types: 1 standard, 2 cover page, 4 image.</summary>
        DocType,
        /// <summary>Delivery priorities: 10, 50, 60, 70.</summary>
        DELIVERY_PRIORITY_CONST_LIST,
        /// <summary>The internal address books of a domain (ID, name).</summary>
        Domain_Address_Book,
        /// <summary>The document folders of a domain (ID, name).</summary>
        DomainStructure,
        /// <summary>The cover pages among a domain's documents (ID, name).</summary>
        COVERPAGE_LIST_BY_DOMAIN,
        /// <summary>The same list, for the domain's default cover page.</summary>
        DR_DmnCoverPageList,
        /// <summary>E-mail priorities (System.Net.Mail.MailPriority values).</summary>
        EmailPriority,
        /// <summary>The user roles the acting user may give: its own and those below it (1 to 4).</summary>
        FaxType,
        /// <summary>Directory-sync providers: AD.LDAP, LN.LDAP, OPEN.LDAP.</summary>
        SyncProvider,
        /// <summary>Visibilities of a tracking dictionary (as Contact_VisibilityID).</summary>
        Visibility,
        /// <summary>The active tracking dictionaries of a domain (ID, name).</summary>
        DataSourceDict
    }
}
