using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace FXC3.Img.Util
{
    /// <summary>Pages of a (fax) TIFF drawn as bitmaps, as the image pages and viewers show them.</summary>
    public static class ImgConvert
    {
        /// <summary>How big a page is drawn when no box is given: a percentage of its size (a zoom
        /// level such as 35 is cast to it too); Height and Height50Width25 fit it in the box's height
        /// or width.</summary>
        public enum ImageScale
        {
            Height50Width25 = -2,
            Height = -1,
            Original = 100,
            _400 = 400
        }

        /// <summary>The number of pages of an image.</summary>
        public static int GetFrameCount(byte[] image)
        {
            using (var ms = new MemoryStream(image))
            using (var img = Image.FromStream(ms))
                return img.GetFrameCount(FrameDimension.Page);
        }

        /// <summary>
        /// Page frame (from 0) of the image, with its resolutions evened out (a fax's 204 x 98 dpi page
        /// is drawn twice as tall), fitted in box when it has a width or height, else scaled by scale.
        /// </summary>
        public static Bitmap CreateBitmapFromFile(byte[] image, int frame, Rectangle box, ImageScale scale)
        {
            using (var ms = new MemoryStream(image))
            using (var img = Image.FromStream(ms))
            {
                int pages = img.GetFrameCount(FrameDimension.Page);
                img.SelectActiveFrame(FrameDimension.Page, Math.Max(0, Math.Min(frame, pages - 1)));
                double w = img.Width, h = img.Height * (img.VerticalResolution > 0 ? img.HorizontalResolution / img.VerticalResolution : 1);
                double f = box.Width > 0 && box.Height > 0 ? Math.Min(box.Width / w, box.Height / h)
                    : box.Width > 0 ? box.Width / w : box.Height > 0 ? box.Height / h : (int)scale > 0 ? (int)scale / 100.0 : 1;
                var bmp = new Bitmap(Math.Max(1, (int)(w * f)), Math.Max(1, (int)(h * f)));
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    g.DrawImage(img, 0, 0, bmp.Width, bmp.Height);
                }
                return bmp;
            }
        }
    }
}
