namespace report_lib.inboundPortUtilPct
{
    /// <summary>The inbound form of rp_obPortUtilPct: the share of each hour (6am to 6pm) that each port of each
    /// agent spent receiving, per day, for the received faxes of the report's scope.</summary>
    public class rp_ibPortUtilPct : TableReport
    {
        public rp_ibPortUtilPct() : base("Inbound port utilization", true, WithHours(6, 18, "xByDate", "Date", "xAgentName", "Agent", "xPortNo", "Port")) { }

        public void rp_ibPortUtilPct_NeedDataSource()
        {
            var p = new FXC3.DL.DC.DataParameterCollection();
            Load(@"SELECT to_char(t2.xCompleteDate, 'MM/DD/YYYY') AS xByDate, COALESCE(NULLIF(a.xServerName, ''), '* agent does not exists') AS xAgentName, t2.xPortNo,
                    " + HourShares(6, 18) + @"
                FROM dbo.fxfn_XmitTimeDisperse_get(2, @xStartDate, @xEndDate) f JOIN dbo.fxtb_Messages_Transmits_2 t2 ON t2.xMsgTransmitID = f.xMsgTransmitID
                     JOIN dbo.fxtb_Messages_Transacts t ON t.xMsgTransactID = t2.xMsgTransactID JOIN dbo.fxtb_Messages m ON m.xMessageID = t.xMessageID
                     LEFT JOIN dbo.fxtb_Agents a ON a.xAgentID = t2.xAgentID
                WHERE " + Scope(p) + @"
                GROUP BY 1, 2, 3 ORDER BY 1, 2, 3", p);
        }
    }
}
