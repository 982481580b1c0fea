namespace report_lib.Top10Sender
{
    /// <summary>The ten users who sent the most faxes in the range.</summary>
    public class Top10Sender : TopTenReport
    {
        public Top10Sender() : base("Top 10 senders", "Sender", "u.xUserName", "JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID") { }

        public void rp_Top10Sender_NeedDataSource() { LoadTop(); }
    }
}
