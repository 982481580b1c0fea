namespace report_lib
{
    /// <summary>The top-10 reports (Top10Sender, Top10Recp): the ten values of a column of the sent faxes with
    /// the most faxes in the range (then the most pages), in the report's scope (a domain and its children, or all).</summary>
    public abstract class TopTenReport : TableReport
    {
        private readonly string column, join;

        public long myDomainID { set { rMyID = value; } }

        /// <summary>column, join: as LoadFaxCounts takes them.</summary>
        protected TopTenReport(string title, string columnTitle, string column, string join)
            : base(title, false, "xTop", columnTitle, "xFaxes", "Faxes", "xPages", "Pages")
        {
            this.column = column;
            this.join = join;
        }

        protected void LoadTop()
        {
            LoadFaxCounts("xTop", column, join, 1, "COUNT(DISTINCT m.xMessageID) DESC, COALESCE(SUM(t2.xPageCountSent), 0) DESC, " + column + " LIMIT 10");
        }
    }
}
