/*
 * Lists failed fax transmissions for the report's scope, one row per transmission, for the base
 * table report to show.
 */
namespace report_lib.R8
{
    /// <summary>The fax transmissions that failed, by day, in the report's scope.</summary>
    public class R8 : TableReport
    {
        public R8() : base("Failed fax transmissions", true, "xDate", "Date", "xUserName", "Owner", "xFaxNumber", "Fax number", "xErrorMsg", "Error") { }

        public void myReport8_NeedDataSource()
        {
            var p = new FXC3.DL.DC.DataParameterCollection();
            // The left join keeps transmissions whose owner row is missing, with a null name. Rows
            // sort by day, then by name regardless of case, then by fax number.
            Load(@"SELECT to_char(m.xCrDate, 'YYYY-MM-DD') AS xDate, u.xUserName, t2.xFaxNumber, t2.xErrorMsg
                FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Transmits_All a ON a.xMessageID = m.xMessageID
                     JOIN dbo.fxtb_Messages_Transmits_2 t2 ON t2.xMsgTransmitID = a.xMsgTransmitID
                     LEFT JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID
                WHERE m.xMsgTypeID = 1 AND m.xCrDate >= @xStartDate AND m.xCrDate < @xEndDate AND " + Scope(p) + @" AND a.xStatusID = 1
                ORDER BY 1, lower(u.xUserName), t2.xFaxNumber", p);
        }
    }
}
