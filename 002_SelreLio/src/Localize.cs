/*
 * Turns stored codes into display text taken from the Resources.Common, Resources.ActionTitle and
 * Resources.Message string tables. The *List methods copy a caller's code-to-text dictionary into
 * a new ordered ListDictionary, replacing each recognized code's text with a resource string. The
 * single-value methods map one int, bool or string code to its text, each with its own rule for
 * unknown codes. The *Xml methods return an XML string from the resource table, falling back to a
 * file read by GetXmlString during a web request. All members are static, share no state and need
 * no call order.
 */
using Resources;

namespace SelreLio
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Web;
    using System.Xml;

    /// -----------------------------------------------------------------------------
    /// <summary>
    /// Class for localizing resources
    /// </summary>
    /// -----------------------------------------------------------------------------
    internal class Localize
    {
        #region Methods

        /// <summary>Generates localizes Visibility options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        public static IDictionary VisibilityList(IDictionary dataSource)
        {
            // A new ListDictionary is built on every call, and dataSource itself is only
            // enumerated, never written to. ListDictionary keeps entries in the order they were
            // added, which here is the enumeration order of dataSource, so anything bound to the
            // result lists the options in the source's order. Its lookups are linear scans, which
            // suits short option lists such as these four visibility codes.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            // An empty dataSource gives an empty result. A null dataSource throws
            // NullReferenceException when foreach asks it for an enumerator, before anything is
            // returned.
            foreach (DictionaryEntry entry in dataSource)
            {
                // Keys are turned into text and trimmed, so the result always has string keys,
                // even when the source used integer keys. For example, a source key " 2 " is
                // stored as "2".
                string tmpKey = entry.Key.ToString().Trim();
                // The value is also trimmed. It survives only when the code below is not
                // recognized. A null Value throws NullReferenceException here, which ends the
                // whole call.
                string tmpValue = entry.Value.ToString().Trim();

                // Convert.ToInt32 parses the trimmed key as a decimal integer in the current
                // culture. A key such as "abc" or "" throws FormatException. A key outside the
                // Int32 range throws OverflowException. Either exception stops the call and no
                // partial list is returned. A leading sign or zeros parse away, so "+2" or "02"
                // selects case 2, while the stored key stays "+2" or "02".
                switch (Convert.ToInt32(tmpKey))
                {
                    // Only codes 1 to 4 are recognized. Any other integer, such as 0 or 5, skips
                    // the switch and keeps the trimmed source text as its value. The single-value
                    // Visibility method further down maps the same four codes to the same four
                    // entries, so a new visibility code has to be added to both switches.
                    case 1:
                        tmpValue = Resources.Common.VisibilityPrivate;
                        break;

                    case 2:
                        tmpValue = Resources.Common.VisibilityPublic;
                        break;

                    case 3:
                        tmpValue = Resources.Common.VisibilityGlobal;
                        break;

                    case 4:
                        tmpValue = Resources.Common.VisibilityDisabled;
                        break;
                }

                // ListDictionary.Add throws ArgumentException when the key is already present. So
                // two source keys that become equal after trimming, such as "1" and " 1", end the
                // call. Keys that only parse to the same number, such as "1" and "01", stay
                // distinct keys, and both get the VisibilityPrivate text.
                result.Add(tmpKey, tmpValue);
            }

            // The caller owns the returned dictionary, which has exactly one entry per source
            // entry, in source order.
            return result;
        }

        /// <summary>Generates localizes external connection type options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        public static IDictionary ExtConnTypeList(IDictionary dataSource)
        {
            // Built the same way as VisibilityList: a new ordered ListDictionary with trimmed
            // string keys and trimmed source text as the default value.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // The connection-type keys must be integers. A non-numeric key makes
                // Convert.ToInt32 throw FormatException before any result is returned.
                switch (Convert.ToInt32(tmpKey))
                {
                    // This switch recognizes codes 1 to 7, but not 0. The single-value ExtConnType
                    // below also maps 0, to ConnTypeInternal. So a source entry {"0", "Internal"}
                    // keeps its own text "Internal" here, while ExtConnType(0) returns the
                    // resource string.
                    case 1:
                        tmpValue = Resources.Common.ConnTypeOleDb;
                        break;

                    case 2:
                        tmpValue = Resources.Common.ConnTypeOdbc;
                        break;

                    // Codes 3 to 7 each pick a separate Exchange connection-type text. Each number
                    // has its own resource entry, so reordering the cases changes nothing, but
                    // renumbering them changes the label shown for stored rows.
                    case 3:
                        tmpValue = Resources.Common.ConnTypeExch2003;
                        break;

                    case 4:
                        tmpValue = Resources.Common.ConnTypeExch2007;
                        break;

                    case 5:
                        tmpValue = Resources.Common.ConnTypeExch2007SP1;
                        break;

                    case 6:
                        tmpValue = Resources.Common.ConnTypeExch2010;
                        break;

                    case 7:
                        tmpValue = Resources.Common.ConnTypeExch2010SP1;
                        break;
                }

                // Unrecognized codes, for example 8, keep their trimmed source text. Keys that
                // collide after trimming throw ArgumentException from Add, as in the other list
                // methods.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localizes Priority options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        public static IDictionary PriorityList(IDictionary dataSource)
        {
            // Same construction as the other numeric lists: a new ordered ListDictionary, leaving
            // dataSource as it was.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // Priority codes are sparse. Only 10, 50, 60 and 70 have resource texts, and
                // everything in between is left as the source gave it. Parsing is numeric, so
                // "050" still selects case 50, while 55 keeps its source text.
                switch (Convert.ToInt32(tmpKey))
                {
                    // Worked example: a source {"10": "Lowest", "55": "Custom"} gives {"10":
                    // PriorityLowest text, "55": "Custom"}, in that order.
                    case 10:
                        tmpValue = Resources.Common.PriorityLowest;
                        break;

                    case 50:
                        tmpValue = Resources.Common.PriorityLow;
                        break;

                    case 60:
                        tmpValue = Resources.Common.PriorityNormal;
                        break;

                    case 70:
                        tmpValue = Resources.Common.PriorityHigh;
                        break;
                }

                // Each entry is added whether or not its code was recognized, so the count of
                // priority options always matches the source.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localizes Destination type options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        public static IDictionary DestinationTypeList(IDictionary dataSource)
        {
            // Same construction as VisibilityList. Only the mapping in the switch differs.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // Only 11 and 12 are localized, as the User and Group texts. These are the same
                // codes and entries used by the single-value DestinationType method. Other
                // integers keep their source text, and non-integers throw FormatException.
                switch (Convert.ToInt32(tmpKey))
                {
                    case 11:
                        tmpValue = Resources.Common.User;
                        break;

                    case 12:
                        tmpValue = Resources.Common.Group;
                        break;
                }

                // Because the values are shared Common entries, a change to the User or Group text
                // also changes the other lists in this class that use those entries.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localizes Outbound routing option</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        /// <history>
        /// 2008/01/15  Renamed from RuleTypeList ==> TokenList
        /// 2008/02/14  Added Page count routing option
        /// 2008/04/30  Added Fax Route Digits, Caller ID and Remote CSID routing options
        /// 2008/05/23  Added Serve Name replaces EmailSender token
        /// 2014/12/16  Updated user photo directory token to user ID
        /// 2015/12/15  Added OCR Content
        /// </history>
        public static IDictionary RouteTypeList(IDictionary dataSource)
        {
            // Same construction as the numeric lists, but the keys here are routing tokens, not
            // numbers, so no parsing happens and no FormatException can occur.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // The token is upper-cased only for the comparison. The key stored in the result
                // keeps its original case, so "$$user.userid$$" matches and is stored as typed. A
                // key that is not one of these tokens never throws. It just keeps its source text.
                switch (tmpKey.ToUpperInvariant())
                {
                    // Each label has to equal the whole trimmed, upper-cased key. Every character
                    // between the $$ markers counts, including dots and underscores, so a token
                    // with a slightly different path falls through.
                    case "$$MESSAGE.XSACT.BARCODE$$":
                        tmpValue = Resources.Common.TokenBarcode;
                        break;

                    case "$$USER.DOMAIN_ID$$":
                        tmpValue = Resources.Common.Domain;
                        break;

                    case "$$MESSAGE.EXCH_UM_RECIPIENT$$":
                        tmpValue = Resources.Common.TokenExchUMRecp;
                        break;

                    case "$$MESSAGE.XSACT.XMIT.PORT_NO$$":
                        tmpValue = Resources.Common.TokenPort;
                        break;

                    // The three page-count cases have the comparison operator after the token,
                    // with exactly one space between them. Trim removes only outer whitespace. So
                    // "$$MESSAGE.XSACT_PAGE_COUNT$$  >" with two spaces, or
                    // "$$MESSAGE.XSACT_PAGE_COUNT$$>" with none, does not match and keeps its
                    // source text.
                    case "$$MESSAGE.XSACT_PAGE_COUNT$$ =":
                        tmpValue = Resources.Common.TokenPgCountEqual;
                        break;

                    case "$$MESSAGE.XSACT_PAGE_COUNT$$ >":
                        tmpValue = Resources.Common.TokenPgCountGreater;
                        break;

                    case "$$MESSAGE.XSACT_PAGE_COUNT$$ <":
                        tmpValue = Resources.Common.TokenPgCountLesser;
                        break;

                    // The XMIT tokens for route digits, caller ID, remote CSID and server name
                    // each have their own Token* entry in Resources.Common.
                    case "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$":
                        tmpValue = Resources.Common.TokenRouteDigit;
                        break;

                    case "$$MESSAGE.XSACT.XMIT.CALLER_ID$$":
                        tmpValue = Resources.Common.TokenCallerID;
                        break;

                    case "$$MESSAGE.XSACT.XMIT.REMOTE_CSID$$":
                        tmpValue = Resources.Common.TokenCSID;
                        break;

                    case "$$MESSAGE.XSACT.XMIT.SERVER_NAME$$":
                        tmpValue = Resources.Common.TokenServerName;
                        break;

                    // $$USER.USERID$$ and $$USER.DOMAIN_ID$$ use the general User and Domain
                    // entries, not Token* entries. They show the same text as the USER and DOMAIN
                    // groups in ActionGrpList, and they change together when those resources
                    // change.
                    case "$$USER.USERID$$":
                        tmpValue = Resources.Common.User;
                        break;

                    case "$$MESSAGE.XSACT.OCR_CONTENT$$":
                        tmpValue = Resources.Common.TokenOCRContent;
                        break;
                }

                // The stored key keeps its case, so "$$user.userid$$" and "$$USER.USERID$$" in one
                // source are distinct keys. Both are added, and both get the same localized text.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localizes route server options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        public static IDictionary RouteServerList(IDictionary dataSource)
        {
            // Same numeric-list construction: an ordered ListDictionary with trimmed string keys.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // Codes 1 and 2 become the FaxAgent and FaxServer texts, the same pair that the
                // single-value ServerType method returns. Other integers keep their source text,
                // and non-integers throw FormatException.
                switch (Convert.ToInt32(tmpKey))
                {
                    case 1:
                        tmpValue = Resources.Common.FaxAgent;
                        break;

                    case 2:
                        tmpValue = Resources.Common.FaxServer;
                        break;
                }

                // Each source entry produces exactly one result entry, recognized or not.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localizes address type options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        public static IDictionary AddrTypeList(IDictionary dataSource)
        {
            // Same construction as the other numeric lists.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // Address type codes run from 1 to 7, then 9, 10 and 12. Codes 8 and 11 have no
                // case, so they keep their source text. The single-value AddressType method maps
                // the identical set, but returns an empty string for the gaps instead of any
                // source text.
                switch (Convert.ToInt32(tmpKey))
                {
                    case 1:
                        tmpValue = Resources.Common.AddrTypeEmail;
                        break;

                    case 2:
                        tmpValue = Resources.Common.AddrTypeFax;
                        break;

                    case 3:
                        tmpValue = Resources.Common.AddrTypeHttp;
                        break;

                    case 4:
                        tmpValue = Resources.Common.AddrTypeFtp;
                        break;

                    case 5:
                        tmpValue = Resources.Common.AddrTypeFile;
                        break;

                    case 6:
                        tmpValue = Resources.Common.AddrTypePrinter;
                        break;

                    case 7:
                        tmpValue = Resources.Common.AddrTypeMobile;
                        break;

                    // Case 9 picks a separate AddrTypeFaxRaw entry rather than reusing AddrTypeFax
                    // for code 2, so the two codes can show different labels.
                    case 9:
                        tmpValue = Resources.Common.AddrTypeFaxRaw;
                        break;

                    case 10:
                        tmpValue = Resources.Common.AddrTypePhone;
                        break;

                    case 12:
                        tmpValue = Resources.Common.AddrTypeCSID;
                        break;
                }

                // The result keeps the source order. Duplicate keys after trimming throw
                // ArgumentException.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localizes document type options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        public static IDictionary DocTypeList(IDictionary dataSource)
        {
            // Same construction as the other numeric lists.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // Document codes 1, 2 and 4 are localized. Code 3 and every other integer keep the
                // source text. DocType below maps the same three codes, but falls back to the
                // number itself instead of source text.
                switch (Convert.ToInt32(tmpKey))
                {
                    case 1:
                        tmpValue = Resources.Common.DocStd;
                        break;

                    case 2:
                        tmpValue = Resources.Common.DocCP;
                        break;

                    case 4:
                        tmpValue = Resources.Common.DocImg;
                        break;
                }

                // One entry per source entry, in source order.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localized message token group options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        /// <history>
        /// 2007/12/29  Renamed from SenderFilterList to TokenGrpList
        /// 2008/03/27  Removed MESSAGE19 - sub group of MESSAGE
        /// 2008/04/07  Include USER group
        /// 2012/02/17  Added XSACT groups
        /// </history>
        public static IDictionary TokenGrpList(IDictionary dataSource)
        {
            // String-keyed list: group names are compared, not parsed, so no FormatException is
            // possible.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // Group names match case-insensitively on the trimmed key. For example, " config "
                // becomes key "config" with the TokenGrpCfg text. Any name that is not one of
                // these seven keeps its source text.
                switch (tmpKey.ToUpperInvariant())
                {
                    case "CONFIG":
                        tmpValue = Resources.Common.TokenGrpCfg;
                        break;

                    // MESSAGE and USER use the general Message and User entries rather than
                    // group-specific ones. Renaming those resources also changes the labels in
                    // ActionGrpList and the route token list.
                    case "MESSAGE":
                        tmpValue = Resources.Common.Message;
                        break;

                    case "OWNER":
                        tmpValue = Resources.Common.TokenGrpOwner;
                        break;

                    case "USER":
                        tmpValue = Resources.Common.User;
                        break;

                    case "UTIL":
                        tmpValue = Resources.Common.TokenGrpUtil;
                        break;

                    // XSACT and XSACT_INTR are separate labels, and the underscore is part of the
                    // match. "XSACT INTR" with a space is not recognized, and "XSACT" does not
                    // match "XSACT_INTR" as a prefix.
                    case "XSACT":
                        tmpValue = Resources.Common.TokenGrpXsact;
                        break;

                    case "XSACT_INTR":
                        tmpValue = Resources.Common.TokenGrpXsactIntr;
                        break;
                }

                // Keys keep their original case, so "User" and "USER" in the same source are two
                // entries with the same localized value.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localized synchronization interval options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        /// <history>
        /// 2008/04/30  Added SyncIntervalList
        /// </history>
        public static IDictionary SyncIntervalList(IDictionary dataSource)
        {
            // String-keyed list built like TokenGrpList: a new ordered ListDictionary, with values
            // replaced only for recognized names.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // The keys are the unit words DAY, WEEK and MONTH, in any case, each replaced by
                // its Daily, Weekly or Monthly text. For example, key "week" stays "week" and its
                // value becomes the Weekly text. A plural such as "weeks" keeps its source text.
                switch (tmpKey.ToUpperInvariant())
                {
                    case "DAY":
                        tmpValue = Resources.Common.Daily;
                        break;

                    case "MONTH":
                        tmpValue = Resources.Common.Monthly;
                        break;

                    case "WEEK":
                        tmpValue = Resources.Common.Weekly;
                        break;
                }

                // The result follows source order, not the order of the cases.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localized synchronization provider options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        /// <history>
        /// 2008/05/14  Added SyncProviderList
        /// </history>
        public static IDictionary SyncProviderList(IDictionary dataSource)
        {
            // Same string-keyed construction as SyncIntervalList.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // The provider keys include the ".LDAP" suffix and are matched whole. So "AD"
                // alone is not recognized, while "ad.ldap" is, and it keeps its lower-case key.
                switch (tmpKey.ToUpperInvariant())
                {
                    case "AD.LDAP":
                        tmpValue = Resources.Common.DirProvAD;
                        break;

                    case "LN.LDAP":
                        tmpValue = Resources.Common.DirProvLotus;
                        break;

                    case "OPEN.LDAP":
                        tmpValue = Resources.Common.DirProvLinux;
                        break;
                }

                // Unknown providers keep their trimmed source text, so a source can list more
                // providers than this switch knows.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localized action group options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        public static IDictionary ActionGrpList(IDictionary dataSource)
        {
            // String-keyed list, built the same way as TokenGrpList.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // The sixteen group names here are the same ones the single-value ActionGrp method
                // handles, mapped to the same Resources.Common entries. A new group has to be
                // added to both switches. This list trims the key first; ActionGrp does not.
                switch (tmpKey.ToUpperInvariant())
                {
                    case "ACTIONLOG":
                        tmpValue = Resources.Common.ActionLog;
                        break;

                    case "ADDRESSBOOK":
                        tmpValue = Resources.Common.AddressBook;
                        break;

                    case "AGENT":
                        tmpValue = Resources.Common.Agent;
                        break;

                    case "CONTACT":
                        tmpValue = Resources.Common.Contact;
                        break;

                    case "DELEGATION":
                        tmpValue = Resources.Common.Delegation;
                        break;

                    case "DOCFOLDER":
                        tmpValue = Resources.Common.DocFolder;
                        break;

                    case "DOCUMENT":
                        tmpValue = Resources.Common.Document;
                        break;

                    case "DOMAIN":
                        tmpValue = Resources.Common.Domain;
                        break;

                    case "ERRORLOG":
                        tmpValue = Resources.Common.ErrorLog;
                        break;

                    case "MESSAGE":
                        tmpValue = Resources.Common.Message;
                        break;

                    case "PERFOLDER":
                        tmpValue = Resources.Common.PerFolder;
                        break;

                    case "SYSTEM":
                        tmpValue = Resources.Common.System;
                        break;

                    case "TRACK":
                        tmpValue = Resources.Common.Track;
                        break;

                    case "TRANSACT":
                        tmpValue = Resources.Common.Transact;
                        break;

                    case "TRANSMIT":
                        tmpValue = Resources.Common.Transmit;
                        break;

                    case "USER":
                        tmpValue = Resources.Common.User;
                        break;
                }

                // For example, a source {"transmit": "Transmit"} gives key "transmit" with the
                // Transmit resource text. A key such as "transmits" keeps its own text.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localized action group options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        /// <history>
        /// 2008/03/01  Changed in relation to the new action trail module
        /// </history>
        public static IDictionary ActionTitlesList(IDictionary dataSource)
        {
            // String-keyed list over Resources.ActionTitle rather than Resources.Common, built the
            // same way as the other string lists.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // Titles are whole phrases compared with the trimmed, upper-cased key, so every
                // label has to be written in upper case to be reachable. The cases mirror the
                // single-value ActionTitles method entry for entry, and a new title belongs in
                // both.
                switch (tmpKey.ToUpperInvariant())
                {
                    case "APPROVAL":
                        tmpValue = Resources.ActionTitle.Approval;
                        break;

                    case "ASSIGN":
                        tmpValue = Resources.ActionTitle.Assign;
                        break;

                    // ASSIGN, ASSIGN DELEGATEE and ASSIGN MESSAGE are separate exact matches. A
                    // string switch does no prefix matching, so the order of these labels has no
                    // effect on which one is chosen.
                    case "ASSIGN DELEGATEE":
                        tmpValue = Resources.ActionTitle.AssignDelg;
                        break;

                    case "ASSIGN MESSAGE":
                        tmpValue = Resources.ActionTitle.AssignMsg;
                        break;

                    case "AUTO PURGE":
                        tmpValue = Resources.ActionTitle.AutoPurge;
                        break;

                    // Punctuation and inner spacing are part of a title. "AUTO PURGE - FULL"
                    // matches, but "AUTO PURGE-FULL" does not, and it keeps its source text.
                    case "AUTO PURGE - FULL":
                        tmpValue = Resources.ActionTitle.AutoPurgeFull;
                        break;

                    case "AUTO PURGE - TRIM":
                        tmpValue = Resources.ActionTitle.AutoPurgeTrim;
                        break;

                    case "AUTO RETRY TRANSMISSION":
                        tmpValue = Resources.ActionTitle.AutoRetryXmit;
                        break;

                    case "CANCEL":
                        tmpValue = Resources.ActionTitle.Cancel;
                        break;

                    case "CANCEL MESSAGE":
                        tmpValue = Resources.ActionTitle.CancelMsg;
                        break;

                    case "CHANGE PASSWORD":
                        tmpValue = Resources.ActionTitle.ChangePwd;
                        break;

                    case "CONTINUE TO RETRY TRANSMISSION":
                        tmpValue = Resources.ActionTitle.ContRetryXmit;
                        break;

                    case "CREATE ADDRESS BOOK":
                        tmpValue = Resources.ActionTitle.CrAddrBook;
                        break;

                    case "CREATE AGENT":
                        tmpValue = Resources.ActionTitle.CrAgent;
                        break;

                    case "CREATE AGENT CHANNEL":
                        tmpValue = Resources.ActionTitle.CrChannel;
                        break;

                    case "CREATE AGENT CHANNEL GROUP":
                        tmpValue = Resources.ActionTitle.CrChannelGrp;
                        break;

                    case "CREATE AGENT CUSTOM CONFIGURATION":
                        tmpValue = Resources.ActionTitle.CrAgentCustom;
                        break;

                    case "CREATE APPROVAL REQUEST LIST":
                        tmpValue = Resources.ActionTitle.CrAppReqList;
                        break;

                    case "CREATE AUTO PURGE PROFILE":
                        tmpValue = Resources.ActionTitle.CrAutoPurgePro;
                        break;

                    case "CREATE BLACK LIST ENTRY":
                        tmpValue = Resources.ActionTitle.CrBLEntry;
                        break;

                    case "CREATE BLACK LIST PUBLICATIONS":
                        tmpValue = Resources.ActionTitle.CrBLPub;
                        break;

                    case "CREATE CONTACT":
                        tmpValue = Resources.ActionTitle.CrContact;
                        break;

                    case "CREATE CONTACT ADDRESS":
                        tmpValue = Resources.ActionTitle.CrAddress;
                        break;

                    case "CREATE DELEGATION PROFILE":
                        tmpValue = Resources.ActionTitle.CrDelgPro;
                        break;

                    case "CREATE DELIVERY TEMPLATE":
                        tmpValue = Resources.ActionTitle.CrTemplate;
                        break;

                    case "CREATE DICTIONARY ENTRY":
                        tmpValue = Resources.ActionTitle.CrDictEntry;
                        break;

                    case "CREATE DOCUMENT FOLDER":
                        tmpValue = Resources.ActionTitle.CrDocFolder;
                        break;

                    case "CREATE DOMAIN":
                        tmpValue = Resources.ActionTitle.CrDmn;
                        break;

                    case "CREATE DOMAIN CUSTOM DIALING RULE":
                        tmpValue = Resources.ActionTitle.CrDmnDR;
                        break;

                    case "CREATE EXTERNAL AUTHENTICATION PROFILE":
                        tmpValue = Resources.ActionTitle.CrExtAuthPro;
                        break;

                    case "CREATE EXTERNAL DOMAIN MAPPING":
                        tmpValue = Resources.ActionTitle.CrExtDmnMap;
                        break;

                    case "CREATE GROUP CONTACT":
                        tmpValue = Resources.ActionTitle.CrGrpContact;
                        break;

                    case "CREATE INBOUND ROUTING RULE":
                        tmpValue = Resources.ActionTitle.CrIBRoute;
                        break;

                    case "CREATE MESSAGE":
                        tmpValue = Resources.ActionTitle.CrMsg;
                        break;

                    case "CREATE NETWORK PRINTER":
                        tmpValue = Resources.ActionTitle.CrNetworkPrinter;
                        break;

                    case "CREATE OUTBOUND ALTERNATE NETWORK ROUTING":
                        tmpValue = Resources.ActionTitle.CrOBAlternateRoute;
                        break;

                    case "CREATE OUTBOUND ROUTING RULE":
                        tmpValue = Resources.ActionTitle.CrOBRoute;
                        break;

                    case "CREATE PERSONAL FOLDER":
                        tmpValue = Resources.ActionTitle.CrPerFolder;
                        break;

                    // This label ends with a full stop, so the key has to include it. "Create
                    // personal folder failed" without the stop falls through.
                    case "CREATE PERSONAL FOLDER FAILED.":
                        tmpValue = Resources.ActionTitle.CrPerFolderFail;
                        break;

                    case "CREATE STORAGE PATH":
                        tmpValue = Resources.ActionTitle.CrStoragePath;
                        break;

                    case "CREATE TRACK RECORD":
                        tmpValue = Resources.ActionTitle.CrTrackRec;
                        break;

                    case "CREATE TRACKING":
                        tmpValue = Resources.ActionTitle.CrTrack;
                        break;

                    case "CREATE TRACKING DICTIONARY":
                        tmpValue = Resources.ActionTitle.CrTrackDict;
                        break;

                    case "CREATE TRACKING ENTRY":
                        tmpValue = Resources.ActionTitle.CrTrackEntry;
                        break;

                    case "CREATE TRANSMISSION":
                        tmpValue = Resources.ActionTitle.CrXmit;
                        break;

                    case "CREATE USER":
                        tmpValue = Resources.ActionTitle.CrUsr;
                        break;

                    case "CREATE USER GROUP":
                        tmpValue = Resources.ActionTitle.CrUsrGrp;
                        break;

                    case "CREATE USER GROUP ENTRY":
                        tmpValue = Resources.ActionTitle.CrUsrGrpEntry;
                        break;

                    case "DELETE":
                        tmpValue = Resources.ActionTitle.Del;
                        break;

                    case "DELETE CONTACT":
                        tmpValue = Resources.ActionTitle.DelContact;
                        break;

                    case "DELETE DOCUMENT":
                        tmpValue = Resources.ActionTitle.DelDoc;
                        break;

                    case "DELETE DOCUMENT FOLDER":
                        tmpValue = Resources.ActionTitle.DelDocFolder;
                        break;

                    case "DELETE GROUP CONTACT":
                        tmpValue = Resources.ActionTitle.DelGrpContact;
                        break;

                    case "DELETE MESSAGE":
                        tmpValue = Resources.ActionTitle.DelMsg;
                        break;

                    case "DELETE MESSAGE PERMANENTLY":
                        tmpValue = Resources.ActionTitle.DelMsgPerm;
                        break;

                    case "DELETE USER":
                        tmpValue = Resources.ActionTitle.DelUsr;
                        break;

                    case "FORWARD MESSAGE":
                        tmpValue = Resources.ActionTitle.FwdMsg;
                        break;

                    case "FORWARD TO FAX NUMBER":
                        tmpValue = Resources.ActionTitle.Fwd2Fax;
                        break;

                    // The parentheses are literal characters, so the key has to contain "(S)"
                    // exactly, in either case. "Forward to users" is not matched.
                    case "FORWARD TO USER(S)":
                        tmpValue = Resources.ActionTitle.Fwd2User;
                        break;

                    case "LOGIN":
                        tmpValue = Resources.ActionTitle.Login;
                        break;

                    case "LOGOUT":
                        tmpValue = Resources.ActionTitle.Logout;
                        break;

                    case "MANUAL RETRY TRANSMISSION":
                        tmpValue = Resources.ActionTitle.ManualRetryXmit;
                        break;

                    case "MARK AS READ":
                        tmpValue = Resources.ActionTitle.MarkAsRead;
                        break;

                    case "MARK AS UNREAD":
                        tmpValue = Resources.ActionTitle.MarkAsUnread;
                        break;

                    case "MOVE AGENT DIALING RULE SEQUENCE":
                        tmpValue = Resources.ActionTitle.MoveSeqAgentDR;
                        break;

                    case "MOVE DELIVERY TEMPLATE":
                        tmpValue = Resources.ActionTitle.MoveTemplate;
                        break;

                    case "MOVE DOMAIN":
                        tmpValue = Resources.ActionTitle.MoveDmn;
                        break;

                    case "MOVE DOMAIN CUSTOM DIALING RULE SEQUENCE":
                        tmpValue = Resources.ActionTitle.MoveSeqDmnDR;
                        break;

                    case "MOVE MESSAGE":
                        tmpValue = Resources.ActionTitle.MoveMsg;
                        break;

                    case "MOVE TO TRASH":
                        tmpValue = Resources.ActionTitle.MoveToTrash;
                        break;

                    case "MOVE USER":
                        tmpValue = Resources.ActionTitle.MoveUsr;
                        break;

                    case "OPEN MESSAGE":
                        tmpValue = Resources.ActionTitle.OpenMsg;
                        break;

                    case "PAUSE":
                        tmpValue = Resources.ActionTitle.Pause;
                        break;

                    case "PAUSE MESSAGE":
                        tmpValue = Resources.ActionTitle.PauseMsg;
                        break;

                    case "PRINT":
                        tmpValue = Resources.ActionTitle.Print;
                        break;

                    // The comma and the single space after LOCAL are part of both print-local
                    // titles.
                    case "PRINT LOCAL, PDF":
                        tmpValue = Resources.ActionTitle.PrintLocalPDF;
                        break;

                    case "PRINT LOCAL, TIF":
                        tmpValue = Resources.ActionTitle.PrintLocalTif;
                        break;

                    case "PRINT NETWORK":
                        tmpValue = Resources.ActionTitle.PrintNetwork;
                        break;

                    case "PURGE QUEUE":
                        tmpValue = Resources.ActionTitle.PurgeQueue;
                        break;

                    case "PURGE SCHEDULE":
                        tmpValue = Resources.ActionTitle.PurgeSchedule;
                        break;

                    case "PURGE TRANSACTION":
                        tmpValue = Resources.ActionTitle.PurgeXsact;
                        break;

                    case "READ":
                        tmpValue = Resources.ActionTitle.Read;
                        break;

                    case "REMOVE ADDRESS BOOK":
                        tmpValue = Resources.ActionTitle.RemoveAddrBook;
                        break;

                    case "REMOVE AGENT":
                        tmpValue = Resources.ActionTitle.RemoveAgent;
                        break;

                    case "REMOVE AGENT CHANNEL GROUP":
                        tmpValue = Resources.ActionTitle.RemoveChannelGrp;
                        break;

                    case "REMOVE AGENT CUSTOM CONFIGURATION":
                        tmpValue = Resources.ActionTitle.RemoveAgentCustom;
                        break;

                    case "REMOVE BLACK LIST ENTRY":
                        tmpValue = Resources.ActionTitle.RemoveBLEntry;
                        break;

                    case "REMOVE BLACK LIST EXEMPTION":
                        tmpValue = Resources.ActionTitle.RemoveBLExemp;
                        break;

                    case "REMOVE BLACK LIST PUBLICATIONS":
                        tmpValue = Resources.ActionTitle.RemoveBLPubs;
                        break;

                    case "REMOVE BLACK LIST SUBSCRIPTION":
                        tmpValue = Resources.ActionTitle.RemoveBLSubs;
                        break;

                    case "REMOVE CONTACT ADDRESS":
                        tmpValue = Resources.ActionTitle.RemoveAddress;
                        break;

                    case "REMOVE DELEGATEE":
                        tmpValue = Resources.ActionTitle.RemoveDelg;
                        break;

                    case "REMOVE DELEGATION PROFILE":
                        tmpValue = Resources.ActionTitle.RemoveDelgPro;
                        break;

                    case "REMOVE DELIVERY TEMPLATE":
                        tmpValue = Resources.ActionTitle.RemoveTemplate;
                        break;

                    case "REMOVE DICTIONARY ENTRY":
                        tmpValue = Resources.ActionTitle.RemoveDictEntry;
                        break;

                    case "REMOVE DOMAIN":
                        tmpValue = Resources.ActionTitle.RemoveDmn;
                        break;

                    case "REMOVE DOMAIN CUSTOM DIALING RULE":
                        tmpValue = Resources.ActionTitle.RemoveDmnDR;
                        break;

                    case "REMOVE EXTERNAL DOMAIN MAPPING":
                        tmpValue = Resources.ActionTitle.RemoveExtDmnMap;
                        break;

                    case "REMOVE INBOUND ROUTING RULE":
                        tmpValue = Resources.ActionTitle.RemoveIBRoute;
                        break;

                    case "REMOVE MESSAGE":
                        tmpValue = Resources.ActionTitle.RemoveMsg;
                        break;

                    case "REMOVE NETWORK PRINTER":
                        tmpValue = Resources.ActionTitle.RemoveNetworkPrinter;
                        break;

                    case "REMOVE OUTBOUND ALTERNATE NETWORK ROUTING":
                        tmpValue = Resources.ActionTitle.RemoveOBAlternateRoute;
                        break;

                    case "REMOVE OUTBOUND ROUTING RULE":
                        tmpValue = Resources.ActionTitle.RemoveOBRoute;
                        break;

                    case "REMOVE PERSONAL FOLDER":
                        tmpValue = Resources.ActionTitle.RemovePerFolder;
                        break;

                    case "REMOVE STORAGE PATH":
                        tmpValue = Resources.ActionTitle.RemoveStoragePath;
                        break;

                    case "REMOVE TRACKING":
                        tmpValue = Resources.ActionTitle.RemoveTrack;
                        break;

                    case "REMOVE TRACKING DICTIONARY":
                        tmpValue = Resources.ActionTitle.RemoveTrackDict;
                        break;

                    case "REMOVE TRACKING ENTRY":
                        tmpValue = Resources.ActionTitle.RemoveTrackEntry;
                        break;

                    case "REMOVE USER GROUP":
                        tmpValue = Resources.ActionTitle.RemoveUsrGrp;
                        break;

                    case "REMOVE USER GROUP ENTRY":
                        tmpValue = Resources.ActionTitle.RemoveUsrGrpEntry;
                        break;

                    case "RENAME PERSONAL FOLDER":
                        tmpValue = Resources.ActionTitle.RenamePerFolder;
                        break;

                    // RE-SCHEDULE is matched with its hyphen. "RESCHEDULE QUEUE" is not one of the
                    // cases. The "(FORCE)" variant is a separate title, matched the same way.
                    case "RE-SCHEDULE QUEUE":
                        tmpValue = Resources.ActionTitle.RescheduleQueue;
                        break;

                    case "RE-SCHEDULE QUEUE (FORCE)":
                        tmpValue = Resources.ActionTitle.RescheduleQueueForce;
                        break;

                    case "RESEND":
                        tmpValue = Resources.ActionTitle.Resend;
                        break;

                    case "RESET MESSAGE PRIORITY":
                        tmpValue = Resources.ActionTitle.ResetMsgPriority;
                        break;

                    case "RESET QUEUE":
                        tmpValue = Resources.ActionTitle.ResetQueue;
                        break;

                    case "RESET QUEUE (FORCE)":
                        tmpValue = Resources.ActionTitle.ResetQueueForce;
                        break;

                    case "RESET SCHEDULE":
                        tmpValue = Resources.ActionTitle.ResetSchedule;
                        break;

                    case "RESUME":
                        tmpValue = Resources.ActionTitle.Resume;
                        break;

                    case "RESUME MESSAGE":
                        tmpValue = Resources.ActionTitle.ResumeMsg;
                        break;

                    case "RESUME MESSAGE FROM HOLD":
                        tmpValue = Resources.ActionTitle.ResumeMsgFrmHold;
                        break;

                    case "RETRY FAILED DELIVERIES":
                        tmpValue = Resources.ActionTitle.RetryFailDelivery;
                        break;

                    case "ROUTE PARTIAL MESSAGE":
                        tmpValue = Resources.ActionTitle.RoutePartialMsg;
                        break;

                    case "SAVE":
                        tmpValue = Resources.ActionTitle.Save;
                        break;

                    case "SAVE AS PDF":
                        tmpValue = Resources.ActionTitle.SavePDF;
                        break;

                    case "SAVE AS TIF":
                        tmpValue = Resources.ActionTitle.SaveTIF;
                        break;

                    case "SEND":
                        tmpValue = Resources.ActionTitle.Send;
                        break;

                    case "SUBSCRIBE EXEMPTION TO BLACK LIST PUBLICATION":
                        tmpValue = Resources.ActionTitle.SubExemptBLPub;
                        break;

                    case "SUBSCRIBE TO BLACK LIST PUBLICATION":
                        tmpValue = Resources.ActionTitle.SubBLPub;
                        break;

                    case "SWAP AGENT DIALING RULE SEQUENCE":
                        tmpValue = Resources.ActionTitle.SwapAgentDR;
                        break;

                    case "SWAP DOMAIN CUSTOM DIALING RULE SEQUENCE":
                        tmpValue = Resources.ActionTitle.SwapDomainDR;
                        break;

                    case "SWAP OUTBOUND ALTERNATE NETWORK ROUTING SEQUENCE":
                        tmpValue = Resources.ActionTitle.SwapOBAlternateRoute;
                        break;

                    case "SYNCHRONIZING":
                        tmpValue = Resources.ActionTitle.Sync;
                        break;

                    case "TRACKING":
                        tmpValue = Resources.ActionTitle.Track;
                        break;

                    case "TRANSMISSION":
                        tmpValue = Resources.ActionTitle.Xmit;
                        break;

                    // The troubleshoot titles include the colon and the space after it.
                    // "TROUBLESHOOT: CLEAR ALL" and the longer CLEAR ALL ... titles are distinct
                    // exact matches.
                    case "TROUBLESHOOT: CLEAR ALL":
                        tmpValue = Resources.ActionTitle.ClearAll;
                        break;

                    case "TROUBLESHOOT: CLEAR ALL ACTION TRAIL":
                        tmpValue = Resources.ActionTitle.ClearAllActionTrail;
                        break;

                    case "TROUBLESHOOT: CLEAR ALL ERROR LOG":
                        tmpValue = Resources.ActionTitle.ClearAllErrorLog;
                        break;

                    case "TROUBLESHOOT: CLEAR ALL QUEUE":
                        tmpValue = Resources.ActionTitle.ClearAllQueue;
                        break;

                    case "TROUBLESHOOT: CLEAR ALL SCHEDULE":
                        tmpValue = Resources.ActionTitle.ClearAllSchedule;
                        break;

                    case "TROUBLESHOOT: CLEAR SINGLE ACTION TRAIL":
                        tmpValue = Resources.ActionTitle.ClearSingleActionTrail;
                        break;

                    case "TROUBLESHOOT: CLEAR SINGLE ERROR LOG":
                        tmpValue = Resources.ActionTitle.ClearSingleErrorLog;
                        break;

                    case "TROUBLESHOOT: CLEAR SINGLE QUEUE":
                        tmpValue = Resources.ActionTitle.ClearSingleQueue;
                        break;

                    case "TROUBLESHOOT: CLEAR SINGLE SCHEDULE":
                        tmpValue = Resources.ActionTitle.ClearSingleSchedule;
                        break;

                    case "UPDATE ADDRESS BOOK":
                        tmpValue = Resources.ActionTitle.UpAddrBook;
                        break;

                    case "UPDATE AGENT":
                        tmpValue = Resources.ActionTitle.UpAgent;
                        break;

                    case "UPDATE AGENT CHANNEL GROUP":
                        tmpValue = Resources.ActionTitle.UpChannelGrp;
                        break;

                    case "UPDATE AGENT CUSTOM CONFIGURATION":
                        tmpValue = Resources.ActionTitle.UpAgentCustom;
                        break;

                    case "UPDATE AUTO PURGE PROFILE":
                        tmpValue = Resources.ActionTitle.UpAutoPurgePro;
                        break;

                    case "UPDATE AUTO PURGE PROFILE INCL. CHILD":
                        tmpValue = Resources.ActionTitle.UpAutoPurgeProInclChild;
                        break;

                    case "UPDATE BLACK LIST ENTRY":
                        tmpValue = Resources.ActionTitle.UpBLEntry;
                        break;

                    case "UPDATE BLACK LIST EXEMPTION":
                        tmpValue = Resources.ActionTitle.UpBLExemp;
                        break;

                    case "UPDATE BLACK LIST PUBLICATIONS":
                        tmpValue = Resources.ActionTitle.UpBLPub;
                        break;

                    case "UPDATE BLACK LIST SUBSCRIPTION":
                        tmpValue = Resources.ActionTitle.UpBLSub;
                        break;

                    case "UPDATE CONTACT":
                        tmpValue = Resources.ActionTitle.UpContact;
                        break;

                    case "UPDATE CONTACT ADDRESS":
                        tmpValue = Resources.ActionTitle.UpAddress;
                        break;

                    case "UPDATE DELEGATION PROFILE":
                        tmpValue = Resources.ActionTitle.UpDelgPro;
                        break;

                    case "UPDATE DELIVERY TEMPLATE":
                        tmpValue = Resources.ActionTitle.UpTemplate;
                        break;

                    case "UPDATE DICTIONARY ENTRY":
                        tmpValue = Resources.ActionTitle.UpDictEntry;
                        break;

                    case "UPDATE DOCUMENT":
                        tmpValue = Resources.ActionTitle.UpDoc;
                        break;

                    case "UPDATE DOCUMENT FOLDER":
                        tmpValue = Resources.ActionTitle.UpDocFolder;
                        break;

                    case "UPDATE DOMAIN":
                        tmpValue = Resources.ActionTitle.UpDmn;
                        break;

                    // The ampersand and the spaces around it are matched literally, so "UPDATE
                    // DOMAIN AND USER CONFIGURATION" does not match.
                    case "UPDATE DOMAIN & SUB DOMAIN CONFIGURATION":
                        tmpValue = Resources.ActionTitle.UpDmnCfg;
                        break;

                    case "UPDATE DOMAIN & USER CONFIGURATION":
                        tmpValue = Resources.ActionTitle.UpDmnUsrCfg;
                        break;

                    case "UPDATE DOMAIN CUSTOM DIALING RULE":
                        tmpValue = Resources.ActionTitle.UpDmnDR;
                        break;

                    case "UPDATE EXTERNAL AUTHENTICATION PROFILE":
                        tmpValue = Resources.ActionTitle.UpExtAuthPro;
                        break;

                    case "UPDATE EXTERNAL DOMAIN MAPPING":
                        tmpValue = Resources.ActionTitle.UpExtDmnMap;
                        break;

                    case "UPDATE GROUP CONTACT":
                        tmpValue = Resources.ActionTitle.UpGrpContact;
                        break;

                    case "UPDATE INBOUND ROUTING RULE":
                        tmpValue = Resources.ActionTitle.UpIBRoute;
                        break;

                    case "UPDATE NETWORK PRINTER":
                        tmpValue = Resources.ActionTitle.UpNetworkPrinter;
                        break;

                    case "UPDATE OUTBOUND ALTERNATE NETWORK ROUTING":
                        tmpValue = Resources.ActionTitle.UpOBAlternateRoute;
                        break;

                    case "UPDATE OUTBOUND ROUTING RULE":
                        tmpValue = Resources.ActionTitle.UpOBRoute;
                        break;

                    case "UPDATE STORAGE PATH":
                        tmpValue = Resources.ActionTitle.UpStoragePath;
                        break;

                    case "UPDATE TRACK RECORD":
                        tmpValue = Resources.ActionTitle.UpTrackRec;
                        break;

                    case "UPDATE TRACKING":
                        tmpValue = Resources.ActionTitle.UpTrack;
                        break;

                    case "UPDATE TRACKING DICTIONARY":
                        tmpValue = Resources.ActionTitle.UpTrackDict;
                        break;

                    case "UPDATE TRACKING ENTRY":
                        tmpValue = Resources.ActionTitle.UpTrackEntry;
                        break;

                    case "UPDATE USER":
                        tmpValue = Resources.ActionTitle.UpUsr;
                        break;

                    case "UPDATE USER GROUP":
                        tmpValue = Resources.ActionTitle.UpUsrGrp;
                        break;

                    case "UPLOAD DOCUMENT":
                        tmpValue = Resources.ActionTitle.UploadDoc;
                        break;
                }

                // Unmatched titles are still added, with their trimmed source text as the value,
                // so the output always has one entry per input entry.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localizes user roled options</summary>
        /// <param name="dataSource">Dictionary containing the data source from the function</param>
        /// <returns>Returns a localized dictionary</returns>
        public static IDictionary UserRoleList(IDictionary dataSource)
        {
            // Same numeric-list construction as VisibilityList.
            IDictionary result = new System.Collections.Specialized.ListDictionary();

            foreach (DictionaryEntry entry in dataSource)
            {
                string tmpKey = entry.Key.ToString().Trim();
                string tmpValue = entry.Value.ToString().Trim();

                // Roles 1 to 4 are localized. Other integers, such as 0 and 5, keep the source
                // text, and non-numeric keys throw FormatException from Convert.ToInt32.
                switch (Convert.ToInt32(tmpKey))
                {
                    case 1:
                        tmpValue = Resources.Common.RoleSysAdmin;
                        break;
                    case 2:
                        tmpValue = Resources.Common.RoleDmnAdmin;
                        break;
                    case 3:
                        tmpValue = Resources.Common.RoleSuperUsr;
                        break;
                    case 4:
                        tmpValue = Resources.Common.RoleStdUsr;
                        break;
                }

                // Duplicates after trimming, such as "3" and "3 ", throw ArgumentException from
                // Add.
                result.Add(tmpKey, tmpValue);
            }

            return result;
        }

        /// <summary>Generates localized concatenated external connection type name</summary>
        /// <param name="connTypeID">External connection type ID</param>
        /// <returns>Returns a localized string</returns>
        public static string ExtConnType(int connTypeID)
        {
            // Starts empty, so an unknown ID such as -1 or 8 returns string.Empty, not the number.
            string result = string.Empty;

            switch (connTypeID)
            {
                // Zero is recognized here and returns the ConnTypeInternal text. Codes 1 to 7
                // match those in ExtConnTypeList.
                case 0:
                    result = Resources.Common.ConnTypeInternal;
                    break;

                case 1:
                    result = Resources.Common.ConnTypeOleDb;
                    break;

                case 2:
                    result = Resources.Common.ConnTypeOdbc;
                    break;

                case 3:
                    result = Resources.Common.ConnTypeExch2003;
                    break;

                case 4:
                    result = Resources.Common.ConnTypeExch2007;
                    break;

                case 5:
                    result = Resources.Common.ConnTypeExch2007SP1;
                    break;

                case 6:
                    result = Resources.Common.ConnTypeExch2010;
                    break;

                case 7:
                    result = Resources.Common.ConnTypeExch2010SP1;
                    break;
            }

            // Callers get either a resource text or the empty string; this method never throws.
            return result;
        }

        /// <summary>Generates localized concatenated contact type name</summary>
        /// <param name="contactTypeID">Contact type ID</param>
        /// <returns>Returns a localized string</returns>
        public static string ContactType(int contactTypeID)
        {
            string result = string.Empty;
            // Only 1 is tested. Every other value, including 0 and negative numbers, returns the
            // ContactGroup text, so this method has no unknown case.
            if (contactTypeID == 1)
                result = Resources.Common.Contact;
            else
                result = Resources.Common.ContactGroup;

            return result;
        }

        /// <summary>Generates localized concatenated visibility name</summary>
        /// <param name="visibilityID">Visibility ID</param>
        /// <returns>Returns a localized string</returns>
        public static string Visibility(int visibilityID)
        {
            // Unknown IDs leave this empty string in place. Unlike VisibilityList, there is no
            // source text to fall back on.
            string result = string.Empty;

            // Codes 1 to 4 map to the same entries as in VisibilityList. For example, 3 returns
            // the VisibilityGlobal text and 0 returns "".
            switch (visibilityID)
            {
                case 1:
                    result = Resources.Common.VisibilityPrivate;
                    break;

                case 2:
                    result = Resources.Common.VisibilityPublic;
                    break;

                case 3:
                    result = Resources.Common.VisibilityGlobal;
                    break;

                case 4:
                    result = Resources.Common.VisibilityDisabled;
                    break;
            }

            return result;
        }

        /// <summary>Generates localized concatenated address type name</summary>
        /// <param name="addrTypeID">Address type ID</param>
        /// <returns>Returns a localized string</returns>
        public static string AddressType(int addrTypeID)
        {
            // Stays empty for every ID without a case, such as 8, 11, 0 or negatives.
            string result = string.Empty;

            // Covers 1 to 7, 9, 10 and 12, the same set as AddrTypeList. For example, 10 returns
            // AddrTypePhone and 11 returns "".
            switch (addrTypeID)
            {
                case 1:
                    result = Resources.Common.AddrTypeEmail;
                    break;

                case 2:
                    result = Resources.Common.AddrTypeFax;
                    break;

                case 3:
                    result = Resources.Common.AddrTypeHttp;
                    break;

                case 4:
                    result = Resources.Common.AddrTypeFtp;
                    break;

                case 5:
                    result = Resources.Common.AddrTypeFile;
                    break;

                case 6:
                    result = Resources.Common.AddrTypePrinter;
                    break;

                case 7:
                    result = Resources.Common.AddrTypeMobile;
                    break;

                case 9:
                    result = Resources.Common.AddrTypeFaxRaw;
                    break;

                case 10:
                    result = Resources.Common.AddrTypePhone;
                    break;

                case 12:
                    result = Resources.Common.AddrTypeCSID;
                    break;
            }

            return result;
        }

        /// <summary>Generates localized concatenated yes or no name</summary>
        /// <param name="yes">Bool - true indicated yes, false indicates no</param>
        /// <returns>Returns a localized string</returns>
        public static string YesNo(bool yes)
        {
            string result = string.Empty;

            // Both bool values are covered, so the result is always one of the two resource texts.
            if (yes)
            {
                result = Resources.Common.Yes;
            }
            else
            {
                result = Resources.Common.No;
            }

            return result;
        }

        /// <summary>Generates localized concatenated message status name</summary>
        /// <param name="statusID">Message status ID</param>
        /// <returns>Returns a localized string</returns>
        public static string MessageStatus(int statusID)
        {
            string result = string.Empty;

            // Status IDs run from 0 to 31 with gaps at 25 and 30. Those two gaps, negative IDs and
            // anything above 31 reach the default branch. These texts come from Resources.Message,
            // not Resources.Common.
            switch (statusID)
            {
                case 0:
                    result = Resources.Message.StatusCompleted;
                    break;

                case 1:
                    result = Resources.Message.StatusFailed;
                    break;

                case 2:
                    result = Resources.Message.StatusBlocked;
                    break;

                case 3:
                    result = Resources.Message.StatusProcessing;
                    break;

                case 4:
                    result = Resources.Message.StatusReAttempting;
                    break;

                case 5:
                    result = Resources.Message.StatusInQueue;
                    break;

                case 6:
                    result = Resources.Message.StatusInSchedule;
                    break;

                case 7:
                    result = Resources.Message.StatusSending;
                    break;

                case 8:
                    result = Resources.Message.StatusReceiving;
                    break;

                case 9:
                    result = Resources.Message.StatusRendering;
                    break;

                case 10:
                    // IDs 10 to 12 are the approval states. ApprovalStatus below returns the same
                    // three texts for the same three IDs.
                    result = Resources.Message.StatusAwaitingApproval;
                    break;

                case 11:
                    result = Resources.Message.StatusApproved;
                    break;

                case 12:
                    result = Resources.Message.StatusDisapproved;
                    break;

                case 13:
                    result = Resources.Message.StatusOnHoldSchedule;
                    break;

                case 14:
                    result = Resources.Message.StatusOnHoldQueue;
                    break;

                case 15:
                    result = Resources.Message.StatusCancelled;
                    break;

                case 16:
                    result = Resources.Message.StatusRenderingFailed;
                    break;

                case 17:
                    result = Resources.Message.StatusUploading;
                    break;

                case 18:
                    result = Resources.Message.StatusPartialFailed;
                    break;

                case 19:
                    result = Resources.Message.StatusOnHoldMsg;
                    break;

                case 20:
                    result = Resources.Message.StatusNoPermission;
                    break;

                case 21:
                    result = Resources.Message.StatusForcedToStopByAgent;
                    break;

                case 22:
                    result = Resources.Message.StatusInRenderQueue;
                    break;

                case 23:
                    result = Resources.Message.StatusPause;
                    break;

                case 24:
                    result = Resources.Message.StatusResume;
                    break;

                // There is no case 25, so status 25 gets the StatusNoDefined text from the default
                // branch, as does 30.
                case 26:
                    result = Resources.Message.StatusPurged;
                    break;

                case 27:
                    result = Resources.Message.StatusDeleted;
                    break;

                case 28:
                    result = Resources.Message.StatusUnauthorized;
                    break;

                case 29:
                    result = Resources.Message.StatusExceedPageLimit;
                    break;

                case 31:
                    result = Resources.Message.StatusPartialComplete;
                    break;

                // Because of this default, every int gets a text, never an empty initial string.
                // For example, 99 and -1 both give the StatusNoDefined text.
                default:
                    result = Resources.Message.StatusNoDefined;
                    break;
            }

            return result;
        }

        /// <summary>Generates localized concatenated message status name</summary>
        /// <param name="statusID">Message status ID</param>
        /// <param name="errorMsg">Error message</param>
        /// <returns>Returns a localized string</returns>
        public static string MessageStatus(int statusID, string errorMsg)
        {
            // The base text comes from the single-argument overload, so unknown IDs still read as
            // StatusNoDefined before any error detail is considered.
            string result = MessageStatus(statusID);

            // Only statuses 21, 1 and 16 (the ForcedToStopByAgent, Failed and RenderingFailed
            // texts) get the error detail, as "<status> - <errorMsg>". For example, 1 with "Busy"
            // gives "<StatusFailed text> - Busy". For every other ID, errorMsg is ignored.
            // String.Format writes a null errorMsg as empty, which leaves a trailing " - ".
            if (statusID == 21 ||
                statusID == 1 ||
                statusID == 16)
                result = string.Format("{0} - {1}", result, errorMsg);

            return result;
        }

        /// <summary>Generates localized concatenated message typename</summary>
        /// <param name="msgTypeID">Message type ID</param>
        /// <returns>Returns a localized string</returns>
        public static string MessageType(int msgTypeID)
        {
            string result = "Inbound";
            // Only 1 means outbound. Zero, negatives and every other value return the MsgInbound
            // text.
            if (msgTypeID == 1)
                result = Resources.Message.MsgOutbound;
            else
                result = Resources.Message.MsgInbound;

            return result;
        }

        /// <summary>Generates localized concatenated approval status name</summary>
        /// <param name="statusID">Approval status ID</param>
        /// <returns>Returns a localized string</returns>
        public static string ApprovalStatus(int statusID)
        {
            string result = string.Empty;

            // Only the three approval IDs 10, 11 and 12 are accepted, with the same texts
            // MessageStatus uses for them. Any other ID, including other message statuses such as
            // 1, returns string.Empty.
            switch (statusID)
            {
                case 10:
                    result = Resources.Message.StatusAwaitingApproval;
                    break;

                case 11:
                    result = Resources.Message.StatusApproved;
                    break;

                case 12:
                    result = Resources.Message.StatusDisapproved;
                    break;
            }

            return result;
        }

        /// <summary>Generates localized concatenated message server type name</summary>
        /// <param name="serverType">Server type ID</param>
        /// <returns>Returns a localized string</returns>
        public static string ServerType(int serverType)
        {
            // Starts from the number's own text, so an unknown server type such as 3 is shown as
            // "3" instead of blank.
            string result = serverType.ToString();

            // Codes 1 and 2 map to the same FaxAgent and FaxServer entries as in RouteServerList.
            switch (serverType)
            {
                case 1:
                    result = Resources.Common.FaxAgent;
                    break;

                case 2:
                    result = Resources.Common.FaxServer;
                    break;
            }

            return result;
        }

        /// <summary>Generates localized concatenated destination type name</summary>
        /// <param name="destTypeID">Destination type ID</param>
        /// <returns>Returns a localized string</returns>
        public static string DestinationType(int destTypeID)
        {
            // Falls back to the ID as text: 11 gives the User text, 12 the Group text, and 13
            // gives "13".
            string result = destTypeID.ToString();

            switch (destTypeID)
            {
                case 11:
                    result = Resources.Common.User;
                    break;

                case 12:
                    result = Resources.Common.Group;
                    break;
            }

            return result;
        }

        /// <summary>Generates localized concatenated document type name</summary>
        /// <param name="docTypeID">Document type ID</param>
        /// <returns>Returns a localized string</returns>
        public static string DocType(int docTypeID)
        {
            // Unknown document types come back as their number, so 3 gives "3". Codes 1, 2 and 4
            // are localized, as in DocTypeList.
            string result = docTypeID.ToString();

            switch (docTypeID)
            {
                case 1:
                    result = Resources.Common.DocStd;
                    break;

                case 2:
                    result = Resources.Common.DocCP;
                    break;

                case 4:
                    result = Resources.Common.DocImg;
                    break;
            }

            return result;
        }

        /// <summary>Get localized action group name</summary>
        /// <param name="actionGrpStr">Action grouping string</param>
        /// <returns>Returns a localized string</returns>
        public static string ActionGrp(string actionGrpStr)
        {
            // Unmatched groups return the argument exactly as passed: not trimmed, in its original
            // case.
            string result = actionGrpStr;

            // No Trim is applied here, unlike ActionGrpList, so " USER" with a leading space is
            // not matched and comes back unchanged. A null argument throws NullReferenceException
            // at ToUpperInvariant.
            switch (actionGrpStr.ToUpperInvariant())
            {
                case "ACTIONLOG":
                    result = Resources.Common.ActionLog;
                    break;

                case "ADDRESSBOOK":
                    result = Resources.Common.AddressBook;
                    break;

                case "AGENT":
                    result = Resources.Common.Agent;
                    break;

                case "CONTACT":
                    result = Resources.Common.Contact;
                    break;

                case "DELEGATION":
                    result = Resources.Common.Delegation;
                    break;

                case "DOCFOLDER":
                    result = Resources.Common.DocFolder;
                    break;

                case "DOCUMENT":
                    result = Resources.Common.Document;
                    break;

                case "DOMAIN":
                    result = Resources.Common.Domain;
                    break;

                case "ERRORLOG":
                    result = Resources.Common.ErrorLog;
                    break;

                case "MESSAGE":
                    result = Resources.Common.Message;
                    break;

                case "PERFOLDER":
                    result = Resources.Common.PerFolder;
                    break;

                case "SYSTEM":
                    result = Resources.Common.System;
                    break;

                case "TRACK":
                    result = Resources.Common.Track;
                    break;

                case "TRANSACT":
                    result = Resources.Common.Transact;
                    break;

                case "TRANSMIT":
                    result = Resources.Common.Transmit;
                    break;

                case "USER":
                    result = Resources.Common.User;
                    break;
            }

            return result;
        }

        /// <summary>Get localized action titles name</summary>
        /// <param name="actionTitleStr">Action titles string</param>
        /// <returns>Returns a localized string</returns>
        public static string ActionTitles(string actionTitleStr)
        {
            // Unmatched titles come back exactly as passed, so a title without a translation is
            // still shown in its stored wording.
            string result = actionTitleStr;

            // Uses the same exact, case-insensitive comparison as ActionTitlesList, but without
            // trimming. "login" matches LOGIN, while "login " with a trailing space does not. A
            // null title throws NullReferenceException.
            switch (actionTitleStr.ToUpperInvariant())
            {
                case "APPROVAL":
                    result = Resources.ActionTitle.Approval;
                    break;

                case "ASSIGN":
                    result = Resources.ActionTitle.Assign;
                    break;

                case "ASSIGN DELEGATEE":
                    result = Resources.ActionTitle.AssignDelg;
                    break;

                case "ASSIGN MESSAGE":
                    result = Resources.ActionTitle.AssignMsg;
                    break;

                case "AUTO PURGE":
                    result = Resources.ActionTitle.AutoPurge;
                    break;

                case "AUTO PURGE - FULL":
                    result = Resources.ActionTitle.AutoPurgeFull;
                    break;

                case "AUTO PURGE - TRIM":
                    result = Resources.ActionTitle.AutoPurgeTrim;
                    break;

                case "AUTO RETRY TRANSMISSION":
                    result = Resources.ActionTitle.AutoRetryXmit;
                    break;

                case "CANCEL":
                    result = Resources.ActionTitle.Cancel;
                    break;

                case "CANCEL MESSAGE":
                    result = Resources.ActionTitle.CancelMsg;
                    break;

                case "CHANGE PASSWORD":
                    result = Resources.ActionTitle.ChangePwd;
                    break;

                case "CONTINUE TO RETRY TRANSMISSION":
                    result = Resources.ActionTitle.ContRetryXmit;
                    break;

                case "CREATE ADDRESS BOOK":
                    result = Resources.ActionTitle.CrAddrBook;
                    break;

                case "CREATE AGENT":
                    result = Resources.ActionTitle.CrAgent;
                    break;

                case "CREATE AGENT CHANNEL":
                    result = Resources.ActionTitle.CrChannel;
                    break;

                case "CREATE AGENT CHANNEL GROUP":
                    result = Resources.ActionTitle.CrChannelGrp;
                    break;

                case "CREATE AGENT CUSTOM CONFIGURATION":
                    result = Resources.ActionTitle.CrAgentCustom;
                    break;

                case "CREATE APPROVAL REQUEST LIST":
                    result = Resources.ActionTitle.CrAppReqList;
                    break;

                case "CREATE AUTO PURGE PROFILE":
                    result = Resources.ActionTitle.CrAutoPurgePro;
                    break;

                case "CREATE BLACK LIST ENTRY":
                    result = Resources.ActionTitle.CrBLEntry;
                    break;

                case "CREATE BLACK LIST PUBLICATIONS":
                    result = Resources.ActionTitle.CrBLPub;
                    break;

                case "CREATE CONTACT":
                    result = Resources.ActionTitle.CrContact;
                    break;

                case "CREATE CONTACT ADDRESS":
                    result = Resources.ActionTitle.CrAddress;
                    break;

                case "CREATE DELEGATION PROFILE":
                    result = Resources.ActionTitle.CrDelgPro;
                    break;

                case "CREATE DELIVERY TEMPLATE":
                    result = Resources.ActionTitle.CrTemplate;
                    break;

                case "CREATE DICTIONARY ENTRY":
                    result = Resources.ActionTitle.CrDictEntry;
                    break;

                case "CREATE DOCUMENT FOLDER":
                    result = Resources.ActionTitle.CrDocFolder;
                    break;

                case "CREATE DOMAIN":
                    result = Resources.ActionTitle.CrDmn;
                    break;

                case "CREATE DOMAIN CUSTOM DIALING RULE":
                    result = Resources.ActionTitle.CrDmnDR;
                    break;

                case "CREATE EXTERNAL AUTHENTICATION PROFILE":
                    result = Resources.ActionTitle.CrExtAuthPro;
                    break;

                case "CREATE EXTERNAL DOMAIN MAPPING":
                    result = Resources.ActionTitle.CrExtDmnMap;
                    break;

                case "CREATE GROUP CONTACT":
                    result = Resources.ActionTitle.CrGrpContact;
                    break;

                case "CREATE INBOUND ROUTING RULE":
                    result = Resources.ActionTitle.CrIBRoute;
                    break;

                case "CREATE MESSAGE":
                    result = Resources.ActionTitle.CrMsg;
                    break;

                case "CREATE NETWORK PRINTER":
                    result = Resources.ActionTitle.CrNetworkPrinter;
                    break;

                case "CREATE OUTBOUND ALTERNATE NETWORK ROUTING":
                    result = Resources.ActionTitle.CrOBAlternateRoute;
                    break;

                case "CREATE OUTBOUND ROUTING RULE":
                    result = Resources.ActionTitle.CrOBRoute;
                    break;

                case "CREATE PERSONAL FOLDER":
                    result = Resources.ActionTitle.CrPerFolder;
                    break;

                case "CREATE PERSONAL FOLDER FAILED.":
                    result = Resources.ActionTitle.CrPerFolderFail;
                    break;

                case "CREATE STORAGE PATH":
                    result = Resources.ActionTitle.CrStoragePath;
                    break;

                case "CREATE TRACK RECORD":
                    result = Resources.ActionTitle.CrTrackRec;
                    break;

                case "CREATE TRACKING":
                    result = Resources.ActionTitle.CrTrack;
                    break;

                case "CREATE TRACKING DICTIONARY":
                    result = Resources.ActionTitle.CrTrackDict;
                    break;

                case "CREATE TRACKING ENTRY":
                    result = Resources.ActionTitle.CrTrackEntry;
                    break;

                case "CREATE TRANSMISSION":
                    result = Resources.ActionTitle.CrXmit;
                    break;

                case "CREATE USER":
                    result = Resources.ActionTitle.CrUsr;
                    break;

                case "CREATE USER GROUP":
                    result = Resources.ActionTitle.CrUsrGrp;
                    break;

                case "CREATE USER GROUP ENTRY":
                    result = Resources.ActionTitle.CrUsrGrpEntry;
                    break;

                case "DELETE":
                    result = Resources.ActionTitle.Del;
                    break;

                case "DELETE CONTACT":
                    result = Resources.ActionTitle.DelContact;
                    break;

                case "DELETE DOCUMENT":
                    result = Resources.ActionTitle.DelDoc;
                    break;

                case "DELETE DOCUMENT FOLDER":
                    result = Resources.ActionTitle.DelDocFolder;
                    break;

                case "DELETE GROUP CONTACT":
                    result = Resources.ActionTitle.DelGrpContact;
                    break;

                case "DELETE MESSAGE":
                    result = Resources.ActionTitle.DelMsg;
                    break;

                case "DELETE MESSAGE PERMANENTLY":
                    result = Resources.ActionTitle.DelMsgPerm;
                    break;

                case "DELETE USER":
                    result = Resources.ActionTitle.DelUsr;
                    break;

                case "FORWARD MESSAGE":
                    result = Resources.ActionTitle.FwdMsg;
                    break;

                case "FORWARD TO FAX NUMBER":
                    result = Resources.ActionTitle.Fwd2Fax;
                    break;

                case "FORWARD TO USER(S)":
                    result = Resources.ActionTitle.Fwd2User;
                    break;

                case "LOGIN":
                    result = Resources.ActionTitle.Login;
                    break;

                case "LOGOUT":
                    result = Resources.ActionTitle.Logout;
                    break;

                case "MANUAL RETRY TRANSMISSION":
                    result = Resources.ActionTitle.ManualRetryXmit;
                    break;

                case "MARK AS READ":
                    result = Resources.ActionTitle.MarkAsRead;
                    break;

                case "MARK AS UNREAD":
                    result = Resources.ActionTitle.MarkAsUnread;
                    break;

                case "MOVE AGENT DIALING RULE SEQUENCE":
                    result = Resources.ActionTitle.MoveSeqAgentDR;
                    break;

                case "MOVE DELIVERY TEMPLATE":
                    result = Resources.ActionTitle.MoveTemplate;
                    break;

                case "MOVE DOMAIN":
                    result = Resources.ActionTitle.MoveDmn;
                    break;

                case "MOVE DOMAIN CUSTOM DIALING RULE SEQUENCE":
                    result = Resources.ActionTitle.MoveSeqDmnDR;
                    break;

                case "MOVE MESSAGE":
                    result = Resources.ActionTitle.MoveMsg;
                    break;

                case "MOVE TO TRASH":
                    result = Resources.ActionTitle.MoveToTrash;
                    break;

                case "MOVE USER":
                    result = Resources.ActionTitle.MoveUsr;
                    break;

                case "OPEN MESSAGE":
                    result = Resources.ActionTitle.OpenMsg;
                    break;

                case "PAUSE":
                    result = Resources.ActionTitle.Pause;
                    break;

                case "PAUSE MESSAGE":
                    result = Resources.ActionTitle.PauseMsg;
                    break;

                case "PRINT":
                    result = Resources.ActionTitle.Print;
                    break;

                case "PRINT LOCAL, PDF":
                    result = Resources.ActionTitle.PrintLocalPDF;
                    break;

                case "PRINT LOCAL, TIF":
                    result = Resources.ActionTitle.PrintLocalTif;
                    break;

                case "PRINT NETWORK":
                    result = Resources.ActionTitle.PrintNetwork;
                    break;

                case "PURGE QUEUE":
                    result = Resources.ActionTitle.PurgeQueue;
                    break;

                case "PURGE SCHEDULE":
                    result = Resources.ActionTitle.PurgeSchedule;
                    break;

                case "PURGE TRANSACTION":
                    result = Resources.ActionTitle.PurgeXsact;
                    break;

                case "READ":
                    result = Resources.ActionTitle.Read;
                    break;

                case "REMOVE ADDRESS BOOK":
                    result = Resources.ActionTitle.RemoveAddrBook;
                    break;

                case "REMOVE AGENT":
                    result = Resources.ActionTitle.RemoveAgent;
                    break;

                case "REMOVE AGENT CHANNEL GROUP":
                    result = Resources.ActionTitle.RemoveChannelGrp;
                    break;

                case "REMOVE AGENT CUSTOM CONFIGURATION":
                    result = Resources.ActionTitle.RemoveAgentCustom;
                    break;

                case "REMOVE BLACK LIST ENTRY":
                    result = Resources.ActionTitle.RemoveBLEntry;
                    break;

                case "REMOVE BLACK LIST EXEMPTION":
                    result = Resources.ActionTitle.RemoveBLExemp;
                    break;

                case "REMOVE BLACK LIST PUBLICATIONS":
                    result = Resources.ActionTitle.RemoveBLPubs;
                    break;

                case "REMOVE BLACK LIST SUBSCRIPTION":
                    result = Resources.ActionTitle.RemoveBLSubs;
                    break;

                case "REMOVE CONTACT ADDRESS":
                    result = Resources.ActionTitle.RemoveAddress;
                    break;

                case "REMOVE DELEGATEE":
                    result = Resources.ActionTitle.RemoveDelg;
                    break;

                case "REMOVE DELEGATION PROFILE":
                    result = Resources.ActionTitle.RemoveDelgPro;
                    break;

                case "REMOVE DELIVERY TEMPLATE":
                    result = Resources.ActionTitle.RemoveTemplate;
                    break;

                case "REMOVE DICTIONARY ENTRY":
                    result = Resources.ActionTitle.RemoveDictEntry;
                    break;

                case "REMOVE DOMAIN":
                    result = Resources.ActionTitle.RemoveDmn;
                    break;

                case "REMOVE DOMAIN CUSTOM DIALING RULE":
                    result = Resources.ActionTitle.RemoveDmnDR;
                    break;

                case "REMOVE EXTERNAL DOMAIN MAPPING":
                    result = Resources.ActionTitle.RemoveExtDmnMap;
                    break;

                case "REMOVE INBOUND ROUTING RULE":
                    result = Resources.ActionTitle.RemoveIBRoute;
                    break;

                case "REMOVE MESSAGE":
                    result = Resources.ActionTitle.RemoveMsg;
                    break;

                case "REMOVE NETWORK PRINTER":
                    result = Resources.ActionTitle.RemoveNetworkPrinter;
                    break;

                case "REMOVE OUTBOUND ALTERNATE NETWORK ROUTING":
                    result = Resources.ActionTitle.RemoveOBAlternateRoute;
                    break;

                case "REMOVE OUTBOUND ROUTING RULE":
                    result = Resources.ActionTitle.RemoveOBRoute;
                    break;

                case "REMOVE PERSONAL FOLDER":
                    result = Resources.ActionTitle.RemovePerFolder;
                    break;

                case "REMOVE STORAGE PATH":
                    result = Resources.ActionTitle.RemoveStoragePath;
                    break;

                case "REMOVE TRACKING":
                    result = Resources.ActionTitle.RemoveTrack;
                    break;

                case "REMOVE TRACKING DICTIONARY":
                    result = Resources.ActionTitle.RemoveTrackDict;
                    break;

                case "REMOVE TRACKING ENTRY":
                    result = Resources.ActionTitle.RemoveTrackEntry;
                    break;

                case "REMOVE USER GROUP":
                    result = Resources.ActionTitle.RemoveUsrGrp;
                    break;

                case "REMOVE USER GROUP ENTRY":
                    result = Resources.ActionTitle.RemoveUsrGrpEntry;
                    break;

                case "RENAME PERSONAL FOLDER":
                    result = Resources.ActionTitle.RenamePerFolder;
                    break;

                case "RE-SCHEDULE QUEUE":
                    result = Resources.ActionTitle.RescheduleQueue;
                    break;

                case "RE-SCHEDULE QUEUE (FORCE)":
                    result = Resources.ActionTitle.RescheduleQueueForce;
                    break;

                case "RESEND":
                    result = Resources.ActionTitle.Resend;
                    break;

                case "RESET MESSAGE PRIORITY":
                    result = Resources.ActionTitle.ResetMsgPriority;
                    break;

                case "RESET QUEUE":
                    result = Resources.ActionTitle.ResetQueue;
                    break;

                case "RESET QUEUE (FORCE)":
                    result = Resources.ActionTitle.ResetQueueForce;
                    break;

                case "RESET SCHEDULE":
                    result = Resources.ActionTitle.ResetSchedule;
                    break;

                case "RESUME":
                    result = Resources.ActionTitle.Resume;
                    break;

                case "RESUME MESSAGE":
                    result = Resources.ActionTitle.ResumeMsg;
                    break;

                case "RESUME MESSAGE FROM HOLD":
                    result = Resources.ActionTitle.ResumeMsgFrmHold;
                    break;

                case "RETRY FAILED DELIVERIES":
                    result = Resources.ActionTitle.RetryFailDelivery;
                    break;

                case "ROUTE PARTIAL MESSAGE":
                    result = Resources.ActionTitle.RoutePartialMsg;
                    break;

                case "SAVE":
                    result = Resources.ActionTitle.Save;
                    break;

                case "SAVE AS PDF":
                    result = Resources.ActionTitle.SavePDF;
                    break;

                case "SAVE AS TIF":
                    result = Resources.ActionTitle.SaveTIF;
                    break;

                case "SEND":
                    result = Resources.ActionTitle.Send;
                    break;

                case "SUBSCRIBE EXEMPTION TO BLACK LIST PUBLICATION":
                    result = Resources.ActionTitle.SubExemptBLPub;
                    break;

                case "SUBSCRIBE TO BLACK LIST PUBLICATION":
                    result = Resources.ActionTitle.SubBLPub;
                    break;

                case "SWAP AGENT DIALING RULE SEQUENCE":
                    result = Resources.ActionTitle.SwapAgentDR;
                    break;

                case "SWAP DOMAIN CUSTOM DIALING RULE SEQUENCE":
                    result = Resources.ActionTitle.SwapDomainDR;
                    break;

                case "SWAP OUTBOUND ALTERNATE NETWORK ROUTING SEQUENCE":
                    result = Resources.ActionTitle.SwapOBAlternateRoute;
                    break;

                case "SYNCHRONIZING":
                    result = Resources.ActionTitle.Sync;
                    break;

                case "TRACKING":
                    result = Resources.ActionTitle.Track;
                    break;

                case "TRANSMISSION":
                    result = Resources.ActionTitle.Xmit;
                    break;

                case "TROUBLESHOOT: CLEAR ALL":
                    result = Resources.ActionTitle.ClearAll;
                    break;

                case "TROUBLESHOOT: CLEAR ALL ACTION TRAIL":
                    result = Resources.ActionTitle.ClearAllActionTrail;
                    break;

                case "TROUBLESHOOT: CLEAR ALL ERROR LOG":
                    result = Resources.ActionTitle.ClearAllErrorLog;
                    break;

                case "TROUBLESHOOT: CLEAR ALL QUEUE":
                    result = Resources.ActionTitle.ClearAllQueue;
                    break;

                case "TROUBLESHOOT: CLEAR ALL SCHEDULE":
                    result = Resources.ActionTitle.ClearAllSchedule;
                    break;

                case "TROUBLESHOOT: CLEAR SINGLE ACTION TRAIL":
                    result = Resources.ActionTitle.ClearSingleActionTrail;
                    break;

                case "TROUBLESHOOT: CLEAR SINGLE ERROR LOG":
                    result = Resources.ActionTitle.ClearSingleErrorLog;
                    break;

                case "TROUBLESHOOT: CLEAR SINGLE QUEUE":
                    result = Resources.ActionTitle.ClearSingleQueue;
                    break;

                case "TROUBLESHOOT: CLEAR SINGLE SCHEDULE":
                    result = Resources.ActionTitle.ClearSingleSchedule;
                    break;

                case "UPDATE ADDRESS BOOK":
                    result = Resources.ActionTitle.UpAddrBook;
                    break;

                case "UPDATE AGENT":
                    result = Resources.ActionTitle.UpAgent;
                    break;

                case "UPDATE AGENT CHANNEL GROUP":
                    result = Resources.ActionTitle.UpChannelGrp;
                    break;

                case "UPDATE AGENT CUSTOM CONFIGURATION":
                    result = Resources.ActionTitle.UpAgentCustom;
                    break;

                case "UPDATE AUTO PURGE PROFILE":
                    result = Resources.ActionTitle.UpAutoPurgePro;
                    break;

                case "UPDATE AUTO PURGE PROFILE INCL. CHILD":
                    result = Resources.ActionTitle.UpAutoPurgeProInclChild;
                    break;

                case "UPDATE BLACK LIST ENTRY":
                    result = Resources.ActionTitle.UpBLEntry;
                    break;

                case "UPDATE BLACK LIST EXEMPTION":
                    result = Resources.ActionTitle.UpBLExemp;
                    break;

                case "UPDATE BLACK LIST PUBLICATIONS":
                    result = Resources.ActionTitle.UpBLPub;
                    break;

                case "UPDATE BLACK LIST SUBSCRIPTION":
                    result = Resources.ActionTitle.UpBLSub;
                    break;

                case "UPDATE CONTACT":
                    result = Resources.ActionTitle.UpContact;
                    break;

                case "UPDATE CONTACT ADDRESS":
                    result = Resources.ActionTitle.UpAddress;
                    break;

                case "UPDATE DELEGATION PROFILE":
                    result = Resources.ActionTitle.UpDelgPro;
                    break;

                case "UPDATE DELIVERY TEMPLATE":
                    result = Resources.ActionTitle.UpTemplate;
                    break;

                case "UPDATE DICTIONARY ENTRY":
                    result = Resources.ActionTitle.UpDictEntry;
                    break;

                case "UPDATE DOCUMENT":
                    result = Resources.ActionTitle.UpDoc;
                    break;

                case "UPDATE DOCUMENT FOLDER":
                    result = Resources.ActionTitle.UpDocFolder;
                    break;

                case "UPDATE DOMAIN":
                    result = Resources.ActionTitle.UpDmn;
                    break;

                case "UPDATE DOMAIN & SUB DOMAIN CONFIGURATION":
                    result = Resources.ActionTitle.UpDmnCfg;
                    break;

                case "UPDATE DOMAIN & USER CONFIGURATION":
                    result = Resources.ActionTitle.UpDmnUsrCfg;
                    break;

                case "UPDATE DOMAIN CUSTOM DIALING RULE":
                    result = Resources.ActionTitle.UpDmnDR;
                    break;

                case "UPDATE EXTERNAL AUTHENTICATION PROFILE":
                    result = Resources.ActionTitle.UpExtAuthPro;
                    break;

                case "UPDATE EXTERNAL DOMAIN MAPPING":
                    result = Resources.ActionTitle.UpExtDmnMap;
                    break;

                case "UPDATE GROUP CONTACT":
                    result = Resources.ActionTitle.UpGrpContact;
                    break;

                case "UPDATE INBOUND ROUTING RULE":
                    result = Resources.ActionTitle.UpIBRoute;
                    break;

                case "UPDATE NETWORK PRINTER":
                    result = Resources.ActionTitle.UpNetworkPrinter;
                    break;

                case "UPDATE OUTBOUND ALTERNATE NETWORK ROUTING":
                    result = Resources.ActionTitle.UpOBAlternateRoute;
                    break;

                case "UPDATE OUTBOUND ROUTING RULE":
                    result = Resources.ActionTitle.UpOBRoute;
                    break;

                case "UPDATE STORAGE PATH":
                    result = Resources.ActionTitle.UpStoragePath;
                    break;

                case "UPDATE TRACK RECORD":
                    result = Resources.ActionTitle.UpTrackRec;
                    break;

                case "UPDATE TRACKING":
                    result = Resources.ActionTitle.UpTrack;
                    break;

                case "UPDATE TRACKING DICTIONARY":
                    result = Resources.ActionTitle.UpTrackDict;
                    break;

                case "UPDATE TRACKING ENTRY":
                    result = Resources.ActionTitle.UpTrackEntry;
                    break;

                case "UPDATE USER":
                    result = Resources.ActionTitle.UpUsr;
                    break;

                case "UPDATE USER GROUP":
                    result = Resources.ActionTitle.UpUsrGrp;
                    break;

                case "UPLOAD DOCUMENT":
                    result = Resources.ActionTitle.UploadDoc;
                    break;
            }

            // The result is either a Resources.ActionTitle text or the unchanged input.
            return result;
        }

        /// <summary>Generates localized culture name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of culture</returns>
        /// <history>2007/10/15 Added handling for string empty</history>
        public static string CultureXml()
        {
            // The whole XML document is first read as one string from the CultureXml entry of
            // Resources.Common. Only its blankness is checked; it is not parsed.
            string result = Resources.Common.CultureXml;
            // IsNullOrWhiteSpace treats null, "" and strings of only spaces or line breaks as
            // missing, and only then is Culture.xml read from the Common/Xml folder under the
            // application root. A non-blank resource is returned as is, even if it is not valid
            // XML. Nothing is cached, so a blank resource means the file is read again on every
            // call.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\Culture.xml");
            return result;
        }

        /// <summary>Generates localized date format name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of date formatse</returns>
        /// <history>2007/10/15 Added handling for string empty</history>
        public static string DateFormatXml()
        {
            string result = Resources.Common.DateFormatXml;
            // Same two-step lookup as CultureXml: the DateFormatXml resource if it has any
            // non-space text, otherwise the contents of DateFormat.xml.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\DateFormat.xml");
            return result;
        }

        /// <summary>Generates localized file format name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of file formats</returns>
        /// <history>2007/10/15 Added handling for string empty</history>
        public static string FileFormatXml()
        {
            string result = Resources.Common.FileFormatXml;
            // A non-blank FileFormatXml resource wins. Otherwise FileFormat.xml is loaded, and it
            // has to exist and be well-formed, or the exception reaches the caller.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\FileFormat.xml");
            return result;
        }

        /// <summary>Generates localized refresh interval name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of refresh intervals</returns>
        /// <history>2007/10/15 Added handling for string empty</history>
        public static string RefreshIntervalXml()
        {
            string result = Resources.Common.RefreshIntervalXml;
            // The fallback file is RefreshInterval.xml, read only when the RefreshIntervalXml
            // resource is blank.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\RefreshInterval.xml");
            return result;
        }

        /// <summary>Generates localized rendering resolution name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of render resolutions</returns>
        /// <history>2007/10/15 Added handling for string empty</history>
        public static string RenderResoXml()
        {
            string result = Resources.Common.RenderResoXml;
            // The fallback file name, RenderResolution.xml, is spelled out in full, while the
            // method and resource names use RenderReso. Renaming either side needs the string here
            // to follow.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\RenderResolution.xml");
            return result;
        }

        /// <summary>Generates localized message token group name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of message token groups</returns>
        /// <history>2007/12/29 Added handling for string empty</history>
        public static string SenderFilterXml()
        {
            string result = Resources.Common.SenderFilterXml;
            // The resource entry and file are both named SenderFilter. The summary calls the
            // result the message token group names.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\SenderFilter.xml");
            return result;
        }

        /// <summary>Generates localized size format name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of size formats</returns>
        /// <history>2007/10/15 Added handling for string empty</history>
        public static string SizeXml()
        {
            string result = Resources.Common.SizeXml;
            // Size.xml is read only when the SizeXml resource is blank. The result is
            // re-serialized XML, not the raw file bytes.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\Size.xml");
            return result;
        }

        /// <summary>Generates localized time format name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of time formats</returns>
        /// <history>2007/10/15 Added handling for string empty</history>
        public static string TimeFormatXml()
        {
            string result = Resources.Common.TimeFormatXml;
            // Same lookup as the other *Xml methods, with TimeFormat.xml as the fallback.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\TimeFormat.xml");
            return result;
        }

        /// <summary>Generates localized time zone name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of time zones</returns>
        /// <history>2007/10/15 Added handling for string empty</history>
        public static string TimeZoneXml()
        {
            string result = Resources.Common.TimeZoneXml;
            // Falls back to TimeZone.xml. Each call with a blank resource re-reads the file
            // through GetXmlString.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\TimeZone.xml");
            return result;
        }

        /// <summary>Generates localized Dialing prefix rule name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of Dialing prefix rules</returns>
        /// <history>2007/11/07 Added handling for string empty</history>
        public static string DialPrefixRuleXml()
        {
            string result = Resources.Common.DialPrefixRuleXml;
            // The prefix and suffix dialing rules are separate resources and separate files: this
            // one uses DialPrefixRule.xml.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\DialPrefixRule.xml");
            return result;
        }

        /// <summary>Generates localized Dialing suffix rule name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of Dialing suffix rules</returns>
        /// <history>2007/11/07 Added handling for string empty</history>
        public static string DialSuffixRuleXml()
        {
            string result = Resources.Common.DialSuffixRuleXml;
            // The suffix counterpart of DialPrefixRuleXml: DialSuffixRuleXml resource first, then
            // DialSuffixRule.xml.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\DialSuffixRule.xml");
            return result;
        }

        /// <summary>Generates localized Border text location name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of border text locations</returns>
        /// <history>2008/02/02 Created</history>
        public static string BorderTextLocationXml()
        {
            string result = Resources.Common.BorderTextLocationXml;
            // BorderTextLocation.xml is the fallback when the resource has no text other than
            // whitespace.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\BorderTextLocation.xml");
            return result;
        }

        /// <summary>Generates localized barcode size name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of Barcode Sizes</returns>
        /// <history>2008/02/02 Created</history>
        public static string BarCodeSizeXml()
        {
            string result = Resources.Common.BarCodeSizeXml;
            // The fallback file is written BarcodeSize.xml, with a lower-case c, while the method
            // and resource use BarCode. The path string is what reaches MapPath.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\BarcodeSize.xml");
            return result;
        }

        /// <summary>Generates localized directory synchronization authentication type name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of Directory Synchronization Authentication Types</returns>
        /// <history>2008/05/23 Created</history>
        public static string DirSyncAuthXml()
        {
            string result = Resources.Common.DirSyncAuthXml;
            // The fallback file name adds "Type": DirSyncAuthType.xml, while the resource is
            // DirSyncAuthXml.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\DirSyncAuthType.xml");
            return result;
        }

        /// <summary>Generates localized page type name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of Page Types</returns>
        /// <history>2008/05/26 Created</history>
        public static string PageTypeXml()
        {
            string result = Resources.Common.PageTypeXml;
            // PageType.xml is read only when the PageTypeXml resource is blank.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\PageType.xml");
            return result;
        }

        /// <summary>Generates localized paper kind name</summary>
        /// <returns>Returns an XML DataSet that includes chained key-name pairs of Paper Kinds</returns>
        /// <history>2008/05/26 Created</history>
        public static string PaperKindXml()
        {
            string result = Resources.Common.PaperKindXml;
            // The last of the *Xml methods, with PaperKind.xml as its fallback. All of them share
            // GetXmlString, so a change there affects every one.
            if (string.IsNullOrWhiteSpace(result)) result = GetXmlString("~\\Common\\Xml\\PaperKind.xml");
            return result;
        }

        /// <summary>Gets the XML string.</summary>
        /// <param name="path">The path.</param>
        /// <returns>Returns an XML String</returns>
        /// <history>2007/10/15  Subroutine created.</history>
        private static string GetXmlString(string path)
        {
            // Receives the serialized text at the end. It is never returned empty on purpose: a
            // failed load throws instead.
            string result = string.Empty;
            // The XmlDocument is used only to load the file and write it out again.
            // PreserveWhitespace stays false, so whitespace-only text between elements is dropped
            // on load, and the returned string is a normalized copy, not the file's raw text.
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources referenced by the file, such as an external DTD
            // or external entities, are not fetched during Load.
            doc.XmlResolver = null;
            // This needs a live HTTP request: HttpContext.Current is null outside one, and the
            // call then throws NullReferenceException. MapPath turns the "~" application-relative
            // path (its backslashes made slashes, as Mono needs) into a physical file path. A missing file or malformed XML throws here, and the
            // exception reaches the caller of the *Xml method, since there is no further fallback.
            doc.Load(HttpContext.Current.Server.MapPath(path.Replace('\\', '/')));
            // Serialization goes to an in-memory StringWriter, so nothing is written to disk and
            // the text is held as a .NET string.
            StringWriter sw = new StringWriter();
            // An XmlTextWriter with default settings adds no indentation, so the output is the
            // compact form of the loaded document.
            XmlTextWriter xw = new XmlTextWriter(sw);
            // WriteTo writes the whole document, including any XML declaration and root element,
            // through the writer into the StringWriter.
            doc.WriteTo(xw);
            // StringWriter.ToString returns everything written so far, which is the complete
            // serialized document.
            result = sw.ToString();
            return result;
        }

        #endregion Methods
    }
}
