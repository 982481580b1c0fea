namespace FXC3.BP
{
    /// <summary>The values of the document list toolbar buttons.</summary>
    public enum DocAction
    {
        Refresh = 3,
        Delete = 8
    }
}
