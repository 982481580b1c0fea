namespace report_lib.inboundPortUtilPct
{
    /// <summary>The inbound form of rp_obPortUtilPct: the share of each hour (6am to 6pm) that each port of each
    /// agent spent receiving, per day, for the received faxes of the report's scope.</summary>
    public class rp_ibPortUtilPct : TableReport
    {
        public rp_ibPortUtilPct() : base("Inbound port utilization", true, WithHours(6, 18, "xByDate", "Date", "xAgentName", "Agent", "xPortNo", "Port")) { }

        public void rp_ibPortUtilPct_NeedDataSource()
        {
            LoadPortShares(2, 6, 18, true);
        }
    }
}
