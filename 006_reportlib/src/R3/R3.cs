/*
 * Loads a table of faxes and pages sent and received per day, using the query and scope helpers of
 * its base table report. No message-type filter is applied, so both directions are read and split
 * by the shared count columns.
 */
namespace report_lib.R3
{
    /// <summary>Faxes and pages sent and received per day, in the report's scope.</summary>
    public class R3 : TableReport
    {
        public R3() : base("Fax activity per day", false, "xDate", "Date", "xFaxSent", "Faxes sent", "xPageSent", "Pages sent", "xFaxReceived", "Faxes received", "xPageReceived", "Pages received") { }

        public void myReport3_NeedDataSource()
        {
            var p = new FXC3.DL.DC.DataParameterCollection();
            // The day is text in 'YYYY-MM-DD' form, so grouping and sorting by it is
            // chronological. Scope(p) runs while the string is built, before Load receives p.
            Load(@"SELECT to_char(m.xCrDate, 'YYYY-MM-DD') AS xDate,
                    " + SentReceivedCounts + @"
                FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Transmits_All a ON a.xMessageID = m.xMessageID
                   JOIN dbo.fxtb_Messages_Transmits_2 t2 ON t2.xMsgTransmitID = a.xMsgTransmitID
                WHERE m.xCrDate >= @xStartDate AND m.xCrDate < @xEndDate AND " + Scope(p) + @"
                GROUP BY 1 ORDER BY 1", p);
        }
    }
}
