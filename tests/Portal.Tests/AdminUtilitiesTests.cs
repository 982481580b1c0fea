/*
 * Tests the administrator's utility pages: the audit log, user and contact imports, the scheduled
 * purge, assigning a message to another user, and the licensing and reports pages. Each test signs
 * the administrator in with Start, seeds or backdates rows with PortalClient.Sql, and drives the
 * page or a dialog opened in a second client. It then reads the stored result back with
 * PortalClient.Query. Result can only be called after an import page has rendered its
 * showResultWin call, since the result id is read from it.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.MailboxTests;
using static Portal.Tests.UserSettingsTests;

namespace Portal.Tests
{
    /// <summary>The administrator's utilities: the audit log, imports, auto-purge, forwarding and
    /// assigning messages, and the support pages.</summary>
    public class AdminUtilitiesTests
    {
        /// <summary>The import's result page, as the import page opens it (showResultWin), as text.</summary>
        private static string Result(PortalClient c, string page)
        {
            // The result window is fetched by a second client built from c, using the id inside
            // showResultWin('...') on c's page. Tags become spaces and whitespace runs collapse,
            // so <td>3</td><td>&nbsp;</td> reads as " 3 &nbsp; "; entities stay encoded.
            using (var w = new PortalClient(c))
            {
                w.Get("Admin/Utilities/" + page + ".aspx?id=" + Regex.Match(c.Html, "showResultWin\\('([^']+)'\\)").Groups[1].Value);
                return Regex.Replace(Regex.Replace(w.Html, "<[^>]+>", " "), "\\s+", " ");
            }
        }

        [Fact]
        public void AuditShowsSignInsAndKeepsACommentOnAnEntry()
        {
            PortalClient.Sql("INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword) VALUES (1, $1, crypt('pw1', gen_salt('bf')))", "aud" + Run);
            // A sign-in with the wrong password leaves a failed LOGIN entry for this user, which
            // the filter below must find.
            new PortalClient().SignIn("aud" + Run, "wrong");
            using (var c = Start("Audit.aspx"))
            {
                // Filtering by user name with the error flag set must leave exactly one grid row.
                c.Post("btnFilter", "", F("btnFilter", "Filter", "txtPrimaryUsr", "aud" + Run, "ddlIsError", "1"));
                var row = Regex.Match(c.Html, "name=\"grdAudit\\$sel\" value=\"(\\d+)\"").Groups[1].Value;
                Assert.Single(Regex.Matches(c.Html, "name=\"grdAudit\\$sel\""));
                // The newest log entry of this user is that failed sign-in; it is opened in its
                // details dialog and given a comment.
                var id = PortalClient.Query("SELECT max(l.xLogID) FROM dbo.fxtb_ActionLogs l JOIN dbo.fxtb_Users u ON u.xUserID = l.xUserID WHERE u.xUserName = $1", "aud" + Run);
                using (var entry = new PortalClient(c))
                {
                    entry.Get("Admin/Utilities/ActionDetails.aspx?id=" + id);
                    Assert.Equal("LOGIN", entry.Fields()["txtActTitle"]);
                    Assert.Equal("True", entry.Fields()["txtIsErr"]);
                    entry.Post("tlbMenu", Item(entry, "Save and close"), F("txtXtraCmt", "Typo"));
                    Assert.Contains("closeWin(2, 'Log is saved successfully.', 'ok')", entry.Html);
                    Assert.Equal("Typo", PortalClient.Query("SELECT xExtraComment FROM dbo.fxtb_ActionLogs WHERE xLogID = $1", long.Parse(id)));
                }
                // Deleting by the grid row's selection value removes the same entry, as the count
                // afterwards shows.
                c.Post("tlbMenu", Item(c, "Delete"), F("grdAudit$sel", row));
                Assert.Equal("Selected action log(s) deleted successfully.", Notice(c));
                Assert.Equal("0", PortalClient.Query("SELECT count(*) FROM dbo.fxtb_ActionLogs WHERE xLogID = $1", long.Parse(id)));
            }
        }

        [Fact]
        public void UsersAreImportedWithRoutesAndBadLinesReported()
        {
            using (var c = Start("Admin_Utilities_ImportUsers.aspx"))
            {
                // Importing with no attached file stops with a notice before any row is read.
                c.Post("tlbMenu", Item(c, "Import"));
                Assert.Equal("No import file is attached!", Notice(c));
                // Row 1 is the header. Row 2 has no password, so the txtUsrPwd default applies, as
                // the later sign-in shows; row 3 has no user name, and row 4 reuses an existing
                // one. The fax number ends in the last two digits of Run: 1234 pads to 01234 and
                // yields 34.
                var file = "UserName,Password,DisplayName,Email,FirstName,LastName,FaxNumber\nimp" + Run + ",,Ida,ida@example.com,Ida,Park,+1 555 01" + Run.PadLeft(5, '0').Substring(3)
                    + "\n,x,Nobody,,,,\nadmin,x,Again,,,,\n";
                // Routes come from the FaxNumber column with length 4 and priority 30. The check
                // below expects one type-2 address and a route of priority 30 whose destination is
                // the user id as text.
                c.PostFile("tlbMenu", Item(c, "Import"), F("txtUsrPwd", "start1", "ddlRouteField", "FaxNumber", "txtRouteLen", "4", "txtRoutePriority", "30"),
                    "fuImptFile", "users.csv", Encoding.UTF8.GetBytes(file));
                Assert.Equal("Import is done.", Notice(c));
                var result = Result(c, "aResultImportUser");
                Assert.Contains("2 imp" + Run + " Imported", result);
                Assert.Contains("3 &nbsp; The user name is empty.", result);
                Assert.Contains("4 admin The user name is taken.", result);
                Assert.Equal("Ida|1|30", PortalClient.Query(@"SELECT u.xDisplayName || '|' || (SELECT count(*) FROM dbo.fxtb_Users_Addresses a WHERE a.xUserID = u.xUserID AND a.xAddressTypeID = 2)
                    || '|' || r.xPriority FROM dbo.fxtb_Users u JOIN dbo.fxtb_IBRoutes r ON r.xDestExprID = u.xUserID::text WHERE u.xUserName = $1", "imp" + Run));
                Assert.True(new PortalClient().SignIn("imp" + Run, "start1").Contains("Logout"));
            }
        }

        [Fact]
        public void ContactsAreImportedIntoANewBookAndGroup()
        {
            using (var c = Start("Admin_Utilities_ImportContacts.aspx"))
            {
                c.Post("ajxManager", "US");
                // There is no header row and fields are split on semicolons. The first row is
                // complete, the second has neither fax nor e-mail, and the third has only a fax
                // number.
                var file = "Ann;Acme;555 0100;ann@example.com\nBob;;;\nCid;Co;555 0102;\n";
                // Value 0 together with a typed $Input name creates a new book and a new group
                // under those names.
                c.PostFile("tlbMenu", Item(c, "Import"), F("ddlHasHdr", "0", "ddlDeliFormat", "SEMICOLON", "ddlAddrBook", "0", "ddlAddrBook$Input", "Book" + Run,
                    "ddlContactGrp", "0", "ddlContactGrp$Input", "Group" + Run), "fuImportFile", "c.csv", Encoding.UTF8.GetBytes(file));
                // Without a header, rows are counted from 1, so the rejected second row is
                // reported as row 2.
                Assert.Contains("2 Bob The row has no fax number or e-mail address.", Result(c, "aResultImportContact"));
                // Contacts in the new book are listed in id order: the two accepted rows, then the
                // group, which is stored as a contact too. The group holds those two contacts.
                Assert.Equal("Ann,Cid,Group" + Run + "|2", PortalClient.Query(@"SELECT string_agg(c.xDisplayName, ',' ORDER BY c.xContactID) || '|'
                    || (SELECT count(*) FROM dbo.fxtb_Contacts_GrpMembers m JOIN dbo.fxtb_Contacts g ON g.xContactID = m.xGroupID WHERE g.xDisplayName = $2)
                    FROM dbo.fxtb_Contacts c JOIN dbo.fxtb_AddrBooks b USING (xAddrBookID) WHERE b.xAddrBookName = $1", "Book" + Run, "Group" + Run));
            }
        }

        [Fact]
        public void PurgeProfileIsSavedAndTheScheduledPurgeRuns()
        {
            using (var user = StartAsUser("prg" + Run, "fSendMessage.aspx")) Send(user, "Old" + Run);
            // Backdating by 5000 days puts the message past the 4000-day threshold saved below.
            PortalClient.Sql("UPDATE dbo.fxtb_Messages SET xCrDate = xCrDate - interval '5000 days' WHERE xSubject = $1", "Old" + Run);
            using (var c = Start("aPurge.aspx"))
            {
                // The profile is the root domain's; the purge moves messages older than 4000 days to the trash.
                c.Post("tlbMenu", Item(c, "Save"), F("ddlPrgAction", "TRASH", "txtPrgOlder", "4000", "ddlEnable", "1", "tpStartPrg", "00:00"));
                Assert.Equal("Setting is updated.", Notice(c));
                string folder = null;
                // Polls every 5 seconds, at most 16 times (about 80 seconds), until the message
                // sits in the folder the purge is expected to move it to.
                for (int i = 0; i < 16 && folder != "1007"; i++)
                {
                    Thread.Sleep(5000);
                    folder = PortalClient.Query("SELECT um.xFolderID FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Messages m USING (xMessageID) WHERE m.xSubject = $1", "Old" + Run);
                }
                Assert.Equal("1007", folder);
                // Disables the profile again so the schedule stops acting on later test data.
                c.Post("tlbMenu", Item(c, "Save"), F("ddlEnable", "0"));
            }
        }

        [Fact]
        public void AdministratorAssignsAUsersMessageToAnother()
        {
            PortalClient.NewUser("asb" + Run);
            using (var user = StartAsUser("asa" + Run, "fSendMessage.aspx")) Send(user, "Asg" + Run);
            // ids has the form messageId|userMessageId and goes both into the dialog URL and into
            // hfData.
            var ids = PortalClient.Query(@"SELECT um.xMessageID || '|' || um.xUserMsgID FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Users u USING (xUserID) WHERE u.xUserName = $1", "asa" + Run);
            using (var c = Start("WELSARIX_Web_Admin_Utilities_SearchForm.aspx"))
            using (var dialog = new PortalClient(c))
            {
                dialog.Get("Admin/Utilities/Admin_Utilities_MessageAction.aspx?at=1&ids=" + ids);
                dialog.Post("tlbMenu", "v:111", F("hfData", ids));
                // Submitting before a user is picked is refused.
                Assert.Equal("Choose a user.", Notice(dialog));
                PickUser(dialog, "asb" + Run, ids);
                dialog.Post("tlbMenu", "v:111", F("hfData", ids));
                Assert.Contains("assigned to user(s) successfully.", dialog.Html);
                // After the assignment the target user is the message's only holder, so the sender
                // no longer has it.
                Assert.Equal("asb" + Run, PortalClient.Query(@"SELECT string_agg(u.xUserName, ',') FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Users u USING (xUserID)
                    WHERE um.xMessageID = $1", long.Parse(ids.Split('|')[0])));
            }
        }

        [Fact]
        public void LicensingShowsTheSerialOnceInstalledAndTheReportsOpenWithTheDomain()
        {
            using (var c = Start("Licensing.aspx"))
            {
                // Runs only when the database has no serial: the page must say so, then a serial
                // and the gateway licence are inserted. ON CONFLICT DO NOTHING leaves an existing
                // licence row alone.
                if (PortalClient.Query("SELECT count(*) FROM dbo.fxtb_SysSerial") == "0")
                {
                    Assert.Equal("Missing installation serial ID", Notice(c));
                    PortalClient.Sql("INSERT INTO dbo.fxtb_SysSerial (xSerialCode, xSerialName) VALUES ('S-' || $1, 'Lab')", Run);
                    PortalClient.Sql("INSERT INTO dbo.fxtb_SysLicenses (xLicType, xLicCode) VALUES ('LIC.GATEWAY', 'True') ON CONFLICT DO NOTHING");
                }
                PortalClient.Sql("INSERT INTO dbo.fxtb_FaxAgents (xServerName, xNumOfPorts) VALUES ($1, 4)", "lic" + Run);
                // Reloading after the inserts must show no notice.
                c.Get("Admin/Support/Licensing.aspx");
                Assert.Null(Notice(c));
                // No licence allows an agent's ports.
                Assert.Matches(new Regex(">lic" + Run + "<(?:(?!</tr>).)*>0<", RegexOptions.Singleline), c.Html);
                Assert.StartsWith("S-", c.Fields()["txtSrlCode"]);
                Assert.Contains("id=\"imgFxcGW\" src=\"../../Images/check3.png\"", c.Html);
                c.Get("Admin/Utilities/aReports.aspx");
                // The sites open over the administrator's domain with its sub-domains; the report by owner lists the domains under it.
                Assert.Contains("'?uid=" + PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = 'admin'") + "&' + (scope || 'wcDmnID') + '=1'", c.Html);
                Assert.Contains("openReport('/tblGridByOwner/Default.aspx', 'dmnID')", c.Html);
            }
        }
    }
}
