namespace FXC3.Entity.UA
{
    /// <summary>Values of toolbar items (item Value or CommandName) in the portal's forms.</summary>
    public enum ToolbarCommand
    {
        Save = 1,
        SaveNClose = 2,
        Refresh = 3,
        TestConnection = 4,
        ReadData = 5,
        Move = 7,
        Remove = 8,
        Close = 9
    }
}
