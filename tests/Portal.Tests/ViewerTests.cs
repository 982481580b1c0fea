/*
 * Exercises the message viewer reached from the mailbox. OpenSent sets up every case: it sends a
 * message with two pages to two fax recipients, then opens the viewer with the message ID, the
 * user's message-row ID and a folder. Tests select a node in the tvMsgDetail tree and post the
 * tlbActions toolbar. A second client then follows the iframe the viewer points at, and States
 * reads the message and delivery statuses back from the database. The page tests fetch images and
 * files as raw bytes and check their leading bytes. The network printer test runs a local TCP
 * listener as the printer.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Xunit;
using static Portal.Tests.DomainManagementTests;
using static Portal.Tests.SendMessageTests;
using static Portal.Tests.UserSettingsTests;

namespace Portal.Tests
{
    /// <summary>A message opened from the mailbox: the viewer's tree and panes, its actions, its pages
    /// drawn, printed and downloaded.</summary>
    public class ViewerTests
    {
        /// <summary>Sends a message with two pages to Ann and Bob and opens it in the viewer, as the Outbox does.</summary>
        private static PortalClient OpenSent(string user, string subject, string viewer = "User/Messages/MessageViewer.aspx")
        {
            // The sender is a new standard user, left on its send-message page.
            var c = StartAsUser(user, "fSendMessage.aspx");
            using (var dialog = new PortalClient(c))
            {
                // btnAddRecp is both the event target and a posted field, as a browser click would
                // send it. Each post adds one recipient.
                c.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecipientName", "Ann", "txtFaxNo", "555 0100"));
                c.Post("btnAddRecp", "", F("btnAddRecp", "Add", "txtRecipientName", "Bob", "txtFaxNo", "555 0101"));
                dialog.Get("User/Messages/fAttachDoc.aspx");
                // Both uploads reuse the file input upAttachDocfile0, one file per post, which
                // gives the message two pages.
                dialog.PostFile("btnUpload", "", F("btnUpload", "Attach"), "upAttachDocfile0", "page.png", Png());
                dialog.PostFile("btnUpload", "", F("btnUpload", "Attach"), "upAttachDocfile0", "page2.png", Png());
                // The send page's ajax manager is told "AD:" only after both uploads, so it sees
                // both attachments.
                c.Post("ajxManager", "AD:");
                // Sending uses the subject that Msg and States later look the message up by.
                c.Post("btnSend", "", F("btnSend", "Send", "txtSubject", subject));
            }
            // The user-message row is found by subject, which relies on the subject being unique
            // to this test. The folder value 1002 is passed as it stands.
            c.Get(viewer + "?ID=" + Msg(subject) + "&umid=" + PortalClient.Query(
                "SELECT um.xUserMsgID FROM dbo.fxtb_Users_Messages um JOIN dbo.fxtb_Messages m USING (xMessageID) WHERE m.xSubject = $1", subject) + "&folder=1002");
            return c;
        }

        private static string Msg(string subject) { return PortalClient.Query("SELECT xMessageID FROM dbo.fxtb_Messages WHERE xSubject = $1", subject); }

        /// <summary>
        /// Returns the decoded src of the first iframe in the viewer, or "" when there is none.
        /// </summary>
        private static string Pane(PortalClient c) { return HttpUtility.HtmlDecode(Regex.Match(c.Html, "<iframe[^>]*src=\"([^\"]*)\"").Groups[1].Value); }

        private static string States(string subject)
        {
            // The message's status comes first, then each delivery's status ordered by
            // xMsgTransactID. For example, "5:5,23" is message 5, first delivery 5, second
            // delivery 23.
            return PortalClient.Query(@"SELECT m.xStatusID || ':' || string_agg(t.xStatusID::text, ',' ORDER BY t.xMsgTransactID)
                FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Transacts t USING (xMessageID) WHERE m.xSubject = $1 GROUP BY m.xStatusID", subject);
        }

        [Fact]
        public void ViewerShowsADeliveryAndPausesItAlone()
        {
            using (var c = OpenSent("vw" + Run, "View" + Run))
            using (var pane = new PortalClient(c))
            {
                // The second recipient's delivery is shown with its number HTML-encoded and its
                // queue state.
                Assert.Contains("Bob &lt;555 0101&gt; - In queue", c.Html);
                // "#0:1" picks the second child of the message node, the second recipient's
                // delivery.
                c.Post("tvMsgDetail", "click|#0:1");
                c.Post("tlbActions", MailboxTests.Item(c, "Details"));
                // The iframe src is relative to User/Messages, so the pane client prefixes that
                // folder.
                pane.Get("User/Messages/" + Pane(c));
                Assert.Contains("555 0101", pane.Html);
                c.Post("tlbActions", MailboxTests.Item(c, "Pause"));
                Assert.Contains("rebindGrd('Selected delivery is paused.'", c.Html);
                // Only the second delivery changed, from 5 to 23. The message and the first
                // delivery kept 5.
                Assert.Equal("5:5,23", States("View" + Run));
                c.Post("tlbActions", MailboxTests.Item(c, "History"));
                pane.Get("User/Messages/" + Pane(c));
                Assert.Contains("Paused", pane.Html);
                // The message node: the whole message is cancelled.
                c.Post("tvMsgDetail", "click|#0");
                // With the message node selected, Cancel sets the message and both deliveries to
                // 15.
                c.Post("tlbActions", MailboxTests.Item(c, "Cancel"));
                Assert.Equal("15:15,15", States("View" + Run));
            }
        }

        [Fact]
        public void OutlookViewerActsOnTheChosenDelivery()
        {
            using (var c = OpenSent("vwo" + Run, "Outlook" + Run, "Outlook/MessageViewer.aspx"))
            {
                // The content pane is offered where the domain allows OCR.
                Assert.Equal("", MailboxTests.Item(c, "Content"));
                // The upsert sets the domain's OCR flag and clears xIsSet on an existing row.
                PortalClient.Sql(@"INSERT INTO dbo.fxtb_Domains_Configs (xDomainID, xConfigID, xConfigValue) VALUES (1, 'DOMAIN.OCR.ALLOW', 'True')
                                   ON CONFLICT (xDomainID, xConfigID) DO UPDATE SET xConfigValue = 'True', xIsSet = false");
                // Reloaded so the viewer is drawn with the flag on.
                c.Get(c.Url.PathAndQuery.TrimStart('/'));
                // The flag goes back to 'False' right after the reload. The page already drawn
                // keeps its Content item.
                PortalClient.Sql("UPDATE dbo.fxtb_Domains_Configs SET xConfigValue = 'False' WHERE xDomainID = 1 AND xConfigID = 'DOMAIN.OCR.ALLOW'");
                Assert.NotEqual("", MailboxTests.Item(c, "Content"));
                // "#0:0" selects the first delivery, and the content pane then points at the image
                // viewer.
                c.Post("tvMsgDetail", "click|#0:0");
                Assert.Contains("uImageViewer.aspx?id=", Pane(c));
                c.Post("tlbActions", MailboxTests.Item(c, "Cancel"));
                Assert.Contains("closeWin('Selected delivery is cancelled.'", c.Html);
                // "5:15,5": only the chosen first delivery is cancelled. The message and the other
                // delivery stay at 5.
                Assert.Equal("5:15,5", States("Outlook" + Run));
            }
        }

        [Fact]
        public void PagesAreDrawnDownloadedAndPrintedHere()
        {
            using (var c = OpenSent("vwp" + Run, "Pages" + Run))
            using (var pane = new PortalClient(c))
            {
                pane.Get("User/Messages/" + Pane(c));
                // The pane refers to the thumbnail as "../../imgutil.aspx…". The match drops that
                // prefix so the path is relative to the site root the client fetches from.
                var thumb = HttpUtility.HtmlDecode(Regex.Match(pane.Html, "src=\"\\.\\./\\.\\./(imgutil\\.aspx[^\"]*)\"").Groups[1].Value);
                Assert.Equal(0xFF, c.GetBytes(thumb)[0]);
                // The full page image is taken the same way from its imgget.aspx src.
                var page = HttpUtility.HtmlDecode(Regex.Match(pane.Html, "src=\"\\.\\./\\.\\./(imgget\\.aspx[^\"]*)\"").Groups[1].Value);
                Assert.Equal(0xD8, c.GetBytes(page)[1]);
                // Download: a button with its format list beside it.
                Assert.NotEqual("", MailboxTests.Item(c, "Download"));
                Assert.Contains("ddlOutputFile", c.Html);
                // data names the message and index 0, and isMsg=1 marks the ID as a message; every
                // download below reuses it.
                var data = "data=" + Msg("Pages" + Run) + "|0&isMsg=1";
                var full = c.GetBytes("User/Messages/uDeliveryPages.aspx?" + data + "&type=TIFF");
                // "II*" is the little-endian TIFF header.
                Assert.Equal("II*", Encoding.ASCII.GetString(full, 0, 3));
                // The second page left out: the first as a fax TIFF (1 bit, G4: a few KB, not megabytes), of the size it has in the full download.
                var kept = c.GetBytes("User/Messages/uDeliveryPages.aspx?" + data + "&des=1&type=TIFF");
                using (var page1 = System.Drawing.Image.FromStream(new System.IO.MemoryStream(kept)))
                using (var pages = System.Drawing.Image.FromStream(new System.IO.MemoryStream(full)))
                {
                    Assert.Equal(1, page1.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page));
                    // The single kept frame has the same size as a page of the full download.
                    Assert.Equal(pages.Size, page1.Size);
                }
                // The length limit tells a 1-bit compressed page apart from a colour one; the size
                // is reported on failure.
                Assert.True(kept.Length < 20000, kept.Length + " bytes");
                Assert.Equal("%PDF", Encoding.ASCII.GetString(c.GetBytes("User/Messages/uPrintDelivery.aspx?" + data + "&type=PDF"), 0, 4));
                // The download and the print together leave the user's message row marked printed
                // and saved.
                Assert.Equal("true|true", PortalClient.Query(@"SELECT um.xIsPrinted || '|' || um.xIsSaved FROM dbo.fxtb_Users_Messages um
                    JOIN dbo.fxtb_Messages m USING (xMessageID) WHERE m.xSubject = $1", "Pages" + Run));
            }
        }

        [Fact]
        public void PagesArePrintedOnANetworkPrinterOrTheFailureReported()
        {
            // Port 0 lets the system pick a free loopback port, which is read back below.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The printer row stores the listener's port as its name and the loopback address as
            // its server.
            PortalClient.Sql("INSERT INTO dbo.fxtb_Printers (xDomainID, xLabel, xName, xServerName) VALUES (1, $1, $2, '127.0.0.1')", "Floor" + Run, port.ToString());
            using (var c = OpenSent("vwn" + Run, "Net" + Run))
            using (var dialog = new PortalClient(c))
            {
                // The accept runs on its own task before the print is posted. It reads until the
                // sender closes the stream and returns the total bytes read.
                var received = Task.Run(() =>
                {
                    using (var s = listener.AcceptTcpClient().GetStream()) { var b = new byte[65536]; int n, total = 0; while ((n = s.Read(b, 0, b.Length)) > 0) total += n; return total; }
                });
                var ids = Msg("Net" + Run) + "|0";
                dialog.Get("User/Messages/uPrintMsg.aspx?ids=" + ids + "&isMsg=true");
                dialog.Post("tlbMenu", "0", F("hfData", ids, "ddlNetPrinter", "\\\\127.0.0.1\\" + port + "|" +
                    PortalClient.Query("SELECT xPrinterID FROM dbo.fxtb_Printers WHERE xLabel = $1", "Floor" + Run)));
                Assert.Contains("closeWindow('Selected message(s) printed to network printer.'", dialog.Html);
                // Result blocks until the connection closes, so a positive count means the pages
                // arrived.
                Assert.True(received.Result > 0);
                // With the listener stopped, any further connection to that port is refused.
                listener.Stop();
                // Nothing listens on the printer's port any more.
                dialog.Get("User/Messages/uPrintMsg.aspx?ids=" + ids + "&isMsg=true");
                // This post sends no printer field, and the notice reports the failed print.
                dialog.Post("tlbMenu", "0", F("hfData", ids));
                Assert.StartsWith("The pages could not be printed", Notice(dialog));
            }
        }
    }
}
