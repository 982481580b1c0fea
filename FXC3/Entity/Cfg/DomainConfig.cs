namespace FXC3.Entity.Cfg
{
    /// <summary>One setting of a domain. IsSet: the domain takes the setting from its parent
    /// (the page's "inherit from parent" box); ConfigValue is then the inherited value.</summary>
    public class DomainConfig
    {
        public long DomainID { get; set; }
        public string ConfigID { get; set; }
        public string ConfigValue { get; set; }
        public bool IsSet { get; set; }
    }

    /// <summary>A setting in force for a user (its domain's value).</summary>
    public class UserConfig
    {
        public string ConfigID { get; set; }
        public string ConfigValue { get; set; }
    }

    /// <summary>A domain's auto-purge: what is done (PurgeType TRASH: moved to the trash, DELETE:
    /// deleted) to its users' messages older than PurgeDay days, daily at PurgeTime ("HHmm", UTC)
    /// while active; PurgeDownloadOption is kept for an export before the purge (0: none).</summary>
    public class PurgeProfile
    {
        public int PurgeID { get; set; }
        public long DomainID { get; set; }
        public string PurgeType { get; set; }
        public string PurgeTime { get; set; }
        public int PurgeDay { get; set; }
        public bool IsActive { get; set; }
        public int PurgeDownloadOption { get; set; }
        public System.DateTime LastPurgeDate { get; set; }
    }

    /// <summary>The installation's serial (fxtb_SysSerial) and its licensed modules (Type LIC.GATEWAY,
    /// LIC.BARCODE, LIC.MFP; Code "True" when licensed).</summary>
    public class SysSerial
    {
        public string SerialType { get; set; }
        public string SerialName { get; set; }
        public string SerialCode { get; set; }
        public System.DateTime InstallDate { get; set; }
        public System.Collections.Generic.List<License> ModuleList { get; set; } = new System.Collections.Generic.List<License>();
    }

    public class License
    {
        public string Type { get; set; }
        public string Code { get; set; }
    }
}
