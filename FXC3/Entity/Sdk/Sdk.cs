namespace FXC3.Entity.Sdk
{
    /// <summary>A kind of address a web-service caller names (its SOAP name differs from the portal's
    /// own AddressType, which the same services show).</summary>
    [System.Xml.Serialization.XmlType("SdkAddressType")]
    public enum AddressType
    {
        None = 0,
        Email = 1,
        Fax = 2
    }

    /// <summary>A user's address as a web-service caller gives it: its kind, the address, whether it
    /// is the primary one and whether it is notified of received (NOR) and sent (NOS) faxes.</summary>
    public class AddressDetail
    {
        public AddressType AddressType { get; set; }
        public string Address { get; set; }
        public bool IsPrimary { get; set; }
        public bool NOR { get; set; }
        public bool NOS { get; set; }
    }

    /// <summary>A setting of a user (by its name) a web-service caller sets.</summary>
    public class UserConfig
    {
        public string ConfigName { get; set; }
        public string ConfigValue { get; set; }
    }

    /// <summary>A tracking key of a message: its ID, label and value.</summary>
    public class MsgTracking
    {
        public string TrackID { get; set; }
        public string TrackLabel { get; set; }
        public string TrackValue { get; set; }
    }

    /// <summary>A document a web-service caller sends: a file's name and bytes, or a server
    /// document by its name (FilePath empty, no bytes), merged (a cover page) or not.</summary>
    public class MsgDocument
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public byte[] FileBytes { get; set; }
        public bool IsMerge { get; set; }
    }

    /// <summary>A recipient a web-service caller gives: name, company, address (a RAW fax number
    /// when IsRawFax), its notification address and flags.</summary>
    public class MsgRecipient
    {
        public string Name { get; set; }
        public string CompanyName { get; set; }
        public string Address { get; set; }
        public AddressType AddressType { get; set; }
        public bool IsRawFax { get; set; }
        public string NotifyAddress { get; set; }
        public bool IsRRFOn { get; set; }
        public bool IsRRSOn { get; set; }
    }

    /// <summary>A fax agent preset for a message (not used by this server's routing).</summary>
    public class PresetAgent
    {
        public int AgentID { get; set; }
        public int PresetType { get; set; }
        public int PresetValue { get; set; }
    }
}
