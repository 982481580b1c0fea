/*
 * Drives the administrator's global settings pages through the portal client and checks each
 * result in the page's notice, its grids or the portal's database. Each test opens a client on a
 * start page and sometimes creates its own domain there. It fills a form with the fields it needs
 * and posts it back with a toolbar event argument, whose meaning differs from page to page. Names
 * of test data carry Run as a suffix, and the database queries look rows up by those names.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.DomainSettingsTests;

namespace Portal.Tests
{
    /// <summary>
    /// The administrator's global settings (Admin/GlobalSetting), run from the start page as
    /// DomainManagementTests runs domain management.
    /// </summary>
    public class GlobalSettingsTests
    {
        [Fact]
        public void ServerSettingsAreSavedForADomainAndAppliedToAll()
        {
            using (var c = Start("Admin_GlobalSetting_ServerSettingForm.aspx"))
            {
                long dmn = NewDomain(c, 1, "Srv" + Run);
                c.Get("Admin/GlobalSetting/Admin_GlobalSetting_ServerSettingForm.aspx");
                PickDomain(c, dmn);
                // Toolbar argument 1 saves for the picked domain; each chk box is passed as null,
                // so it is left out of the post as an unticked box.
                c.Post("tlbMenu", "1", F("txtServer", "fax" + Run + ".example.test", "chkServer", null, "ddlOutputFile", "PDF", "chkOutputFile", null,
                    "ddlPageType", "A4", "chkPageType", null));
                Assert.Equal("Setting is updated.", Notice(c));
                // The second part of each stored pair is false, matching the chk boxes that were
                // left out.
                Assert.Equal(new[] { "fax" + Run + ".example.test|false", "PDF|false", "A4|false" },
                    new[] { Setting(dmn, "FXC.SERVER"), Setting(dmn, "RENDER.OUTPUT.FILE.TYPE"), Setting(dmn, "RENDER.PAGE.TYPE") });
                // Argument 2 applies the posted setting to every domain, so both the default
                // domain 1 and the new domain are checked.
                c.Post("tlbMenu", "2", F("ddlSkipBlank", "True", "chkSkipBlank", null));
                Assert.Equal("Setting is applied to all domains.", Notice(c));
                Assert.Equal("True|false", Setting(1, "RENDER.SKIP.BLANK"));
                Assert.Equal("True|false", Setting(dmn, "RENDER.SKIP.BLANK"));
            }
        }

        [Fact]
        public void DomainPermissionsAreSavedForADomain()
        {
            using (var c = Start("Admin_GlobalSetting_DomainPermissions.aspx"))
            {
                long dmn = NewDomain(c, 1, "DmnPerm" + Run);
                c.Get("Admin/GlobalSetting/Admin_GlobalSetting_DomainPermissions.aspx");
                PickDomain(c, dmn);
                c.Post("tlbMenu", "0", F("ddlSendFaxIntl", "False", "chkSendFaxIntl", null, "ddlDocQuota", "10485760", "chkDocQuota", null));
                Assert.Equal("Setting is updated.", Notice(c));
                // Reopening the page and picking the domain again shows what was stored, not what
                // was last posted.
                c.Get("Admin/GlobalSetting/Admin_GlobalSetting_DomainPermissions.aspx");
                PickDomain(c, dmn);
                var f = c.Fields();
                // ddlSendFax was never posted, so its expected True is the value the page shows
                // for a setting left untouched.
                Assert.Equal(new[] { "False", "10485760", "True" }, new[] { f["ddlSendFaxIntl"], f["ddlDocQuota"], f["ddlSendFax"] });
                Assert.Equal("False|false", Setting(dmn, "SEND.CTRL.DOMAIN_2.INTL"));
            }
        }

        [Fact]
        public void DocumentStoresAreAddedAndEditedAndTheSystemStoresStay()
        {
            using (var c = Start("Admin_GlobalSetting_DocStoreForm.aspx"))
            {
                // The system store named Inbound is listed before this test adds anything.
                Assert.NotNull(Row(c, "grdDocStore", "Inbound"));
                c.Get("Admin/GlobalSetting/DocStoreForm.aspx");
                c.Post("tlbMenu", "0", F("txtName", "Scans" + Run, "txtLabel", "", "txtRootPath", "/srv/scans"));
                // The label is posted empty, so the save is refused with this notice.
                Assert.Equal("Enter the name, label and root path of the document store.", Notice(c));
                c.Post("tlbMenu", "0", F("txtName", "Scans" + Run, "txtLabel", "SC" + Run, "txtRootPath", "/srv/scans", "txtUsrName", "svc", "txtPwd", "pw1", "ddlEncrypt", "0"));
                Assert.Equal("Document store is saved.", Notice(c));
                // Saved again: the same store.
                c.Post("tlbMenu", "0", F("txtName", "Scans" + Run, "txtLabel", "SC" + Run, "txtRootPath", "/srv/scans", "txtUsrName", "svc", "txtPwd", "", "ddlEncrypt", "0"));
                Assert.Equal("Document store is saved.", Notice(c));
                // The label identifies the new store; its ID is read back to open it for editing.
                var id = PortalClient.Query("SELECT xStorageID FROM dbo.fxtb_DocStores WHERE xLabel = $1", "SC" + Run);
                c.Get("Admin/GlobalSetting/DocStoreForm.aspx");
                // The label differs from the saved one only in case and is still refused, so the
                // duplicate check ignores case.
                c.Post("tlbMenu", "0", F("txtName", "Other" + Run, "txtLabel", "sc" + Run, "txtRootPath", "/srv/other"));
                Assert.Equal("A document store with this label already exists.", Notice(c));

                // Saved again with the password box empty: the stored password stays.
                var pwd = PortalClient.Query("SELECT xLoginPwd FROM dbo.fxtb_DocStores WHERE xStorageID = $1", int.Parse(id));
                c.Get("Admin/GlobalSetting/DocStoreForm.aspx?id=" + id);
                c.Post("tlbMenu", "0", F("txtDesc", "Scanner share", "txtPwd", ""));
                // initcap turns the boolean text false into False, which matches ddlEncrypt 0. The
                // login name stays svc even though it was not posted in this edit.
                Assert.Equal("Scanner share|svc|False|" + pwd, PortalClient.Query(
                    "SELECT xDescription || '|' || xLoginName || '|' || initcap(xIsEncrypted::text) || '|' || xLoginPwd FROM dbo.fxtb_DocStores WHERE xStorageID = $1", int.Parse(id)));

                // A system store is refused, the new one deleted.
                c.Get("Admin/GlobalSetting/Admin_GlobalSetting_DocStoreForm.aspx");
                // Deleting the Inbound row is refused with a message naming it a system store.
                c.Post("tlbMenu", "1", F("grdDocStore$sel", Row(c, "grdDocStore", "Inbound")));
                Assert.Contains("belongs to the system", c.Html);
                c.Post("tlbMenu", "1", F("grdDocStore$sel", Row(c, "grdDocStore", "Scans" + Run)));
                Assert.Null(Row(c, "grdDocStore", "Scans" + Run));
                // After the new store is deleted, all six stores with IDs 101 to 106 are still
                // present.
                Assert.Equal("6", PortalClient.Query("SELECT count(*) FROM dbo.fxtb_DocStores WHERE xStorageID BETWEEN 101 AND 106"));
            }
        }

        [Fact]
        public void BlackListPublicationsAreSavedWithTheirNumbers()
        {
            using (var c = Start("admin_globalsetting_blacklistpubs.aspx"))
            {
                c.Get("Admin/GlobalSetting/BlackListPubForm.aspx");
                c.Post("tlbMenu", "0", F("txtName", ""));
                Assert.Equal("Enter the name of the blacklist publication.", Notice(c));
                // The event target is empty, and posting the btnAdd field makes the page handle
                // the Add button.
                c.Post("", "", F("txtDialStr", "5551234", "btnAdd", "Add"));
                // Leaving chkDialStr out stores this number as inactive, which is the false in the
                // expected result.
                c.Post("", "", F("txtDialStr", "5559876", "chkDialStr", null, "btnAdd", "Add"));
                c.Post("", "", F("txtDialStr", "5550000", "btnAdd", "Add"));
                // Edit the first number, drop the third.
                c.Post("grdBLPub", "Cmd|e|0|");
                Assert.Equal("5551234", c.Fields()["txtDialStr"]);
                c.Post("", "", F("txtDialStr", "5551000", "btnUpd", "Update"));
                // Selection index 2 is the third number, 5550000, and it is deleted.
                c.Post("", "", F("grdBLPub$sel", "2", "btnDel", "Delete"));
                c.Post("tlbMenu", "0", F("txtName", "Robo" + Run, "txtDesc", "Robocallers", "ddlMsgType", "1"));
                // The remaining entries are numbered 1 and 2 in xSeq order. The edited first
                // number shows its new value and stays active, and the creator is admin.
                Assert.Equal("admin|1|1:5551000:true,2:5559876:false", PortalClient.Query(@"SELECT p.xCreator || '|' || p.xMsgTypeID || '|' ||
                    (SELECT string_agg(e.xSeq || ':' || e.xDialString || ':' || e.xIsActive, ',' ORDER BY e.xSeq) FROM dbo.fxtb_BlackListPubs_Entries e WHERE e.xBLpID = p.xBLpID)
                    FROM dbo.fxtb_BlackListPubs p WHERE p.xBLpName = $1", "Robo" + Run));

                c.Get("Admin/GlobalSetting/admin_globalsetting_blacklistpubs.aspx");
                // A search for text that is in neither the name nor the description leaves the new
                // publication out of the grid.
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", "Spam" + Run));
                Assert.DoesNotContain(">Robo" + Run + "<", c.Html);
                // The search text is lowercase, yet it finds the description Robocallers, so the
                // search ignores case.
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", "robocallers"));
                var row = Row(c, "grdBlackList", "Robo" + Run);
                // The pattern only steps over characters that do not begin a closing tr tag, so it
                // matches a single grid row. The test checks that message type 1 shows as Message
                // outbound in that row.
                Assert.Contains(">Message outbound<", Regex.Match(c.Html, "<tr[^>]*>(?:(?!</tr>).)*>Robo" + Run + "<(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Value);
                c.Post("tlbMenu", "2", F("grdBlackList$sel", row));
                // Query returns null when no row matches, so this proves the publication was
                // deleted.
                Assert.Null(PortalClient.Query("SELECT 1 FROM dbo.fxtb_BlackListPubs WHERE xBLpName = $1", "Robo" + Run));
            }
        }

        [Fact]
        public void EmailDomainMappingsAreSavedListedAndDeleted()
        {
            using (var c = Start("admin_globalsetting_emailmappingform.aspx"))
            {
                long dmn = NewDomain(c, 1, "MapDmn" + Run);
                var anon = PortalClient.NewUser("anon" + Run, dmn).ToString();
                c.Get("Admin/GlobalSetting/EmailMappingSetting.aspx");
                // A value that is not a domain name is refused before any mapping is stored.
                c.Post("tlbMenu", "0", F("txtExtDomain", "not a domain", "ddlDomain$i0$tvDomain", dmn.ToString()));
                Assert.Equal("Enter the external e-mail domain, such as example.com.", Notice(c));
                c.Post("tlbMenu", "0", F("txtExtDomain", "m" + Run + ".example.test", "ddlDomain$i0$tvDomain", dmn.ToString(), "ddlMapUsrSub", "0",
                    "ddlAnon", "1", "hfAssignAnonID", anon));
                // ddlMapUsrSub 0 is stored as false and ddlAnon 1 as true. The anonymous user's ID
                // comes from hfAssignAnonID.
                Assert.Equal(dmn + "|false|true|" + anon, PortalClient.Query(
                    "SELECT xDomainID || '|' || xIsAllowSubDomainSearch || '|' || xIsAllowAnonymousUser || '|' || xAnonymousUserID FROM dbo.fxtb_EmailMaps WHERE xExtDomain = $1", "m" + Run + ".example.test"));
                // Refresh (a new form), then another mapping: added beside the first.
                c.Post("tlbMenu", "2");
                c.Post("tlbMenu", "0", F("txtExtDomain", "n" + Run + ".example.test", "ddlDomain$i0$tvDomain", dmn.ToString()));
                // The count of 2 shows that the second save added a new mapping and did not
                // overwrite the first.
                Assert.Equal("2", PortalClient.Query("SELECT count(*) FROM dbo.fxtb_EmailMaps WHERE xExtDomain IN ($1, $2)", "m" + Run + ".example.test", "n" + Run + ".example.test"));
                c.Get("Admin/GlobalSetting/EmailMappingSetting.aspx");
                // The name differs only in case and targets domain 1, yet it is refused, so the
                // mapping check ignores both case and domain.
                c.Post("tlbMenu", "0", F("txtExtDomain", "M" + Run + ".example.test", "ddlDomain$i0$tvDomain", "1"));
                Assert.Equal("This e-mail domain is already mapped.", Notice(c));

                c.Get("Admin/GlobalSetting/admin_globalsetting_emailmappingform.aspx");
                var row = Row(c, "grdEmlMap", "m" + Run + ".example.test");
                // The grid shows the anonymous user by name.
                Assert.Contains(">anon" + Run + "<", c.Html);
                // Both rows are joined as "0,1"-style text; the client sends it as one
                // grdEmlMap$sel field per row, so both are deleted in a single post.
                c.Post("tlbMenu", "1", F("grdEmlMap$sel", row + "," + Row(c, "grdEmlMap", "n" + Run + ".example.test")));
                Assert.Null(Row(c, "grdEmlMap", "m" + Run + ".example.test"));
                Assert.Null(Row(c, "grdEmlMap", "n" + Run + ".example.test"));
            }
        }
    }
}
