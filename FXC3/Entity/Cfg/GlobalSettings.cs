/*
 * Plain data holders for global configuration: blacklist publications, the dial strings listed
 * under them, and mappings from external e-mail domains to internal domains, with an optional
 * anonymous user. They carry no logic, and only BlackListEntry is marked Serializable.
 */
using System;

namespace FXC3.Entity.Cfg
{
    /// <summary>A blacklist publication; MsgTypeID 1 outbound, 2 inbound.</summary>
    public class BlackListPub
    {
        public long BLpID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Creator { get; set; }
        public int MsgTypeID { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>A number of a blacklist publication (BLpID -1: not stored yet).</summary>
    [Serializable]
    public class BlackListEntry
    {
        public int BLeID { get; set; }
        /// <summary>
        /// An int here, though BlackListPub.BLpID is a long, so the key must be cast when an entry
        /// is tied to its publication.
        /// </summary>
        public int BLpID { get; set; }
        public string DialString { get; set; }
        public bool IsActive { get; set; }
        public int Seq { get; set; }
    }

    /// <summary>An e-mail domain mapping (see fxtb_EmailMaps).</summary>
    public class EmailMap
    {
        public int MapID { get; set; }
        public string ExtDomain { get; set; }
        public long DomainID { get; set; }
        public bool IsAllowSubDomainSearch { get; set; }
        public bool IsAllowAnonymousUser { get; set; }
        public long AnonymousUserID { get; set; }
        public string AnonymousUser { get; set; }
        public bool IsActive { get; set; }
    }
}
