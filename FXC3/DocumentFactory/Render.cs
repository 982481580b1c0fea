using System;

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

    }
}
