using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.SendMessageTests;
using static Portal.Tests.UserSettingsTests;

namespace Portal.Tests
{
    /// <summary>The fax agent that the start command runs (001's WelsaRixFaxAgent.exe on the stand-in
    /// Eicon board): messages sent from the portal are delivered or fail, incoming calls (dropped in
    /// the board's line folder, .run/faxline) are routed to an inbox, and the portal reaches it.</summary>
    public class FaxAgentTests
    {
        /// <summary>
        /// Resolved five directories up from the test binaries' folder; the fail and call tests
        /// write their .line files here, so the folder must exist when they run.
        /// </summary>
        private static readonly string Line = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../.run/faxline"));

        /// <summary>Waits (up to 30 s) until the query answers the value; returns its last answer.</summary>
        private static string Await(string expected, string sql, params object[] values)
        {
            // Starts as null, so the first query always runs unless the expected value is null
            // itself.
            string answer = null;
            // Queries, sleeps 250 ms, then checks again, stopping on a match or after 30 s (about
            // 120 tries at most). The last answer is returned either way, so a timeout makes the
            // caller's Assert.Equal print what was seen instead of hanging.
            for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 30 && answer != expected; Thread.Sleep(250))
                answer = PortalClient.Query(sql, values);
            return answer;
        }

        /// <summary>Sends a message from the send page to the fax numbers, with one picture attached; returns its ID.</summary>
        private static long SendFax(string user, params string[] numbers)
        {
            // The send page and the attach dialog are separate clients; the second is built from
            // the first.
            using (var c = StartAsUser(user, "fSendMessage.aspx"))
            using (var dialog = new PortalClient(c))
            {
                // One postback per number, each recipient named "R" plus its number.
                foreach (var n in numbers)
                    c.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecipientName", "R" + n, "txtFaxNo", n));
                // The dialog page is fetched before its upload is posted, then the picture from
                // Png() goes up as page.png.
                dialog.Get("User/Messages/fAttachDoc.aspx");
                dialog.PostFile("btnUpload", "", F("btnUpload", "Attach"), "upAttachDocfile0", "page.png", Png());
                // Sent to the page's ajax manager after the upload and before Send; the test
                // depends on this order.
                c.Post("ajxManager", "AD:");
                c.Post("btnSend", "", F("btnSend", "Send", "txtSubject", "Fax " + user));
                // The notice must read exactly "Message N created."; N is the message number, not
                // the ID, so it is mapped to xMessageID below.
                var no = Regex.Match(Notice(c), @"^Message (\d+) created\.$");
                Assert.True(no.Success, Notice(c));
                return long.Parse(PortalClient.Query("SELECT xMessageID FROM dbo.fxtb_Messages WHERE xMessageNo = $1", no.Groups[1].Value));
            }
        }

        [Fact]
        public void MessageToTwoFaxNumbersIsDeliveredWithItsPages()
        {
            // Two numbers, so two transmits are expected below.
            long id = SendFax("fas" + Run, "55571" + Run, "55572" + Run);
            // Waits until the message's status and its mailbox folder read 0 and 1003.
            Assert.Equal("0|1003", Await("0|1003", "SELECT m.xStatusID || '|' || um.xFolderID FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Users_Messages um USING (xMessageID) WHERE m.xMessageID = $1", id));
            // One entry per completed transmit (xCompleteDate set), sorted by number, as
            // number:status:pages sent:attempts; each is 1 page in 1 attempt since only one
            // picture is attached.
            Assert.Equal("55571" + Run + ":0:1:1,55572" + Run + ":0:1:1", PortalClient.Query(@"SELECT string_agg(t.xFaxNumber || ':' || a.xStatusID || ':' || t.xPageCountSent || ':' || t.xAttempts, ',' ORDER BY t.xFaxNumber)
                FROM dbo.fxtb_Messages_Transmits_2 t JOIN dbo.fxtb_Messages_Transmits_All a USING (xMsgTransmitID) WHERE a.xMessageID = $1 AND t.xCompleteDate IS NOT NULL", id));
        }

        [Fact]
        public void LibraryPictureAndCoverPageAreFaxedAndAResendReachesTheInternalUserAtOnce()
        {
            // Rita is an internal recipient; the library folder and both documents are inserted
            // straight into the database in domain 1.
            var rita = PortalClient.NewUser("far" + Run);
            var folder = int.Parse(PortalClient.Query("INSERT INTO dbo.fxtb_DocFolders (xDomainID, xFolderName) VALUES (1, $1) RETURNING xFolderID", "Lib" + Run));
            // The scan stores PNG bytes with type 1; the cover stores HTML text with type 2.
            var scan = PortalClient.Query("INSERT INTO dbo.fxtb_Documents (xFolderID, xDocName, xDocTypeID, xDocFileExt, xFileBytes) VALUES ($1, 'Scan', 1, '.png', $2) RETURNING xDocumentID", folder, Png());
            var cover = PortalClient.Query("INSERT INTO dbo.fxtb_Documents (xFolderID, xDocName, xDocTypeID, xDocFileExt, xContent) VALUES ($1, 'Cover', 2, '.html', '<html><body>Cover</body></html>') RETURNING xDocumentID", folder);
            using (var c = StartAsUser("fal" + Run, "fSendMessage.aspx"))
            {
                // One external fax recipient, Ann.
                c.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecipientName", "Ann", "txtFaxNo", "55575" + Run));
                // Adds Rita by user ID; the value ends in a comma.
                c.Post("ajxManager", "AU:" + rita + ",");
                // Each SD: postback adds a library document as ID|name|type|False.
                c.Post("ajxManager", "SD:" + scan + "|Scan|1|False");
                c.Post("ajxManager", "SD:" + cover + "|Cover|2|False");
                c.Post("btnSend", "", F("btnSend", "Send", "txtSubject", "Lib" + Run));
                // The subject carries Run, so it finds this test's message alone.
                var id = long.Parse(PortalClient.Query("SELECT xMessageID FROM dbo.fxtb_Messages WHERE xSubject = $1", "Lib" + Run));
                // Each document counts the pages it is sent with.
                Assert.Equal("Scan.png:1,Cover.html:1", PortalClient.Query("SELECT string_agg(xDocName || ':' || xPageCount, ',' ORDER BY xSeq) FROM dbo.fxtb_Messages_Documents WHERE xMessageID = $1", id));
                // Joins only the sender's own mailbox row (um.xUserID = m.xUserID) and the
                // transmit of the message's transaction; result is status|folder|pages
                // sent|attempts.
                const string sent = @"SELECT m.xStatusID || '|' || um.xFolderID || '|' || t.xPageCountSent || '|' || t.xAttempts FROM dbo.fxtb_Messages m
                    JOIN dbo.fxtb_Users_Messages um ON um.xMessageID = m.xMessageID AND um.xUserID = m.xUserID
                    JOIN dbo.fxtb_Messages_Transacts x ON x.xMessageID = m.xMessageID JOIN dbo.fxtb_Messages_Transmits_2 t USING (xMsgTransactID) WHERE m.xMessageID = $1";
                // The cover page and the picture: two pages.
                Assert.Equal("0|1003|2|1", Await("0|1003|2|1", sent, id));

                // Resent from the Sent folder: the internal user has it again at once, the fax goes out again.
                c.Get("User/Messages/uMsg.aspx?id=1003&folder=Sent");
                // Selects the row whose text contains the subject in the Sent grid and clicks the
                // toolbar's Resend item.
                c.Post("tlbMenu", MailboxTests.Item(c, "Resend"), F("grdMsg$sel", Row(c, "grdMsg", "Lib" + Run)));
                // Two rows for Rita in folder 1001: one from the first send and one from the
                // resend.
                Assert.Equal("2", PortalClient.Query("SELECT count(*) FROM dbo.fxtb_Users_Messages WHERE xUserID = $1 AND xMessageID = $2 AND xFolderID = 1001", rita, id));
                // Pages stay 2 while attempts rise from 1 to 2.
                Assert.Equal("0|1003|2|2", Await("0|1003|2|2", sent, id));
            }
        }

        [Fact]
        public void JobTheBoardFailsLeavesTheMessageFailed()
        {
            // The board's line: the number does not answer.
            File.WriteAllText(Path.Combine(Line, "fail" + Run + ".line"), "fail 55573" + Run + " 3\n");
            // Half a second passes between writing the line file and sending.
            Thread.Sleep(500);
            long id = SendFax("faf" + Run, "55574" + Run, "55573" + Run);
            // One failed transmit is enough: the message reads 1|1004 although the other number
            // was delivered.
            Assert.Equal("1|1004", Await("1|1004", "SELECT m.xStatusID || '|' || um.xFolderID FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Users_Messages um USING (xMessageID) WHERE m.xMessageID = $1", id));
            // In transmit order; the delivered number has an empty error after its status 0.
            Assert.Equal("55574" + Run + ":0:,55573" + Run + ":1:The fax was not delivered: NoAnswer.", PortalClient.Query(@"SELECT string_agg(t.xFaxNumber || ':' || a.xStatusID || ':' || t.xErrorMsg, ',' ORDER BY a.xMsgTransmitID)
                FROM dbo.fxtb_Messages_Transmits_2 t JOIN dbo.fxtb_Messages_Transmits_All a USING (xMsgTransmitID) WHERE a.xMessageID = $1", id));
            // Searched for, it shows the error.
            using (var c = new PortalClient())
            {
                // A fresh session signed in as the same sender.
                c.SignIn("faf" + Run, "pw1");
                c.Get(SearchTests.Criteria("subj", "Fax faf" + Run));
                // The search results append the transmit error after " - ".
                Assert.Contains(" - The fax was not delivered: NoAnswer.", c.Html);
            }
        }

        [Fact]
        public void IncomingCallLandsInTheInboxOfTheRoutedUser()
        {
            // Left undisposed here and wrapped in using only at the end, so the same Inbox session
            // checks the page after the call arrives.
            var c = StartAsUser("fai" + Run, "folder=Inbox");
            var user = long.Parse(PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", "fai" + Run));
            // Priority 1 route with destination type 11 and the user's ID as expression; it
            // matches on caller ID 5550000 or on route digits 88 plus Run, and the call below
            // matches by its digits.
            PortalClient.Sql("INSERT INTO dbo.fxtb_IBRoutes (xPriority, xRouteByString, xDestTypeID, xDestExprID) VALUES (1, $1, 11, $2)",
                "$$MESSAGE.XSACT.XMIT.CALLER_ID$$ = 5550000 OR $$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = 88" + Run, user.ToString());
            var tiff = Path.Combine(Path.GetTempPath(), "incoming" + Run + ".tif");
            // The PNG is re-saved as a one-page TIFF in the temp folder for the call line to point
            // at.
            using (var page = new Bitmap(Image.FromStream(new MemoryStream(Png())))) page.Save(tiff, System.Drawing.Imaging.ImageFormat.Tiff);
            // The call line gives the route digits, caller 5551234 and the TIFF path.
            File.WriteAllText(Path.Combine(Line, "call" + Run + ".line"), "call 88" + Run + " 5551234 " + tiff + "\n");
            // Waits for the routed copy: message type 2 in folder 1001, one page, with the
            // caller's number stored as the transmit's fax number.
            Assert.Equal("2|1001|1|5551234", Await("2|1001|1|5551234", @"SELECT m.xMsgTypeID || '|' || um.xFolderID || '|' || d.xPageCount || '|' || t.xFaxNumber FROM dbo.fxtb_Users_Messages um
                JOIN dbo.fxtb_Messages m USING (xMessageID) JOIN dbo.fxtb_Messages_Documents d USING (xMessageID)
                JOIN dbo.fxtb_Messages_Transmits_2 t ON t.xMsgTransactID = (SELECT xMsgTransactID FROM dbo.fxtb_Messages_Transacts WHERE xMessageID = m.xMessageID) WHERE um.xUserID = $1", user));
            // The Inbox shows its caller ID.
            using (c)
            {
                // Reloads the Inbox URL the session already has, now that the message exists.
                c.Get(c.Url.PathAndQuery.TrimStart('/'));
                Assert.Contains(">5551234<", c.Html);
            }
        }

        [Fact]
        public void PortalReachesTheRunningAgent()
        {
            // Test() must answer true from the agent on port 2373.
            using (var call = new SelreLio.FaxAgentCall("127.0.0.1", "2373", false))
                Assert.True(call.Test());
        }

        /// <summary>
        /// The lowest-ID Eicon agent, as a string; callers int.Parse it, which throws if there is
        /// none.
        /// </summary>
        private static string Agent() { return PortalClient.Query("SELECT min(xAgentID) FROM dbo.fxtb_FaxAgents WHERE xFaxDriverType = 'Eicon'"); }

        [Fact]
        public void PortConfigurationIsSavedAndPushedToTheRunningAgent()
        {
            var agent = Agent();
            // The channel on port 1 of that agent.
            var port = PortalClient.Query("SELECT xChannelID FROM dbo.fxtb_FaxChannels WHERE xAgentID = $1 AND xPortNo = 1", int.Parse(agent));
            using (var a = new PortalClient())
            {
                a.SignIn("admin", "admin");
                a.Get("Admin/Services/EditPortConfig.aspx?id=" + port + "&faid=" + agent);
                // Greeting type WavFile with a .txt path, to trip validation on the first save.
                var form = F("txtAnsRing", "3", "txtDialTmOut", "45", "txtLclCSID", "CSID " + Run, "txtTDDigit", "4", "txtTWTmout", "7", "ddlGType", "WavFile",
                    "txtGWavFile", "hello.txt", "ddlHdrStyle", "Custom", "txtCustFxHdr", "From " + Run);
                a.Post("tlbMenu", MailboxTests.Item(a, "Save"), form);
                // The path is refused because it is not a .wav, and nothing closes.
                Assert.Equal("Missing WAV file path.", Notice(a));
                form["txtGWavFile"] = "hello.wav";
                a.Post("tlbMenu", MailboxTests.Item(a, "Save"), form);
                // A valid save ends with the dialog's closeWin() call in the response.
                Assert.Contains("closeWin()", a.Html);
                Assert.Equal("3:CSID " + Run + ":WavFile", PortalClient.Query("SELECT xAnswerRings || ':' || xLocalCSID || ':' || xGreetingType FROM dbo.fxtb_FaxChannels WHERE xChannelID = $1", int.Parse(port)));
                // Read back from the running agent: CSID, answer rings and dial timeout come back
                // as entered, while the 7 entered for tone wait comes back as 7000.
                using (var call = new SelreLio.FaxAgentCall("127.0.0.1", "2373", false))
                    Assert.Equal("CSID " + Run + "|3|45|7000", call.FAChannel.GetChanLocalID(0, 1) + "|" + call.FAChannel.GetChanAnswerRing(0, 1)
                        + "|" + call.FAChannel.GetChanDialTimeout(0, 1) + "|" + call.FAChannel.GetChannelToneWaitTimeout(0, 1));
            }
        }

        [Fact]
        public void AgentCustomDialingRulesAreImportedAndExported()
        {
            var agent = Agent();
            using (var a = new PortalClient())
            {
                a.SignIn("admin", "admin");
                a.Get("Admin/Services/aImportAgentCustomRules.aspx?id=" + agent);
                // One malformed line is reported with its line number and text, and nothing is
                // imported.
                a.Post("tlbMenu", MailboxTests.Item(a, "Import"), F("txtDR", "bad line"));
                Assert.Equal("Line 1 is not a dialing rule (dial string;r|a;digits[;1|0]): bad line", Notice(a));
                // The first rule has no active flag, the second ends in ;0.
                a.Post("tlbMenu", MailboxTests.Item(a, "Import"), F("txtDR", "00" + Run + ";r;+44\n9" + Run + ";a;#;0"));
                Assert.Contains("closeWin()", a.Html);
                a.Get("Common/Dialog/ExportCustomDialingRule.aspx?aid=" + agent);
                // On export the missing flag becomes ;1, the ;0 stays, and lines end in CRLF.
                Assert.Contains("00" + Run + ";r;+44;1\r\n9" + Run + ";a;#;0\r\n", a.Html);
            }
        }

        /// <summary>The fax agent console (Admin/Services/Admin_Services_FaxAgent) on the running agent, on the given tab.</summary>
        private static PortalClient Console(string agent, string tab)
        {
            // Signs in as admin, opens the console, picks the agent in the toolbar drop-down, then
            // switches to the tab given by index; the caller disposes the client.
            var a = new PortalClient();
            a.SignIn("admin", "admin");
            a.Get("Admin/Services/Admin_Services_FaxAgent.aspx");
            a.Post("tlbMenu$ctl00$ddlFaxAgent", "", F("tlbMenu$ctl00$ddlFaxAgent", agent));
            a.Post("tsFaxAgent", tab);
            return a;
        }

        [Fact]
        public void ConsoleSavesTheAgentAndItsPortsAndPushesThePortsToTheAgent()
        {
            var agent = Agent();
            using (var a = Console(agent, "0"))
            {
                // Checkbox value "on" is saved as true in xIsFaxPoolingOn.
                a.Post("tlbSaveAgentInfo", "0", F("txtFALbl", "Agent " + Run, "txtCtryCode", "1", "txtAreaCode", "555", "chkFxNumPool", "on"));
                Assert.Equal("Fax agent info saved.", Notice(a));
                Assert.Equal("Agent " + Run + "|1|555|true", PortalClient.Query("SELECT xServerLabel || '|' || xCountryCode || '|' || xAreaCode || '|' || xIsFaxPoolingOn FROM dbo.fxtb_FaxAgents WHERE xAgentID = $1", int.Parse(agent)));
                a.Post("tsFaxAgent", "1");
                // Posting null for the fourth row's checkbox leaves it unchecked, so only that
                // port is saved send-disabled.
                a.Post("tlbSavePort", "1", F("grdFaxAgnt$ctl05$chkSendEnabled", null));
                Assert.Equal("true,true,true,false", PortalClient.Query("SELECT string_agg(xSendEnabled::text, ',' ORDER BY xPortNo) FROM dbo.fxtb_FaxChannels WHERE xAgentID = $1", int.Parse(agent)));
                // The agent reports the change too: True for one channel, False for the other.
                using (var call = new SelreLio.FaxAgentCall("127.0.0.1", "2373", false))
                    Assert.Equal("True|False", call.FAChannel.IsChannelSendEnabled(1, 0) + "|" + call.FAChannel.IsChannelSendEnabled(1, 1));
                // Turned back on so the agent's ports are all send-enabled again for the other
                // tests.
                a.Post("tlbSavePort", "1", F("grdFaxAgnt$ctl05$chkSendEnabled", "on"));
            }
        }

        [Fact]
        public void ConsoleKeepsTheAgentsDialingRulesAndPortGroups()
        {
            var agent = Agent();
            using (var a = Console(agent, "2"))
            {
                // Saves the international and domestic dial prefixes on the rules tab.
                a.Post("tlbSaveRules", "0", F("txtIntlDialPre", "011", "txtDomDialPre", "1"));
                Assert.Equal("011|1", PortalClient.Query("SELECT xIntlDialPrefix || '|' || xDomesticDialPrefix FROM dbo.fxtb_FaxAgents WHERE xAgentID = $1", int.Parse(agent)));
                // An empty dial string is refused with a notice.
                a.Post("tlbAddRules", "1", F("tlbAddRules$ctl00$txtDialStr", "", "tlbAddRules$ctl00$ddlCustDRType", "a", "tlbAddRules$ctl00$txtCustDRValue", "#"));
                Assert.Equal("Enter the dial string.", Notice(a));
                a.Post("tlbAddRules", "1", F("tlbAddRules$ctl00$txtDialStr", "77" + Run, "tlbAddRules$ctl00$ddlCustDRType", "a", "tlbAddRules$ctl00$txtCustDRValue", "#"));
                var rule = PortalClient.Query("SELECT xCustomID FROM dbo.fxtb_FaxAgents_CustomRules WHERE xDialString = $1", "77" + Run);
                // Posts the move form directly with the rule's ID and target position 1.
                a.Post("", "", F("hfCustomID", rule, "txtMoveRule", "1", "btnMoveRule", "Move"));
                Assert.Equal("1|#|true", PortalClient.Query("SELECT xSeq || '|' || xAppendWith || '|' || xIsActive FROM dbo.fxtb_FaxAgents_CustomRules WHERE xCustomID = $1", int.Parse(rule)));
                // Replaced with nothing: exported as a replace rule.
                a.Post("tlbAddRules", "1", F("tlbAddRules$ctl00$txtDialStr", "88" + Run, "tlbAddRules$ctl00$ddlCustDRType", "r", "tlbAddRules$ctl00$txtCustDRValue", ""));
                // A second client built from the console's session reads the export.
                using (var export = new PortalClient(a))
                {
                    export.Get("Common/Dialog/ExportCustomDialingRule.aspx?aid=" + agent);
                    // The replace rule with no value is written with an empty field between the
                    // semicolons and flag 1.
                    Assert.Contains("\n88" + Run + ";r;;1\r\n", export.Html);
                }

                a.Post("tsFaxAgent", "4");
                // Moves unassigned ports 0 and 1 into the new group's list before saving.
                a.Post("lbxUnassigned", "transfer|to|0,1");
                a.Post("tlbPortGrp", "0", F("txtGrpName", "Group " + Run, "txtGrpDesc", "two ports"));
                Assert.Equal("New port group saved.", Notice(a));
                // The same name is tried again with one port; the save is refused and the group
                // keeps both members.
                a.Post("lbxUnassigned", "transfer|to|0");
                a.Post("tlbPortGrp", "0", F("txtGrpName", "Group " + Run));
                Assert.Equal("A port group with this name already exists.", Notice(a));
                Assert.Equal("2", PortalClient.Query(@"SELECT count(*) FROM dbo.fxtb_FaxChannelGroups g
                    JOIN dbo.fxtb_FaxChannelGroups_Members m USING (xChannelGrpID) JOIN dbo.fxtb_FaxChannels c USING (xChannelID) WHERE g.xChannelGrpName = $1", "Group " + Run));
            }
        }

        [Fact]
        public void ConsoleRefusesUnlicensedPortsKeepsAgentGroupsAndRemovesAnAgent()
        {
            var agent = Agent();
            // A second agent, used for the agent group and then deleted.
            PortalClient.Sql("INSERT INTO dbo.fxtb_FaxAgents (xServerName) VALUES ($1)", "other" + Run);
            var other = PortalClient.Query("SELECT xAgentID FROM dbo.fxtb_FaxAgents WHERE xServerName = $1", "other" + Run);
            using (var a = Console(agent, "5"))
            {
                // Tries to license one port while the licence allows none; the refusal leaves the
                // agent with no licensed ports.
                a.Post("lbxUnlicensed", "transfer|to|0");
                a.Post("tlbMenuLP", "0");
                Assert.Equal("Only 0 port(s) are licensed.", Notice(a));
                Assert.Equal("0", PortalClient.Query("SELECT count(*) FROM dbo.fxtb_FaxChannels WHERE xAgentID = $1 AND xIsLicensed", int.Parse(agent)));

                a.Post("tsFaxAgent", "6");
                // The checkbox value for the other agent is taken from the HTML by its label,
                // since its ID is only known at runtime.
                var box = Regex.Match(a.Html, "name=\"lbxAgntGrp\\$chk\" value=\"(\\d+)\"[^>]*>\\s*other" + Run).Groups[1].Value;
                a.Post("tlbSaveAgntGrp", "0", F("lbxAgntGrp$chk", box));
                // The group then holds just the other agent.
                Assert.Equal(other, PortalClient.Query("SELECT string_agg(xMemberAgentID::text, ',') FROM dbo.fxtb_FaxAgents_Groups WHERE xAgentID = $1", int.Parse(agent)));

                // Switches the console to the other agent and posts toolbar item 2; its row is
                // gone afterwards.
                a.Post("tlbMenu$ctl00$ddlFaxAgent", "", F("tlbMenu$ctl00$ddlFaxAgent", other));
                a.Post("tlbMenu", "2");
                Assert.Equal("0", PortalClient.Query("SELECT count(*) FROM dbo.fxtb_FaxAgents WHERE xAgentID = $1", int.Parse(other)));
            }
        }
    }
}
