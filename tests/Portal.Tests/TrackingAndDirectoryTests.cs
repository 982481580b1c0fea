using System.Diagnostics;
using System.Text.RegularExpressions;
using Xunit;
using static Portal.Tests.DomainManagementTests;

namespace Portal.Tests
{
    /// <summary>
    /// The administrator's blacklist subscriptions, tracking keys and directory-sync pages
    /// (Admin/DmnSetting), run from the start page as DomainManagementTests runs domain management.
    /// </summary>
    public class TrackingAndDirectoryTests
    {
        /// <summary>The users subscribed to the publication, by name, joined by ",".</summary>
        private static string Subscribers(string pub)
        {
            return PortalClient.Query(@"SELECT string_agg(u.xUserName, ',' ORDER BY u.xUserName) FROM dbo.fxtb_BlackListSubs s
                JOIN dbo.fxtb_Users u ON u.xUserID = s.xUserID JOIN dbo.fxtb_BlackListPubs p ON p.xBLpID = s.xBLpID WHERE p.xBLpName = $1", pub);
        }

        [Fact]
        public void BlackListPublicationsAreSubscribedByUsersAndWholeDomains()
        {
            using (var c = Start("Admin_DmnSetting_BlackListSubs.aspx"))
            {
                long plant = NewDomain(c, 1, "BlPlant" + Run), hall = NewDomain(c, plant, "BlHall" + Run);
                PortalClient.Sql(@"INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword) VALUES ($1, $3, 'x'), ($1, $4, 'x'), ($2, $5, 'x'), ($2, $6, 'x')",
                    plant, hall, "bla" + Run, "blb" + Run, "blc" + Run, "bld" + Run);
                PortalClient.Sql("INSERT INTO dbo.fxtb_BlackListPubs (xBLpName, xDescription, xIsActive) VALUES ($1, 'Junk senders', true), ($2, 'Old', false)",
                    "Spam" + Run, "Retired" + Run);
                var pub = PortalClient.Query("SELECT xBLpID FROM dbo.fxtb_BlackListPubs WHERE xBLpName = $1", "Spam" + Run);

                // Only active publications are offered; the search filters them.
                c.Get("Admin/DmnSetting/Admin_DmnSetting_BlackListSubs.aspx");
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", Run));
                Assert.NotNull(Row(c, "grdBLSub", "Spam" + Run));
                Assert.Null(Row(c, "grdBLSub", "Retired" + Run));

                // One user of the plant, then the whole hall (its node checked, category 2).
                c.Get("Admin/DmnSetting/BlackListSubsForm.aspx?id=" + pub);
                c.Post("tvDomain", "click|" + plant);
                c.Post("tlbMenu", "0", F("grdBLSub$sel", Row(c, "grdBLSub", "bla" + Run)));
                Assert.Equal("Black list publication has been subscribed to selected user(s).", Notice(c));
                c.Post("tvDomain", "check|" + hall, F("tvDomain$cat", hall + "=2"));
                c.Post("tlbMenu", "0");
                Assert.Equal("bla" + Run + ",blc" + Run + ",bld" + Run, Subscribers("Spam" + Run));

                // Opened again: the hall is shown subscribed; a later save keeps the single user.
                c.Get("Admin/DmnSetting/BlackListSubsForm.aspx?id=" + pub);
                Assert.Matches("<input[^>]*checked[^>]*>\\s*<a[^>]*>BlHall" + Run, c.Html);
                c.Post("tvDomain", "click|" + plant);
                c.Post("tlbMenu", "0");
                Assert.Equal("bla" + Run + ",blc" + Run + ",bld" + Run, Subscribers("Spam" + Run));

                // Unticking the hall ends its users' subscriptions.
                c.Post("tvDomain", "check|" + hall);
                c.Post("tlbMenu", "0", F("grdBLSub$sel", Row(c, "grdBLSub", "bla" + Run)));
                Assert.Equal("bla" + Run, Subscribers("Spam" + Run));
            }
        }
    }
}
