namespace FXC3.Common
{
    /// <summary>A message's direction (xMsgTypeID).</summary>
    public enum MessageType
    {
        Outbound = 1,
        Inbound = 2
    }

    /// <summary>What was done to a message (an action log's xActionID in a message's delegation trail).</summary>
    public enum ProcessID
    {
        Send = 1,
        Resend = 2,
        RetryGateway = 3,
        Cancel = 4,
        Pause = 5,
        Resume = 6,
        MoveToTrash = 7,
        Delete = 8,
        ForwardSend = 9,
        ForwardAgent = 10,
        AssignSize = 11,
        Print = 12,
        Save = 13,
        Read = 14,
        Notification = 15
    }
}
