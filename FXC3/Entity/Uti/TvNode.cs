using System.Collections.Specialized;

namespace FXC3.Entity.Uti
{
    /// <summary>A node of a tree view: its text (Name), value, category and image, and attributes.</summary>
    public class TvNode
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Category { get; set; }
        public string ImageUrl { get; set; }
        public NameValueCollection Attributes { get; set; } = new NameValueCollection();
    }
}
