/*
 * Works against an LDAP directory through System.DirectoryServices for two tasks: testing a bind
 * with given credentials, and reading the users that a sync profile selects without storing them.
 * ReadDirectorySync turns the profile's active sync maps into a key-to-attribute lookup. It
 * searches every search path with the profile's filter and passes each result to ReadUser.
 * ReadUser fills an ADUser from the mapped and extra attributes and finds the portal user already
 * linked to that entry.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using FXC3.Entity.AD;
using FXC3.Entity.Dir;

namespace FXC3.BP
{
    /// <summary>Directory sync over LDAP (System.DirectoryServices): the logon test and the read preview.</summary>
    internal partial class AdminManager
    {
        /// <summary>
        /// Returns true only when a bind with this name and password succeeds; any exception gives
        /// false instead of an error.
        /// </summary>
        public bool TestSyncAuthentication(string provider, string server, string usrNm, string pwd)
        {
            // An empty password would be an anonymous bind, which proves nothing.
            if (string.IsNullOrEmpty(usrNm) || string.IsNullOrEmpty(pwd)) return false;
            try
            {
                // A DirectoryEntry binds when it is first used, so the base-scope search of the
                // server's root object is what makes the credentials get checked.
                using (var entry = new DirectoryEntry("LDAP://" + server, usrNm, pwd, AuthenticationTypes.None))
                using (var searcher = new DirectorySearcher(entry, "(objectClass=*)") { SearchScope = SearchScope.Base })
                    searcher.FindOne();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public ReadResult ReadDirectorySync(ExtProfile prof, string propToRead, int pageSize)
        {
            var maps = prof.SyncMapList ?? new List<SyncMap>();
            // The lookup matches an active map whose SyncMapID, minus the ProviderType prefix and
            // one separator character, equals the key ignoring case. Example: ProviderType "AD"
            // with SyncMapID "AD.SYNC.MAP.FAX" matches "SYNC.MAP.FAX". No match gives an empty
            // attribute name, which ReadUser reads as an empty value.
            Func<string, string> map = key =>
            {
                var m = maps.Find(s => s.IsActive && s.SyncMapID.Substring(s.ProviderType.Length + 1).Trim().Equals(key, StringComparison.OrdinalIgnoreCase));
                return m == null ? string.Empty : m.SyncMapValue;
            };
            // Extra attributes arrive as a semicolon list; " mail; title;" becomes [mail, title].
            var extra = (propToRead ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToList();
            var result = new ReadResult
            {
                SearchPathList = prof.SearchPathList ?? new List<string>(), SearchFilter = prof.SearchFilter,
                SyncMapList = maps, ADUserList = new List<ADUser>()
            };
            // Only mapped and extra attribute names are requested, without duplicates or empty
            // names.
            var attrs = maps.Where(m => m.IsActive).Select(m => m.SyncMapValue).Concat(extra).Where(a => a.Length > 0).Distinct().ToArray();
            try
            {
                // Results from every path go into one list; one failing path aborts the whole
                // read.
                foreach (var path in result.SearchPathList)
                {
                    using (var entry = new DirectoryEntry("LDAP://" + prof.Server + "/" + path, prof.UserName, prof.Password, AuthenticationTypes.None))
                    using (var searcher = new DirectorySearcher(entry, prof.SearchFilter, attrs) { PageSize = pageSize })
                    {
                        foreach (SearchResult r in searcher.FindAll())
                            result.ADUserList.Add(ReadUser(r, map, extra));
                    }
                }
            }
            catch (Exception ex) when (!(ex is FXCException))
            {
                // Directory errors become DirectoryReadFailed carrying the original message, while
                // an FXCException passes through unchanged.
                throw new FXCException(ErrorCodes.DirectoryReadFailed, "The directory could not be read: " + ex.Message, true);
            }
            return result;
        }

        private ADUser ReadUser(SearchResult r, Func<string, string> map, List<string> extra)
        {
            // Multi-valued attributes are joined with CRLF; an empty name or a missing attribute
            // gives an empty string.
            Func<string, string> attr = name => name.Length > 0 && r.Properties.Contains(name)
                ? string.Join("\r\n", r.Properties[name].Cast<object>().Select(v => v.ToString())) : string.Empty;
            var dn = r.Path.Substring(r.Path.IndexOf('/', "LDAP://".Length) + 1);
            var user = new ADUser
            {
                DistinguishedName = dn,
                OrgUnit = dn.IndexOf(',') < 0 ? string.Empty : dn.Substring(dn.IndexOf(',') + 1),
                ADUserName = attr(map("SYNC.MAP.USERNAME")), Description = attr(map("SYNC.MAP.DESC")),
                RoutingDigits = attr(map("SYNC.MAP.ROUTINGDIGITS")), SecurityGroups = attr(map("SYNC.MAP.GROUP")),
                CoverPage = attr(map("SYNC.MAP.COVERPAGE")), Priority = string.Empty,
                UserContact = new Contact
                {
                    DisplayName = attr(map("SYNC.MAP.DISPLAYNAME")), FirstName = attr(map("SYNC.MAP.FIRSTNAME")),
                    LastName = attr(map("SYNC.MAP.LASTNAME")), CompName = attr(map("SYNC.MAP.COMPANY")),
                    AddressList = new List<ContactAddress>
                    {
                        new ContactAddress { AddressTypeID = 1, DisplayAddress = attr(map("SYNC.MAP.EMAIL")) },
                        new ContactAddress { AddressTypeID = 2, DisplayAddress = attr(map("SYNC.MAP.FAX")) },
                        new ContactAddress { AddressTypeID = 10, DisplayAddress = attr(map("SYNC.MAP.PHONE")) }
                    }
                },
                PropToLoad = extra.ToDictionary(p => p, p => attr(p))
            };
            // The portal user already synchronised with this entry, by its sync ID or its user name.
            var dt = Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xSyncObjectID = @dn OR (@name <> '' AND lower(xUserName) = lower(@name)) LIMIT 1",
                P("@dn", dn), P("@name", user.ADUserName));
            // UserID 0 means no portal user is linked to the entry yet.
            user.UserID = dt.Rows.Count == 0 ? 0 : Convert.ToInt32(dt.Rows[0][0]);
            return user;
        }
    }
}
