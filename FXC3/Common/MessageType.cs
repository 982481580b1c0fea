using FXC3.Entity.Log;

namespace FXC3.Common
{
    /// <summary>A message's direction (xMsgTypeID).</summary>
    public enum MessageType
    {
        Outbound = 1,
        Inbound = 2
    }

    /// <summary>What was done to a message (an action log's xActionID in a message's delegation trail):
    /// the actions the log records carry their LogType's number; the others have numbers of their own.</summary>
    public enum ProcessID
    {
        Read = (int)LogType.MessageViewer_QueryMsgDetail,
        Send = (int)LogType.Message_Send,
        Cancel = (int)LogType.Message_Cancel,
        Pause = (int)LogType.Message_Pause,
        Resume = (int)LogType.Message_Resume,
        Resend = (int)LogType.Message_Resend,
        Delete = (int)LogType.Message_Delete,
        Print = (int)LogType.Message_Print,
        Save = (int)LogType.Message_Save,
        AssignSize = (int)LogType.Message_Assign,
        RetryGateway = 15,
        MoveToTrash = 16,
        ForwardSend = 17,
        ForwardAgent = 18,
        Notification = 19
    }
}
