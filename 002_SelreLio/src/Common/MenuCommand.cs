namespace SelreLio.Common
{
    /// <summary>The values of the Outlook mailbox toolbar's buttons (as the user mailbox's Action).</summary>
    public enum MenuCommand
    {
        None = 0,
        MoveToTrash = 100,
        Delete = 101,
        DeletePermantently = 102,
        Resend = 104,
        RetyFailed = 105,
        Cancel = 106,
        Pause = 107,
        Resume = 108,
        PrintLocal = 109,
        Approve = 112,
        Disapprove = 113,
        RetryFailedNotification = 114,
        NotSpam = 115,
        MarkAsRead = 121,
        MarkAsUnRead = 122,
        Filter_AwaitApproval = 200,
        Filter_Approved = 201,
        Filter_Disapproved = 202,
        Filter_Canceled = 203,
        Filter_All = 204
    }

    /// <summary>The mailbox folders the Outlook pages name (values as FXC3.Entity.SystemFolder).</summary>
    public enum Folder
    {
        InBox = FXC3.Entity.SystemFolder.Inbox
    }
}
