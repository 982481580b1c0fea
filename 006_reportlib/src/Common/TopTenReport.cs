namespace report_lib
{
    /// <summary>The top-10 reports (Top10Sender, Top10Recp): the ten values of a column of the sent faxes with
    /// the most faxes in the range (then the most pages), in the report's scope (a domain and its children, or all).</summary>
    public abstract class TopTenReport : TableReport
    {
        private readonly string column, join;

        public long myDomainID { set { rMyID = value; } }

        /// <summary>column: the ranked value (an expression over the fax transmissions f and what join adds).</summary>
        protected TopTenReport(string title, string columnTitle, string column, string join)
            : base(title, false, "xTop", columnTitle, "xFaxes", "Faxes", "xPages", "Pages")
        {
            this.column = column;
            this.join = join;
        }

        protected void LoadTop()
        {
            var p = new FXC3.DL.DC.DataParameterCollection();
            Load(@"SELECT " + column + @" AS xTop, COUNT(DISTINCT m.xMessageID) AS xFaxes, COALESCE(SUM(f.xPageCountSent), 0) AS xPages
                FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Transacts t ON t.xMessageID = m.xMessageID
                     JOIN dbo.fxtb_Messages_Transmits_2 f ON f.xMsgTransactID = t.xMsgTransactID " + join + @"
                WHERE m.xMsgTypeID = 1 AND m.xCrDate >= @xStartDate AND m.xCrDate < @xEndDate AND " + Scope(p) + @"
                GROUP BY " + column + " ORDER BY COUNT(DISTINCT m.xMessageID) DESC, COALESCE(SUM(f.xPageCountSent), 0) DESC, " + column + " LIMIT 10", p);
        }
    }
}
