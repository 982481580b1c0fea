/*
 * Runs the user's own settings pages end to end. Each test seeds rows with direct SQL and reaches
 * the page under test through StartAsUser. It then posts the page's toolbar, grids and dialogs the
 * way a browser would, and checks both the notice shown and the rows stored. Dialogs that run in
 * their own window get a second client. Tests that change a password end by signing in on a fresh
 * client, which proves the stored hash changed and not just the session.
 */
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Portal.Tests.DomainManagementTests;

namespace Portal.Tests
{
    /// <summary>A user's own settings, from the user start page, and the password-reset link.</summary>
    public class UserSettingsTests
    {
        /// <summary>A standard user of the root domain, signed in, on the page its start page links.</summary>
        internal static PortalClient StartAsUser(string user, string page)
        {
            // The password is hashed in the database with crypt and a bf salt, so SignIn with
            // "pw1" goes through the same check as any stored account.
            PortalClient.Sql("INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword) VALUES (1, $1, crypt('pw1', gen_salt('bf')))", user);
            var c = new PortalClient();
            c.SignIn(user, "pw1");
            // The pattern takes the first href whose value contains page, escaped so that dots
            // match literally. The page argument may also be a query fragment such as
            // "folder=Forms…", which is how the document tests reach a folder link.
            var link = Regex.Match(c.Html, "href=\"([^\"]*" + Regex.Escape(page) + "[^\"]*)\"");
            Assert.True(link.Success, page + " is not linked from the start page");
            // The href is HTML-encoded in the markup (for example &amp; between query parameters),
            // so it is decoded before being joined to "User/", the folder the start page's links
            // are relative to.
            c.Get("User/" + HttpUtility.HtmlDecode(link.Groups[1].Value));
            // The client is left on the linked page, and the caller owns and disposes it.
            return c;
        }

        [Fact]
        public void UserChangesThePasswordWithTheCurrentOne()
        {
            using (var c = StartAsUser("pwu" + Run, "User_Settings_ManagePassword.aspx"))
            {
                // Toolbar item "0" saves. With a wrong current password the change is refused even
                // though the new password and its confirmation agree.
                c.Post("tlbMenu", "0", F("txtCurrentPwd", "nope", "txtNewPwd", "pw2", "txtConfirmNewPwd", "pw2"));
                Assert.Equal("The current password is not right.", Notice(c));
                c.Post("tlbMenu", "0", F("txtCurrentPwd", "pw1", "txtNewPwd", "pw2", "txtConfirmNewPwd", "pw2"));
                Assert.Equal("Password updated successfully.", Notice(c));
            }
            // A new client carries no session from the first, so this sign-in checks the stored
            // password itself, which must now be "pw2".
            using (var c = new PortalClient())
            {
                c.SignIn("pwu" + Run, "pw2");
                // Only a successful sign-in lands on the user start page, so the path is the
                // pass/fail signal.
                Assert.EndsWith("/User/Default.aspx", c.Url.AbsolutePath);
            }
        }

        [Fact]
        public void UserSeesTheInboundRoutesToItselfAndItsGroups()
        {
            using (var c = StartAsUser("rtu" + Run, "User_Setting_uRouteSetting.aspx"))
            {
                // Query returns text. The IDs are parsed to long for the membership row, but
                // passed as strings to the route insert, whose xDestExprID holds text.
                var user = PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", "rtu" + Run);
                PortalClient.Sql("INSERT INTO dbo.fxtb_UserGroups (xDomainID, xUserGrpName) VALUES (1, $1)", "Desk" + Run);
                var grp = PortalClient.Query("SELECT xUserGrpID FROM dbo.fxtb_UserGroups WHERE xUserGrpName = $1", "Desk" + Run);
                PortalClient.Sql("INSERT INTO dbo.fxtb_UserGroups_Members (xUserGrpID, xUserID) VALUES ($1, $2)", long.Parse(grp), long.Parse(user));
                // The first route points at the user with type 11 and the second at its group with
                // type 12; both must be listed. The third is also type 11 but names ID '1', not
                // this user, so it must stay hidden. $3 appends Run to each routing string so the
                // checks match only these rows.
                PortalClient.Sql(@"INSERT INTO dbo.fxtb_IBRoutes (xPriority, xRouteByString, xDestTypeID, xDestExprID) VALUES
                                   (1, '$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = 31' || $3, 11, $1), (2, '$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = 32' || $3, 12, $2),
                                   (3, '$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = 33' || $3, 11, '1')", user, grp, Run);
                // The routes were inserted after the page was first drawn, so the same path and
                // query are fetched again to see them.
                c.Get(c.Url.PathAndQuery.TrimStart('/'));
                // The stored placeholder is shown as "[Routing digits]". The surrounding > and <
                // make the whole cell text match, so a longer value cannot satisfy the check.
                Assert.Contains(">[Routing digits] = 31" + Run + "<", c.Html);
                Assert.Contains(">[Routing digits] = 32" + Run + "<", c.Html);
                Assert.DoesNotContain("= 33" + Run, c.Html);
            }
        }

        [Fact]
        public void PasswordResetLinkSetsANewPasswordOnceAndExpires()
        {
            // Created directly rather than through StartAsUser, because the reset flow runs
            // without signing in.
            PortalClient.Sql("INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword) VALUES (1, $1, crypt('old', gen_salt('bf')))", "rsu" + Run);
            var user = long.Parse(PortalClient.Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1", "rsu" + Run));
            // A link made now, and one older than the 24 hours of rpExpired.
            PortalClient.Sql(@"INSERT INTO dbo.fxtb_Users_PwdResets (xToken, xUserID, xCrDate) VALUES
                               ($1, $3, now() AT TIME ZONE 'UTC'), ($2, $3, (now() AT TIME ZONE 'UTC') - interval '25 hours')", "t" + Run, "old" + Run, user);
            // The token is passed to reset.aspx in the d parameter.
            using (var c = new PortalClient())
            {
                c.Get("reset.aspx?d=old" + Run);
                Assert.Contains("Reset password has expired!", c.Html);

                c.Get("reset.aspx?d=t" + Run);
                // The form's control names carry a container prefix, so each full name is read
                // from the page by the control ID it ends with.
                var button = Regex.Match(c.Html, "name=\"([^\"]*btnReset)\"").Groups[1].Value;
                var field = Regex.Match(c.Html, "name=\"([^\"]*txtNewPwd)\"").Groups[1].Value;
                var confirm = Regex.Match(c.Html, "name=\"([^\"]*txtConfirmPwd)\"").Groups[1].Value;
                // With no event target, the button's own name and value in the fields select the
                // Reset click, as a browser submit would.
                c.Post("", "", F(field, "new1", confirm, "new2", button, "Reset password"));
                Assert.Contains("The two passwords differ.", c.Html);
                // The mismatch above stored nothing, so the same token still works for a matching
                // pair.
                c.Post("", "", F(field, "new1", confirm, "new1", button, "Reset password"));
                Assert.Contains("Your password is reset.", c.Html);
                // The token that just reset the password now gets the expired page, so a link sets
                // a password only once.
                c.Get("reset.aspx?d=t" + Run);
                Assert.Contains("Reset password has expired!", c.Html);
            }
            using (var c = new PortalClient())
            {
                // Signing in with "new1" on a new client proves the reset stored the new hash.
                c.SignIn("rsu" + Run, "new1");
                Assert.EndsWith("/User/Default.aspx", c.Url.AbsolutePath);
            }
        }

        [Fact]
        public void DelegationProfilesGetDelegateesOnceEach()
        {
            using (var c = StartAsUser("dgu" + Run, "User_Settings_Delegation.aspx"))
            {
                // The two candidate delegatees are never signed in, so their password column needs
                // no hash.
                PortalClient.Sql("INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword) VALUES (1, $1, 'x'), (1, $2, 'x')", "dga" + Run, "dgb" + Run);
                c.Get("Common/Dialog/DelegationProfile.aspx");
                // An empty profile name is refused before anything is stored.
                c.Post("tlbMenu", "0", F("txtName", ""));
                Assert.Equal("Enter the profile name.", Notice(c));
                // The check below joins send, print, delete and personal-folder in that order. The
                // expected "1|true|false|2" shows ddlSend stored as 1, ddlPrint's 1 stored as
                // true, delete left false because it was not posted, and ddlPF stored as 2.
                c.Post("tlbMenu", "0", F("txtName", "Assistants", "ddlSend", "1", "ddlPrint", "1", "ddlPF", "2"));
                // After the save, the page holds the new profile's ID in hfProfileID, and the
                // dialogs below address the profile by it.
                var profile = c.Fields()["hfProfileID"];
                Assert.Equal("1|true|false|2", PortalClient.Query(@"SELECT xAllowSend || '|' || xAllowPrint || '|' || xAllowDelete || '|' || xAllowPersonalFolder
                    FROM dbo.fxtb_DelgProfiles WHERE xProfileID = $1", int.Parse(profile)));

                // Two delegatees, picked in the root domain; the delegator itself is not offered.
                c.Get("Common/Dialog/Delegatee.aspx?id=" + profile);
                // The search box posts back with its own name as the event target. Searching for
                // Run matches every user whose name carries this run's suffix.
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", Run));
                // The signed-in delegator does not appear among its own candidates.
                Assert.Null(Row(c, "grdUsr", "dgu" + Run));
                // Selecting a grid row and posting toolbar item 0 adds it. The dialog is opened
                // and searched again for each pick.
                c.Post("tlbMenu", "0", F("grdUsr$sel", Row(c, "grdUsr", "dga" + Run)));
                c.Get("Common/Dialog/Delegatee.aspx?id=" + profile);
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", Run));
                c.Post("tlbMenu", "0", F("grdUsr$sel", Row(c, "grdUsr", "dgb" + Run)));
                c.Get("Common/Dialog/DelegationProfile.aspx?id=" + profile);
                // Listed by user name: dga first; its Remove posts the row's command.
                Assert.Contains(">dga" + Run + "<", c.Html);
                // The command names row index 0 of grdDelegatee. The list is ordered by user name,
                // so that row is the first picked user.
                c.Post("grdDelegatee", "Cmd|del|0|");
                Assert.DoesNotContain(">dga" + Run + "<", c.Html);
                // Only the named row went; the other delegatee stays.
                Assert.Contains(">dgb" + Run + "<", c.Html);

                // A second profile is not offered the user the first one has.
                c.Get("Common/Dialog/DelegationProfile.aspx");
                // Only a name is posted; the permission lists keep whatever defaults the page
                // gives them.
                c.Post("tlbMenu", "0", F("txtName", "Readers"));
                // The ID comes from the database, by profile name and owner, because hfProfileID
                // from earlier belongs to the first profile.
                c.Get("Common/Dialog/Delegatee.aspx?id=" + PortalClient.Query("SELECT xProfileID FROM dbo.fxtb_DelgProfiles WHERE xProfileName = 'Readers' AND xUserID = (SELECT xUserID FROM dbo.fxtb_Users WHERE xUserName = $1)", "dgu" + Run));
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", Run));
                // "dgb" is still a delegatee of the first profile, so it is not offered. "dga" was
                // removed from it, so it is offered again.
                Assert.Null(Row(c, "grdUsr", "dgb" + Run));
                Assert.NotNull(Row(c, "grdUsr", "dga" + Run));

                c.Get("User/Setting/User_Settings_Delegation.aspx");
                // Toolbar item 1 on the delegation list deletes the selected profile, and the
                // empty query result shows its row is gone.
                c.Post("tlbMenu", "1", F("grdDelg$sel", Row(c, "grdDelg", "Assistants")));
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_DelgProfiles WHERE xProfileID = $1", int.Parse(profile)));
            }
        }

        /// <summary>Adds an address with AddressDialog ("Add and close") and hands it to the profile
        /// page as the dialog's callback does (addrWinCallBack: an AjaxRequest "addr" + data).</summary>
        private static void AddAddress(PortalClient c, PortalClient dialog, params string[] fields)
        {
            // The dialog runs in its own client with its own sign-in, beside the profile page.
            dialog.Get("Common/Dialog/AddressDialog.aspx?pat=2");
            // Toolbar item "2" is the "Add and close" button the summary names.
            dialog.Post("tlbMenu", "2", F(fields));
            // On success the response calls addrWinCallBack with two quoted arguments, captured as
            // groups 1 and 2.
            var back = Regex.Match(dialog.Html, @"addrWinCallBack\('([^']*)', '([^']*)'\)");
            // On failure the assertion message is the dialog's notice, which says why the address
            // was refused.
            Assert.True(back.Success, Notice(dialog));
            // The two values go to the profile page joined by "&&" after the "addr" prefix, the
            // same text its callback sends through the ajax manager.
            c.Post("ajxManager", "addr" + back.Groups[1].Value + "&&" + back.Groups[2].Value);
        }

        [Fact]
        public void UserProfileKeepsNamesAndAddressesOfThePreferredKind()
        {
            using (var c = StartAsUser("pfu" + Run, "UserProfile.aspx"))
            using (var dialog = new PortalClient())
            {
                // The dialog runs in a window of its own beside the profile page.
                dialog.SignIn("pfu" + Run, "pw1");
                // Kept so the profile can be reloaded after the save.
                var profile = c.Url.PathAndQuery.TrimStart('/');
                // Preferred kind 2 is refused while the profile has no address of that kind, and
                // the notice calls that kind Fax.
                c.Post("tlbMenu", "0", F("txtDispNm", "Pat Fox", "ddlPrefAddrType", "2"));
                Assert.Equal("There is no Fax address for the preferred kind of address.", Notice(c));

                // chkRecvNoti "on" sets xNOR on this address, which the query below shows as true.
                AddAddress(c, dialog, "ddlAddrType", "2", "txtTelco", "+1 (555) 010-0100", "chkRecvNoti", "on");
                AddAddress(c, dialog, "ddlAddrType", "1", "txtAddr", "pat@example.test", "ddlFormat", "PDF");
                // The fax number is listed exactly as typed, while the stored form is canonical.
                Assert.Contains(">+1 (555) 010-0100<", c.Html);
                c.Post("tlbMenu", "0", F("txtDispNm", "Pat Fox", "txtFirstNm", "Pat", "txtLastNm", "Fox", "ddlPrefAddrType", "2"));
                Assert.Equal("Profile is saved", Notice(c));
                // Addresses are joined as type:canonical:xNOR:xSeq, ordered by xSeq. The fax "+1
                // (555) 010-0100" is stored as "+15550100100" with NOR true and seq 1. The mail
                // address of kind 1 gets ";fmt=PDF" appended, with NOR false and seq 2.
                Assert.Equal("Pat Fox|Pat|Fox|2|2:+15550100100:true:1,1:pat@example.test;fmt=PDF:false:2", PortalClient.Query(
                    @"SELECT u.xDisplayName || '|' || u.xFirstName || '|' || u.xLastName || '|' || u.xPreferAddressTypeID || '|' ||
                             (SELECT string_agg(a.xAddressTypeID || ':' || a.xCanonicalAddress || ':' || a.xNOR || ':' || a.xSeq, ',' ORDER BY a.xSeq)
                              FROM dbo.fxtb_Users_Addresses a WHERE a.xUserID = u.xUserID)
                      FROM dbo.fxtb_Users u WHERE u.xUserName = $1", "pfu" + Run));

                // The fax number removed: the preferred kind has no address left.
                c.Get(profile);
                // Row index 0 of grdAddr is the fax number, the address with seq 1.
                c.Post("grdAddr", "Cmd|del|0|");
                // The save posts no fields, so the refusal comes from the addresses left after the
                // delete, not from the form.
                c.Post("tlbMenu", "0");
                Assert.Equal("There is no Fax address for the preferred kind of address.", Notice(c));
            }
        }

        [Fact]
        public void UserDocumentsAreUploadedSharedMovedAndDeleted()
        {
            // Both folders belong to domain 1, so both appear on the start page of every user in
            // that domain.
            PortalClient.Sql("INSERT INTO dbo.fxtb_DocFolders (xDomainID, xFolderName) VALUES (1, $1), (1, $2)", "Forms" + Run, "Letters" + Run);
            var letters = PortalClient.Query("SELECT xFolderID FROM dbo.fxtb_DocFolders WHERE xFolderName = $1", "Letters" + Run);
            // The start page's link to the Forms folder is found by its folder parameter, and its
            // id parameter gives the folder ID below.
            using (var c = StartAsUser("dcu" + Run, "folder=Forms" + Run))
            {
                var folder = Regex.Match(c.Url.Query, @"id=(\d+)").Groups[1].Value;
                c.Get("User/Documents/UploadDocument.aspx?fid=" + folder);
                // The file is posted as upUplFl with a short byte body. ddlVisibility 2 is the
                // value the later check reads back from xVisibilityID.
                c.PostFile("tlbMenu", "0", F("txtName", "Order form", "ddlType", "1", "ddlFolder", folder, "ddlVisibility", "2"), "upUplFl", "order.pdf", new byte[] { 37, 80, 68, 70 });
                // A successful upload answers with a closeWin call for the dialog, not a notice.
                Assert.Contains("closeWin(", c.Html);
                c.Get("User/Documents/UploadDocument.aspx?fid=" + folder);
                // The same form with no file is refused.
                c.Post("tlbMenu", "0", F("txtName", "No file", "ddlType", "1", "ddlFolder", folder));
                Assert.Equal("No file is uploaded.", Notice(c));
                // The extension is stored as ".pdf", taken from the uploaded file name, and the
                // owner is the signed-in user.
                Assert.Equal("Order form|.pdf|2|dcu" + Run, PortalClient.Query(@"SELECT d.xDocName || '|' || d.xDocFileExt || '|' || d.xVisibilityID || '|' || u.xUserName
                    FROM dbo.fxtb_Documents d JOIN dbo.fxtb_Users u ON u.xUserID = d.xUserID WHERE d.xFolderID = $1", int.Parse(folder)));

                c.Get("User/Documents/udoc.aspx?id=" + folder + "&folder=Forms&cat=1");
                var row = Row(c, "grdDoc", "Order form");
                // The folder holds only this document, so it is row "0".
                Assert.Equal("0", row);
                // Moved to the other folder (the Move drop-down's buttons post "5:<n>").
                var move = Regex.Matches(c.Html, "data-idx=\"5:(\\d+)\"[^>]*>\\s*<span class=\"rtbText\">Letters" + Run);
                Assert.Equal(1, move.Count);
                // The selected row travels in grdDoc$sel beside the toolbar value.
                c.Post("tlbMenu", "5:" + move[0].Groups[1].Value, F("grdDoc$sel", row));
                // Limited to the two folders, the query returns the Letters folder's ID, so the
                // document now sits there.
                Assert.Equal(letters, PortalClient.Query("SELECT xFolderID FROM dbo.fxtb_Documents WHERE xDocName = 'Order form' AND xFolderID IN ($1, $2)", int.Parse(folder), int.Parse(letters)));
            }
            // Another user of the domain sees the public document among the shared ones, and cannot delete it.
            using (var c = StartAsUser("dcv" + Run, "id=0&amp;folder="))
            {
                // The shared list shows the document together with its owner's user name.
                Assert.Contains(">Order form<", c.Html);
                Assert.Contains(">dcu" + Run + "<", c.Html);
                c.Get("User/Documents/udoc.aspx?id=" + letters + "&folder=Letters&cat=1");
                // In the folder view the grid has no row for another user's document, so there is
                // nothing to select for deletion.
                Assert.Null(Row(c, "grdDoc", "Order form"));
            }
            using (var c = new PortalClient())
            {
                c.SignIn("dcu" + Run, "pw1");
                c.Get("User/Documents/udoc.aspx?id=" + letters + "&folder=Letters&cat=1");
                // Toolbar item "3" deletes the selected document. After it, no row is left in
                // Letters.
                c.Post("tlbMenu", "3", F("grdDoc$sel", Row(c, "grdDoc", "Order form")));
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_Documents WHERE xDocName = 'Order form' AND xFolderID = $1", int.Parse(letters)));
            }
        }

        [Fact]
        public void CoverPageIsWrittenInTheEditorAndSavedAsADocument()
        {
            PortalClient.Sql("INSERT INTO dbo.fxtb_DocFolders (xDomainID, xFolderName) VALUES (1, $1)", "Covers" + Run);
            using (var c = StartAsUser("cpu" + Run, "folder=Covers" + Run))
            using (var editor = new PortalClient(c))
            {
                // The folder ID comes from the start page link's id parameter, as in the documents
                // test.
                var folder = Regex.Match(c.Url.Query, @"id=(\d+)").Groups[1].Value;
                c.Get("User/Documents/UploadDocument.aspx?fid=" + folder);
                // Toolbar value "v:1" saves a type 2 document. Before the editor has published a
                // page, there is no file and the save is refused.
                c.Post("tlbMenu", "v:1", F("txtName", "Fax cover", "ddlType", "2", "ddlFolder", folder));
                Assert.Equal("No file is uploaded!", Notice(c));
                // "Publish" keeps the page in the session and closes the editor; the document is then saved.
                editor.Get("Common/Dialog/CoverPageEditor.aspx");
                // "v:1" on the editor publishes the posted markup, and the response closes the
                // window.
                editor.Post("tlbMenu", "v:1", F("editor", "<p>To: $$RECIPIENT$$</p>"));
                Assert.Contains("window.close();", editor.Html);
                // The same save now succeeds, so the published page reached the upload page.
                c.Post("tlbMenu", "v:1", F("txtName", "Fax cover", "ddlType", "2", "ddlFolder", folder));
                Assert.Contains("closeWin(", c.Html);
                var doc = PortalClient.Query("SELECT xDocumentID FROM dbo.fxtb_Documents WHERE xDocName = 'Fax cover' AND xFolderID = $1", int.Parse(folder));
                // The stored content wraps the markup in html, head and body elements, and the
                // extension becomes ".html".
                Assert.Equal("<html><head></head><body><p>To: $$RECIPIENT$$</p></body></html>|.html",
                    PortalClient.Query("SELECT xContent || '|' || xDocFileExt FROM dbo.fxtb_Documents WHERE xDocumentID = $1", long.Parse(doc)));
                // Reset reloads the stored page.
                editor.Get("Common/Dialog/CoverPageEditor.aspx?id=" + doc);
                // "v:3" resets the editor: the posted "changed" is dropped, and the stored markup
                // is sent back HTML-encoded in the page.
                editor.Post("tlbMenu", "v:3", F("editor", "changed"));
                Assert.Contains("&lt;p&gt;To: $$RECIPIENT$$&lt;/p&gt;", editor.Html);
            }
        }
    }
}
