namespace report_lib.R9
{
    /// <summary>The fax numbers sent to, most faxes first, in the report's scope.</summary>
    public class R9 : TableReport
    {
        public R9() : base("Fax numbers dialled most", false, "xFaxNumber", "Fax number", "xFaxes", "Faxes", "xPages", "Pages") { }

        public void myReport9_NeedDataSource()
        {
            LoadFaxCounts("xFaxNumber", "t2.xFaxNumber", "", 1, "COUNT(DISTINCT m.xMessageID) DESC, t2.xFaxNumber");
        }
    }
}
