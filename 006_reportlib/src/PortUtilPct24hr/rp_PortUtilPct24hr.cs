namespace report_lib.PortUtilPct24hr
{
    /// <summary>The 24-hour form of the outbound port utilization report: the share of each hour of the day
    /// that each port of each agent spent sending, per day, for the whole system (the site gives it no owner).</summary>
    public class rp_PortUtilPct24hr : TableReport
    {
        public rp_PortUtilPct24hr() : base("Port utilization (24 hours)", true, WithHours(0, 23, "xByDate", "Date", "xAgentName", "Agent", "xPortNo", "Port")) { }

        public void rp_PortUtilPct24hr_NeedDataSource()
        {
            var p = new FXC3.DL.DC.DataParameterCollection();
            Load(@"SELECT to_char(t2.xCompleteDate, 'MM/DD/YYYY') AS xByDate, COALESCE(NULLIF(a.xServerName, ''), '* agent does not exists') AS xAgentName, t2.xPortNo,
                    " + HourShares(0, 23) + @"
                FROM dbo.fxfn_XmitTimeDisperse_get(1, @xStartDate, @xEndDate) f JOIN dbo.fxtb_Messages_Transmits_2 t2 ON t2.xMsgTransmitID = f.xMsgTransmitID
                     LEFT JOIN dbo.fxtb_Agents a ON a.xAgentID = t2.xAgentID
                GROUP BY 1, 2, 3 ORDER BY 1, 2, 3", p);
        }
    }
}
