namespace FXC3.BP
{
    /// <summary>The values of the common list toolbar buttons.</summary>
    public enum RadToolBarMethodType
    {
        Refresh = 3,
        Delete = 8
    }
}
