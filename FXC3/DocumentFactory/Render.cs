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
