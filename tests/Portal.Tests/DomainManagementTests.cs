/*
 * Holds the helpers the other portal tests import with using static, plus the domain-management
 * tests that use them. A test calls Start to sign the administrator in and follow a start-page
 * link, and posts forms with field maps built by F. It reads outcomes from the returned HTML with
 * Notice, Reported, Closed or Row, and checks stored rows with PortalClient.Query. NewDomain makes
 * sub-domains through their dialog and returns the id from Closed. Run is the tick count divided
 * by 10000 (milliseconds) modulo 100000, so a count ending in 04321 gives "4321"; it is fixed once
 * per process.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Portal.Tests
{
    /// <summary>
    /// The administrator's domain management (Admin/DmnMgnt), run as a user runs it from the start
    /// page: a dialog a page opens in a window is fetched by its URL, and what the dialog hands back
    /// to its opener on closing is posted there as the opener's script does (its AjaxRequest).
    /// </summary>
    public class DomainManagementTests
    {
        /// <summary>Made-up names get a suffix of this run, so that a second run finds them free.</summary>
        internal static readonly string Run = (System.DateTime.Now.Ticks / 10000 % 100000).ToString();

        /// <summary>Signs the administrator in and opens a page by its link on the start page.</summary>
        internal static PortalClient Start(string page)
        {
            // Each call starts a new client and session; the caller owns it and disposes it.
            var c = new PortalClient();
            c.SignIn("admin", "admin");
            // The escaped page name may sit anywhere inside an href, so a link with a path or
            // query around it is found; the first match wins.
            var link = Regex.Match(c.Html, "href=\"([^\"]*" + Regex.Escape(page) + "[^\"]*)\"");
            Assert.True(link.Success, page + " is not linked from the start page");
            // Start-page links are relative to Admin and HTML-encoded, so &amp; is decoded before
            // the request.
            c.Get("Admin/" + HttpUtility.HtmlDecode(link.Groups[1].Value));
            return c;
        }

        /// <summary>
        /// Turns alternating names and values into a field map: F("a", "1", "b", "2") gives a→1 and
        /// b→2. A repeated name keeps its last value, F() gives an empty map, and an odd count
        /// throws on the missing value.
        /// </summary>
        internal static Dictionary<string, string> F(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        /// <summary>The message of the notification the page shows (hidden ones left out).</summary>
        internal static string Notice(PortalClient c)
        {
            // Only notifications rendered with an image followed by a span match. When several
            // match, the last one in the page is taken; null means none.
            var m = Regex.Matches(c.Html, "class=\"RadNotification[^\"]*\">\\s*<img[^>]*><span>([^<]*)</span>");
            return m.Count == 0 ? null : HttpUtility.HtmlDecode(m[m.Count - 1].Groups[1].Value);
        }

        /// <summary>What the page's validation summary reports.</summary>
        internal static string Reported(PortalClient c)
        {
            // Takes the first vs div, lazily up to its first closing div, and turns tags into
            // spaces before trimming. A page without that div gives an empty string.
            return Regex.Replace(Regex.Match(c.Html, "<div id=\"vs\"[^>]*>(.*?)</div>", RegexOptions.Singleline).Groups[1].Value, "<[^>]+>", " ").Trim();
        }

        /// <summary>The id a dialog returns to its opener: closeWin('id', ...).</summary>
        internal static string Closed(PortalClient c)
        {
            // Only a quoted numeric id matches, so closeWin calls that pass a message text are not
            // taken for ids. On a miss, the page's notice becomes the assertion message.
            var m = Regex.Match(c.Html, @"closeWin\('(\d+)'");
            Assert.True(m.Success, Notice(c));
            return m.Groups[1].Value;
        }

        /// <summary>The grid row (the value of its selection field) that shows the given cell text.</summary>
        internal static string Row(PortalClient c, string grid, string cell)
        {
            // The tempered pattern keeps each match inside one table row, and the cell must be
            // exactly the text between > and <. The first such row supplies its grid$sel value,
            // which is empty if that row has no selection field for this grid.
            foreach (Match m in Regex.Matches(c.Html, "<tr[^>]*>((?:(?!</tr>).)*)</tr>", RegexOptions.Singleline))
                if (m.Value.Contains(">" + cell + "<"))
                    return Regex.Match(m.Value, "name=\"" + Regex.Escape(grid) + "\\$sel\" value=\"(\\d+)\"").Groups[1].Value;
            // Null when no row shows the text, which tests use to assert that a row is gone.
            return null;
        }

        /// <summary>Creates a sub-domain with aNewDomain (as the tree's context menu "Create" opens it).</summary>
        internal static long NewDomain(PortalClient c, long parent, string name)
        {
            // Opens the dialog with the parent id and posts the toolbar with name and description.
            // The id in the closing script is the new domain's, so a refused save fails at Closed
            // or at long.Parse.
            c.Get("Admin/DmnMgnt/aNewDomain.aspx?id=" + parent);
            c.Post("tlbMenu", "0", F("txtDmnNm", name, "txtDmnDesc", name + " desk"));
            return long.Parse(Closed(c));
        }

        private static string Parents(long domain)
        {
            // Lists all parent ids of the domain, ascending and comma-joined; the asserts show the
            // domain itself is included, as in 1,a,b,d for a domain three levels down. No rows
            // gives null.
            return PortalClient.Query("SELECT string_agg(xJntParentDomainID::text, ',' ORDER BY xJntParentDomainID) FROM dbo.fxtb_Domains_Joints WHERE xJntChildDomainID = $1", domain);
        }

        [Fact]
        public void DomainTreeNodeClickShowsTheDomainsDetails()
        {
            using (var c = Start("aDmnInfo.aspx"))
            {
                // Creates one domain under the root and one under it. The first gets two users,
                // one with a sync object id and one with an empty one; the second gets a user with
                // an empty id.
                long plant = NewDomain(c, 1, "Plant" + Run), hall = NewDomain(c, plant, "Hall" + Run);
                PortalClient.Sql(@"INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword, xSyncObjectID) VALUES
                                   ($1, $3, 'x', 'cn=a'), ($1, $4, 'x', ''), ($2, $5, 'x', '')", plant, hall, "pa" + Run, "pb" + Run, "hc" + Run);

                c.Get("Admin/DmnMgnt/aDmnInfo.aspx");
                // A tree-node click posts "click|id", and the details form then shows that domain.
                c.Post("tvDomain", "click|" + plant);
                var f = c.Fields();
                Assert.Null(Notice(c));
                // For the first domain the counts are 2 users, 1 synced and 1 not; including its
                // sub-domain they are 3, 1 and 2.
                Assert.Equal(new[] { "Plant" + Run, "Plant" + Run + " desk", "1", "2", "1", "1", "3", "1", "2" },
                    new[] { f["txtDmnNm"], f["txtDesc"], f["ddlActv"], f["txtTtlUsr"], f["txtSyncUsr"], f["txtNonSyncUsr"], f["txtTtlUsrInclSub"], f["txtSyncUsrInclSub"], f["txtNonSyncUsrInclSub"] });
                Assert.NotEqual("", f["txtDateCreated"]);
            }
        }

        [Fact]
        public void SubDomainIsCreatedRenamedMovedAndDeleted()
        {
            using (var c = Start("aDmnInfo.aspx"))
            {
                c.Get("Admin/DmnMgnt/aNewDomain.aspx?id=1");
                // An empty name is stopped by the validator, and nothing is stored under the
                // description.
                c.Post("tlbMenu", "0", F("txtDmnNm", "", "txtDmnDesc", "Nameless" + Run));
                Assert.Equal("Domain name is required.", Reported(c));
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_Domains WHERE xDescription = $1", "Nameless" + Run));

                long sales = NewDomain(c, 1, "Sales" + Run), archive = NewDomain(c, 1, "Archive" + Run);
                // Query joins a row's columns with | and shows booleans as True or False; here the
                // new domain sits under the root and is active.
                Assert.Equal("Sales" + Run + "|1|True", PortalClient.Query("SELECT xDomainName, xParentDomainID, xIsActive FROM dbo.fxtb_Domains WHERE xDomainID = $1", sales));

                // The dialog hands "notification;ok;message;id" back; the tree page then shows the new domain.
                c.Get("Admin/DmnMgnt/aDmnInfo.aspx");
                // hfDmnID is sent with the ajax argument so that the page loads the new domain
                // into its form.
                c.Post("ajxManager", "notification;ok;Created;" + sales, F("hfDmnID", sales.ToString()));
                Assert.Equal("Sales" + Run, c.Fields()["txtDmnNm"]);
                c.Post("tlbMenu", "0", F("txtDmnNm", "Retail" + Run, "txtDesc", "Shops", "ddlActv", "0"));
                Assert.Equal("Retail" + Run + "|Shops|False", PortalClient.Query("SELECT xDomainName, xDescription, xIsActive FROM dbo.fxtb_Domains WHERE xDomainID = $1", sales));

                c.Get("Admin/DmnMgnt/aMoveDomain.aspx?id=" + sales);
                // The new parent is posted as the move dialog's tree value; on success the dialog
                // closes with the moved domain's id.
                c.Post("tlbMenu", "0", F("ddlNPDmn$i0$tvNPDmn", archive.ToString()));
                Assert.Equal(sales.ToString(), Closed(c));
                Assert.Equal(archive.ToString(), PortalClient.Query("SELECT xParentDomainID FROM dbo.fxtb_Domains WHERE xDomainID = $1", sales));

                c.Get("Admin/DmnMgnt/aDmnInfo.aspx");
                // The context-menu post "menu|id|2" is followed by the deletion notice, and the
                // row is gone.
                c.Post("tvDomain", "menu|" + sales + "|2");
                Assert.Equal("Domain [Retail" + Run + "] is deleted successfully.", Notice(c));
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_Domains WHERE xDomainID = $1", sales));
            }
        }

        [Fact]
        public void DomainMovesAndDeletesKeepTheTreeRules()
        {
            using (var c = Start("aDmnInfo.aspx"))
            {
                // Builds a chain three levels deep below the root.
                long a = NewDomain(c, 1, "East" + Run), b = NewDomain(c, a, "Harbour" + Run), d = NewDomain(c, b, "Dock");

                c.Get("Admin/DmnMgnt/aMoveDomain.aspx?id=" + a);
                // Moving a domain under its own descendant is refused, and the joints stay
                // unchanged.
                c.Post("tlbMenu", "0", F("ddlNPDmn$i0$tvNPDmn", d.ToString()));
                Assert.Equal("A domain cannot be moved under itself or one of its sub-domains.", Notice(c));
                Assert.Equal("1," + a + "," + b + "," + d, Parents(d));

                c.Get("Admin/DmnMgnt/aMoveDomain.aspx?id=" + b);
                // Moving the middle domain to the root rewrites the parent lists of it and
                // everything below it, so the leaf loses the old grandparent.
                c.Post("tlbMenu", "0", F("ddlNPDmn$i0$tvNPDmn", "1"));
                Assert.Equal("1," + b + "," + d, Parents(d));
                Assert.Equal("1," + b, Parents(b));
                // The old parent now appears as a parent only in its own self-row.
                Assert.Equal("1", PortalClient.Query("SELECT count(*) FROM dbo.fxtb_Domains_Joints WHERE xJntParentDomainID = $1", a));

                // A user keeps the leaf non-empty, and the middle domain still has the leaf below
                // it, so both deletions are refused and both rows remain.
                PortalClient.NewUser("docker" + Run, d);
                c.Get("Admin/DmnMgnt/aDmnInfo.aspx");
                foreach (var full in new[] { b, d })
                {
                    c.Post("tvDomain", "menu|" + full + "|2");
                    Assert.Equal("The domain still has sub-domains or users. Move or delete them first.", Notice(c));
                }
                Assert.Equal("2", PortalClient.Query("SELECT count(*) FROM dbo.fxtb_Domains WHERE xDomainID IN ($1, $2)", b, d));
            }
        }

        [Fact]
        public void DomainAddressBooksAreListedCreatedEditedMovedAndDeleted()
        {
            using (var c = Start("Admin_DmnMgnt_AddressBook.aspx"))
            {
                long branch = NewDomain(c, 1, "Branch" + Run);
                // "New" opens the editor for the domain selected in the list's tree.
                c.Get("Admin/DmnMgnt/aAddressBookEdit.aspx?a=1&did=1");
                c.Post("tlbMenu", "0", F("txtABName", "Suppliers" + Run, "txtDesc", "Parts", "ddlAddrBookType", "0", "ddlVisibility", "2"));
                Assert.Equal("Address book is saved successfully.", Notice(c));
                int book = int.Parse(PortalClient.Query("SELECT xAddrBookID FROM dbo.fxtb_AddrBooks WHERE xAddrBookName = $1", "Suppliers" + Run));
                PortalClient.Sql("INSERT INTO dbo.fxtb_Contacts (xAddrBookID, xFirstName, xLastName) VALUES ($1, 'Ann', 'Archer')", book);

                // Opening an existing book lists its contacts, including the one seeded above.
                c.Get("Admin/DmnMgnt/aAddressBookEdit.aspx?a=1&did=1&id=" + book);
                Assert.Contains(">Archer<", c.Html);
                // Only the name is posted, yet the stored row keeps the description and
                // visibility, is not external and has connection type 0.
                c.Post("tlbMenu", "0", F("txtABName", "Vendors" + Run));
                Assert.Equal("1|Vendors" + Run + "|Parts|2|False|0", PortalClient.Query(
                    "SELECT xDomainID, xAddrBookName, xDescription, xVisibilityID, xIsAddrBookExt, xAddrBookConnTypeID FROM dbo.fxtb_AddrBooks WHERE xAddrBookID = $1", book));

                // An external book on a database source (this very database): tested, read, then shown by aReadExtSource.
                c.Get("Admin/DmnMgnt/aAddressBookEdit.aspx?a=1&did=1");
                // Type 1 with connection type 2 reads from a database, here this test database.
                // The filter is lowercase, yet the single expected row has a capitalised name.
                var ext = F("txtABName", "Domains" + Run, "ddlAddrBookType", "1", "ddlConType", "2", "txtConnStr", PortalClient.ConnectionString,
                    "txtQryExpr", "SELECT xDomainName, xDescription FROM dbo.fxtb_Domains WHERE xDomainName <> @UserName;", "txtUsrNm", "Root", "txtFilter", "branch" + Run);
                // Toolbar item 2 only tests the connection. Item 3 makes the page call
                // showWinRead, and the read page is then fetched directly.
                c.Post("tlbMenu", "2", ext);
                Assert.Equal("External source is connected successfully.", Notice(c));
                c.Post("tlbMenu", "3", ext);
                Assert.Contains("showWinRead()", c.Html);
                c.Get("Admin/DmnMgnt/aReadExtSource.aspx");
                Assert.Contains(">Branch" + Run + "</td><td>Branch" + Run + " desk</td>", c.Html);
                // Exactly one data row (plain or alternate style) means the filter left only the
                // new branch domain.
                Assert.Single(Regex.Matches(c.Html, "class=\"rg(Alt)?Row\""));
                c.Get("Admin/DmnMgnt/aAddressBookEdit.aspx?a=1&did=1");
                // A copy of the fields with an empty connection string must fail both the
                // validator and the notice.
                c.Post("tlbMenu", "0", new Dictionary<string, string>(ext) { ["txtConnStr"] = "" });
                Assert.Contains("Connection string is required.", Reported(c));
                Assert.StartsWith("Enter the connection details", Notice(c));
                c.Post("tlbMenu", "0", ext);
                // After a valid save the book is external with type 2 and keeps the connection
                // string as posted.
                Assert.Equal("True|2|" + PortalClient.ConnectionString, PortalClient.Query(
                    "SELECT xIsAddrBookExt, xAddrBookConnTypeID, xConnectionString FROM dbo.fxtb_AddrBooks WHERE xAddrBookName = $1", "Domains" + Run));

                // The editor closes; the list rebinds, moves the book to another domain, then deletes it there.
                c.Get("Admin/DmnMgnt/Admin_DmnMgnt_AddressBook.aspx");
                // Posting the editor's closing notification makes the list rebind, so the renamed
                // book appears in the grid.
                c.Post("ajxManager", "notification;ok;Saved");
                // The move toolbar's tree click carries the target domain together with the
                // selected row.
                c.Post("tlbMenu$tlbbtnMove$ddlMove$i0$tvMove", "click|" + branch, F("grdAddrBook$sel", Row(c, "grdAddrBook", "Vendors" + Run)));
                Assert.Equal(branch.ToString(), PortalClient.Query("SELECT xDomainID FROM dbo.fxtb_AddrBooks WHERE xAddrBookID = $1", book));
                // The list must show the target domain before the book's row can be selected for
                // deletion there.
                c.Post("ddlDomain$i0$tvDomain", "click|" + branch);
                c.Post("tlbMenu", "1", F("grdAddrBook$sel", Row(c, "grdAddrBook", "Vendors" + Run)));
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_AddrBooks WHERE xAddrBookID = $1", book));
            }
        }

        [Fact]
        public void UserGroupsAndTheirMembersAreEditedMovedAndDeleted()
        {
            using (var c = Start("Admin_DmnMgnt_UserGroupsForm.aspx"))
            {
                long staff = NewDomain(c, 1, "Staff" + Run);
                PortalClient.Sql("INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword, xDisplayName) VALUES ($1, $2, 'x', 'Ann Archer'), ($1, $3, 'x', 'Bob Baker')",
                    staff, "ann" + Run, "bob" + Run);
                string ann = PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", "ann" + Run), bob = PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", "bob" + Run);
                // Returns domain, name, description and member user ids joined by commas; the LEFT
                // JOIN keeps the group row even without members.
                const string members = "SELECT g.xDomainID, g.xUserGrpName, g.xDescription, string_agg(m.xUserID::text, ',') FROM dbo.fxtb_UserGroups g LEFT JOIN dbo.fxtb_UserGroups_Members m ON m.xUserGrpID = g.xUserGrpID WHERE g.xUserGrpName = $1 GROUP BY g.xUserGrpID";

                // "New" opens the editor for the list's domain; Ann goes from the domain's users into the group.
                c.Get("Admin/DmnMgnt/UserGrpEditForm.aspx?did=" + staff);
                // Moves the first entry of the available-users list into the group; the check
                // after saving shows that entry is the first user.
                c.Post("lbxGrpMbr", "transfer|from|0");
                // The validator refuses the empty name, while the member moved in stays for the
                // next post.
                c.Post("tlbMenu", "0", F("txtGrpNm", "", "txtDesc", "Late"));
                Assert.Equal("Group name is required.", Reported(c));
                c.Post("tlbMenu", "0", F("txtGrpNm", "Night shift" + Run, "txtDesc", "Late"));
                Assert.Equal(staff + "|Night shift" + Run + "|Late|" + ann, PortalClient.Query(members, "Night shift" + Run));

                // Edited: renamed, Bob in, Ann out.
                string grp = PortalClient.Query("SELECT xUserGrpID FROM dbo.fxtb_UserGroups WHERE xUserGrpName = $1", "Night shift" + Run);
                c.Get("Admin/DmnMgnt/UserGrpEditForm.aspx?did=" + staff + "&id=" + grp);
                // On the edit page the second user is now first in the available list. The first
                // user is taken out by the option whose data-v starts with that user's id and a
                // bar.
                c.Post("lbxGrpMbr", "transfer|from|0");
                c.Post("lbxGrpMbr", "transfer|to|" + Regex.Match(c.Html, "<option value=\"(\\d+)\" data-v=\"" + ann + "\\|").Groups[1].Value);
                c.Post("tlbMenu", "0", F("txtGrpNm", "Day shift" + Run));
                Assert.Equal(staff + "|Day shift" + Run + "|Late|" + bob, PortalClient.Query(members, "Day shift" + Run));

                c.Get("Admin/DmnMgnt/Admin_DmnMgnt_UserGroupsForm.aspx");
                c.Post("ddlDomain$i0$tvDomain", "click|" + staff);
                // The list row shows name, description and a member count of 1.
                Assert.Contains(">Day shift" + Run + "</td><td>Late</td><td>1<", c.Html);
                // The group is moved to the root, then deleted from the root's list once the tree
                // is switched to it.
                c.Post("tlbMenu$tlbbtnMove$ddlMove$i0$tvMove", "click|1", F("grdUsrGrp$sel", Row(c, "grdUsrGrp", "Day shift" + Run)));
                Assert.Equal("1", PortalClient.Query("SELECT xDomainID FROM dbo.fxtb_UserGroups WHERE xUserGrpID = $1", long.Parse(grp)));
                c.Post("ddlDomain$i0$tvDomain", "click|1");
                c.Post("tlbMenu", "1", F("grdUsrGrp$sel", Row(c, "grdUsrGrp", "Day shift" + Run)));
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_UserGroups WHERE xUserGrpID = $1", long.Parse(grp)));
            }
        }

        [Fact]
        public void DomainDocumentFoldersAndDocuments()
        {
            using (var c = Start("aDmnDocFolders.aspx"))
            {
                long docs = NewDomain(c, 1, "Docs" + Run);
                // The folder is seeded directly and is the only one in the new domain.
                PortalClient.Sql("INSERT INTO dbo.fxtb_DocFolders (xDomainID, xFolderName, xDescription) VALUES ($1, 'Forms', 'Blank forms')", docs);
                int folder = int.Parse(PortalClient.Query("SELECT xFolderID FROM dbo.fxtb_DocFolders WHERE xDomainID = $1", docs));

                // A folder row's image opens the document form for that folder.
                c.Get("Admin/DmnMgnt/aDmnDocFolders.aspx");
                c.Post("ddlDomain$i0$tvDomain", "click|" + docs);
                // The quotes in the script arrive HTML-encoded as &#39;, around the seeded
                // folder's id.
                Assert.Contains("showWin(&#39;" + folder + "&#39;)", c.Html);
                c.Get("Admin/DmnMgnt/aDmnDocForm.aspx?did=" + docs + "&fid=" + folder);
                c.Post("tlbMenu", "0", F("txtName", "Order form", "txtDesc", "For orders"));
                // Saving without a file fails both the validator and the notice.
                Assert.Equal("A file is required.", Reported(c));
                Assert.Equal("No file is uploaded.", Notice(c));
                // This dialog closes with a message text, not an id, so Closed would not match it.
                c.PostFile("tlbMenu", "0", F("txtName", "Order form", "txtDesc", "For orders"), "upUplFl", "order.txt", System.Text.Encoding.ASCII.GetBytes("Order no. ____"));
                Assert.Contains("closeWin('Domain document is saved.','ok')", c.Html);
                // The document is stored with type 1, the extension including its dot, and the
                // uploaded bytes, decoded here as UTF-8 for comparison.
                Assert.Equal(folder + "|1|For orders|.txt|Order no. ____", PortalClient.Query(
                    "SELECT xFolderID, xDocTypeID, xDescription, xDocFileExt, convert_from(xFileBytes, 'UTF8') FROM dbo.fxtb_Documents WHERE xDocName = 'Order form' AND xFolderID = $1", folder));

                c.Get("Admin/DmnMgnt/aDmnDocFolders.aspx");
                c.Post("ddlDomain$i0$tvDomain", "click|" + docs);
                Assert.Contains(">Forms</td><td>Blank forms</td><td>1<", c.Html);
                c.Post("tlbMenu$tlbbtnMove$ddlMove$i0$tvMove", "click|1", F("grdDmnDocFolder$sel", Row(c, "grdDmnDocFolder", "Forms")));
                Assert.Equal("1", PortalClient.Query("SELECT xDomainID FROM dbo.fxtb_DocFolders WHERE xFolderID = $1", folder));
                // The folder is put back by SQL so that the delete below runs from the new
                // domain's list.
                PortalClient.Sql("UPDATE dbo.fxtb_DocFolders SET xDomainID = $1 WHERE xFolderID = $2", docs, folder);
                c.Post("ddlDomain$i0$tvDomain", "click|" + docs);
                c.Post("tlbMenu", "1", F("grdDmnDocFolder$sel", Row(c, "grdDmnDocFolder", "Forms")));
                // With the RIGHT JOIN, a surviving folder counts at least 1 even with no
                // documents, so 0 means the folder row itself is gone.
                Assert.Equal("0", PortalClient.Query("SELECT count(*) FROM dbo.fxtb_Documents d RIGHT JOIN dbo.fxtb_DocFolders f ON f.xFolderID = d.xFolderID WHERE f.xFolderID = $1", folder));
            }
        }

        [Fact]
        public void DeliveryTemplateIsSavedWithItsComponents()
        {
            using (var c = Start("DeliveryTemplateForm.aspx"))
            {
                // A missing name is refused with a notice rather than through the validation
                // summary.
                c.Post("tlbMenu", "0", F("txtName", "", "txtFaxSubject", "Your invoice"));
                Assert.Equal("Enter the template name.", Notice(c));
                c.Post("tlbMenu", "0", F("txtName", "Invoices" + Run, "txtDesc", "Monthly", "ddlVisibility", "2", "txtFaxSubject", "Your invoice",
                    "ddlFaxLocation", "BottomRight", "txtEmlFrom", "billing@example.test"));
                Assert.Equal("Delivery template is saved.", Notice(c));
                string t = PortalClient.Query("SELECT xTemplateID FROM dbo.fxtb_Templates WHERE xTemplateName = $1 AND xDomainID = 1 AND xDescription = 'Monthly' AND xVisibilityID = 2", "Invoices" + Run);
                // FILTER limits only string_agg to the four usage refs, ordered by name, while
                // count(*) still counts every component row of the template.
                const string comps = "SELECT count(*), string_agg(xUsageRef || '=' || xData, ';' ORDER BY xUsageRef) FILTER (WHERE xUsageRef IN ('EML_FROM', 'FAX_BORDER_LOCATION', 'FAX_COVERPAGE', 'FAX_SUBJECT')) FROM dbo.fxtb_Templates_Components WHERE xTemplateID = $1";
                // FAX_COVERPAGE is stored with empty data even though no cover page was posted.
                Assert.Equal("73|EML_FROM=billing@example.test;FAX_BORDER_LOCATION=BottomRight;FAX_COVERPAGE=;FAX_SUBJECT=Your invoice", PortalClient.Query(comps, long.Parse(t)));

                // Reloading by id must refill the form fields from the stored template.
                c.Get("Admin/DmnMgnt/DeliveryTemplateForm.aspx?id=" + t);
                var f = c.Fields();
                Assert.Equal(new[] { "Invoices" + Run, "2", "Your invoice", "BottomRight", "billing@example.test" },
                    new[] { f["txtName"], f["ddlVisibility"], f["txtFaxSubject"], f["ddlFaxLocation"], f["txtEmlFrom"] });
            }
        }

        [Fact]
        public void ResetPasswordPageOnlyChecksTheTwoPasswordsInTheBrowser()
        {
            // Its code-behind is empty and its toolbar posts nothing: the script checks the two
            // fields and hands the password to the window that opened it (no such page is here).
            using (var c = Start("aResetPwd.aspx"))
            {
                Assert.Equal(2, Regex.Matches(c.Html, "<input id=\"txtNewPwd(Cfm)?\" name=\"txtNewPwd(Cfm)?\"[^>]* type=\"password\"").Count);
                // Both required validators point at their own field, and the compare validator
                // checks against the new password.
                Assert.Contains("rfvNewPwd.controltovalidate = \"txtNewPwd\"", c.Html);
                Assert.Contains("rfvNewPwdCfm.controltovalidate = \"txtNewPwdCfm\"", c.Html);
                Assert.Contains("cvNewPwd.controltocompare = \"txtNewPwd\"", c.Html);
                Assert.Contains("args.set_cancel(true);", c.Html);
                Assert.DoesNotContain("__doPostBack('tlbMenu'", c.Html);
            }
        }
    }
}
