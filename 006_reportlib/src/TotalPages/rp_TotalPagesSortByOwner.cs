/*
 * Totals fax and page counts per owner for the report's scope and hands the rows to the base table
 * report, which shows them under the headers given in the constructor.
 */
namespace report_lib.TotalPages
{
    /// <summary>The fax pages sent and received per owner, sorted by the owner's name, in the report's scope.</summary>
    public class rp_TotalPagesSortByOwner : TableReport
    {
        public rp_TotalPagesSortByOwner() : base("Total pages by owner", false, "xUserName", "Owner", "xFaxSent", "Faxes sent", "xPageSent", "Pages sent", "xFaxReceived", "Faxes received", "xPageReceived", "Pages received", "xTotalPages", "Total pages") { }

        public void rp_TotalPagesSortByOwner_NeedDataSource()
        {
            var p = new FXC3.DL.DC.DataParameterCollection();
            // The inner join on users drops messages with no matching user. Grouping is by name,
            // so two users who share a name are merged. xTotalPages adds pages from both
            // directions, and names are sorted regardless of case.
            Load(@"SELECT u.xUserName,
                    " + SentReceivedCounts + @",
                    COALESCE(SUM(t2.xPageCountSent), 0) AS xTotalPages
                FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Transmits_All a ON a.xMessageID = m.xMessageID
                     JOIN dbo.fxtb_Messages_Transmits_2 t2 ON t2.xMsgTransmitID = a.xMsgTransmitID
                     JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID
                WHERE m.xCrDate >= @xStartDate AND m.xCrDate < @xEndDate AND " + Scope(p) + @"
                GROUP BY u.xUserName ORDER BY lower(u.xUserName)", p);
        }
    }
}
