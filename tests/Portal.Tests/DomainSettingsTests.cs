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
        private static void PickDomain(PortalClient c, long domain)
        {
            c.Post("ddlDomain$i0$tvDomain", "click|" + domain);
        }

        private static string Setting(long domain, string configID)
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
                long plant = NewDomain(c, 1, "Fax" + Run), hall = NewDomain(c, plant, "FaxHall" + Run);
                c.Get(new Uri(c.Url, frame).ToString());
                PickDomain(c, plant);
                c.Post("tlbMenu", "0", F("txtCountryCode", "44", "chkCountryCode", null, "txtDialPrefix", "9", "chkDialPrefix", null,
                    "ddlResolution", "98", "chkResolution", null, "txtLocalCSID", "Plant" + Run, "chkLocalCSID", null));
                Assert.Equal("Setting is updated.", Notice(c));
                Assert.Equal(new[] { "44|false", "9|false", "98|false" },
                    new[] { Setting(plant, "TELCO.DIAL.RULES.COUNTRY.CODE"), Setting(plant, "FAX.SEND.DIAL.PREFIX"), Setting(plant, "FAX.SEND.XMIT.RESO") });

                // The sub-domain has no settings of its own: it shows its parent's, marked inherited.
                PickDomain(c, hall);
                var f = c.Fields();
                Assert.Equal(new[] { "44", "9", "98", "on" }, new[] { f["txtCountryCode"], f["txtDialPrefix"], f["ddlResolution"], f["chkCountryCode"] });

                // Its own value once the box is cleared; the parent keeps its value.
                c.Post("tlbMenu", "0", F("txtDialPrefix", "8", "chkDialPrefix", null));
                PickDomain(c, hall);
                Assert.Equal("8", c.Fields()["txtDialPrefix"]);
                Assert.False(c.Fields().ContainsKey("chkDialPrefix"));
                Assert.Equal("9|false", Setting(plant, "FAX.SEND.DIAL.PREFIX"));

                PickDomain(c, plant);
                c.Post("tlbMenu", "1", F("txtLocalCSID", "HQ" + Run));
                Assert.Equal("Setting is applied to all domains.", Notice(c));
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
                c.Post("tlbMenu", "0", F("ddlAutoLogon", "True", "chkAutoLogon", null, "ddlDocQuota", "5242880", "chkDocQuota", null, "ddlDefaultUserPriv", "3", "chkDefaultUserPriv", null));
                Assert.Equal("Setting is updated.", Notice(c));
                Assert.Equal(new[] { "True|false", "5242880|false", "3|false" },
                    new[] { Setting(dmn, "USER.AUTO.LOGON"), Setting(dmn, "DOC.CTRL.USER.UPLOAD.QUOTA"), Setting(dmn, "USER.OPTION.SET") });
                c.Get("Admin/DmnSetting/Admin_DmnSetting_UserPermissionForm.aspx");
                PickDomain(c, dmn);
                var f = c.Fields();
                Assert.Equal(new[] { "True", "5242880", "3" }, new[] { f["ddlAutoLogon"], f["ddlDocQuota"], f["ddlDefaultUserPriv"] });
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
                c.Post("tlbMenu", "0", F("txtServer", "", "chkServer", null));
                Assert.Contains("is required", Reported(c));

                c.Post("tlbMenu", "0", F("txtServer", "127.0.0.1", "chkServer", null, "txtPort", smtp.Port.ToString(), "chkPort", null,
                    "txtLogonUsn", "relay", "chkLogonUsn", null, "txtLogonUsrPwd", "s3cret", "chkLogonUsrPwd", null));
                Assert.Equal("Setting is updated.", Notice(c));
                // The page shows a mask for a stored password; the mask posted back keeps it.
                PickDomain(c, dmn);
                Assert.Equal("********", c.Fields()["hfPwd"]);
                c.Post("tlbMenu", "0", F("txtLogonUsrPwd", "********", "txtTimeout", "30", "chkTimeout", null));
                Assert.Equal(new[] { "s3cret|false", "30|false" }, new[] { Setting(dmn, "EMAIL.SEND.AUTH.PWD"), Setting(dmn, "EMAIL.SEND.TIMEOUT") });

                var open = Regex.Match(c.Html, "'(aTestSendEmail\\.aspx\\?did=)'").Groups[1].Value;
                c.Get("Admin/DmnSetting/" + open + dmn);
                c.Post("tlbMenu", "0", F("txtSdrEml", "admin@example.test", "txtTo", "bob@example.test", "ddlPriority", "2", "txtSubject", "Relay " + Run, "txtBody", "Hello from the relay"));
                Assert.Equal("Test email has been successfully sent.", Notice(c));
                Assert.Contains("RCPT TO:<bob@example.test>", smtp.Received);
                Assert.Contains("Subject: Relay " + Run, smtp.Received);
                Assert.Contains("Hello from the relay", smtp.Received);

                c.Post("tlbMenu", "0", F("txtTo", "not an address"));
                Assert.StartsWith("The e-mail could not be sent", Notice(c));
            }
        }
    }
}
