namespace SelreLio.Admin.Services
{
    /// <summary>The values of the port configuration's toolbar buttons.</summary>
    public enum FormAction
    {
        Save = 0,
        SaveAll = 1
    }
}
