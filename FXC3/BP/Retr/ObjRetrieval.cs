/*
 * Reads single configuration, directory, document and fax records by ID and maps each row onto an
 * entity, using Query and P from ManagerBase. Queries that use @uid pass no value for it, so the
 * base class binds it. Most lookups throw FXCException with a not-found code when no row returns,
 * while a few return null instead. Domain-owned records are often filtered by ScopeSql, so an ID
 * outside it reads as not found. Columns are mostly read with direct casts, so a null or mistyped
 * value throws InvalidCastException, and stored passwords leave here decrypted with a salt for
 * each kind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using FXC3.BP.IF.Retr;
using FXC3.DL.DC;
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using FXC3.Entity.Doc;
using FXC3.Entity.Fax;

namespace FXC3.BP.Retr
{
    /// <summary>Reads single objects (see IObjRetrieval).</summary>
    public partial class ObjRetrieval : ManagerBase, IObjRetrieval
    {
        public ObjRetrieval(long userID) : this(userID, null) { }

        /// <summary>
        /// Both constructors reach ManagerBase with null as its second argument; only the
        /// connection varies.
        /// </summary>
        public ObjRetrieval(long userID, DbConnectionString conn) : base(userID, null, conn) { }

        /// <summary>
        /// Hands off to DomainConfigs, using dmnID as given and not testing it against ScopeSql.
        /// </summary>
        public List<DomainConfig> GetDomainConfigList(DomainConfigType domainConfigType, long dmnID)
        {
            return DomainConfigs(domainConfigType, dmnID);
        }

        /// <summary>
        /// Returns the user ID that a reset token belongs to, or 0 when the token is unknown or
        /// older than the window.
        /// </summary>
        public long CheckResetExpiry(string token, int hours)
        {
            // A token is accepted only if its xCrDate is later than the current UTC time minus
            // hours. For example, hours = 24 accepts a token made 23 hours ago and rejects one
            // made 25 hours ago. now() AT TIME ZONE 'UTC' yields a timestamp without zone, so
            // xCrDate is compared as a UTC value.
            var dt = Query(@"SELECT xUserID FROM dbo.fxtb_Users_PwdResets
                             WHERE xToken = @token AND xCrDate > (now() AT TIME ZONE 'UTC') - make_interval(hours => @hours)",
                P("@token", token), P("@hours", hours));
            // When several rows match, the first one returned is used. 0 is the no-match result,
            // so callers must not treat it as a user.
            return dt.Rows.Count == 0 ? 0 : Convert.ToInt64(dt.Rows[0][0]);
        }

        /// <summary>
        /// Builds the acting user's own contact card from its fxtb_Users row and its addresses, in
        /// xSeq order.
        /// </summary>
        public Contact GetUserContact()
        {
            // Rows[0] is read without a count check, so a missing user row throws
            // IndexOutOfRangeException rather than FXCException.
            var r = Query("SELECT * FROM dbo.fxtb_Users WHERE xUserID = @uid").Rows[0];
            // Unlike GetContact, NOR and NOS come from the address rows here, and ContactID is
            // left unset.
            return new Contact
            {
                DisplayName = (string)r["xDisplayName"], FirstName = (string)r["xFirstName"], MiddleName = (string)r["xMiddleName"],
                LastName = (string)r["xLastName"], PreferAddressTypeID = (int)r["xPreferAddressTypeID"],
                AddressList = Query("SELECT * FROM dbo.fxtb_Users_Addresses WHERE xUserID = @uid ORDER BY xSeq").Rows.Cast<DataRow>()
                    .Select(a => new ContactAddress
                    {
                        AddressID = (long)a["xAddressID"], AddressTypeID = (int)a["xAddressTypeID"], DisplayAddress = (string)a["xDisplayAddress"],
                        CanonicalAddress = (string)a["xCanonicalAddress"], IsPrimary = (bool)a["xIsPrimary"], NOR = (bool)a["xNOR"],
                        NOS = (bool)a["xNOS"], Sequence = (int)a["xSeq"]
                    }).ToList()
            };
        }

        public string GetUserTelco()
        {
            // ToDictionary throws ArgumentException if two entries share a ConfigID, and the two
            // indexers below throw KeyNotFoundException if a key is absent.
            var cfg = DomainConfigs(DomainConfigType.FaxSetting, OwnDomainID())
                .ToDictionary(c => c.ConfigID, c => c.ConfigValue);
            var country = cfg["TELCO.DIAL.RULES.COUNTRY.CODE"];
            var area = cfg["TELCO.DIAL.RULES.AREA.CODE"];
            // Each part appears only when it is non-empty, with a trailing space. For example,
            // country 1 and area 212 give "+1 (212) ", country 1 alone gives "+1 ", and neither
            // gives an empty string.
            return (country.Length > 0 ? "+" + country + " " : string.Empty) + (area.Length > 0 ? "(" + area + ") " : string.Empty);
        }

        public bool AllowToUploadDoc()
        {
            // Both config lists are fetched for the acting user's own domain, not for the user
            // itself.
            long domain = OwnDomainID();
            // Every matching entry must be "1" or "True" in any case, so "0" or "" in either list
            // denies upload. All is true on an empty sequence, so when neither key exists
            // anywhere, upload is allowed.
            return DomainConfigs(DomainConfigType.DomainSetting, domain).Concat(DomainConfigs(DomainConfigType.UserPermission, domain))
                .Where(c => c.ConfigID == "DOC.CTRL.DOMAIN.UPLOAD.ALLOW" || c.ConfigID == "DOC.CTRL.USER.UPLOAD.ALLOW")
                .All(c => c.ConfigValue == "1" || c.ConfigValue.Equals("True", StringComparison.OrdinalIgnoreCase));
        }

        public DelgProfile GetDelgProfile(int profileID)
        {
            // Readable when its owner is within DelegatorScopeSql or when the acting user is one
            // of its delegatees.
            var dt = Query(@"SELECT p.*, u.xUserName FROM dbo.fxtb_DelgProfiles p JOIN dbo.fxtb_Users u ON u.xUserID = p.xUserID
                             WHERE p.xProfileID = @id AND (p.xUserID IN " + DelegatorScopeSql + @"
                                OR EXISTS (SELECT 1 FROM dbo.fxtb_DelgProfiles_Delegatees d WHERE d.xProfileID = p.xProfileID AND d.xUserID = @uid))", P("@id", profileID));
            // A profile that exists but fails the access test gets the same error as a missing
            // one.
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.DelgNotFound, "The delegation profile does not exist.", false);
            var r = dt.Rows[0];
            // AllowSend and AllowPersonalFolder are read as ints and the other Allow flags as
            // bools.
            return new DelgProfile
            {
                ProfileID = (int)r["xProfileID"], UserID = (long)r["xUserID"], DelegatorName = (string)r["xUserName"], Name = (string)r["xProfileName"],
                Desc = (string)r["xDescription"], AllowSend = (int)r["xAllowSend"], AllowMoveToTrash = (bool)r["xAllowMoveToTrash"],
                AllowForwardToUser = (bool)r["xAllowForwardToUser"], AllowForwardToFax = (bool)r["xAllowForwardToFax"], AllowPrint = (bool)r["xAllowPrint"],
                AllowResendMessage = (bool)r["xAllowResendMessage"], AllowRetryFailed = (bool)r["xAllowRetryFailed"], AllowAssign = (bool)r["xAllowAssign"],
                AllowDelete = (bool)r["xAllowDelete"], AllowApproval = (bool)r["xAllowApproval"], AllowTracking = (bool)r["xAllowTracking"],
                AllowPersonalFolder = (int)r["xAllowPersonalFolder"]
            };
        }

        /// <summary>
        /// Any user can be looked up; there is no scope filter, and an unknown ID throws
        /// UserNotFound.
        /// </summary>
        public string GetUserName(long userID)
        {
            var dt = Query("SELECT xUserName FROM dbo.fxtb_Users WHERE xUserID = @id", P("@id", userID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.UserNotFound, "The user does not exist.", false);
            return (string)dt.Rows[0][0];
        }

        /// <summary>
        /// Lists, as strings, the in-scope domains in which every user subscribes to publication
        /// blpID.
        /// </summary>
        public List<string> GetDomainListSubsByBLPub(long blpID)
        {
            // The LEFT JOIN gives each unsubscribed user one row with a null s.xBLsID, and
            // count(s.xBLsID) skips nulls, so HAVING keeps a domain only when the two counts are
            // equal. For example, 3 users with 2 subscribed give 2 against 3, and the domain is
            // dropped. A domain with no users never appears.
            var dt = Query(@"SELECT u.xDomainID FROM dbo.fxtb_Users u
                             LEFT JOIN dbo.fxtb_BlackListSubs s ON s.xUserID = u.xUserID AND s.xBLpID = @id
                             WHERE u.xDomainID IN " + ScopeSql + @"
                             GROUP BY u.xDomainID HAVING count(s.xBLsID) = count(*) ORDER BY u.xDomainID", P("@id", blpID));
            // IDs are sorted numerically by SQL and then returned as their ToString text.
            return dt.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
        }

        public TrackCfg GetTrackConfig(long trackCfgID)
        {
            // The ID is bound as an int, the type that is read back from xTrackCfgID.
            var dt = Query("SELECT * FROM dbo.fxtb_TrackCfgs WHERE xTrackCfgID = @id AND xDomainID IN " + ScopeSql, P("@id", (int)trackCfgID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.TrackCfgNotFound, "The tracking key does not exist.", false);
            var r = dt.Rows[0];
            // A null xDictID maps to SetDictID 0.
            return new TrackCfg
            {
                TrackCfgID = (int)r["xTrackCfgID"], DomainID = (long)r["xDomainID"], DisplayLabel = (string)r["xDisplayLabel"],
                DataFormat = (int)r["xDataFormat"], MinLenSet = (int)r["xMinLen"], MaxLenSet = (int)r["xMaxLen"],
                IsRequired = (bool)r["xIsRequired"], IsActive = (bool)r["xIsActive"], CustomFormat = (string)r["xCustomFormat"],
                SetDictID = r["xDictID"] is DBNull ? 0 : (int)r["xDictID"]
            };
        }

        public TrackDict GetTrackDictionary(int dictID)
        {
            // The same ScopeSql filter applies as for tracking configs, and a null owner xUserID
            // maps to 0.
            var dt = Query("SELECT * FROM dbo.fxtb_TrackDicts WHERE xDictID = @id AND xDomainID IN " + ScopeSql, P("@id", dictID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.DictNotFound, "The dictionary does not exist.", false);
            var r = dt.Rows[0];
            return new TrackDict
            {
                DictionaryID = (int)r["xDictID"], DomainID = (long)r["xDomainID"], Name = (string)r["xDictName"],
                UserID = r["xUserID"] is DBNull ? 0 : (long)r["xUserID"], VisibilityID = (int)r["xVisibilityID"], IsActive = (bool)r["xIsActive"]
            };
        }

        public TrackDictValue GetTrackDictionaryEntry(int dictValueID)
        {
            // Scope is checked through the owning dictionary's domain.
            var dt = Query(@"SELECT * FROM dbo.fxtb_TrackDicts_Values WHERE xDictValueID = @id
                             AND xDictID IN (SELECT xDictID FROM dbo.fxtb_TrackDicts WHERE xDomainID IN " + ScopeSql + ")", P("@id", dictValueID));
            // Unlike its siblings, this returns null instead of throwing, both when the entry is
            // missing and when its dictionary is out of scope.
            if (dt.Rows.Count == 0) return null;
            var r = dt.Rows[0];
            return new TrackDictValue
            {
                DictValueID = (int)r["xDictValueID"], DictID = (int)r["xDictID"], EntryName = (string)r["xEntryName"],
                EntryValue = (string)r["xEntryValue"], EntryTypeID = (int)r["xEntryTypeID"],
                EntryAutoNumber = (int)r["xEntryAutoNumber"], IncrementBy = (int)r["xIncrementBy"]
            };
        }

        public DocStore GetDocStore(int storageID)
        {
            // Any store is read by ID with no scope filter.
            var dt = Query("SELECT * FROM dbo.fxtb_DocStores WHERE xStorageID = @id", P("@id", storageID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.DocStoreNotFound, "The document store does not exist.", false);
            var r = dt.Rows[0];
            // The login password is returned decrypted with the document-store salt.
            return new DocStore
            {
                StorageID = (int)r["xStorageID"], Name = (string)r["xName"], Label = (string)r["xLabel"], Description = (string)r["xDescription"],
                AddrRootPath = (string)r["xAddrRootPath"], AddrMaskPath = (string)r["xAddrMaskPath"], LoginName = (string)r["xLoginName"],
                LoginPwd = DecryptPwd((string)r["xLoginPwd"], AdminManager.DocStorePwdSalt),
                IsEncrypted = (bool)r["xIsEncrypted"]
            };
        }

        public BlackListPub GetBLPub(long blPubID)
        {
            // Publications are not scope-filtered.
            var dt = Query("SELECT * FROM dbo.fxtb_BlackListPubs WHERE xBLpID = @id", P("@id", blPubID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.BlackListPubNotFound, "The blacklist publication does not exist.", false);
            var r = dt.Rows[0];
            return new BlackListPub
            {
                BLpID = (long)r["xBLpID"], Name = (string)r["xBLpName"], Description = (string)r["xDescription"], Creator = (string)r["xCreator"],
                MsgTypeID = (int)r["xMsgTypeID"], IsActive = (bool)r["xIsActive"]
            };
        }

        public List<BlackListEntry> GetBLEntryList(long blPubID)
        {
            // An unknown publication yields an empty list, not an error. xBLpID is unboxed as long
            // and then narrowed to int.
            return Query("SELECT * FROM dbo.fxtb_BlackListPubs_Entries WHERE xBLpID = @id ORDER BY xSeq", P("@id", blPubID)).Rows.Cast<DataRow>()
                .Select(r => new BlackListEntry
                {
                    BLeID = (int)r["xBLeID"], BLpID = (int)(long)r["xBLpID"], DialString = (string)r["xDialString"],
                    IsActive = (bool)r["xIsActive"], Seq = (int)r["xSeq"]
                }).ToList();
        }

        public EmailMap GetEmailMap(int mapID)
        {
            // Found only within ScopeSql. AnonymousUser is the mapped user's name, or "" when none
            // is set or that user row is missing, and a null AnonymousUserID becomes 0.
            var dt = Query(@"SELECT m.*, COALESCE(u.xUserName, '') AS ""xAnonymousUser"" FROM dbo.fxtb_EmailMaps m
                             LEFT JOIN dbo.fxtb_Users u ON u.xUserID = m.xAnonymousUserID
                             WHERE m.xMapID = @id AND m.xDomainID IN " + ScopeSql, P("@id", mapID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.EmailMapNotFound, "The e-mail mapping does not exist.", false);
            var r = dt.Rows[0];
            return new EmailMap
            {
                MapID = (int)r["xMapID"], ExtDomain = (string)r["xExtDomain"], DomainID = (long)r["xDomainID"],
                IsAllowSubDomainSearch = (bool)r["xIsAllowSubDomainSearch"], IsAllowAnonymousUser = (bool)r["xIsAllowAnonymousUser"],
                AnonymousUserID = r["xAnonymousUserID"] is DBNull ? 0 : (long)r["xAnonymousUserID"], AnonymousUser = (string)r["xAnonymousUser"],
                IsActive = (bool)r["xIsActive"]
            };
        }

        public IBRoute GetIBRoute(int ibRouteID)
        {
            // RouteDestJoinSql is concatenated with no spaces around it, so it must begin and end
            // with whitespace and supply the aliases u and g. The destination name falls back from
            // user name to group name to "". Scope is tested on whichever of u or g joined, so a
            // rule that matches neither has a null domain and reads as not found.
            var dt = Query(@"SELECT r.*, COALESCE(u.xUserName, g.xUserGrpName, '') AS ""xDestExpr"" FROM dbo.fxtb_IBRoutes r" + RouteDestJoinSql +
                           "WHERE r.xIBRouteID = @id AND COALESCE(u.xDomainID, g.xDomainID) IN " + ScopeSql, P("@id", ibRouteID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.RouteNotFound, "The routing rule does not exist.", false);
            var r = dt.Rows[0];
            return new IBRoute
            {
                IBRouteID = (int)r["xIBRouteID"], Priority = (int)r["xPriority"], DestTypeID = (int)r["xDestTypeID"],
                DestExprID = (string)r["xDestExprID"], DestExpr = (string)r["xDestExpr"], RouteByString = (string)r["xRouteByString"],
                RouteByStringExpr = RouteExpr((string)r["xRouteByString"]), IsActive = (bool)r["xIsActive"], IsRestrict = (bool)r["xIsRestrict"],
                AllowLoopBack = (bool)r["xAllowLoopBack"], ValidDay = (string)r["xValidDay"], ValidBeginTime = (string)r["xValidBeginTime"],
                ValidEndTime = (string)r["xValidEndTime"]
            };
        }

        public OBRoute GetOBRoute(int obRouteID)
        {
            // Outbound rules have no scope filter. RouteByStringExpr is derived from the stored
            // string by RouteExpr, and both remote passwords pass through RoutePwd.
            var dt = Query("SELECT * FROM dbo.fxtb_OBRoutes WHERE xOBRouteID = @id", P("@id", obRouteID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.RouteNotFound, "The routing rule does not exist.", false);
            var r = dt.Rows[0];
            return new OBRoute
            {
                OBRouteID = (int)r["xOBRouteID"], Priority = (int)r["xPriority"], RouteByString = (string)r["xRouteByString"],
                RouteByStringExpr = RouteExpr((string)r["xRouteByString"]), ServerType = (int)r["xServerType"],
                AgentID = r["xAgentID"] is DBNull ? 0 : (int)r["xAgentID"], PortAssignMethod = (string)r["xPortAssignMethod"], PortID = (int)r["xPortID"],
                ServerIP = (string)r["xServerIP"], RemoteUsername1 = (string)r["xRemoteUsername1"], RemotePassword1 = RoutePwd(r["xRemotePassword1"]),
                RemoteUsername2 = (string)r["xRemoteUsername2"], RemotePassword2 = RoutePwd(r["xRemotePassword2"]), IsActive = (bool)r["xIsActive"],
                IsRestrict = (bool)r["xIsRestrict"], ValidDay = (string)r["xValidDay"], ValidBeginTime = (string)r["xValidBeginTime"],
                ValidEndTime = (string)r["xValidEndTime"], OverridePriorityEnable = (bool)r["xOverridePriorityEnable"], OverridePriority = (int)r["xOverridePriority"]
            };
        }

        public OBRouteAttempt GetOBRouteAttempt(int attemptID)
        {
            // A missing alternative route reuses the RouteNotFound code.
            var dt = Query("SELECT * FROM dbo.fxtb_OBRoutes_Attempts WHERE xAttemptID = @id", P("@id", attemptID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.RouteNotFound, "The alternative route does not exist.", false);
            var r = dt.Rows[0];
            return new OBRouteAttempt
            {
                AttemptID = (int)r["xAttemptID"], OBRouteID = (int)r["xOBRouteID"], ServerType = (int)r["xServerType"],
                AgentID = r["xAgentID"] is DBNull ? 0 : (int)r["xAgentID"], PortAssignMethod = (string)r["xPortAssignMethod"], PortID = (int)r["xPortID"],
                ServerIP = (string)r["xServerIP"], RemoteUsername1 = (string)r["xRemoteUsername1"], RemotePassword1 = RoutePwd(r["xRemotePassword1"]),
                RemoteUsername2 = (string)r["xRemoteUsername2"], RemotePassword2 = RoutePwd(r["xRemotePassword2"]), IsActive = (bool)r["xIsActive"]
            };
        }

        /// <summary>
        /// The direct string cast means a null password column throws InvalidCastException instead
        /// of being decrypted.
        /// </summary>
        private static string RoutePwd(object stored) { return DecryptPwd((string)stored, AdminManager.RoutePwdSalt); }

        public Printer GetPrinter(int printerID)
        {
            // Limited to ScopeSql; the network password comes back decrypted with the printer
            // salt.
            var dt = Query("SELECT * FROM dbo.fxtb_Printers WHERE xPrinterID = @id AND xDomainID IN " + ScopeSql, P("@id", printerID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.PrinterNotFound, "The printer does not exist.", false);
            var r = dt.Rows[0];
            return new Printer
            {
                PrinterID = (int)r["xPrinterID"], DomainID = (long)r["xDomainID"], Label = (string)r["xLabel"], Description = (string)r["xDescription"],
                Name = (string)r["xName"], ServerName = (string)r["xServerName"], PageSize = (string)r["xPageSize"], FontName = (string)r["xFontName"],
                FontSize = (int)r["xFontSize"], FontWeight = (int)r["xFontWeight"], HorizontalMargin = (string)r["xHorizontalMargin"],
                VerticalMargin = (string)r["xVerticalMargin"], NetworkDomain = (string)r["xNetworkDomain"], NetworkUserName = (string)r["xNetworkUserName"],
                NetworkUserPwd = DecryptPwd((string)r["xNetworkUserPwd"], AdminManager.PrinterPwdSalt),
                AllowBannerPage = (bool)r["xAllowBannerPage"], BannerPageValue = (string)r["xBannerPageValue"], VisibilityID = (int)r["xVisibilityID"],
                IsActive = (bool)r["xIsActive"]
            };
        }

        public Domain GetDomain(long domainID)
        {
            // xTotal and xSync count the domain's own users, where synced means a non-empty
            // xSyncObjectID. The Incl pair counts users of every domain listed as its child in
            // fxtb_Domains_Joints, so whether the domain itself is counted depends on the joint
            // rows. A missing parent gives 0 and "".
            var dt = Query(
                @"SELECT d.xDomainID, d.xDomainName, d.xDescription, d.xIsActive, d.xCrDate,
                         COALESCE(d.xParentDomainID, 0) AS xParentDomainID, COALESCE(p.xDomainName, '') AS xParentDomainName,
                         (SELECT count(*) FROM dbo.fxtb_Users u WHERE u.xDomainID = d.xDomainID) AS xTotal,
                         (SELECT count(*) FROM dbo.fxtb_Users u WHERE u.xDomainID = d.xDomainID AND u.xSyncObjectID <> '') AS xSync,
                         (SELECT count(*) FROM dbo.fxtb_Users u JOIN dbo.fxtb_Domains_Joints j ON j.xJntChildDomainID = u.xDomainID
                          WHERE j.xJntParentDomainID = d.xDomainID) AS xTotalIncl,
                         (SELECT count(*) FROM dbo.fxtb_Users u JOIN dbo.fxtb_Domains_Joints j ON j.xJntChildDomainID = u.xDomainID
                          WHERE j.xJntParentDomainID = d.xDomainID AND u.xSyncObjectID <> '') AS xSyncIncl
                  FROM dbo.fxtb_Domains d LEFT JOIN dbo.fxtb_Domains p ON p.xDomainID = d.xParentDomainID
                  WHERE d.xDomainID = @id", P("@id", domainID));
            // Any domain ID is read; there is no ScopeSql filter.
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.DomainNotFound, "The domain does not exist.", false);
            var r = dt.Rows[0];
            // count(*) returns bigint, hence Convert rather than an int cast.
            int total = Convert.ToInt32(r["xTotal"]), sync = Convert.ToInt32(r["xSync"]);
            int totalIncl = Convert.ToInt32(r["xTotalIncl"]), syncIncl = Convert.ToInt32(r["xSyncIncl"]);
            // Non-synced totals are derived by subtraction, so 10 users with 4 synced give 6.
            // CrDate is tagged as UTC without shifting its value.
            return new Domain
            {
                DomainID = Convert.ToInt64(r["xDomainID"]),
                DomainName = r["xDomainName"].ToString(),
                Description = r["xDescription"].ToString(),
                IsActive = Convert.ToBoolean(r["xIsActive"]),
                CrDate = DateTime.SpecifyKind(Convert.ToDateTime(r["xCrDate"]), DateTimeKind.Utc),
                ParentDomainID = Convert.ToInt64(r["xParentDomainID"]),
                ParentDomainName = r["xParentDomainName"].ToString(),
                Summary = new DomainSummary { TotalUser = total, TotalSyncUser = sync, TotalNonSyncUser = total - sync },
                SummaryInclChild = new DomainSummary { TotalUser = totalIncl, TotalSyncUser = syncIncl, TotalNonSyncUser = totalIncl - syncIncl }
            };
        }

        public string GetConfigValue(long userID, string configID)
        {
            // userID is not used; the lookup goes by configID alone.
            return ConfigValue(configID);
        }

        /// <summary>The highest role (lowest number) that may no longer edit the domain's address books:
        /// a user edits them when its role number is at most this (USER.ADDRBOOK.EDIT.PRIV).</summary>
        public int GetABEditMinReqUserRole()
        {
            // A value that cannot be read as an integer throws.
            return Convert.ToInt32(ConfigValue("USER.ADDRBOOK.EDIT.PRIV"));
        }

        /// <summary>A contact or contact group of a book the acting user sees, with its addresses.</summary>
        public Contact GetContact(long contactID)
        {
            // Visibility comes from the book, so a contact in a book outside VisibleBooksSql reads
            // as not found.
            var dt = Query("SELECT * FROM dbo.fxtb_Contacts WHERE xContactID = @id AND xAddrBookID IN " + VisibleBooksSql, P("@id", contactID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.ContactNotFound, "The contact does not exist.", false);
            var r = dt.Rows[0];
            // NOR and NOS are always true here, unlike GetUserContact, where they come from the
            // rows.
            return new Contact
            {
                ContactID = contactID, AddrBookID = (int)r["xAddrBookID"], ContactTypeID = (int)r["xContactTypeID"],
                DisplayName = (string)r["xDisplayName"], FirstName = (string)r["xFirstName"], MiddleName = (string)r["xMiddleName"],
                LastName = (string)r["xLastName"], CompName = (string)r["xCompanyName"], Desc = (string)r["xDescription"],
                VisibilityID = (int)r["xVisibilityID"], PreferAddressTypeID = (int)r["xPreferAddressTypeID"], IsRRFOn = (bool)r["xIsRRFOn"],
                IsRRSOn = (bool)r["xIsRRSOn"], IsContactGrpViewOnly = (bool)r["xIsGrpViewOnly"],
                AddressList = Query("SELECT * FROM dbo.fxtb_Contacts_Addresses WHERE xContactID = @id ORDER BY xSeq", P("@id", contactID)).Rows.Cast<DataRow>()
                    .Select(a => new ContactAddress
                    {
                        AddressID = (long)a["xAddressID"], ContactID = contactID, AddressTypeID = (int)a["xAddressTypeID"],
                        DisplayAddress = (string)a["xDisplayAddress"], CanonicalAddress = (string)a["xCanonicalAddress"],
                        IsPrimary = (bool)a["xIsPrimary"], NOR = true, NOS = true, Sequence = (int)a["xSeq"]
                    }).ToList()
            };
        }

        public AddrBook GetDomainAddrBook(int addrBookID)
        {
            // Any book is read by ID, with no scope or visibility filter; ToString turns null
            // columns into "".
            var dt = Query("SELECT * FROM dbo.fxtb_AddrBooks WHERE xAddrBookID = @id", P("@id", addrBookID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.AddrBookNotFound, "The address book does not exist.", false);
            var r = dt.Rows[0];
            return new AddrBook
            {
                AddrBookID = Convert.ToInt32(r["xAddrBookID"]),
                DomainID = Convert.ToInt64(r["xDomainID"]),
                AddrBookName = r["xAddrBookName"].ToString(),
                Desc = r["xDescription"].ToString(),
                VisibilityID = Convert.ToInt32(r["xVisibilityID"]),
                IsAddrBookExt = Convert.ToBoolean(r["xIsAddrBookExt"]),
                ConnectionType = Convert.ToInt32(r["xAddrBookConnTypeID"]),
                ConnectionString = r["xConnectionString"].ToString(),
                QueryExpression = r["xQueryExpression"].ToString(),
                ServerAddress = r["xServerAddress"].ToString(),
                FBAEnabled = Convert.ToBoolean(r["xFBAEnabled"]),
                LoginDomain = r["xLoginDomain"].ToString(),
                LoginUserID = r["xLoginUserID"].ToString(),
                LoginPassword = DirManager.DecryptAddrBookPwd(r["xLoginPassword"].ToString()),
                PublicAddressBook = r["xPublicAddressBook"].ToString()
            };
        }

        public User GetUserGroup(long groupID)
        {
            // The group is returned as a User: its ID goes into UserID, its name into both
            // UserName and Name, and its members into GroupEntryList.
            var dt = Query("SELECT xUserGrpID, xDomainID, xUserGrpName, xDescription FROM dbo.fxtb_UserGroups WHERE xUserGrpID = @id",
                P("@id", groupID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.GroupNotFound, "The user group does not exist.", false);
            var r = dt.Rows[0];
            // UserListSql ends at alias u, so the JOIN and WHERE follow it directly, and the
            // leading space is needed. Members sort by lowercased user name.
            var members = Query(UserListSql + @" JOIN dbo.fxtb_UserGroups_Members m ON m.xUserID = u.xUserID
                                                WHERE m.xUserGrpID = @id ORDER BY lower(u.xUserName)", P("@id", groupID));
            return new User
            {
                UserID = Convert.ToInt64(r["xUserGrpID"]),
                DomainID = Convert.ToInt64(r["xDomainID"]),
                UserName = r["xUserGrpName"].ToString(),
                Name = r["xUserGrpName"].ToString(),
                Description = r["xDescription"].ToString(),
                GroupEntryList = ToUsers(members)
            };
        }

        public List<User> GetActiveUserListByDmnNotInGrp(long domainID, long groupID)
        {
            // NOT EXISTS also keeps every active domain user when the group has no members.
            return ToUsers(Query(UserListSql + @" WHERE u.xDomainID = @dmn AND u.xIsActive
                  AND NOT EXISTS (SELECT 1 FROM dbo.fxtb_UserGroups_Members m WHERE m.xUserGrpID = @grp AND m.xUserID = u.xUserID)
                  ORDER BY lower(u.xUserName)", P("@dmn", domainID), P("@grp", groupID)));
        }

        /// <summary>Users as list entries: Name "Display name (user name)", IDValue "user|domain".</summary>
        private const string UserListSql =
            @"SELECT u.xUserID, u.xUserName, u.xDisplayName, u.xDomainID, u.xIsActive FROM dbo.fxtb_Users u";

        private static List<User> ToUsers(DataTable dt)
        {
            // Name is the user name alone when the display name is empty or whitespace, otherwise
            // "display (user)". For example, display "Sales Desk", user "sales", ID 42 and domain
            // 3 give Name "Sales Desk (sales)" and IDValue "42|3".
            return dt.Rows.Cast<DataRow>().Select(r => new User
            {
                UserID = Convert.ToInt64(r["xUserID"]),
                UserName = r["xUserName"].ToString(),
                Name = string.IsNullOrWhiteSpace(r["xDisplayName"].ToString())
                    ? r["xUserName"].ToString()
                    : string.Format("{0} ({1})", r["xDisplayName"], r["xUserName"]),
                IDValue = string.Format("{0}|{1}", r["xUserID"], r["xDomainID"]),
                DomainID = Convert.ToInt64(r["xDomainID"]),
                IsUserActive = Convert.ToBoolean(r["xIsActive"])
            }).ToList();
        }

        /// <summary>The HTML of a cover page (a document's content; GetDocument gives it Base64-encoded).</summary>
        public string GetCoverPageContent(long docID)
        {
            // GetDocument applies the not-found check and Base64-encodes xContent, and this
            // reverses that encoding.
            var content = GetDocument(docID).Content;
            // A null content gives "", not null; the Base64 round trip returns the same UTF-8
            // text.
            return content == null ? string.Empty : Encoding.UTF8.GetString(Convert.FromBase64String(content));
        }

        public Document GetDocument(long documentID)
        {
            // The folder is joined for its domain ID, so a document whose folder row is missing
            // reads as not found. There is no scope filter.
            var dt = Query(@"SELECT d.*, f.xDomainID FROM dbo.fxtb_Documents d JOIN dbo.fxtb_DocFolders f ON f.xFolderID = d.xFolderID
                             WHERE d.xDocumentID = @id", P("@id", documentID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.DocumentNotFound, "The document does not exist.", false);
            var r = dt.Rows[0];
            // IsMerge is derived solely from xDocTypeID being 2.
            return new Document
            {
                DocumentID = Convert.ToInt64(r["xDocumentID"]),
                DomainID = Convert.ToInt64(r["xDomainID"]),
                FolderID = Convert.ToInt32(r["xFolderID"]),
                DocName = r["xDocName"].ToString(),
                DocTypeID = Convert.ToInt32(r["xDocTypeID"]),
                IsMerge = Convert.ToInt32(r["xDocTypeID"]) == 2,
                Desc = r["xDescription"].ToString(),
                DocFileExt = r["xDocFileExt"].ToString(),
                VisibilityID = Convert.ToInt32(r["xVisibilityID"]),
                FileBytes = r["xFileBytes"] == DBNull.Value ? null : (byte[])r["xFileBytes"],
                // Base64, as the cover page editor holds it (SaveDocument takes it decoded).
                Content = r["xContent"] == DBNull.Value ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(r["xContent"].ToString()))
            };
        }

        public Template GetTemplate(long templateID)
        {
            var dt = Query("SELECT * FROM dbo.fxtb_Templates WHERE xTemplateID = @id", P("@id", templateID));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.TemplateNotFound, "The delivery template does not exist.", false);
            var r = dt.Rows[0];
            // The component query has no ORDER BY, so ComponentList keeps whatever order the
            // database returns.
            var comps = Query("SELECT xUsageRef, xData FROM dbo.fxtb_Templates_Components WHERE xTemplateID = @id", P("@id", templateID));
            return new Template
            {
                TemplateID = Convert.ToInt64(r["xTemplateID"]),
                DomainID = Convert.ToInt64(r["xDomainID"]),
                Name = r["xTemplateName"].ToString(),
                Desc = r["xDescription"].ToString(),
                VisibilityID = Convert.ToInt32(r["xVisibilityID"]),
                ComponentList = comps.Rows.Cast<DataRow>()
                    .Select(c => new RawComponent { UsageRef = c["xUsageRef"].ToString(), Data = c["xData"].ToString() }).ToList()
            };
        }

        public Entity.Fax.FaxChannel GetChannelByID(int channelId)
        {
            // Ports are read by channel ID with no scope filter. Text fields go through ToString,
            // so nulls become "", while the int and bool casts throw on null.
            var dt = Query("SELECT * FROM dbo.fxtb_FaxChannels WHERE xChannelID = @id", P("@id", channelId));
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.ChannelNotFound, "The port does not exist.", false);
            var r = dt.Rows[0];
            return new Entity.Fax.FaxChannel
            {
                ChannelID = channelId, AgentID = (int)r["xAgentID"], PortNo = (int)r["xPortNo"], ModuleNo = r["xModuleNo"].ToString(),
                Enabled = (bool)r["xEnabled"], SendEnabled = (bool)r["xSendEnabled"], ReceiveEnabled = (bool)r["xReceiveEnabled"],
                AnswerRings = (int)r["xAnswerRings"], DialTimeOut = (int)r["xDialTimeOut"], LocalCSID = r["xLocalCSID"].ToString(),
                ToneDetectEnabled = (bool)r["xToneDetectEnabled"], ToneDetectDigits = (int)r["xToneDetectDigits"], ToneWaitTimeOut = (int)r["xToneWaitTimeOut"],
                GreetingType = r["xGreetingType"].ToString(), GreetingWavFile = r["xGreetingWavFile"].ToString(),
                HeaderStyle = r["xHeaderStyle"].ToString(), HeaderCustomString = r["xHeaderCustomString"].ToString()
            };
        }

        /// <summary>The agent, or null when there is none.</summary>
        public Entity.Fax.FaxAgent GetFaxAgentByID(int agentID)
        {
            // busy counts the agent's transmits in status 7, which the queue query labels Sending.
            var dt = Query(@"SELECT a.*, (SELECT count(*) FROM dbo.fxtb_Messages_Transmits_2 f JOIN dbo.fxtb_Messages_Transmits_All x ON x.xMsgTransmitID = f.xMsgTransmitID
                                          WHERE f.xAgentID = a.xAgentID AND x.xStatusID = 7) AS busy
                             FROM dbo.fxtb_FaxAgents a WHERE a.xAgentID = @id", P("@id", agentID));
            if (dt.Rows.Count == 0) return null;
            var r = dt.Rows[0];
            // Utilization is busy as a percentage of ports, rounded to one decimal, and 0 when the
            // agent has no ports. For example, 3 busy of 8 ports gives 37.5.
            return new Entity.Fax.FaxAgent
            {
                AgentID = agentID, ServerName = r["xServerName"].ToString(), ServerLabel = r["xServerLabel"].ToString(), ServerIP = r["xServerIP"].ToString(),
                FaxDriverType = r["xFaxDriverType"].ToString(), ServicePath = r["xServicePath"].ToString(), ConfigurationPath = r["xConfigurationPath"].ToString(),
                CountryCode = r["xCountryCode"].ToString(), AreaCode = r["xAreaCode"].ToString(), NumOfPorts = (int)r["xNumOfPorts"], IsActive = (bool)r["xIsActive"],
                IsFaxPoolingOn = (bool)r["xIsFaxPoolingOn"], Utilization = (int)r["xNumOfPorts"] == 0 ? 0 : System.Math.Round(Convert.ToDouble(r["busy"]) * 100 / (int)r["xNumOfPorts"], 1)
            };
        }

        /// <summary>The agent's dialing prefixes and suffixes, or null when there is no such agent.</summary>
        public Entity.Fax.DialingRule GetDialingRuleByAgent(int agentID)
        {
            // The whole agent row is read but only the eight dial affixes are kept, with null
            // columns becoming "".
            var dt = Query("SELECT * FROM dbo.fxtb_FaxAgents WHERE xAgentID = @id", P("@id", agentID));
            if (dt.Rows.Count == 0) return null;
            var r = dt.Rows[0];
            return new Entity.Fax.DialingRule
            {
                AgentID = agentID, IntlDialPrefix = r["xIntlDialPrefix"].ToString(), IntlDialSuffix = r["xIntlDialSuffix"].ToString(),
                DomesticDialPrefix = r["xDomesticDialPrefix"].ToString(), DomesticDialSuffix = r["xDomesticDialSuffix"].ToString(),
                CustomDialPrefix = r["xCustomDialPrefix"].ToString(), CustomDialSuffix = r["xCustomDialSuffix"].ToString(),
                RawDialPrefix = r["xRawDialPrefix"].ToString(), RawDialSuffix = r["xRawDialSuffix"].ToString()
            };
        }

        /// <summary>The other agents, each with whether it is in the agent's group.</summary>
        public List<Entity.Fax.FaxAgentGroup> GetAgentGroupList(int agentID)
        {
            // The label is xServerLabel, or xServerName when the label is empty. ingroup is true
            // when fxtb_FaxAgents_Groups has a row with agentID as the group and this agent as the
            // member.
            return Query(@"SELECT a.xAgentID, CASE WHEN a.xServerLabel = '' THEN a.xServerName ELSE a.xServerLabel END AS name,
                                  EXISTS (SELECT 1 FROM dbo.fxtb_FaxAgents_Groups g WHERE g.xAgentID = @id AND g.xMemberAgentID = a.xAgentID) AS ingroup
                           FROM dbo.fxtb_FaxAgents a WHERE a.xAgentID <> @id ORDER BY a.xAgentID", P("@id", agentID)).Rows.Cast<DataRow>()
                .Select(r => new Entity.Fax.FaxAgentGroup { AgentID = (int)r["xAgentID"], ServerName = r["name"].ToString(), InGroup = (bool)r["ingroup"] }).ToList();
        }

        /// <summary>The number of ports the installation's licence allows an agent. This program cannot
        /// read a licence (none is installed or made here), so none is allowed.</summary>
        public int GetTotalLicensedPort(int agentID)
        {
            // agentID is not used; every agent gets 0.
            return 0;
        }
    }
}
