/*
 * Writes multi-page TIFF files through LibTiff and decodes them back into per-page summaries that
 * fax tests can assert on. Fax and Grey each open one file, call Header to set a page's tags, and
 * write every scanline of that page. They then call WriteDirectory to close the page before the
 * next one starts. Read walks the directories in the same order and fills one Page per directory
 * with its tags, decoded rows and a count of non-zero bytes. Dir gives each caller a fresh
 * temporary folder, so separate tests never share a path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace FaxServer.Tests
{
    /// <summary>
    /// Makes the TIFFs the tests work on (GDI+ on Mono cannot write multi-page or 1-bit TIFF, so
    /// LibTiff writes them) and reads pages back.
    /// </summary>
    static class TestFiles
    {
        /// <summary>
        /// Every call creates a new folder named from a GUID in 32-digit "N" form; nothing here
        /// deletes it.
        /// </summary>
        public static string Dir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "faxtests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>1-bit min-is-white fax pages with a different bar pattern on each page.</summary>
        public static string Fax(string path, int pages, int width, int height, float xres, float yres,
            Compression comp = Compression.CCITTFAX3, int rowsPerStrip = 64)
        {
            using (var t = Tiff.Open(path, "w"))
                for (int p = 0; p < pages; p++)
                {
                    Header(t, width, height, xres, yres, 1, Photometric.MINISWHITE, comp, rowsPerStrip, p, pages);
                    // One bit per pixel, rounded up to whole bytes: a width of 1728 gives 216
                    // bytes and a width of 10 gives 2, with the spare bits left zero.
                    var row = new byte[(width + 7) / 8];
                    for (int y = 0; y < height; y++)
                    {
                        // Every third byte is set, so bars are 8 pixels wide. The pattern shifts
                        // one byte every 8 rows and one byte per page; on page 1, row 0, bytes 2,
                        // 5 and 8 are set, which keeps pages distinguishable. Under min-is-white,
                        // set bits are black.
                        for (int x = 0; x < row.Length; x++)
                            row[x] = (byte)((x + y / 8 + p) % 3 == 0 ? 0xFF : 0);
                        t.WriteScanline(row, y);
                    }
                    // Ends this page; the next iteration's Header fills a new directory.
                    t.WriteDirectory();
                }
            return path;
        }

        /// <summary>8-bit grey pages from bitmaps (white where the bitmap is light).</summary>
        public static string Grey(string path, float dpi, params Bitmap[] pages)
        {
            using (var t = Tiff.Open(path, "w"))
                for (int p = 0; p < pages.Length; p++)
                {
                    var b = pages[p];
                    // Rows per strip equals the height, so each grey page is a single uncompressed
                    // strip.
                    Header(t, b.Width, b.Height, dpi, dpi, 8, Photometric.MINISBLACK, Compression.NONE, b.Height, p, pages.Length);
                    var row = new byte[b.Width];
                    for (int y = 0; y < b.Height; y++)
                    {
                        for (int x = 0; x < b.Width; x++)
                            row[x] = (byte)(b.GetPixel(x, y).GetBrightness() * 255);
                        t.WriteScanline(row, y);
                    }
                    t.WriteDirectory();
                }
            return path;
        }

        /// <summary>
        /// Header must run before a page's first scanline. PAGENUMBER takes the zero-based index
        /// and the total, so the first of three pages gets 0 and 3.
        /// </summary>
        static void Header(Tiff t, int w, int h, float xres, float yres, int bps, Photometric ph, Compression comp, int rps, int page, int pages)
        {
            t.SetField(TiffTag.IMAGEWIDTH, w);
            t.SetField(TiffTag.IMAGELENGTH, h);
            t.SetField(TiffTag.BITSPERSAMPLE, bps);
            t.SetField(TiffTag.SAMPLESPERPIXEL, 1);
            t.SetField(TiffTag.PHOTOMETRIC, ph);
            t.SetField(TiffTag.COMPRESSION, comp);
            t.SetField(TiffTag.ROWSPERSTRIP, rps);
            t.SetField(TiffTag.XRESOLUTION, xres);
            t.SetField(TiffTag.YRESOLUTION, yres);
            t.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
            t.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
            t.SetField(TiffTag.PAGENUMBER, page, pages);
        }

        public class Page
        {
            public int Width, Height, Strips, Bits;
            public float XRes, YRes;
            public Compression Compression;
            public Photometric Photometric;
            public List<byte[]> Rows = new List<byte[]>();
            /// <summary>
            /// For a 1-bit min-is-white page, each counted byte holds at least one black pixel; for
            /// 8-bit pages it counts every byte that is not pure black.
            /// </summary>
            public int DarkBytes;
        }

        public static List<Page> Read(string path)
        {
            var pages = new List<Page>();
            using (var t = Tiff.Open(path, "r"))
            {
                // ReadDirectory moves to the next page and returns false after the last one, so
                // each directory becomes exactly one Page.
                do
                {
                    // GetFieldDefaulted supplies the TIFF default when a file omits BITSPERSAMPLE.
                    var p = new Page
                    {
                        Width = t.GetField(TiffTag.IMAGEWIDTH)[0].ToInt(),
                        Height = t.GetField(TiffTag.IMAGELENGTH)[0].ToInt(),
                        Bits = t.GetFieldDefaulted(TiffTag.BITSPERSAMPLE)[0].ToInt(),
                        XRes = t.GetField(TiffTag.XRESOLUTION)[0].ToFloat(),
                        YRes = t.GetField(TiffTag.YRESOLUTION)[0].ToFloat(),
                        Compression = (Compression)t.GetField(TiffTag.COMPRESSION)[0].ToInt(),
                        Photometric = (Photometric)t.GetField(TiffTag.PHOTOMETRIC)[0].ToInt(),
                        Strips = t.NumberOfStrips()
                    };
                    for (int y = 0; y < p.Height; y++)
                    {
                        // ScanlineSize is the decoded row length of the current directory, for
                        // example 216 bytes for a 1728-pixel 1-bit page. A new buffer is needed
                        // for every row because each buffer is kept in Rows.
                        var row = new byte[t.ScanlineSize()];
                        t.ReadScanline(row, y);
                        p.Rows.Add(row);
                        foreach (var b in row)
                            if (b != 0) p.DarkBytes++;
                    }
                    pages.Add(p);
                } while (t.ReadDirectory());
            }
            return pages;
        }
    }
}
