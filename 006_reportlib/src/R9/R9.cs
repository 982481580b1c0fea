namespace report_lib.R9
{
    /// <summary>The fax numbers sent to, most faxes first, in the report's scope.</summary>
    public class R9 : TableReport
    {
        public R9() : base("Fax numbers dialled most", false, "xFaxNumber", "Fax number", "xFaxes", "Faxes", "xPages", "Pages") { }

        public void myReport9_NeedDataSource()
        {
            var p = new FXC3.DL.DC.DataParameterCollection();
            Load(@"SELECT t2.xFaxNumber, COUNT(DISTINCT m.xMessageID) AS xFaxes, COALESCE(SUM(t2.xPageCountSent), 0) AS xPages
                FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Transmits_All a ON a.xMessageID = m.xMessageID
                     JOIN dbo.fxtb_Messages_Transmits_2 t2 ON t2.xMsgTransmitID = a.xMsgTransmitID
                WHERE m.xMsgTypeID = 1 AND m.xCrDate >= @xStartDate AND m.xCrDate < @xEndDate AND " + Scope(p) + @"
                GROUP BY t2.xFaxNumber ORDER BY COUNT(DISTINCT m.xMessageID) DESC, t2.xFaxNumber", p);
        }
    }
}
