namespace SelreLio.Admin.Services
{
    /// <summary>The values of the queue page's toolbar buttons (and the command name of its
    /// refresh-interval buttons, whose values are a number of seconds).</summary>
    public enum MessageAction
    {
        Refresh = 3,
        RefreshInterval = 4,
        Cancel = 106,
        Pause = 107,
        Resume = 108,
        Purge = 110,
        Reschedule = 111,
        Reset = 112,
        ForceReschedule = 113,
        ForceReset = 114
    }
}
