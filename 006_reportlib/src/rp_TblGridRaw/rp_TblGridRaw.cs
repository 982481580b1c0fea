namespace report_lib.rp_TblGridRaw
{
    /// <summary>The raw message grid for the report's scope (USER, DOMAIN, DOMAIN &amp; CHILD, else all).</summary>
    public class rp_TblGridRaw : MessageGridReport
    {
        public rp_TblGridRaw() : base("Messages") { }

        public void rp_TblGridRaw_NeedDataSource()
        {
            var p = new FXC3.DL.DC.DataParameterCollection();
            LoadGrid(Scope(p), p);
        }
    }
}
