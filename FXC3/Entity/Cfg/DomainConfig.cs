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
}
