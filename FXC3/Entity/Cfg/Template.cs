using System.Collections.Generic;

namespace FXC3.Entity.Cfg
{
    /// <summary>A delivery template of a domain: its settings per channel are components.</summary>
    public class Template
    {
        public long TemplateID { get; set; }
        public long DomainID { get; set; }
        public string Name { get; set; }
        public string Desc { get; set; }
        public int VisibilityID { get; set; }
        public List<RawComponent> ComponentList { get; set; }
    }

    /// <summary>One setting of a template: UsageRef is a ComptUsageRef name, Data its value.</summary>
    public class RawComponent
    {
        public string UsageRef { get; set; }
        public string Data { get; set; }
    }
}
