/*
 * Tests a user's own and shared address books end to end. Each test seeds users and books directly
 * with PortalClient.Sql, drives the pages over HTTP with a signed-in PortalClient, and checks both
 * the page text and the stored rows with PortalClient.Query. F, Notice, Reported, Row and Run come
 * from DomainManagementTests, and StartAsUser from UserSettingsTests, through using static. Every
 * made-up name carries the Run suffix, so repeated runs against one database do not collide. A
 * contact needs both a signed-in client and a book id, so StartWithBooks comes before NewContact.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.UserSettingsTests;

namespace Portal.Tests
{
    /// <summary>A user's address books (User/AddrBook), from the user start page; the dialogs a book
    /// opens (ContactProfile, ContactGrp) are fetched by their URL, as its window loads them.</summary>
    public class AddressBookTests
    {
        /// <summary>A user with two personal address books, signed in, on the first book's page.</summary>
        private static PortalClient StartWithBooks(string user, out string friends, out string work)
        {
            // The password is stored as a bcrypt hash made with pgcrypto's crypt and gen_salt, so
            // SignIn can pass the plain "pw1".
            PortalClient.Sql("INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword) VALUES (1, $1, crypt('pw1', gen_salt('bf')))", user);
            // Cross-joining the user row with unnest inserts one book per array element, here two,
            // both owned by the new user in domain 1.
            PortalClient.Sql(@"INSERT INTO dbo.fxtb_AddrBooks (xDomainID, xUserID, xAddrBookName)
                               SELECT 1, xUserID, n FROM dbo.fxtb_Users, unnest(ARRAY['Friends', 'Work']) n WHERE xUserName = $1", user);
            // Book ids come back as strings for use in URLs; tests parse them wherever a query
            // needs a number.
            friends = PortalClient.Query("SELECT b.xAddrBookID FROM dbo.fxtb_AddrBooks b JOIN dbo.fxtb_Users u USING (xUserID) WHERE u.xUserName = $1 AND b.xAddrBookName = 'Friends'", user);
            work = PortalClient.Query("SELECT b.xAddrBookID FROM dbo.fxtb_AddrBooks b JOIN dbo.fxtb_Users u USING (xUserID) WHERE u.xUserName = $1 AND b.xAddrBookName = 'Work'", user);
            // The client is only signed in; each test requests the pages it needs and disposes the
            // client with using.
            var c = new PortalClient();
            c.SignIn(user, "pw1");
            return c;
        }

        /// <summary>
        /// Saves one contact through the given book's profile dialog and returns the id from the
        /// hfContactID hidden field of the returned page. The fields are name/value pairs for F,
        /// and a refused save stops the test at the notice assertion.
        /// </summary>
        private static string NewContact(PortalClient c, string book, params string[] fields)
        {
            c.Get("User/AddrBook/ContactProfile.aspx?abid=" + book);
            c.Post("tlbMenu", "v:0", F(fields));
            Assert.Equal("Contact is saved.", Notice(c));
            return c.Fields()["hfContactID"];
        }

        [Fact]
        public void ContactsAreSavedSearchedMovedAndDeleted()
        {
            string friends, work;
            using (var c = StartWithBooks("abk" + Run, out friends, out work))
            {
                c.Get("User/AddrBook/ContactProfile.aspx?abid=" + friends);
                // An empty display name is stopped by the validation summary. The next post passes
                // that check but fails the fax number format check, which reports through a notice
                // instead.
                c.Post("tlbMenu", "v:0", F("txtDispNm", ""));
                Assert.Equal("Display name is required.", Reported(c));
                c.Post("tlbMenu", "v:0", F("txtDispNm", "Ann", "txtFaxNo", "fax me"));
                Assert.Equal("Enter a number of digits, spaces, parentheses and dashes, such as +1 (555) 010-0100.", Notice(c));

                string ann = NewContact(c, friends, "txtDispNm", "Ann Lee", "txtCompNm", "Acme", "txtFaxNo", "+1 (555) 010-0100",
                    "txtEml", "ann@example.com", "ddlPreferAddrType", "2", "ddlVisibility", "2");
                NewContact(c, friends, "txtDispNm", "Carl Diaz", "txtEml", "carl@example.com", "ddlPreferAddrType", "1");
                // The stored fax address of type 2 drops the spaces, parentheses and dashes of the
                // posted number, leaving the plus sign and eleven digits. It is also flagged
                // primary, and the posted visibility 2 is kept.
                Assert.Equal("2|+15550100100|true", PortalClient.Query(@"SELECT c.xVisibilityID || '|' || a.xCanonicalAddress || '|' || a.xIsPrimary
                    FROM dbo.fxtb_Contacts c JOIN dbo.fxtb_Contacts_Addresses a USING (xContactID) WHERE c.xContactID = $1 AND a.xAddressTypeID = 2", long.Parse(ann)));

                c.Get("User/Default.aspx");
                // The start-page link is HTML-encoded (&amp; between parameters), so it is decoded
                // before the request; the pattern pins the friends book id.
                c.Get("User/" + System.Web.HttpUtility.HtmlDecode(Regex.Match(c.Html, "href=\"(AddrBook/uaddrbook.aspx\\?id=" + friends + "[^\"]*)\"").Groups[1].Value));
                Assert.NotNull(Row(c, "grdAddrBk", "Carl Diaz"));
                // Searching for the company leaves only the contact that has one, so the other row
                // disappears and Row returns null.
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", "acme"));
                Assert.Null(Row(c, "grdAddrBk", "Carl Diaz"));
                // "Move to" (toolbar item 9) lists the user's other book.
                c.Post("tlbMenu", "9:0", F("grdAddrBk$sel", Row(c, "grdAddrBk", "Ann Lee")));
                Assert.Equal("Selected contact(s) moved to Work successfully.", Notice(c));
                Assert.Equal(work, PortalClient.Query("SELECT xAddrBookID FROM dbo.fxtb_Contacts WHERE xContactID = $1", long.Parse(ann)));
                // Clearing the search brings the remaining contact back, so Row can find its
                // selection value.
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", ""));
                c.Post("tlbMenu", "v:8", F("grdAddrBk$sel", Row(c, "grdAddrBk", "Carl Diaz")));
                Assert.Equal("Contact(s) is deleted successfully.", Notice(c));
                // With one contact moved out and the other deleted, the friends book is empty.
                Assert.Equal("0", PortalClient.Query("SELECT count(*) FROM dbo.fxtb_Contacts WHERE xAddrBookID = $1", int.Parse(friends)));
            }
        }

        [Fact]
        public void ContactGroupKeepsItsMembersInOrder()
        {
            string friends, work;
            using (var c = StartWithBooks("abg" + Run, out friends, out work))
            {
                // This contact's only address is its fax number, so the query below yields a
                // single address id.
                string dana = NewContact(c, work, "txtDispNm", "Dana", "txtFaxNo", "555 0101");
                var danaFax = PortalClient.Query("SELECT xAddressID FROM dbo.fxtb_Contacts_Addresses WHERE xContactID = $1", long.Parse(dana));

                c.Get("User/AddrBook/ContactGrp.aspx?abid=" + friends);
                // Saving a group before any member is added is refused with a notice.
                c.Post("tlbMenu", "v:0", F("txtGrpName", "Team"));
                Assert.Equal("No contact added. Please add at least one contact", Notice(c));
                // Members are added one at a time through the add toolbar. An empty fax number for
                // delivery type 2 is refused, while type 1 takes an address plus a notify address.
                c.Post("tlbAddMenu", "v:1", F("txtName", "Gus", "ddlDelivery", "2", "txtFaxNum", ""));
                Assert.Equal("Enter the contact's address.", Notice(c));
                c.Post("tlbAddMenu", "v:1", F("txtName", "Eve", "ddlDelivery", "2", "txtFaxNum", "5550102"));
                c.Post("tlbAddMenu", "v:1", F("txtName", "Fay", "ddlDelivery", "1", "txtAddr", "fay@example.com", "txtNotifyEml", "boss@example.com"));
                // A contact picked in the address book comes back as "abid&&addressID&&..&&..&&name&&company&&canonical&&display&&rrs&&rrf&&..&&notify&&contactID".
                c.Post("ajxManager", string.Join("&&", work, danaFax, "", "", "Dana", "", "+15550101", "555 0101", "false", "false", "", "", dana));
                c.Post("tlbMenu", "v:0", F("txtGrpName", "Team"));
                Assert.Equal("Contact is saved.", Notice(c));

                // The group is itself stored in the book as a contact of type 2.
                var team = PortalClient.Query("SELECT xContactID FROM dbo.fxtb_Contacts WHERE xAddrBookID = $1 AND xContactTypeID = 2", int.Parse(friends));
                c.Get("User/AddrBook/ContactGrp.aspx?abid=" + friends + "&id=" + team);
                Assert.Equal("Team", c.Fields()["txtGrpName"]);
                // The expected result below no longer holds the first member added, so this grid
                // command on row 0, followed by the save, is expected to remove it.
                c.Post("grdCntGrp", "Cmd|8|0|");
                c.Post("tlbMenu", "v:1", F());
                // Builds one entry per member in xSeq order: name, the member's address, then the
                // contact's other addresses, each followed by ## and joined by ||. The e-mail
                // member carries its notify address there; the picked contact has none.
                Assert.Equal("Fay:fay@example.com;fmt=TIFF:boss@example.com##,Dana:555 0101:", PortalClient.Query(@"SELECT string_agg(c.xDisplayName || ':' || a.xDisplayAddress || ':' ||
                        COALESCE((SELECT string_agg(n.xDisplayAddress || '##', '||') FROM dbo.fxtb_Contacts_Addresses n WHERE n.xContactID = c.xContactID AND n.xAddressID <> a.xAddressID), ''), ',' ORDER BY m.xSeq)
                    FROM dbo.fxtb_Contacts_GrpMembers m JOIN dbo.fxtb_Contacts_Addresses a USING (xAddressID) JOIN dbo.fxtb_Contacts c ON c.xContactID = a.xContactID
                    WHERE m.xGroupID = $1", long.Parse(team)));
            }
        }

        [Fact]
        public void UserReadsSharedContactsAndItsDomainsBooks()
        {
            string friends, work;
            using (var other = StartWithBooks("abo" + Run, out friends, out work))
            {
                // The other user saves one contact with visibility 2 and one with visibility 1;
                // the assertions after sign-in show which of them a second user may see.
                NewContact(other, friends, "txtDispNm", "Shared" + Run, "txtFaxNo", "555 0103", "ddlVisibility", "2");
                NewContact(other, friends, "txtDispNm", "Private" + Run, "txtFaxNo", "555 0104", "ddlVisibility", "1");
            }
            // In the verbatim string, "" yields a double quote for the column aliases and '' a
            // single quote inside SQL literals. The external query matches LIKE 'ab_' plus Run,
            // where _ matches one character, so both abo and abr of this run are listed.
            PortalClient.Sql(@"INSERT INTO dbo.fxtb_AddrBooks (xDomainID, xAddrBookName, xVisibilityID, xIsAddrBookExt, xAddrBookConnTypeID, xConnectionString, xQueryExpression) VALUES
                (1, 'Desk' || $1, 2, false, 0, '', ''),
                (1, 'Partners' || $1, 2, true, 2, 'Host=127.0.0.1;Port=5432;Database=fxc3;Username=fxc3;Password=fxc3',
                 'SELECT xUserName AS ""xDisplayName"", xUserName || ''@example.com'' AS ""xAddress"" FROM dbo.fxtb_Users WHERE xUserName LIKE ''ab_' || $1 || ''''),
                (1, 'Exchange' || $1, 2, true, 4, '', '')", Run);
            // A contact inserted directly into the internal shared book, to be found later by its
            // display name.
            PortalClient.Sql("INSERT INTO dbo.fxtb_Contacts (xAddrBookID, xDisplayName) SELECT xAddrBookID, 'Front desk' FROM dbo.fxtb_AddrBooks WHERE xAddrBookName = 'Desk' || $1", Run);
            // A second user of the same domain opens the shared-contacts view, where only the
            // visibility-2 contact may appear.
            using (var c = StartAsUser("abr" + Run, "uaddrbook.aspx?id=0&amp;name=Shared+contacts&amp;cat=1"))
            {
                Assert.Contains(">Shared" + Run + "<", c.Html);
                Assert.DoesNotContain("Private" + Run, c.Html);
                c.Get("User/Default.aspx");
                // Each shared domain book must be linked from the start page with its id, its name
                // and a one-digit category.
                foreach (var book in new[] { "Desk", "Partners", "Exchange" })
                {
                    var link = Regex.Match(c.Html, "href=\"(AddrBook/uaddrbook.aspx\\?id=\\d+&amp;name=" + book + Run + "&amp;cat=\\d)\"");
                    Assert.True(link.Success, book);
                }
                c.Get("User/" + System.Web.HttpUtility.HtmlDecode(Regex.Match(c.Html, "href=\"(AddrBook/uaddrbook.aspx\\?id=\\d+&amp;name=Desk" + Run + "[^\"]*)\"").Groups[1].Value));
                Assert.Contains(">Front desk<", c.Html);
                c.Get("User/Default.aspx");
                c.Get("User/" + System.Web.HttpUtility.HtmlDecode(Regex.Match(c.Html, "href=\"(AddrBook/uaddrbook.aspx\\?id=\\d+&amp;name=Partners" + Run + "[^\"]*)\"").Groups[1].Value));
                Assert.Contains(">abo" + Run + "@example.com<", c.Html);
                // The filter narrows the external list to the signed-in user's generated address
                // and drops the other user's.
                c.Post("txtFilter", "", F("txtFilter", "abr"));
                Assert.Contains(">abr" + Run + "@example.com<", c.Html);
                Assert.DoesNotContain(">abo" + Run + "@example.com<", c.Html);
                c.Get("User/Default.aspx");
                c.Get("User/" + System.Web.HttpUtility.HtmlDecode(Regex.Match(c.Html, "href=\"(AddrBook/uaddrbook.aspx\\?id=\\d+&amp;name=Exchange" + Run + "[^\"]*)\"").Groups[1].Value));
                // The book with connection type 4 has no connection details, so it shows a notice
                // instead of rows.
                Assert.Equal("Exchange address books cannot be reached from this server.", Notice(c));
            }
        }
    }
}
