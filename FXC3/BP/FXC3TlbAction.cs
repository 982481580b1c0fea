namespace FXC3.BP
{
    /// <summary>The values of the common dialog toolbar buttons.</summary>
    public enum FXC3TlbAction
    {
        Save = 1,
        SaveClose = 2,
        Reset = 3
    }
}
