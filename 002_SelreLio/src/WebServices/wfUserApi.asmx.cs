/*
 * Exposes a per-call WCF service in which nearly every operation is a thin wrapper around one SDK
 * manager object. The constructor builds that manager from the caller's remote IP address and the
 * shared Global.connStr. Message and delivery IDs arrive as strings and are parsed to long before
 * the SDK is called; a failed parse returns a Global status string without reaching the SDK.
 * Operations that return a string catch every exception, translate the FXC error code into a
 * Global status string and return it in place of the normal result. Operations that return arrays
 * instead throw a plain Exception whose message is that status string. Each operation logs its
 * start, its main input identifier and its outcome.
 */
using FXC3.BP.IF.Dir;
using FXC3.Entity.Sdk;
using FXC3.Entity.Msg;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.Web;
using System.Web.Services;

namespace SelreLio.WebServices
{
    /// <summary>
    /// PerCall instancing builds a fresh wfUserApi, and so a fresh SDK manager, for every incoming
    /// call, so instance fields never carry anything from one call to the next.
    /// IncludeExceptionDetailInFaults lets the status text thrown by the array-returning operations
    /// reach the client inside the fault. ASP.NET compatibility is allowed but not required, so the
    /// service must work whether or not an HttpContext exists.
    /// </summary>
    [ServiceContract(Namespace = "http://welsarixserver/services/wf/api")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, InstanceContextMode = InstanceContextMode.PerCall)]
    public class wfUserApi
    {
        /// <summary>
        /// Static logger shared by every per-call instance. Each message carries a bracketed
        /// operation tag, so interleaved lines from concurrent calls can be matched to the
        /// operation that wrote them.
        /// </summary>
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(wfUserApi));
        /// <summary>
        /// Assigned exactly once, in whichever constructor runs. Every operation except
        /// ServerStatus calls it, and every FXCException the operations translate comes from these
        /// calls.
        /// </summary>
        private ISDKManager sdkMgr;

        #region Extras
        /// <summary>
        /// Stays 0 unless the user-name/password constructor runs, because the parameterless
        /// constructor never assigns it.
        /// </summary>
        private long _AuthenticatedUserID = 0;
        /// <summary>
        /// Filled only by the user-name/password constructor. The parameterless constructor passes
        /// the address straight to the factory and leaves this field empty.
        /// </summary>
        private string _IPAddress = string.Empty;

        /// <summary>
        /// Hands only the caller's address and the connection string to the factory; no user name
        /// or password is passed here, and AuthenticatedUserID is left at 0.
        /// </summary>
        public wfUserApi()
        {
            //anyone can use the webservice provided it can access the WSDL
            //this is the default implementation of the class. As part of the request,
            //we will use the HTTPContext and OperationContext of WCF to get the remote 
            //IP Address before creating FaxMgr instance

            OperationContext context = OperationContext.Current;
            // OperationContext.Current is set only while WCF is dispatching a request, so this
            // lookup depends on the instance being created inside a call. The cast expects the
            // remote-endpoint property to be present in the incoming message, and its Address is
            // the client's IP address as text.
            RemoteEndpointMessageProperty endpoint =
                (RemoteEndpointMessageProperty)context.IncomingMessageProperties[RemoteEndpointMessageProperty.Name];
            // The address has to be read before this line because the factory takes it as an
            // argument. Nothing here catches a failure, so an exception from the factory aborts
            // construction and the call never reaches its operation.
            sdkMgr = FXC3.BP.ProviderBP.CreateSDKMgr(endpoint.Address, Global.connStr);
        }

        /// <summary>
        /// constructor for wfUserApi class
        /// </summary>
        /// <param name="userName">login user name</param>
        /// <param name="password">login password</param>
        public wfUserApi(string userName, string password)
        {
            //login authentication should be performed before allowing users to use the webservice
            //this is the enhanced implementation of the class where there is authentication required
            //after login (calling the Login() function),
            //if the authentication passes, user is allowed to subsequently call other functions of the webservice

            OperationContext context = OperationContext.Current;
            // Same endpoint lookup as the parameterless constructor. Here the address is also kept
            // in _IPAddress so it can be logged and passed on.
            RemoteEndpointMessageProperty endpoint =
                (RemoteEndpointMessageProperty)context.IncomingMessageProperties[RemoteEndpointMessageProperty.Name];
            // Stored before the factory call so the log line below and the factory receive the
            // same value.
            _IPAddress = endpoint.Address;

            // Construction is traced at debug level: the address and the user name are written,
            // but the password is not.
            log.Debug("[wfUserApi]initialize");
            log.DebugFormat("[wfUserApi]IpAddress: {0}", _IPAddress);
            // The user name is logged before authentication, so it appears in the log even if the
            // factory rejects it.
            log.DebugFormat("[wfUserApi]UserName: {0}", userName);

            // The credentials, address and connection string go to the factory together.
            // Exceptions from the factory are not caught, so a failed login ends construction
            // before _AuthenticatedUserID is set.
            sdkMgr = FXC3.BP.ProviderBP.CreateSDKMgr(userName, password, _IPAddress, Global.connStr);
            // Copied once right after creation, so AuthenticatedUserID can answer later without
            // asking the manager again.
            _AuthenticatedUserID = sdkMgr.AuthenticatedUID;

            // Logged after the copy so the recorded ID matches what AuthenticatedUserID will
            // return.
            log.DebugFormat("[wfUserApi]UserID: {0}", _AuthenticatedUserID);
        }

        /// <summary>
        /// property for UserID, Identity of the authenticated user
        /// </summary>
        [DataMember]
        public long AuthenticatedUserID
        {
            // Returns the value captured at construction: 0 for an instance built by the
            // parameterless constructor.
            get { return _AuthenticatedUserID; }
        }

        /// <summary>
        /// a service function that check the communication with the server
        /// </summary>
        [OperationContract]
        public string ServerStatus()
        {
            // Answers without calling sdkMgr. Because the constructor, which does create the
            // manager, runs before any operation, a reply still shows that construction succeeded
            // for this call.
            string result = Global.OK;

            // return "OK" to indicate the server is up and running
            return result;
        }


        #endregion

        #region MESSAGE request functions

        /// <summary>
        /// function to send an outbound message
        /// </summary>
        /// <param name="senderName">sender name, usually is the account display name</param>
        /// <param name="senderCompName">sender company name, usually is the account company name</param>
        /// <param name="subject">subject of the message</param>
        /// <param name="note">note of the message</param>
        /// <param name="billingCode">billing code of the message</param>
        /// <param name="scheduleDate">schedule date of the message</param>
        /// <param name="priority">priority of the message</param>
        /// <param name="isOnHold">set on hold or not</param>
        /// <param name="mss">manually send status</param>
        /// <param name="msf">manually send fax</param>
        /// <param name="msb">manually send broadcast</param>
        /// <param name="documentList">array of message multiple documents</param>
        /// <param name="recipientList">array of message multiple recipients</param>
        /// <param name="trackingList">array of message multiple tracking</param>
        [OperationContract(Name = "SendCompleteMessage")]
        public string SendMessage(
            string senderName,
            string senderCompName,
            string subject,
            string note,
            string billingCode,
            string scheduleDate,
            int priority,
            bool isOnHold,
            bool mss,
            bool msf,
            bool msb,
            MsgDocument[] documentList,
            MsgRecipient[] recipientList,
            MsgTracking[] trackingList
            )
        {
            // Ends up holding either the new message ID as text or one Global status string. The
            // client tells success from failure only by which of the two it receives.
            string result = "";

            // Every exception from the SDK call, or from reading its result, is caught below, so
            // this operation never faults and always returns a string.
            try
            {
                // The SDK call takes priority before scheduleDate, the reverse of this operation's
                // parameter order. The two false values fill the slots SendMixedMode uses for
                // useDefaultNotify and useDefaultCP, string.Empty fills the slot DelegateMessage
                // uses for the delegator, null takes the preset agent list, and the last false
                // takes the bypass-render flag.
                log.Debug("[wfUserApi: SendCompleteMessage]Begin");
                //exec
                OBMsgCreated res = sdkMgr.SendMessage(
                   senderName,
                   senderCompName,
                   subject,
                   note,
                   billingCode,
                   priority,
                   scheduleDate,
                   isOnHold,
                   mss,
                   msf,
                   msb,
                   false,
                   false,
                   documentList,
                   recipientList,
                   trackingList,
                   string.Empty,
                   null,
                   false);

                // send successfully.
                result = res.MessageID.ToString();
            }
            catch (FXC3.FXCException ex)
            {
                // The full exception, including its stack, is logged before its ErrorCode is
                // reduced to a status string for the client.
                log.ErrorFormat("[wfUserApi: SendCompleteMessage]Error: {0}", ex);

                #region catch specific errors

                // Codes 1000003, 1001001 and 5000001 all become Global.INVALID_USER. Any other FXC
                // code, for example 5001002, falls to the default and is reported as
                // Global.INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1000003:
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Catches exceptions that are not FXCException, including one raised while reading
                // res.MessageID, and reports them only as INTERNAL_ERROR; the detail goes to the
                // log.
                log.ErrorFormat("[wfUserApi: SendCompleteMessage]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Runs on every path, so each call logs its final answer, whether that is a
                // message ID or a status string.
                log.DebugFormat("[wfUserApi: SendCompleteMessage]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to send mixed mode message
        /// </summary>
        /// <param name="senderName">sender name, usually is the account display name</param>
        /// <param name="senderCompName">sender company name, usually is the account company name</param>
        /// <param name="subject">subject of the message</param>
        /// <param name="note">note of the message</param>
        /// <param name="billingCode">billing code of the message</param>
        /// <param name="scheduleDate">schedule date of the message</param>
        /// <param name="priority">priority of the message</param>
        /// <param name="isOnHold">set on hold or not</param>
        /// <param name="mss">manually send status</param>
        /// <param name="msf">manually send fax</param>
        /// <param name="msb">manually send broadcast</param>
        /// <param name="useDefaultNotify">use default notification template</param>
        /// <param name="useDefaultCP">use default cover page</param>
        /// <param name="documentList">array of message multiple documents</param>
        /// <param name="recipientList">array of message multiple recipients</param>
        /// <param name="trackingList">array of message multiple tracking</param>
        [OperationContract(Name = "SendMixedMode")]
        public string SendMixedMode(
            string senderName,
            string senderCompName,
            string subject,
            string note,
            string billingCode,
            string scheduleDate,
            int priority,
            bool isOnHold,
            bool mss,
            bool msf,
            bool msb,
            bool useDefaultNotify,
            bool useDefaultCP,
            MsgDocument[] documentList,
            MsgRecipient[] recipientList,
            MsgTracking[] trackingList
            )
        {
            // Same result convention as SendCompleteMessage: the message ID text on success, a
            // Global status string otherwise.
            string result = "";

            try
            {
                // The only send operation that passes caller-supplied values, useDefaultNotify and
                // useDefaultCP, where the other send operations pass false and false. The
                // delegator slot, preset agent list and bypass flag are still fixed at
                // string.Empty, null and false.
                log.Debug("[wfUserApi: SendMixedMode]Begin");
                //exec
                OBMsgCreated res = sdkMgr.SendMessage(
                   senderName,
                   senderCompName,
                   subject,
                   note,
                   billingCode,
                   priority,
                   scheduleDate,
                   isOnHold,
                   mss,
                   msf,
                   msb,
                   useDefaultNotify,
                   useDefaultCP,
                   documentList,
                   recipientList,
                   trackingList,
                   string.Empty,
                   null,
                   false);

                // send successfully.
                result = res.MessageID.ToString();
            }
            catch (FXC3.FXCException ex)
            {
                // The exception is logged in full; only the status string chosen below is
                // returned.
                log.ErrorFormat("[wfUserApi: SendMixedMode]Error: {0}", ex);

                #region catch specific errors

                // Uses the same three codes for INVALID_USER as the other send operations; every
                // other FXC code is reported as INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1000003:
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // A non-FXC failure anywhere in the try block, including while converting the
                // returned ID, produces INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: SendMixedMode]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the value about to be returned on every path.
                log.DebugFormat("[wfUserApi: SendMixedMode]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// Carries its own operation name because a WCF contract cannot expose two operations with
        /// the same name. It differs from SendCompleteMessage only in forwarding presetAgentList
        /// where that operation passes null.
        /// </summary>
        [OperationContract(Name = "SendCompleteMessageWithPresetAgent")]
        public string SendMessage(
            string senderName,
            string senderCompName,
            string subject,
            string note,
            string billingCode,
            string scheduleDate,
            int priority,
            bool isOnHold,
            bool mss,
            bool msf,
            bool msb,
            MsgDocument[] documentList,
            MsgRecipient[] recipientList,
            MsgTracking[] trackingList,
            PresetAgent[] presetAgentList
            )
        {
            // Holds the new message ID as text, or a Global status string if the send fails.
            string result = "";

            try
            {
                // The log tag differs from the operation name SendCompleteMessageWithPresetAgent,
                // so log searches must use this tag. The SDK call forwards presetAgentList and
                // keeps the notify, cover-page and bypass flags false and the delegator empty.
                log.Debug("[wfUserApi: SendMsgWithPresetAgent]Begin");
                //exec
                OBMsgCreated res = sdkMgr.SendMessage(
                   senderName,
                   senderCompName,
                   subject,
                   note,
                   billingCode,
                   priority,
                   scheduleDate,
                   isOnHold,
                   mss,
                   msf,
                   msb,
                   false,
                   false,
                   documentList,
                   recipientList,
                   trackingList,
                   string.Empty,
                   presetAgentList,
                   false);

                // send successfully.
                result = res.MessageID.ToString();
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping it.
                log.ErrorFormat("[wfUserApi: SendMsgWithPresetAgent]Error: {0}", ex);

                #region catch specific errors

                // Same mapping as the other send operations: the three user-related codes become
                // INVALID_USER and everything else becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1000003:
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any other exception type is reported only as INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: SendMsgWithPresetAgent]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the outcome on every path before the method returns.
                log.DebugFormat("[wfUserApi: SendMsgWithPresetAgent]Result: {0}", result);
            }

            // Returns the ID text or the status string; the caller gets no exception from this
            // operation.
            return result;
        }
        
        /// <summary>
        /// function to send an outbound message
        /// </summary>
        /// <param name="senderName">sender name, usually is the account display name</param>
        /// <param name="senderCompName">sender company name, usually is the account company name</param>
        /// <param name="subject">subject of the message</param>
        /// <param name="note">note of the message</param>
        /// <param name="billingCode">billing code of the message</param>
        /// <param name="scheduleDate">schedule date of the message</param>
        /// <param name="priority">priority of the message</param>
        /// <param name="isOnHold">set on hold or not</param>
        /// <param name="mss">manually send status</param>
        /// <param name="msf">manually send fax</param>
        /// <param name="msb">manually send broadcast</param>
        /// <param name="documentList">array of message multiple documents</param>
        /// <param name="recipientList">array of message multiple recipients</param>
        /// <param name="trackingList">array of message multiple tracking</param>
        [OperationContract(Name = "SendCompleteMessageWithByPassRenderNPresetAgent")]
        public string SendMessage(
            string senderName,
            string senderCompName,
            string subject,
            string note,
            string billingCode,
            string scheduleDate,
            int priority,
            bool isOnHold,
            bool mss,
            bool msf,
            bool msb,
            MsgDocument[] documentList,
            MsgRecipient[] recipientList,
            MsgTracking[] trackingList,
            PresetAgent[] presetAgentList,
            bool byPassRender
            )
        {
            // Holds the new message ID as text, or a Global status string on failure.
            string result = "";

            try
            {
                // The only send operation that forwards byPassRender into the last SDK slot.
                // Besides that it forwards presetAgentList, while the notify and cover-page flags
                // stay false and the delegator stays empty.
                log.Debug("[wfUserApi: SendMsgWithPresetAgent&ByPassRender]Begin");
                //exec
                OBMsgCreated res = sdkMgr.SendMessage(
                   senderName,
                   senderCompName,
                   subject,
                   note,
                   billingCode,
                   priority,
                   scheduleDate,
                   isOnHold,
                   mss,
                   msf,
                   msb,
                   false,
                   false,
                   documentList,
                   recipientList,
                   trackingList,
                   string.Empty,
                   presetAgentList,
                   byPassRender);

                // send successfully.
                result = res.MessageID.ToString();
            }
            catch (FXC3.FXCException ex)
            {
                // The log tag contains an ampersand, which log filters must match literally.
                log.ErrorFormat("[wfUserApi: SendMsgWithPresetAgent&ByPassRender]Error: {0}", ex);

                #region catch specific errors

                // Uses the same three codes for INVALID_USER as the other send operations; any
                // other code becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1000003:
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types also become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: SendMsgWithPresetAgent&ByPassRender]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the returned value whatever path was taken.
                log.DebugFormat("[wfUserApi: SendMsgWithPresetAgent&ByPassRender]Result: {0}", result);
            }

            // The returned string is either the ID text or a Global status string.
            return result;
        }

        /// <summary>
        /// function to delegate an outbound message
        /// </summary>
        /// <param name="userName">username of the delegator</param>
        /// <param name="senderName">sender name, usually is the account display name</param>
        /// <param name="senderCompName">sender company name, usually is the account company name</param>
        /// <param name="subject">subject of the message</param>
        /// <param name="note">note of the message</param>
        /// <param name="billingCode">billing code of the message</param>
        /// <param name="scheduleDate">schedule date of the message</param>
        /// <param name="priority">priority of the message</param>
        /// <param name="isOnHold">set on hold or not</param>
        /// <param name="mss">manually send status</param>
        /// <param name="msf">manually send fax</param>
        /// <param name="msb">manually send broadcast</param>
        /// <param name="documentList">array of message multiple documents</param>
        /// <param name="recipientList">array of message multiple recipients</param>
        /// <param name="trackingList">array of message multiple tracking</param>
        [OperationContract(Name = "DelegateMessage")]
        public string DelegateMessage(
            string userName,
            string senderName,
            string senderCompName,
            string subject,
            string note,
            string billingCode,
            string scheduleDate,
            int priority,
            bool isOnHold,
            bool mss,
            bool msf,
            bool msb,
            MsgDocument[] documentList,
            MsgRecipient[] recipientList,
            MsgTracking[] trackingList
            )
        {
            // Starts empty and ends as the new message ID text or a Global status string.
            string result = string.Empty;

            try
            {
                // The delegator's user name is logged before the send so failed delegations can be
                // traced to it.
                log.Debug("[wfUserApi: DelegateMsg]Begin");
                // userName goes into the slot the other send operations fill with string.Empty.
                // The notify and cover-page flags are false, the preset agents null and the bypass
                // flag false.
                log.DebugFormat("[wfUserApi: DelegateMsg]DelegatorUserName: {0}", userName);

                //exec
                OBMsgCreated res = sdkMgr.SendMessage(
                   senderName,
                   senderCompName,
                   subject,
                   note,
                   billingCode,
                   priority,
                   scheduleDate,
                   isOnHold,
                   mss,
                   msf,
                   msb,
                   false,
                   false,
                   documentList,
                   recipientList,
                   trackingList,
                   userName,
                   null,
                   false);

                // send successfully.
                result = res.MessageID.ToString();
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before the code is mapped.
                log.ErrorFormat("[wfUserApi: DelegateMsg]Error: {0}", ex);

                #region catch specific errors

                // Adds one code the other send operations lack: 5003001 becomes
                // Global.INVALID_DELEGATOR. The three user codes still become INVALID_USER, and
                // anything else becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1000003:
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5003001:
                        result = Global.INVALID_DELEGATOR;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any non-FXC exception becomes INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: DelegateMsg]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs whatever is returned, on every path.
                log.DebugFormat("[wfUserApi: DelegateMsg]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to get message details
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <returns>Key=Value</returns>
        [OperationContract(Name = "GetMessageDetails")]
        public string GetMessageDetails(
            string msgID
            )
        {
            // Receives the SDK's details string on success, or a Global status string otherwise.
            string result = string.Empty;
            // The parse and the SDK call share one try, so a failure in either ends in the catch
            // blocks below.
            try
            {
                // The raw msgID text is logged before parsing, so rejected inputs are still
                // recorded.
                log.Debug("[wfUserApi: GetMessageDetails]Begin");
                log.DebugFormat("[wfUserApi: GetMessageDetails]Message: {0}", msgID);

                // Only a value overwritten by TryParse is passed to the SDK; this initial 0 is
                // never sent.
                long messageID = 0;

                // TryParse uses the default integer style: surrounding whitespace and a leading
                // sign are accepted, so " -7 " becomes -7 and is sent as is. Null, empty text,
                // decimals such as "1.5" and values beyond long's range fail and return
                // INVALID_MESSAGE_ID without calling the SDK.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    result = sdkMgr.GetMessageDetails(messageID);
                }
                else
                {
                    // Reached only when parsing fails. The SDK is not called and no exception is
                    // raised.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping it to a status string.
                log.ErrorFormat("[wfUserApi: GetMessageDetails]Error: {0}", ex);

                #region catch specific errors

                // The message lookup codes map as 5001002 to MESSAGE_NOT_FOUND and 5001001 to
                // NOT_MESSAGE_OWNER. Code 1000003 is not listed here, so unlike in the send
                // operations it becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any other exception type becomes INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: GetMessageDetails]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // The returned value, details text or status, is logged on every path.
                log.DebugFormat("[wfUserApi: GetMessageDetails]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to get message status
        /// </summary>
        /// <param name="msgID">message ID</param>
        [OperationContract(Name = "GetMessageStatus")]
        public string GetMessageStatus(
            string msgID
            )
        {
            // Holds the SDK's status text on success or a Global status string otherwise. The
            // client cannot tell which from the type alone.
            string result = string.Empty;
            try
            {
                log.Debug("[wfUserApi: GetMessageStatus]Begin");
                // The unparsed input is logged first, so an invalid ID still leaves a trace.
                log.DebugFormat("[wfUserApi: GetMessageStatus]Message: {0}", msgID);

                // Initial value is never used by the SDK; only a successfully parsed ID is.
                long messageID = 0;

                // Same parsing rules as GetMessageDetails: signs and surrounding whitespace are
                // accepted; null, empty and non-integer text are rejected before any SDK call.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    result = sdkMgr.GetMessageStatus(messageID);
                }
                else
                {
                    // Parse failure returns INVALID_MESSAGE_ID with no SDK call.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // The exception is logged in full; the client sees only the mapped string.
                log.ErrorFormat("[wfUserApi: GetMessageStatus]Error: {0}", ex);

                #region catch specific errors

                // Same mapping as GetMessageDetails: not found, not owner and the two user codes;
                // anything else becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions are reduced to INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: GetMessageStatus]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the final value on every path.
                log.DebugFormat("[wfUserApi: GetMessageStatus]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to check whether a message is deleted or not
        /// </summary>
        /// <param name="messageID">message ID</param>
        [OperationContract(Name = "IsMessageDeleted")]
        public string IsMessageDeleted(
            string messageID
            )
        {
            // Holds the SDK answer converted with ToString on success, otherwise a Global status
            // string.
            string result = string.Empty;
            try
            {
                log.Debug("[wfUserApi: IsMessageDeleted]Begin");
                // The raw input is logged before it is validated.
                log.DebugFormat("[wfUserApi: IsMessageDeleted]Message: {0}", messageID);

                // Receives the parsed ID; the 0 start value is never sent.
                long msgID = 0;

                // A parse failure skips the SDK and returns INVALID_MESSAGE_ID. A successful parse
                // passes the ID to IsMessageDeleted and turns the answer into text.
                if (long.TryParse(messageID, out msgID))
                {
                    //exec
                    result = sdkMgr.IsMessageDeleted(msgID).ToString();
                }
                else
                {
                    // Returned without calling the SDK.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: IsMessageDeleted]Error: {0}", ex);

                #region catch specific errors

                // The two user codes become INVALID_USER, 5001001 becomes NOT_MESSAGE_OWNER and
                // 5001002 becomes MESSAGE_NOT_FOUND; other codes become INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: IsMessageDeleted]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the returned text on every path.
                log.DebugFormat("[wfUserApi: IsMessageDeleted]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to delete a message
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string DeleteMessage(
            string msgID
            )
        {
            // Starts as Global.OK because the SDK action returns nothing to report. It is replaced
            // only when parsing fails or an exception is caught.
            string result = Global.OK;

            try
            {
                // Begin and input are logged before parsing.
                log.Debug("[wfUserApi: DeleteMessage]Begin");
                log.DebugFormat("[wfUserApi: DeleteMessage]Message: {0}", msgID);

                // Only a successfully parsed value reaches the SDK.
                long messageID = 0;

                // Calls the shared PerformMsgAction with action code 1 and no user list. The other
                // action operations use 2 for RetryFailed, 3 for CancelMessage, 4 for
                // ForwardToUser and 5 for AssignMessage.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    sdkMgr.PerformMsgAction(1, messageID, null);
                }
                else
                {
                    // A parse failure replaces OK with INVALID_MESSAGE_ID and skips the SDK.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: DeleteMessage]Error: {0}", ex);

                #region catch specific errors

                // Adds 5001003, reported as MESSAGE_IN_PROCESS, to the usual user, owner and
                // not-found codes. Only DeleteMessage and MoveMessage map this code.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    case 5001003:
                        result = Global.MESSAGE_IN_PROCESS;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any non-FXC exception becomes INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: DeleteMessage]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs OK or the status string on every path.
                log.DebugFormat("[wfUserApi: DeleteMessage]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to cancel an out bound message
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string CancelMessage(
            string msgID
            )
        {
            // Starts as OK and stays OK when the SDK action returns without throwing.
            string result = Global.OK;

            try
            {
                // Logged before parsing so invalid IDs are visible in the log.
                log.Debug("[wfUserApi: CancelMessage]Begin");
                log.DebugFormat("[wfUserApi: CancelMessage]Message: {0}", msgID);

                // The parsed ID is the only value passed to the SDK.
                long messageID = 0;

                // Invokes PerformMsgAction with action code 3 and no user list; a parse failure
                // skips it.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    sdkMgr.PerformMsgAction(3, messageID, null);
                }
                else
                {
                    // Parse failure: no SDK call, INVALID_MESSAGE_ID returned.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: CancelMessage]Error: {0}", ex);

                #region catch specific errors

                // Adds 5001004, reported as CANCEL_NOT_ALLOW, to the usual user, owner and
                // not-found mapping. Any other code, 5001003 included, becomes INTERNAL_ERROR
                // here.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    case 5001004:
                        result = Global.CANCEL_NOT_ALLOW;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: CancelMessage]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the outcome on every path.
                log.DebugFormat("[wfUserApi: CancelMessage]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to retry a previously failed message
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string RetryFailed(
            string msgID
            )
        {
            // OK unless parsing fails or the SDK throws.
            string result = Global.OK;

            try
            {
                // Input is logged before it is validated.
                log.Debug("[wfUserApi: RetryFailed]Begin");
                log.DebugFormat("[wfUserApi: RetryFailed]Message: {0}", msgID);

                // Only a parsed ID is forwarded.
                long messageID = 0;

                // Invokes PerformMsgAction with action code 2 and no user list. Whether the
                // message is in a state that can be retried is left to the SDK.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    sdkMgr.PerformMsgAction(2, messageID, null);
                }
                else
                {
                    // Parse failure returns INVALID_MESSAGE_ID without an SDK call.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: RetryFailed]Error: {0}", ex);

                #region catch specific errors

                // Only the user, owner and not-found codes get their own strings; every other code
                // becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: RetryFailed]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the returned value on every path.
                log.DebugFormat("[wfUserApi: RetryFailed]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to forward an in bound message to multiple users or individual
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <param name="usernames">array of username(s)</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string ForwardToUser(
            string msgID,
            string[] usernames
            )
        {
            // OK unless parsing fails or the SDK throws.
            string result = Global.OK;

            try
            {
                // Only the message ID is logged; the target user names are not.
                log.Debug("[wfUserApi: ForwardToUser]Begin");
                log.DebugFormat("[wfUserApi: ForwardToUser]Message: {0}", msgID);

                // Only the parsed value is forwarded.
                long messageID = 0;

                // Invokes PerformMsgAction with action code 4 and the usernames array exactly as
                // received. No null or empty check happens here, so how a null or empty list is
                // handled is decided inside the SDK.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    sdkMgr.PerformMsgAction(4, messageID, usernames);
                }
                else
                {
                    // Parse failure: INVALID_MESSAGE_ID, no forwarding.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: ForwardToUser]Error: {0}", ex);

                #region catch specific errors

                // Same mapping as RetryFailed; an error about an unknown target user arrives as
                // whatever code the SDK raises, and if unlisted it becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: ForwardToUser]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the outcome on every path.
                log.DebugFormat("[wfUserApi: ForwardToUser]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to assign an in bound message to multiple users or individual
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <param name="usernames">array of username(s)</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string AssignMessage(
            string msgID,
            string[] usernames
            )
        {
            // OK unless parsing fails or the SDK throws.
            string result = Global.OK;

            try
            {
                // Only the message ID is logged, not the assignees.
                log.Debug("[wfUserApi: AssignMessage]Begin");
                log.DebugFormat("[wfUserApi: AssignMessage]Message: {0}", msgID);

                // Only the parsed ID is passed on.
                long messageID = 0;

                // Invokes PerformMsgAction with action code 5 and the usernames array unchanged,
                // the same call shape as ForwardToUser apart from the action code.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    sdkMgr.PerformMsgAction(5, messageID, usernames);
                }
                else
                {
                    // Parse failure returns INVALID_MESSAGE_ID and skips the SDK.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: AssignMessage]Error: {0}", ex);

                #region catch specific errors

                // Adds 5001005, reported as ASSIGN_NOT_ALLOW, to the usual user, owner and
                // not-found mapping.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    case 5001005:
                        result = Global.ASSIGN_NOT_ALLOW;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: AssignMessage]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the returned value on every path.
                log.DebugFormat("[wfUserApi: AssignMessage]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to retrive a list of messages with read filtering
        /// </summary>
        /// <param name="folderName">folder namee</param>
        /// <param name="isRead">message is read or not</param>
        /// <param name="sortDescending">sort descending or not</param>
        /// <param name="maxResults">max number of returned messages</param>
        /// <returns>an array of message IDs</returns>
        [OperationContract(Name = "GetMessageList3")]
        public string[] GetMessageList(
        string folderName,
        bool isRead,
        bool sortDescending,
        int maxResults
        )
        {
            // The four GetMessageList overloads are published as GetMessageList, GetMessageList1,
            // GetMessageList2 and GetMessageList3, because WCF needs unique operation names. All
            // of them delegate to GetMsgList.
            log.Debug("[wfUserApi: GetMessageList3]Begin");
            // Converts the bool to 1 for true and 0 for false, passes empty start and end dates
            // and fixes isDownloaded at 0.
            return GetMsgList(folderName, 0, (isRead ? 1 : 0), string.Empty, string.Empty, sortDescending, maxResults);
        }

        /// <summary>
        /// function to retrive a list of messages with start and end dater filtering
        /// </summary>
        /// <param name="folderName">folder namee</param>
        /// <param name="isRead">message is read or not</param>
        /// <param name="startDate">message receieved start date</param>
        /// <param name="endDate">message received end date</param>
        /// <param name="sortDescending">sort descending or not</param>
        /// <param name="maxResults">max number of returned messages</param>
        /// <returns>an array of message IDs</returns>
        [OperationContract(Name = "GetMessageList2")]
        public string[] GetMessageList(
            string folderName,
            bool isRead,
            string startDate,
            string endDate,
            bool sortDescending,
            int maxResults
            )
        {
            // Date-filtered variant with a read filter.
            log.Debug("[wfUserApi: GetMessageList2]Begin");
            // Reads map as in GetMessageList3 (true gives 1, false gives 0), and the dates are
            // passed through unparsed, so their format is checked only by the SDK.
            return GetMsgList(folderName, 0, (isRead ? 1 : 0), startDate, endDate, sortDescending, maxResults);
        }

        /// <summary>
        /// function to retrive a list of messages with start and end dater filtering
        /// </summary>
        /// <param name="folderName">folder namee</param>
        /// <param name="startDate">message receieved start date</param>
        /// <param name="endDate">message received end date</param>
        /// <param name="sortDescending">sort descending or not</param>
        /// <param name="maxResults">max number of returned messages</param>
        /// <returns>an array of message IDs</returns>
        [OperationContract(Name = "GetMessageList1")]
        public string[] GetMessageList(
            string folderName,
            string startDate,
            string endDate,
            bool sortDescending,
            int maxResults
            )
        {
            // Date-filtered variant without a read parameter.
            log.Debug("[wfUserApi: GetMessageList1]Begin");
            // Passes 2 as the read value, a value neither mapping of isRead produces, so this
            // overload's read argument does not come from the caller.
            return GetMsgList(folderName, 0, 2, startDate, endDate, sortDescending, maxResults);
        }

        /// <summary>
        /// function to retrive a list of messages
        /// </summary>
        /// <param name="folderName">folder namee</param>
        /// <param name="sortDescending">sort descending or not</param>
        /// <param name="maxResults">max number of returned messages</param>
        /// <returns>an array of message IDs</returns>
        [OperationContract(Name = "GetMessageList")]
        public string[] GetMessageList(
           string folderName,
           bool sortDescending,
           int maxResults
           )
        {
            // The simplest variant: folder, sort order and limit only.
            log.Debug("[wfUserApi: GetMessageList]Begin");
            // Passes read value 2, empty dates and isDownloaded 0. It differs from GetMessageList1
            // only in the empty dates.
            return GetMsgList(folderName, 0, 2, string.Empty, string.Empty, sortDescending, maxResults);
        }

        /// <summary>
        /// get message id list helper
        /// </summary>
        private string[] GetMsgList(string folder, int isDownloaded, int isRead, string startDate, string endDate,
            bool sortDescending, int maxResults)
        {
            // Stays null if the SDK throws. It is returned only when no error string was set, so
            // the caller gets either the SDK's array, which may itself be null, or a fault.
            string[] res = null;
            // Collects the status string from either catch block; a non-blank value causes the
            // finally block to throw.
            string errMsg = string.Empty;
            // The SDK takes isDownloaded as its last argument, not in the position it has in this
            // helper's parameter list; keep that order in mind when changing either signature.
            try
            {
                //get
                res = sdkMgr.GetMessageList(folder, isRead, startDate, endDate, sortDescending, maxResults, isDownloaded);
                // Logs the element count, treating a null array as 0, so an empty answer and a
                // null answer look the same in the log.
                log.DebugFormat("[wfUserApi: GetMessageList]Result: {0}", (res == null ? 0 : res.Length));
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: GetMessageList]Error: {0}", ex);

                #region catch specific errors

                // Only the two user codes get a specific string; every other code, including a bad
                // folder name if the SDK signals one, becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        errMsg = Global.INVALID_USER;
                        break;
                    default:
                        errMsg = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: GetMessageList]Error: {0}", ex);
                errMsg = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Throwing here gives both catch paths one shared exit. The original exceptions
                // are already handled, so nothing else is in flight when this one is raised. The
                // client receives a fault carrying only the status text, and res is never returned
                // on that path.
                if (!string.IsNullOrWhiteSpace(errMsg)) throw new Exception(errMsg);
            }

            //return.
            return res;
        }

        /// <summary>
        /// function to download a message as a document in byte[]
        /// </summary>
        /// <param name="messageID">message ID</param>
        /// <param name="deliveryNum">message delivery number, 0 means combining all deliveries</param>
        /// <param name="downloadType">message download type (a: outbound only, b: inbound with html, c: inbound with text)</param>
        /// <param name="startPageIndex">start of the first page to be downloaded</param>
        /// <param name="output">output of the downloaded document in byte[]</param>
        /// <returns>result (string)</returns>
        [OperationContract(Name = "DownloadMessageByte1")]
        public string DownloadMessageByte(
            string messageID,
            int deliveryNum,
            string downloadType,
            int startPageIndex,
            out byte[] output
            )
        {
            // Stays empty on success, so success is signalled by an empty string plus a filled
            // output, not by Global.OK. Any non-empty value is a status string.
            string result = string.Empty;
            // An out parameter must be assigned on every path; setting it to null first covers
            // both the parse failure and every exception path.
            output = null;

            try
            {
                // Begin and the raw message ID are logged before validation.
                log.Debug("[wfUserApi: DownloadMsgByte1]Begin");
                log.DebugFormat("[wfUserApi: DownloadMsgByte1]Message: {0}", messageID);

                // Only a successfully parsed value reaches the SDK.
                long msgID = 0;

                // The second SDK argument is true in the two message-ID overloads and false in the
                // two delivery-ID overloads. Here deliveryNum, downloadType and startPageIndex are
                // passed unchanged, with no page exclusions. output is assigned only if the call
                // returns, so it stays null when the SDK throws.
                if (long.TryParse(messageID, out msgID))
                {
                    //exec
                    output = sdkMgr.DownloadMessage(msgID, true, deliveryNum, downloadType, startPageIndex, null);
                }
                else
                {
                    // Parse failure: output stays null and INVALID_MESSAGE_ID is returned.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: DownloadMsgByte1]Error: {0}", ex);

                #region catch specific errors

                // Only the user codes and 5001001 (NOT_MESSAGE_OWNER) are mapped. 5001002 is not
                // listed, so a missing message is reported as INTERNAL_ERROR by this operation.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: DownloadMsgByte1]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the status on every path; on success this writes an empty value, not the
                // document bytes.
                log.DebugFormat("[wfUserApi: DownloadMsgByte1]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to download a message as a document in byte[]
        /// </summary>
        /// <param name="messageID">message ID</param>
        /// <param name="deliveryNum">message delivery number, 0 means combining all deliveries</param>
        /// <param name="downloadType">message download type (a: outbound only, b: inbound with html, c: inbound with text)</param>
        /// <param name="startPageIndex">start of the first page to be downloaded</param>
        /// <param name="excludePageList">table of pages number in ints to be excluded from the download</param>
        /// <param name="output">output of the downloaded document in byte[]</param>
        /// <returns>result (string)</returns>
        [OperationContract(Name = "DownloadMessageByte2")]
        public string DownloadMessageByte(
            string messageID,
            int deliveryNum,
            string downloadType,
            int startPageIndex,
            int[] excludePageList,
            out byte[] output
            )
        {
            // Empty on success; a non-empty value is a Global status string and means output is
            // null.
            string result = string.Empty;
            // Assigned first so the out parameter has a value on every exit path.
            output = null;

            try
            {
                // Begin and raw input are logged before parsing.
                log.Debug("[wfUserApi: DownloadMsgByte2]Begin");
                log.DebugFormat("[wfUserApi: DownloadMsgByte2]Message: {0}", messageID);

                // Receives the parsed message ID.
                long msgID = 0;

                // Identical to DownloadMessageByte1 except that excludePageList is forwarded as
                // received instead of null. Which page numbers are valid, and how duplicates are
                // handled, is decided by the SDK.
                if (long.TryParse(messageID, out msgID))
                {
                    //exec
                    output = sdkMgr.DownloadMessage(msgID, true, deliveryNum, downloadType, startPageIndex, excludePageList);
                }
                else
                {
                    // Parse failure leaves output null.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: DownloadMsgByte2]Error: {0}", ex);

                #region catch specific errors

                // Same narrow mapping as DownloadMessageByte1: user codes and not-owner;
                // everything else becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: DownloadMsgByte2]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the status on every path.
                log.DebugFormat("[wfUserApi: DownloadMsgByte2]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to download a message as a document in byte[]
        /// </summary>
        /// <param name="deliveryID">message delivery ID</param>
        /// <param name="downloadType">message download type (a: outbound only, b: inbound with html, c: inbound with text)</param>
        /// <param name="startPageIndex">start of the first page to be downloaded</param>
        /// <param name="output">output of the downloaded document in byte[]</param>
        /// <returns>result (string)</returns>
        [OperationContract(Name = "DownloadMessageByte3")]
        public string DownloadMessageByte(
            string deliveryID,
            string downloadType,
            int startPageIndex,
            out byte[] output
            )
        {
            // Empty on success; otherwise a status string, with output null.
            string result = string.Empty;
            // Gives the out parameter a value before anything can fail.
            output = null;

            try
            {
                // This overload is keyed by delivery rather than message, and the log label
                // reflects that.
                log.Debug("[wfUserApi: DownloadMsgByte3]Begin");
                log.DebugFormat("[wfUserApi: DownloadMsgByte3]Delivery: {0}", deliveryID);

                // Receives the parsed delivery ID.
                long delID = 0;

                // Passes false as the second argument and 0 as the delivery number, because the
                // delivery ID already names a single delivery. No pages are excluded.
                if (long.TryParse(deliveryID, out delID))
                {
                    //exec
                    output = sdkMgr.DownloadMessage(delID, false, 0, downloadType, startPageIndex, null);
                }
                else
                {
                    // A parse failure here reports INVALID_DELIVERY_ID rather than
                    // INVALID_MESSAGE_ID.
                    result = Global.INVALID_DELIVERY_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: DownloadMsgByte3]Error: {0}", ex);

                #region catch specific errors

                // The NOT_MESSAGE_OWNER string is used even though the input is a delivery ID.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: DownloadMsgByte3]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the status on every path.
                log.DebugFormat("[wfUserApi: DownloadMsgByte3]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to download a message as a document in byte[]
        /// </summary>
        /// <param name="deliveryID">message delivery ID</param>
        /// <param name="downloadType">message download type (a: outbound only, b: inbound with html, c: inbound with text)</param>
        /// <param name="startPageIndex">start of the first page to be downloaded</param>
        /// <param name="excludePageList">table of pages number in ints to be excluded from the download</param>
        /// <param name="output">output of the downloaded document in byte[]</param>
        /// <returns>result (string)</returns>
        [OperationContract(Name = "DownloadMessageByte4")]
        public string DownloadMessageByte(
            string deliveryID,
            string downloadType,
            int startPageIndex,
            int[] excludePageList,
            out byte[] output
            )
        {
            // Empty on success; a status string otherwise, with output null.
            string result = string.Empty;
            // The out parameter is assigned up front so every exit path leaves it defined.
            output = null;

            try
            {
                // Begin and the raw delivery ID are logged.
                log.Debug("[wfUserApi: DownloadMsgByte4]Begin");
                log.DebugFormat("[wfUserApi: DownloadMsgByte4]Delivery: {0}", deliveryID);

                // Receives the parsed delivery ID.
                long delID = 0;

                // Same as DownloadMessageByte3 but forwards excludePageList unchanged.
                if (long.TryParse(deliveryID, out delID))
                {
                    //exec
                    output = sdkMgr.DownloadMessage(delID, false, 0, downloadType, startPageIndex, excludePageList);
                }
                else
                {
                    // Parse failure returns INVALID_DELIVERY_ID and leaves output null.
                    result = Global.INVALID_DELIVERY_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: DownloadMsgByte4]Error: {0}", ex);

                #region catch specific errors

                // User codes and not-owner only; any other FXC code becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: DownloadMsgByte4]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the status on every path.
                log.DebugFormat("[wfUserApi: DownloadMsgByte4]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to mark a message as read
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string MarkMsgAsRead(
            string msgID
            )
        {
            // OK unless parsing fails or the SDK throws.
            string result = Global.OK;

            try
            {
                // Input is logged before validation.
                log.Debug("[wfUserApi: MarkMsgAsRead]Begin");
                log.DebugFormat("[wfUserApi: MarkMsgAsRead]Message: {0}", msgID);

                // Only a parsed ID is forwarded.
                long messageID = 0;

                // Calls MarkMessage with code 2. MarkMsgAsUnread passes 3 and MarkMsgAsDownloaded
                // passes 1 to the same SDK method, so the code is the only thing that tells the
                // three operations apart.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    sdkMgr.MarkMessage(messageID, 2);
                }
                else
                {
                    // Parse failure: no SDK call, INVALID_MESSAGE_ID returned.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: MarkMsgAsRead]Error: {0}", ex);

                #region catch specific errors

                // User, owner and not-found codes are mapped; all others become INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: MarkMsgAsRead]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs OK or the status string.
                log.DebugFormat("[wfUserApi: MarkMsgAsRead]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to mark a message as unread
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string MarkMsgAsUnread(
            string msgID
            )
        {
            // OK unless parsing fails or the SDK throws.
            string result = Global.OK;

            try
            {
                // Input is logged before validation.
                log.Debug("[wfUserApi: MarkMsgAsUnread]Begin");
                log.DebugFormat("[wfUserApi: MarkMsgAsUnread]Message: {0}", msgID);

                // Only a parsed ID reaches the SDK.
                long messageID = 0;

                // Same SDK call as MarkMsgAsRead, with code 3 instead of 2.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    sdkMgr.MarkMessage(messageID, 3);
                }
                else
                {
                    // Parse failure returns INVALID_MESSAGE_ID.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: MarkMsgAsUnread]Error: {0}", ex);

                #region catch specific errors

                // Same mapping as MarkMsgAsRead.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: MarkMsgAsUnread]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the outcome on every path.
                log.DebugFormat("[wfUserApi: MarkMsgAsUnread]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to check whether a message is read or not
        /// </summary>
        /// <param name="msgID">message ID</param>
        [OperationContract]
        public string IsMessageRead(
            string msgID
            )
        {
            // Holds the SDK answer converted with ToString on success, or a status string.
            string result = string.Empty;
            try
            {
                // Input is logged before validation.
                log.Debug("[wfUserApi: IsMessageRead]Begin");
                log.DebugFormat("[wfUserApi: IsMessageRead]Message: {0}", msgID);

                // Only the parsed value is used.
                long messageID = 0;

                // A successful parse passes the ID to IsMessageRead and returns its answer as
                // text; the result is not compared with or mapped to any Global constant.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    result = sdkMgr.IsMessageRead(messageID).ToString();
                }
                else
                {
                    // Parse failure returns INVALID_MESSAGE_ID with no SDK call.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: IsMessageRead]Error: {0}", ex);

                #region catch specific errors

                // User, owner and not-found codes are mapped; others become INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: IsMessageRead]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the text returned to the client.
                log.DebugFormat("[wfUserApi: IsMessageRead]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to mark a message as downloaded
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string MarkMsgAsDownloaded(
            string msgID
            )
        {
            // OK unless parsing fails or the SDK throws.
            string result = Global.OK;

            try
            {
                // Input is logged before validation.
                log.Debug("[wfUserApi: MarkMsgAsDownloaded]Begin");
                log.DebugFormat("[wfUserApi: MarkMsgAsDownloaded]Message: {0}", msgID);

                // Only the parsed ID is forwarded.
                long messageID = 0;

                // Same SDK method as the read and unread operations, with code 1.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    sdkMgr.MarkMessage(messageID, 1);
                }
                else
                {
                    // Parse failure returns INVALID_MESSAGE_ID.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: MarkMsgAsDownloaded]Error: {0}", ex);

                #region catch specific errors

                // Same mapping as the other mark operations.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: MarkMsgAsDownloaded]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the outcome on every path.
                log.DebugFormat("[wfUserApi: MarkMsgAsDownloaded]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to get a list of message tracking
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <returns>MsgTracking type</returns>
        [OperationContract]
        public MsgTracking[] GetTrackRecords(
            string msgID
            )
        {
            // Returned only when errMsg stays blank; otherwise the method ends by throwing.
            MsgTracking[] res = null;
            // Non-blank after a parse failure or a caught exception, which makes the finally block
            // throw.
            string errMsg = string.Empty;

            try
            {
                // Begin and raw input are logged before parsing.
                log.Debug("[wfUserApi: GetTrackRecords]Begin");
                log.DebugFormat("[wfUserApi: GetTrackRecords]MessageID: {0}", msgID);

                // Only a parsed value reaches the SDK.
                long messageID = 0;

                // On success, res is whatever array the SDK returns, possibly null or empty.
                // Unlike the string-returning operations, a parse failure here ends in a thrown
                // fault rather than a returned status.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    res = sdkMgr.GetTrackRecords(messageID);
                }
                else
                {
                    // The invalid-ID status becomes the message of the exception thrown in
                    // finally.
                    errMsg = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: GetTrackRecords]Error: {0}", ex);

                #region catch specific errors

                // Maps the user, not-found and not-owner codes; the order of the cases does not
                // affect the result.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        errMsg = Global.INVALID_USER;
                        break;
                    case 5001002:
                        errMsg = Global.MESSAGE_NOT_FOUND;
                        break;
                    case 5001001:
                        errMsg = Global.NOT_MESSAGE_OWNER;
                        break;
                    default:
                        errMsg = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: GetTrackRecords]Error: {0}", ex);
                errMsg = Global.INTERNAL_ERROR;
            }
            finally
            {
                // End is logged before the possible throw, so it appears for failed calls too.
                log.Debug("[wfUserApi: GetTrackRecords]End");
                // Raises a plain Exception whose message is the status string; the client gets it
                // as a fault.
                if (!string.IsNullOrWhiteSpace(errMsg)) throw new Exception(errMsg);
            }

            //return.
            return res;
        }

        /// <summary>
        /// function to update a message tracking
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <param name="trackID">message tracking ID</param>
        /// <param name="trackValue">message tracking value</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string UpdateTrackRecord(
            string msgID,
            long trackID,
            string trackValue
            )
        {
            // OK unless parsing fails or the SDK throws.
            string result = Global.OK;

            try
            {
                // Only the message ID is logged, not the track ID or value.
                log.Debug("[wfUserApi: UpdateTrackRecord]Begin");
                log.DebugFormat("[wfUserApi: UpdateTrackRecord]MessageID: {0}", msgID);

                // Only the parsed message ID reaches the SDK.
                long messageID = 0;

                // trackID and trackValue are forwarded unchecked, so whether the track belongs to
                // the message and whether the value is acceptable is decided by the SDK.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    sdkMgr.UpdateTrackRecord(messageID, trackID, trackValue);
                }
                else
                {
                    // Parse failure returns INVALID_MESSAGE_ID without updating anything.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: UpdateTrackRecord]Error: {0}", ex);

                #region catch specific errors

                // The same three message codes as GetTrackRecords, returned here as strings
                // instead of thrown.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: UpdateTrackRecord]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Result and End are both logged on every path.
                log.DebugFormat("[wfUserApi: UpdateTrackRecord]Result: {0}", result);
                log.Debug("[wfUserApi: UpdateTrackRecord]End");
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to move a message to another folder
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <param name="newFolderName">destination folder name</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string MoveMessage(
            string msgID,
            string newFolderName
            )
        {
            // OK unless parsing fails or the SDK throws.
            string result = Global.OK;

            try
            {
                // The message ID and the destination folder are both logged before validation.
                log.Debug("[wfUserApi: MoveMessage]Begin");
                log.DebugFormat("[wfUserApi: MoveMessage]MessageID: {0}", msgID);
                log.DebugFormat("[wfUserApi: MoveMessage]Folder Name: {0}", newFolderName);

                // Only the parsed ID is forwarded.
                long messageID = 0;

                // The folder name is passed as received; whether it exists is checked by the SDK
                // and reported through code 5001007.
                if (long.TryParse(msgID, out messageID))
                {
                    //exec
                    sdkMgr.MoveMessage(messageID, newFolderName);
                }
                else
                {
                    // Parse failure returns INVALID_MESSAGE_ID without moving anything.
                    result = Global.INVALID_MESSAGE_ID;
                }
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: MoveMessage]Error: {0}", ex);

                #region catch specific errors

                // This operation has the widest mapping: user, not-found and not-owner codes, plus
                // 5001007 (FOLDER_NOT_FOUND) and 5001003 (MESSAGE_IN_PROCESS).
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 5001002:
                        result = Global.MESSAGE_NOT_FOUND;
                        break;
                    case 5001001:
                        result = Global.NOT_MESSAGE_OWNER;
                        break;
                    case 5001007:
                        result = Global.FOLDER_NOT_FOUND;
                        break;
                    case 5001003:
                        result = Global.MESSAGE_IN_PROCESS;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: MoveMessage]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Result and End are logged on every path.
                log.DebugFormat("[wfUserApi: MoveMessage]Result: {0}", result);
                log.Debug("[wfUserApi: MoveMessage]End");
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to get message folders
        /// </summary>
        /// <returns>an array of Folder Names</returns>
        [OperationContract]
        public string[] GetMsgFolders()
        {
            // Returned only when no error was recorded; may be null if the SDK returns null.
            string[] folderList = null;
            // A non-blank value makes the finally block throw instead of returning folderList.
            string errMsg = string.Empty;

            try
            {
                // The call takes no arguments, so the folders returned depend only on the user the
                // manager was built for.
                log.Debug("[wfUserApi: GetMsgFolders]Begin");
                //get
                folderList = sdkMgr.GetMsgFolders();
                // Logs the count, with null counted as 0.
                log.DebugFormat("[wfUserApi: GetMsgFolders]Result: {0}", (folderList == null ? 0 : folderList.Length));
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: GetMsgFolders]Error: {0}", ex);

                #region catch specific errors

                // Only the two user codes are mapped; anything else becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        errMsg = Global.INVALID_USER;
                        break;
                    default:
                        errMsg = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: GetMsgFolders]Error: {0}", ex);
                errMsg = Global.INTERNAL_ERROR;
            }
            finally
            {
                // End is logged before the possible throw.
                log.Debug("[wfUserApi: GetMsgFolders]End");
                // Turns the recorded status into a fault for the client.
                if (!string.IsNullOrWhiteSpace(errMsg)) throw new Exception(errMsg);
            }

            //return.
            return folderList;
        }

        #endregion

        #region ADDRESS BOOK request functions

        /// <summary>
        /// function to create an address book
        /// </summary>
        /// <param name="addrBookName">address book name</param>
        /// <returns>addressbook id (string)</returns>
        [OperationContract]
        public string CreateAddressBook(
            string addrBookName
            )
        {
            // Holds the new address book ID as text on success, otherwise a status string.
            string result = string.Empty;

            try
            {
                // The name is not logged or checked here; it goes straight to the SDK, and the
                // returned ID is turned into text.
                log.Debug("[wfUserApi: CreateAB]Begin");
                result = sdkMgr.CreateAddrBook(addrBookName).ToString();
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: CreateAB]Error: {0}", ex);

                #region catch specific errors

                // Only the two user codes are mapped; errors such as a duplicate name, if the SDK
                // raises them, become INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: CreateAB]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the ID or status on every path.
                log.DebugFormat("[wfUserApi: CreateAB]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to update an address book details
        /// </summary>
        /// <param name="addrBookID">address book sid</param>
        /// <param name="addrBookName">new address book name</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string UpdateAddressBook(
            int addrBookID,
            string addrBookName
            )
        {
            // OK unless the SDK throws; this operation has no parse step because the ID arrives as
            // an int.
            string result = Global.OK;

            try
            {
                // Only the address book ID is logged, not the new name.
                log.Debug("[wfUserApi: UpdateAB]Begin");
                log.DebugFormat("[wfUserApi: UpdateAB]AB: {0}", addrBookID);

                // Ownership and existence of the address book are checked only by the SDK; this
                // layer maps only user errors.
                sdkMgr.UpdateAddrBook(addrBookID, addrBookName);
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: UpdateAB]Error: {0}", ex);

                #region catch specific errors

                // Any code other than the two user codes becomes INTERNAL_ERROR, so a missing
                // address book is not reported separately here.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: UpdateAB]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the outcome on every path.
                log.DebugFormat("[wfUserApi: UpdateAB]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to delete an address book
        /// </summary>
        /// <param name="addrBookID">address book sid</param>
        /// <returns>result (string)</returns>
        [OperationContract]
        public string DeleteAddressBook(
            int addrBookID
            )
        {
            // OK unless the SDK throws.
            string result = Global.OK;

            try
            {
                // Begin and the address book ID are logged.
                log.Debug("[wfUserApi: DeleteAB]Begin");
                log.DebugFormat("[wfUserApi: DeleteAB]AB: {0}", addrBookID);

                // What happens to the contacts inside the book is decided by the SDK.
                sdkMgr.DeleteAddrBook(addrBookID);
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: DeleteAB]Error: {0}", ex);

                #region catch specific errors

                // Only the user codes are mapped; all others become INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: DeleteAB]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the outcome on every path.
                log.DebugFormat("[wfUserApi: DeleteAB]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to get a list of address book for a user that has been successfully authenticated
        /// </summary>
        /// <returns>list of address book IDs</returns>
        [OperationContract]
        public string[] GetAddressBookList()
        {
            // Returned when no error occurred; may be null if the SDK returns null.
            string[] addrList = null;
            // A non-blank value makes the finally block throw.
            string errMsg = string.Empty;

            try
            {
                // Takes no arguments; the list comes from the manager's user context.
                log.Debug("[wfUserApi: GetABList]Begin");
                //get
                addrList = sdkMgr.GetAddressBookList();
                // Logs the count, with null counted as 0.
                log.DebugFormat("[wfUserApi: GetABList]Result: {0}", (addrList == null ? 0 : addrList.Length));
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: GetABList]Error: {0}", ex);

                #region catch specific errors

                // Only user codes are mapped; all others become INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        errMsg = Global.INVALID_USER;
                        break;
                    default:
                        errMsg = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: GetABList]Error: {0}", ex);
                errMsg = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Unlike GetMsgFolders, no End line is logged before this throw.
                if (!string.IsNullOrWhiteSpace(errMsg)) throw new Exception(errMsg);
            }

            //return.
            return addrList;
        }

        #endregion

        #region CONTACT request functions

        /// <summary>
        /// function to create a contact
        /// </summary>
        /// <param name="addrBookID">dest.address book sid</param>
        /// <param name="displayName">display name</param>
        /// <param name="firstName">first name</param>
        /// <param name="middleName">middle name</param>
        /// <param name="lastName">last name</param>
        /// <param name="compName">company name</param>
        /// <param name="preferAddressType">preferred address type</param>
        /// <param name="visibility">visibility for the contact</param>
        /// <param name="description">descriptive details of the contact</param>
        /// <param name="notifyOnFailed">notification for failed delivery</param>
        /// <param name="notifyOnSuccess">notification for successful delivery</param>
        /// <param name="addressList">set of available address for the contact</param>
        /// <returns>string</returns>
        [OperationContract]
        public string CreateContact(
            int addrBookID,
            string displayName,
            string firstName,
            string middleName,
            string lastName,
            string compName,
            AddressType preferAddressType,
            int visibility,
            string description,
            bool notifyOnFailed,
            bool notifyOnSuccess,
            List<AddressDetail> addressList
            )
        {
            // Holds the new contact ID as text, or a status string.
            string result = string.Empty;

            try
            {
                // All twelve arguments are forwarded in the same order as this operation's
                // parameters, addressList included, without validation here.
                log.Debug("[wfUserApi: CreateContact]Begin");

                result = sdkMgr.CreateContact(
                    addrBookID, 
                    displayName, 
                    firstName, 
                    middleName, 
                    lastName, 
                    compName, 
                    preferAddressType, 
                    visibility, 
                    description, 
                    notifyOnFailed, 
                    notifyOnSuccess, 
                    addressList).ToString();
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: CreateContact]Error: {0}", ex);

                #region catch specific errors

                // Only user codes are mapped; a bad address book ID or address data surfaces as
                // INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: CreateContact]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the ID or status on every path.
                log.DebugFormat("[wfUserApi: CreateContact]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to update a contact, only those contacts belonged to the user can be updated
        /// </summary>
        /// <param name="contactID">contact SID</param>
        /// <param name="displayName">display name</param>
        /// <param name="firstName">first name</param>
        /// <param name="middleName">middle name</param>
        /// <param name="lastName">last name</param>
        /// <param name="compName">company name</param>
        /// <param name="preferAddressType">preferred address type</param>
        /// <param name="visibility">visibility for the contact</param>
        /// <param name="description">descriptive details of the contact</param>
        /// <param name="notifyOnFailed">notification for failed delivery</param>
        /// <param name="notifyOnSuccess">notification for successful delivery</param>
        /// <param name="addressList">set of available address for the contact</param>
        /// <returns>string</returns>
        [OperationContract]
        public string UpdateContact(
            long contactID,
            string displayName,
            string firstName,
            string middleName,
            string lastName,
            string compName,
            AddressType preferAddressType,
            int visibility,
            string description,
            bool notifyOnFailed,
            bool notifyOnSuccess,
            List<AddressDetail> addressList
            )
        {
            // OK unless the SDK throws.
            string result = Global.OK;

            try
            {
                // Only the contact ID is logged, not the personal details being written.
                log.Debug("[wfUserApi: UpdateContact]Begin");
                log.DebugFormat("[wfUserApi: UpdateContact]Contact: {0}", contactID);

                // The fields are forwarded in parameter order; addressList is passed as received,
                // so how null is treated is up to the SDK.
                sdkMgr.UpdateContact(
                    contactID,
                    displayName,
                    firstName,
                    middleName,
                    lastName,
                    compName,
                    preferAddressType,
                    visibility,
                    description,
                    notifyOnFailed,
                    notifyOnSuccess,
                    addressList);
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: UpdateContact]Error: {0}", ex);

                #region catch specific errors

                // Only user codes are mapped; unlike GetContactDetails, 9000001 is not listed and
                // would become INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: UpdateContact]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the outcome on every path.
                log.DebugFormat("[wfUserApi: UpdateContact]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to delete a contact, only those contacts belonged to the user can be deleted
        /// </summary>
        /// <param name="contactID">contact SID</param>
        /// <returns>string</returns>
        [OperationContract]
        public string DeleteContact(
           long contactID
           )
        {
            // OK unless the SDK throws.
            string result = Global.OK;

            try
            {
                // Begin and the contact ID are logged.
                log.Debug("[wfUserApi: DeleteContact]Begin");
                log.DebugFormat("[wfUserApi: DeleteContact]Contact: {0}", contactID);

                //exec
                sdkMgr.DeleteContact(contactID);
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: DeleteContact]Error: {0}", ex);

                #region catch specific errors

                // Only user codes are mapped; all other codes become INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: DeleteContact]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the outcome on every path.
                log.DebugFormat("[wfUserApi: DeleteContact]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to move a list of contacts to another address book, 
        /// only those contacts belonged to the user can be moved
        /// </summary>
        /// <param name="contactList">list of contacts</param>
        /// <param name="addrBookID">dest. address book sid</param>
        /// <returns>string</returns>
        [OperationContract]
        public string MoveContactList(
            List<long> contactList,
            int addrBookID
            )
        {
            // OK unless the SDK throws; one failure anywhere in the move is reported as a single
            // status for the whole list.
            string result = Global.OK;

            try
            {
                // Neither the contact IDs nor the destination are logged, so only the outcome
                // identifies the call.
                log.Debug("[wfUserApi: MoveContactList]Begin");

                // The whole list goes to the SDK in one call; whether a partial failure leaves
                // some contacts moved depends on the SDK.
                sdkMgr.MoveContact(contactList, addrBookID);
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: MoveContactList]Error: {0}", ex);

                #region catch specific errors

                // Only user codes are mapped; all others become INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: MoveContactList]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the outcome on every path.
                log.DebugFormat("[wfUserApi: MoveContactList]Result: {0}", result);
            }

            //return.
            return result;
        }

        /// <summary>
        /// function to get a list of contacts belonged to a particular address book
        /// </summary>
        /// <param name="addrBookID">address book sid</param>
        /// <returns>list of contact IDs</returns>
        [OperationContract]
        public string[] GetContactList(
            int addrBookID
            )
        {
            // Returned only when no error was recorded; may be null if the SDK returns null.
            string[] contactList = null;
            // A non-blank value makes the finally block throw.
            string errMsg = string.Empty;

            try
            {
                // Begin and the address book ID are logged.
                log.Debug("[wfUserApi: GetContactList]Begin");
                    log.DebugFormat("[wfUserApi: GetContactList]AB: {0}", addrBookID);

                //get
                contactList = sdkMgr.GetContactList(addrBookID);
                // Logs the count, with null counted as 0.
                log.DebugFormat("[wfUserApi: GetContactList]Result: {0}", (contactList == null ? 0 : contactList.Length));
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: GetContactList]Error: {0}", ex);

                #region catch specific errors

                // Only user codes are mapped; all others become INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        errMsg = Global.INVALID_USER;
                        break;
                    default:
                        errMsg = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: GetContactList]Error: {0}", ex);
                errMsg = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Raises the recorded status as a fault; contactList is returned only when no
                // error was recorded.
                if (!string.IsNullOrWhiteSpace(errMsg)) throw new Exception(errMsg);
            }

            //return.
            return contactList;
        }

        /// <summary>
        /// function to get the contact details
        /// </summary>
        /// <param name="contactID">contact SID</param>
        /// <returns>tabular contact details: Key=Value&</returns>
        [OperationContract]
        public string GetContactDetails(
           long contactID
           )
        {
            // Holds the SDK's details text on success, or a status string.
            string result = string.Empty;

            try
            {
                // Begin and the contact ID are logged.
                log.Debug("[wfUserApi: GetContactDetails]Begin");
                log.DebugFormat("[wfUserApi: GetContactDetails]Contact: {0}", contactID);
                //get
                result = sdkMgr.GetContactDetails(contactID);
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: GetContactDetails]Error: {0}", ex);

                #region catch specific errors

                // The only operation that maps 9000001, reporting it as CONTACT_NOT_FOUND.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = Global.INVALID_USER;
                        break;
                    case 9000001:
                        result = Global.CONTACT_NOT_FOUND;
                        break;
                    default:
                        result = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Unexpected exception types become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: GetContactDetails]Error: {0}", ex);
                result = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Logs the full details text on success, not only a status.
                log.DebugFormat("[wfUserApi: GetContactDetails]Result: {0}", result);
            }

            //return.
            return result;
        }

        #endregion

        /// <summary>
        /// function to get a list of cover page names
        /// </summary>
        /// <returns>list of cover page names</returns>
        [OperationContract]
        public string[] GetCoverPageList()
        {
            // Returned when no error occurred; may be null if the SDK returns null.
            string[] coverPageList = null;
            // A non-blank value makes the finally block throw.
            string errMsg = string.Empty;

            try
            {
                // Takes no arguments; the list comes from the manager's user context.
                log.Debug("[wfUserApi: GetCoverPageList]Begin");
                //get
                coverPageList = sdkMgr.GetCoverPageList();
                // Logs the count, with null counted as 0.
                log.DebugFormat("[wfUserApi: GetCoverPageList]Result: {0}", (coverPageList == null ? 0 : coverPageList.Length));
            }
            catch (FXC3.FXCException ex)
            {
                // Logs the full exception before mapping.
                log.ErrorFormat("[wfUserApi: GetCoverPageList]Error: {0}", ex);

                #region catch specific errors

                switch (ex.ErrorCode)
                {
                    //all catched use the same mesage for security purposes
                    case 1000003:
                    // Unlike the other list operations, 1000003 is also mapped to INVALID_USER
                    // here.
                    case 1001001:
                    case 5000001:
                        errMsg = Global.INVALID_USER;
                        break;
                    // Any other code becomes INTERNAL_ERROR.
                    default:
                        errMsg = Global.INTERNAL_ERROR;
                        break;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Non-FXC exceptions become INTERNAL_ERROR.
                log.ErrorFormat("[wfUserApi: GetCoverPageList]Error: {0}", ex);
                errMsg = Global.INTERNAL_ERROR;
            }
            finally
            {
                // Turns the recorded status into a fault; no End line is logged first.
                if (!string.IsNullOrWhiteSpace(errMsg)) throw new Exception(errMsg);
            }

            //return.
            return coverPageList;
        }

    }
}
