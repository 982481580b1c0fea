namespace FXC3.Entity.Search
{
    /// <summary>The folder a message is opened from (the mailbox's folder numbers, see
    /// Entity.SystemFolder; All: none), which sets the viewer's actions.</summary>
    public enum MsgFolderEnum
    {
        All = 1000,
        SendReceived = SystemFolder.Inbox,
        SendInProg = SystemFolder.Outbox,
        History = SystemFolder.Sent,
        SendFail = SystemFolder.Failed,
        SendPause = SystemFolder.Hold,
        Trash = SystemFolder.Trash,
        SendFailOnlyNotification = 1009,
        Approval = SystemFolder.Approval,
        Spam = SystemFolder.Spam
    }

    /// <summary>Folders a message is moved to by kind: KIV the inbox (a message kept in view).</summary>
    public enum FolderType
    {
        KIV = SystemFolder.Inbox
    }

    /// <summary>The viewer's panes (its View toolbar buttons' values).</summary>
    public enum XsactView
    {
        Image = 1,
        Detail = 2,
        History = 3,
        Content = 4
    }
}
