using System;
using System.Collections.Generic;

namespace FXC3.Entity.Dir
{
    /// <summary>
    /// A user, or a user group: a group has its ID in UserID, its name in UserName and its
    /// members in GroupEntryList. In list entries, Name is the text shown and IDValue is
    /// "&lt;user id&gt;|&lt;domain id&gt;".
    /// </summary>
    [Serializable]
    public class User
    {
        public long UserID { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        private string _idValue;
        public string IDValue { get { return _idValue ?? UserID + "|" + DomainID; } set { _idValue = value; } }
        public string Description { get; set; }
        public long DomainID { get; set; }
        public bool IsUserActive { get; set; }
        /// <summary>The user as a contact: its names and company (GetUser).</summary>
        public Contact UserContact { get; set; }
        public List<User> GroupEntryList { get; set; }
    }

    /// <summary>A user of the portal as a recipient: UserType 1 a user, 2 a user group.</summary>
    [System.Serializable]
    public class InternalUser
    {
        public long UserID { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string CompanyName { get; set; }
        public int UserType { get; set; }
    }
}
