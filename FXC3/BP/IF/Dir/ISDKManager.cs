namespace FXC3.BP.IF.Dir
{
    /// <summary>The business layer for callers without a portal session (the print-to-fax driver,
    /// the web services): they authenticate with a user name and password first.</summary>
    public interface ISDKManager
    {
        /// <summary>The user the last successful AuthenticateUser found (0 before).</summary>
        long AuthenticatedUID { get; }

        /// <summary>The user's ID; 0 when the name or password is wrong, 1 when the user is
        /// inactive, 2 when its domain is.</summary>
        long AuthenticateUser(string username, string password);
    }
}
