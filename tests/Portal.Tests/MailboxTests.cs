/*
 * Covers a user's mailbox folders. Tests sign in to a folder with StartAsUser, send or insert
 * messages, then post toolbar commands for rows found with Row, and check the grid and the
 * database. The helpers are shared with other test classes. Send fills the send page in a second
 * client, and PickUser and Keys read from the HTML the values the pages' scripts would post. Item
 * finds a toolbar index by its text, and State condenses one user's mailbox to
 * "status:folder:read" entries in entry order.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.UserSettingsTests;

namespace Portal.Tests
{
    /// <summary>A user's mailbox folders (User/Messages/uMsg) from the user start page, with a message sent first.</summary>
    public class MailboxTests
    {
        /// <summary>Sends a message to a fax number from the send page (in a dialog of c's session).</summary>
        internal static void Send(PortalClient c, string subject, string recipient = "Ann")
        {
            // A separate client built from c, so c stays on the folder page it had open.
            using (var send = new PortalClient(c))
            {
                send.Get("User/Messages/fSendMessage.aspx");
                send.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecipientName", recipient, "txtFaxNo", "555 0100"));
                send.Post("btnSend", "", F("btnSend", "Send", "txtSubject", subject));
            }
        }

        /// <summary>Moves the user to the chosen list of a forward or assign dialog (MessageAction) open for the messages ids.</summary>
        internal static void PickUser(PortalClient dialog, string user, string ids)
        {
            string index = null;
            // Takes the option value whose trimmed text equals the user name. If names repeat, the
            // last match wins.
            foreach (Match o in Regex.Matches(dialog.Html, "<option value=\"(\\d+)\" data-v=\"[^\"]*\">\\s*([^<\\s]+)\\s*</option>"))
                if (o.Groups[2].Value == user) index = o.Groups[1].Value;
            // Fails the test instead of posting a null index.
            Assert.NotNull(index);
            // hfData carries the message ids with the transfer, as the dialog posts them with
            // every action.
            dialog.Post("lbxUsrFrom", "transfer|to|" + index, F("hfData", ids));
        }

        /// <summary>The "messageID|userMsgID" of the row that shows the cell, as the pages' selectedMsgs() builds it from the row's data-keys.</summary>
        internal static string Keys(PortalClient c, string cell)
        {
            // Finds the row whose cell text is exactly cell and takes its data-keys attribute,
            // HTML-decoded from &quot; to quotes. Singleline lets a row span lines; the lookahead
            // keeps the match inside one row.
            var keys = System.Net.WebUtility.HtmlDecode(Regex.Match(c.Html, "<tr[^>]*data-keys=\"([^\"]*)\"[^>]*>(?:(?!</tr>).)*>" + Regex.Escape(cell) + "<", RegexOptions.Singleline).Groups[1].Value);
            // Takes the digits after each key. Keys with xMessageID 42 and xUserMsgID 7 give 42|7,
            // and a missing key leaves its side empty.
            return Regex.Match(keys, "\"xMessageID\":\"(\\d*)").Groups[1].Value + "|" + Regex.Match(keys, "\"xUserMsgID\":\"(\\d*)").Groups[1].Value;
        }

        /// <summary>The toolbar item (index as the toolbar posts it) whose text is given.</summary>
        internal static string Item(PortalClient c, string text)
        {
            // Takes the data-idx value just before a span with exactly this text, such as 0:3. It
            // is empty when no item has that text.
            return Regex.Match(c.Html, "data-idx=\"([\\d:]+)\"[^>]*>\\s*<span class=\"rtbText\">" + Regex.Escape(text) + "<").Groups[1].Value;
        }

        private static string State(string user)
        {
            // Ordered by xUserMsgID, the order the entries were made. Each part is
            // status:folder:read, with read as true or false.
            return PortalClient.Query(@"SELECT string_agg(m.xStatusID || ':' || um.xFolderID || ':' || um.xIsRead, ',' ORDER BY um.xUserMsgID)
                FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Messages m USING (xMessageID) JOIN dbo.fxtb_Users u ON u.xUserID = um.xUserID WHERE u.xUserName = $1", user);
        }

        [Fact]
        public void OutboxMessagesArePausedResumedCancelledTrashedAndDeleted()
        {
            using (var c = StartAsUser("mbx" + Run, "folder=Outbox"))
            {
                // Two messages go into the Outbox.
                foreach (var subject in new[] { "First", "Second" }) Send(c, subject + Run);
                // Refreshed every 30 seconds: the timer's tick reads the folder again.
                c.Post("tlbMenu", Item(c, "30 seconds"));
                Assert.Contains("\"interval\":30000", c.Html);
                c.Post("tmRefresh", "");
                Assert.NotNull(Row(c, "grdMsg", "First" + Run));
                // Quick search narrows the grid to Second, so First drops out.
                c.Post("tlbMenu$tlbbtnSearch$txtQSearch", "", F("tlbMenu$tlbbtnSearch$txtQSearch", "Second" + Run));
                var second = Row(c, "grdMsg", "Second" + Run);
                Assert.Null(Row(c, "grdMsg", "First" + Run));
                c.Post("tlbMenu", Item(c, "Pause"), F("grdMsg$sel", second));
                // Pause sets Second to status 23 while First keeps 5. Both stay read in folder
                // 1002.
                Assert.Equal("5:1002:true,23:1002:true", State("mbx" + Run));
                c.Post("tlbMenu", Item(c, "Resume"), F("grdMsg$sel", second));
                c.Post("tlbMenu", Item(c, "Mark as unread"), F("grdMsg$sel", second));
                // Resume puts Second back at 5 and Mark as unread clears its read flag. The grid
                // then renders that row bold.
                Assert.Equal("5:1002:true,5:1002:false", State("mbx" + Run));
                Assert.Matches("<tr [^>]*xIsRead&quot;:&quot;False[^>]*style=\"font-weight:bold;\"", c.Html);
                // Clears the search, so First is listed again for Cancel.
                c.Post("tlbMenu$tlbbtnSearch$txtQSearch", "", F("tlbMenu$tlbbtnSearch$txtQSearch", ""));
                c.Post("tlbMenu", Item(c, "Cancel"), F("grdMsg$sel", Row(c, "grdMsg", "First" + Run)));
                // Cancel moves First to status 15 and folder 1005.
                Assert.Equal("15:1005:true,5:1002:false", State("mbx" + Run));

                c.Get("User/Default.aspx");
                // Follows the start page's link to folder 1005, HTML-decoding the &amp; in its
                // href.
                c.Get("User/" + System.Web.HttpUtility.HtmlDecode(Regex.Match(c.Html, "href=\"(Messages/uMsg.aspx\\?id=1005[^\"]*)\"").Groups[1].Value));
                c.Post("tlbMenu", Item(c, "Move to trash"), F("grdMsg$sel", Row(c, "grdMsg", "First" + Run)));
                c.Get("User/Messages/uMsg.aspx?id=1007&folder=Trash");
                // Once deleted from Trash (folder 1007) the entry is gone, leaving only Second.
                c.Post("tlbMenu", Item(c, "Delete"), F("grdMsg$sel", Row(c, "grdMsg", "First" + Run)));
                Assert.Equal("5:1002:false", State("mbx" + Run));

                // Three pages of two in the Inbox: once the third page's messages are trashed, the second page is shown.
                PortalClient.Sql(@"WITH m AS (INSERT INTO dbo.fxtb_Messages (xUserID, xSentByUserID, xDomainID, xSubject, xStatusID, xCrDate)
                                     SELECT u.xUserID, u.xUserID, 1, 'In' || n || $2, 0, now() - n * interval '1 minute' FROM dbo.fxtb_Users u, generate_series(1, 6) n WHERE u.xUserName = $1 RETURNING xUserID, xMessageID)
                                   INSERT INTO dbo.fxtb_Users_Messages (xUserID, xMessageID, xFolderID) SELECT xUserID, xMessageID, 1001 FROM m", "mbx" + Run, Run);
                // The inserted messages are n minutes old, so In1 is the newest. Shown newest
                // first, the pages of two are In1-In2, In3-In4 and In5-In6.
                c.Get("User/Messages/uMsg.aspx?id=1001&folder=Inbox");
                c.Post("grdMsg", "PageSize|2");
                // Page numbers count from 0, so Page|2 is the third page: In5 and In6.
                c.Post("grdMsg", "Page|2");
                c.Post("tlbMenu", Item(c, "Move to trash"), F("grdMsg$sel", Row(c, "grdMsg", "In5" + Run) + "," + Row(c, "grdMsg", "In6" + Run)));
                // With four messages left, the grid shows the last page that still exists: In3 at
                // row 0, In4 at row 1, and In1 not on it.
                Assert.Equal("0|1", Row(c, "grdMsg", "In3" + Run) + "|" + Row(c, "grdMsg", "In4" + Run));
                Assert.Null(Row(c, "grdMsg", "In1" + Run));
            }
        }

        [Fact]
        public void MessagesAreForwardedToAUserOfTheDomain()
        {
            // The forward target is created first, so the dialog lists them.
            PortalClient.NewUser("mbt" + Run);
            using (var c = StartAsUser("mbf" + Run, "folder=Outbox"))
            using (var dialog = new PortalClient(c))
            {
                Send(c, "Fwd" + Run);
                // Reloads the Outbox, so the sent message's row and its data-keys are present.
                c.Get(c.Url.PathAndQuery.TrimStart('/'));
                var ids = Keys(c, "Fwd" + Run);

                // The mailbox opens MessageAction with the picked messages; the user is moved to the chosen list.
                dialog.Get("User/Messages/MessageAction.aspx?at=2&ids=" + ids);
                // Forwarding with no user chosen is refused; the same v:103 post succeeds after
                // PickUser.
                dialog.Post("tlbMenu", "v:103", F("hfData", ids));
                Assert.Equal("Choose a user.", Notice(dialog));
                PickUser(dialog, "mbt" + Run, ids);
                dialog.Post("tlbMenu", "v:103", F("hfData", ids));
                Assert.Contains("closeWindow('Selected message(s) forwarded to user(s) successfully.','ok')", dialog.Html);
                // The sender's copy is marked forwarded. The target gets an unread Inbox entry
                // that is not.
                Assert.Equal("mbf" + Run + ":1002:true,mbt" + Run + ":1001:false", PortalClient.Query(@"SELECT string_agg(u.xUserName || ':' || um.xFolderID || ':' || um.xIsForwarded, ',' ORDER BY um.xUserMsgID)
                    FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Users u ON u.xUserID = um.xUserID WHERE um.xMessageID = $1", long.Parse(ids.Split('|')[0])));
            }
        }

        [Fact]
        public void ApproverApprovesAMessageAndTheDeepLinkOpensItsViewer()
        {
            using (var c = StartAsUser("mba" + Run, "folder=Approval"))
            {
                var user = long.Parse(PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", "mba" + Run));
                // The message starts at status 10, with the user as its own approver and an entry
                // in folder 1002.
                var msg = long.Parse(PortalClient.Query(@"INSERT INTO dbo.fxtb_Messages (xUserID, xSentByUserID, xDomainID, xSubject, xStatusID)
                                                          VALUES ($1, $1, 1, $2, 10) RETURNING xMessageID", user, "Approve" + Run));
                PortalClient.Sql("INSERT INTO dbo.fxtb_Messages_Approvals (xMessageID, xApproverUserID) VALUES ($1, $2)", msg, user);
                var entry = PortalClient.Query("INSERT INTO dbo.fxtb_Users_Messages (xUserID, xMessageID, xFolderID) VALUES ($1, $2, 1002) RETURNING xUserMsgID", user, msg);
                c.Get(c.Url.PathAndQuery.TrimStart('/'));
                c.Post("tlbMenu", Item(c, "Approve"), F("grdMsg$sel", Row(c, "grdMsg", "Approve" + Run)));
                // Approval sets the message to status 5 and its approval row to 1.
                Assert.Equal("5|1", PortalClient.Query("SELECT m.xStatusID || '|' || a.xStatusID FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Approvals a USING (xMessageID) WHERE m.xMessageID = $1", msg));

                // Viewer.aspx?msgID= leads to the message viewer of the mailbox entry; another message is refused.
                c.Get("Viewer.aspx?msgID=" + msg);
                // The deep link redirects to the viewer, built from the message ID, its mailbox
                // entry and folder 1002 inserted above.
                Assert.Equal("/User/Messages/MessageViewer.aspx?id=" + msg + "&umid=" + entry + "&folder=1002", c.Url.PathAndQuery);
                // An ID 100000 past this message is refused with the not-allowed text.
                c.Get("Viewer.aspx?msgID=" + (msg + 100000));
                Assert.Contains("You are not allowed to view this message.", c.Html);
            }
        }

        [Fact]
        public void FailedMessageIsRetriedPrintedAndAssigned()
        {
            PortalClient.NewUser("mbg" + Run);
            using (var c = StartAsUser("mbr" + Run, "folder=Failed"))
            using (var dialog = new PortalClient(c))
            {
                // Here dialog fills the send page and c uploads the attachment, the reverse of the
                // roles in SendFax.
                dialog.Get("User/Messages/fSendMessage.aspx");
                dialog.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecipientName", "Ann", "txtFaxNo", "555 0100"));
                c.Get("User/Messages/fAttachDoc.aspx");
                c.PostFile("btnUpload", "", F("btnUpload", "Attach"), "upAttachDocfile0", "page.png", SendMessageTests.Png());
                dialog.Post("ajxManager", "AD:");
                dialog.Post("btnSend", "", F("btnSend", "Send", "txtSubject", "Retry" + Run));
                var msg = long.Parse(PortalClient.Query("SELECT xMessageID FROM dbo.fxtb_Messages WHERE xSubject = $1", "Retry" + Run));
                // The fax agent's outcome: failed.
                foreach (var table in new[] { "fxtb_Messages", "fxtb_Messages_Transacts", "fxtb_Messages_Transmits_All" })
                    PortalClient.Sql("UPDATE dbo." + table + " SET xStatusID = 1 WHERE xMessageID = $1", msg);
                // Folder 1004 is the Failed folder, as the URL below names it.
                PortalClient.Sql("UPDATE dbo.fxtb_Users_Messages SET xFolderID = 1004 WHERE xMessageID = $1", msg);
                c.Get("User/Messages/uMsg.aspx?id=1004&folder=Failed");
                var row = Row(c, "grdMsg", "Retry" + Run);
                c.Post("tlbMenu", Item(c, "Print (download)"), F("grdMsg$sel", row));
                // The download starts with II*, the little-endian TIFF header.
                Assert.StartsWith("II*", c.Html);
                c.Get("User/Messages/uMsg.aspx?id=1004&folder=Failed");
                c.Post("tlbMenu", Item(c, "Retry failed"), F("grdMsg$sel", Row(c, "grdMsg", "Retry" + Run)));
                // Retry puts the message back at status 5 in folder 1002. The minimum of 5 means
                // every transmit is at 5 or above.
                Assert.Equal("5:1002:true", State("mbr" + Run));
                Assert.Equal("5", PortalClient.Query("SELECT min(xStatusID) FROM dbo.fxtb_Messages_Transmits_All WHERE xMessageID = $1", msg));

                // Assigned to another user: out of this mailbox, into that user's Inbox.
                var ids = msg + "|" + PortalClient.Query("SELECT xUserMsgID FROM dbo.fxtb_Users_Messages WHERE xMessageID = $1", msg);
                dialog.Get("User/Messages/MessageAction.aspx?at=1&ids=" + ids);
                PickUser(dialog, "mbg" + Run, ids);
                // v:111 assigns. The sender's entry must be gone, leaving only the other user's
                // Inbox entry.
                dialog.Post("tlbMenu", "v:111", F("hfData", ids));
                Assert.Contains("closeWindow('Selected message(s) assigned to user(s) successfully.','ok')", dialog.Html);
                Assert.Equal("mbg" + Run + ":1001", PortalClient.Query(@"SELECT string_agg(u.xUserName || ':' || um.xFolderID, ',')
                    FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Users u ON u.xUserID = um.xUserID WHERE um.xMessageID = $1", msg));
            }
        }
    }
}
