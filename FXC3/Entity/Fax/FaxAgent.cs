using System.Collections.Generic;

namespace FXC3.Entity.Fax
{
    /// <summary>A fax agent (fxtb_FaxAgents), as it registered itself and the administrator labelled it;
    /// Utilization: the share of its ports sending now (percent).</summary>
    public class FaxAgent
    {
        public int AgentID { get; set; }
        public string ServerName { get; set; }
        public string ServerLabel { get; set; }
        public string ServerIP { get; set; }
        public string FaxDriverType { get; set; }
        public string ServicePath { get; set; }
        public string ConfigurationPath { get; set; }
        public string CountryCode { get; set; }
        public string AreaCode { get; set; }
        public int NumOfPorts { get; set; }
        public bool IsActive { get; set; }
        public bool IsFaxPoolingOn { get; set; }
        public double Utilization { get; set; }
    }

    /// <summary>A fax agent's dialing prefixes and suffixes by kind of number.</summary>
    public class DialingRule
    {
        public int AgentID { get; set; }
        public string IntlDialPrefix { get; set; }
        public string IntlDialSuffix { get; set; }
        public string DomesticDialPrefix { get; set; }
        public string DomesticDialSuffix { get; set; }
        public string CustomDialPrefix { get; set; }
        public string CustomDialSuffix { get; set; }
        public string RawDialPrefix { get; set; }
        public string RawDialSuffix { get; set; }
    }

    /// <summary>A custom dialing rule of a fax agent (as a domain's, DomainCustomRule).</summary>
    public class AgentCustomRule
    {
        public int CustomID { get; set; }
        public int AgentID { get; set; }
        public string DialString { get; set; }
        public string ReplaceWith { get; set; }
        public string AppendWith { get; set; }
        public bool IsActive { get; set; } = true;
    }

    /// <summary>A port of an agent that is (or is not) among its licensed ports.</summary>
    public class LicChannel
    {
        public int AgentID { get; set; }
        public int ChannelID { get; set; }
        public bool IsLicensed { get; set; }
    }

    /// <summary>A named group of an agent's ports.</summary>
    public class FaxChannelGroup
    {
        public int ChannelGrpID { get; set; }
        public int AgentID { get; set; }
        public string ChannelGrpName { get; set; }
        public string ChannelGrpDesc { get; set; }
    }

    /// <summary>Another fax agent, and whether it is in the group of the agent asked about.</summary>
    public class FaxAgentGroup
    {
        public int AgentID { get; set; }
        public string ServerName { get; set; }
        public bool InGroup { get; set; }
    }
}
