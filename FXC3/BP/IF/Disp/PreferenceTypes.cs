namespace FXC3.BP.IF.Disp
{
    /// <summary>Whose preferences GetUserPreference reads, as its delegation-profile argument: the
    /// user's own (General, 0).</summary>
    public enum PreferenceTypes
    {
        General = 0
    }
}
