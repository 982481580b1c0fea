/*
 * Integration tests that drive the administrator's domain-settings pages through PortalClient,
 * then check both the rendered form and the rows stored in the fxtb_ tables. Each test creates
 * fresh domains with NewDomain and suffixes names with Run, so its rows can be told apart from
 * other runs in the shared database. On each settings page the test first clicks a domain with
 * PickDomain and then saves through the tlbMenu toolbar. Setting and Rules read the stored result
 * back as text for exact comparison. The inbound-route test seeds users, groups and routes with
 * raw SQL, then signs in again as a newly created domain administrator.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;
using static Portal.Tests.DomainManagementTests;

namespace Portal.Tests
{
    /// <summary>
    /// The administrator's domain settings (Admin/DmnSetting and the fax settings form), run from
    /// the start page as DomainManagementTests runs domain management.
    /// </summary>
    public class DomainSettingsTests
    {
        /// <summary>Posts a click on a node of the domain tree that sits in the ddlDomain combo.</summary>
        internal static void PickDomain(PortalClient c, long domain)
        {
            // The domain id travels in the event argument after "click|". Later posts to the same
            // page act on the picked domain, so every save below is preceded by a pick.
            c.Post("ddlDomain$i0$tvDomain", "click|" + domain);
        }

        /// <summary>
        /// Reads one stored setting as value and xIsSet joined by "|"; a stored 44 with xIsSet
        /// false reads as "44|false".
        /// </summary>
        internal static string Setting(long domain, string configID)
        {
            return PortalClient.Query("SELECT xConfigValue || '|' || xIsSet FROM dbo.fxtb_Domains_Configs WHERE xDomainID = $1 AND xConfigID = $2", domain, configID);
        }

        [Fact]
        public void FaxSettingsAreSavedInheritedByASubDomainAndAppliedToAll()
        {
            using (var c = Start("DomainSettingForm.aspx"))
            {
                // The domain settings page holds the fax settings form in a frame.
                var frame = Regex.Match(c.Html, "<iframe[^>]*src=\"([^\"]+)\"").Groups[1].Value;
                // The hall domain is created under plant rather than under domain 1, so it has a
                // parent whose values it can inherit.
                long plant = NewDomain(c, 1, "Fax" + Run), hall = NewDomain(c, plant, "FaxHall" + Run);
                // The frame src is resolved against the current page URL, since it may be
                // relative.
                c.Get(new Uri(c.Url, frame).ToString());
                PickDomain(c, plant);
                // Toolbar argument "0" saves. Each value is paired with its check box posted as
                // null, which clears the box so the value is stored for this domain.
                c.Post("tlbMenu", "0", F("txtCountryCode", "44", "chkCountryCode", null, "txtDialPrefix", "9", "chkDialPrefix", null,
                    "ddlResolution", "98", "chkResolution", null, "txtLocalCSID", "Plant" + Run, "chkLocalCSID", null));
                Assert.Equal("Setting is updated.", Notice(c));
                Assert.Equal(new[] { "44|false", "9|false", "98|false" },
                    new[] { Setting(plant, "TELCO.DIAL.RULES.COUNTRY.CODE"), Setting(plant, "FAX.SEND.DIAL.PREFIX"), Setting(plant, "FAX.SEND.XMIT.RESO") });

                // The sub-domain has no settings of its own: it shows its parent's, marked inherited.
                PickDomain(c, hall);
                // Fields reads the form as re-rendered after the pick, so these are the values
                // shown for the sub-domain.
                var f = c.Fields();
                // A ticked box ("on") next to the parent's values marks them as inherited.
                Assert.Equal(new[] { "44", "9", "98", "on" }, new[] { f["txtCountryCode"], f["txtDialPrefix"], f["ddlResolution"], f["chkCountryCode"] });

                // Its own value once the box is cleared; the parent keeps its value.
                c.Post("tlbMenu", "0", F("txtDialPrefix", "8", "chkDialPrefix", null));
                PickDomain(c, hall);
                Assert.Equal("8", c.Fields()["txtDialPrefix"]);
                // An unticked check box is not posted as a field, so its key is absent.
                Assert.False(c.Fields().ContainsKey("chkDialPrefix"));
                // The parent's row still reads 9, so the sub-domain's 8 went to its own row.
                Assert.Equal("9|false", Setting(plant, "FAX.SEND.DIAL.PREFIX"));

                PickDomain(c, plant);
                // Argument "1" is "apply to all". Only the CSID field is posted with it.
                c.Post("tlbMenu", "1", F("txtLocalCSID", "HQ" + Run));
                Assert.Equal("Setting is applied to all domains.", Notice(c));
                // Counts direct children of domain 1 in fxtb_Domains_Joints that lack a
                // FAX.SEND.LOCAL.CSID row with the new value. Zero means every one of them
                // received it.
                Assert.Equal("0", PortalClient.Query(@"SELECT count(*) FROM dbo.fxtb_Domains_Joints d WHERE d.xJntParentDomainID = 1 AND NOT EXISTS
                    (SELECT 1 FROM dbo.fxtb_Domains_Configs s WHERE s.xDomainID = d.xJntChildDomainID AND s.xConfigID = 'FAX.SEND.LOCAL.CSID' AND s.xConfigValue = $1)", "HQ" + Run));
            }
        }

        [Fact]
        public void UserPermissionsAreSavedForADomain()
        {
            using (var c = Start("Admin_DmnSetting_UserPermissionForm.aspx"))
            {
                long dmn = NewDomain(c, 1, "Perm" + Run);
                c.Get("Admin/DmnSetting/Admin_DmnSetting_UserPermissionForm.aspx");
                // The roles offered are the administrator's own and those below it.
                Assert.Equal(4, Regex.Matches(Regex.Match(c.Html, "<select[^>]*name=\"ddlDefaultUserPriv\".*?</select>", RegexOptions.Singleline).Value, "<option").Count);
                PickDomain(c, dmn);
                c.Post("tlbMenu", "0", F("ddlAutoLogon", "1", "chkAutoLogon", null, "ddlDocQuota", "5242880", "chkDocQuota", null, "ddlDefaultUserPriv", "3", "chkDefaultUserPriv", null));
                Assert.Equal("Setting is updated.", Notice(c));
                Assert.Equal(new[] { "1|false", "5242880|false", "3|false" },
                    new[] { Setting(dmn, "USER.AUTO.LOGON"), Setting(dmn, "DOC.CTRL.USER.UPLOAD.QUOTA"), Setting(dmn, "USER.OPTION.SET") });
                // The page is loaded afresh before the check, so the values come from storage and
                // not from the previous post.
                c.Get("Admin/DmnSetting/Admin_DmnSetting_UserPermissionForm.aspx");
                PickDomain(c, dmn);
                var f = c.Fields();
                Assert.Equal(new[] { "1", "5242880", "3" }, new[] { f["ddlAutoLogon"], f["ddlDocQuota"], f["ddlDefaultUserPriv"] });
            }
        }

        [Fact]
        public void RelaySettingsKeepTheStoredPasswordAndSendATestEmail()
        {
            using (var c = Start("Admin_DmnSetting_RelayServerSetting.aspx"))
            using (var smtp = new SmtpListener())
            {
                long dmn = NewDomain(c, 1, "Mail" + Run);
                c.Get("Admin/DmnSetting/Admin_DmnSetting_RelayServerSetting.aspx");
                PickDomain(c, dmn);
                // An empty server with its box cleared is rejected, and Reported returns the error
                // text.
                c.Post("tlbMenu", "0", F("txtServer", "", "chkServer", null));
                Assert.Contains("is required", Reported(c));

                c.Post("tlbMenu", "0", F("txtServer", "127.0.0.1", "chkServer", null, "txtPort", smtp.Port.ToString(), "chkPort", null,
                    "txtLogonUsn", "relay", "chkLogonUsn", null, "txtLogonUsrPwd", "s3cret", "chkLogonUsrPwd", null));
                Assert.Equal("Setting is updated.", Notice(c));
                // The page shows a mask for a stored password; the mask posted back keeps it.
                PickDomain(c, dmn);
                // After a save, the hidden field carries the mask and not the stored password.
                Assert.Equal("********", c.Fields()["hfPwd"]);
                // Posting the mask back leaves s3cret stored, while the timeout in the same post
                // is saved normally.
                c.Post("tlbMenu", "0", F("txtLogonUsrPwd", "********", "txtTimeout", "30", "chkTimeout", null));
                Assert.Equal(new[] { "s3cret|false", "30|false" }, new[] { Setting(dmn, "EMAIL.SEND.AUTH.PWD"), Setting(dmn, "EMAIL.SEND.TIMEOUT") });

                // The test-mail link prefix is taken from a quoted string in the page, and the
                // domain id is appended to it.
                var open = Regex.Match(c.Html, "'(aTestSendEmail\\.aspx\\?did=)'").Groups[1].Value;
                c.Get("Admin/DmnSetting/" + open + dmn);
                c.Post("tlbMenu", "0", F("txtSdrEml", "admin@example.test", "txtTo", "bob@example.test", "ddlPriority", "2", "txtSubject", "Relay " + Run, "txtBody", "Hello from the relay"));
                Assert.Equal("Test email has been successfully sent.", Notice(c));
                Assert.Contains("RCPT TO:<bob@example.test>", smtp.Received);
                Assert.Contains("Subject: Relay " + Run, smtp.Received);
                Assert.Contains("Hello from the relay", smtp.Received);

                // A malformed recipient makes the send fail, and the notice reports it.
                c.Post("tlbMenu", "0", F("txtTo", "not an address"));
                Assert.StartsWith("The e-mail could not be sent", Notice(c));
            }
        }

        /// <summary>The domain's custom rules in order: "dial string>replace|append|active" joined by ",".</summary>
        private static string Rules(long domain)
        {
            // Rules are ordered by xSeq, and missing replace or append text becomes empty. A
            // replace rule "9011" with "011" reads "9011>011||true"; an append rule "555" with "#"
            // reads "555>|#|true".
            return PortalClient.Query(@"SELECT string_agg(xDialString || '>' || COALESCE(xReplaceWith, '') || '|' || COALESCE(xAppendWith, '') || '|' || xIsActive,
                                        ',' ORDER BY xSeq) FROM dbo.fxtb_Domains_CustomRules WHERE xDomainID = $1", domain);
        }

        private static void AddRule(PortalClient c, string dial, string kind, string digits)
        {
            // Toolbar argument "3" adds a rule. Kind "r" fills the replace column and "a" the
            // append column, as the Rules strings show.
            c.Post("tlbMenu2", "3", F("tlbMenu2$ctl00$txtDialStr", dial, "tlbMenu2$ctl01$ddlDialStr", kind, "tlbMenu2$ctl02$txtDialStr2", digits));
        }

        [Fact]
        public void CustomDialingRulesAreAddedActivatedSwappedMovedAndDeleted()
        {
            using (var c = Start("DomainSettingForm.aspx"))
            {
                var frame = new Uri(c.Url, Regex.Match(c.Html, "<iframe[^>]*src=\"([^\"]+)\"").Groups[1].Value).ToString();
                long dmn = NewDomain(c, 1, "Dial" + Run);
                // The fax settings form opens the rules of the domain picked in its tree.
                c.Get(frame);
                var open = Regex.Match(c.Html, "'(Admin/DmnSetting/RawFaxCustomRules\\.aspx\\?did=)'").Groups[1].Value;
                // An empty capture means the page offers no rules link.
                Assert.NotEqual("", open);
                c.Get(open + dmn);
                AddRule(c, "9011", "r", "011");
                AddRule(c, "555", "a", "#");
                // The empty dial string is refused, and only three rules end up stored.
                AddRule(c, "", "r", "1");
                Assert.Equal("Enter the dial string.", Notice(c));
                AddRule(c, "0", "r", "+44");
                Assert.Equal("9011>011||true,555>|#|true,0>+44||true", Rules(dmn));

                // Untick the first rule's Active box (its check box posts back).
                c.Post("grdCustomDR$ctl02$chkActive", "", F("grdCustomDR$ctl02$chkActive", null));
                // Swap moves row index 1 by -1. Trace: 9011,555,0 becomes 555,9011,0, and the
                // first rule keeps its untick from the previous post.
                c.Post("grdCustomDR", "Cmd|Swap|1|-1");
                Assert.Equal("555>|#|true,9011>011||false,0>+44||true", Rules(dmn));
                // xSeq 3 is the "0" rule after the swap.
                var last = PortalClient.Query("SELECT xCustomID FROM dbo.fxtb_Domains_CustomRules WHERE xDomainID = $1 AND xSeq = 3", dmn);
                // Moving it to position 1 shifts the others down: 0,555,9011.
                c.Post("", "", F("hfCustomID", last, "txtMoveRule", "1", "btnMoveRule", "Move"));
                Assert.Equal("0>+44||true,555>|#|true,9011>011||false", Rules(dmn));
                // With three rules, position 4 is out of range and nothing moves.
                c.Post("", "", F("hfCustomID", last, "txtMoveRule", "4", "btnMoveRule", "Move"));
                Assert.Equal("Enter a position between 1 and 3.", Notice(c));

                // Toolbar argument "4" deletes the selected row index 0, which is the 555 rule.
                c.Post("tlbMenu2", "4", F("grdCustomDR$sel", "1"));
                Assert.Equal("Custom Dialing Rule(s) is removed.", Notice(c));
                Assert.Equal("0>+44||true,9011>011||false", Rules(dmn));
                // Sequence numbers are closed up to 1,2 after the delete.
                Assert.Equal("1,2", PortalClient.Query("SELECT string_agg(xSeq::text, ',' ORDER BY xSeq) FROM dbo.fxtb_Domains_CustomRules WHERE xDomainID = $1", dmn));

                c.Post("tlbMenu", "0", F("tlbMenu$ctl00$chkInhrtDmnRls", "on"));
                // Ticking the inherit box stores "1" for FAX.SEND.RAW.DIAL.RULE.INHERIT.
                Assert.Equal("1|false", Setting(dmn, "FAX.SEND.RAW.DIAL.RULE.INHERIT"));
            }
        }

        [Fact]
        public void CustomDialingRulesAreExportedAndImportedAsText()
        {
            using (var c = Start("DomainSettingForm.aspx"))
            {
                long from = NewDomain(c, 1, "DialFrom" + Run), to = NewDomain(c, 1, "DialTo" + Run);
                c.Get("Admin/DmnSetting/RawFaxCustomRules.aspx?did=" + from);
                AddRule(c, "9011", "r", "011");
                AddRule(c, "555", "a", "#");
                // ctl03 is the second row, so the 555 rule is unticked and exports with 0.
                c.Post("grdCustomDR$ctl03$chkActive", "", F("grdCustomDR$ctl03$chkActive", null));
                var text = c.Get("Admin/DmnSetting/aImportDR.aspx?did=" + from);
                // The export format is dial;kind;digits;active with CRLF endings, and active is
                // written as 1 or 0.
                Assert.Equal("9011;r;011;1\r\n555;a;#;0\r\n", text);
                // The export dialog returns the same text as aImportDR.
                Assert.Equal(text, c.Get("Common/Dialog/ExportCustomDialingRule.aspx?did=" + from));

                c.Get("Admin/DmnSetting/aImportDmnCustomRules.aspx?did=" + to);
                // A third line with kind "x" is rejected, and the notice quotes the line.
                c.Post("tlbMenu", "0", F("txtDialRule", text + "77;x;1\r\n"));
                Assert.Equal("Line 3 is not a dialing rule (dial string;r|a;digits[;1|0]): 77;x;1", Notice(c));
                // Nothing from the rejected text is stored, not even the two valid lines.
                Assert.Equal("", Rules(to));
                // The fourth field may be omitted; "77;a;1" is stored as active, as Rules shows
                // "77>|1|true".
                c.Post("tlbMenu", "0", F("txtDialRule", text + "77;a;1\r\n"));
                // On success the page closes its window through closeWin.
                Assert.Contains("closeWin(", c.Html);
                Assert.Equal("9011>011||true,555>|#|false,77>|1|true", Rules(to));
            }
        }

        [Fact]
        public void InboundRoutesOfTheAdministratorsDomainsAreListedSearchedAndDeleted()
        {
            using (var c = new PortalClient())
            {
                // A domain administrator of a sub-domain sees the routes to its users and groups only.
                c.SignIn("admin", "admin");
                long own = NewDomain(c, 1, "Route" + Run), other = NewDomain(c, 1, "Other" + Run);
                // ra is a role-2 user in the own domain with a bcrypt password, so it can sign in
                // with "pw". rb is a role-4 user in the same domain, and rc a role-4 user in the
                // other domain.
                PortalClient.Sql(@"INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword, xRoleID) VALUES
                                   ($1, $3, crypt('pw', gen_salt('bf')), 2), ($1, $4, 'x', 4), ($2, $5, 'x', 4)",
                                 own, other, "ra" + Run, "rb" + Run, "rc" + Run);
                PortalClient.Sql("INSERT INTO dbo.fxtb_UserGroups (xDomainID, xUserGrpName) VALUES ($1, $2)", own, "Sales" + Run);
                // Parameter order gives three routes: 100 to rb (type 11), 200 to the Sales group
                // (type 12) and 300 to rc in the other domain.
                PortalClient.Sql(@"INSERT INTO dbo.fxtb_IBRoutes (xPriority, xRouteByString, xDestTypeID, xDestExprID)
                                   SELECT 1, '100' || $2, 11, xUserID::text FROM dbo.fxtb_Users WHERE xUserName = $3
                                   UNION ALL SELECT 2, '200' || $2, 12, xUserGrpID::text FROM dbo.fxtb_UserGroups WHERE xUserGrpName = $4
                                   UNION ALL SELECT 3, '300' || $2, 11, xUserID::text FROM dbo.fxtb_Users WHERE xUserName = $1",
                                 "rc" + Run, Run, "rb" + Run, "Sales" + Run);
            }
            using (var c = new PortalClient())
            {
                c.SignIn("ra" + Run, "pw");
                c.Get("Admin/Default.aspx");
                c.Get("Admin/" + Regex.Match(c.Html, "href=\"(DmnSetting/aInboundRoute\\.aspx)\"").Groups[1].Value);
                // Row gives the grid row index as text, or null when the route is not listed.
                Assert.NotNull(Row(c, "grdIBRoute", "100" + Run));
                Assert.Equal("1", Row(c, "grdIBRoute", "200" + Run));
                Assert.Contains(">Group<", c.Html);
                // The route to the other domain's user is hidden from this administrator.
                Assert.Null(Row(c, "grdIBRoute", "300" + Run));

                // Searching "Sales" leaves only the group route, now at row 0.
                c.Post("tlbMenu$tlbbtnSearch$txtSearch", "", F("tlbMenu$tlbbtnSearch$txtSearch", "Sales"));
                Assert.Null(Row(c, "grdIBRoute", "100" + Run));
                Assert.Equal("0", Row(c, "grdIBRoute", "200" + Run));

                // Toolbar argument "2" deletes the selected row 0, the 200 route.
                c.Post("tlbMenu", "2", F("grdIBRoute$sel", "0"));
                Assert.Equal("Inbound routing rule is deleted.", Notice(c));
                // Only the 200 route is gone; 100 and 300 stay stored.
                Assert.Equal("100" + Run + ",300" + Run, PortalClient.Query(
                    "SELECT string_agg(xRouteByString, ',' ORDER BY xRouteByString) FROM dbo.fxtb_IBRoutes WHERE xRouteByString IN ($1, $2, $3)",
                    "100" + Run, "200" + Run, "300" + Run));
            }
        }
    }
}
