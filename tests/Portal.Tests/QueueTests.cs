/*
 * Tests the administrator's queue screen while no fax agent runs. One user sends three faxes, and
 * only the third is delayed to a future date. The test then pauses, resumes, cancels and purges
 * faxes in the queue view, and reschedules the delayed one in the schedule view. State reduces
 * each of the user's messages, in message-ID order, to its subject, message status, folder and
 * concatenated transmit statuses. Each step's effect is asserted as one string.
 */
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.MailboxTests;
using static Portal.Tests.UserSettingsTests;

namespace Portal.Tests
{
    /// <summary>The administrator's message queue and schedule (Admin/Services/Queue), run without the
    /// fax agent so that the messages stay queued.</summary>
    public class QueueTests
    {
        private static string State(string user)
        {
            // COALESCE gives '-' for a message with no transmit rows left, as happens after a
            // purge.
            return PortalClient.Query(@"SELECT string_agg(m.xSubject || ':' || m.xStatusID || ':' || um.xFolderID || ':' || COALESCE((SELECT string_agg(x.xStatusID::text, '')
                FROM dbo.fxtb_Messages_Transmits_All x WHERE x.xMessageID = m.xMessageID), '-'), ',' ORDER BY m.xMessageID)
                FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Users_Messages um USING (xMessageID) JOIN dbo.fxtb_Users u ON u.xUserID = um.xUserID WHERE u.xUserName = $1", user);
        }

        [Fact]
        public void AdministratorPausesCancelsPurgesAndReschedulesQueuedFaxes()
        {
            using (var u = StartAsUser("qus" + Run, "fSendMessage.aspx"))
            {
                // Each fax number is '5558' plus the loop number plus Run, so each message's grid
                // row can be found by its number.
                foreach (var n in new[] { "1", "2", "3" })
                {
                    u.Get("User/Messages/fSendMessage.aspx");
                    u.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecipientName", "Ann", "txtFaxNo", "5558" + n + Run));
                    // Only the third send is delayed, and the schedule view later lists it.
                    u.Post("btnSend", "", n == "3" ? F("btnSend", "Send", "txtSubject", "Q" + n, "chkDelay", "on", "dtpDelay", "2031-02-03 10:00") : F("btnSend", "Send", "txtSubject", "Q" + n));
                }
            }
            using (var a = new PortalClient())
            {
                a.SignIn("admin", "admin");
                a.Get("Admin/Services/Queue.aspx?re=queue");
                // Each action is picked by its toolbar label and applied to the row holding that
                // message's fax number.
                a.Post("tlbMenu", Item(a, "Pause"), F("grdQueue$sel", Row(a, "grdQueue", "55581" + Run)));
                Assert.Equal("Selected message(s) paused successfully.", Notice(a));
                // The pause changes only the first message's transmit status. The delayed third
                // message already differs in its message status.
                Assert.Equal("Q1:5:1002:23,Q2:5:1002:5,Q3:6:1002:5", State("qus" + Run));
                a.Post("tlbMenu", Item(a, "Resume"), F("grdQueue$sel", Row(a, "grdQueue", "55581" + Run)));
                // The first message is resumed before it is cancelled. After the cancel and purge,
                // both messages share a status and folder, but only the purged one has lost its
                // transmit rows.
                a.Post("tlbMenu", Item(a, "Cancel"), F("grdQueue$sel", Row(a, "grdQueue", "55581" + Run)));
                a.Post("tlbMenu", Item(a, "Purge"), F("grdQueue$sel", Row(a, "grdQueue", "55582" + Run)));
                Assert.Equal("Q1:15:1005:15,Q2:15:1005:-,Q3:6:1002:5", State("qus" + Run));
                // The cancelled message is gone from the queue grid.
                Assert.Null(Row(a, "grdQueue", "55581" + Run));

                // The schedule: the scheduled message is sent now.
                a.Get("Admin/Services/Queue.aspx?re=schedule");
                Assert.Null(Row(a, "grdQueue", "55582" + Run));
                a.Post("tlbMenu", Item(a, "Reschedule"), F("grdQueue$sel", Row(a, "grdQueue", "55583" + Run)));
                // Rescheduling gives the third message the same status the other two had while
                // queued.
                Assert.Equal("Q1:15:1005:15,Q2:15:1005:-,Q3:5:1002:5", State("qus" + Run));
            }
        }
    }
}
