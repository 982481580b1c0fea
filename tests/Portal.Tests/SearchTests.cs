/*
 * Drives the user's and the administrator's message searches through a signed-in PortalClient.
 * Results are checked two ways: by the rows a search leaves in the grdSearch grid, and by the
 * status the database holds for each message afterwards. Messages are told apart by subject, each
 * a word followed by Run. Criteria builds the user page's query string from a full set of default
 * fields, so each test names only the fields it changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.MailboxTests;
using static Portal.Tests.UserSettingsTests;

namespace Portal.Tests
{
    /// <summary>Searching messages: the user's search page (criteria in its query string, as its form
    /// sends them) and the administrator's search over its domains, with their actions.</summary>
    public class SearchTests
    {
        /// <summary>
        /// Starts from every field the search form sends, each with its default. Each name and
        /// value given in kv is then written over the default of that name, or added when it has
        /// none, as chkrecpname is. So Criteria("type", "INBOUND") keeps every other default.
        /// </summary>
        internal static string Criteria(params string[] kv)
        {
            var q = F("usn", "", "msgno", "", "msgtrackvalue", "", "recpname", "", "faxno", "", "email", "", "csid", "", "subj", "", "ri", "",
                "frmdate", "", "todate", "", "dmn", "0", "type", "NONE", "fail", "BOTH", "held", "BOTH", "print", "BOTH", "save", "BOTH");
            foreach (var p in F(kv)) q[p.Key] = p.Value;
            // Only the values are encoded: "not a date" goes out as not+a+date, while the names
            // are sent as they stand.
            return "User/Search/search.aspx?" + string.Join("&", q.Select(p => p.Key + "=" + WebUtility.UrlEncode(p.Value)));
        }

        /// <summary>
        /// Reads a message's status by its subject; the tests compare it as text.
        /// </summary>
        private static string Status(string subject)
        {
            return PortalClient.Query("SELECT xStatusID FROM dbo.fxtb_Messages WHERE xSubject = $1", subject);
        }

        [Fact]
        public void UserFindsMessagesByCriteriaAndPausesOne()
        {
            using (var c = StartAsUser("srch" + Run, "Search/search.aspx"))
            {
                Send(c, "Alpha" + Run, "Annabel");
                Send(c, "Beta" + Run, "Bob");
                // A part of the recipient's name is enough while the exact-match box is left
                // unticked.
                c.Get(Criteria("recpname", "anna"));
                Assert.NotNull(Row(c, "grdSearch", "Alpha" + Run));
                Assert.Null(Row(c, "grdSearch", "Beta" + Run));
                // Ticked: the whole name must match.
                c.Get(Criteria("recpname", "anna", "chkrecpname", "true"));
                Assert.Null(Row(c, "grdSearch", "Alpha" + Run));
                // Both messages were sent by this user, so an inbound-only search lists neither.
                c.Get(Criteria("subj", Run, "type", "INBOUND"));
                Assert.Null(Row(c, "grdSearch", "Beta" + Run));
                c.Get(Criteria("subj", Run, "type", "OUTBOUND"));
                // The Pause action applies only to the row posted in grdSearch$sel, so the
                // unselected message keeps its status.
                c.Post("tlbMenu", Item(c, "Pause"), F("grdSearch$sel", Row(c, "grdSearch", "Beta" + Run)));
                Assert.Equal("23", Status("Beta" + Run));
                Assert.Equal("5", Status("Alpha" + Run));
                // An unreadable date gives a notice and an empty grid instead of results.
                c.Get(Criteria("frmdate", "not a date"));
                Assert.NotNull(Notice(c));
                Assert.Null(Row(c, "grdSearch", "Alpha" + Run));
            }
        }

        [Fact]
        public void AdministratorFindsTheDomainsMessagesAndCancelsThem()
        {
            // The messages are sent in a user session that is closed before the administrator's
            // session starts.
            using (var user = StartAsUser("srcha" + Run, "Search/search.aspx"))
            {
                Send(user, "Gamma" + Run, "Gail");
                Send(user, "Delta" + Run, "Dan");
            }
            using (var c = Start("WELSARIX_Web_Admin_Utilities_SearchForm.aspx"))
            {
                // Until a search is posted, the grid lists none of them.
                Assert.Null(Row(c, "grdSearch", "Gamma" + Run));
                c.Post("tlbMenu", Item(c, "Search"), F("txtMsgUser", "srcha" + Run, "chkMsgUser", "on"));
                Assert.NotNull(Row(c, "grdSearch", "Delta" + Run));
                // Forward: the picked row's keys (data-keys) open the action dialog with the message, as the page's script does.
                var ids = Keys(c, "Delta" + Run);
                PortalClient.NewUser("srchf" + Run);
                using (var dialog = new PortalClient(c))
                {
                    dialog.Get("Admin/Utilities/Admin_Utilities_MessageAction.aspx?at=2&ids=" + ids);
                    PickUser(dialog, "srchf" + Run, ids);
                    dialog.Post("tlbMenu", "v:103", F("hfData", ids));
                    Assert.Contains("forwarded to user(s) successfully", dialog.Html);
                }
                // The forwarded copy lands in the target user's folder 1001, the same folder an
                // internal recipient's copy gets in SendMessageTests.
                Assert.Equal("1001", PortalClient.Query(@"SELECT um.xFolderID FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Users u USING (xUserID)
                    JOIN dbo.fxtb_Messages m USING (xMessageID) WHERE u.xUserName = $1 AND m.xSubject = $2", "srchf" + Run, "Delta" + Run));
                // The advanced criteria apply once shown: only messages in queue (5) to Gail.
                c.Post("tlbMenu", Item(c, "Search"), F("hfBasic", "0", "ddlMsgState", "5", "txtMsgRecp", "gail"));
                Assert.Null(Row(c, "grdSearch", "Delta" + Run));
                // Cancelling changes only the selected message; the other one keeps status 5.
                c.Post("tlbMenu", Item(c, "Cancel"), F("grdSearch$sel", Row(c, "grdSearch", "Gamma" + Run)));
                Assert.Equal("Selected message(s) is cancelled successfully.", Notice(c));
                Assert.Equal("15", Status("Gamma" + Run));
                Assert.Equal("5", Status("Delta" + Run));
                // New search clears the grid of earlier results.
                c.Post("tlbMenu", Item(c, "New search"));
                Assert.Null(Row(c, "grdSearch", "Delta" + Run));
            }
        }
    }
}
