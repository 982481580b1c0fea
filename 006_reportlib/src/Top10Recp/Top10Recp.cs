namespace report_lib.Top10Recp
{
    /// <summary>The ten fax numbers sent the most faxes in the range.</summary>
    public class Top10Recp : TopTenReport
    {
        public Top10Recp() : base("Top 10 recipients", "Fax number", "t2.xFaxNumber", "") { }

        public void rp_Top10Recp_NeedDataSource() { LoadTop(); }
    }
}
