namespace FXC3.Entity.Log
{
    /// <summary>An action written to the action log (dbo.fxtb_ActionLogs): its group and title are
    /// the two parts of the name.</summary>
    public enum LogType
    {
        MessageViewer_QueryMsgDetail = 1
    }
}
