/*
 * Business-layer exception that carries a numeric code, together with the catalogue of those
 * codes. The portal turns the code into a resource key through ErrorCodeRef. IsActionError chooses
 * which resource set is searched, and the message doubles as the fallback Description. Area codes
 * share a leading four-digit prefix, such as 3001xxx for domains, while the web-service codes keep
 * their own ranges.
 */
using System;

namespace FXC3
{
    /// <summary>
    /// An error of the business layer. ErrorCodeRef is the key of its text in the portal's
    /// ActionError (IsActionError) or GeneralError resources; Description is the text used when
    /// no such entry exists.
    /// </summary>
    public class FXCException : Exception
    {
        /// <summary>
        /// The two-argument form marks the error as general, so its text is looked up in
        /// GeneralError.
        /// </summary>
        public FXCException(int errorCode, string message) : this(errorCode, message, false) { }

        /// <summary>
        /// Only this constructor can set IsActionError; the other two leave it false.
        /// </summary>
        public FXCException(int errorCode, string message, bool isActionError) : base(message)
        {
            ErrorCode = errorCode;
            IsActionError = isActionError;
        }

        /// <summary>
        /// Keeps the lower-level exception as InnerException; IsActionError stays false, so the
        /// text always comes from GeneralError.
        /// </summary>
        public FXCException(int errorCode, string message, Exception inner) : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// The private setters mean the code and the flag are fixed once the constructor has run.
        /// </summary>
        public int ErrorCode { get; private set; }
        public bool IsActionError { get; private set; }
        /// <summary>
        /// Returns Message unchanged, which is the message passed to the constructor.
        /// </summary>
        public string Description { get { return Message; } }
        /// <summary>
        /// Built on each read by prefixing "E" to the decimal code. For example, ErrorCode 3001002
        /// gives "E3001002". Two constants with the same value would therefore share one resource
        /// entry.
        /// </summary>
        public string ErrorCodeRef { get { return "E" + ErrorCode; } }
    }

    /// <summary>Error codes the layer raises.</summary>
    public static class ErrorCodes
    {
        /// <summary>
        /// The general codes use four digits, while the area codes below use seven, so the two sets
        /// cannot collide.
        /// </summary>
        public const int DatabaseError = 1001;
        public const int InvalidLogin = 2001;
        public const int UserInactive = 2002;
        public const int DomainInactive = 2003;

        // Domains
        public const int DomainNameRequired = 3001001;
        public const int DomainExists = 3001002;
        public const int DomainNotFound = 3001003;
        public const int DomainNotEmpty = 3001004;
        public const int RootDomain = 3001005;
        public const int DomainMoveInvalid = 3001006;
        public const int DomainAccessDenied = 3001007;
        public const int UserNotFound = 3001009;
        /// <summary>
        /// Declared after UserNotFound but numbered one below it. Declaration order has no effect;
        /// only the values matter.
        /// </summary>
        public const int OwnDomain = 3001008;

        // Domain address books and their contacts
        public const int AddrBookNameRequired = 3002001;
        public const int AddrBookExists = 3002002;
        public const int AddrBookNotFound = 3002003;
        public const int ExtSourceRequired = 3002004;
        public const int ExtSourceNotSupported = 3002005;
        public const int ExtSourceFailed = 3002006;
        public const int ContactMoveInvalid = 3002007;
        public const int ContactNameRequired = 3002008;
        public const int ContactNotFound = 3002009;
        public const int ContactAddressRequired = 3002010;

        // User groups
        public const int GroupNameRequired = 3003001;
        public const int GroupExists = 3003002;
        public const int GroupNotFound = 3003003;

        // Domain documents and folders (ERR_OBJ_EXISTS is the one the document form tests for)
        public const int ERR_OBJ_EXISTS = 3007001;
        public const int DocumentNotFound = 3007002;
        public const int DocFolderExists = 3007003;
        public const int DocNameRequired = 3007004;
        public const int DocFolderNotFound = 3007005;
        public const int DocFileRequired = 3007006;

        // Delivery templates
        public const int TemplateNameRequired = 3008001;
        public const int TemplateExists = 3008002;
        public const int TemplateNotFound = 3008003;
        // Domain settings, custom dialing rules, the relay
        public const int DialStringRequired = 3009001;
        public const int DialRuleNotFound = 3009002;
        public const int DialRuleInvalid = 3009003;
        /// <summary>
        /// The value, not the position in the list, sets the range. These fax-agent and channel
        /// codes use 3031xxx even though they sit among the 3009xxx codes.
        /// </summary>
        public const int FaxAgentNotFound = 3031001;
        public const int ChannelNotFound = 3031002;
        public const int ChannelGrpNameRequired = 3031003;
        public const int ChannelGrpExists = 3031004;
        public const int LicensedPortsExceeded = 3031005;
        public const int DialRulePosition = 3009004;
        public const int EmailServerRequired = 3009005;
        public const int EmailSendFailed = 3009006;
        // Blacklists and tracking keys
        public const int BlackListPubNotFound = 3010001;
        public const int TrackLabelRequired = 3010002;
        public const int TrackLabelExists = 3010003;
        public const int TrackLengthInvalid = 3010004;
        public const int TrackFormatRequired = 3010005;
        public const int TrackCfgNotFound = 3010006;
        public const int DictNameRequired = 3010007;
        public const int DictExists = 3010008;
        public const int DictNotFound = 3010009;
        public const int EntryNameRequired = 3010010;
        public const int EntryIncrementInvalid = 3010011;
        public const int DirectoryReadFailed = 3010012;
        // Global settings
        public const int DocStoreRequired = 3011001;
        public const int DocStoreExists = 3011002;
        public const int DocStoreNotFound = 3011003;
        public const int BlackListNameRequired = 3011004;
        public const int BlackListExists = 3011005;
        public const int DialStringMissing = 3011006;
        public const int ExtDomainInvalid = 3011007;
        public const int ExtDomainExists = 3011008;
        public const int EmailMapNotFound = 3011009;
        // Routing rules and printers
        public const int RouteConditionRequired = 3012001;
        public const int RouteDaysRequired = 3012002;
        public const int RouteDestinationRequired = 3012003;
        public const int RouteNotFound = 3012004;
        public const int RouteTargetRequired = 3012005;
        public const int PrinterRequired = 3012006;
        public const int PrinterExists = 3012007;
        public const int PrinterNotFound = 3012008;
        public const int PrintFailed = 3012009;
        // The user's own settings
        public const int PasswordWrong = 3013001;
        public const int PasswordRequired = 3013002;
        public const int DelgNameRequired = 3013003;
        public const int DelgExists = 3013004;
        public const int DelgNotFound = 3013005;
        // Messages
        public const int MessageNotFound = 3014001;
        public const int RecipientRequired = 3014002;
        public const int ScheduleInvalid = 3014003;
        public const int ImportLineInvalid = 3014004;
        public const int UserExists = 3014005;
        public const int PurgeDayInvalid = 3014006;
        public const int FolderNotFound = 3014007;

        // The web services' answers (their Global.* result codes come from these).
        public const int INVALID_SESSION_USER = 1000003;
        public const int SDK_USER_NOT_FOUND = 1001001;
        public const int SDK_NON_ADMIN_ROLE = 2000002;
        public const int SDK_INVALID_USER = 5000001;
        public const int SDK_INVALID_ADMIN = 5000002;
        public const int SDK_INVALID_DOMAIN_NAME = 5000005;
        public const int SDK_MESSAGE_NOT_FOUND = 5001002;
        public const int SDK_FOLDER_NOT_FOUND = 5001007;
        public const int SDK_NO_ROUTE_STRING = 5002001;
        public const int SDK_ROUTE_NOT_FOUND = 5002002;
        public const int SDK_INVALID_DELEGATOR = 5003001;
        public const int SDK_INVALID_FORWARD_TO_USER = 5003002;
        public const int SDK_CONTACT_NOT_FOUND = 9000001;
        // The page formats this one's text with the preferred kind of address.
        public const int PreferredAddressMissing = 2013015;
    }
}
