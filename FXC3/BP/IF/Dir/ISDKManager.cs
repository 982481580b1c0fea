/*
 * Declares what a caller that signs in with a user name and password can do. It covers
 * authentication, sending and managing the messages of the user the manager was made for,
 * administration of users, inbound routing and domains, and upkeep of that user's address books
 * and contacts. A caller authenticates first, and AuthenticatedUID then keeps the result of the
 * last successful call. Lookups hand back strings or string arrays, while sends hand back an
 * OBMsgCreated.
 */
namespace FXC3.BP.IF.Dir
{
    /// <summary>The business layer for callers without a portal session (the print-to-fax driver,
    /// the web services): they authenticate with a user name and password first.</summary>
    public interface ISDKManager
    {
        /// <summary>The user the last successful AuthenticateUser found (0 before).</summary>
        long AuthenticatedUID { get; }

        /// <summary>The user's ID; 0 when the name or password is wrong, 1 when the user is
        /// inactive, 2 when its domain is.</summary>
        long AuthenticateUser(string username, string password);

        // Messages of the user the manager was made for (ProviderBP.CreateSDKMgr(userID, ...)).
        Entity.Msg.OBMsgCreated SendMessage(string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate, int priority,
            bool isOnHold, bool mss, bool msf, bool p10, bool p11, bool p12, string[] trackLabel, string[] trackValue, string[] recpName, string[] recpCompName,
            string[] recpAddress, bool[] recpRawFax, string[] recpNotifyAddr, bool[] recpIsRRFOn, bool[] recpIsRRSOn, string[] documentName, string[] documentPath,
            object[] documentBytes, bool[] documentIsMerge, int[] agentID, int[] presetType, int[] presetValue, bool byPassRender);
        /// <summary>
        /// Takes the same message as typed lists of documents, recipients, tracking values and
        /// preset agents instead of one array per field. Here priority comes before scheduleDate,
        /// the reverse of the array overload above, so a call that passes them by position must
        /// follow the order of the overload it means.
        /// </summary>
        Entity.Msg.OBMsgCreated SendMessage(string senderName, string senderCompName, string subject, string note, string billingCode, int priority, string scheduleDate,
            bool isOnHold, bool mss, bool msf, bool msb, bool useDefaultNotify, bool useDefaultCP, Entity.Sdk.MsgDocument[] documentList, Entity.Sdk.MsgRecipient[] recipientList,
            Entity.Sdk.MsgTracking[] trackingList, string empty, Entity.Sdk.PresetAgent[] presetAgentList, bool byPassRender);
        /// <summary>
        /// Has the shape of the array overload of SendMessage with a user name added first. The
        /// three flags after msf are named p11 to p13 here, where SendMessage names them p10 to
        /// p12.
        /// </summary>
        Entity.Msg.OBMsgCreated DelegateMessage(string userName, string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate,
            int priority, bool isOnHold, bool mss, bool msf, bool p11, bool p12, bool p13, string[] trackLabel, string[] trackValue, string[] recpName, string[] recpCompName,
            string[] recpAddress, bool[] recpRawFax, string[] recpNotifyAddr, bool[] recpIsRRFOn, bool[] recpIsRRSOn, string[] documentName, string[] documentPath,
            object[] documentBytes, bool[] documentIsMerge, int[] agentID, int[] presetType, int[] presetValue, bool byPassRender);
        string GetMessageDetails(long messageID);
        string GetMessageStatus(long messageID);
        bool IsMessageDeleted(long msgID);
        void PerformMsgAction(int action, long messageID, string[] usernames);
        /// <summary>
        /// isRead and isDownloaded are ints rather than bools, and both dates are passed as text,
        /// so their reading is up to the implementation.
        /// </summary>
        string[] GetMessageList(string folder, int isRead, string startDate, string endDate, bool sortDescending, int maxResults, int isDownloaded);
        /// <summary>
        /// excludePageList and startPageIndex go with the numbered delivery that deliveryNum and
        /// isMsg select.
        /// </summary>
        byte[] DownloadMessage(long msgID, bool isMsg, int deliveryNum, string downloadType, int startPageIndex, int[] excludePageList);
        void MarkMessage(long messageID, int mark);
        bool IsMessageRead(long messageID);
        Entity.Sdk.MsgTracking[] GetTrackRecords(long messageID);
        void UpdateTrackRecord(long messageID, long trackID, string trackValue);
        void MoveMessage(long messageID, string newFolderName);
        string[] GetMsgFolders();

        // Administration by the administrator the manager was made for.
        long CreateUser(string domainName, string userName, string password, int roleType, bool isExternalAuth, bool isActive, string displayName,
            string firstName, string middleName, string lastName, string companyName, int addrType, string email, string fax, string rawFax, bool nOR, bool nOS,
            string desc, string callerID, string csid);
        /// <summary>
        /// Takes the preferred address as an AddressType with a list of AddressDetail, where the
        /// first overload takes an int type, single email, fax and rawFax strings, and the flags
        /// nOR and nOS.
        /// </summary>
        long CreateUser(string domainName, string userName, string password, int roleType, bool isExternalAuth, bool isActive, string displayName,
            string firstName, string middleName, string lastName, string companyName, Entity.Sdk.AddressType preferAddrType, string desc, Entity.Sdk.AddressDetail[] addressList,
            string callerID, string csid);
        void UpdateUser(long userID, int roleType, bool isExternalAuth, bool isActive, string displayName, string firstName, string middleName, string lastName,
            string companyName, int addrType, string desc, Entity.Sdk.AddressDetail[] addressList, Entity.Sdk.UserConfig[] config);
        /// <summary>
        /// The two UpdateUser overloads differ only in the type of the address-type argument. An
        /// int argument binds to the overload above and an AddressType value to this one.
        /// </summary>
        void UpdateUser(long userID, int roleType, bool isExternalAuth, bool isActive, string displayName, string firstName, string middleName, string lastName,
            string companyName, Entity.Sdk.AddressType addrType, string desc, Entity.Sdk.AddressDetail[] addressList, Entity.Sdk.UserConfig[] config);
        void DeleteUser(long userID);
        void SetUserActive(long userID, bool active);
        /// <summary>
        /// Unlike SetUserActive, this reports its outcome as a bool.
        /// </summary>
        bool SetUserListActive(long[] userIDList, bool active);
        string[] GetUserList(string domainName);
        string GetUserDetails(string userName, bool byID);
        string GetUserFaxSetting(string userName);
        /// <summary>
        /// Two conditions with their expressions, joined by AND when isAndOperator is true.
        /// </summary>
        void CreateIBRouteRule(string forwardedUserName, int condition1, string conditionExp1, bool isAndOperator, int condition2, string conditionExp2, bool isActive, int priority);
        string SearchIBRouteRules(string input);
        void DisabledIBRouteRule(int routeID);
        string[] GetDomainList();

        // Address books and contacts of the user the manager acts for; preferAddressType: any
        // address-type enum (the services pass their own).
        long CreateAddrBook(string addrBookName);
        void UpdateAddrBook(int addrBookID, string addrBookName);
        void DeleteAddrBook(int addrBookID);
        string[] GetAddressBookList();
        /// <summary>
        /// addressList is a List here, while the user methods take arrays of the same AddressDetail
        /// type.
        /// </summary>
        long CreateContact(int addrBookID, string displayName, string firstName, string middleName, string lastName, string compName, System.Enum preferAddressType,
            int visibility, string description, bool notifyOnFailed, bool notifyOnSuccess, System.Collections.Generic.List<Entity.Sdk.AddressDetail> addressList);
        void UpdateContact(long contactID, string displayName, string firstName, string middleName, string lastName, string compName, System.Enum preferAddressType,
            int visibility, string description, bool notifyOnFailed, bool notifyOnSuccess, System.Collections.Generic.List<Entity.Sdk.AddressDetail> addressList);
        void DeleteContact(long contactID);
        /// <summary>
        /// Moves every contact in the list into the one book addrBookID.
        /// </summary>
        void MoveContact(System.Collections.Generic.List<long> contactList, int addrBookID);
        string[] GetContactList(int addrBookID);
        string GetContactDetails(long contactID);
        string[] GetCoverPageList();
    }
}
