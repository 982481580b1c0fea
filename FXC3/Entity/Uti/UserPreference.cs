namespace FXC3.Entity.Uti
{
    /// <summary>What a user may do with its messages (its domain's user permissions; acting for a
    /// delegator, also what the delegation profile allows).</summary>
    public class UserPreference
    {
        public bool AllowSend { get; set; }
        public bool AllowBroadcast { get; set; }
        public bool AllowMoveToTrash { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowDeletePermanent { get; set; }
        public bool AllowForward { get; set; }
        public bool AllowForwardToUser { get; set; }
        public bool AllowPrint { get; set; }
        public bool AllowResend { get; set; }
        public bool AllowRetry { get; set; }
        public bool AllowAssign { get; set; }
        public bool AllowApproval { get; set; }
        public bool AllowTracking { get; set; }
        public bool AllowOCR { get; set; }
        public bool AllowViewMsgHistory { get; set; }
        /// <summary>0 none, 1 the user's folders, 2 folders it may also move messages into.</summary>
        public int AllowPersonalFolder { get; set; }
        public string PrintSaveFormat { get; set; }
    }

    /// <summary>Which approval requests a list shows.</summary>
    public enum ApprovalFilter
    {
        PendingApproval = 0,
        AwaitingOnly = PendingApproval,
        Approved = 1,
        ApprovedOnly = Approved,
        Disapproved = 2,
        DisapprovedOnly = Disapproved,
        Cancelled = 3,
        ExceptDisApproved = Cancelled,
        All = 4
    }
}
