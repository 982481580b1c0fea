using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;

namespace WelsaRix.FaxServer.Imaging
{
	public class ImageConverter
	{
		public const int FaxPixelWidth = 1728; // fax image width in pixels
		[DllImport("WelsaRix.Imaging.dll", CharSet = CharSet.Auto)] private static extern void Convert24bppTo1bpp (IntPtr srcPtr, int srcStride, IntPtr dstPtr, int dstStride, int width, int height, int contrast);
		private const int DitherImage = 0x1000;
		private const int InvertImage = 0x2000;

		private const int TiffTagRowsPerStrip = 278;

		private static int SRCCOPY = 13369376;
		private static uint BI_RGB = 0;
		private static uint DIB_RGB_COLORS = 0;

		[DllImport("gdi32.dll")] static extern bool DeleteObject(IntPtr hObject);
		[DllImport("user32.dll")] static extern int InvalidateRect(IntPtr hwnd, IntPtr rect, int bErase);
		[DllImport("user32.dll")] static extern IntPtr GetDC (IntPtr hwnd);
		[DllImport("gdi32.dll")] static extern IntPtr CreateCompatibleDC (IntPtr hdc);
		[DllImport("user32.dll")] static extern int ReleaseDC (IntPtr hwnd, IntPtr hdc);
		[DllImport("gdi32.dll")] static extern int DeleteDC (IntPtr hdc);
		[DllImport("gdi32.dll")] static extern IntPtr SelectObject (IntPtr hdc, IntPtr hgdiobj);
		[DllImport("gdi32.dll")] static extern int BitBlt (IntPtr hdcDst, int xDst, int yDst, int w, int h, IntPtr hdcSrc, int xSrc, int ySrc, int rop);
		[DllImport("gdi32.dll")] static extern IntPtr CreateDIBSection ([In] IntPtr hdc, [In] ref BITMAPINFO bmi, uint Usage, out IntPtr bits, IntPtr hSection, uint dwOffset);
		
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct BITMAPINFO
		{
			public uint biSize;
			public int biWidth;
			public int biHeight;
			public short biPlanes;
			public short biBitCount;
			public uint biCompression;
			public uint biSizeImage;
			public int biXPelsPerMeter;
			public int biYPelsPerMeter;
			public uint biClrUsed;
			public uint biClrImportant;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
			public uint[] cols;
		}

		/// <summary>
		/// The palette entry order is blue, red, green, not standard RGB quad order.
		/// </summary>
		static uint MAKERGB(int r, int g, int b) {
			return (uint)((b&255)|((r&255)<<8)|((g&255)<<16));
		}

		public static Bitmap ConvertImage (Bitmap bitmap) {
			return ConvertImage (bitmap, 0);
		}

		/// <summary>
		/// With dpi of 0 or less the target is fax format: 1728 pixels wide at 204x196 dpi;
		/// otherwise the image is resampled to dpi in both axes. Returns the same bitmap when no
		/// change is needed and null on failure.
		/// </summary>
		public static Bitmap ConvertImage (Bitmap bitmap, int dpi) {
			if (dpi <= 0) {
				// dont have to convert it
			    if (bitmap.Width == FaxPixelWidth && bitmap.VerticalResolution > (bitmap.HorizontalResolution / 2) && bitmap.PixelFormat == PixelFormat.Format1bppIndexed){
					return bitmap;
				}
			} else {
				// dont have to convert it
				if (bitmap.VerticalResolution == dpi && bitmap.HorizontalResolution == dpi) {
					return bitmap;
				}
			}

			try {
				Rectangle destRect = new Rectangle();
				destRect.X=0;
				destRect.Y=0;
				Rectangle srcRect = new Rectangle();
				srcRect.X=0;
				srcRect.Y=0;
				srcRect.Width=bitmap.Width; 
				srcRect.Height=bitmap.Height; 
				// get page dimensions
				if (dpi <= 0) {
					destRect.Width = FaxPixelWidth;
					// Keeps the physical aspect ratio, e.g. an 8.5x11 inch page at 200 dpi
					// (1700x2200) becomes 2148 rows at 204x196 dpi.
					destRect.Height = (int)((bitmap.Height / bitmap.VerticalResolution) * (float)FaxPixelWidth / (bitmap.Width / bitmap.HorizontalResolution) * 196f / 204f);
				} else {
					// The pixel count scales by dpi over the source resolution, e.g. 2400 pixels
					// at 300 dpi to 200 dpi gives 1600.
					destRect.Width = (int) (bitmap.Width * dpi / bitmap.HorizontalResolution);
					destRect.Height = (int) (bitmap.Height * dpi / bitmap.VerticalResolution);
				}
				// fax dpi is 204 x 196 --> horizontal x vertical

				// create a 24bit bitmap and do a high quality bicubic scaling,
				// then reduce the result to a black and white 1 bit image
				using (Bitmap image = new Bitmap (destRect.Width, destRect.Height, PixelFormat.Format24bppRgb)) {
					if (dpi <= 0) {
						image.SetResolution (204, 196);
					} else {
						image.SetResolution (dpi, dpi);
					}
	
					Graphics gr = Graphics.FromImage (image);
					gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
	
					gr.DrawImage (bitmap, destRect, srcRect, GraphicsUnit.Pixel);
					gr.Dispose ();

					// The 24-bit scaled image is reduced to 1 bit per pixel by the managed threshold
					// (Win32 GDI, which ConvertPixelFormat needs, is not there under Mono).
					Bitmap monoImage = WelsaRix.FaxServer.ImageConverter.ConvertToBitonal (image);
					monoImage.SetResolution (image.HorizontalResolution, image.VerticalResolution);
					return monoImage;
				}
			} catch {
				return null;
			}
		}


		/// <summary>
		/// Returns true if the source image is in the low resolution which does not fit
		/// the fax section in 1728 pixels
		/// </summary>
		/// <param name="imageFile"></param>
		/// <returns></returns>
		public static bool IsLowRes (string imageFile) {
			bool lowres = false;
			try {
				using (Image bitmap = Image.FromFile (imageFile)) {
					if (bitmap.Width > FaxPixelWidth || bitmap.VerticalResolution < (bitmap.HorizontalResolution / 2)){
						// need to reformat image
						lowres = true;
					}
					bitmap.Dispose ();
				}
			} catch {}
			return lowres;
		}

		/// <summary>
		/// Returns true if the specified image is stored in multiple strips, that is when the
		/// rows-per-strip tag of the image is smaller than the image height.
		/// </summary>
		/// <param name="imageFile"></param>
		/// <returns></returns>
		public static bool IsMultiStrip (string imageFile) {
			bool multiStrip = false;
			try {
				using (Image bitmap = Image.FromFile (imageFile)) {
					int actualHeight = bitmap.Height;
					try {
						PropertyItem tag = (PropertyItem)bitmap.GetPropertyItem (TiffTagRowsPerStrip);
						// Only the low two bytes of rows-per-strip are read; if the tag cannot be
						// read the image counts as single strip.
						actualHeight = tag.Value[1] << 8 | tag.Value[0];
					} catch {}
					// return true if a strip holds fewer rows than the image
					multiStrip = actualHeight < bitmap.Height;
					// free bitmap
					bitmap.Dispose ();
				}
			} catch {}
			return multiStrip;
		}

		/// <summary>
		/// Only 1 or 8 bits per pixel are supported; any other value returns null.
		/// </summary>
		public static Bitmap ConvertPixelFormat (Bitmap b, int bpp) {
			switch (bpp) {
			case 1:
			case 8:
				int w = b.Width;
				int h = b.Height;
				IntPtr hBM = b.GetHbitmap ();

				BITMAPINFO bmi = new BITMAPINFO ();
				bmi.biSize = 40;
				bmi.biWidth = w;
				bmi.biHeight = h;
				bmi.biPlanes = 1;
				bmi.biBitCount = (short) bpp;
				bmi.biCompression = BI_RGB;
				// Rows are rounded up to whole bytes, e.g. width 1728 and height 10 gives 2160
				// bytes.
				bmi.biSizeImage = (uint)((w + 7 & 0xFFFFFFF8) * h / 8);
				bmi.biXPelsPerMeter = 1000000;
				bmi.biYPelsPerMeter = 1000000;
				// A palette of 2 entries for 1 bpp or 256 for 8 bpp.
				uint ncols = (uint) 1 << bpp;
				bmi.biClrUsed = ncols;
				bmi.biClrImportant = ncols;

				bmi.cols = new uint[256];

				if (bpp == 1) {
					bmi.cols[0] = MAKERGB(0,0,0);
					bmi.cols[1] = MAKERGB(255,255,255);
				} else {
					for (long i = 0; i < (long) ncols; i++) {
						bmi.cols[i] = MAKERGB((int)i, (int)i, (int)i);
					}
				}
				IntPtr pBits;
				IntPtr hBM2 = CreateDIBSection(IntPtr.Zero, ref bmi, DIB_RGB_COLORS, out pBits, IntPtr.Zero, 0);

				IntPtr dcScreen = GetDC (IntPtr.Zero); 
				IntPtr dcBmp = CreateCompatibleDC (dcScreen); 

				SelectObject (dcBmp, hBM);

				IntPtr dcBmp2 = CreateCompatibleDC (dcScreen); 
				SelectObject (dcBmp2, hBM2);

				// The colour-to-palette reduction happens in this blit into the DIB.
				BitBlt (dcBmp2, 0, 0, w, h, dcBmp, 0, 0, SRCCOPY);

				// The GDI handles can be deleted after this because FromHbitmap builds a separate
				// Bitmap.
				Bitmap bm = Image.FromHbitmap (hBM2);
				DeleteDC (dcBmp);
				DeleteDC (dcBmp2);
				ReleaseDC(IntPtr.Zero, dcScreen);
				DeleteObject (hBM);
				DeleteObject (hBM2);
				return bm;
			}
			return null;
		}

		/// <summary>
		/// Rewrites every page of a stripped TIFF so each page is held in one strip; returns false
		/// for files that are not TIFF, tiled files, or any error.
		/// </summary>
		public static bool ConvertToSingleStrip (string inputFile, string outputFile) {
			try {
				using (Tiff input = Tiff.Open (inputFile, "r")) {
					if (input == null) {
						// input file cant be converted as single strip, because its not a tif image
						return false;
					}
					if (input.IsTiled ()) {
						// tiled images can't be handled
						return false;
					}
					using (Tiff output = Tiff.Open (outputFile, "w")) {
						int numberOfPages = input.NumberOfDirectories ();
						for (short pageNum = 0; pageNum < numberOfPages; pageNum++){
							// copy tiff input to output, cut all the strips
							input.SetDirectory (pageNum);
							copyTags (input, output);
							copyStrips (input, output);
							output.WriteDirectory ();
						}
						output.Close ();
					}
					input.Close ();
				}
			} catch {
				return false;
			}

			return true;
		}

		private static void copyTags (Tiff input, Tiff output) {
			// Every tag number is tried, and those the input lacks return null and are skipped.
			for (ushort i = 0; i < ushort.MaxValue; i++) {
				TiffTag tiffTag = (TiffTag)i;
				if (tiffTag == TiffTag.OSUBFILETYPE)
					continue;
				FieldValue[] fieldValue = input.GetField (tiffTag);

				if (fieldValue != null) {
					if (tiffTag == TiffTag.STRIPOFFSETS || tiffTag == TiffTag.STRIPBYTECOUNTS ||
						tiffTag == TiffTag.TILEOFFSETS || tiffTag == TiffTag.TILEBYTECOUNTS)
						// do not copy strip format
						continue;
					output.GetTagMethods ().SetField (output, tiffTag, fieldValue);
				}
			}
			// a single strip holds the whole image height
			int actualImageHeight = input.GetField (TiffTag.IMAGELENGTH)[0].ToInt ();
			// Rows-per-strip is set to the full height so the whole page is one strip.
			output.SetField (TiffTag.ROWSPERSTRIP, actualImageHeight);
		}

		private static void copyStrips (Tiff input, Tiff output) {
			bool encodedStrip = false;
			FieldValue[] compressTag = input.GetField (TiffTag.COMPRESSION);
			if (compressTag != null) {
				// Compressed strips are decoded and re-encoded; uncompressed strips are copied
				// raw.
				encodedStrip = !(compressTag[0].ToInt () == 1);
			}

			int stripCount = input.NumberOfStrips ();
			int count = 0;
			// The buffer allows the maximum strip size for every strip; count holds the bytes
			// actually read.
			byte[] stripsData = new byte [stripCount * input.StripSize ()];

			for (int i=0; i<stripCount; ++i) {
				int totalSize = readStrip (input, i, stripsData, count, encodedStrip);
				count += totalSize;
			}

			writeStrip (output, stripsData, count, encodedStrip);
		}

		private static int readStrip (Tiff image, int stripNumber, byte[] buffer, int offset, bool encoded) {
			if (encoded) {
				return image.ReadEncodedStrip (stripNumber, buffer, offset, buffer.Length - offset);
			} else {
				return image.ReadRawStrip (stripNumber, buffer, offset, buffer.Length - offset);
			}
		}

		private static void writeStrip (Tiff image, byte[] stripsData, int count, bool encoded) {
			if (encoded) {
				image.WriteEncodedStrip (0, stripsData, count);
			} else {
				image.WriteRawStrip (0, stripsData, count);
			}
		}
	}
}
