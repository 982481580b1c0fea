namespace SelreLio.User.Search
{
    /// <summary>The values of the search page's toolbar buttons (those of the mailbox toolbar for the
    /// same actions; refresh-interval buttons carry seconds and the command name 5).</summary>
    public enum SearchAction
    {
        Delete = 100,
        DeletePermanently = 102,
        Resend = 104,
        RetryFailed = 105,
        Cancel = 106,
        Pause = 107,
        Resume = 108,
        AssignMessage = 110,
        RetryFailedNotification = 114
    }
}
