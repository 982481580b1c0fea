/*
 * Builds the (value, text) lists behind combo boxes. Each of four entry points switches on a
 * RetrieveTypes value and either returns a fixed list through List or runs a query through Rows,
 * and both fill an OrderedDictionary so display order is kept. The general, user and agent lookups
 * also have list overloads that map each requested type to its dictionary in the same order. A
 * type that an entry point does not handle throws ArgumentOutOfRangeException, so each type must
 * go to the matching method. Two small queries at the end read printer and fax agent settings
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Data;
using FXC3.DL.DC;

namespace FXC3.BL.Data
{
    /// <summary>
    /// Lists of (value, text) pairs for combo boxes, in display order. Keys are the values as
    /// strings. Fixed lists come from here; lists of a domain's objects come from the database.
    /// </summary>
    public static partial class DataRetrieval
    {
        public static IDictionary GetGeneralDataSources(long userID, RetrieveTypes retrieveTypes)
        {
            // With a null filter, filtered lists fall back as follows: Convert.ToInt32 gives 0 for
            // the address book and dictionary lists, the port list compares against an empty
            // string, Token returns every token, and GetActionTitleForGroup matches no group.
            return GetGeneralDataSources(userID, retrieveTypes, null);
        }

        public static List<IDictionary> GetGeneralDataSources(long userID, List<RetrieveTypes> retrieveTypes, object filter)
        {
            // Returns one dictionary per requested type, in the same order as the request. The
            // first unhandled type throws, and nothing is returned for the rest.
            return retrieveTypes.Select(t => GetGeneralDataSources(userID, t, filter)).ToList();
        }

        /// <summary>The conditions routes test, by key, with their names.</summary>
        internal static readonly IDictionary RouteConditions = List(
            "$$MESSAGE.XSACT.BARCODE$$", "Barcode", "$$MESSAGE.EXCH_UM_RECIPIENT$$", "Exchange UM recipient",
            "$$MESSAGE.XSACT.XMIT.PORT_NO$$", "Port", "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$", "Routing digits",
            "$$MESSAGE.XSACT.XMIT.CALLER_ID$$", "Caller ID", "$$MESSAGE.XSACT.XMIT.REMOTE_CSID$$", "Remote CSID",
            "$$MESSAGE.XSACT.XMIT.SERVER_NAME$$", "Server name", "$$MESSAGE.XSACT.OCR_CONTENT$$", "OCR content",
            "$$USER.DOMAIN_ID$$", "Domain", "$$USER.USERID$$", "User", "$$MESSAGE.XSACT_PAGE_COUNT$$", "Page count");

        /// <summary>The tokens a cover page may hold (filled in for each recipient when it is
        /// rendered): group, token, name.</summary>
        internal static readonly string[][] CoverPageTokens =
        {
            new[] { "MESSAGE", "$$MESSAGE.SUBJECT$$", "Subject" }, new[] { "MESSAGE", "$$MESSAGE.NOTES$$", "Notes" },
            new[] { "MESSAGE", "$$MESSAGE.MESSAGE_NO$$", "Message number" }, new[] { "MESSAGE", "$$MESSAGE.BILLING_CODE$$", "Billing code" },
            new[] { "MESSAGE", "$$MESSAGE.PAGE_COUNT$$", "Page count" },
            new[] { "OWNER", "$$OWNER.NAME$$", "Sender name" }, new[] { "OWNER", "$$OWNER.COMPANY$$", "Sender company" },
            new[] { "USER", "$$USER.USERNAME$$", "User name" }, new[] { "USER", "$$USER.EMAIL$$", "E-mail" },
            new[] { "XSACT", "$$XSACT.RECIPIENT.NAME$$", "Recipient name" }, new[] { "XSACT", "$$XSACT.RECIPIENT.COMPANY$$", "Recipient company" },
            new[] { "XSACT", "$$XSACT.RECIPIENT.ADDRESS$$", "Recipient fax number" },
            new[] { "UTIL", "$$UTIL.DATE$$", "Date" }, new[] { "UTIL", "$$UTIL.TIME$$", "Time" },
            new[] { "CONFIG", "$$CONFIG.COMPANY.NAME$$", "Company name" }
        };

        public static IDictionary GetGeneralDataSources(long userID, RetrieveTypes retrieveTypes, object filter)
        {
            switch (retrieveTypes)
            {
                case RetrieveTypes.DestinationTypes:
                    return List("11", "User", "12", "Group");
                case RetrieveTypes.CntGrp:
                    // Returns contacts of type 2 in the address book given by the filter, but only
                    // when that book belongs to the user or is a book of the user's domain with no
                    // owner. An unknown user matches no rows.
                    return Rows(@"SELECT c.xContactID AS ""xID"", c.xDisplayName AS ""xName"" FROM dbo.fxtb_Contacts c JOIN dbo.fxtb_AddrBooks b ON b.xAddrBookID = c.xAddrBookID
                                  JOIN dbo.fxtb_Users u ON u.xUserID = @uid
                                  WHERE c.xAddrBookID = @ab AND c.xContactTypeID = 2 AND (b.xUserID = @uid OR (b.xUserID IS NULL AND b.xDomainID = u.xDomainID))
                                  ORDER BY lower(c.xDisplayName)", new InputDataParameter("@uid", userID, DbType.Int64),
                        new InputDataParameter("@ab", Convert.ToInt32(filter), DbType.Int32));
                case RetrieveTypes.GetActionGroups:
                case RetrieveTypes.GetActionTitles:
                case RetrieveTypes.GetActionTitleForGroup:
                    // Each public static field of LogType must carry both a Category and a
                    // Description attribute; a field missing either throws NullReferenceException
                    // here. GetActionGroups yields categories, the other two yield descriptions,
                    // and GetActionTitleForGroup keeps only fields whose category equals the
                    // filter.
                    var names = typeof(Entity.Log.LogType).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                        .Select(f => new[] { ((System.ComponentModel.CategoryAttribute)Attribute.GetCustomAttribute(f, typeof(System.ComponentModel.CategoryAttribute))).Category,
                                             ((System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(f, typeof(System.ComponentModel.DescriptionAttribute))).Description })
                        .Where(n => retrieveTypes != RetrieveTypes.GetActionTitleForGroup || n[0] == (string)filter)
                        .Select(n => retrieveTypes == RetrieveTypes.GetActionGroups ? n[0] : n[1]).Distinct().OrderBy(n => n);
                    // Each name becomes both key and text. Distinct above matters because
                    // OrderedDictionary.Add throws on a duplicate key.
                    return List(names.SelectMany(n => new[] { n, n }).ToArray());
                case RetrieveTypes.RouteTypes:
                    return List(RouteConditions.Keys.Cast<string>().Take(8).SelectMany(k => new[] { k, (string)RouteConditions[k] }).ToArray());
                case RetrieveTypes.SRRuleStrTypes:
                    // These keys carry a comparison suffix, such as "$$MESSAGE.XSACT_PAGE_COUNT$$
                    // >", so each page-count rule is a separate entry.
                    return List("$$USER.DOMAIN_ID$$", "Domain", "$$USER.USERID$$", "User", "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$", "Routing digits",
                        "$$MESSAGE.XSACT_PAGE_COUNT$$ =", "Page count =", "$$MESSAGE.XSACT_PAGE_COUNT$$ >", "Page count >",
                        "$$MESSAGE.XSACT_PAGE_COUNT$$ <", "Page count <");
                case RetrieveTypes.SRRulePrioList:
                    return GetGeneralDataSources(userID, RetrieveTypes.DELIVERY_PRIORITY_CONST_LIST, filter);
                case RetrieveTypes.SRRuleRouteServerTypes:
                case RetrieveTypes.FaxServerTypeAll:
                    return List("1", "Fax agent", "2", "Fax server");
                case RetrieveTypes.ActiveFaxAgentList:
                case RetrieveTypes.GetFaxAgentsByDomainIdLAN:
                case RetrieveTypes.FaxAgents:
                case RetrieveTypes.FaxAgentAll:
                    // The name shown is the server label, or the server name when the label is
                    // empty. @all is true only for FaxAgentAll and FaxAgents, which therefore
                    // include inactive agents. The other two types list active agents only.
                    return Rows(@"SELECT xAgentID AS ""xID"", CASE WHEN xServerLabel = '' THEN xServerName ELSE xServerLabel END AS ""xName""
                                  FROM dbo.fxtb_FaxAgents WHERE xIsActive OR @all ORDER BY xAgentID",
                        new InputDataParameter("@all", retrieveTypes == RetrieveTypes.FaxAgentAll || retrieveTypes == RetrieveTypes.FaxAgents, DbType.Boolean));
                case RetrieveTypes.GetPGPortIDs:
                    // The group ID is compared as text with the filter's string form, and a null
                    // filter becomes an empty string.
                    return Rows(@"SELECT c.xChannelID AS ""xID"", 'Port ' || c.xPortNo AS ""xName"" FROM dbo.fxtb_FaxChannelGroups_Members m
                                  JOIN dbo.fxtb_FaxChannels c ON c.xChannelID = m.xChannelID WHERE m.xChannelGrpID::text = @grp ORDER BY c.xPortNo",
                        new InputDataParameter("@grp", filter == null ? string.Empty : filter.ToString(), DbType.String));
                case RetrieveTypes.Contact_Extenal_Connection_Type:
                    return List("1", "OLE DB", "2", "ODBC", "3", "Exchange 2003", "4", "Exchange 2007",
                        "5", "Exchange 2007 SP1", "6", "Exchange 2010", "7", "Exchange 2010 SP1");
                case RetrieveTypes.DocType:
                    return List("1", "Document", "2", "Cover page", "4", "Image");
                case RetrieveTypes.DELIVERY_PRIORITY_CONST_LIST:
                    return List("10", "Lowest", "50", "Low", "60", "Normal", "70", "High");
                case RetrieveTypes.SyncProvider:
                    return List("AD.LDAP", "Active Directory", "LN.LDAP", "Lotus Notes", "OPEN.LDAP", "OpenLDAP");
                case RetrieveTypes.EmailPriority:
                    return List("0", "Normal", "1", "Low", "2", "High");
                case RetrieveTypes.TokenGroup:
                    return List(CoverPageTokens.Select(t => t[0]).Distinct().SelectMany(g => new[] { g, g }).ToArray());
                case RetrieveTypes.Token:
                    // A filter that is null, empty or not a string returns all tokens, with the
                    // token as key and its display name as text.
                    return List(CoverPageTokens.Where(t => string.IsNullOrEmpty(filter as string) || t[0] == (string)filter)
                        .SelectMany(t => new[] { t[1], t[2] }).ToArray());
                case RetrieveTypes.DictVals_BySetID:
                    return Rows(@"SELECT xDictValueID AS ""xID"", xEntryName AS ""xName"" FROM dbo.fxtb_TrackDicts_Values
                                  WHERE xDictID = @dict ORDER BY lower(xEntryName)", new InputDataParameter("@dict", Convert.ToInt32(filter), DbType.Int32));
                case RetrieveTypes.Contact_AddrTypeList_User:
                    // Keys are listed out of numeric order (Fax before E-mail), and that order is
                    // the order of display.
                    return List("2", "Fax", "1", "E-mail", "3", "HTTP", "4", "FTP", "5", "File", "6", "Printer", "9", "RAW fax");
            }
            throw new ArgumentOutOfRangeException("retrieveTypes", retrieveTypes, "Not a general list.");
        }

        public static List<IDictionary> GetUserDataSources(long userID, List<RetrieveTypes> retrieveTypes)
        {
            // Maps each requested type to its dictionary in request order. The first unhandled
            // type throws.
            return retrieveTypes.Select(t => GetUserDataSources(userID, t)).ToList();
        }

        public static IDictionary GetUserDataSources(long userID, RetrieveTypes retrieveTypes)
        {
            switch (retrieveTypes)
            {
                case RetrieveTypes.UserRoleList:
                    return List("1", "System administrator", "2", "Domain administrator", "3", "Super user", "4", "Standard user");
                case RetrieveTypes.AddrTypeList:
                case RetrieveTypes.AddrType:
                case RetrieveTypes.Contact:
                case RetrieveTypes.ADDR_TYPE_LST:
                case RetrieveTypes.ADDRESS_TYPE:
                case RetrieveTypes.Prod:
                case RetrieveTypes.Exch:
                    // This fixed list also has Mobile and Phone, which the general address type
                    // list at the end of GetGeneralDataSources lacks.
                    return List("1", "E-mail", "2", "Fax", "3", "HTTP", "4", "FTP", "5", "File", "6", "Printer", "7", "Mobile", "9", "RAW fax", "10", "Phone");
                case RetrieveTypes.DocFolderListForUser:
                case RetrieveTypes.DocFolder:
                case RetrieveTypes.WriteOnlyDatasources:
                    // Lists every folder in the user's domain, without any check on who owns it.
                    return Rows(@"SELECT f.xFolderID AS ""xID"", f.xFolderName AS ""xName"" FROM dbo.fxtb_DocFolders f
                                  JOIN dbo.fxtb_Users u ON u.xDomainID = f.xDomainID WHERE u.xUserID = @uid ORDER BY lower(f.xFolderName)",
                        new InputDataParameter("@uid", userID, DbType.Int64));
                case RetrieveTypes.AddrBook:
                case RetrieveTypes.C_USERADDRBK_ALL:
                case RetrieveTypes.C_ADDRESSBOOK_LIST:
                case RetrieveTypes.ContactCategory:
                case RetrieveTypes.USR_COMMON_USER20_ADDRBOOK:
                case RetrieveTypes.Contact_AddrBookList_User:
                    // Lists only the address books owned by the user, so domain-wide books are
                    // excluded.
                    return Rows(@"SELECT xAddrBookID AS ""xID"", xAddrBookName AS ""xName"" FROM dbo.fxtb_AddrBooks
                                  WHERE xUserID = @uid ORDER BY lower(xAddrBookName)", new InputDataParameter("@uid", userID, DbType.Int64));
                case RetrieveTypes.COVER_PAGE_TEMPLATE:
                case RetrieveTypes.CoverPage:
                case RetrieveTypes.OwnedCover:
                case RetrieveTypes.PQCoverpage:
                case RetrieveTypes.UserAuthorized:
                case RetrieveTypes.FAX_PRINTER:
                case RetrieveTypes.ServerDocument:
                    // The domain comes from the user's row. @type is 1 for FAX_PRINTER and
                    // ServerDocument and 2 for the rest, which the DocType list names Document and
                    // Cover page. A document shows if it has no owner, is the user's own, or has
                    // visibility 2 or 3, which the Visibility list names Public and Global.
                    return Rows(@"SELECT d.xDocumentID AS ""xID"", d.xDocName AS ""xName"" FROM dbo.fxtb_Documents d
                                  JOIN dbo.fxtb_DocFolders f ON f.xFolderID = d.xFolderID JOIN dbo.fxtb_Users u ON u.xDomainID = f.xDomainID
                                  WHERE u.xUserID = @uid AND d.xDocTypeID = @type AND (d.xUserID IS NULL OR d.xUserID = @uid OR d.xVisibilityID IN (2, 3))
                                  ORDER BY lower(d.xDocName)", new InputDataParameter("@uid", userID, DbType.Int64),
                        new InputDataParameter("@type", retrieveTypes == RetrieveTypes.FAX_PRINTER || retrieveTypes == RetrieveTypes.ServerDocument ? 1 : 2, DbType.Int32));
                case RetrieveTypes.MSG_PRIORITY:
                case RetrieveTypes.MessagePriority:
                    return GetGeneralDataSources(userID, RetrieveTypes.DELIVERY_PRIORITY_CONST_LIST);
                case RetrieveTypes.C_InternalFax_ALL:
                    // Lists the active users of the user's domain, the user included when active.
                    return Rows(@"SELECT o.xUserID AS ""xID"", o.xUserName AS ""xName"" FROM dbo.fxtb_Users o JOIN dbo.fxtb_Users u ON u.xDomainID = o.xDomainID
                                  WHERE u.xUserID = @uid AND o.xIsActive ORDER BY lower(o.xUserName)", new InputDataParameter("@uid", userID, DbType.Int64));
                case RetrieveTypes.PersonalFolder:
                case RetrieveTypes.UserDataSources:
                case RetrieveTypes.C_BILLINGCODE_ALL:
                    // No billing codes or personal folders are kept: a code is typed.
                    return List();
                case RetrieveTypes.C_DOCTYPE_WEB:
                    return GetGeneralDataSources(userID, RetrieveTypes.DocType);
                case RetrieveTypes.PrinterProfile:
                    // The key joins the share path and the printer ID. For example, server S1,
                    // share P and ID 7 give \\S1\P|7, and the label is shown.
                    return Rows(@"SELECT '\\' || p.xServerName || '\' || p.xName || '|' || p.xPrinterID AS ""xID"", p.xLabel AS ""xName"" FROM dbo.fxtb_Printers p
                                  JOIN dbo.fxtb_Users u ON u.xDomainID = p.xDomainID WHERE u.xUserID = @uid AND p.xIsActive ORDER BY lower(p.xLabel)",
                        new InputDataParameter("@uid", userID, DbType.Int64));
                case RetrieveTypes.PRINTER_SHARE_LST:
                case RetrieveTypes.USR_COMMON_USER20_NETPRINTER_LIST:
                case RetrieveTypes.Contact_PrinterList:
                    // The same printers as PrinterProfile, but the key is only the share path,
                    // such as \\S1\P.
                    return Rows(@"SELECT '\\' || p.xServerName || '\' || p.xName AS ""xID"", p.xLabel AS ""xName"" FROM dbo.fxtb_Printers p
                                  JOIN dbo.fxtb_Users u ON u.xDomainID = p.xDomainID WHERE u.xUserID = @uid AND p.xIsActive ORDER BY lower(p.xLabel)",
                        new InputDataParameter("@uid", userID, DbType.Int64));
                case RetrieveTypes.Contact_VisibilityID:
                case RetrieveTypes.ADDRESS_VISIBILITY:
                case RetrieveTypes.Contact_VisibilityList_User:
                case RetrieveTypes.USER_VISIBILITY_LIST:
                case RetrieveTypes.Visibility:
                case RetrieveTypes.WcfDMS:
                    return List("1", "Private", "2", "Public", "3", "Global");
                case RetrieveTypes.FaxType:
                    // Lists the roles from the user's own role up to 4. For example, role 2 gives
                    // 2, 3 and 4: Domain administrator, Super user and Standard user. An unknown
                    // user gives no rows.
                    return Rows(@"SELECT g AS ""xID"", CASE g WHEN 1 THEN 'System administrator' WHEN 2 THEN 'Domain administrator'
                                  WHEN 3 THEN 'Super user' ELSE 'Standard user' END AS ""xName""
                                  FROM dbo.fxtb_Users u, generate_series(u.xRoleID, 4) g WHERE u.xUserID = @uid ORDER BY g",
                        new InputDataParameter("@uid", userID, DbType.Int64));
            }
            throw new ArgumentOutOfRangeException("retrieveTypes", retrieveTypes, "Not a user list.");
        }

        public static IDictionary GetDomainDataSources(long userID, RetrieveTypes retrieveTypes, long domainID)
        {
            string sql;
            switch (retrieveTypes)
            {
                case RetrieveTypes.Domain_Address_Book:
                case RetrieveTypes.DOM_MYPERSONAL_ADDRBOOK:
                case RetrieveTypes.Contact_AddrBookList_Admin:
                case RetrieveTypes.IntDomAddrBk:
                    // Only the domain's own books: external books and books owned by a user are
                    // excluded.
                    sql = @"SELECT xAddrBookID AS ""xID"", xAddrBookName AS ""xName"" FROM dbo.fxtb_AddrBooks
                            WHERE xDomainID = @dmn AND NOT xIsAddrBookExt AND xUserID IS NULL ORDER BY lower(xAddrBookName)";
                    break;
                case RetrieveTypes.DomainStructure:
                    sql = @"SELECT xFolderID AS ""xID"", xFolderName AS ""xName"" FROM dbo.fxtb_DocFolders
                            WHERE xDomainID = @dmn ORDER BY lower(xFolderName)";
                    break;
                case RetrieveTypes.COVERPAGE_LIST_BY_DOMAIN:
                case RetrieveTypes.DR_DmnCoverPageList:
                    // Cover pages (document type 2) in all of the domain's folders, whatever their
                    // visibility.
                    sql = @"SELECT d.xDocumentID AS ""xID"", d.xDocName AS ""xName"" FROM dbo.fxtb_Documents d
                            JOIN dbo.fxtb_DocFolders f ON f.xFolderID = d.xFolderID
                            WHERE f.xDomainID = @dmn AND d.xDocTypeID = 2 ORDER BY lower(d.xDocName)";
                    break;
                case RetrieveTypes.DataSourceDict:
                    sql = @"SELECT xDictID AS ""xID"", xDictName AS ""xName"" FROM dbo.fxtb_TrackDicts
                            WHERE xDomainID = @dmn AND xIsActive ORDER BY lower(xDictName)";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("retrieveTypes", retrieveTypes, "Not a domain list.");
            }
            return Rows(sql, new InputDataParameter("@dmn", domainID, DbType.Int64));
        }

        public static IDictionary GetAgentDataSources(long userID, RetrieveTypes retrieveTypes, int agentID)
        {
            // A single @agent parameter is built before the switch and shared by whichever query
            // runs.
            var agent = new InputDataParameter("@agent", agentID, DbType.Int32);
            switch (retrieveTypes)
            {
                case RetrieveTypes.PortGroupList:
                case RetrieveTypes.PortGroupTextId:
                    return Rows(@"SELECT xChannelGrpID AS ""xID"", xChannelGrpName AS ""xName"" FROM dbo.fxtb_FaxChannelGroups
                                  WHERE xAgentID = @agent ORDER BY lower(xChannelGrpName)", agent);
                case RetrieveTypes.GetLicChannelLstByAgent:
                case RetrieveTypes.GetUnLicChannelLstByAgent:
                    // @lic is true for GetLicChannelLstByAgent, so the same query lists either
                    // licensed or unlicensed ports.
                    return Rows(@"SELECT xChannelID AS ""xID"", 'Port ' || xPortNo AS ""xName"" FROM dbo.fxtb_FaxChannels
                                  WHERE xAgentID = @agent AND xIsLicensed = @lic ORDER BY xPortNo", agent,
                        new InputDataParameter("@lic", retrieveTypes == RetrieveTypes.GetLicChannelLstByAgent, DbType.Boolean));
                case RetrieveTypes.GetPGUnassignedPorts:
                    // Lists ports of the agent that belong to no channel group.
                    return Rows(@"SELECT xChannelID AS ""xID"", 'Port ' || xPortNo AS ""xName"" FROM dbo.fxtb_FaxChannels c
                                  WHERE xAgentID = @agent AND NOT EXISTS (SELECT 1 FROM dbo.fxtb_FaxChannelGroups_Members m WHERE m.xChannelID = c.xChannelID)
                                  ORDER BY xPortNo", agent);
                case RetrieveTypes.FaxPorts:
                case RetrieveTypes.CbxPortNumberAll:
                    return Rows(@"SELECT xChannelID AS ""xID"", 'Port ' || xPortNo AS ""xName"" FROM dbo.fxtb_FaxChannels
                                  WHERE xAgentID = @agent ORDER BY xPortNo", agent);
            }
            throw new ArgumentOutOfRangeException("retrieveTypes", retrieveTypes, "Not an agent list.");
        }

        public static List<IDictionary> GetAgentDataSources(long userID, List<RetrieveTypes> paramList, int agentID)
        {
            // Maps each requested type to its dictionary in request order, all for the same agent.
            return paramList.Select(t => GetAgentDataSources(userID, t, agentID)).ToList();
        }

        /// <summary>The (xID, xName) rows of a query, in their order.</summary>
        private static IDictionary Rows(string sql, params InputDataParameter[] parameters)
        {
            var p = new DataParameterCollection();
            p.AddRange(parameters);
            var result = new OrderedDictionary();
            // Both columns are read with ToString, so a null name becomes an empty string. A
            // repeated xID makes OrderedDictionary.Add throw ArgumentException.
            foreach (DataRow r in DbUtil.ExecuteQuery(sql, p, new DbConnectionString(true)).Rows)
                result.Add(r["xID"].ToString(), r["xName"].ToString());
            return result;
        }

        private static IDictionary List(params string[] keyValues)
        {
            var result = new OrderedDictionary();
            // Arguments are read in key, text pairs. An odd count throws IndexOutOfRangeException
            // on the last key, and no arguments give an empty dictionary.
            for (int i = 0; i < keyValues.Length; i += 2) result.Add(keyValues[i], keyValues[i + 1]);
            return result;
        }

        /// <summary>Whether a printer profile prints a banner page first.</summary>
        public static bool GetPrinterAllowBannerPage(int printerID)
        {
            var dt = DbUtil.ExecuteQuery("SELECT xAllowBannerPage FROM dbo.fxtb_Printers WHERE xPrinterID = @id",
                new DataParameterCollection { new InputDataParameter("@id", printerID, DbType.Int32) }, new DbConnectionString(true));
            // A missing printer gives false. A null xAllowBannerPage fails the cast to bool.
            return dt.Rows.Count > 0 && (bool)dt.Rows[0][0];
        }

        /// <summary>Where the portal reaches a fax agent: xServerIP, xServerPort, xEFDR, xNumPorts.</summary>
        public static DataTable GetFaxAgentInfo(string value)
        {
            // The agent ID is compared as text with the given string. xNumOfPorts is renamed to
            // xNumPorts, so callers read that name.
            return DbUtil.ExecuteQuery("SELECT xServerIP, xServerPort, xEFDR, xNumOfPorts AS \"xNumPorts\" FROM dbo.fxtb_FaxAgents WHERE xAgentID::text = @id",
                new DataParameterCollection { new InputDataParameter("@id", value, DbType.String) }, new DbConnectionString(true));
        }
    }
}
