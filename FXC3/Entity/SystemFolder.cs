namespace FXC3.Entity
{
    /// <summary>The mailbox folders (fxtb_Users_Messages.xFolderID).</summary>
    public enum SystemFolder
    {
        Inbox = 1,
        Outbox = 2,
        Sent = 3,
        Failed = 4,
        Cancelled = 5,
        Hold = 6,
        Trash = 7,
        Approval = 8,
        Unrouted = 9,
        Spam = 10
    }
}
