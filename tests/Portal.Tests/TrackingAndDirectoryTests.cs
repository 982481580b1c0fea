/*
 * Covers three groups of administrator pages under Admin/DmnSetting. These are blacklist
 * subscriptions for single users and whole domains, tracking dictionaries with their entries and
 * the tracking keys that use them, and the directory connection test against a local LDAP server.
 * Each test builds its rows through the pages or SQL, then checks the effect in the database,
 * often as one joined string so one assertion covers several rows. Ldap starts the directory
 * server before the test that needs it and stops it in a finally block.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.DomainSettingsTests;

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
            // Yields null when nobody is subscribed, since string_agg over no rows is null.
            return PortalClient.Query(@"SELECT string_agg(u.xUserName, ',' ORDER BY u.xUserName) FROM dbo.fxtb_BlackListSubs s
                JOIN dbo.fxtb_Users u ON u.xUserID = s.xUserID JOIN dbo.fxtb_BlackListPubs p ON p.xBLpID = s.xBLpID WHERE p.xBLpName = $1", pub);
        }

        [Fact]
        public void BlackListPublicationsAreSubscribedByUsersAndWholeDomains()
        {
            using (var c = Start("Admin_DmnSetting_BlackListSubs.aspx"))
            {
                // The hall is a child domain of the plant. Two users go into each, so a
                // whole-domain subscription can be told apart from a single user's.
                long plant = NewDomain(c, 1, "BlPlant" + Run), hall = NewDomain(c, plant, "BlHall" + Run);
                PortalClient.Sql(@"INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword) VALUES ($1, $3, 'x'), ($1, $4, 'x'), ($2, $5, 'x'), ($2, $6, 'x')",
                    plant, hall, "bla" + Run, "blb" + Run, "blc" + Run, "bld" + Run);
                PortalClient.Sql("INSERT INTO dbo.fxtb_BlackListPubs (xBLpName, xDescription, xIsActive) VALUES ($1, 'Junk senders', true), ($2, 'Old', false)",
                    "Spam" + Run, "Retired" + Run);
                var pub = PortalClient.Query("SELECT xBLpID FROM dbo.fxtb_BlackListPubs WHERE xBLpName = $1", "Spam" + Run);

                // Only active publications are offered; the search filters them.
                c.Get("Admin/DmnSetting/Admin_DmnSetting_BlackListSubs.aspx");
                // The search text is Run, which ends both publications' names, so only the active
                // flag keeps the retired one out.
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", Run));
                Assert.NotNull(Row(c, "grdBLSub", "Spam" + Run));
                Assert.Null(Row(c, "grdBLSub", "Retired" + Run));

                // One user of the plant, then the whole hall (its node checked, category 2).
                c.Get("Admin/DmnSetting/BlackListSubsForm.aspx?id=" + pub);
                // Clicking the plant's node lists its users in grdBLSub; the save then subscribes
                // only the selected one.
                c.Post("tvDomain", "click|" + plant);
                c.Post("tlbMenu", "0", F("grdBLSub$sel", Row(c, "grdBLSub", "bla" + Run)));
                Assert.Equal("Black list publication has been subscribed to selected user(s).", Notice(c));
                // Checking the hall with category 2 subscribes every user in it. The result is
                // both hall users plus the one selected plant user, while the plant's other user
                // stays out.
                c.Post("tvDomain", "check|" + hall, F("tvDomain$cat", hall + "=2"));
                c.Post("tlbMenu", "0");
                Assert.Equal("bla" + Run + ",blc" + Run + ",bld" + Run, Subscribers("Spam" + Run));

                // Opened again: the hall is shown subscribed; a later save keeps the single user.
                c.Get("Admin/DmnSetting/BlackListSubsForm.aspx?id=" + pub);
                // When the form opens again, the hall's checkbox is rendered checked, just before
                // its link.
                Assert.Matches("<input[^>]*checked[^>]*>\\s*<a[^>]*>BlHall" + Run, c.Html);
                c.Post("tvDomain", "click|" + plant);
                // Saved with no user selected, the subscriptions stay as they were.
                c.Post("tlbMenu", "0");
                Assert.Equal("bla" + Run + ",blc" + Run + ",bld" + Run, Subscribers("Spam" + Run));

                // Unticking the hall ends its users' subscriptions.
                c.Post("tvDomain", "check|" + hall);
                c.Post("tlbMenu", "0", F("grdBLSub$sel", Row(c, "grdBLSub", "bla" + Run)));
                Assert.Equal("bla" + Run, Subscribers("Spam" + Run));
            }
        }

        [Fact]
        public void TrackingDictionariesEntriesAndKeysAreSavedListedAndDeleted()
        {
            using (var c = Start("Admin_DmnSetting_TrackDictionaries.aspx"))
            {
                long dmn = NewDomain(c, 1, "Track" + Run);
                c.Get("Admin/DmnSetting/TrackDictionary.aspx?did=" + dmn);
                // An empty name is refused with a notice.
                c.Post("tlbMenu", "0", F("txtName", ""));
                Assert.Equal("Enter the dictionary name.", Notice(c));
                c.Post("tlbMenu", "0", F("txtName", "Regions" + Run, "ddlVisibility", "2"));
                // After the save, hfDictID holds the new dictionary's ID; the checks and later
                // pages use it.
                var dict = c.Fields()["hfDictID"];
                // A new dictionary is active and keeps its domain and the chosen visibility.
                Assert.Equal(dmn + "|2|true", PortalClient.Query("SELECT xDomainID || '|' || xVisibilityID || '|' || xIsActive FROM dbo.fxtb_TrackDicts WHERE xDictID = $1", int.Parse(dict)));

                c.Get("Admin/DmnSetting/Admin_DmnSetting_TrackEntry.aspx?dictID=" + dict);
                c.Post("tlbMenu", "0", F("txtEntryNm", "North", "txtEntryVal", "N"));
                Assert.Contains("CloseWin('Dictionary entry is saved.','ok')", c.Html);
                c.Get("Admin/DmnSetting/Admin_DmnSetting_TrackEntry.aspx?dictID=" + dict);
                // An auto-number entry with an increment of 0 is refused; 5 is accepted below.
                c.Post("tlbMenu", "0", F("txtEntryNm", "Ticket", "ddlEntryType", "2", "txtAutoNum", "100", "txtIncrementBy", "0"));
                Assert.Equal("An auto number needs an increment of 1 or more.", Notice(c));
                c.Post("tlbMenu", "0", F("txtEntryNm", "Ticket", "ddlEntryType", "2", "txtAutoNum", "100", "txtIncrementBy", "5"));
                // The Ticket row shows its value stored as empty text: a null would make the whole
                // || chain null, and string_agg would leave the row out. The plain entry keeps
                // type 1, with zeroes in the auto-number fields.
                Assert.Equal("North|N|1|0|0,Ticket||2|100|5", PortalClient.Query(@"SELECT string_agg(xEntryName || '|' || xEntryValue || '|' || xEntryTypeID || '|' || xEntryAutoNumber || '|' || xIncrementBy,
                    ',' ORDER BY xEntryName) FROM dbo.fxtb_TrackDicts_Values WHERE xDictID = $1", int.Parse(dict)));

                c.Get("Admin/DmnSetting/TrackDictionary.aspx?id=" + dict);
                // Command 3 deletes only the selected entry.
                c.Post("tlbMenu", "3", F("grdEntry$sel", Row(c, "grdEntry", "North")));
                Assert.Null(Row(c, "grdEntry", "North"));
                Assert.NotNull(Row(c, "grdEntry", "Ticket"));

                // A tracking key offering the dictionary; its checks come first.
                c.Get("Admin/DmnSetting/TrackCfg.aspx?did=" + dmn);
                // An unclosed group makes the mask an invalid regular expression.
                c.Post("tlbMenu", "0", F("txtDispLbl", "Cost centre", "ddlDataFormat", "8", "txtMask", "([A-Z]"));
                Assert.StartsWith("The regular expression is not valid", Notice(c));
                // A maximum below the minimum is refused.
                c.Post("tlbMenu", "0", F("txtDispLbl", "Cost centre", "ddlDataFormat", "1", "txtMinLength", "10", "txtMaxLength", "5"));
                Assert.Equal("The maximum length must not be less than the minimum length.", Notice(c));
                // A valid key: format 8 with its mask, lengths 2 to 12, required, and offering the
                // dictionary.
                c.Post("tlbMenu", "0", F("txtDispLbl", "Cost centre", "ddlDataFormat", "8", "txtMask", "^[A-Z]{2}[0-9]+$", "txtMinLength", "2", "txtMaxLength", "12",
                    "ddlIsRequired", "1", "ddlValDict", dict));
                Assert.Contains("closeWin('1','Track key is saved.','ok')", c.Html);
                Assert.Equal("8|^[A-Z]{2}[0-9]+$|true|" + dict, PortalClient.Query(
                    "SELECT xDataFormat || '|' || xCustomFormat || '|' || xIsRequired || '|' || xDictID FROM dbo.fxtb_TrackCfgs WHERE xDomainID = $1", dmn));

                c.Get("Admin/DmnSetting/Admin_DmnSetting_TrackCfgs.aspx");
                PickDomain(c, dmn);
                // The key list shows format 8 under the label Regular Expression.
                Assert.Contains(">Regular Expression<", c.Html);
                // Command 1 deletes the selected key, after which the domain has no key left.
                c.Post("tlbMenu", "1", F("grdTrackCfgs$sel", Row(c, "grdTrackCfgs", "Cost centre")));
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_TrackCfgs WHERE xDomainID = $1", dmn));

                c.Get("Admin/DmnSetting/Admin_DmnSetting_TrackDictionaries.aspx");
                PickDomain(c, dmn);
                // The dictionary is then deleted the same way.
                c.Post("tlbMenu", "1", F("grdTrackDict$sel", Row(c, "grdTrackDict", "Regions" + Run)));
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_TrackDicts WHERE xDomainID = $1", dmn));
            }
        }

        /// <summary>Runs scripts/ldap.sh (Debian's slapd on 127.0.0.1 with the tests' directory.ldif).</summary>
        private static void Ldap(string args)
        {
            // Takes the repository root as five levels above the test's output directory;
            // scripts/ldap.sh is run from there.
            var root = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
            // Waits for the script to exit before returning, so the next step never overlaps it.
            using (var p = Process.Start(new ProcessStartInfo("bash", "scripts/ldap.sh " + args) { WorkingDirectory = root, UseShellExecute = false }))
                p.WaitForExit();
        }

        [Fact]
        public void DirectoryLogonIsTestedOverLdapAndTheReadPreviewNeedsAProfile()
        {
            // Starts the server on port 3891, the port the connection test page is given below;
            // the finally block stops it whatever the outcome.
            Ldap("3891");
            try
            {
                using (var c = new PortalClient())
                {
                    c.SignIn("admin", "admin");
                    // prov and server arrive in the query string and fill the form, as the
                    // txtServer check shows.
                    c.Get("Admin/DmnSetting/aTestExtConnection.aspx?prov=OPEN.LDAP&server=127.0.0.1:3891");
                    Assert.Equal("127.0.0.1:3891", c.Fields()["txtServer"]);
                    // A bind with the entry's right password succeeds, and one with a wrong
                    // password fails.
                    c.Post("tlbMenu", "0", F("txtUsrNm", "uid=alice,ou=People,dc=example,dc=test", "txtPwd", "alice-pw"));
                    Assert.Equal("Authentication success.", Notice(c));
                    c.Post("tlbMenu", "0", F("txtUsrNm", "uid=alice,ou=People,dc=example,dc=test", "txtPwd", "bob-pw"));
                    Assert.Equal("Failed to authenticate!", Notice(c));
                    // An empty password would bind anonymously: it is refused, and the page reports the empty field.
                    c.Post("tlbMenu", "0", F("txtUsrNm", "uid=alice,ou=People,dc=example,dc=test", "txtPwd", ""));
                    Assert.Equal("Failed to authenticate!", Notice(c));
                    Assert.NotEqual("", Reported(c));

                    // No page puts a directory profile in the session: the preview reads nothing.
                    c.Get("Admin/DmnSetting/aReadDirectorySync.aspx?id=dirsync&data=title|100");
                    Assert.Null(Notice(c));
                    Assert.Equal("", c.Fields()["txtTotalUsr"]);
                }
            }
            finally
            {
                Ldap("stop 3891");
            }
        }
    }
}
