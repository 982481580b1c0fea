/*
 * Checks the sign-in page and the access rules around it. It covers where each kind of user lands
 * after signing in, which failed sign-ins stay on the login page with a message, and how a visitor
 * without a session or a standard user is sent back from the administration pages.
 */
using System.Collections.Generic;
using Xunit;

namespace Portal.Tests
{
    public class SignInTests
    {
        [Fact]
        public void AdministratorSignsInAndLandsOnAdminStartPage()
        {
            using (var c = new PortalClient())
            {
                // Without a session, the admin start page redirects to the login page.
                c.Get("Admin/Default.aspx");
                Assert.EndsWith("/Login.aspx", c.Url.AbsolutePath);

                c.SignIn("admin", "admin");
                Assert.EndsWith("/Admin/Default.aspx", c.Url.AbsolutePath);
                Assert.Contains("System Administrator", c.Html);
                Assert.Contains("DmnMgnt/aDmnInfo.aspx", c.Html);

                // After Logout.aspx the same page redirects again, so the session has ended.
                c.Get("Logout.aspx");
                c.Get("Admin/Default.aspx");
                Assert.EndsWith("/Login.aspx", c.Url.AbsolutePath);
            }
        }

        [Fact]
        public void RejectedSignInsStayOnLoginPageWithError()
        {
            // An inactive user whose password is a bcrypt hash made by the database's crypt and
            // gen_salt('bf'). ON CONFLICT DO NOTHING keeps an existing row, so the test can run
            // again.
            PortalClient.Sql(@"INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword, xIsActive)
                               VALUES (1, 'inactive.user', crypt('secret', gen_salt('bf')), false) ON CONFLICT DO NOTHING");
            using (var c = new PortalClient())
            {
                // A wrong password and an inactive account get the same message.
                foreach (var login in new[] { new[] { "admin", "wrong" }, new[] { "inactive.user", "secret" } })
                {
                    c.SignIn(login[0], login[1]);
                    Assert.EndsWith("/Login.aspx", c.Url.AbsolutePath);
                    Assert.Contains("Invalid user name or password.", c.Html);
                }

                c.Get("Login.aspx");
                // Posted directly rather than through SignIn, so an empty password is sent; the
                // required-field message shows and no session is made.
                c.Post(new Dictionary<string, string> { { "txtUserName", "admin" }, { "txtPassword", "" }, { "btnLogin", "Sign in" } });
                Assert.Contains("Password is required.", c.Html);
                c.Get("Admin/Default.aspx");
                Assert.EndsWith("/Login.aspx", c.Url.AbsolutePath);
            }
        }

        [Fact]
        public void StandardUserIsSentFromAdminPagesBackToLoginWithMessage()
        {
            PortalClient.Sql(@"INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword, xDisplayName, xRoleID)
                               VALUES (1, 'standard.user', crypt('secret', gen_salt('bf')), 'Standard User', 4) ON CONFLICT DO NOTHING");
            using (var c = new PortalClient())
            {
                c.SignIn("standard.user", "secret");
                Assert.EndsWith("/User/Default.aspx", c.Url.AbsolutePath);
                Assert.Contains("Standard User", c.Html);

                c.Get("Admin/Default.aspx");
                Assert.EndsWith("/Login.aspx", c.Url.AbsolutePath);
                Assert.Contains("error=1", c.Url.Query);
                Assert.Contains("You have no access to the administration pages.", c.Html);
                // The rejected visit also ended the session: the user's own start page now
                // redirects to login.
                c.Get("User/Default.aspx");
                Assert.EndsWith("/Login.aspx", c.Url.AbsolutePath);
            }
        }
    }
}
