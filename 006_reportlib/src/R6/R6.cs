namespace report_lib.R6
{
    /// <summary>Faxes and pages sent per domain, in the report's scope.</summary>
    public class R6 : TableReport
    {
        public R6() : base("Faxes sent per domain", false, "xDomainName", "Domain", "xFaxes", "Faxes", "xPages", "Pages") { }

        public void myReport6_NeedDataSource()
        {
            LoadFaxCounts("xDomainName", "d.xDomainName", "JOIN dbo.fxtb_Domains d ON d.xDomainID = m.xDomainID", 1, "lower(d.xDomainName)");
        }
    }
}
