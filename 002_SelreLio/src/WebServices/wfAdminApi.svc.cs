/*
 * Runs a per-call WCF admin service whose operations manage users, inbound fax routing rules, the
 * domain list and per-user fax settings. Each operation forwards its request to an ISDKManager
 * that the constructor builds from the caller's remote IP address and Global.connStr. Every
 * instance creates its own manager, so the static logger is the only state shared between
 * requests. Operations that return a string turn SDK failures into fixed code names such as
 * INVALID_USER or INTERNAL_ERROR and return them in place of a result. Operations that return
 * arrays throw an Exception whose message is that code name instead. Before each manager call,
 * enum arguments are translated into the integers or SDK enum values the manager expects, either
 * with inline conditionals or through GetConditionType.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;

using log4net;
using FXC3.BP;
using FXC3.BP.IF;
using FXC3.BP.IF.Dir;

namespace SelreLio.WebServices
{
    /// <summary>
    /// PerCall instancing creates a new wfAdminApi for every request, so a constructor runs, and a
    /// manager is created, on each call. Allowed compatibility lets the service run with or without
    /// ASP.NET compatibility mode.
    /// </summary>
    [ServiceContract(Namespace = "http://welsarixserver/services/wf/api")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class wfAdminApi
    {
        /// <summary>
        /// Shared by all instances. Each message carries a "[wfAdminApi: Operation]" prefix so log
        /// lines from the many operations can be told apart.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(wfAdminApi));
        /// <summary>
        /// Assigned once by whichever constructor runs. Every operation dereferences it without a
        /// null check, so any new constructor must set it before an operation can run.
        /// </summary>
        ISDKManager sdkMgr;

        /// <summary>
        /// Stays 0 unless the credential constructor ran, because only that path copies
        /// sdkMgr.AuthenticatedUID into it.
        /// </summary>
        private Int64 _AuthenticatedUserID = 0;
        /// <summary>
        /// The caller's remote address, read from the incoming message and passed to both
        /// CreateSDKMgr overloads.
        /// </summary>
        private string _IPAddress = string.Empty;

        /// <summary>
        /// Reads the caller's address from OperationContext.Current, which is null outside a
        /// service operation dispatch, so this constructor only works while a request is being
        /// handled. It creates the manager from the address and connection string alone, with no
        /// user name or password, and leaves _AuthenticatedUserID at 0.
        /// </summary>
        public wfAdminApi()
        {
            OperationContext context = OperationContext.Current;
            MessageProperties messageProperties = context.IncomingMessageProperties;
            // The cast assumes the transport put a RemoteEndpointMessageProperty into the incoming
            // message properties, because its Address is read on the next line without a check.
            RemoteEndpointMessageProperty endpointProperty = (RemoteEndpointMessageProperty)messageProperties[RemoteEndpointMessageProperty.Name];
            this._IPAddress = endpointProperty.Address;

            // Binds the manager to this caller's IP and the global connection string. Every later
            // operation uses this manager, so its identity rules apply to the whole request.
            sdkMgr = ProviderBP.CreateSDKMgr(_IPAddress, Global.connStr);
        }

        /// <summary>
        /// Reads the address the same way as the parameterless constructor, then authenticates
        /// through the credential overload of CreateSDKMgr. The user name and IP are logged at
        /// debug level but the password is not. If CreateSDKMgr throws, the exception leaves the
        /// constructor and no instance is produced.
        /// </summary>
        public wfAdminApi(string userName, string password)
        {
            OperationContext context = OperationContext.Current;
            MessageProperties messageProperties = context.IncomingMessageProperties;
            RemoteEndpointMessageProperty endpointProperty = (RemoteEndpointMessageProperty)messageProperties[RemoteEndpointMessageProperty.Name];

            this._IPAddress = endpointProperty.Address;
            log.Debug("[wfAdminApi]initialize");
            log.DebugFormat("[wfAdminApi]IpAddress: {0}", _IPAddress);
            log.DebugFormat("[wfAdminApi]UserName: {0}", userName);

            sdkMgr = ProviderBP.CreateSDKMgr(userName, password, _IPAddress, Global.connStr);
            // Must follow the manager's creation, since the ID comes from the manager's
            // authenticated user. An instance built through the parameterless constructor never
            // reaches this line.
            _AuthenticatedUserID = sdkMgr.AuthenticatedUID;

            log.DebugFormat("[wfAdminApi]UserID: {0}", _AuthenticatedUserID);
        }

        /// <summary>
        /// Read-only view of _AuthenticatedUserID. It returns 0 when the instance came from the
        /// parameterless constructor.
        /// </summary>
        [DataMember]
        public Int64 AuthenticatedUserID
        {
            get { return _AuthenticatedUserID; }
        }

        #region users

        /// <summary>
        /// Exposed as CreateNewUser because CreateUser is overloaded, and WCF needs a unique
        /// operation name for each method in a contract. It passes empty strings for the two
        /// trailing arguments that the extended overload fills from callerID and csid. On success
        /// it returns the manager's result converted with ToString. On failure it returns a code
        /// name, so a caller tells the outcomes apart by comparing with those names.
        /// </summary>
        [OperationContract(Name = "CreateNewUser")]
        public string CreateUser(string domainName, 
                                string userName, 
                                string password, 
                                Role role, 
                                bool isExternalAuth, 
                                bool isActive, 
                                string displayName, 
                                string firstName, 
                                string middleName, 
                                string lastName, 
                                string companyName, 
                                FXC3.Entity.Sdk.AddressType preferAddrType, 
                                string desc, 
                                FXC3.Entity.Sdk.AddressDetail[] addressList)
        {
            string result = string.Empty;

            try
            {
                log.Debug("[wfAdminApi: CreateUser]Begin");

                // Role maps to the manager's integer codes: SystemAdmin is 1, DomainAdmin is 2 and
                // SuperUser is 3. Any other value, including an undefined enum number, becomes 4.
                // For example Role.DomainAdmin fails the first test, matches the second and passes
                // 2. preferAddrType is already the SDK enum here, so it is forwarded without
                // translation.
                result = sdkMgr.CreateUser(domainName, 
                                userName, 
                                password, 
                                role == Role.SystemAdmin ? 1 : role == Role.DomainAdmin ? 2 : role == Role.SuperUser ? 3 : 4, 
                                isExternalAuth, 
                                isActive, displayName, 
                                firstName, 
                                middleName, 
                                lastName, 
                                companyName, 
                                preferAddrType, 
                                desc, 
                                addressList, 
                                string.Empty, string.Empty).ToString();
            }
            catch (FXC3.FXCException ex)
            {
                // Only two SDK error codes get their own names here, 5000002 as INVALID_ADMIN and
                // 2000002 as NON_ADMIN_ROLE. Every other FXC error code becomes INTERNAL_ERROR.
                switch (ex.ErrorCode)
                {
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions that are not FXCException are logged in full and reduced to
                // INTERNAL_ERROR, so a caller never sees the exception itself.
                log.ErrorFormat("[wfAdminApi: CreateUser]Exception throw: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                // Runs on both paths, so the debug log holds either the manager's result or the
                // mapped code name.
                log.DebugFormat("[wfAdminApi: CreateUser]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Exposed as CreateNewUserExtended. It behaves the same as CreateNewUser but forwards
        /// callerID and csid as the last two manager arguments, in that order, instead of empty
        /// strings. Unlike CreateNewUser, it logs FXC exceptions before mapping them.
        /// </summary>
        [OperationContract(Name = "CreateNewUserExtended")]
        public string CreateUser(string domainName,
                                string userName,
                                string password,
                                Role role,
                                bool isExternalAuth,
                                bool isActive,
                                string displayName,
                                string firstName,
                                string middleName,
                                string lastName,
                                string companyName,
                                FXC3.Entity.Sdk.AddressType preferAddrType,
                                string desc,
                                FXC3.Entity.Sdk.AddressDetail[] addressList,
                                string callerID,
                                string csid)
        {
            string result = string.Empty;

            try
            {
                log.Debug("[wfAdminApi: CreateUserExtended]Begin");

                // Uses the same Role-to-integer mapping as CreateNewUser, for example SuperUser
                // becomes 3. callerID is placed before csid, which is the reverse of how the
                // parameters appear in the UpdateUser-Extra operation.
                result = sdkMgr.CreateUser(domainName,
                                userName,
                                password,
                                role == Role.SystemAdmin ? 1 : role == Role.DomainAdmin ? 2 : role == Role.SuperUser ? 3 : 4,
                                isExternalAuth,
                                isActive, displayName,
                                firstName,
                                middleName,
                                lastName,
                                companyName,
                                preferAddrType,
                                desc,
                                addressList,
                                callerID,
                                csid).ToString();
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: CreateUserExtended]Error: {0}", ex);
                switch (ex.ErrorCode)
                {
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: CreateUserExtended]Error: {0}", ex);

                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: CreateUserExtended]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Exposed as UpdateUserBasic-1. It updates a user's role, flags, names, address list and
        /// preferred address type, and passes null for the configuration argument. The result
        /// starts as "OK" and is replaced only when an exception is caught, so any normal return
        /// from the manager reports OK.
        /// </summary>
        [OperationContract(Name = "UpdateUserBasic-1")]
        public string UpdateUser(Int64 userID,
                                Role role,
                                bool isExternalAuth,
                                bool isActive,
                                string displayName,
                                string firstName,
                                string middleName,
                                string lastName,
                                string companyName,
                                AddressType preferAddrType,
                                string desc,
                                FXC3.Entity.Sdk.AddressDetail[] addressList)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfAdminApi: UpdateUserBasic]Begin");
                log.DebugFormat("[wfAdminApi: UpdateUserBasic]User: {0}", userID);

                // This overload's AddressType is not the SDK enum, so it is translated: Email
                // becomes SDK Email, Fax becomes SDK Fax, and any other value becomes SDK None.
                // For example, passing Fax yields FXC3.Entity.Sdk.AddressType.Fax. The role goes
                // through the same 1 to 4 mapping as in CreateUser.
                sdkMgr.UpdateUser(userID, 
                                role == Role.SystemAdmin ? 1 : role == Role.DomainAdmin ? 2 : role == Role.SuperUser ? 3 : 4,
                                isExternalAuth, 
                                isActive,
                                displayName, 
                                firstName, 
                                middleName, 
                                lastName, 
                                companyName, 
                                preferAddrType == AddressType.Email ? FXC3.Entity.Sdk.AddressType.Email : preferAddrType == AddressType.Fax ? FXC3.Entity.Sdk.AddressType.Fax : FXC3.Entity.Sdk.AddressType.None,
                                desc, 
                                addressList, 
                                null);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: UpdateUserBasic]Error: {0}", ex);
                switch (ex.ErrorCode)
                {
                    // Two different SDK codes, 1001001 and 5000001, both report INVALID_USER.
                    // Update and user operations also map 5000003 to ADMIN_NOT_ALLOW, which the
                    // create operations do not distinguish.
                    case 1001001:
                    case 5000001:
                        result = "INVALID_USER";
                        break;
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: UpdateUserBasic]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: UpdateUserBasic]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Exposed as UpdateUser-Extra. It performs the same update as UpdateUserBasic-1, but first
        /// turns the localCSID and callerID strings into named UserConfig entries for the manager.
        /// </summary>
        [OperationContract(Name = "UpdateUser-Extra")]
        public string UpdateUser(Int64 userID,
                                Role role,
                                bool isExternalAuth,
                                bool isActive,
                                string displayName,
                                string firstName,
                                string middleName,
                                string lastName,
                                string companyName,
                                AddressType preferAddrType,
                                string desc,
                                FXC3.Entity.Sdk.AddressDetail[] addressList,
                                string localCSID,
                                string callerID)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfAdminApi: UpdateUserExtra]Begin");
                log.DebugFormat("[wfAdminApi: UpdateUserExtra]User: {0}", userID);

                // Collects only the settings the caller actually supplied, so blank values never
                // reach the manager as entries.
                List<FXC3.Entity.Sdk.UserConfig> configList = new List<FXC3.Entity.Sdk.UserConfig>();

                // Adds an entry only for a value that is neither null nor whitespace. For example,
                // localCSID "12345" with callerID "  " yields a single FAX.SEND.LOCAL.CSID entry
                // holding 12345.
                if (!string.IsNullOrWhiteSpace(localCSID)) configList.Add(new FXC3.Entity.Sdk.UserConfig() { ConfigName = "FAX.SEND.LOCAL.CSID", ConfigValue = localCSID });
                if (!string.IsNullOrWhiteSpace(callerID)) configList.Add(new FXC3.Entity.Sdk.UserConfig() { ConfigName = "FAX.SEND.LOCAL.CALLER.ID", ConfigValue = callerID });

                // Sizing the array to the list count and copying gives a zero-length array when
                // both inputs are blank. The manager then receives an empty array rather than the
                // null that UpdateUserBasic-1 sends.
                FXC3.Entity.Sdk.UserConfig[] config = new FXC3.Entity.Sdk.UserConfig[configList.Count];
                configList.CopyTo(config);

                // Same role and address-type translations as the basic update. The only difference
                // is the config array built above.
                sdkMgr.UpdateUser(userID, 
                                role == Role.SystemAdmin ? 1 : role == Role.DomainAdmin ? 2 : role == Role.SuperUser ? 3 : 4,
                                isExternalAuth, 
                                isActive,
                                displayName, 
                                firstName, 
                                middleName, 
                                lastName, 
                                companyName, 
                                preferAddrType == AddressType.Email ? FXC3.Entity.Sdk.AddressType.Email : preferAddrType == AddressType.Fax ? FXC3.Entity.Sdk.AddressType.Fax : FXC3.Entity.Sdk.AddressType.None,
                                desc, 
                                addressList, 
                                config);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: UpdateUserExtra]Error: {0}", ex);
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = "INVALID_USER";
                        break;
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: UpdateUserExtra]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: UpdateUserExtra]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Exposed as UpdateUser-Advanced. The caller supplies the UserConfig array directly and it
        /// is forwarded unchanged, including null or any configuration names the caller chooses.
        /// </summary>
        [OperationContract(Name = "UpdateUser-Advanced")]
        public string UpdateUser(Int64 userID,
                                Role role,
                                bool isExternalAuth,
                                bool isActive,
                                string displayName,
                                string firstName,
                                string middleName,
                                string lastName,
                                string companyName,
                                AddressType preferAddrType,
                                string desc,
                                FXC3.Entity.Sdk.AddressDetail[] addressList,
                                FXC3.Entity.Sdk.UserConfig[] config)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfAdminApi: UpdateUserAdvanced]Begin");

                log.DebugFormat("[wfAdminApi: UpdateUserAdvanced]User: {0}", userID);

                // Role and preferred address type are translated exactly as in the other
                // UpdateUser overloads before the call.
                sdkMgr.UpdateUser(userID,
                                role == Role.SystemAdmin ? 1 : role == Role.DomainAdmin ? 2 : role == Role.SuperUser ? 3 : 4,
                                isExternalAuth,
                                isActive,
                                displayName,
                                firstName,
                                middleName,
                                lastName,
                                companyName,
                                preferAddrType == AddressType.Email ? FXC3.Entity.Sdk.AddressType.Email : preferAddrType == AddressType.Fax ? FXC3.Entity.Sdk.AddressType.Fax : FXC3.Entity.Sdk.AddressType.None,
                                desc,
                                addressList,
                                config);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: UpdateUserAdvanced]Error: {0}", ex);
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = "INVALID_USER";
                        break;
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: UpdateUserAdvanced]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: UpdateUserAdvanced]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Exposed as RemoveUser but calls the manager's DeleteUser, and its log tags say
        /// DeleteUser. It reports "OK" unless an exception is caught, using the same code mapping
        /// as the update operations.
        /// </summary>
        [OperationContract(Name = "RemoveUser")]
        public string RemoveUser(Int64 userID)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfAdminApi: DeleteUser]Begin");
                log.DebugFormat("[wfAdminApi: DeleteUser]User: {0}", userID);

                sdkMgr.DeleteUser(userID);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: DeleteUser]Error: {0}", ex);

                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = "INVALID_USER";
                        break;
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: DeleteUser]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: DeleteUser]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Marks one user inactive through SetUserActive with false rather than deleting the user.
        /// The error mapping matches the update operations, with 1001001 and 5000001 both reported
        /// as INVALID_USER.
        /// </summary>
        [OperationContract]
        public string DeactivateUser(Int64 userID)
        {
            string result = "OK";
            try
            {
                log.Debug("[wfAdminApi: DeactivateUser]Begin");
                log.DebugFormat("[wfAdminApi: DeactivateUser]User: {0}", userID);

                sdkMgr.SetUserActive(userID, false);
            }
            catch(FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: DeactivateUser]Error: {0}", ex);
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = "INVALID_USER";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch(Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: DeactivateUser]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: DeactivateUser]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Bulk form of DeactivateUser. The manager returns a bool instead of throwing per user,
        /// and its error mapping differs from the single-user operations: 5000002 becomes
        /// INVALID_ADMIN_ID rather than INVALID_ADMIN, and codes such as 2000002 fall through to
        /// INTERNAL_ERROR.
        /// </summary>
        [OperationContract]
        public string DeactivateUsers(Int64[] userIDList)
        {
            string result = "OK";

            try
            {
                log.Debug("[wfAdminApi: DeactivateUserList]Begin");
                bool allChange = sdkMgr.SetUserListActive(userIDList, false);
                // A false return without an exception reports SOME_INVALID_USER. For example, if
                // one of three IDs could not be changed, the caller gets that code and not OK, and
                // no result says which IDs failed.
                if (!allChange) result = "SOME_INVALID_USER";
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: DeactivateUserList]Error: {0}", ex);
                switch (ex.ErrorCode)
                {
                    case 5000002:
                        result = "INVALID_ADMIN_ID";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: DeactivateUserList]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: DeactivateUserList]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Mirrors DeactivateUser but passes true to SetUserActive. It uses the same error mapping,
        /// including INVALID_USER for codes 1001001 and 5000001.
        /// </summary>
        [OperationContract]
        public string ActivateUser(Int64 userID)
        {
            string result = "OK";

            try
            {
                log.Debug("[wfAdminApi: ActivateUser]Begin");

                log.DebugFormat("[wfAdminApi: ActivateUser]User: {0}", userID);
               
                sdkMgr.SetUserActive(userID, true);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: ActivateUser]Error: {0}", ex);
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = "INVALID_USER";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: ActivateUser]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: ActivateUser]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Mirrors DeactivateUsers with true. A partial change reports SOME_INVALID_USER, and
        /// 5000002 maps to INVALID_ADMIN_ID.
        /// </summary>
        [OperationContract]
        public string ActivateUsers(Int64[] userIDList)
        {
            string result = "OK";

            try
            {
                log.Debug("[wfAdminApi: ActivateUserList]Begin");

                bool allChange = sdkMgr.SetUserListActive(userIDList, true);
                if (!allChange) result = "SOME_INVALID_USER";
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: ActivateUserList]Error: {0}", ex);
                switch (ex.ErrorCode)
                {
                    case 5000002:
                        result = "INVALID_ADMIN_ID";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: ActivateUserList]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: ActivateUserList]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Exposed as GetUserListByDomainID. It renders the numeric ID as text and calls the same
        /// manager GetUserList that the domain-name overload uses. Because it returns an array,
        /// errors are raised as an Exception whose message is the code name rather than returned as
        /// a value.
        /// </summary>
        [OperationContract(Name = "GetUserListByDomainID")]
        public string[] GetUserList(Int64 domainID)
        {
            string[] result = null;
            // Stays empty on success. The finally block uses it to decide whether to throw, so
            // only the catch blocks may set it.
            string errMsg = string.Empty;

            try
            {
                log.Debug("[wfAdminApi: GetUserListByDomainID]Begin");

                log.DebugFormat("[wfAdminApi: GetUserListByDomainID]Domain: {0}", domainID);
                // The ID is converted with ToString, so for example domain 42 reaches the manager
                // as "42".
                result = sdkMgr.GetUserList(domainID.ToString());

                // Logs the number of entries, treating a null result as 0 so the log call cannot
                // dereference null.
                log.DebugFormat("[wfAdminApi: GetUserListByDomainID]Result: {0}", result == null ? 0 : result.Length);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserListByDomainID]Error: {0}", ex);

                switch (ex.ErrorCode)
                {
                    case 2000002:
                        errMsg = "NON_ADMIN_ROLE";
                        break;
                    case 5000002:
                        errMsg = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        errMsg = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        errMsg = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserListByDomainID]Error: {0}", ex);

                errMsg = "INTERNAL_ERROR";
            }
            finally
            {
                // The throw sits in finally, so it runs after a catch block has chosen the code
                // name. On success errMsg is still empty and the result, even null, is returned
                // unchanged.
                if (!string.IsNullOrWhiteSpace(errMsg))
                {
                    throw new Exception(errMsg);
                }
            }

            return result;
        }

        /// <summary>
        /// Exposed as GetUserListByDomainName. It behaves like the ID overload but passes the name
        /// through as given. It also maps 5000005 to INVALID_DOMAIN_NAME, a code the ID overload
        /// sends to INTERNAL_ERROR.
        /// </summary>
        [OperationContract(Name = "GetUserListByDomainName")]
        public string[] GetUserList(string domainName)
        {
            string[] result = null;
            string errMsg = string.Empty;

            try
            {
                log.Debug("[wfAdminApi: GetUserListByDomainName]Begin");

                log.DebugFormat("[wfAdminApi: GetUserListByDomainName]Domain: {0}", domainName);

                result = sdkMgr.GetUserList(domainName);

                log.DebugFormat("[wfAdminApi: GetUserListByDomainName]Result: {0}", result == null ? 0 : result.Length);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserListByDomainName]Error: {0}", ex);

                switch (ex.ErrorCode)
                {
                    case 2000002:
                        errMsg = "NON_ADMIN_ROLE";
                        break;
                    case 5000002:
                        errMsg = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        errMsg = "ADMIN_NOT_ALLOW";
                        break;
                    case 5000005:
                        errMsg = "INVALID_DOMAIN_NAME";
                        break;
                    default:
                        errMsg = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserListByDomainName]Error: {0}", ex);
                errMsg = "INTERNAL_ERROR";
            }
            finally
            {
                // Same rule as the ID overload: the exception is thrown only when a catch block
                // set errMsg, so successful calls return their result.
                if (!string.IsNullOrWhiteSpace(errMsg))
                    throw new Exception(errMsg);
            }

            return result;
        }

        /// <summary>
        /// Exposed as GetUserDetailsByUserID. The only difference from the name overload's call is
        /// the flag: true here with the numeric ID rendered as text, false there with the user
        /// name. The returned string shares one channel with the error code names.
        /// </summary>
        [OperationContract(Name = "GetUserDetailsByUserID")]
        public string GetUserDetails(Int64 userID)
        {
            string result = string.Empty;

            try
            {
                log.Debug("[wfAdminApi: GetUserDetailsByUserID]Begin");
                log.DebugFormat("[wfAdminApi: GetUserDetailsByUserID]User: {0}", userID);

                // Whatever string the manager returns is passed to the caller as is, and the
                // finally block logs it in full.
                result = sdkMgr.GetUserDetails(userID.ToString(), true);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserDetailsByUserID]Error: {0}", ex);

                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = "INVALID_USER";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserDetailsByUserID]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: GetUserDetailsByUserID]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Exposed as GetUserDetailsByUserName. It passes the name with false. Besides the codes
        /// the ID overload maps, it reports 9000002 as USER_NOT_FOUND.
        /// </summary>
        [OperationContract(Name = "GetUserDetailsByUserName")]
        public string GetUserDetails(string userName)
        {
            string result = string.Empty;

            try
            {
                log.Debug("[wfAdminApi: GetUserDetailsByUserName]Begin");
                log.DebugFormat("[wfAdminApi: GetUserDetailsByUserName]User: {0}", userName);

                result = sdkMgr.GetUserDetails(userName, false);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserDetailsByUserName]Error: {0}", ex);

                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = "INVALID_USER";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    case 9000002:
                        result = "USER_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserDetailsByUserName]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: GetUserDetailsByUserName]Result: {0}", result);
            }

            return result;
        }

        #endregion users

        #region inbound routes

        /// <summary>
        /// Creates an inbound routing rule that forwards to forwardedUserName when two conditions
        /// match. The conditions are combined with AND or OR according to isAndOperator. Both
        /// condition types are translated to integers, and priority and isActive pass through
        /// unchanged. Errors 5002001 and 5003002 get their own names, NO_ROUTE_STRING and
        /// INVALID_FORWARD_TO_USER.
        /// </summary>
        [OperationContract]
        public string CreateInboundRoute(string forwardedUserName,
                                         ConditionType condition1,
                                         string conditionExp1,
                                         bool isAndOperator,
                                         ConditionType condition2,
                                         string conditionExp2,
                                         bool isActive,
                                         int priority)
        {
            string result = "OK";

            try
            {
                log.Debug("[wfAdminApi: CreateIBRoute]Begin");

                // Both condition types pass through GetConditionType even when the second
                // expression is empty, so an unmatched enum value reaches the manager as 0.
                sdkMgr.CreateIBRouteRule(forwardedUserName,
                                        GetConditionType(condition1),
                                        conditionExp1,
                                        isAndOperator,
                                        GetConditionType(condition2),
                                        conditionExp2,
                                        isActive,
                                        priority);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: CreateIBRoute]Error: {0}", ex);
                switch (ex.ErrorCode)
                {
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5002001:
                        result = "NO_ROUTE_STRING";
                        break;
                    case 5003002:
                        result = "INVALID_FORWARD_TO_USER";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: CreateIBRoute]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: CreateIBRoute]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Converts the service's ConditionType into the manager's integer codes. The numbering
        /// does not follow the case order: BarCode is 1, FaxPortNo is 2, RoutingDigits is 3,
        /// RemoteCallerID is 4, RemoteCSID is 5 and ServerName is 6. Any value outside these six
        /// cases leaves the initial 0. For example ConditionType.RoutingDigits yields 3, not 5.
        /// </summary>
        private int GetConditionType(ConditionType cType)
        {
            int result = 0;

            switch(cType)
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
        /// Forwards the search key unchanged and returns the manager's string. Only 5000002
        /// (INVALID_ADMIN) and 2000002 (NON_ADMIN_ROLE) are distinguished, and every other failure
        /// becomes INTERNAL_ERROR.
        /// </summary>
        [OperationContract]
        public string SearchIBRouteRules(string input)
        {
            string result = string.Empty;

            try
            {
                log.Debug("[wfAdminApi: SearchIBRoute]Begin");
                log.DebugFormat("[wfAdminApi: SearchIBRoute]Key: {0}", input);

                result = sdkMgr.SearchIBRouteRules(input);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: SearchIBRoute]Error: {0}", ex);

                switch (ex.ErrorCode)
                {
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: SearchIBRoute]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: SearchIBRoute]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Disables the rule with the given route ID through DisabledIBRouteRule and maps 5002002
        /// to ROUTE_NOT_FOUND. This operation has no finally block, so its result is not written to
        /// the debug log and only caught exceptions are logged.
        /// </summary>
        [OperationContract]
        public string DisabledInboudRoute(int routeID)
        {
            string result = "OK";

            try
            {
                log.Debug("[wfAdminApi: DisabledInboudRoute]Begin");
                log.DebugFormat("[wfAdminApi: DisabledInboudRoute]ID: {0}", routeID);

                sdkMgr.DisabledIBRouteRule(routeID);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: DisabledInboudRoute]Error: {0}", ex);

                switch (ex.ErrorCode)
                {
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5002002:
                        result = "ROUTE_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: DisabledInboudRoute]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }

            return result;
        }

        #endregion inbound routes

        /// <summary>
        /// Lists domains. Because it returns an array, failures are raised as an Exception carrying
        /// INVALID_ADMIN, NON_ADMIN_ROLE or INTERNAL_ERROR as its message instead of being
        /// returned.
        /// </summary>
        [OperationContract]
        public string[] GetDomainList()
        {
            string[] result = null;
            string errMsg = string.Empty;

            try
            {
                log.Debug("[wfAdminApi: GetDomainList]Begin");
                result = sdkMgr.GetDomainList();

                // Logs only the number of domains, with 0 for a null result.
                log.DebugFormat("[wfAdminApi: GetDomainList]Result: {0}", result == null ? 0 : result.Length);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: GetDomainList]Error: {0}", ex);

                switch (ex.ErrorCode)
                {
                    case 5000002:
                        errMsg = "INVALID_ADMIN";
                        break;
                    case 2000002:
                        errMsg = "NON_ADMIN_ROLE";
                        break;
                    default:
                        errMsg = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: GetDomainList]Error: {0}", ex);
                errMsg = "INTERNAL_ERROR";
            }
            finally
            {
                // As in the user-list operations, the exception is thrown only when a catch block
                // set errMsg. A successful call returns the manager's array unchanged.
                if (!string.IsNullOrWhiteSpace(errMsg))
                    throw new Exception(errMsg);
            }

            return result;
        }

        /// <summary>
        /// Exposed as GetUserFaxSettingByUserID. It renders the ID as text and calls the same
        /// manager GetUserFaxSetting that the name overload uses. Unlike GetUserDetails, no flag is
        /// passed to tell an ID from a name.
        /// </summary>
        [OperationContract(Name = "GetUserFaxSettingByUserID")]
        public string GetUserFaxSetting(Int64 userID)
        {
            string result = string.Empty;

            try
            {
                log.Debug("[wfAdminApi: GetUserFaxSettingByUserID]Begin");

                log.DebugFormat("[wfAdminApi: GetUserFaxSettingByUserID]User: {0}", userID);

                // The manager receives only a string, so for example user 7 is looked up as "7"
                // through the same call a user name would use.
                result = sdkMgr.GetUserFaxSetting(userID.ToString());
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserFaxSettingByUserID]Error: {0}", ex);

                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = "INVALID_USER";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserFaxSettingByUserID]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                log.DebugFormat("[wfAdminApi: GetUserFaxSettingByUserID]Result: {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Exposed as GetUserFaxSettingByUserName. It passes the name unchanged and, besides the
        /// codes the ID overload maps, reports 9000002 as USER_NOT_FOUND.
        /// </summary>
        [OperationContract(Name = "GetUserFaxSettingByUserName")]
        public string GetUserFaxSetting(string userName)
        {
            string result = string.Empty;

            try
            {
                log.Debug("[wfAdminApi: GetUserFaxSettingByUserName]Begin");
                log.DebugFormat("[wfAdminApi: GetUserFaxSettingByUserName]User: {0}", userName);

                result = sdkMgr.GetUserFaxSetting(userName);
            }
            catch (FXC3.FXCException ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserFaxSettingByUserName]Error: {0}", ex);

                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        result = "INVALID_USER";
                        break;
                    case 2000002:
                        result = "NON_ADMIN_ROLE";
                        break;
                    case 5000002:
                        result = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        result = "ADMIN_NOT_ALLOW";
                        break;
                    case 9000002:
                        result = "USER_NOT_FOUND";
                        break;
                    default:
                        result = "INTERNAL_ERROR";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("[wfAdminApi: GetUserFaxSettingByUserName]Error: {0}", ex);
                result = "INTERNAL_ERROR";
            }
            finally
            {
                // Logs the returned settings string or code name on every path, matching the ID
                // overload.
                log.DebugFormat("[wfAdminApi: GetUserFaxSettingByUserName]Result: {0}", result);
            }

            return result;
        }
    }
}
