namespace SelreLio.User.Setting
{
    /// <summary>The toolbar values of the user's profile page.</summary>
    public enum MenuItem
    {
        Save = 1,
        Refresh = 3
    }
}
