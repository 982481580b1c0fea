/*
 * Drives the portal's send pages through HTTP sessions, then checks the database rows they leave
 * behind. Each test seeds its rows with SQL and names them with a Run suffix, which the later
 * lookups repeat. It opens a session on a start page and posts form events and AJAX commands as
 * the page scripts would. Dialog pages are fetched in a second PortalClient built from the first
 * one. The value a dialog's script would hand back is cut from its HTML with a regex and posted to
 * the main page as a prefixed command.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.UserSettingsTests;

namespace Portal.Tests
{
    /// <summary>Sending a message from the user start page (User/Messages/fSendMessage); its dialogs
    /// (the recipient picker, the attach dialog) are fetched beside it in the same session and hand
    /// back what their scripts hand back (the picker's returnData, the attach dialog's close).</summary>
    public class SendMessageTests
    {
        /// <summary>
        /// Renders a 300 by 200 white PNG with one line of black text and returns its encoded
        /// bytes. It serves as the uploaded attachment in the send test and as the picture document
        /// in the cover-page test.
        /// </summary>
        internal static byte[] Png()
        {
            // Both the bitmap and the stream are disposed on return, so only the array produced by
            // ToArray, which is a copy of the stream's buffer, leaves the method.
            using (var bmp = new Bitmap(300, 200))
            using (var ms = new MemoryStream())
            {
                // The drawing context covers only the clear and draw calls and is disposed before
                // the bitmap is encoded.
                using (var g = Graphics.FromImage(bmp)) { g.Clear(Color.White); g.DrawString("Page", SystemFonts.DefaultFont, Brushes.Black, 10, 10); }
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// One long session sends, edits, resends and sends again. Each step depends on rows the
        /// earlier ones created, so the order of these calls must be kept.
        /// </summary>
        [Fact]
        public void MessageGoesToTypedPickedAndInternalRecipientsWithItsDocuments()
        {
            // A second user in domain 1. She is picked later as the internal recipient, and her
            // recipient row stores her user ID as its address.
            PortalClient.Sql("INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword, xDisplayName) VALUES (1, $1, 'x', 'Rita')", "smr" + Run);
            PortalClient.Sql("INSERT INTO dbo.fxtb_DocFolders (xDomainID, xFolderName) VALUES (1, $1)", "Sales" + Run);
            // One document in the folder. Its ID is added to the message later through the SD:
            // command.
            PortalClient.Sql(@"INSERT INTO dbo.fxtb_Documents (xFolderID, xDocName, xDocTypeID, xDocFileExt, xFileBytes)
                               SELECT xFolderID, 'Prices', 1, '.pdf', '\x25504446'::bytea FROM dbo.fxtb_DocFolders WHERE xFolderName = $1", "Sales" + Run);
            // The tracking key allows at most 40 characters, so the 41-character value posted
            // below is rejected.
            PortalClient.Sql("INSERT INTO dbo.fxtb_TrackCfgs (xDomainID, xDisplayLabel, xMaxLen) VALUES (1, $1, 40)", "Case" + Run);
            using (var c = StartAsUser("sms" + Run, "fSendMessage.aspx"))
            using (var dialog = new PortalClient(c))
            {
                var user = PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", "sms" + Run);
                // The address book belongs to the sending user, so the contact saved into it is
                // what the recipient picker lists for this session.
                PortalClient.Sql("INSERT INTO dbo.fxtb_AddrBooks (xDomainID, xUserID, xAddrBookName) VALUES (1, $1, 'Clients')", long.Parse(user));
                dialog.Get("User/AddrBook/ContactProfile.aspx?abid=" + PortalClient.Query("SELECT xAddrBookID FROM dbo.fxtb_AddrBooks WHERE xUserID = $1", long.Parse(user)));
                // Saves the contact with fax "555 0201". Its recipient row is expected back as
                // canonical "5550201", with the space removed.
                dialog.Post("tlbMenu", "v:0", F("txtDispNm", "Kim", "txtFaxNo", "555 0201", "txtEml", "kim@example.com"));

                // A send with a subject but no recipient is refused with a notice, and nothing is
                // saved.
                c.Post("btnSend", "", F("btnSend", "Send", "txtSubject", "Quote"));
                Assert.Equal("Add at least one recipient.", Notice(c));

                // Typed recipient: "+1 555 0100" is expected in the recipient row as "+15550100"
                // with address type 2.
                c.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecipientName", "Ann", "txtCompany", "Acme", "txtFaxNo", "+1 555 0100"));
                // The picker lists Kim's addresses; her fax number is picked.
                dialog.Get("User/Messages/SendPageAddrBook.aspx");
                // The grid row is chosen by its label as it stands in the HTML, with the angle
                // brackets escaped as &lt; and &gt;.
                dialog.Post("tlbMenu", "v:0", F("grdAddrBook$sel", Row(dialog, "grdAddrBook", "Kim &lt;555 0201&gt;")));
                // The string argument of the picker's returnData call is posted to the start page
                // after the AC: prefix.
                c.Post("ajxManager", "AC:" + Regex.Match(dialog.Html, "returnData\\(\"([^\"]*)\"\\)").Groups[1].Value);
                // "Users" opens the picker with its add-recipients action; the users chosen come back as "AU:".
                dialog.Get("User/Messages/" + Regex.Match(c.Html, "setUrl\\('(MessageAction\\.aspx[^']*)'").Groups[1].Value);
                MailboxTests.PickUser(dialog, "smr" + Run, "");
                dialog.Post("tlbMenu", MailboxTests.Item(dialog, "Add recipients"));
                // The argument of the dialog's returnArg call carries the chosen user IDs to the
                // start page as AU:.
                c.Post("ajxManager", "AU:" + Regex.Match(dialog.Html, "returnArg\\('([^']*)'\\)").Groups[1].Value);
                // SD: takes four pipe-separated fields: document ID, name, then 1 and False as
                // posted here.
                c.Post("ajxManager", "SD:" + PortalClient.Query("SELECT d.xDocumentID FROM dbo.fxtb_Documents d JOIN dbo.fxtb_DocFolders f USING (xFolderID) WHERE f.xFolderName = $1", "Sales" + Run) + "|Prices|1|False");
                dialog.Get("User/Messages/fAttachDoc.aspx");
                dialog.PostFile("btnUpload", "", F("btnUpload", "Attach"), "upAttachDocfile0", "page.png", Png());
                // AD: carries nothing after its prefix. The picture uploaded in the attach dialog
                // just before is what the message later holds as page.png.
                c.Post("ajxManager", "AD:");
                // The tracking field's name ends in a number, so it is matched from the form
                // instead of written out. The same name is reused later on the edit page for the
                // memo.
                var key = Regex.Match(c.Html, "name=\"(tracking\\$txtTrack\\d+)\"[^>]*>").Groups[1].Value;
                // A key's value longer than it allows stops the send.
                c.Post("btnSend", "", F("btnSend", "Send", "txtSubject", "Quote", key, new string('C', 41)));
                // With 41 characters against the limit of 40, the sender has no message row at all
                // afterwards.
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_Messages WHERE xUserID = $1", long.Parse(user)));
                // chkDelay with dtpDelay schedules the message; the stored schedule date is
                // checked below with seconds added.
                c.Post("btnSend", "", F("btnSend", "Send", "txtSubject", "Quote", key, "C-77", "chkDelay", "on", "dtpDelay", "2030-01-05 09:30"));
                // The notice must be exactly "Message N created." N is the message number used to
                // find the row.
                var no = Regex.Match(Notice(c), @"^Message (\d+) created\.$");
                Assert.True(no.Success, Notice(c));

                var msg = PortalClient.Query("SELECT xMessageID FROM dbo.fxtb_Messages WHERE xMessageNo = $1", no.Groups[1].Value);
                long id = long.Parse(msg);
                // Recipients in xSeq order: typed, then picked contact, then user. Each appears as
                // name, address type and canonical address; the user's address type is 11 and the
                // address is the user ID.
                Assert.Equal("Ann:2:+15550100,Kim:2:5550201,Rita:11:" + PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", "smr" + Run),
                    PortalClient.Query("SELECT string_agg(xName || ':' || xAddressTypeID || ':' || xCanonicalAddress, ',' ORDER BY xSeq) FROM dbo.fxtb_Messages_Recipients WHERE xMessageID = $1", id));
                // The picture is kept as a one-page fax TIFF.
                Assert.Equal("Prices.pdf:1:0,page.png:8:1", PortalClient.Query(@"SELECT string_agg(xDocName || ':' || xDocTypeID || ':' || xPageCount, ',' ORDER BY xSeq)
                    FROM dbo.fxtb_Messages_Documents WHERE xMessageID = $1 AND (xDocumentID IS NOT NULL OR substring(xFaxImage FROM 1 FOR 2) = 'II'::bytea)", id));
                // Only the two fax numbers get transmit rows, so the internal user is absent. The
                // numbers are sorted as text, which puts "+" first.
                Assert.Equal("+15550100,5550201", PortalClient.Query("SELECT string_agg(t.xFaxNumber, ',' ORDER BY t.xFaxNumber) FROM dbo.fxtb_Messages_Transmits_2 t JOIN dbo.fxtb_Messages_Transacts x USING (xMsgTransactID) WHERE x.xMessageID = $1", id));
                // The sender's copy is in folder 1002 and the user recipient's in 1001. Sorting
                // folder IDs descending lists the sender first.
                Assert.Equal("sms" + Run + ":1002,smr" + Run + ":1001", PortalClient.Query("SELECT string_agg(u.xUserName || ':' || m.xFolderID, ',' ORDER BY m.xFolderID DESC) FROM dbo.fxtb_Users_Messages m JOIN dbo.fxtb_Users u USING (xUserID) WHERE m.xMessageID = $1", id));
                Assert.Equal("C-77", PortalClient.Query("SELECT xTrackValue FROM dbo.fxtb_Messages_TrackRecs WHERE xMessageID = $1", id));
                // This status and schedule date are compared later with the user-only send, which
                // posts the same delay.
                Assert.Equal("6|2030-01-05 09:30:00", PortalClient.Query("SELECT xStatusID || '|' || xScheduleDate FROM dbo.fxtb_Messages WHERE xMessageID = $1", id));

                // Its tracking key is changed afterwards (uTrackingInfoEdit), by its sender only.
                c.Get("User/Messages/uTrackingInfoEdit.aspx?type=1&msgid=" + id);
                // The edit page numbers its key field on its own, so the field name is matched
                // again from this page.
                var edited = Regex.Match(c.Html, "name=\"(tracking\\$txtTrack\\d+)\"").Groups[1].Value;
                c.Post("tlbMenu", "v:0", F(edited, new string('D', 41)));
                // The over-long value keeps the dialog open: the page emits no Close call, and the
                // stored value stays C-77 until the next post.
                Assert.DoesNotContain("Close('", c.Html);
                c.Post("tlbMenu", "v:0", F(edited, "D-9"));
                // A valid value closes the dialog with a message text and replaces the stored
                // value.
                Assert.Contains("Close('Tracking keys updated'", c.Html);
                Assert.Equal("D-9", PortalClient.Query("SELECT xTrackValue FROM dbo.fxtb_Messages_TrackRecs WHERE xMessageID = $1", id));

                // Resent from the Outbox entry: its recipients, documents, keys and sender company come back.
                PortalClient.Sql("UPDATE dbo.fxtb_Messages SET xSenderCompName = $2 WHERE xMessageID = $1", id, "Acme" + Run);
                // rf=r with the message ID and the sender's folder-1002 entry opens the form
                // filled from that message.
                c.Get("User/Messages/fSendMessage.aspx?rf=r&mid=" + id + "&umid=" + PortalClient.Query("SELECT xUserMsgID FROM dbo.fxtb_Users_Messages WHERE xMessageID = $1 AND xFolderID = 1002", id));
                // The subject comes back with "RE: " in front, and the key shows the edited D-9,
                // not the original C-77.
                Assert.Equal("RE: Quote|D-9", c.Fields()["txtSubject"] + "|" + c.Fields()[Regex.Match(c.Html, "name=\"(tracking\\$txtTrack\\d+)\"").Groups[1].Value]);
                c.Post("btnSend", "", F("btnSend", "Send", "chkDelay", null));
                // The copy is found through xSourceMessageID. It has send type 1 and keeps all
                // three recipients and both documents.
                Assert.Equal("1|3|2", PortalClient.Query(@"SELECT m.xSendTypeID || '|' || (SELECT count(*) FROM dbo.fxtb_Messages_Recipients r WHERE r.xMessageID = m.xMessageID)
                    || '|' || (SELECT count(*) FROM dbo.fxtb_Messages_Documents d WHERE d.xMessageID = m.xMessageID) FROM dbo.fxtb_Messages m WHERE m.xSourceMessageID = $1", id));
                // The sender company was set by SQL before the resend and is carried over to the
                // copy.
                Assert.Equal("Acme" + Run, PortalClient.Query("SELECT xSenderCompName FROM dbo.fxtb_Messages WHERE xSourceMessageID = $1", id));

                // To a user only: nothing is left to send, so it is sent at once, even when scheduled.
                c.Get("User/Messages/fSendMessage.aspx");
                // AU: takes a comma-terminated list of user IDs, here a single one.
                c.Post("ajxManager", "AU:" + PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", "smr" + Run) + ",");
                c.Post("btnSend", "", F("btnSend", "Send", "txtSubject", "Memo" + Run, "chkDelay", "on", "dtpDelay", "2030-01-05 09:30"));
                // Status 0 and folder 1003, against 6 and 1002 for the fax send above, although
                // the same delay was posted.
                Assert.Equal("0|1003", PortalClient.Query(@"SELECT m.xStatusID || '|' || um.xFolderID FROM dbo.fxtb_Messages m
                    JOIN dbo.fxtb_Users_Messages um ON um.xMessageID = m.xMessageID AND um.xUserID = m.xUserID WHERE m.xSubject = $1", "Memo" + Run));
                // Sent without keys, it is given one afterwards ("Add").
                var memo = long.Parse(PortalClient.Query("SELECT xMessageID FROM dbo.fxtb_Messages WHERE xSubject = $1", "Memo" + Run));
                // type=0 is used for a message that has no key yet; the field name taken from the
                // send form is posted as it is.
                c.Get("User/Messages/uTrackingInfoEdit.aspx?type=0&msgid=" + memo);
                c.Post("tlbMenu", "v:0", F(key, "M-1"));
                Assert.Equal("M-1", PortalClient.Query("SELECT xTrackValue FROM dbo.fxtb_Messages_TrackRecs WHERE xMessageID = $1", memo));
            }
            using (var other = StartAsUser("smo" + Run, "fSendMessage.aspx"))
            {
                // A third user opens the edit page for the first sender's message.
                other.Get("User/Messages/uTrackingInfoEdit.aspx?type=1&msgid=" + PortalClient.Query("SELECT m.xMessageID FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID WHERE u.xUserName = $1", "sms" + Run));
                other.Post("tlbMenu", "v:0");
                // Saving is refused with the missing-message notice rather than an access message.
                Assert.Equal("The message does not exist.", Notice(other));
            }
        }

        [Fact]
        public void OnlyADelegateeSendsOnBehalfOfItsDelegator()
        {
            // Both of the delegator's profiles allow sending. The delegatee joins only Senders, so
            // naming Readers is refused despite its xAllowSend.
            var boss = PortalClient.NewUser("sdb" + Run);
            PortalClient.Sql("INSERT INTO dbo.fxtb_DelgProfiles (xUserID, xProfileName, xAllowSend) VALUES ($1, 'Senders', 1), ($1, 'Readers', 1)", boss);
            var senders = PortalClient.Query("SELECT xProfileID FROM dbo.fxtb_DelgProfiles WHERE xUserID = $1 AND xProfileName = 'Senders'", boss);
            var readers = PortalClient.Query("SELECT xProfileID FROM dbo.fxtb_DelgProfiles WHERE xUserID = $1 AND xProfileName = 'Readers'", boss);
            using (var c = StartAsUser("sda" + Run, "fSendMessage.aspx"))
            {
                // The delegatee is selected by user name, so that user row must already exist when
                // this insert runs.
                PortalClient.Sql("INSERT INTO dbo.fxtb_DelgProfiles_Delegatees (xProfileID, xUserID) SELECT $1, xUserID FROM dbo.fxtb_Users WHERE xUserName = $2", int.Parse(senders), "sda" + Run);
                // delg gives the delegator's user ID and pro the profile ID. Each attempt reloads
                // the form, so the recipient is added again.
                c.Get("User/Messages/fSendMessage.aspx?delg=" + boss + "&pro=" + readers);
                c.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecipientName", "Ann", "txtFaxNo", "555 0100"));
                c.Post("btnSend", "", F("btnSend", "Send", "txtSubject", "For the boss" + Run));
                Assert.Equal("You may not send on behalf of this user.", Notice(c));

                c.Get("User/Messages/fSendMessage.aspx?delg=" + boss + "&pro=" + senders);
                c.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecipientName", "Ann", "txtFaxNo", "555 0100"));
                c.Post("btnSend", "", F("btnSend", "Send", "txtSubject", "For the boss" + Run, "chkHold", "on"));
                Assert.StartsWith("Message ", Notice(c));
                // Held for a preview: in the delegator's Hold folder.
                Assert.Equal("sdb" + Run + "|sda" + Run + "|1006", PortalClient.Query(@"SELECT o.xUserName || '|' || s.xUserName || '|' || um.xFolderID FROM dbo.fxtb_Messages m
                    JOIN dbo.fxtb_Users o ON o.xUserID = m.xUserID JOIN dbo.fxtb_Users s ON s.xUserID = m.xSentByUserID
                    JOIN dbo.fxtb_Users_Messages um ON um.xMessageID = m.xMessageID WHERE m.xSubject = $1", "For the boss" + Run));
            }
        }

        [Fact]
        public void CoverPageEditorOffersTokensOfAGroupAndTheFoldersImages()
        {
            PortalClient.Sql("INSERT INTO dbo.fxtb_DocFolders (xDomainID, xFolderName) VALUES (1, $1)", "Logos" + Run);
            var folder = PortalClient.Query("SELECT xFolderID FROM dbo.fxtb_DocFolders WHERE xFolderName = $1", "Logos" + Run);
            // A picture document with type 4 and a PDF with type 1 share the folder; only the
            // picture is expected in the image tree.
            PortalClient.Sql(@"INSERT INTO dbo.fxtb_Documents (xFolderID, xDocName, xDocTypeID, xDocFileExt, xFileBytes)
                               VALUES ($1, 'Logo', 4, '.png', $2), ($1, 'Terms', 1, '.pdf', '\x25504446'::bytea)", int.Parse(folder), Png());
            using (var c = StartAsUser("cpt" + Run, "fSendMessage.aspx"))
            {
                c.Get("Common/Dialog/TokenManager.aspx");
                c.Post("ddlTokenGrps", "", F("ddlTokenGrps", "XSACT"));
                // Options are read only inside the ddlTokens select. Singleline lets .*? span
                // lines, and the lazy match stops at the first closing tag.
                Assert.Equal(new[] { "$$XSACT.RECIPIENT.NAME$$", "$$XSACT.RECIPIENT.COMPANY$$", "$$XSACT.RECIPIENT.ADDRESS$$" },
                    Regex.Matches(Regex.Match(c.Html, "<select[^>]*name=\"ddlTokens\".*?</select>", RegexOptions.Singleline).Value, "value=\"([^\"]*)\"")
                        .Cast<Match>().Select(m => m.Groups[1].Value).ToArray());

                c.Get("Common/Dialog/ImageManager.aspx");
                // The picture the editor inserts for an image is that document's.
                var src = Regex.Match(c.Html, "'\\.\\./\\.\\./(imgGetCP\\.aspx\\?id=)' \\+ node\\.get_value\\(\\) \\+ '([^']*)'");
                var logo = PortalClient.Query("SELECT xDocumentID FROM dbo.fxtb_Documents WHERE xFolderID = $1 AND xDocName = 'Logo'", int.Parse(folder));
                Assert.Equal(0xFF, c.GetBytes(src.Groups[1].Value + logo + src.Groups[2].Value)[0]);
                // Expanding the folder node by its ID lists its picture document but not the PDF
                // beside it.
                c.Post("tvDocFolder", "expand|" + folder);
                Assert.Contains(">Logo<", c.Html);
                Assert.DoesNotContain(">Terms<", c.Html);
            }
        }

        [Fact]
        public void BroadcastGoesToABooksContactsOrToAnImportedList()
        {
            PortalClient.Sql("INSERT INTO dbo.fxtb_DocFolders (xDomainID, xFolderName) VALUES (1, $1)", "Mail" + Run);
            PortalClient.Sql(@"INSERT INTO dbo.fxtb_Documents (xFolderID, xDocName, xDocTypeID, xDocFileExt, xFileBytes)
                               SELECT xFolderID, 'Letter', 1, '.pdf', '\x25504446'::bytea FROM dbo.fxtb_DocFolders WHERE xFolderName = $1", "Mail" + Run);
            var doc = PortalClient.Query("SELECT d.xDocumentID FROM dbo.fxtb_Documents d JOIN dbo.fxtb_DocFolders f USING (xFolderID) WHERE f.xFolderName = $1", "Mail" + Run);
            using (var c = StartAsUser("sbc" + Run, "SendBroadcast.aspx"))
            using (var dialog = new PortalClient(c))
            {
                var user = long.Parse(PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", "sbc" + Run));
                var book = PortalClient.Query("INSERT INTO dbo.fxtb_AddrBooks (xDomainID, xUserID, xAddrBookName) VALUES (1, $1, 'Clients') RETURNING xAddrBookID", user);
                // Each contact's number is built from the length of its name. Kim and Lou both
                // have three letters, so each gets "555 0203", canonical "5550203".
                PortalClient.Sql(@"WITH c AS (INSERT INTO dbo.fxtb_Contacts (xAddrBookID, xDisplayName) VALUES ($1, 'Kim'), ($1, 'Lou') RETURNING xContactID, xDisplayName)
                                   INSERT INTO dbo.fxtb_Contacts_Addresses (xContactID, xAddressTypeID, xDisplayAddress, xCanonicalAddress, xIsPrimary)
                                   SELECT xContactID, 2, '555 020' || length(xDisplayName), '555020' || length(xDisplayName), true FROM c", int.Parse(book));
                c.Get("User/Messages/SendBroadcast.aspx");

                // A book's contacts, all picked, one message to each.
                c.Post("btnRetrieveCntList", "", F("btnRetrieveCntList", "Retrieve", "ddlCnt", book + "|0"));
                c.Post("tlbMenu", "v:send", F("txtSubj", "Bulk" + Run));
                // Sending before any document is added is refused.
                Assert.Equal("No document(s) added!", Notice(c));
                c.Post("btnAddSvrDoc", "", F("btnAddSvrDoc", "Add", "ddlSvrDoc", doc));
                // With chkSndMsgToMulCnt on, the summary describes one message per contact. The
                // join pairs each recipient with the letter.
                c.Post("tlbMenu", "v:send", F("txtSubj", "Bulk" + Run, "chkSndMsgToMulCnt", "on"));
                Assert.Equal("Broadcast message complete.", Notice(c));
                Assert.Equal("Kim:5550203:Letter.pdf,Lou:5550203:Letter.pdf", PortalClient.Query(@"SELECT string_agg(r.xName || ':' || r.xCanonicalAddress || ':' || d.xDocName, ',' ORDER BY r.xName)
                    FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Recipients r USING (xMessageID) JOIN dbo.fxtb_Messages_Documents d USING (xMessageID)
                    WHERE m.xSubject = $1", "Bulk" + Run));
                // The Outlook broadcast's message carries its page's fields too.
                PortalClient.Sql("UPDATE dbo.fxtb_Users SET xDisplayName = 'Sam' WHERE xUserID = $1", user);
                // The display name is changed before this sign-in, and the sender name checked
                // below is the new one.
                c.SignIn("sbc" + Run, "pw1");
                c.Get("Outlook/SendBroadcast.aspx?delg=");
                c.Post("btnRetrieveCntList", "", F("btnRetrieveCntList", "Retrieve", "ddlCnt", book + "|0"));
                c.Post("btnAddSvrDoc", "", F("btnAddSvrDoc", "Add", "ddlSvrDoc", doc));
                c.Post("tlbMenu", "v:send", F("txtSubj", "Look" + Run, "txtNote", "N", "ddlPriority", "70", "txtBillCode", "B-7", "tpSchdDly", "2030-01-05 09:30"));
                // Note, priority, billing code and schedule come from the page's fields. The row
                // ends with a bare pipe because the sender company is an empty string; a NULL
                // would make the whole concatenation NULL.
                Assert.Equal("N|70|B-7|2030-01-05 09:30:00|Sam|", PortalClient.Query("SELECT xNotes || '|' || xPriority || '|' || xBillingCode || '|' || xScheduleDate || '|' || xSenderName || '|' || xSenderCompName FROM dbo.fxtb_Messages WHERE xSubject = $1", "Look" + Run));

                // An imported CSV list, in one message; a wrong number in a file is reported with its line.
                dialog.Get("User/Messages/UIImportCSVBroadcast.aspx");
                // Semicolon-separated with a header row. Notify fills xNotifyAddress, and the
                // second row leaves it empty.
                dialog.PostFile("tlbMenu", "v:1", F("ddlFormat", "SEMICOLON"), "upImportfile0", "list.csv",
                    System.Text.Encoding.UTF8.GetBytes("Name;Company;Fax;Notify\nZed;Acme;+1 555 0300;zed@example.com\nYan;;555 0301;\n"));
                // The dialog closes with the chosen format, which the page then posts as ICSV
                // followed by that format.
                Assert.Contains("CloseWindow('SEMICOLON')", dialog.Html);
                c.Post("ajxManager", "ICSVSEMICOLON", F("ddlCnt", "0|6"));
                // With chkSndMsgToMulCnt null, both imported recipients go in one message, in file
                // order by xSeq.
                c.Post("tlbMenu", "v:send", F("txtSubj", "List" + Run, "chkSndMsgToMulCnt", null));
                // "+1 555 0300" is stored as "+15550300". Yan's empty Notify yields an empty
                // string, or the NULL concatenation would drop his entry.
                Assert.Equal("Zed:+15550300:zed@example.com,Yan:5550301:", PortalClient.Query(@"SELECT string_agg(r.xName || ':' || r.xCanonicalAddress || ':' || r.xNotifyAddress, ',' ORDER BY r.xSeq)
                    FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Recipients r USING (xMessageID) WHERE m.xSubject = $1", "List" + Run));
                dialog.Get("User/Messages/UIImportCSVBroadcast.aspx");
                dialog.PostFile("tlbMenu", "v:1", F("ddlFormat", "SEMICOLON"), "upImportfile0", "bad.csv", System.Text.Encoding.UTF8.GetBytes("Name;Company;Fax\nBad;;call me\n"));
                c.Post("ajxManager", "ICSVSEMICOLON", F("ddlCnt", "0|6"));
                // The page does not catch it: the portal's error page reports it.
                Assert.Contains("Line 2: Enter a number of digits, spaces, parentheses and dashes", c.Html);
            }
        }
    }
}
