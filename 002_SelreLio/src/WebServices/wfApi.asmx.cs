using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using FXC3;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.Entity.Sdk;
using FXC3.Entity.Msg;

namespace SelreLio.WebServices
{
    /// <summary>
    /// The MessageName on each overload gives every C# overload its own SOAP operation name, which
    /// ASMX needs because SOAP operations cannot share a name. WsiProfiles.None is set because
    /// overloaded web methods do not conform to the WS-I Basic Profile, and ASMX refuses to expose
    /// them under that profile.
    /// </summary>
    [WebService(Namespace = "http://welsarixserver/services/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.None)]
    [System.ComponentModel.ToolboxItem(false)]
    public class wfApi : System.Web.Services.WebService
    {
        /// <summary>
        /// One logger for the whole service, shared by every instance. Each message starts with a
        /// bracketed tag naming the method, so the Begin, input, Error and Result lines of one call
        /// can be grouped when reading the log.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(wfApi));

        /// <summary>
        /// The manager every SDK call goes through. ASMX creates a new service instance for each
        /// request, so this field lives for one call only. Methods that take a user or admin ID
        /// replace it with a manager bound to that ID before calling the SDK; the others use the
        /// manager the constructor built.
        /// </summary>
        private ISDKManager sdkMgr;

        private string _ErrorInfo = string.Empty;

        /// <summary>
        /// FXCException.ErrorCode values that the catch blocks compare against. Each method picks
        /// its own subset and maps each one to a fixed result word. A code a method does not list
        /// falls to that method's default branch, so reporting a new code to clients means adding a
        /// case to every method that should report it.
        /// </summary>
        private static class ErrorCodes
        {
            /// <summary>
            /// Matched only by the four SendMessage overloads, where it is reported as INVALID_USER
            /// together with SDK_USER_NOT_FOUND.
            /// </summary>
            public const int INVALID_SESSION_USER = 1000003;
            public const int SDK_USER_NOT_FOUND = 1001001;
            public const int SDK_NON_ADMIN_ROLE = 2000002;
            public const int SDK_INVALID_USER = 5000001;
            public const int SDK_INVALID_ADMIN = 5000002;
            public const int SDK_ADMIN_NOT_ALLOW = 5000003;
            public const int SDK_INVALID_DOMAIN_NAME = 5000005;
            public const int SDK_NOT_MESSAGE_OWNER = 5001001;
            public const int SDK_MESSAGE_NOT_FOUND = 5001002;
            public const int SDK_MESSAGE_IN_PROCESS = 5001003;
            public const int SDK_CANCEL_NOT_ALLOW = 5001004;
            public const int SDK_ASSIGN_NOT_ALLOW = 5001005;
            public const int SDK_FOLDER_NOT_FOUND = 5001007;
            public const int SDK_NO_ROUTE_STRING = 5002001;
            public const int SDK_ROUTE_NOT_FOUND = 5002002;
            public const int SDK_INVALID_DELEGATOR = 5003001;
            public const int SDK_INVALID_FORWARD_TO_USER = 5003002;
            /// <summary>
            /// Unlike the SDK_ codes, this one is matched only by the by-name lookups
            /// GetUserDetailsByUserName and GetUserFaxSettingByUserName, which report it as
            /// USER_NOT_FOUND rather than INVALID_USER.
            /// </summary>
            public const int USER_NOT_FOUND = 9000002;
        }

        /// <summary>
        /// Action numbers handed unchanged to PerformMsgAction as its first argument.
        /// DeleteMessage, RetryFailed, CancelMessage, ForwardToUser and AssignMessage each pass one
        /// of them. Only the forward and assign actions pass a list of user names as the third
        /// argument; the others pass null.
        /// </summary>
        private static class MsgAction
        {
            public const int Delete = 1;
            public const int RetryFailed = 2;
            public const int Cancel = 3;
            public const int ForwardToUser = 4;
            public const int AssignToUser = 5;
        }

        /// <summary>
        /// Runs at the start of every request, because ASMX builds a fresh instance for each call.
        /// The manager built here carries only the caller's host address and the connection string,
        /// with no user ID. AuthenticateUser, GetMessageDetails1, GetMessageStatus, CancelMessage,
        /// RetryFailed, the four download methods, GetTrackRecords and UpdateTrackRecord run on it.
        /// It reads HttpContext.Current, so an instance can only be built inside an ASP.NET
        /// request.
        /// </summary>
        public wfApi()
        {
            // Default SDK manager, use by non-login session
            sdkMgr = ProviderBP.CreateSDKMgr(HttpContext.Current.Request.UserHostAddress, Global.connStr);
        }

        public string ErrorInfo
        {
            get { return _ErrorInfo; }
        }

        #region Message Method

        /// <summary>
        /// Authenticate user and return UserID
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        [WebMethod(MessageName = "AuthenticateUser", Description = "Authenticate user")]
        public long AuthenticateUser(string userName, string password)
        {
            log.Debug("[wfApi: AuthenticateUser]Begin");

            // Uses the constructor's manager, since no user is known yet. This method has no try
            // block, so an exception from the SDK reaches the client as a SOAP fault rather than
            // as a result word.
            long result = sdkMgr.AuthenticateUser(userName, password);
            // The caller's later calls name this user: they are signed in as it (the portal's forms sign-in).
            if (result > 2) System.Web.Security.FormsAuthentication.SetAuthCookie(userName, false);

            // The sign-in cookie is set only when the result is above 2. The false argument makes
            // it a session cookie rather than a persistent one. The raw value is logged and
            // returned to the caller in every case, whether or not a cookie was set.
            log.DebugFormat("[wfApi: AuthenticateUser]UserID: {0}", result);

            return result;
        }
        
        /// <summary>
        /// Check server status.
        /// </summary>
        /// <returns>OK when server is OK</returns>
        [WebMethod(MessageName = "ServerStatus", Description = "Check server status.")]
        public string ServerStatus()
        {
            // A constant answer. Apart from the manager the constructor builds, no SDK call is
            // made, so OK only shows that the service is reachable and that the request reached
            // the method.
            return "OK";
        }

        /// <summary>
        /// Send message with complete information (Multiple recipient, multiple documents, multiple documents, CP)
        /// </summary>
        /// <param name="userID">User id</param>
        /// <param name="senderName">Sender name</param>
        /// <param name="senderCompName">Sender company</param>
        /// <param name="subject">Subject</param>
        /// <param name="note">Note</param>
        /// <param name="billingCode">Billing code</param>
        /// <param name="scheduleDate">Schedule send time</param>
        /// <param name="priority">Priority</param>
        /// <param name="isOnHold">Is message on hold</param>
        /// <param name="mss">Is file mss</param>
        /// <param name="msf">Is file msf</param>
        /// <param name="trackLabel">Tracking label</param>
        /// <param name="trackValue">Tracking values</param>
        /// <param name="recpName">Recipients name</param>
        /// <param name="recpCompName">Recipient company</param>
        /// <param name="recpAddress">Recipients address</param>
        /// <param name="recpRawFax">Recipient is raw fax?</param>
        /// <param name="recpNotifyAddr">Recipients notify address</param>
        /// <param name="recpIsRRFOn">Is recipient turn on RRF</param>
        /// <param name="recpIsRRSOn">Is recipient turn on RRS</param>
        /// <param name="documentName">Name of each attached document</param>
        /// <param name="documentPath">Attached document's path</param>
        /// <param name="documentBytes">Bytes of each attached document</param>
        /// <param name="documentIsMerge">Is each attached document in merge, otherwise in attachment</param>
        /// <returns>Message ID if successful</returns>
        [WebMethod(MessageName = "SendCompleteMessage", Description = "Send message to multiple recipients with multiple documents")]
        public string SendMessage(long userID, string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate, int priority,
                bool isOnHold, bool mss, bool msf, string[] trackLabel, string[] trackValue, string[] recpName, string[] recpCompName, string[] recpAddress,
                bool[] recpRawFax, string[] recpNotifyAddr, bool[] recpIsRRFOn, bool[] recpIsRRSOn, string[] documentName, string[] documentPath, object[] documentBytes, bool[] documentIsMerge)
        {
            // Starts empty and ends as either the new message ID as text or one of the words
            // INVALID_USER or INTERNAL_ERROR. The finally block logs whichever it holds.
            string result = "";
            try
            {
                log.Debug("[wfApi: SendCompleteMessage]Begin");

                // The acting user ID is logged before anything can fail, so the Error line of a
                // failed send can be matched to the user in the log.
                log.DebugFormat("[wfApi: SendCompleteMessage]User: {0}", userID);

                // Binds the manager to the sending user before the send, so the message is created
                // as that user. An unknown ID fails either here or in the send, and the failure is
                // handled by the catch blocks below.
                sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // Maps the web parameters by position onto the SDK's long overload. The three
                // false values after msf, and the trailing null, null, null, false, are fixed for
                // this operation. The preset-agent overloads replace the three nulls with agentID,
                // presetType and presetValue, and the ByPassRender overload also replaces the last
                // false. The parallel recipient and document arrays are passed as received, with
                // no length check here.
                OBMsgCreated created = sdkMgr.SendMessage(senderName, senderCompName, subject,
                    note, billingCode, scheduleDate, priority, isOnHold, mss, msf, false, false, false, trackLabel, trackValue,
                    recpName, recpCompName, recpAddress, recpRawFax, recpNotifyAddr, recpIsRRFOn, recpIsRRSOn,
                    documentName, documentPath, documentBytes, documentIsMerge, null, null, null, false);

                // OBMsgCreated.MessageID is turned into text. For example, an ID of 1045 is
                // returned as "1045", which callers tell apart from the upper-case error words.
                result = created.MessageID.ToString();
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: SendCompleteMessage]Error: {0}", fe);

                // Only the session-user and user-not-found codes are reported as INVALID_USER.
                // Every other SDK code, including codes that other methods map to their own words,
                // becomes INTERNAL_ERROR here. The full exception is kept in the error log.
                switch (fe.ErrorCode)
                {
                    case ErrorCodes.INVALID_SESSION_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception that is not an FXCException lands here, such as a failure while
                // building the manager, and is reported the same way as an unmapped SDK code.
                log.ErrorFormat("[wfApi: SendCompleteMessage]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                // Runs on every path, catch paths included, so each call ends with one Result line
                // holding either the message ID or the error word.
                log.DebugFormat("[wfApi: SendCompleteMessage]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Send message in mixed mode with document, recipient and tracking entities
        /// </summary>
        /// <param name="userID">User id</param>
        /// <param name="senderName">Sender name</param>
        /// <param name="senderCompName">Sender company</param>
        /// <param name="subject">Subject</param>
        /// <param name="note">Note</param>
        /// <param name="billingCode">Billing code</param>
        /// <param name="priority">Priority</param>
        /// <param name="scheduleDate">Schedule send time</param>
        /// <param name="isOnHold">Is message on hold</param>
        /// <param name="mss">Is file mss</param>
        /// <param name="msf">Is file msf</param>
        /// <param name="useDefaultNotify">Use default notification</param>
        /// <param name="useDefaultCP">Use default cover page</param>
        /// <param name="documents">Attached documents</param>
        /// <param name="recipients">Recipients</param>
        /// <param name="trackings">Tracking records</param>
        /// <returns>Message ID if successful</returns>
        [WebMethod(MessageName = "SendMixedMode", Description = "Send message in mixed mode.")]
        public string SendMixedMode(string userID, string senderName, string senderCompName, string subject, string note, string billingCode, int priority, string scheduleDate,
                bool isOnHold, bool mss, bool msf, bool useDefaultNotify, bool useDefaultCP, MsgDocument[] documents, MsgRecipient[] recipients, MsgTracking[] trackings)
        {
            // Follows the same result convention as SendCompleteMessage, with INVALID_USER_ID
            // added for a user ID that does not parse.
            string result = "";
            try
            {
                log.Debug("[wfApi: SendMixedMode]Begin");

                log.DebugFormat("[wfApi: SendMixedMode]User: {0}", userID);

                long usrID = 0;
                // The user ID arrives as text here, unlike the long parameter of the other send
                // methods. long.TryParse with default settings accepts surrounding white space and
                // a leading sign, so " 42" and "+42" both give 42. Inputs such as "42.0", "abc" or
                // an empty string fail, and the SDK is never called.
                if (long.TryParse(userID, out usrID))
                {
                    sdkMgr = ProviderBP.CreateSDKMgr(usrID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                    // This SDK overload takes entity arrays instead of parallel arrays.
                    // useDefaultNotify and useDefaultCP sit where the array-based sends pass
                    // false. The (PresetAgent[]) cast gives the null a type, so the call binds to
                    // the overload that takes a preset-agent array. Priority comes before
                    // scheduleDate here, the reverse of the array-based call, matching this
                    // method's own parameter order.
                    OBMsgCreated created = sdkMgr.SendMessage(senderName, senderCompName, subject, note, billingCode, priority, scheduleDate, isOnHold, mss, msf, false,
                        useDefaultNotify, useDefaultCP, documents, recipients, trackings, string.Empty, (PresetAgent[])null, false);

                    result = created.MessageID.ToString();
                }
                else
                {
                    // Distinct from INVALID_USER: this word means the text was not a number, while
                    // INVALID_USER means the SDK rejected a numeric ID.
                    result = "INVALID_USER_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: SendMixedMode]Error: {0}", fe);

                // This mapping pairs SDK_USER_NOT_FOUND with SDK_INVALID_USER, whereas the
                // array-based sends pair it with INVALID_SESSION_USER. Either way the client sees
                // INVALID_USER, and INVALID_SESSION_USER falls to INTERNAL_ERROR here.
                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                    case ErrorCodes.SDK_INVALID_USER:
                        result = "INVALID_USER";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: SendMixedMode]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: SendMixedMode]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Send message with single page only
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="senderName">Sender name</param>
        /// <param name="senderCompName">Sender company</param>
        /// <param name="subject">Subject</param>
        /// <param name="note">Note</param>
        /// <param name="trackLabel">Tracking label</param>
        /// <param name="trackValue">Tracking value</param>
        /// <param name="recpName">Recipient name</param>
        /// <param name="recpAddress">Recipient address</param>
        /// <param name="recpRawFax">Is recipient raw fax?</param>
        /// <param name="documentName">Document name</param>
        /// <param name="documentBytes">Document bytes</param>
        /// <param name="documentIsMerge">Is document in merge or attachment</param>
        /// <returns>Message ID if successful</returns>
        [WebMethod(MessageName = "BasicSendMessageWithBytes", Description = "Basic send message with documents from bytes")]
        public string SendMessage(long userID, string senderName, string senderCompName, string subject,
        string note, string[] trackLabel, string[] trackValue, string[] recpName, string[] recpAddress, bool[] recpRawFax, string[] documentName, object[] documentBytes, bool[] documentIsMerge)
        {
            string result = "";
            try
            {
                log.Debug("[wfApi: BasicSendMessage]Begin");

                log.DebugFormat("[wfApi: BasicSendMessage]User: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // Fills everything this method does not take with fixed values: empty billing code
                // and schedule date, 60 in the priority position, not on hold, and mss and msf
                // off. It also passes no recipient company, notify address, RRF or RRS flags, no
                // document paths and no preset agents. Documents can therefore reach the SDK only
                // through documentBytes.
                OBMsgCreated created = sdkMgr.SendMessage(senderName, senderCompName, subject, note, string.Empty, string.Empty, 60, false, false, false, false, false, false, trackLabel, trackValue,
                    recpName, null, recpAddress, recpRawFax, null, null, null, documentName, null, documentBytes, documentIsMerge, null, null, null, false);

                result = created.MessageID.ToString();
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: BasicSendMessage]Error: {0}", fe);

                // Uses the same mapping as SendCompleteMessage, so the session-user and
                // user-not-found codes give INVALID_USER and every other code gives
                // INTERNAL_ERROR.
                switch (fe.ErrorCode)
                {
                    case ErrorCodes.INVALID_SESSION_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: BasicSendMessage]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: BasicSendMessage]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Send message with complete information (Multiple recipient, multiple documents, multiple documents, CP, Preset Agent)
        /// </summary>
        /// <param name="userID">User id</param>
        /// <param name="senderName">Sender name</param>
        /// <param name="senderCompName">Sender company</param>
        /// <param name="subject">Subject</param>
        /// <param name="note">Note</param>
        /// <param name="billingCode">Billing code</param>
        /// <param name="scheduleDate">Schedule send time</param>
        /// <param name="priority">Priority</param>
        /// <param name="isOnHold">Is message on hold</param>
        /// <param name="mss">Is file mss</param>
        /// <param name="msf">Is file msf</param>
        /// <param name="trackLabel">Tracking label</param>
        /// <param name="trackValue">Tracking values</param>
        /// <param name="recpName">Recipients name</param>
        /// <param name="recpCompName">Recipient company</param>
        /// <param name="recpAddress">Recipients address</param>
        /// <param name="recpRawFax">Recipient is raw fax?</param>
        /// <param name="recpNotifyAddr">Recipients notify address</param>
        /// <param name="recpIsRRFOn">Is recipient turn on RRF</param>
        /// <param name="recpIsRRSOn">Is recipient turn on RRS</param>
        /// <param name="documentName">Name of each attached document</param>
        /// <param name="documentPath">Attached document's path</param>
        /// <param name="documentBytes">Document bytes</param>
        /// <param name="documentIsMerge">Is each attached document in merge, otherwise in attachment</param>
        /// <param name="agentID">List of preset agent id</param>
        /// <param name="presetType">List of preset agent type</param>
        /// <param name="presetValue">List of preset agent value</param>
        /// <returns></returns>
        [WebMethod(MessageName = "SendCompleteMessageWithPresetAgents", Description = "Send message to multiple recipients with multiple documents")]
        public string SendMessage(long userID, string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate, int priority,
                bool isOnHold, bool mss, bool msf, string[] trackLabel, string[] trackValue, string[] recpName, string[] recpCompName, string[] recpAddress,
                bool[] recpRawFax, string[] recpNotifyAddr, bool[] recpIsRRFOn, bool[] recpIsRRSOn, string[] documentName, string[] documentPath, object[] documentBytes, bool[] documentIsMerge,
                int[] agentID, int[] presetType, int[] presetValue)
        {
            string result = "";
            try
            {
                log.Debug("[wfApi: SendMsgWithPresetAgent]Begin");

                log.DebugFormat("[wfApi: SendMsgWithPresetAgent]User: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // The same call as SendCompleteMessage, except that the three preset-agent arrays
                // are forwarded as received instead of nulls. byPassRender stays false.
                OBMsgCreated created = sdkMgr.SendMessage(senderName, senderCompName, subject,
                    note, billingCode, scheduleDate, priority, isOnHold, mss, msf, false, false, false, trackLabel, trackValue,
                    recpName, recpCompName, recpAddress, recpRawFax, recpNotifyAddr, recpIsRRFOn, recpIsRRSOn,
                    documentName, documentPath, documentBytes, documentIsMerge, agentID, presetType, presetValue, false);

                result = created.MessageID.ToString();
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: SendMsgWithPresetAgent]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.INVALID_SESSION_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: SendMsgWithPresetAgent]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: SendMsgWithPresetAgent]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Send message with complete information (Multiple recipient, multiple documents, multiple documents, CP, Preset Agent)
        /// </summary>
        /// <param name="userID">User id</param>
        /// <param name="senderName">Sender name</param>
        /// <param name="senderCompName">Sender company</param>
        /// <param name="subject">Subject</param>
        /// <param name="note">Note</param>
        /// <param name="billingCode">Billing code</param>
        /// <param name="scheduleDate">Schedule send time</param>
        /// <param name="priority">Priority</param>
        /// <param name="isOnHold">Is message on hold</param>
        /// <param name="mss">Is file mss</param>
        /// <param name="msf">Is file msf</param>
        /// <param name="trackLabel">Tracking label</param>
        /// <param name="trackValue">Tracking values</param>
        /// <param name="recpName">Recipients name</param>
        /// <param name="recpCompName">Recipient company</param>
        /// <param name="recpAddress">Recipients address</param>
        /// <param name="recpRawFax">Recipient is raw fax?</param>
        /// <param name="recpNotifyAddr">Recipients notify address</param>
        /// <param name="recpIsRRFOn">Is recipient turn on RRF</param>
        /// <param name="recpIsRRSOn">Is recipient turn on RRS</param>
        /// <param name="documentName">Name of each attached document</param>
        /// <param name="documentPath">Attached document's path</param>
        /// <param name="documentBytes">Document bytes</param>
        /// <param name="documentIsMerge">Is each attached document in merge, otherwise in attachment</param>
        /// <param name="agentID">List of preset agent id</param>
        /// <param name="presetType">List of preset agent type</param>
        /// <param name="presetValue">List of preset agent value</param>
        /// <param name="byPassRender">Bypass render</param>
        /// <returns></returns>
        [WebMethod(MessageName = "SendCompleteMessageWithPresetAgentsAndByPassRender", Description = "Send message to multiple recipients with multiple documents")]
        public string SendMessage(long userID, string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate, int priority,
                bool isOnHold, bool mss, bool msf, string[] trackLabel, string[] trackValue, string[] recpName, string[] recpCompName, string[] recpAddress,
                bool[] recpRawFax, string[] recpNotifyAddr, bool[] recpIsRRFOn, bool[] recpIsRRSOn, string[] documentName, string[] documentPath, object[] documentBytes, bool[] documentIsMerge,
                int[] agentID, int[] presetType, int[] presetValue, bool byPassRender)
        {
            string result = "";
            try
            {
                log.Debug("[wfApi: SendMsgWithPresetAgent&ByPassRender]Begin");

                log.DebugFormat("[wfApi: SendMsgWithPresetAgent&ByPassRender]User: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // The only difference from SendCompleteMessageWithPresetAgents is that
                // byPassRender comes from the caller instead of being fixed at false.
                OBMsgCreated created = sdkMgr.SendMessage(senderName, senderCompName, subject,
                    note, billingCode, scheduleDate, priority, isOnHold, mss, msf, false, false, false, trackLabel, trackValue,
                    recpName, recpCompName, recpAddress, recpRawFax, recpNotifyAddr, recpIsRRFOn, recpIsRRSOn,
                    documentName, documentPath, documentBytes, documentIsMerge, agentID, presetType, presetValue, byPassRender);

                result = created.MessageID.ToString();
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: SendMsgWithPresetAgent&ByPassRender]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.INVALID_SESSION_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: SendMsgWithPresetAgent&ByPassRender]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: SendMsgWithPresetAgent&ByPassRender]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Send message with complete information (Multiple recipient, multiple documents, multiple documents) on behalf of other user
        /// </summary>
        /// <param name="delegateUserID">Delegate user ID</param>
        /// <param name="userName">Delegator user name</param>
        /// <param name="senderName">Sender name</param>
        /// <param name="senderCompName">Sender company</param>
        /// <param name="subject">Subject</param>
        /// <param name="note">Note</param>
        /// <param name="billingCode">Billing code</param>
        /// <param name="scheduleDate">Schedule send time</param>
        /// <param name="priority">Priority</param>
        /// <param name="isOnHold">Is message on hold</param>
        /// <param name="mss">Is file mss</param>
        /// <param name="msf">Is file msf</param>
        /// <param name="trackLabel">Tracking label</param>
        /// <param name="trackValue">Tracking values</param>
        /// <param name="recpName">Recipients name</param>
        /// <param name="recpCompName">Recipient company</param>
        /// <param name="recpAddress">Recipients address</param>
        /// <param name="recpRawFax">Recipient is raw fax?</param>
        /// <param name="recpNotifyAddr">Recipients notify address</param>
        /// <param name="recpIsRRFOn">Is recipient turn on RRF</param>
        /// <param name="recpIsRRSOn">Is recipient turn on RRS</param>
        /// <param name="documentName">Name of each attached document</param>
        /// <param name="documentPath">Attached document's path</param>
        /// <param name="documentBytes">Document bytes</param>
        /// <param name="documentIsMerge">Is each attached document in merge, otherwise in attachment</param>
        /// <returns></returns>
        [WebMethod(MessageName = "DelegateMessage", Description = "Send message on behalf of other user")]
        public string DelegateMessage(long delegateUserID, string userName, string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate, int priority, bool isOnHold, bool mss, bool msf,
            string[] trackLabel, string[] trackValue, string[] recpName, string[] recpCompName, string[] recpAddress, bool[] recpRawFax, string[] recpNotifyAddr, bool[] recpIsRRFOn, bool[] recpIsRRSOn, string[] documentName, string[] documentPath, object[] documentBytes, bool[] documentIsMerge)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: DelegateMsg]Begin");

                log.DebugFormat("[wfApi: DelegateMsg]DelegateUser: {0}", delegateUserID);
                log.DebugFormat("[wfApi: DelegateMsg]DelegatorUserName: {0}", userName);

                // The manager is bound to delegateUserID, the user making the call. The user being
                // acted for is named only by userName inside the SDK call. Whether the delegation
                // is accepted is decided by the SDK, which reports a refusal as
                // SDK_INVALID_DELEGATOR.
                sdkMgr = ProviderBP.CreateSDKMgr(delegateUserID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // Uses the same argument layout as SendCompleteMessage, with userName added in
                // front and no preset agents.
                OBMsgCreated created = sdkMgr.DelegateMessage(userName, senderName, senderCompName, subject, note, billingCode, scheduleDate, priority, isOnHold, mss, msf, false, false, false, trackLabel, trackValue,
                            recpName, recpCompName, recpAddress, recpRawFax, recpNotifyAddr, recpIsRRFOn, recpIsRRSOn, documentName, documentPath, documentBytes, documentIsMerge, null, null, null, false);

                result = created.MessageID.ToString();
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: DelegateMsg]Error: {0}", fe);

                // INVALID_DELEGATOR is kept apart from INVALID_USER, so a caller can tell a
                // rejected delegator from a rejected user.
                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_INVALID_DELEGATOR:
                        result = "INVALID_DELEGATOR";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: DelegateMsg]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: DelegateMsg]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Get message details with specified message ID. The message details includes message info, list of attached documents info, list of recipients info and list of tracking info
        /// </summary>
        /// <param name="msgID">Message ID</param>
        /// <returns>Message details in XML string format, set result to INTERNAL_ERROR if call fail</returns>
        [WebMethod(MessageName = "GetMessageDetails1", Description = "Gets message details in xml string")]
        public string GetMessageDetails(string msgID)
        {
            // Holds either the SDK's details text or one of INVALID_MESSAGE_ID, MESSAGE_NOT_FOUND
            // or INTERNAL_ERROR. The finally block logs it in full, so the whole details string
            // goes into the debug log.
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: GetMsgDetails]Begin");

                log.DebugFormat("[wfApi: GetMsgDetails]Msg: {0}", msgID);

                long messageID = 0;
                if (long.TryParse(msgID, out messageID))
                {
                    // Runs on the constructor's manager, which holds no user ID, so this overload
                    // looks the message up without naming a user. GetMessageDetails2 is the
                    // variant that binds a user first.
                    result = sdkMgr.GetMessageDetails(messageID);
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetMsgDetails]Error: {0}", fe);

                // Only not-found gets its own word here. No user is bound for this call, and no
                // ownership or user code is mapped.
                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetMsgDetails]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: GetMsgDetails]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Get message details with specified message ID. The message details includes message info, list of attached documents info, list of recipients info and list of tracking info
        /// </summary>
        /// <param name="msgID">Message ID</param>
        /// <param name="userID">User ID</param>
        /// <returns>Message details in XML string format, set result to INTERNAL_ERROR if call fail. Include isRead status</returns>
        [WebMethod(MessageName = "GetMessageDetails2", Description = "Gets message details in xml string, include read status. Require user ID")]
        public string GetMessageDetails(string msgID, long userID)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: GetMsgDetails]Begin");

                log.DebugFormat("[wfApi: GetMsgDetails]Msg: {0}", msgID);

                long messageID = 0;
                if (long.TryParse(msgID, out messageID))
                {
                    // The manager is bound to userID only after the message ID parses. A bad
                    // message ID therefore returns INVALID_MESSAGE_ID even when the user ID is
                    // also wrong.
                    sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                    result = sdkMgr.GetMessageDetails(messageID);
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetMsgDetails]Error: {0}", fe);

                // With a user bound, the SDK can also refuse because the message is not that
                // user's, which comes back as NOT_MESSAGE_OWNER. A rejected user ID comes back as
                // INVALID_USER.
                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetMsgDetails]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: GetMsgDetails]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Get message status from specified message ID
        /// </summary>
        /// <param name="msgID">Message ID</param>
        /// <returns>Message status (see MsgStatus for message status definitions). Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "GetMessageStatus", Description = "Get message's status.")]
        public string GetMessageStatus(string msgID)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: GetMsgStatus]Begin");

                log.DebugFormat("[wfApi: GetMsgStatus]Msg: {0}", msgID);

                long messageID = 0;
                if (long.TryParse(msgID, out messageID))
                {
                    // Uses the constructor's manager, like GetMessageDetails1. The status text
                    // from the SDK is returned exactly as it comes.
                    result = sdkMgr.GetMessageStatus(messageID);
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetMsgStatus]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetMsgStatus]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: GetMsgStatus]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Check whether message is deleted
        /// </summary>
        /// <param name="messageID">Message ID</param>
        /// <param name="userID">User ID</param>
        /// <returns>True/False. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "IsMessageDeleted", Description = "To check whether the message is being deleted")]
        public string IsMessageDeleted(string messageID, string userID)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: IsMsgDeleted]Begin");

                log.DebugFormat("[wfApi: IsMsgDeleted]Msg: {0}", messageID);
                log.DebugFormat("[wfApi: IsMsgDeleted]user: {0}", userID);

                long usrID = 0;
                // Both IDs arrive as text, and the user ID is checked first. For example,
                // (messageID "12a", userID "x") gives INVALID_USER_ID, while ("12a", "7") gives
                // INVALID_MESSAGE_ID.
                if (long.TryParse(userID, out usrID))
                {
                    long msgID = 0;
                    if (long.TryParse(messageID, out msgID))
                    {
                        sdkMgr = ProviderBP.CreateSDKMgr(usrID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                        bool isDeleted = sdkMgr.IsMessageDeleted(msgID);
                        
                        // bool.ToString gives "True" or "False" with a capital letter, so a caller
                        // comparing against lower-case "true" must ignore case.
                        result = isDeleted.ToString();
                    }
                    else
                    {
                        result = "INVALID_MESSAGE_ID";
                    }
                }
                else
                {
                    result = "INVALID_USER_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: IsMsgDeleted]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: IsMsgDeleted]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: IsMsgDeleted]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Delete message
        /// </summary>
        /// <param name="msgID">Message ID</param>
        /// <param name="userID">User ID</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "DeleteMessage", Description = "Deletes message.")]
        public string DeleteMessage(string msgID, long userID)
        {
            // Starts as OK and is overwritten only on a failure path. A normal return from
            // PerformMsgAction is therefore reported as OK, without the SDK handing anything back.
            string result = "OK";
            try
            {
                log.Debug("[wfApi: DeleteMsg]Begin");

                log.DebugFormat("[wfApi: DeleteMsg]Message: {0}", msgID);
                log.DebugFormat("[wfApi: DeleteMsg]User: {0}", userID);

                long messageID = 0;
                if (long.TryParse(msgID, out messageID))
                {
                    sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                    // Delete passes no user list. The SDK gets the message ID and, through the
                    // manager bound to userID, the user it can check ownership against.
                    sdkMgr.PerformMsgAction(MsgAction.Delete, messageID, null);
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: DeleteMsg]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    // When the SDK refuses because the message is in process, the client gets
                    // MESSAGE_IN_PROCESS instead of a general error.
                    case ErrorCodes.SDK_MESSAGE_IN_PROCESS:
                        result = "MESSAGE_IN_PROCESS";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: DeleteMsg]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: DeleteMsg]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Cancel a message
        /// </summary>
        /// <param name="msgID">Message ID</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "CancelMessage", Description = "Cancel message active transmission")]
        public string CancelMessage(string msgID)
        {
            // Starts as OK, like the other action methods, and changes only on the invalid-ID or
            // failure paths.
            string result = "OK";
            try
            {
                log.Debug("[wfApi: CancelMsg]Begin");

                log.DebugFormat("[wfApi: CancelMsg]Message: {0}", msgID);

                long messageID = 0;
                if (long.TryParse(msgID, out messageID))
                {
                    // Runs on the constructor's manager, which has no user ID, so cancelling takes
                    // only a message ID. No user or ownership code is mapped in the catch below.
                    sdkMgr.PerformMsgAction(MsgAction.Cancel, messageID, null);
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: CancelMsg]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    // CANCEL_NOT_ALLOW reports the SDK's refusal to cancel an existing message,
                    // kept apart from MESSAGE_NOT_FOUND.
                    case ErrorCodes.SDK_CANCEL_NOT_ALLOW:
                        result = "CANCEL_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: CancelMsg]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: CancelMsg]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Retry a failed message
        /// </summary>
        /// <param name="msgID">Message ID</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "RetryFailed", Description = "Retry fail message")]
        public string RetryFailed(string msgID)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: RetryFailed]Begin");

                log.DebugFormat("[wfApi: RetryFailed]Message: {0}", msgID);

                long messageID = 0;
                if (long.TryParse(msgID, out messageID))
                {
                    // Uses the constructor's manager, like CancelMessage, and passes no user list
                    // with the action.
                    sdkMgr.PerformMsgAction(MsgAction.RetryFailed, messageID, null);
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: RetryFailed]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    // This method maps the owner and not-found codes but not the invalid-user
                    // codes, so those come back as INTERNAL_ERROR.
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: RetryFailed]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: RetryFailed]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Forward a message to multiple users
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="msgID">Message ID</param>
        /// <param name="usernames">List of username</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "ForwardToUser", Description = "Forward message to users")]
        public string ForwardToUser(string userID, string msgID, string[] usernames)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: ForwardToUser]Begin");

                log.DebugFormat("[wfApi: ForwardToUser]User: {0}", userID);
                log.DebugFormat("[wfApi: ForwardToUser]Message: {0}", msgID);

                long usrID = 0;
                // The user ID is checked before the message ID, as in IsMessageDeleted, so input
                // where both fail to parse reports INVALID_USER_ID.
                if (long.TryParse(userID, out usrID))
                {
                    long messId = 0;
                    if (long.TryParse(msgID, out messId))
                    {
                        sdkMgr = ProviderBP.CreateSDKMgr(usrID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                        // The usernames array goes through unchanged as the action's target list.
                        // Its length and contents are not checked here, so how an empty or null
                        // list is handled rests with the SDK.
                        sdkMgr.PerformMsgAction(MsgAction.ForwardToUser, messId, usernames);
                    }
                    else
                    {
                        result = "INVALID_MESSAGE_ID";
                    }
                }
                else
                {
                    result = "INVALID_USER_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: ForwardToUser]Error: {0}", fe);

                // INVALID_USER, NOT_MESSAGE_OWNER and MESSAGE_NOT_FOUND are the only words here.
                // Every code not listed comes back as INTERNAL_ERROR.
                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: ForwardToUser]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: ForwardToUser]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Assign a message to users
        /// </summary>
        /// <param name="userID">User's ID</param>
        /// <param name="msgID">Message's ID</param>
        /// <param name="usernames">List of usernames</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "AssignMessage", Description = "Assign message to users")]
        public string AssignMessage(string userID, string msgID, string[] usernames)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: AssignMsg]Begin");

                log.DebugFormat("[wfApi: AssignMsg]User: {0}", userID);
                log.DebugFormat("[wfApi: AssignMsg]Message: {0}", msgID);

                long usrID = 0;
                if (long.TryParse(userID, out usrID))
                {
                    long messId = 0;
                    if (long.TryParse(msgID, out messId))
                    {
                        sdkMgr = ProviderBP.CreateSDKMgr(usrID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                        // Same flow as ForwardToUser, with the AssignToUser action and the same
                        // unchecked usernames array.
                        sdkMgr.PerformMsgAction(MsgAction.AssignToUser, messId, usernames);
                    }
                    else
                    {
                        result = "INVALID_MESSAGE_ID";
                    }
                }
                else
                {
                    result = "INVALID_USER_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: AssignMsg]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    // Assigning has one extra refusal, ASSIGN_NOT_ALLOW, that the forward method
                    // does not map.
                    case ErrorCodes.SDK_ASSIGN_NOT_ALLOW:
                        result = "ASSIGN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: AssignMsg]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: AssignMsg]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Get message list based on user id, folder name and isread/unread status
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="folderName">Folder name</param>
        /// <param name="isRead">Is message being read?</param>
        /// <param name="sortDescending">Sort list descending</param>
        /// <param name="maxResults">Maximum return list count</param>
        /// <returns>List of message id in string</returns>
        [WebMethod(MessageName = "GetMessageList3", Description = "Get message list based on folder name and isread/unread.")]
        public string[] GetMessageList(long userID, string folderName, bool isRead, bool sortDescending, int maxResults)
        {
            log.Debug("[wfApi: GetMessageList3]");

            log.DebugFormat("[wfApi: GetMessageList3]User: {0}", userID);
            log.DebugFormat("[wfApi: GetMessageList3]Folder: {0}", folderName);

            // Converts this wrapper's options into the integer flags GetMsgList takes. Single-user
            // lists always pass 0 for isDownloaded, and isRead becomes 1 for true or 0 for false,
            // so isRead=true reaches the SDK as 1. The start and end dates are passed as empty
            // strings.
            return GetMsgList(userID, folderName, 0, isRead ? 1 : 0, string.Empty, string.Empty, sortDescending, maxResults);
        }

        /// <summary>
        /// Get message list based on userID, folder name, created date range and isread/unread
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="folderName">Folder name</param>
        /// <param name="isRead">Is message being read?</param>
        /// <param name="startDate">Start date, format: MM/dd/yyyy</param>
        /// <param name="endDate">End date, format: MM/dd/yyyy</param>
        /// <param name="sortDescending">Sort list descending</param>
        /// <param name="maxResults">Maximum return list count</param>
        /// <returns>List of message id in string</returns>
        [WebMethod(MessageName = "GetMessageList2", Description = "Get message list based on folder name, created date range and is read/unread.")]
        public string[] GetMessageList(long userID, string folderName, bool isRead, string startDate, string endDate, bool sortDescending, int maxResults)
        {
            log.Debug("[wfApi: GetMessageList2]");

            log.DebugFormat("[wfApi: GetMessageList2]User: {0}", userID);
            log.DebugFormat("[wfApi: GetMessageList2]Folder: {0}", folderName);

            // Same as GetMessageList3, but the dates are passed through as the caller wrote them.
            // No format check is made here, so a date not in the form the summary gives is left
            // for the SDK to accept or reject.
            return GetMsgList(userID, folderName, 0, isRead ? 1 : 0, startDate, endDate, sortDescending, maxResults);
        }

        /// <summary>
        /// Get message list based on userID, folder name and created date
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="folderName">Folder name</param>
        /// <param name="startDate">Start date, format: MM/dd/yyyy</param>
        /// <param name="endDate">End date, format: MM/dd/yyyy</param>
        /// <param name="sortDescending">Sort list descending</param>
        /// <param name="maxResults">Maximum return list count</param>
        /// <returns>List of message id in string</returns>
        [WebMethod(MessageName = "GetMessageList1", Description = "Get message list based on folder name and created date range.")]
        public string[] GetMessageList(long userID, string folderName, string startDate, string endDate, bool sortDescending, int maxResults)
        {
            log.Debug("[wfApi: GetMessageList1]");

            log.DebugFormat("[wfApi: GetMessageList1]User: {0}", userID);
            log.DebugFormat("[wfApi: GetMessageList1]Folder: {0}", folderName);

            // With no read parameter, this overload passes 2 for isRead, the value every wrapper
            // without a read filter uses, alongside 0 for isDownloaded.
            return GetMsgList(userID, folderName, 0, 2, startDate, endDate, sortDescending, maxResults);
        }

        /// <summary>
        /// Get message list based on userID and folder name
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="folderName">Folder name</param>
        /// <param name="sortDescending">Sort list descending</param>
        /// <param name="maxResults">Maximum record count</param>
        /// <returns>List of message id in string</returns>
        [WebMethod(MessageName = "GetMessageList8", Description = "Get message list based on folder name.")]
        public string[] GetMessageList(long userID, string folderName, bool sortDescending, int maxResults)
        {
            log.Debug("[wfApi: GetMessageList]");

            log.DebugFormat("[wfApi: GetMessageList]User: {0}", userID);
            log.DebugFormat("[wfApi: GetMessageList]Folder: {0}", folderName);

            // The least filtered single-user list: isDownloaded 0, isRead 2 and empty dates,
            // leaving only the folder, sort order and maxResults.
            return GetMsgList(userID, folderName, 0, 2, string.Empty, string.Empty, sortDescending, maxResults);
        }

        /// <summary>
        /// Get mesage list based on list of user id, folder and is downloaded
        /// </summary>
        /// <param name="userList">List of user id</param>
        /// <param name="folderName">Folder name</param>
        /// <param name="isDownloaded">Is message downloaded</param>
        /// <param name="sortDescending">Sort list descending</param>
        /// <param name="maxResults">Maximum record count</param>
        /// <returns>List of message id. Throw exception if call fail</returns>
        [WebMethod(MessageName = "GetMessageList4", Description = "Get message list based on list of users, folder name and whether is downloaded externally")]
        public string[] GetMessageList(List<long> userList, string folderName, bool isDownloaded, bool sortDescending, int maxResults)
        {
            log.Debug("[wfApi: GetMessageList4]");

            // Multi-user wrappers map isDownloaded to 1 for true and 2 for false, never 0; only
            // the single-user wrappers send 0. For example, isDownloaded=false with no read filter
            // reaches the SDK as isDownloaded 2, isRead 2.
            return GetMsgList(userList, folderName, isDownloaded ? 1 : 2, 2, string.Empty, string.Empty, sortDescending, maxResults);
        }

        /// <summary>
        /// Get mesage list based on list of user id, folder, is downloaded, is user being read and start end date range
        /// </summary>
        /// <param name="userList">List of user id</param>
        /// <param name="folderName">Folder name</param>
        /// <param name="isDownloaded">Is message downloaded</param>
        /// <param name="isRead">Is user being read</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <param name="sortDescending">Sort list descending</param>
        /// <param name="maxResults">Maximum record count</param>
        /// <returns>List of message id. Throw exception if call fail</returns>
        [WebMethod(MessageName = "GetMessageList5", Description = "Get message list based on list of users, folder name, whether is downloaded externally, is read, start and end date")]
        public string[] GetMessageList(List<long> userList, string folderName, bool isDownloaded, bool isRead, string startDate, string endDate, bool sortDescending, int maxResults)
        {
            log.Debug("[wfApi: GetMessageList5]");

            // Both flags are mapped: isDownloaded true/false to 1/2 and isRead true/false to 1/0.
            // For example, (isDownloaded false, isRead true) becomes isDownloaded 2, isRead 1.
            return GetMsgList(userList, folderName, isDownloaded ? 1 : 2, isRead ? 1 : 0, startDate, endDate, sortDescending, maxResults);
        }

        /// <summary>
        /// Get message list based on list of user id, folder name, is downloaded and start end date
        /// </summary>
        /// <param name="userList">List of user id</param>
        /// <param name="folderName">Folder name</param>
        /// <param name="isDownloaded">Is message downloaded</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <param name="sortDescending">Sort list descending</param>
        /// <param name="maxResults">Maximum record count</param>
        /// <returns>List of message id. Throw exception if call fail</returns>
        [WebMethod(MessageName = "GetMessageList6", Description = "Get message list based on list of users, folder name, whether is downloaded externally, start and end date")]
        public string[] GetMessageList(List<long> userList, string folderName, bool isDownloaded, string startDate, string endDate, bool sortDescending, int maxResults)
        {
            log.Debug("[wfApi: GetMessageList6]");

            // The downloaded flag and the date range are passed, with isRead fixed at 2 because
            // this wrapper has no read filter.
            return GetMsgList(userList, folderName, isDownloaded ? 1 : 2, 2, startDate, endDate, sortDescending, maxResults);
        }

        /// <summary>
        /// Get message list based on list of user id, folder name, is downloaded and is user being read
        /// </summary>
        /// <param name="userList">List of user id</param>
        /// <param name="folderName">Folder name</param>
        /// <param name="isDownloaded">Is message downloaded</param>
        /// <param name="isRead">Is user being read</param>
        /// <param name="sortDescending">Sort list descending</param>
        /// <param name="maxResults">Maximum record count</param>
        /// <returns>List of message id. Throw exception if call fail</returns>
        [WebMethod(MessageName = "GetMessageList7", Description = "Get message list based on list of users, folder name, whether is downloaded externally, and is read")]
        public string[] GetMessageList(List<long> userList, string folderName, bool isDownloaded, bool isRead, bool sortDescending, int maxResults)
        {
            log.Debug("[wfApi: GetMessageList7]");

            // The downloaded and read flags are passed with empty dates.
            return GetMsgList(userList, folderName, isDownloaded ? 1 : 2, isRead ? 1 : 0, string.Empty, string.Empty, sortDescending, maxResults);
        }

        /// <summary>
        /// Runs the single-user query once per ID, in list order, and joins the arrays, skipping
        /// any that come back null; an empty list gives an empty array rather than null. maxResults
        /// goes to each per-user query and the joined array is not trimmed, so with three users and
        /// maxResults 10 the total is limited only by what the three queries return. Nothing
        /// removes duplicates, so a message ID returned for two users appears twice.
        /// </summary>
        private string[] GetMsgList(List<long> userList, string folder, int isDownloaded, int isRead, string startDate, string endDate, bool sortDescending, int maxResults)
        {
            List<string> result = new List<string>();
            foreach (long userID in userList)
            {
                // Each call rebuilds sdkMgr for that user, so after the loop the field holds the
                // last user's manager. An exception from any user's query ends the loop, and the
                // IDs gathered so far are dropped, because the throw leaves this method before
                // ToArray.
                string[] list = GetMsgList(userID, folder, isDownloaded, isRead, startDate, endDate, sortDescending, maxResults);
                if (list != null)
                    result.AddRange(list);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Shared by every GetMessageList overload. It binds the manager to userID, asks the SDK
        /// for the list, and turns any failure into an Exception whose message is INVALID_USER or
        /// INTERNAL_ERROR. An array return has no room for an error word, so the client receives
        /// the failure as a SOAP fault.
        /// </summary>
        private string[] GetMsgList(long userID, string folder, int isDownloaded, int isRead, string startDate, string endDate, bool sortDescending, int maxResults)
        {
            // Stays null unless the SDK call returns, so a failed query never hands back a partial
            // array.
            string[] result = null;
            // Holds the error word if there is one. An empty value when the finally block runs
            // means the call succeeded.
            string error = string.Empty;
            try
            {
                sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // The SDK's argument order differs from this method's: isRead comes second and
                // isDownloaded comes last.
                result = sdkMgr.GetMessageList(folder, isRead, startDate, endDate, sortDescending, maxResults, isDownloaded);

                // Logs only the count, treating a null array as 0. A null array is returned
                // unchanged to a single-user caller, while the multi-user path skips it.
                log.DebugFormat("[wfApi: GetMessageList]Result: {0}", result == null ? 0 : result.Length);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetMessageList]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        error = "INVALID_USER";
                        break;
                    default:
                        error = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetMessageList]Error: {0}", e);

                error = "INTERNAL_ERROR";
            }
            finally
            {
                // Both catch blocks have already logged the original exception by the time this
                // runs. The new Exception carries only the short error word, and the details stay
                // in the log. On the success path error is empty and the method returns normally.
                if (!string.IsNullOrWhiteSpace(error))
                    throw new Exception(error);
            }

            return result;
        }

        /// <summary>
        /// Download message's binary with specified message id, delivery number, download type and start page index
        /// </summary>
        /// <param name="messageID">Message ID</param>
        /// <param name="deliveryNum">Message delivery number (Important: Zero based)</param>
        /// <param name="downloadType">Download type. Available options: PDF, TIF</param>
        /// <param name="startPageIndex">Start page index</param>
        /// <param name="output">Message's binary output</param>
        /// <returns>Empty string if successful. Return INTERNAL_ERROR if call fail</returns>
        [WebMethod(MessageName = "DownloadMessageByte1", Description = "Download message's binary with specified message id, delivery number, download type and start page index")]
        public string DownloadMessageByte(string messageID, int deliveryNum, string downloadType, int startPageIndex, out byte[] output)
        {
            string result = string.Empty;
            // Set to null at once so that the out parameter is always assigned, as C# requires. It
            // stays null on every failure path, INVALID_MESSAGE_ID included.
            output = null;
            try
            {
                log.Debug("[wfApi: DownloadMsg1]Begin");

                log.DebugFormat("[wfApi: DownloadMsg1]Message: {0}", messageID);

                long msgID = 0;
                if (long.TryParse(messageID, out msgID))
                {
                    // true tells the SDK the ID is a message ID, and deliveryNum selects the
                    // delivery. downloadType and startPageIndex are passed unchecked, and the null
                    // means no pages are excluded.
                    output = sdkMgr.DownloadMessage(msgID, true, deliveryNum, downloadType, startPageIndex, null);
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                // Download failures are not split by code: every SDK error becomes INTERNAL_ERROR,
                // and only the exception's Description is logged, not the whole exception.
                log.ErrorFormat("[wfApi: DownloadMsg1]Error: {0}", fe.Description);

                result = "INTERNAL_ERROR";
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: DownloadMsg1]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: DownloadMsg1]Result: {0}", result);
            }

            // Success is an empty string, unlike the OK returned by the action methods, so callers
            // test for an empty result and then read the bytes from output.
            return result;
        }

        /// <summary>
        /// Download message's binary with specified message id, delivery number, download type, start page index and list of excluded pages
        /// </summary>
        /// <param name="messageID">Message ID</param>
        /// <param name="deliveryNum">Message delivery number (Important: Zero based)</param>
        /// <param name="downloadType">Download type. Available options: PDF, TIF</param>
        /// <param name="startPageIndex">Start page index</param>
        /// <param name="excludePageList">List of page index want to exclude</param>
        /// <param name="output">Message's binary output</param>
        /// <returns>Empty string if successful. Return INTERNAL_ERROR if call fail</returns>
        [WebMethod(MessageName = "DownloadMessageInByte2", Description = "Download message's binary with specified message id, delivery number, download type, start page index and list of excluded pages")]
        public string DownloadMessageByte(string messageID, int deliveryNum, string downloadType, int startPageIndex, int[] excludePageList, out byte[] output)
        {
            string result = string.Empty;
            output = null;
            try
            {
                log.Debug("[wfApi: DownloadMsg2]Begin");

                log.DebugFormat("[wfApi: DownloadMsg2]Message: {0}", messageID);

                long msgID = 0;
                if (long.TryParse(messageID, out msgID))
                {
                    // Same as DownloadMessageByte1, except that excludePageList is forwarded
                    // instead of null.
                    output = sdkMgr.DownloadMessage(msgID, true, deliveryNum, downloadType, startPageIndex, excludePageList);
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: DownloadMsg2]Error: {0}", fe.Description);

                result = "INTERNAL_ERROR";
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: DownloadMsg2]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: DownloadMsg2]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Download message's binary with specified delivery ID, download type and start page index
        /// </summary>
        /// <param name="deliveryID">Delivery ID</param>
        /// <param name="downloadType">Download type. Available options: PDF, TIF</param>
        /// <param name="startPageIndex">Start page index</param>
        /// <param name="output">Message's binary output</param>
        /// <returns>Empty string if successful. Return INTERNAL_ERROR if call fail</returns>
        [WebMethod(MessageName = "DownloadMessageInByte3", Description = "Download message's binary with specified delivery ID, download type and start page index")]
        public string DownloadMessageByte(string deliveryID, string downloadType, int startPageIndex, out byte[] output)
        {
            string result = string.Empty;
            output = null;
            try
            {
                log.Debug("[wfApi: DownloadMsg3]Begin");

                log.DebugFormat("[wfApi: DownloadMsg3]DeliveryID: {0}", deliveryID);

                long deliID = 0;
                if (long.TryParse(deliveryID, out deliID))
                {
                    // false tells the SDK the ID is a delivery ID, and the delivery-number
                    // argument is fixed at 0 in this form.
                    output = sdkMgr.DownloadMessage(deliID, false, 0, downloadType, startPageIndex, null);
                }
                else
                {
                    // Has its own word, INVALID_DELIVERY_ID, because the value being parsed is a
                    // delivery ID and not a message ID.
                    result = "INVALID_DELIVERY_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: DownloadMsg3]Error: {0}", fe.Description);

                result = "INTERNAL_ERROR";
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: DownloadMsg3]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: DownloadMsg3]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Download message's binary with specified delivery id, download type, start page index and list of excluded pages
        /// </summary>
        /// <param name="deliveryID">Delivery ID</param>
        /// <param name="downloadType">Download type. Available options: PDF, TIF</param>
        /// <param name="startPageIndex">Start page index</param>
        /// <param name="excludePageList">List of page index want to exclude</param>
        /// <param name="output">Message's binary output</param>
        /// <returns>Empty string if successful. Return INTERNAL_ERROR if call fail</returns>
        [WebMethod(MessageName = "DownloadMessageInByte4", Description = "Download message's binary with specified delivery id, download type, start page index and list of excluded pages")]
        public string DownloadMessageByte(string deliveryID, string downloadType, int startPageIndex, int[] excludePageList, out byte[] output)
        {
            string result = string.Empty;
            output = null;
            try
            {
                log.Debug("[wfApi: DownloadMsg4]Begin");

                log.DebugFormat("[wfApi: DownloadMsg4]DeliveryID: {0}", deliveryID);

                long deliID = 0;
                if (long.TryParse(deliveryID, out deliID))
                {
                    // The delivery-ID form with an exclude list. The rest of the flow, including
                    // null output on failure, matches DownloadMessageInByte3.
                    output = sdkMgr.DownloadMessage(deliID, false, 0, downloadType, startPageIndex, excludePageList);
                }
                else
                {
                    result = "INVALID_DELIVERY_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: DownloadMsg4]Error: {0}", fe.Description);

                result = "INTERNAL_ERROR";
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: DownloadMsg4]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: DownloadMsg4]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Mark read state to true
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="msgID">Message ID</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "MarkMsgAsRead", Description = "Set message to read state")]
        public string MarkMsgAsRead(long userID, string msgID)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: MarkMsgAsRead]Begin");

                log.DebugFormat("[wfApi: MarkMsgAsRead]Msg: {0}", msgID);
                log.DebugFormat("[wfApi: MarkMsgAsRead]User: {0}", userID);

                long messageID = 0;
                if (long.TryParse(msgID, out messageID))
                {
                    sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                    // The second argument selects the mark. This method passes 2, MarkMsgAsUnread
                    // passes 3 and MarkMsgAsDownloaded passes 1, all through the same SDK call on
                    // a manager bound to userID.
                    sdkMgr.MarkMessage(messageID, 2);
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: MarkMsgAsRead]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: MarkMsgAsRead]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: MarkMsgAsRead]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Mark read state to flase
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="msgID">Message ID</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "MarkMsgAsUnread", Description = "Set message to unread state")]
        public string MarkMsgAsUnread(long userID, string msgID)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: MarkMsgAsUnread]Begin");

                log.DebugFormat("[wfApi: MarkMsgAsUnread]Msg: {0}", msgID);
                log.DebugFormat("[wfApi: MarkMsgAsUnread]User: {0}", userID);

                long messageID = 0;
                if (long.TryParse(msgID, out messageID))
                {
                    sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                    // 3 is the value this method uses for unread; see MarkMsgAsRead for the other
                    // two.
                    sdkMgr.MarkMessage(messageID, 3);
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: MarkMsgAsUnread]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: MarkMsgAsUnread]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: MarkMsgAsUnread]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Check whether a message is being read.
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="msgID">Message ID</param>
        /// <returns>true/false. Will throw exception if call fail</returns>
        [WebMethod(MessageName = "IsMessageRead", Description = "Return message read status")]
        public bool IsMessageRead(long userID, string msgID)
        {
            // The bool return cannot carry an error word, so failures are collected in error and
            // thrown at the end, as the list methods do.
            bool result = false;
            string error = string.Empty;
            try
            {
                log.Debug("[wfApi: IsMsgRead]Begin");

                log.DebugFormat("[wfApi: IsMsgRead]Msg: {0}", msgID);
                log.DebugFormat("[wfApi: IsMsgRead]User: {0}", userID);

                long messageID = 0;
                if (long.TryParse(msgID, out messageID))
                {
                    sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);
                    
                    result = sdkMgr.IsMessageRead(messageID);
                }
                else
                {
                    // A bad message ID is not returned as a value here. It becomes an exception
                    // with the message INVALID_MESSAGE_ID, because returning false would look like
                    // a valid unread answer.
                    error = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: IsMsgRead]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        error = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        error = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        error = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        error = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: IsMsgRead]Error: {0}", e);

                error = "INTERNAL_ERROR";
            }
            finally
            {
                // The throw comes before the result log, so only a successful call logs its
                // answer. A failed call leaves only its Error line, or nothing beyond Begin for an
                // unparsable ID.
                if (!string.IsNullOrWhiteSpace(error))
                    throw new Exception(error);

                log.DebugFormat("[wfApi: IsMsgRead]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Mark message download flag to true
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="msgID">Message ID</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "MarkMsgAsDownloaded", Description = "Set message download status")]
        public string MarkMsgAsDownloaded(long userID, string msgID)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: MarkMsgAsDownloaded]Begin");

                log.DebugFormat("[wfApi: MarkMsgAsDownloaded]Msg: {0}", msgID);
                log.DebugFormat("[wfApi: MarkMsgAsDownloaded]User: {0}", userID);

                long messageID = 0;
                if (long.TryParse(msgID, out messageID))
                {
                    sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                    // 1 is the value used for downloaded. It goes through the same MarkMessage
                    // call as the read and unread methods.
                    sdkMgr.MarkMessage(messageID, 1);
                }
                else
                {
                    result = "INVALID_MESSAGE_ID";
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: MarkMsgAsDownloaded]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: MarkMsgAsDownloaded]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: MarkMsgAsDownloaded]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Reads the tracking records of a message on the constructor's manager, so no user ID is
        /// bound. It returns one string per record in the form ID|label|value; a record with ID 7,
        /// label PO and value 123 becomes "7|PO|123".
        /// </summary>
        [WebMethod()]
        public string[] GetTrackRecords(long msgID)
        {
            string[] result = null;
            string error = string.Empty;
            try
            {
                log.Debug("[wfApi: GetTrackRecords]Begin");

                // If the SDK returns null, reading tracks.Length throws a NullReferenceException,
                // which the general catch turns into an INTERNAL_ERROR exception. An empty array
                // gives an empty result.
                MsgTracking[] tracks = sdkMgr.GetTrackRecords(msgID);
                result = new string[tracks.Length];
                for (int i = 0; i < tracks.Length; i++)
                {
                    // The fields are joined with a pipe and not escaped, so a label or value that
                    // contains a pipe makes the entry split into more than three parts.
                    result[i] = string.Format("{0}|{1}|{2}", tracks[i].TrackID, tracks[i].TrackLabel, tracks[i].TrackValue);
                }
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetTrackRecords]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        error = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        error = "MESSAGE_NOT_FOUND";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        error = "NOT_MESSAGE_OWNER";
                        break;
                    default:
                        error = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetTrackRecords]Error: {0}", e);

                error = "INTERNAL_ERROR";
            }
            finally
            {
                log.Debug("[wfApi: GetTrackRecords]End");

                // Errors are thrown after the End line is logged, so End appears in the log for
                // failed calls as well.
                if (!string.IsNullOrWhiteSpace(error))
                    throw new Exception(error);
            }

            return result;
        }

        /// <summary>
        /// Updates one tracking value on the constructor's manager. It returns OK, or an error word
        /// mapped from the SDK code.
        /// </summary>
        [WebMethod(MessageName = "UpdateTrackRecord")]
        public string UpdateTrackRecord(long msgID, long trackID, string trackValue)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfUserApi: UpdateTrackRecord]Begin");

                // msgID and trackID arrive as numbers, so there is no parse step and no
                // INVALID_MESSAGE_ID answer. Which record the pair names is resolved by the SDK.
                sdkMgr.UpdateTrackRecord(msgID, trackID, trackValue);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfUserApi: UpdateTrackRecord]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfUserApi: UpdateTrackRecord]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfUserApi: UpdateTrackRecord]Result: {0}", result);
                log.Debug("[wfUserApi: UpdateTrackRecord]End");
            }

            return result;
        }

        /// <summary>
        /// Moves a message into a named folder for the user the manager is bound to. Both IDs
        /// arrive as numbers, so there is no parse step.
        /// </summary>
        [WebMethod]
        public string MoveMessage(long userID, long msgID, string newFolderName)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfUserApi: MoveMessage]Begin");

                sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // The folder is given by name. A name the SDK cannot find comes back as
                // FOLDER_NOT_FOUND, and a message still in process comes back as
                // MESSAGE_IN_PROCESS.
                sdkMgr.MoveMessage(msgID, newFolderName);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfUserApi: MoveMessage]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NOT_MESSAGE_OWNER:
                        result = "NOT_MESSAGE_OWNER";
                        break;
                    case ErrorCodes.SDK_MESSAGE_NOT_FOUND:
                        result = "MESSAGE_NOT_FOUND";
                        break;
                    case ErrorCodes.SDK_FOLDER_NOT_FOUND:
                        result = "FOLDER_NOT_FOUND";
                        break;
                    case ErrorCodes.SDK_MESSAGE_IN_PROCESS:
                        result = "MESSAGE_IN_PROCESS";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfUserApi: MoveMessage]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfUserApi: MoveMessage]Result: {0}", result);
                log.Debug("[wfUserApi: MoveMessage]End");
            }

            return result;
        }

        #endregion

        #region Directory Method

        /// <summary>
        /// Create user
        /// </summary>
        /// <param name="userID">Creator user ID</param>
        /// <param name="domainName">Domain name</param>
        /// <param name="userName">Username</param>
        /// <param name="password">User password</param>
        /// <param name="role">User role</param>
        /// <param name="isExternalAuth">Is user account authenticate by external directory server</param>
        /// <param name="isActive">Is user account active</param>
        /// <param name="displayName">Display name</param>
        /// <param name="firstName">First name</param>
        /// <param name="middleName">Middle name</param>
        /// <param name="lastName">Last name</param>
        /// <param name="companyName">Company name</param>
        /// <param name="preferAddrType">User prefer address type</param>
        /// <param name="email">Email</param>
        /// <param name="fax">Formatted fax</param>
        /// <param name="rawFax">Raw fax</param>
        /// <param name="desc">User description</param>
        /// <returns>Created user ID. Will return the error description when call fail</returns>
        [WebMethod(MessageName="CreateNewUser1", Description = "Create new user with default NOR/NOS=false")]
        public string CreateUser(long userID, string domainName, string userName, string password, Role role, bool isExternalAuth, bool isActive,
            string displayName, string firstName, string middleName, string lastName, string companyName, AddressType preferAddrType, string email, string fax, string rawFax, string desc)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: CreateNewUser1]Begin");

                log.DebugFormat("[wfApi: CreateNewUser1]Admin: {0}", userID);

                // The manager is bound to the creating user, and the SDK checks that user. Its
                // refusals come back as NON_ADMIN_ROLE or INVALID_ADMIN.
                sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // Turns the Role enum into the SDK's role number: SystemAdmin 1, DomainAdmin 2,
                // SuperUser 3, and any other Role value 4. The same mapping is repeated in every
                // CreateUser and UpdateUser method, so changing it means changing all six.
                int roleType = role == Role.SystemAdmin ? 1 : (role == Role.DomainAdmin ? 2 : (role == Role.SuperUser ? 3 : 4));
                // Preferred address type: Email 1, Fax 2, and any other AddressType value 9. For
                // example, a caller choosing Fax sends 2.
                int addrType = preferAddrType == AddressType.Email ? 1 : (preferAddrType == AddressType.Fax ? 2 : 9);

                // This form fixes NOR and NOS at false and sends an empty caller ID and CSID. The
                // new user's ID is returned as text, so 318 becomes "318".
                result = sdkMgr.CreateUser(domainName, userName, password, roleType, isExternalAuth, isActive,
                    displayName, firstName, middleName, lastName, companyName, addrType, email, fax, rawFax, false, false, desc, string.Empty, string.Empty).ToString();
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: CreateNewUser1]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    default:
                        // Unlike the rest of the service, an unmapped failure returns the SDK's
                        // own Description. The result is therefore a numeric ID, one of two error
                        // words, or free text from the SDK.
                        result = fe.Description;
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: CreateNewUser1]Error: {0}", e);

                // A failure that is not an FXCException likewise returns the exception's Message
                // instead of INTERNAL_ERROR.
                result = e.Message;
            }
            finally
            {
                log.DebugFormat("[wfApi: CreateNewUser1]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Create user
        /// </summary>
        /// <param name="userID">Creator user ID</param>
        /// <param name="domainName">Domain name</param>
        /// <param name="userName">Username</param>
        /// <param name="password">User password</param>
        /// <param name="role">User role</param>
        /// <param name="isExternalAuth">Is user account authenticate by external directory server</param>
        /// <param name="isActive">Is user account active</param>
        /// <param name="displayName">Display name</param>
        /// <param name="firstName">First name</param>
        /// <param name="middleName">Middle name</param>
        /// <param name="lastName">Last name</param>
        /// <param name="companyName">Company name</param>
        /// <param name="preferAddrType">User prefer address type</param>
        /// <param name="email">Email</param>
        /// <param name="fax">Formatted fax</param>
        /// <param name="rawFax">Raw fax</param>
        /// <param name="NOR">Notify on receive</param>
        /// <param name="NOS">Notify on sent</param>
        /// <param name="desc">User description</param>
        /// <returns>Created user ID. Will return the error description when call fail</returns>
        [WebMethod(MessageName = "CreateNewUser2", Description = "Create new user with NOR/NOS values")]
        public string CreateUser(long userID, string domainName, string userName, string password, Role role, bool isExternalAuth, bool isActive,
            string displayName, string firstName, string middleName, string lastName,
            string companyName, AddressType preferAddrType, string email, string fax, string rawFax, bool NOR, bool NOS, string desc)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: CreateNewUser2]Begin");

                log.DebugFormat("[wfApi: CreateNewUser2]Admin: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                int roleType = role == Role.SystemAdmin ? 1 : (role == Role.DomainAdmin ? 2 : (role == Role.SuperUser ? 3 : 4));
                int addrType = preferAddrType == AddressType.Email ? 1 : (preferAddrType == AddressType.Fax ? 2 : 9);

                // Same as CreateNewUser1, except that NOR and NOS come from the caller.
                result = sdkMgr.CreateUser(domainName, userName, password, roleType, isExternalAuth, isActive,
                    displayName, firstName, middleName, lastName, companyName, addrType, email, fax, rawFax, NOR, NOS, desc, string.Empty, string.Empty).ToString();
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: CreateNewUser2]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    default:
                        result = fe.Description;
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: CreateNewUser2]Error: {0}", e);

                result = e.Message;
            }
            finally
            {
                log.DebugFormat("[wfApi: CreateNewUser2]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Create user
        /// </summary>
        /// <param name="userID">Creator user ID</param>
        /// <param name="domainName">Domain name</param>
        /// <param name="userName">Username</param>
        /// <param name="password">User password</param>
        /// <param name="role">User role</param>
        /// <param name="isExternalAuth">Is user account authenticate by external directory server</param>
        /// <param name="isActive">Is user account active</param>
        /// <param name="displayName">Display name</param>
        /// <param name="firstName">First name</param>
        /// <param name="middleName">Middle name</param>
        /// <param name="lastName">Last name</param>
        /// <param name="companyName">Company name</param>
        /// <param name="preferAddrType">User prefer address type</param>
        /// <param name="email">Email</param>
        /// <param name="fax">Formatted fax</param>
        /// <param name="rawFax">Raw fax</param>
        /// <param name="NOR">Notify on receive</param>
        /// <param name="NOS">Notify on sent</param>
        /// <param name="desc">User description</param>
        /// <param name="callerID">Local caller id</param>
        /// <param name="csid">Local csid</param>
        /// <returns>Created user ID. Will return the error description when call fail</returns>
        [WebMethod(MessageName = "CreateNewUser3", Description = "Create new user with NOR/NOS values,callerID and CSID")]
        public string CreateUser(long userID, string domainName, string userName, string password, Role role, bool isExternalAuth, bool isActive,
            string displayName, string firstName, string middleName, string lastName,
            string companyName, AddressType preferAddrType, string email, string fax, string rawFax, bool NOR, bool NOS, string desc, string callerID, string csid)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: CreateNewUser3]Begin");

                log.DebugFormat("[wfApi: CreateNewUser3]Admin: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                int roleType = role == Role.SystemAdmin ? 1 : (role == Role.DomainAdmin ? 2 : (role == Role.SuperUser ? 3 : 4));
                int addrType = preferAddrType == AddressType.Email ? 1 : (preferAddrType == AddressType.Fax ? 2 : 9);

                // The full form: NOR, NOS, caller ID and CSID all come from the caller.
                // CreateNewUser1 and CreateNewUser2 make this same SDK call with the values they
                // do not take fixed.
                result = sdkMgr.CreateUser(domainName, userName, password, roleType, isExternalAuth, isActive,
                    displayName, firstName, middleName, lastName, companyName, addrType, email, fax, rawFax, NOR, NOS, desc, callerID, csid).ToString();
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: CreateNewUser3]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    default:
                        result = fe.Description;
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: CreateNewUser3]Error: {0}", e);

                result = e.Message;
            }
            finally
            {
                log.DebugFormat("[wfApi: CreateNewUser3]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Update user basic profile
        /// </summary>
        /// <param name="adminID"></param>
        /// <param name="userID">User ID</param>
        /// <param name="role">User's role</param>
        /// <param name="isExternalAuth">Is authenticate by external directory server</param>
        /// <param name="isActive">Is user account active</param>
        /// <param name="displayName">Display name</param>
        /// <param name="firstName">First name</param>
        /// <param name="middleName">Middle name</param>
        /// <param name="lastName">Last name</param>
        /// <param name="companyName">Company name</param>
        /// <param name="preferAddrType">User prefer address type</param>
        /// <param name="desc">User description</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName="UpdateUser-basic", Description = "Update user with basic profile")]
        public string UpdateUser(long adminID, long userID, Role role, bool isExternalAuth, bool isActive,
            string displayName, string firstName, string middleName, string lastName, string companyName, AddressType preferAddrType, string desc)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: UpdateUserBasic]Begin");

                log.DebugFormat("[wfApi: UpdateUserBasic]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: UpdateUserBasic]User: {0}", userID);

                // Bound to the admin doing the update, while userID names the account being
                // changed. The SDK can refuse with INVALID_ADMIN, NON_ADMIN_ROLE or
                // ADMIN_NOT_ALLOW.
                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // Uses the same role and address-type numbering as the CreateUser methods.
                int roleType = role == Role.SystemAdmin ? 1 : (role == Role.DomainAdmin ? 2 : (role == Role.SuperUser ? 3 : 4));
                int addrType = preferAddrType == AddressType.Email ? 1 : (preferAddrType == AddressType.Fax ? 2 : 9);

                // The two trailing nulls send nothing for those two SDK arguments. The -extra and
                // -advance forms put a config array in the last argument and still leave the one
                // before it null.
                sdkMgr.UpdateUser(userID, roleType, isExternalAuth, isActive, displayName, firstName, middleName, lastName, companyName, addrType, desc, null, null);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: UpdateUserBasic]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: UpdateUserBasic]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: UpdateUserBasic]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Update user basic profile, local fax setting ( Local CSID and Local Caller ID )
        /// </summary>
        /// <param name="adminID"></param>
        /// <param name="userID">User ID</param>
        /// <param name="role">User's role</param>
        /// <param name="isExternalAuth">Is authenticate by external directory server</param>
        /// <param name="isActive">Is user account active</param>
        /// <param name="displayName">Display name</param>
        /// <param name="firstName">First name</param>
        /// <param name="middleName">Middle name</param>
        /// <param name="lastName">Last name</param>
        /// <param name="companyName">Company name</param>
        /// <param name="preferAddrType">User prefer address type</param>
        /// <param name="desc">User description</param>
        /// <param name="localCSID">Local CSID</param>
        /// <param name="callerID">Local CallerID</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName="UpdateUser-extra", Description = "Update user with basic profile, local CSID, and caller ID")]
        public string UpdateUser(long adminID, long userID, Role role, bool isExternalAuth, bool isActive,
            string displayName, string firstName, string middleName, string lastName, string companyName, AddressType preferAddrType, string desc,
            string localCSID, string callerID)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: UpdateUserExtra]Begin");

                log.DebugFormat("[wfApi: UpdateUserExtra]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: UpdateUserExtra]User: {0}", userID);

                // Builds config entries from the two optional values. A null, empty or white-space
                // value adds no entry, so it is left out of the update rather than sent blank.
                // With only localCSID set, one entry named FAX.SEND.LOCAL.CSID is sent.
                List<UserConfig> configs = new List<UserConfig>();

                if (!string.IsNullOrWhiteSpace(localCSID))
                    configs.Add(new UserConfig { ConfigName = "FAX.SEND.LOCAL.CSID", ConfigValue = localCSID });
                if (!string.IsNullOrWhiteSpace(callerID))
                    configs.Add(new UserConfig { ConfigName = "FAX.SEND.LOCAL.CALLER.ID", ConfigValue = callerID });

                // Copies into an array of exactly the list's size. With both values blank, the SDK
                // gets an empty array, not the null that the -basic form sends.
                UserConfig[] config = new UserConfig[configs.Count];
                configs.CopyTo(config);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                int roleType = role == Role.SystemAdmin ? 1 : (role == Role.DomainAdmin ? 2 : (role == Role.SuperUser ? 3 : 4));
                int addrType = preferAddrType == AddressType.Email ? 1 : (preferAddrType == AddressType.Fax ? 2 : 9);

                // The same SDK call as UpdateUser-basic, with the built config array as the last
                // argument.
                sdkMgr.UpdateUser(userID, roleType, isExternalAuth, isActive, displayName, firstName, middleName, lastName, companyName, addrType, desc, null, config);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: UpdateUserExtra]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: UpdateUserExtra]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: UpdateUserExtra]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Makes the same update as the other UpdateUser forms, with the caller's UserConfig array
        /// passed straight through. Any config name can therefore be set, and a null array is
        /// forwarded as null.
        /// </summary>
        [WebMethod(MessageName= "UpdateUser-advance", Description = "Update user with basic profile, and user's config")]
        public string UpdateUser(long adminID, long userID, Role role, bool isExternalAuth, bool isActive,
            string displayName, string firstName, string middleName, string lastName, string companyName, AddressType preferAddrType, string desc, UserConfig[] config)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: UpdateUserAdvanced]Begin");

                log.DebugFormat("[wfApi: UpdateUserAdvanced]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: UpdateUserAdvanced]User: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                int roleType = role == Role.SystemAdmin ? 1 : (role == Role.DomainAdmin ? 2 : (role == Role.SuperUser ? 3 : 4));
                int addrType = preferAddrType == AddressType.Email ? 1 : (preferAddrType == AddressType.Fax ? 2 : 9);

                sdkMgr.UpdateUser(userID, roleType, isExternalAuth, isActive, displayName, firstName, middleName, lastName, companyName, addrType, desc, null, config);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: UpdateUserAdvanced]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: UpdateUserAdvanced]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: UpdateUserAdvanced]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Remove user from system
        /// </summary>
        /// <param name="adminID">Admin ID</param>
        /// <param name="userID">User ID</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "RemoveUser", Description = "Delete user from system")]
        public string RemoveUser(long adminID, long userID)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: RemoveUser]Begin");

                log.DebugFormat("[wfApi: RemoveUser]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: RemoveUser]User: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // Deletes the user through the manager bound to adminID. The result words are the
                // same as in the UpdateUser methods.
                sdkMgr.DeleteUser(userID);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: RemoveUser]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: RemoveUser]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: RemoveUser]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Set user account to inactive
        /// </summary>
        /// <param name="adminID">Admin ID</param>
        /// <param name="userID">User ID</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "DeactivateUser", Description = "Set user to be inactive")]
        public string DeactivateUser(long adminID, long userID)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: DeactivateUser]Begin");

                log.DebugFormat("[wfApi: DeactivateUser]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: DeactivateUser]User: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // false sets the account inactive. ActivateUser makes the same call with true.
                sdkMgr.SetUserActive(userID, false);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: DeactivateUser]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: DeactivateUser]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: DeactivateUser]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Set list of user account to inactive state. Only set the state where the user's id exist in the database
        /// </summary>
        /// <param name="adminID">Admin id</param>
        /// <param name="userIDList">User list</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "DeactivateUsers", Description = "Set a list of users to be inactive")]
        public string DeactivateUsers(long adminID, long[] userIDList)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: DeactivateUserList]Begin");

                log.DebugFormat("[wfApi: DeactivateUserList]Admin: {0}", adminID);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // One SDK call covers the whole list. A false return, not an exception, is what
                // turns the answer into SOME_INVALID_USER, and the client is not told which IDs
                // were involved.
                bool success = sdkMgr.SetUserListActive(userIDList, false);
                if (!success) result = "SOME_INVALID_USER";
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: DeactivateUserList]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    // This list form answers INVALID_ADMIN_ID where the single-user forms answer
                    // INVALID_ADMIN. It has no NON_ADMIN_ROLE case, so that code comes back as
                    // INTERNAL_ERROR.
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN_ID";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: DeactivateUserList]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: DeactivateUserList]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Set user account to active
        /// </summary>
        /// <param name="adminID">Admin id</param>
        /// <param name="userID">User id</param>
        /// <returns>OK if successful. INTERNAL_ERROR if call fail</returns>
        [WebMethod(MessageName = "ActivateUser", Description = "Set user to active state")]
        public string ActivateUser(long adminID, long userID)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: ActivateUser]Begin");

                log.DebugFormat("[wfApi: ActivateUser]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: ActivateUser]User: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // true sets the account active, through the same SDK call DeactivateUser makes
                // with false.
                sdkMgr.SetUserActive(userID, true);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: ActivateUser]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: ActivateUser]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: ActivateUser]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Set list of user account to active state. Only set the state where the user's id exist in the database
        /// </summary>
        /// <param name="adminID">Admin id</param>
        /// <param name="userIDList">User list</param>
        /// <returns>OK if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName = "ActivateUsers", Description = "Set a list of users to active state")]
        public string ActivateUsers(long adminID, long[] userIDList)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfApi: ActivateUserList]Begin");

                log.DebugFormat("[wfApi: ActivateUserList]Admin: {0}", adminID);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // Mirror of DeactivateUsers with true, with the same SOME_INVALID_USER answer on a
                // false return and the same error words.
                bool success = sdkMgr.SetUserListActive(userIDList, true);
                if (!success) result = "SOME_INVALID_USER";
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: ActivateUserList]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN_ID";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: ActivateUserList]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: ActivateUserList]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Get list of users belong to domain id
        /// </summary>
        /// <param name="adminID">Admin id</param>
        /// <param name="domainID">Domain id</param>
        /// <returns>List of users name. Throw exception if call fail</returns>
        [WebMethod(MessageName = "GetUserListWithDomainID")]
        public string[] GetUserList(long adminID, long domainID)
        {
            string[] result = null;
            string error = string.Empty;
            try
            {
                log.Debug("[wfApi: GetUserList]Begin");

                log.DebugFormat("[wfApi: GetUserList]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: GetUserList]Domain: {0}", domainID);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // The numeric domain ID is sent as text through the same SDK method the by-name
                // overload uses; domain 12 is passed as "12". No flag tells the SDK which kind of
                // value it received.
                result = sdkMgr.GetUserList(domainID.ToString());

                log.DebugFormat("[wfApi: GetUserList]Result: {0}", result == null ? 0 : result.Length);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetUserList]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        error = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        error = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        error = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        error = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetUserList]Error: {0}", e);

                error = "INTERNAL_ERROR";
            }
            finally
            {
                // This method returns an array, so errors leave as an exception carrying the error
                // word, which ASMX delivers to the client as a SOAP fault.
                if (!string.IsNullOrWhiteSpace(error))
                    throw new Exception(error);
            }

            return result;
        }

        /// <summary>
        /// Get list of users belong to domain name
        /// </summary>
        /// <param name="adminID">Admin id</param>
        /// <param name="domainName">Domain name</param>
        /// <returns>List of users name. Throw exception if call fail</returns>
        [WebMethod(MessageName = "GetUserListWithDomainName")]
        public string[] GetUserList(long adminID, string domainName)
        {
            string[] result = null;
            string error = string.Empty;
            try
            {
                log.Debug("[wfApi: GetUserListByDomainName]Begin");

                log.DebugFormat("[wfApi: GetUserListByDomainName]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: GetUserListByDomainName]Domain: {0}", domainName);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // The domain name is passed unchanged. This form adds INVALID_DOMAIN_NAME to the
                // mapped codes.
                result = sdkMgr.GetUserList(domainName);

                log.DebugFormat("[wfApi: GetUserListByDomainName]Result: {0}", result == null ? 0 : result.Length);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetUserListByDomainName]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        error = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        error = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        error = "ADMIN_NOT_ALLOW";
                        break;
                    case ErrorCodes.SDK_INVALID_DOMAIN_NAME:
                        error = "INVALID_DOMAIN_NAME";
                        break;
                    default:
                        error = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetUserListByDomainName]Error: {0}", e);

                error = "INTERNAL_ERROR";
            }
            finally
            {
                if (!string.IsNullOrWhiteSpace(error))
                    throw new Exception(error);
            }

            return result;
        }

        /// <summary>
        /// Get user's details
        /// </summary>
        /// <param name="adminID">Admin id</param>
        /// <param name="userID">User id</param>
        /// <returns>User's profile in XML string</returns>
        [WebMethod(MessageName = "GetUserDetailsByUserID")]
        public string GetUserDetails(long adminID, long userID)
        {
            // Holds the details string from the SDK, or one error word if the call fails.
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: GetUserDetailsByUserID]Begin");

                log.DebugFormat("[wfApi: GetUserDetailsByUserID]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: GetUserDetailsByUserID]User: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // Sends the ID as text with true, while the by-name form sends the name with
                // false. That flag is the only difference between the two SDK calls.
                result = sdkMgr.GetUserDetails(userID.ToString(), true);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetUserDetailsByUserID]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetUserDetailsByUserID]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: GetUserDetailsByUserID]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Get user's details
        /// </summary>
        /// <param name="adminID">Admin id</param>
        /// <param name="userName">User name</param>
        /// <returns>Return user details in XML string</returns>
        [WebMethod(MessageName = "GetUserDetailsByUserName")]
        public string GetUserDetails(long adminID, string userName)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: GetUserDetailsByUserName]Begin");

                log.DebugFormat("[wfApi: GetUserDetailsByUserName]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: GetUserDetailsByUserName]User: {0}", userName);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // The name is passed as given with false. See the by-ID form for how the two calls
                // differ.
                result = sdkMgr.GetUserDetails(userName, false);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetUserDetailsByUserName]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    // Only the by-name lookups map USER_NOT_FOUND.
                    case ErrorCodes.USER_NOT_FOUND:
                        result = "USER_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetUserDetailsByUserName]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: GetUserDetailsByUserName]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Create inbound route rule.
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="forwardedUserName">Forward to username</param>
        /// <param name="condition1">Condition 1</param>
        /// <param name="conditionExp1">Condition string 1</param>
        /// <param name="isAndOperator">Condition 1 and 2 can either AND or OR</param>
        /// <param name="condition2">Condition 2</param>
        /// <param name="conditionExp2">Condition string 2</param>
        /// <param name="isActive">Should the rule be activate immediately</param>
        /// <param name="priority">Rule priority, smaller number take higher priority</param>
        /// <returns>Empty string if successful. Will return INTERNAL_ERROR when call fail</returns>
        [WebMethod(MessageName="CreateInboundRoute", Description = "Create inbound routing rule")]
        public string CreateInboundRoute(long userID, string forwardedUserName, ConditionType condition1, string conditionExp1, bool isAndOperator,
            ConditionType condition2, string conditionExp2, bool isActive, int priority)
        {
            // Success leaves the result empty rather than OK, as in the download methods.
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: CreateIBRoute]Begin");

                // Binds the manager to userID, the account making the call. The SDK's refusals for
                // it come back as INVALID_ADMIN or NON_ADMIN_ROLE.
                sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // Both conditions are converted to the SDK's numbers by GetConditionType.
                // isAndOperator chooses how the two conditions combine, isActive says whether the
                // rule starts active, and priority is passed through unchanged.
                sdkMgr.CreateIBRouteRule(forwardedUserName, GetConditionType(condition1), conditionExp1, isAndOperator, GetConditionType(condition2), conditionExp2, isActive, priority);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: CreateIBRoute]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_NO_ROUTE_STRING:
                        result = "NO_ROUTE_STRING";
                        break;
                    case ErrorCodes.SDK_INVALID_FORWARD_TO_USER:
                        result = "INVALID_FORWARD_TO_USER";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: CreateIBRoute]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: CreateIBRoute]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Maps ConditionType to the SDK's condition numbers: BarCode 1, FaxPortNo 2, RoutingDigits
        /// 3, RemoteCallerID 4, RemoteCSID 5, ServerName 6. The cases are not listed in numeric
        /// order. A value not listed keeps the initial 0 and reaches the SDK as 0. For example,
        /// RemoteCSID gives 5.
        /// </summary>
        private int GetConditionType(ConditionType cType)
        {
            int result = 0;
            switch (cType)
            {
                case ConditionType.BarCode:
                    result = 1;
                    break;
                case ConditionType.FaxPortNo:
                    result = 2;
                    break;
                case ConditionType.RemoteCallerID:
                    result = 4;
                    break;
                case ConditionType.RemoteCSID:
                    result = 5;
                    break;
                case ConditionType.RoutingDigits:
                    result = 3;
                    break;
                case ConditionType.ServerName:
                    result = 6;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Searches the inbound routing rules by the caller's text, using a manager bound to
        /// adminID. It returns the SDK's result string unchanged, or an error word.
        /// </summary>
        [WebMethod(MessageName="SearchIBRouteRules", Description="Search inbound routing rules")]
        public string SearchIBRouteRules(long adminID, string input)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: SearchIBRoute]Begin");

                log.DebugFormat("[wfApi: SearchIBRoute]Key: {0}", input);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // The search text is passed as given, with no trimming or empty check here.
                result = sdkMgr.SearchIBRouteRules(input);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: SearchIBRoute]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: SearchIBRoute]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: SearchIBRoute]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Disables one inbound rule by ID, on a manager bound to adminID, and returns an empty
        /// string on success. This method has no finally block, so its log holds the Begin, ID and
        /// any Error line but no Result line.
        /// </summary>
        [WebMethod(MessageName="DisabledInboudRoute", Description = "Disabled inbound routing rule")]
        public string DisabledInboudRoute(long adminID, int routeID)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: DisabledInboudRoute]Begin");

                log.DebugFormat("[wfApi: DisabledInboudRoute]ID: {0}", routeID);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                sdkMgr.DisabledIBRouteRule(routeID);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: DisabledInboudRoute]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    // ROUTE_NOT_FOUND is mapped only here, for a routeID the SDK does not know.
                    case ErrorCodes.SDK_ROUTE_NOT_FOUND:
                        result = "ROUTE_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: DisabledInboudRoute]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }

            return result;
        }

        /// <summary>
        /// Lists the folder names of the user the manager is bound to. As an array method, it
        /// reports a failure by throwing an Exception whose message is INVALID_USER or
        /// INTERNAL_ERROR.
        /// </summary>
        [WebMethod(MessageName="GetMsgFolders", Description="Retrieve folders list belong to user")]
        public string[] GetMsgFolders(long userID)
        {
            string[] result = null;
            string error = string.Empty;
            try
            {
                log.Debug("[wfApi: GetMsgFolders]Begin");

                log.DebugFormat("[wfApi: GetMsgFolders]User: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(userID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // A null from the SDK is logged as 0 and returned as null.
                result = sdkMgr.GetMsgFolders();

                log.DebugFormat("[wfApi: GetMsgFolders]Result: {0}", result == null ? 0 : result.Length);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetMsgFolders]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        error = "INVALID_USER";
                        break;
                    default:
                        error = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetMsgFolders]Error: {0}", e);

                error = "INTERNAL_ERROR";
            }
            finally
            {
                if (!string.IsNullOrWhiteSpace(error))
                    throw new Exception(error);
            }

            return result;
        }

        /// <summary>
        /// Get a list of domains, where the admin has his domains on
        /// </summary>
        /// <param name="adminID">Admin user ID</param>
        /// <returns>List of domains in string array</returns>
        [WebMethod(MessageName="GetDomainList", Description="Retrieve domains belong to domain admin")]
        public string[] GetDomainList(long adminID)
        {
            string[] result = null;
            string error = string.Empty;
            try
            {
                log.Debug("[wfApi: GetDomainList]Begin");

                log.DebugFormat("[wfApi: GetDomainList]Admin ID: {0}", adminID);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // The SDK call takes no arguments, so which domains come back is decided by the
                // admin the manager is bound to.
                result = sdkMgr.GetDomainList();

                log.DebugFormat("[wfApi: GetDomainList]Result: {0}", result == null ? 0 : result.Length);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetDomainList]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        error = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        error = "NON_ADMIN_ROLE";
                        break;
                    default:
                        error = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetDomainList]Error: {0}", e);

                error = "INTERNAL_ERROR";
            }
            finally
            {
                if (!string.IsNullOrWhiteSpace(error))
                    throw new Exception(error);
            }

            return result;
        }

        /// <summary>
        /// Get user fax setting by user's ID
        /// </summary>
        /// <param name="adminID">Admin user's ID</param>
        /// <param name="userID">User's ID</param>
        /// <returns>User fax setting</returns>
        [WebMethod(MessageName = "GetUserFaxSettingByUserID")]
        public string GetUserFaxSetting(long adminID, long userID)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: GetUserFaxSettingByUserID]Begin");

                log.DebugFormat("[wfApi: GetUserFaxSettingByUserID]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: GetUserFaxSettingByUserID]User: {0}", userID);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // Unlike GetUserDetails, both fax-setting forms call the SDK with one argument and
                // no flag. The ID is sent as the same kind of text a name would be; user 55 is
                // sent as "55".
                result = sdkMgr.GetUserFaxSetting(userID.ToString());
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetUserFaxSettingByUserID]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetUserFaxSettingByUserID]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: GetUserFaxSettingByUserID]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Get user fax setting by user's name
        /// </summary>
        /// <param name="adminID">Admin user's ID</param>
        /// <param name="userName">User's name</param>
        /// <returns>User fax setting</returns>
        [WebMethod(MessageName="GetUserFaxSettingByUserName")]
        public string GetUserFaxSetting(long adminID, string userName)
        {
            string result = string.Empty;
            try
            {
                log.Debug("[wfApi: GetUserFaxSettingByUserName]Begin");

                log.DebugFormat("[wfApi: GetUserFaxSettingByUserName]Admin: {0}", adminID);
                log.DebugFormat("[wfApi: GetUserFaxSettingByUserName]user: {0}", userName);

                sdkMgr = ProviderBP.CreateSDKMgr(adminID, HttpContext.Current.Request.UserHostAddress, Global.connStr);

                // The name is passed unchanged. USER_NOT_FOUND is mapped only in this by-name
                // form.
                result = sdkMgr.GetUserFaxSetting(userName);
            }
            catch (FXCException fe)
            {
                log.ErrorFormat("[wfApi: GetUserFaxSettingByUserName]Error: {0}", fe);

                switch (fe.ErrorCode)
                {
                    case ErrorCodes.SDK_INVALID_USER:
                    case ErrorCodes.SDK_USER_NOT_FOUND:
                        result = "INVALID_USER";
                        break;
                    case ErrorCodes.SDK_NON_ADMIN_ROLE:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCodes.SDK_INVALID_ADMIN:
                        result = "INVALID_ADMIN";
                        break;
                    case ErrorCodes.SDK_ADMIN_NOT_ALLOW:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    case ErrorCodes.USER_NOT_FOUND:
                        result = "USER_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("[wfApi: GetUserFaxSettingByUserName]Error: {0}", e);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfApi: GetUserFaxSettingByUserName]Result: {0}", result);
            }

            return result;
        }

        #endregion
    }
}
