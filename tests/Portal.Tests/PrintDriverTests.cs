/*
 * Tests the print-to-fax driver pages by posting a PNG page to the driver's upload endpoint,
 * requesting the send-screen address it answers, and driving that screen with form posts. Each
 * test then checks the rows written to the database. Print sends the password encrypted, and the
 * answered address carries the user ID in its query, so a wrong password is visible as an empty
 * ID. The second test gives the user's domain a required tracking field. It checks that both the
 * signed-in upload and the biometric upload refuse to send until that field holds a valid value.
 */
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.SendMessageTests;

namespace Portal.Tests
{
    /// <summary>The print-to-fax driver's pages: the desktop driver (a host these machines lack) is
    /// played by an HTTP POST made the way the upload page reads it.</summary>
    public class PrintDriverTests
    {
        /// <summary>Posts a printed page as the driver does; returns the send screen's address it answers.</summary>
        private static string Print(PortalClient c, string user, string password)
        {
            // The user name goes in the query string, and the password goes encrypted in xPID with
            // the user name as FXCEncrypt's second argument. The callers compare the answered body
            // with the expected send-screen address.
            return c.PostBody("PrintDriver/PrintDriverPost.aspx?xuser=" + user, Png(), F("xPID", FXC3.Secure.InfoSecure.FXCEncrypt(password, user), "xFileName", "page.png"));
        }

        /// <summary>User IDs 1 and 2 are the driver's sign-in error codes: a user made after another has an ID above 2.</summary>
        private static void SkipLowIDs(string name)
        {
            PortalClient.NewUser(name + Run);
        }

        [Fact]
        public void PrintedPageIsSentAsAFaxToTypedAndPickedRecipients()
        {
            // This must run before the driver user is inserted, so that the inserted user's ID
            // falls above the error codes.
            SkipLowIDs("pdx");
            // The password is stored as a pgcrypto bcrypt hash (crypt with gen_salt('bf')), so
            // 'pw1' is the plain value the driver must send.
            PortalClient.Sql("INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword, xDisplayName) VALUES (1, $1, crypt('pw1', gen_salt('bf')), 'Pat')", "pd" + Run);
            // The generated ID is read back because the expected send-screen address embeds it.
            long user = long.Parse(PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", "pd" + Run));
            PortalClient.Sql("INSERT INTO dbo.fxtb_AddrBooks (xDomainID, xUserID, xAddrBookName) VALUES (1, $1, 'Clients')", user);
            // One statement creates the contact in the new book and gives it a fax address,
            // passing the returned contact ID through the CTE. The address is stored in displayed
            // and digits-only forms.
            PortalClient.Sql(@"WITH c AS (INSERT INTO dbo.fxtb_Contacts (xAddrBookID, xDisplayName) SELECT xAddrBookID, 'Kim' FROM dbo.fxtb_AddrBooks WHERE xUserID = $1 RETURNING xContactID)
                               INSERT INTO dbo.fxtb_Contacts_Addresses (xContactID, xAddressTypeID, xDisplayAddress, xCanonicalAddress, xIsPrimary) SELECT xContactID, 2, '555 0201', '5550201', true FROM c", user);
            // c drives the send screen and book drives the address-book popup. The contact picked
            // in book reaches c only through the returnData value relayed at the AjaxManager post.
            using (var c = new PortalClient())
            using (var book = new PortalClient(c))
            {
                // A wrong password still answers with an address, but its user ID is empty.
                Assert.Equal("PrintDriverUI.aspx?userid=&xpath=", Print(c, "pd" + Run, "wrong"));
                var ui = Print(c, "pd" + Run, "pw1");
                Assert.StartsWith("PrintDriverUI.aspx?xuserid=" + user + "&xpath=", ui);
                // The sender and company parameters are sent empty, so the sender name field is
                // filled from the user's display name.
                c.Get("PrintDriver/" + ui + "&sender=&company=");
                Assert.Equal("Pat", c.Fields()["txtSenderName"]);
                // The preview's src is relative to the driver folder ('../'), so the path after it
                // is captured and HTML-decoded (entities such as &amp;) before it is requested
                // from the site root.
                var preview = HttpUtility.HtmlDecode(Regex.Match(c.Html, "id=\"imgPreview\"[^>]*src=\"\\.\\./([^\"]+)\"").Groups[1].Value);
                // A PNG begins with byte 0x89, so a first byte of 0xFF shows the preview is not
                // served as the uploaded file. JPEG data begins this way.
                Assert.Equal(0xFF, c.GetBytes(preview)[0]);
                c.Post("toolbarMenu", "0");
                // Sending with no recipient is refused before any message exists.
                Assert.Equal("Add at least one recipient.", Notice(c));
                c.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecpName", "Ann", "txtRecpFax", "555 0100"));
                // The popup expands the first address book, rebinds its contact grid, selects row
                // 0 and posts the first toolbar item. That writes a returnData('...') call into
                // the page.
                book.Get("PrintDriver/PrintDriverAddrBook.aspx?xuserid=" + user);
                book.Post("tvAddrBooks", "click|#0:0");
                book.Post("grdAddrBookContacts", "rebind");
                book.Post("tlbMenu", "0", F("grdAddrBookContacts$sel", "0"));
                // The captured returnData argument is prefixed with 'addrbook' and posted to the
                // send screen, which adds the contact as the second recipient.
                c.Post("AjaxManager", "addrbook" + Regex.Match(book.Html, "returnData\\('([^']*)'\\)").Groups[1].Value);
                c.Post("toolbarMenu", "0");
                Assert.StartsWith("Message created:", Notice(c));
                // The expected value lists the typed recipient, then the picked contact, in xSeq
                // order, followed by a count of exactly one document carrying a fax image.
                Assert.Equal("Ann,Kim|1", PortalClient.Query(@"SELECT string_agg(r.xName, ',' ORDER BY r.xSeq) || '|' || (SELECT count(*) FROM dbo.fxtb_Messages_Documents d
                    WHERE d.xMessageID = m.xMessageID AND d.xFaxImage IS NOT NULL) FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Recipients r USING (xMessageID)
                    WHERE m.xUserID = $1 GROUP BY m.xMessageID", user));
            }
        }

        [Fact]
        public void SignedInAndBiometricDriversSendTheirPrintedPages()
        {
            // This runs before StartAsUser creates the user, so that user's ID lands above the
            // error codes.
            SkipLowIDs("pdy");
            using (var c = UserSettingsTests.StartAsUser("pdw" + Run, "fSendMessage.aspx"))
            using (var bio = new PortalClient())
            {
                // In a domain of its own, whose tracking key is required and at most 40 long: both screens check it.
                PortalClient.Sql(@"WITH d AS (INSERT INTO dbo.fxtb_Domains (xParentDomainID, xDomainName) VALUES (1, $1) RETURNING xDomainID),
                    j AS (INSERT INTO dbo.fxtb_Domains_Joints SELECT p, xDomainID FROM d, unnest(ARRAY[1, xDomainID]) p),
                    k AS (INSERT INTO dbo.fxtb_TrackCfgs (xDomainID, xDisplayLabel, xMaxLen, xIsRequired) SELECT xDomainID, 'Job', 40, true FROM d)
                    UPDATE dbo.fxtb_Users SET xDomainID = (SELECT xDomainID FROM d) WHERE xUserName = $1", "pdw" + Run);
                // This upload sends no user or password fields, so the user comes only from c's
                // signed-in session.
                var ui = c.PostBody("PrintDriverWin/PrintDriverPost.aspx", Png(), F("xFileName", "page.png"));
                Assert.StartsWith("PrintDriverUI.aspx?xuserid=", ui);
                c.Get("PrintDriverWin/" + ui + "&sender=&company=");
                c.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecpName", "Win", "txtRecpFax", "555 0300"));
                // The tracking box's name ends in a generated number, so it is found in the page
                // rather than written out.
                var key = Regex.Match(c.Html, "name=\"(tracking\\$txtTrack\\d+)\"").Groups[1].Value;
                // 41 characters is one over the domain's limit of 40. The send is refused with no
                // notice and no message.
                c.Post("toolbarMenu", "0", F(key, new string('J', 41)));
                Assert.Null(Notice(c));
                c.Post("toolbarMenu", "0", F(key, "J-1"));
                Assert.StartsWith("Message created:", Notice(c));
                // The biometric upload signs in as the same user with the password 'pw1'.
                var uiBio = bio.PostBody("PrintDriver/PrintDriverPostBio.aspx?xuser=pdw" + Run, Png(), F("xPID", FXC3.Secure.InfoSecure.FXCEncrypt("pw1", "pdw" + Run), "xFileName", "page.png"));
                Assert.StartsWith("PrintDriverUIBio.aspx?xuserid=", uiBio);
                bio.Get("PrintDriver/" + uiBio + "&sender=&company=");
                bio.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecpName", "Bio", "txtRecpFax", "555 0301"));
                bio.Post("toolbarMenu", "0");
                // Without a tracking value the biometric screen also refuses to send.
                Assert.Null(Notice(bio));
                // The field name found on the signed-in screen works here as well, so both screens
                // name the box the same way.
                bio.Post("toolbarMenu", "0", F(key, "J-2"));
                Assert.StartsWith("Message created:", Notice(bio));
                // Only the two accepted sends created messages, so exactly their two recipients
                // appear, sorted by name.
                Assert.Equal("Bio,Win", PortalClient.Query(@"SELECT string_agg(r.xName, ',' ORDER BY r.xName) FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Recipients r USING (xMessageID)
                    JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID WHERE u.xUserName = $1", "pdw" + Run));
                Assert.Equal("J-1,J-2", PortalClient.Query(@"SELECT string_agg(t.xTrackValue, ',' ORDER BY t.xTrackValue) FROM dbo.fxtb_Messages_TrackRecs t
                    JOIN dbo.fxtb_Messages m USING (xMessageID) JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID WHERE u.xUserName = $1", "pdw" + Run));
            }
        }
    }
}
