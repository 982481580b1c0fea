namespace report_lib.R6
{
    /// <summary>Faxes and pages sent per domain, in the report's scope.</summary>
    public class R6 : TableReport
    {
        public R6() : base("Faxes sent per domain", false, "xDomainName", "Domain", "xFaxes", "Faxes", "xPages", "Pages") { }

        public void myReport6_NeedDataSource()
        {
            var p = new FXC3.DL.DC.DataParameterCollection();
            Load(@"SELECT d.xDomainName, COUNT(DISTINCT m.xMessageID) AS xFaxes, COALESCE(SUM(t2.xPageCountSent), 0) AS xPages
                FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Transmits_All a ON a.xMessageID = m.xMessageID
                     JOIN dbo.fxtb_Messages_Transmits_2 t2 ON t2.xMsgTransmitID = a.xMsgTransmitID
                     JOIN dbo.fxtb_Domains d ON d.xDomainID = m.xDomainID
                WHERE m.xMsgTypeID = 1 AND m.xCrDate >= @xStartDate AND m.xCrDate < @xEndDate AND " + Scope(p) + @"
                GROUP BY d.xDomainName ORDER BY lower(d.xDomainName)", p);
        }
    }
}
