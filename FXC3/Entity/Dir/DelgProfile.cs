namespace FXC3.Entity.Dir
{
    /// <summary>A delegation profile of a delegator (UserID): what its delegatees may do with the
    /// delegator's messages; AllowSend 0 or 1, AllowPersonalFolder 0 none, 1 read, 2 full.</summary>
    public class DelgProfile
    {
        public int ProfileID { get; set; }
        public long UserID { get; set; }
        public string DelegatorName { get; set; }
        public string Name { get; set; }
        public string Desc { get; set; }
        public int AllowSend { get; set; }
        public bool AllowMoveToTrash { get; set; }
        public bool AllowForwardToUser { get; set; }
        public bool AllowForwardToFax { get; set; }
        public bool AllowPrint { get; set; }
        public bool AllowResendMessage { get; set; }
        public bool AllowRetryFailed { get; set; }
        public bool AllowAssign { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowApproval { get; set; }
        public bool AllowTracking { get; set; }
        public int AllowPersonalFolder { get; set; }
    }
}
