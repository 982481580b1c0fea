namespace report_lib.PortUtilPct24hr
{
    /// <summary>The 24-hour form of the outbound port utilization report: the share of each hour of the day
    /// that each port of each agent spent sending, per day, for the whole system (the site gives it no owner).</summary>
    public class rp_PortUtilPct24hr : TableReport
    {
        public rp_PortUtilPct24hr() : base("Port utilization (24 hours)", true, WithHours(0, 23, "xByDate", "Date", "xAgentName", "Agent", "xPortNo", "Port")) { }

        public void rp_PortUtilPct24hr_NeedDataSource()
        {
            LoadPortShares(1, 0, 23, false);
        }
    }
}
