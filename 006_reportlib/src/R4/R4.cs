namespace report_lib.R4
{
    /// <summary>Faxes and pages sent per owner (user), in the report's scope.</summary>
    public class R4 : TableReport
    {
        public R4() : base("Faxes sent per user", false, "xUserName", "User", "xFaxes", "Faxes", "xPages", "Pages") { }

        public void myReport4_NeedDataSource()
        {
            LoadFaxCounts("xUserName", "u.xUserName", "JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID", 1, "lower(u.xUserName)");
        }
    }
}
