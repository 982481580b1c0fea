namespace report_lib.R5
{
    /// <summary>Faxes and pages received per user, in the report's scope.</summary>
    public class R5 : TableReport
    {
        public R5() : base("Faxes received per user", false, "xUserName", "User", "xFaxes", "Faxes", "xPages", "Pages") { }

        public void myReport5_NeedDataSource()
        {
            LoadFaxCounts("xUserName", "u.xUserName", "JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID", 2, "lower(u.xUserName)");
        }
    }
}
