/*
 * Tests the TIFF tools: strip and resolution checks, re-encoding, conversion of ordinary images to
 * G4 fax pages, joining, cover pages, printing, barcode reading and bitonal conversion. The
 * TestFiles helpers build the input files and read pages back as rows, strips, sizes and tags, and
 * the assertions compare those. Printing is checked by accepting one TCP connection on a loopback
 * port and inspecting the bytes that arrive there. Each test instance works in its own directory,
 * which Dispose deletes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using BitMiracle.LibTiff.Classic;
using WelsaRix.FaxServer.Imaging;
using Xunit;
using RootConverter = WelsaRix.FaxServer.ImageConverter;
using ImagingConverter = WelsaRix.FaxServer.Imaging.ImageConverter;

namespace FaxServer.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets a fresh directory from
    /// TestFiles.Dir.
    /// </summary>
    public class ImagingTests : IDisposable
    {
        readonly string dir = TestFiles.Dir();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        string F(string name) { return Path.Combine(dir, name); }

        /// <summary>
        /// Returns a white 24-bit bitmap at 100 dpi after the caller has drawn on it; the caller
        /// owns and disposes it.
        /// </summary>
        static Bitmap Drawing(int w, int h, Action<Graphics> draw)
        {
            var b = new Bitmap(w, h, PixelFormat.Format24bppRgb);
            b.SetResolution(100, 100);
            using (var g = Graphics.FromImage(b))
            {
                g.Clear(Color.White);
                draw(g);
            }
            return b;
        }

        [Fact]
        public void ChecksAFaxTiff()
        {
            var lowRes = TestFiles.Fax(F("low.tif"), 2, 1728, 300, 204, 98);
            // The last argument, 300, matches the 300-row page height, and this file is expected
            // not to be multi-strip, unlike lowRes.
            var fine = TestFiles.Fax(F("fine.tif"), 2, 1728, 300, 204, 196, Compression.CCITTFAX4, 300);
            // Two blank grey pages still count as a colour image, because the check looks at the
            // pixel format, not at the content.
            var grey = TestFiles.Grey(F("grey.tif"), 100, Drawing(50, 40, g => { }), Drawing(50, 40, g => { }));

            // Both converters must agree on the strip check.
            Assert.True(RootConverter.IsMultiStrip(lowRes) && ImagingConverter.IsMultiStrip(lowRes));
            Assert.False(RootConverter.IsMultiStrip(fine) || ImagingConverter.IsMultiStrip(fine));
            Assert.True(ImagingConverter.IsLowRes(lowRes));
            Assert.False(ImagingConverter.IsLowRes(fine));
            Assert.True(RootConverter.IsColorImage(grey));
            Assert.False(RootConverter.IsColorImage(lowRes));
        }

        [Fact]
        public void BothConvertersPutEachPageInOneStrip()
        {
            var src = TestFiles.Fax(F("multi.tif"), 2, 1728, 300, 204, 196);
            var notImage = F("note.txt");
            File.WriteAllText(notImage, "this is not an image");

            Assert.True(RootConverter.ConvertToSingleStrip(src, F("root.tif")));
            Assert.True(ImagingConverter.ConvertToSingleStrip(src, F("imaging.tif")));
            // A file that is not an image gives false rather than an exception.
            Assert.False(RootConverter.ConvertToSingleStrip(notImage, F("no.tif")));

            var before = TestFiles.Read(src);
            foreach (var output in new[] { F("root.tif"), F("imaging.tif") })
            {
                var after = TestFiles.Read(output);
                Assert.Equal(2, after.Count);
                // Every page ends up in one strip with the same pixel rows, so only the layout
                // changes.
                Assert.All(after, p => Assert.Equal(1, p.Strips));
                for (int p = 0; p < 2; p++)
                    Assert.Equal(before[p].Rows, after[p].Rows);
            }
        }

        [Fact]
        public void ReencodesToG4DoublingLowResolutionRows()
        {
            var src = TestFiles.Fax(F("normal.tif"), 2, 1728, 150, 204, 98);

            // Returns the page count; the true flag makes each 98-dpi row appear twice, giving 196
            // dpi.
            Assert.Equal(2, RootConverter.ConvertImage(src, F("g4.tif"), Compression.CCITTFAX4, true));

            var before = TestFiles.Read(src);
            var after = TestFiles.Read(F("g4.tif"));
            Assert.Equal(2, after.Count);
            for (int p = 0; p < 2; p++)
            {
                Assert.Equal(Compression.CCITTFAX4, after[p].Compression);
                Assert.Equal(300, after[p].Height);
                Assert.Equal(196f, after[p].YRes);
                // Output row y comes from source row y / 2, so rows 0 and 1 both come from row 0
                // and row 299 from row 149.
                for (int y = 0; y < 300; y++)
                    Assert.Equal(before[p].Rows[y / 2], after[p].Rows[y]);
            }
            // GDI+ (libgdiplus) can read the result back
            using (var image = Image.FromFile(F("g4.tif")))
                Assert.Equal(2, image.GetFrameCount(FrameDimension.Page));
        }

        [Fact]
        public void ConvertsAnImageFileToAG4FaxTiff()
        {
            var src = TestFiles.Grey(F("scan.tif"), 100,
                Drawing(850, 1100, g => g.FillRectangle(Brushes.Black, 100, 100, 300, 200)),
                Drawing(850, 1100, g => g.FillRectangle(Brushes.Red, 400, 600, 300, 200)));

            // Returns the number of pages written.
            Assert.Equal(2, FaxDocumentServer.ConvertImageFile(src, F("fax.tif")));

            var pages = TestFiles.Read(F("fax.tif"));
            Assert.Equal(2, pages.Count);
            Assert.All(pages, p =>
            {
                Assert.Equal(1728, p.Width);
                // 8.5x11 inches at 204x196 dpi: 11 * 1728 / 8.5 * 196 / 204 rows, not square pixels
                Assert.InRange(p.Height, 2146, 2150);
                Assert.Equal(204f, p.XRes);
                Assert.Equal(196f, p.YRes);
                Assert.Equal(Compression.CCITTFAX4, p.Compression);
                Assert.Equal(Photometric.MINISWHITE, p.Photometric);
            });
            // the black box is near the top of page 1, the red one lower on page 2
            Assert.NotEqual(0, pages[0].Rows[300].Sum(b => b));
            // The red box on page 2 starts at row 600, roughly row 1172 after scaling, so row 300
            // is blank and row 1400 is inside the box.
            Assert.Equal(0, pages[1].Rows[300].Sum(b => b));
            Assert.NotEqual(0, pages[1].Rows[1400].Sum(b => b));
        }

        [Fact]
        public void JoinsTiffs()
        {
            var a = TestFiles.Fax(F("a.tif"), 2, 1728, 200, 204, 196);
            var b = TestFiles.Fax(F("b.tif"), 1, 1728, 100, 204, 98, Compression.NONE, 100);

            // The second file is 98 dpi and uncompressed; its one 100-row page keeps its height,
            // since joining does not double rows.
            new FaxDocumentServer().TiffJoinImages(new[] { a, b }, F("joined.tif"), EncoderValue.CompressionCCITT4);

            var pages = TestFiles.Read(F("joined.tif"));
            Assert.Equal(new[] { 200, 200, 100 }, pages.Select(p => p.Height));
            Assert.All(pages, p => Assert.Equal(Compression.CCITTFAX4, p.Compression));
            // Re-encoding to G4 keeps the pixels of the joined page.
            Assert.Equal(TestFiles.Read(b)[0].Rows, pages[2].Rows);
            // The intermediate .join file is removed once joining is done.
            Assert.False(File.Exists(F("joined.tif.join")));
        }

        [Fact]
        public void RendersACoverPage()
        {
            File.WriteAllText(F("cover.txt"), "To: Accounts\nFrom: Sales\n");

            // Returns true once the text file has been rendered into a single-page TIFF at the
            // given path.
            Assert.True(FaxCoverPage.Create(F("cover.txt"), null, null, 12, 0, F("cover.tif")));

            var page = TestFiles.Read(F("cover.tif")).Single();
            Assert.Equal(1728, page.Width);
            Assert.Equal(2200, page.Height);
        }

        [Fact]
        public async Task PrintsToANetworkPrinter()
        {
            var src = TestFiles.Fax(F("print.tif"), 2, 1728, 400, 204, 196);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Accepts a single connection and reads until the printer side closes it, then decodes
            // the bytes to a string so the escape sequences can be searched.
            var received = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var ms = new MemoryStream())
                {
                    client.GetStream().CopyTo(ms);
                    return Encoding.GetEncoding(28591).GetString(ms.ToArray());
                }
            });
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;

            var printer = new FaxImagePrint { Optimization = true };
            // A double backslash, a host and a port name a network printer; Print returns the
            // number of pages sent.
            Assert.Equal(2, printer.Print(src, @"\\127.0.0.1\" + port));

            // Fails after 10 seconds if the print data never arrived, instead of awaiting forever.
            Assert.Same(received, await Task.WhenAny(received, Task.Delay(10000)));
            listener.Stop();
            var pcl = await received;
            // The job opens with a printer reset, then starts raster graphics and sets compression
            // mode 2 once per page.
            Assert.StartsWith("\x1b" + "E", pcl);
            Assert.Equal(2, CountOf(pcl, "\x1b*r1A"));
            Assert.Equal(2, CountOf(pcl, "\x1b*b2M"));
            // 400 rows at 196 dpi are 612 dots at 300 dpi; the 2541-dot width is fitted into the
            // letter page's 2310, which leaves 556 rows on each page, all of them sent
            Assert.Equal(2 * 556, System.Text.RegularExpressions.Regex.Matches(pcl, "\x1b\\*b\\d+W").Count);
        }

        static int CountOf(string s, string what)
        {
            int n = 0;
            // The next search starts one character after the last match, so overlapping matches
            // are counted as well.
            for (int i = s.IndexOf(what); i >= 0; i = s.IndexOf(what, i + 1))
                n++;
            return n;
        }

        [Fact]
        public void ReadsBarcodesOnEveryPage()
        {
            // Draws one DataMatrix and one PDF417 code, one per page, so both symbol types and
            // both pages are exercised.
            var dm = new ZXing.BarcodeWriter { Format = ZXing.BarcodeFormat.DATA_MATRIX, Options = { Width = 200, Height = 200 } }.Write("INVOICE-1001");
            var pdf = new ZXing.BarcodeWriter { Format = ZXing.BarcodeFormat.PDF_417, Options = { Width = 400, Height = 160 } }.Write("ROUTE 42");
            var src = TestFiles.Grey(F("codes.tif"), 100,
                Drawing(600, 600, g => g.DrawImage(dm, 200, 200, dm.Width, dm.Height)),
                Drawing(600, 600, g => g.DrawImage(pdf, 100, 300, pdf.Width, pdf.Height)));

            Assert.Equal(2, new FaxImageScan().Analyze(src, F("codes.xml")));

            var xml = new XmlDocument();
            xml.Load(F("codes.xml"));
            var codes = xml.SelectNodes("/barcodes/barcode").Cast<XmlElement>()
                .Select(e => e.GetAttribute("type") + "@" + e["page"].InnerText + "=" + e["value"].InnerText);
            // Each entry is type, 0-based page index and decoded text, in page order.
            Assert.Equal(new[] { "DataMatrix@0=INVOICE-1001", "Pdf417@1=ROUTE 42" }, codes);
        }

        [Fact]
        public void BitonalConversionKeepsRedInk()
        {
            // red ink must come out black (green + red + alpha counted as bright), white stays white
            var page = Drawing(16, 2, g => g.FillRectangle(Brushes.Red, 0, 0, 8, 2));
            using (var mono = RootConverter.ConvertToBitonal(page))
            {
                // Pixel 2 lies inside the red half and must be black; pixel 12 lies in the white
                // half.
                Assert.Equal(Color.Black.ToArgb(), mono.GetPixel(2, 1).ToArgb());
                Assert.Equal(Color.White.ToArgb(), mono.GetPixel(12, 1).ToArgb());
            }
        }

        [Fact]
        public void PrintingFailuresAreReportedNotThrown()
        {
            var src = TestFiles.Fax(F("p.tif"), 1, 1728, 100, 204, 196);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // a one-letter queue name is a local queue (none here), not a network path
            Assert.Equal(-1, new FaxImagePrint().Print(src, "P"));
            // the network printer is not listening: nothing is sent
            Assert.Equal(0, new FaxImagePrint().Print(src, @"\\127.0.0.1\" + closedPort));
        }

        [Fact]
        public void CoverPageNeedsItsTextFile()
        {
            // An empty path and a missing text file both give false, and the missing file leaves
            // no output TIFF behind.
            Assert.False(FaxCoverPage.Create("", null, null, 12, 0, F("c1.tif")));
            Assert.False(FaxCoverPage.Create(F("missing.txt"), null, null, 12, 0, F("c2.tif")));
            Assert.False(File.Exists(F("c2.tif")));
        }
    }
}
