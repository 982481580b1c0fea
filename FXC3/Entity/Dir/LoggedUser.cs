/*
 * Per-request profile of the signed-in user, joined with the state of that user's domain, so one
 * object answers whether both the user and the domain are active. It also carries the user's
 * locale, time zone, sync identity, delegation flag and paging and refresh defaults.
 */
using System;
using System.Globalization;

namespace FXC3.Entity.Dir
{
    /// <summary>The profile of a signed-in user, read at each request.</summary>
    public class LoggedUser
    {
        public long UserID { get; set; }
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string EmailAddress { get; set; }
        public int RoleID { get; set; }
        public bool IsUserActive { get; set; }
        public bool IsExternalAuth { get; set; }
        public long DomainID { get; set; }
        public string DomainName { get; set; }
        public bool IsDomainActive { get; set; }
        public DateTime LastLoginDate { get; set; }
        public string TimeZone { get; set; }
        public CultureInfo UserCulture { get; set; }
        public string SyncObjectID { get; set; }
        public string SyncUserName { get; set; }
        public bool AllowDelg { get; set; }
        public int DefaultPageSize { get; set; }
        public int DefaultRefreshInterval { get; set; }
    }
}
