/*
 * Property bag for one network printer of a domain: its address, page and font settings, margins,
 * the network account used to reach it, banner page options and visibility. It has no behaviour,
 * so callers interpret its text fields.
 */
namespace FXC3.Entity.Cfg
{
    /// <summary>A network printer of a domain (\\ServerName\Name); margins in inches, PageSize a
    /// System.Drawing.Printing.PaperKind name; NetworkUserPwd in clear text here.</summary>
    public class Printer
    {
        public int PrinterID { get; set; }
        public long DomainID { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string ServerName { get; set; }
        /// <summary>
        /// Being a name rather than a number, PageSize has to be matched against the PaperKind
        /// enumeration by text, for example "A4".
        /// </summary>
        public string PageSize { get; set; }
        public string FontName { get; set; }
        public int FontSize { get; set; }
        public int FontWeight { get; set; }
        public string HorizontalMargin { get; set; }
        public string VerticalMargin { get; set; }
        public string NetworkDomain { get; set; }
        public string NetworkUserName { get; set; }
        public string NetworkUserPwd { get; set; }
        public bool AllowBannerPage { get; set; }
        public string BannerPageValue { get; set; }
        public int VisibilityID { get; set; }
        public bool IsActive { get; set; }
    }
}
