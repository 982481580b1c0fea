/*
 * Carries out the web services' administrative calls for the acting user: creating, changing,
 * listing and deleting users, writing and searching inbound routes, and listing domains. Every
 * public method first passes through Admin, directly or through UserOf, and it refuses a caller
 * whose role ID is above 2. Every lookup adds the ScopeSql filter, so only users, routes and
 * domains of the administrator's domains are reached. User writes go in a fixed order: the user
 * row, then SaveAddresses, then SaveConfigs, each keyed by the new or checked user ID. Results
 * come back as IDs, string arrays or unindented XML strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using FXC3.Entity.Fax;
using FXC3.Entity.Sdk;

namespace FXC3.BP
{
    /// <summary>The web services' administration: users, inbound routes and domains of the
    /// administrator the manager was made for.</summary>
    internal partial class SDKManager
    {
        /// <summary>The acting user, checked to be an administrator.</summary>
        private AdminManager Admin()
        {
            // Refused is checked before any query, so a refused manager fails without touching the
            // database.
            if (Refused) throw new FXCException(ErrorCodes.SDK_INVALID_ADMIN, "Authenticate as this administrator first.");
            // Reads the role of @uid, the acting user; no row means that user no longer exists.
            var role = Query("SELECT xRoleID FROM dbo.fxtb_Users WHERE xUserID = @uid");
            if (role.Rows.Count == 0) throw new FXCException(ErrorCodes.INVALID_SESSION_USER, "Authenticate first.");
            // Role IDs 1 and 2 pass; anything higher is refused, including 4, the default role
            // CreateUser assigns.
            if (Convert.ToInt32(role.Rows[0][0]) > 2)
                throw new FXCException(ErrorCodes.SDK_NON_ADMIN_ROLE, "You are not an administrator.");
            // A new AdminManager is built on each call; most callers use Admin only for its checks
            // and discard the result.
            return new AdminManager(ActingUserID, _ipAddress, _conn);
        }

        /// <summary>A user of the administrator's domains by its ID or name.</summary>
        private long UserOf(string idOrName, bool byID)
        {
            // Runs the administrator check before the lookup, so every caller of UserOf gets it
            // too.
            Admin();
            long id;
            // The ID lookup is used only when byID is set and the text parses as a number.
            // Otherwise the text is matched as a user name, ignoring case, with null read as
            // empty; this includes byID with "abc". Both lookups stay inside ScopeSql.
            var dt = byID && long.TryParse(idOrName, out id)
                ? Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserID = @id AND xDomainID IN " + ScopeSql, P("@id", id))
                : Query("SELECT xUserID FROM dbo.fxtb_Users WHERE lower(xUserName) = lower(@name) AND xDomainID IN " + ScopeSql, P("@name", idOrName ?? string.Empty));
            // A user outside the administrator's domains fails here the same way as a missing one.
            if (dt.Rows.Count == 0) throw new FXCException(ErrorCodes.SDK_USER_NOT_FOUND, "The user does not exist.");
            return Convert.ToInt64(dt.Rows[0][0]);
        }

        public long CreateUser(string domainName, string userName, string password, int roleType, bool isExternalAuth, bool isActive, string displayName,
            string firstName, string middleName, string lastName, string companyName, int addrType, string email, string fax, string rawFax, bool nOR, bool nOS,
            string desc, string callerID, string csid)
        {
            Admin();
            // The domain name is matched ignoring case and only among the administrator's domains,
            // so another domain's name fails as not found.
            var dmn = Query("SELECT xDomainID FROM dbo.fxtb_Domains WHERE lower(xDomainName) = lower(@name) AND xDomainID IN " + ScopeSql, P("@name", domainName ?? string.Empty));
            if (dmn.Rows.Count == 0) throw new FXCException(ErrorCodes.SDK_INVALID_DOMAIN_NAME, "The domain does not exist.");
            if (string.IsNullOrWhiteSpace(userName)) throw new FXCException(ErrorCodes.SDK_INVALID_USER, "Enter the user name.");
            // QueryUnique turns a clash on the user name into UserExists, and RETURNING yields the
            // new ID. The password is stored hashed with PostgreSQL's crypt and a fresh bcrypt
            // salt, and the name is trimmed. Role IDs outside 1 to 4 become 4 (0 or 9 give 4), and
            // an addrType of 0 or less becomes 2.
            long id = Convert.ToInt64(QueryUnique(ErrorCodes.UserExists, "The user name is taken.",
                @"INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword, xDisplayName, xEmail, xRoleID, xIsExtAuth, xIsActive, xFirstName, xMiddleName, xLastName, xPreferAddressTypeID)
                  VALUES (@dmn, @name, crypt(@pwd, gen_salt('bf')), @display, @email, @role, @ext, @active, @first, @middle, @last, @pref) RETURNING xUserID",
                P("@dmn", Convert.ToInt64(dmn.Rows[0][0])), P("@name", userName.Trim()), P("@pwd", password ?? string.Empty), P("@display", displayName ?? string.Empty),
                P("@email", email ?? string.Empty), P("@role", roleType >= 1 && roleType <= 4 ? roleType : 4), P("@ext", isExternalAuth), P("@active", isActive),
                P("@first", firstName ?? string.Empty), P("@middle", middleName ?? string.Empty), P("@last", lastName ?? string.Empty), P("@pref", addrType > 0 ? addrType : 2)).Rows[0][0]);
            // The e-mail and fax become the user's first addresses, both with the same NOR and NOS
            // flags. SaveAddresses drops blank ones, and when e-mail, fax and raw fax are all
            // blank it writes nothing.
            SaveAddresses(id, new[] { new AddressDetail { AddressType = Entity.Sdk.AddressType.Email, Address = email, NOR = nOR, NOS = nOS },
                                      new AddressDetail { AddressType = Entity.Sdk.AddressType.Fax, Address = fax, NOR = nOR, NOS = nOS } }, rawFax);
            // An empty caller ID or CSID deletes that setting instead of storing an empty value,
            // so the domain's value stays in force.
            SaveConfigs(id, new[] { new UserConfig { ConfigName = "FAX.SEND.LOCAL.CALLER.ID", ConfigValue = callerID }, new UserConfig { ConfigName = "FAX.SEND.LOCAL.CSID", ConfigValue = csid } });
            return id;
        }

        public long CreateUser(string domainName, string userName, string password, int roleType, bool isExternalAuth, bool isActive, string displayName,
            string firstName, string middleName, string lastName, string companyName, Entity.Sdk.AddressType preferAddrType, string desc, AddressDetail[] addressList,
            string callerID, string csid)
        {
            var list = addressList ?? new AddressDetail[0];
            // Passes empty e-mail, fax and raw fax, so the inner call's SaveAddresses finds
            // nothing and writes no addresses. The enum goes in as its int value.
            var id = CreateUser(domainName, userName, password, roleType, isExternalAuth, isActive, displayName, firstName, middleName, lastName, companyName,
                (int)preferAddrType, string.Empty, string.Empty, string.Empty, false, false, desc, callerID, csid);
            // The given addresses are saved in a separate step, so a null or empty list leaves the
            // new user with no addresses.
            SaveAddresses(id, list, string.Empty);
            return id;
        }

        /// <summary>Replaces the user's addresses (e-mail, fax, and a RAW fax number) with the given ones.</summary>
        private void SaveAddresses(long userID, AddressDetail[] list, string rawFax)
        {
            // Drops null entries and blank addresses and trims the rest. An Email type becomes 1;
            // every other type becomes 2.
            var rows = (list ?? new AddressDetail[0]).Where(a => a != null && !string.IsNullOrWhiteSpace(a.Address))
                .Select(a => new { t = a.AddressType == Entity.Sdk.AddressType.Email ? 1 : 2, v = a.Address.Trim(), a.NOR, a.NOS }).ToList();
            // The raw fax number is added last, as type 9, with both notify flags off.
            if (!string.IsNullOrWhiteSpace(rawFax)) rows.Add(new { t = 9, v = rawFax.Trim(), NOR = false, NOS = false });
            // With nothing to save, the method returns before the DELETE, so the user's existing
            // addresses stay as they are.
            if (rows.Count == 0) return;
            // Deletes the old addresses and inserts the new ones in one command. unnest WITH
            // ORDINALITY numbers the rows from 1 in list order, and only row 1 is primary. With an
            // e-mail, a fax and a raw fax, the rows get seq 1 (e-mail, primary), 2 (fax) and 3
            // (type 9).
            Execute(@"DELETE FROM dbo.fxtb_Users_Addresses WHERE xUserID = @id;
                      INSERT INTO dbo.fxtb_Users_Addresses (xUserID, xAddressTypeID, xDisplayAddress, xCanonicalAddress, xIsPrimary, xNOR, xNOS, xSeq)
                      SELECT @id, a.t, a.v, a.v, a.seq = 1, a.nor, a.nos, a.seq FROM unnest(@types, @values, @nors, @noss) WITH ORDINALITY a(t, v, nor, nos, seq)",
                P("@id", userID), P("@types", rows.Select(r => r.t).ToArray()), P("@values", rows.Select(r => r.v).ToArray()),
                new DL.DC.InputDataParameter("@nors", rows.Select(r => r.NOR).ToArray(), DbType.Object), new DL.DC.InputDataParameter("@noss", rows.Select(r => r.NOS).ToArray(), DbType.Object));
        }

        /// <summary>Keeps the user's own values of fax settings (a setting the server knows; empty: the domain's).</summary>
        private void SaveConfigs(long userID, UserConfig[] configs)
        {
            // Skips null configs and those without a name, and runs one statement per config. An
            // empty value deletes the user's row. Otherwise INSERT … SELECT writes a row only when
            // the name is an xConfigID in fxtb_Configs, so unknown names change nothing, and ON
            // CONFLICT overwrites an existing value.
            foreach (var c in (configs ?? new UserConfig[0]).Where(c => c != null && !string.IsNullOrEmpty(c.ConfigName)))
                Execute(string.IsNullOrEmpty(c.ConfigValue)
                    ? "DELETE FROM dbo.fxtb_Users_Configs WHERE xUserID = @id AND xConfigID = @cfg"
                    : @"INSERT INTO dbo.fxtb_Users_Configs (xUserID, xConfigID, xConfigValue) SELECT @id, xConfigID, @v FROM dbo.fxtb_Configs WHERE xConfigID = @cfg
                        ON CONFLICT (xUserID, xConfigID) DO UPDATE SET xConfigValue = @v", P("@id", userID), P("@cfg", c.ConfigName), P("@v", c.ConfigValue ?? string.Empty));
        }

        public void UpdateUser(long userID, int roleType, bool isExternalAuth, bool isActive, string displayName, string firstName, string middleName, string lastName,
            string companyName, int addrType, string desc, AddressDetail[] addressList, UserConfig[] config)
        {
            // Rejects an ID that is missing or outside the administrator's domains before anything
            // is changed.
            long id = UserOf(userID.ToString(), true);
            // Uses the same defaults as CreateUser: a role outside 1 to 4 becomes 4, and an
            // addrType of 0 or less becomes 2.
            Execute(@"UPDATE dbo.fxtb_Users SET xRoleID = @role, xIsExtAuth = @ext, xIsActive = @active, xDisplayName = @display, xFirstName = @first,
                             xMiddleName = @middle, xLastName = @last, xPreferAddressTypeID = @pref WHERE xUserID = @id",
                P("@id", id), P("@role", roleType >= 1 && roleType <= 4 ? roleType : 4), P("@ext", isExternalAuth), P("@active", isActive), P("@display", displayName ?? string.Empty),
                P("@first", firstName ?? string.Empty), P("@middle", middleName ?? string.Empty), P("@last", lastName ?? string.Empty), P("@pref", addrType > 0 ? addrType : 2));
            // Addresses are replaced only when the list holds a non-blank one; a null or empty
            // list keeps the current addresses.
            SaveAddresses(id, addressList, string.Empty);
            SaveConfigs(id, config);
        }

        public void UpdateUser(long userID, int roleType, bool isExternalAuth, bool isActive, string displayName, string firstName, string middleName, string lastName,
            string companyName, Entity.Sdk.AddressType addrType, string desc, AddressDetail[] addressList, UserConfig[] config)
        {
            // Only casts the enum to its int value and delegates.
            UpdateUser(userID, roleType, isExternalAuth, isActive, displayName, firstName, middleName, lastName, companyName, (int)addrType, desc, addressList, config);
        }

        public void DeleteUser(long userID)
        {
            long id = UserOf(userID.ToString(), true);
            // The acting administrator cannot remove its own account; other users in scope,
            // administrators included, can be deleted.
            if (id == ActingUserID) throw new FXCException(ErrorCodes.SDK_INVALID_USER, "You cannot delete yourself.");
            Execute("DELETE FROM dbo.fxtb_Users WHERE xUserID = @id", P("@id", id));
        }

        public void SetUserActive(long userID, bool active)
        {
            // UserOf runs while the arguments are built, so a missing or out-of-scope user throws
            // before the update.
            Execute("UPDATE dbo.fxtb_Users SET xIsActive = @active WHERE xUserID = @id", P("@id", UserOf(userID.ToString(), true)), P("@active", active));
        }

        /// <summary>Sets the users (those of the administrator's domains) active or not; whether all were.</summary>
        public bool SetUserListActive(long[] userIDList, bool active)
        {
            Admin();
            var ids = userIDList ?? new long[0];
            // Returns true only when the number of updated rows equals the number of distinct IDs.
            // For [5, 5, 7] with 7 outside the administrator's domains, 1 row is updated against 2
            // distinct IDs, so the result is false. A null list updates nothing and returns true.
            return Execute("UPDATE dbo.fxtb_Users SET xIsActive = @active WHERE xUserID = ANY(@ids) AND xDomainID IN " + ScopeSql, P("@ids", ids), P("@active", active)) == ids.Distinct().Count();
        }

        /// <summary>The users of a domain (its ID or name) as "ID|user name|display name".</summary>
        public string[] GetUserList(string domainName)
        {
            Admin();
            long id;
            // The text matches a domain by ID when it parses as a number, or by name ignoring
            // case. Non-numeric text is sent as ID -1, so only the name can match. Both ways stay
            // inside ScopeSql.
            return Query(@"SELECT u.xUserID || '|' || u.xUserName || '|' || u.xDisplayName FROM dbo.fxtb_Users u JOIN dbo.fxtb_Domains d ON d.xDomainID = u.xDomainID
                           WHERE d.xDomainID IN " + ScopeSql + " AND (d.xDomainID = @id OR lower(d.xDomainName) = lower(@name)) ORDER BY lower(u.xUserName)",
                    P("@id", long.TryParse(domainName, out id) ? id : -1), P("@name", domainName ?? string.Empty))
                .Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }

        /// <summary>A user (by its ID when byID, else its name) as XML: names, role, state, domain and addresses.</summary>
        public string GetUserDetails(string userName, bool byID)
        {
            // byID decides how the text is read; UserOf falls back to a name lookup when it does
            // not parse.
            long id = UserOf(userName, byID);
            // Rows[0] is present because UserOf just found the user. The column keys are lower
            // case because PostgreSQL folds unquoted names to lower case.
            var u = Query(@"SELECT u.*, d.xDomainName FROM dbo.fxtb_Users u JOIN dbo.fxtb_Domains d ON d.xDomainID = u.xDomainID WHERE u.xUserID = @id", P("@id", id)).Rows[0];
            var x = new XElement("User", new XAttribute("ID", id), new XAttribute("UserName", u["xusername"]), new XAttribute("DisplayName", u["xdisplayname"]),
                new XAttribute("FirstName", u["xfirstname"]), new XAttribute("MiddleName", u["xmiddlename"]), new XAttribute("LastName", u["xlastname"]),
                new XAttribute("Role", u["xroleid"]), new XAttribute("IsActive", u["xisactive"]), new XAttribute("IsExternalAuth", u["xisextauth"]),
                new XAttribute("Domain", u["xdomainname"]));
            foreach (DataRow a in Query("SELECT xAddressTypeID, xDisplayAddress, xNOR, xNOS FROM dbo.fxtb_Users_Addresses WHERE xUserID = @id ORDER BY xSeq", P("@id", id)).Rows)
                x.Add(new XElement("Address", new XAttribute("Type", a[0]), new XAttribute("Address", a[1]), new XAttribute("NOR", a[2]), new XAttribute("NOS", a[3])));
            return x.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>A user's fax settings as XML: those in force for its domain, with the user's own values over them.</summary>
        public string GetUserFaxSetting(string userName)
        {
            // The text is read as a user ID first, and as a user name if it does not parse.
            long id = UserOf(userName, true);
            var x = new XElement("FaxSetting", new XAttribute("UserID", id));
            // The user's own values, keyed by config ID.
            var own = Query("SELECT xConfigID, xConfigValue FROM dbo.fxtb_Users_Configs WHERE xUserID = @id", P("@id", id)).Rows.Cast<DataRow>()
                .ToDictionary(r => r[0].ToString(), r => r[1].ToString());
            long domain = Convert.ToInt64(Query("SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @id", P("@id", id)).Rows[0][0]);
            // Only the settings DomainConfigs lists for the user's domain are emitted, so a user
            // value for any other ID is not shown. A listed ID that has a user value shows that
            // value instead of the domain's.
            foreach (var c in DomainConfigs(DomainConfigType.FaxSetting, domain))
                x.Add(new XElement("Setting", new XAttribute("Name", c.ConfigID), new XAttribute("Value", own.ContainsKey(c.ConfigID) ? own[c.ConfigID] : c.ConfigValue)));
            return x.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Indexed by CreateIBRouteRule's condition numbers; slot 0 is empty because 0 means no
        /// condition.
        /// </summary>
        private static readonly string[] Conditions =
        {
            string.Empty, "$$MESSAGE.XSACT.BARCODE$$", "$$MESSAGE.XSACT.XMIT.PORT_NO$$", "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$",
            "$$MESSAGE.XSACT.XMIT.CALLER_ID$$", "$$MESSAGE.XSACT.XMIT.REMOTE_CSID$$", "$$MESSAGE.XSACT.XMIT.SERVER_NAME$$"
        };

        /// <summary>An inbound route to a user of the administrator's domains: one or two conditions
        /// (1 barcode, 2 port, 3 routing digits, 4 caller ID, 5 remote CSID, 6 server name; 0 none).</summary>
        public void CreateIBRouteRule(string forwardedUserName, int condition1, string conditionExp1, bool isAndOperator, int condition2, string conditionExp2, bool isActive, int priority)
        {
            // The target user is looked up by name only, so a numeric text is matched as a name.
            long user = UserOf(forwardedUserName, false);
            // A condition counts only if its number is 1 to 6 and its text is not blank. For
            // example, condition1 3 with " 100 " and condition2 0 give the single part
            // "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = 100".
            var parts = new[] { new { c = condition1, e = conditionExp1 }, new { c = condition2, e = conditionExp2 } }
                .Where(p => p.c > 0 && p.c < Conditions.Length && !string.IsNullOrWhiteSpace(p.e)).Select(p => Conditions[p.c] + " = " + p.e.Trim()).ToList();
            if (parts.Count == 0) throw new FXCException(ErrorCodes.SDK_NO_ROUTE_STRING, "Give a routing condition.");
            // With two parts, isAndOperator puts " AND " or " OR " between them; with one part it
            // has no effect. The route points at the user's ID with DestTypeID 11.
            Admin().SaveIBRoute(new IBRoute { RouteByString = string.Join(isAndOperator ? " AND " : " OR ", parts), DestTypeID = 11, DestExprID = user.ToString(),
                                              IsActive = isActive, Priority = priority });
        }

        /// <summary>The inbound routes of the administrator's domains whose condition or user holds the
        /// text, as XML.</summary>
        public string SearchIBRouteRules(string input)
        {
            // This is only the administrator check; the query below applies the scope.
            Admin();
            var x = new XElement("Routes");
            // ILIKE matches the trimmed text anywhere in the condition or the destination,
            // ignoring case. The destination is the user's name, else the group's name, else
            // empty. Results are sorted by priority, then ID.
            foreach (DataRow r in Query(@"SELECT r.xIBRouteID, r.xRouteByString, r.xPriority, r.xIsActive, COALESCE(u.xUserName, g.xUserGrpName, '') AS dest FROM dbo.fxtb_IBRoutes r" + RouteDestJoinSql + @"
                                          WHERE " + RouteDestDomainSql + " IN " + ScopeSql + @" AND (r.xRouteByString ILIKE @like OR COALESCE(u.xUserName, g.xUserGrpName, '') ILIKE @like)
                                          ORDER BY r.xPriority, r.xIBRouteID", P("@like", "%" + (input ?? string.Empty).Trim() + "%")).Rows)
                x.Add(new XElement("Route", new XAttribute("ID", r[0]), new XAttribute("Condition", RouteExpr(r[1].ToString())), new XAttribute("Priority", r[2]),
                    new XAttribute("IsActive", r[3]), new XAttribute("To", r[4])));
            return x.ToString(SaveOptions.DisableFormatting);
        }

        public void DisabledIBRouteRule(int routeID)
        {
            Admin();
            // Zero updated rows covers both a missing route and one whose destination lies outside
            // the administrator's domains, and both throw the same not-found error. An already
            // disabled route still counts as updated.
            if (Execute("UPDATE dbo.fxtb_IBRoutes r SET xIsActive = false WHERE r.xIBRouteID = @id AND " + RouteDestDomainSql + " IN " + ScopeSql, P("@id", routeID)) == 0)
                throw new FXCException(ErrorCodes.SDK_ROUTE_NOT_FOUND, "The route does not exist.");
        }

        /// <summary>The administrator's domains' names.</summary>
        public string[] GetDomainList()
        {
            Admin();
            // Names are sorted ignoring case.
            return Query("SELECT xDomainName FROM dbo.fxtb_Domains WHERE xDomainID IN " + ScopeSql + " ORDER BY lower(xDomainName)").Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }
    }
}
