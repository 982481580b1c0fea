using System;
using System.Collections.Generic;
using FXC3.Entity.Dir;

namespace FXC3.Entity.AD
{
    /// <summary>A directory-sync profile: the directory server (host[:port]) of a provider
    /// (AD.LDAP, LN.LDAP, OPEN.LDAP), the account that reads it, where and what to search, and
    /// which attribute fills which user field.</summary>
    [Serializable]
    public class ExtProfile
    {
        public string Provider { get; set; }
        public string Server { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public List<string> SearchPathList { get; set; }
        public string SearchFilter { get; set; }
        public List<SyncMap> SyncMapList { get; set; }
    }

    /// <summary>Which directory attribute (SyncMapValue) fills a user field: SyncMapID is the
    /// provider and the field's key, e.g. "OPEN.LDAP.SYNC.MAP.FAX".</summary>
    [Serializable]
    public class SyncMap
    {
        public string ProviderType { get; set; }
        public string SyncMapID { get; set; }
        public string SyncMapValue { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>A user as read from the directory; UserID is the portal user it is synchronised
    /// with (0: none yet); PropToLoad holds the extra attributes asked for.</summary>
    [Serializable]
    public class ADUser
    {
        public int UserID { get; set; }
        public string ADUserName { get; set; }
        public string DistinguishedName { get; set; }
        public string OrgUnit { get; set; }
        public string Description { get; set; }
        public string RoutingDigits { get; set; }
        public string SecurityGroups { get; set; }
        public string CoverPage { get; set; }
        public string Priority { get; set; }
        public Contact UserContact { get; set; }
        public Dictionary<string, string> PropToLoad { get; set; }
    }

    /// <summary>What a directory read found, and where and how it searched.</summary>
    public class ReadResult
    {
        public List<ADUser> ADUserList { get; set; }
        public List<string> SearchPathList { get; set; }
        public string SearchFilter { get; set; }
        public List<SyncMap> SyncMapList { get; set; }
    }
}
