namespace SelreLio.Outlook
{
    /// <summary>The values of the Outlook message viewer's toolbar buttons (those of the portal's
    /// viewer for the same actions; ViewObjDetail the detail view button).</summary>
    public enum MsgActions
    {
        ViewObjDetail = 2,
        MoveMsgToTrash = 100,
        DeleteMsgFrmTrash = 101,
        DeleteMsgPermanently = 102,
        RetryFailedXsact = 105,
        CancelXsact = 106,
        PauseXsact = 107,
        ResumeXsact = 108,
        ReplyApproved = 112,
        ReplyDisapproved = 113,
        MarkMsgAsReaded = 121,
        MarkMsgAsUnreaded = 122,
        RetryFailedNotification = 123,
        NotSpam = 124
    }

    /// <summary>The categories of the viewer tree's nodes: the message, a delivery, a transmission.</summary>
    public enum MsgTreeNodeTypes
    {
        Message = 0,
        Recipient = 1,
        Dispatcher = 2
    }

    public static class Enums
    {
        public enum UserFolders
        {
            Inbox = FXC3.Entity.SystemFolder.Inbox
        }
    }
}
