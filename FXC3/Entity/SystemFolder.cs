namespace FXC3.Entity
{
    /// <summary>The mailbox folders (fxtb_Users_Messages.xFolderID), numbered as the Outlook mailbox names them.</summary>
    public enum SystemFolder
    {
        Inbox = 1001,
        Outbox = 1002,
        Sent = 1003,
        Failed = 1004,
        Cancelled = 1005,
        Hold = 1006,
        Trash = 1007,
        Unrouted = 1008,
        Approval = 1011,
        Spam = 1012
    }
}
