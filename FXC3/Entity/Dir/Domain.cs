using System;

namespace FXC3.Entity.Dir
{
    /// <summary>A domain of the domain tree, with the user counts of its details page.</summary>
    public class Domain
    {
        public long DomainID { get; set; }
        public string DomainName { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Creation date, UTC.</summary>
        public DateTime CrDate { get; set; }
        /// <summary>0 and an empty name for the root domain.</summary>
        public long ParentDomainID { get; set; }
        public string ParentDomainName { get; set; }
        /// <summary>Users of this domain alone.</summary>
        public DomainSummary Summary { get; set; }
        /// <summary>Users of this domain and of all its sub-domains.</summary>
        public DomainSummary SummaryInclChild { get; set; }
    }

    /// <summary>User counts of a domain; a synchronised user is one with a directory object ID.</summary>
    public class DomainSummary
    {
        public int TotalUser { get; set; }
        public int TotalSyncUser { get; set; }
        public int TotalNonSyncUser { get; set; }
    }
}
