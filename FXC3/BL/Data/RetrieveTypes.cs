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
        DataSourceDict,
        /// <summary>Where an inbound route delivers: 11 a user, 12 a group.</summary>
        DestinationTypes,
        /// <summary>The conditions of an inbound route ($$TOKEN$$ keys).</summary>
        RouteTypes,
        /// <summary>The conditions of an outbound route ($$TOKEN$$ keys, page count with its operator).</summary>
        SRRuleStrTypes,
        /// <summary>Message priorities an outbound route may set: 10, 50, 60, 70.</summary>
        SRRulePrioList,
        /// <summary>Where an outbound route sends: 1 a fax agent, 2 a fax server.</summary>
        SRRuleRouteServerTypes,
        /// <summary>As SRRuleRouteServerTypes, for an alternative attempt.</summary>
        FaxServerTypeAll,
        /// <summary>The active fax agents (ID, label).</summary>
        ActiveFaxAgentList,
        /// <summary>The active fax agents (ID, label), as ActiveFaxAgentList.</summary>
        GetFaxAgentsByDomainIdLAN,
        /// <summary>All fax agents (ID, label), active or not.</summary>
        FaxAgents,
        /// <summary>An agent's licensed ports (ID, "Port n").</summary>
        GetLicChannelLstByAgent,
        /// <summary>An agent's unlicensed ports.</summary>
        GetUnLicChannelLstByAgent,
        /// <summary>An agent's ports in no port group.</summary>
        GetPGUnassignedPorts,
        /// <summary>The ports of a port group (its ID the filter).</summary>
        GetPGPortIDs,
        /// <summary>All fax agents (ID, label).</summary>
        FaxAgentAll,
        /// <summary>The port groups of an agent (ID, name).</summary>
        PortGroupList,
        /// <summary>As PortGroupList.</summary>
        PortGroupTextId,
        /// <summary>The ports of an agent (channel ID, "Port n").</summary>
        FaxPorts,
        /// <summary>As FaxPorts.</summary>
        CbxPortNumberAll,
        /// <summary>Visibilities of a network printer (as Contact_VisibilityID).</summary>
        WcfDMS,
        /// <summary>The kinds of address a user may prefer (1 e-mail, 2 fax, ...).</summary>
        Contact,
        /// <summary>The kinds of address an address may be.</summary>
        ADDR_TYPE_LST,
        /// <summary>The active network printers of the user's domain (\\server\name, label).</summary>
        PRINTER_SHARE_LST,
        /// <summary>The document folders of the user's domain (ID, name) a user's document may go to.</summary>
        DocFolderListForUser,
        /// <summary>As DocFolderListForUser.</summary>
        DocFolder,
        /// <summary>As DocFolderListForUser.</summary>
        WriteOnlyDatasources,
        /// <summary>The user's personal address books (ID, name).</summary>
        AddrBook,
        /// <summary>As AddrBook.</summary>
        ContactCategory,
        /// <summary>As AddrBook.</summary>
        USR_COMMON_USER20_ADDRBOOK,
        /// <summary>As AddrBook.</summary>
        Contact_AddrBookList_User,
        /// <summary>As Domain_Address_Book.</summary>
        DOM_MYPERSONAL_ADDRBOOK,
        /// <summary>As Domain_Address_Book.</summary>
        Contact_AddrBookList_Admin,
        /// <summary>As Domain_Address_Book.</summary>
        IntDomAddrBk,
        /// <summary>Visibilities of a contact (as Contact_VisibilityID).</summary>
        ADDRESS_VISIBILITY,
        /// <summary>As ADDRESS_VISIBILITY.</summary>
        Contact_VisibilityList_User,
        /// <summary>As ADDR_TYPE_LST.</summary>
        ADDRESS_TYPE,
        /// <summary>The kinds of address a contact-group member is reached at (FXCoreEX.BL values).</summary>
        Contact_AddrTypeList_User,
        /// <summary>As PRINTER_SHARE_LST.</summary>
        USR_COMMON_USER20_NETPRINTER_LIST,
        /// <summary>As PRINTER_SHARE_LST.</summary>
        Contact_PrinterList,
        /// <summary>As AddrBook: the books a typed recipient may be added to.</summary>
        C_ADDRESSBOOK_LIST,
        /// <summary>As AddrBook.</summary>
        C_USERADDRBK_ALL,
        /// <summary>The active users of the user's domain (ID, user name).</summary>
        C_InternalFax_ALL,
        /// <summary>Billing codes: none are kept (empty).</summary>
        C_BILLINGCODE_ALL,
        /// <summary>As DocType.</summary>
        C_DOCTYPE_WEB,
        /// <summary>The entries of a tracking dictionary (filter: its ID): entry ID, name.</summary>
        DictVals_BySetID,
        /// <summary>As ADDR_TYPE_LST: the kinds of address the recipient picker filters by.</summary>
        Prod,
        /// <summary>As Prod.</summary>
        Exch,
        /// <summary>The groups of the cover-page tokens (CONFIG, MESSAGE, OWNER, USER, UTIL, XSACT).</summary>
        TokenGroup,
        /// <summary>The cover-page tokens ($$GROUP.NAME$$, name), of a group (filter) or all.</summary>
        Token,
        /// <summary>The cover pages of the user's domain the user sees (ID, name).</summary>
        COVER_PAGE_TEMPLATE,
        /// <summary>As COVER_PAGE_TEMPLATE.</summary>
        CoverPage,
        /// <summary>The documents (type 1) of the user's domain the user sees (ID, name).</summary>
        FAX_PRINTER,
        /// <summary>As FAX_PRINTER.</summary>
        ServerDocument,
        /// <summary>As DELIVERY_PRIORITY_CONST_LIST.</summary>
        MSG_PRIORITY,
        /// <summary>As DELIVERY_PRIORITY_CONST_LIST.</summary>
        MessagePriority,
        /// <summary>The user's personal message folders: none are kept (no page makes one).</summary>
        PersonalFolder,
        /// <summary>As PersonalFolder.</summary>
        UserDataSources,
        /// <summary>The network printers of the user's domain: "\\server\name|printer ID", label.</summary>
        PrinterProfile,
        /// <summary>The action log's groups, its titles, and the titles of one group (filter).</summary>
        GetActionGroups,
        GetActionTitles,
        GetActionTitleForGroup,
        /// <summary>The user roles (1 system administrator to 4 standard user).</summary>
        UserRoleList,
        /// <summary>As ADDR_TYPE_LST.</summary>
        AddrTypeList,
        AddrType,
        /// <summary>The contact groups of an address book (filter: its ID).</summary>
        CntGrp,
        /// <summary>As CoverPage: the cover pages the print driver's user may send.</summary>
        OwnedCover,
        PQCoverpage,
        UserAuthorized
    }
}
