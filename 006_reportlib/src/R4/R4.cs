namespace report_lib.R4
{
    /// <summary>Faxes and pages sent per owner (user), in the report's scope.</summary>
    public class R4 : TableReport
    {
        public R4() : base("Faxes sent per user", false, "xUserName", "User", "xFaxes", "Faxes", "xPages", "Pages") { }

        public void myReport4_NeedDataSource()
        {
            var p = new FXC3.DL.DC.DataParameterCollection();
            Load(@"SELECT u.xUserName, COUNT(DISTINCT m.xMessageID) AS xFaxes, COALESCE(SUM(t2.xPageCountSent), 0) AS xPages
                FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Transmits_All a ON a.xMessageID = m.xMessageID
                     JOIN dbo.fxtb_Messages_Transmits_2 t2 ON t2.xMsgTransmitID = a.xMsgTransmitID
                     JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID
                WHERE m.xMsgTypeID = 1 AND m.xCrDate >= @xStartDate AND m.xCrDate < @xEndDate AND " + Scope(p) + @"
                GROUP BY u.xUserName ORDER BY lower(u.xUserName)", p);
        }
    }
}
