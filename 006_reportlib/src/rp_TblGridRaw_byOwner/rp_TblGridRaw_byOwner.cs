/*
 * Callers set the three IDs through write-only properties before the data source is requested. The
 * handler then binds them as Int64 parameters and passes LoadGrid a condition over m that names
 * them.
 */
namespace report_lib.rp_TblGridRaw_byOwner
{
    /// <summary>The raw message grid by owner: the messages of the chosen domain and user (-1: all), within
    /// the caller's domain and its children (iMyDomainID; -1: all domains).</summary>
    public class rp_TblGridRaw_byOwner : MessageGridReport
    {
        private long rDomainID = -1, rUserID = -1, rMyDomainID = -1;

        public long iDomainID { set { rDomainID = value; } }
        public long iUserID { set { rUserID = value; } }
        public long iMyDomainID { set { rMyDomainID = value; } }

        public rp_TblGridRaw_byOwner() : base("Messages by owner") { }

        public void rp_TblGridRaw_byOwner_NeedDataSource()
        {
            var p = new FXC3.DL.DC.DataParameterCollection
            {
                new FXC3.DL.DC.InputDataParameter("@xDomainID", rDomainID, System.Data.DbType.Int64),
                new FXC3.DL.DC.InputDataParameter("@xUserID", rUserID, System.Data.DbType.Int64),
                new FXC3.DL.DC.InputDataParameter("@xMyDomainID", rMyDomainID, System.Data.DbType.Int64)
            };
            // Each test is skipped when its parameter is -1. For example, with domain 5, user -1
            // and my-domain 2, the grid holds every user's messages in domain 5, provided 5 is
            // listed as a child of 2.
            LoadGrid(@"(@xDomainID = -1 OR m.xDomainID = @xDomainID) AND (@xUserID = -1 OR m.xUserID = @xUserID)
                       AND (@xMyDomainID = -1 OR m.xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WHERE xJntParentDomainID = @xMyDomainID))", p);
        }
    }
}
