namespace FXC3.Entity.Fax
{
    /// <summary>A RAW-fax custom dialing rule of a domain: a number starting with DialString gets
    /// that part replaced with ReplaceWith, or AppendWith appended. A new rule is active.</summary>
    public class DomainCustomRule
    {
        public int CustomID { get; set; }
        public long DomainID { get; set; }
        public string DialString { get; set; }
        public string ReplaceWith { get; set; }
        public string AppendWith { get; set; }
        public bool IsActive { get; set; } = true;
    }
}
