namespace SelreLio.User.Messages
{
    /// <summary>The values of the mailbox toolbar's buttons (and the command names of its Move and
    /// refresh-interval buttons, whose values are a folder and a number of seconds).</summary>
    public enum Action
    {
        Add = 3,
        Refresh = 3,
        Move = 7,
        MoveToTrash = 100,
        Delete = 101,
        DeletePermanent = 102,
        Resend = 104,
        Retry = 105,
        Cancel = 106,
        Pause = 107,
        Resume = 108,
        PrintLocal = 109,
        ApprovalApproved = 112,
        ApprovalDisapproved = 113,
        RetryNotification = 114,
        MoveToInbox = 115,
        MarkAsRead = 121,
        MarkAsUnread = 122,
        PendingApprovalFilter = 200,
        Approved = 201,
        Disapproved = 202,
        CancelledApproval = 203,
        AllApprovalFilter = 204
    }
}
