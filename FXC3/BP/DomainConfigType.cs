namespace FXC3.BP
{
    /// <summary>The kinds of domain settings (fxtb_Configs.xConfigTypeID), one per settings page.</summary>
    public enum DomainConfigType
    {
        DmnSetting = 1,
        DomainSetting = 2,
        EMAIL_SEND_SERVER = 3,
        FaxSendCustomDR = 4,
        FaxSetting = 5,
        UserPermission = 6
    }
}
