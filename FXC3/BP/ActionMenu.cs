namespace FXC3.BP
{
    /// <summary>The values of the audit pages' toolbar buttons.</summary>
    public enum ActionMenu
    {
        Save = 0,
        SaveNClose = 1,
        Remove = 8,
        RemoveAll = 9,
        Previous = 10,
        Next = 11
    }
}
