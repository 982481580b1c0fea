using System;
using System.Collections.Generic;
using System.Linq;

namespace FXC3.DocumentFactory
{
    /// <summary>Renders documents as fax pages (fax TIFFs), with the imaging code of the fax server.</summary>
    public static class Render
    {
        private static readonly string[] ImageExtensions = { ".tif", ".tiff", ".png", ".jpg", ".jpeg", ".bmp", ".gif" };

        /// <summary>An image file (its extension ext) as a fax TIFF, with its pages; null (0 pages) for
        /// no file or another kind of file.</summary>
        public static byte[] FaxPages(byte[] file, string ext, out int pages)
        {
            pages = 0;
            if (file == null || Array.IndexOf(ImageExtensions, (ext ?? string.Empty).ToLowerInvariant()) < 0) return null;
            var input = System.IO.Path.GetTempFileName();
            var output = System.IO.Path.ChangeExtension(input, ".fax.tif");
            try
            {
                System.IO.File.WriteAllBytes(input, file);
                pages = WelsaRix.FaxServer.Imaging.FaxDocumentServer.ConvertImageFile(input, output);
                return pages > 0 ? System.IO.File.ReadAllBytes(output) : null;
            }
            finally
            {
                System.IO.File.Delete(input);
                System.IO.File.Delete(output);
            }
        }

        /// <summary>A message document as its fax pages: an image file as FaxPages gives it, a cover page
        /// (docType 2, its text) as the page 001's cover-page builder makes; null (0 pages) for another.</summary>
        public static byte[] Document(byte[] file, string name, int docType, out int pages)
        {
            var fax = FaxPages(file, System.IO.Path.GetExtension(name ?? string.Empty), out pages);
            if (fax != null || docType != 2 || file == null) return fax;
            string input = System.IO.Path.GetTempFileName(), output = input + ".tif";
            try
            {
                System.IO.File.WriteAllBytes(input, file);
                if (!WelsaRix.FaxServer.Imaging.FaxCoverPage.Create(input, null, null, 0, 0, output)) return null;
                fax = System.IO.File.ReadAllBytes(output);
                pages = Img.Util.ImgConvert.GetFrameCount(fax);
                return fax;
            }
            finally
            {
                System.IO.File.Delete(input);
                System.IO.File.Delete(output);
            }
        }

        /// <summary>The given pages (numbers from 0) of a fax TIFF as they are, as one fax TIFF.</summary>
        public static byte[] KeepPages(byte[] tiff, IEnumerable<int> keep)
        {
            string input = System.IO.Path.GetTempFileName(), output = System.IO.Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllBytes(input, tiff);
                using (var src = BitMiracle.LibTiff.Classic.Tiff.Open(input, "r"))
                using (var dst = BitMiracle.LibTiff.Classic.Tiff.Open(output, "w"))
                    foreach (var i in keep)
                    {
                        src.SetDirectory((short)i);
                        WelsaRix.FaxServer.ImageConverter.CopyTags(src, dst);
                        WelsaRix.FaxServer.ImageConverter.CopyStrips(src, dst);
                        dst.WriteDirectory();
                    }
                return System.IO.File.ReadAllBytes(output);
            }
            finally
            {
                System.IO.File.Delete(input);
                System.IO.File.Delete(output);
            }
        }

        /// <summary>Fax TIFFs joined, in their order, as one fax TIFF (CCITT G4).</summary>
        public static byte[] JoinFaxPages(IEnumerable<byte[]> tiffs)
        {
            var files = tiffs.Select(b => { var f = System.IO.Path.GetTempFileName(); System.IO.File.WriteAllBytes(f, b); return f; }).ToList();
            var output = System.IO.Path.GetTempFileName();
            try
            {
                new WelsaRix.FaxServer.Imaging.FaxDocumentServer().TiffJoinImages(files.ToArray(), output, System.Drawing.Imaging.EncoderValue.CompressionCCITT4);
                return System.IO.File.ReadAllBytes(output);
            }
            finally
            {
                foreach (var f in files.Concat(new[] { output })) System.IO.File.Delete(f);
            }
        }
    }
}
