/*
 * Converts fax TIFF files with LibTiff. It can report whether a file's first page has more than
 * one bit per sample or more than one strip. It can rewrite each page of a stripped TIFF so that
 * all of its data sits in one strip, or re-encode each page as a 1-bit image with a chosen
 * compression, doubling the rows when horizontal resolution is well above vertical. CopyTags and
 * CopyStrips do the per-page single-strip rewrite and share the cached tag list in _values, which
 * Initialize fills early or CopyTags fills on first use. A separate group thresholds GDI+ bitmaps
 * to 1 bit per pixel by way of a 32-bit ARGB copy of their pixels.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Reflection;
using System.ComponentModel;
using System.ServiceProcess;
using BitMiracle.LibTiff.Classic;
using log4net;


namespace WelsaRix.FaxServer
{
	public class ImageConverter
	{
		/// <summary>
		/// Errors from ConvertToSingleStrip and ConvertImage are logged here, since both methods
		/// catch every exception instead of throwing.
		/// </summary>
		static readonly ILog _log = LogManager.GetLogger(typeof(ImageConverter));
		const int DefaultFaxWidth = 1728;
		/// <summary>
		/// Holds every TiffTag enum value for CopyTags to walk; it stays null until Initialize runs
		/// or CopyTags first needs it.
		/// </summary>
		static Array _values = null;
		const string Str_Software = "etherFAX";
		static string _build = null;
		/// <summary>
		/// Built once on first read from the executing assembly's major, minor and build numbers,
		/// so Major 2, Minor 0, Build 7 gives the name followed by "v2.0.7". ConvertImage writes it
		/// into each page's SOFTWARE tag.
		/// </summary>
		static string Software
		{
			get
			{
				if (_build == null)
				{
					var v = Assembly.GetExecutingAssembly().GetName().Version;
					_build = string.Format("{0} v{1}.{2}.{3}",
						Str_Software, v.Major, v.Minor, v.Build);
				}
				return _build;
			}
		}

		/// <summary>
		/// Fills the tag cache up front, so the first CopyTags call need not build it.
		/// </summary>
		public static void Initialize()
		{
			_values = Enum.GetValues(typeof(TiffTag));
		}

		/// <summary>
		/// Reads BITSPERSAMPLE from the first directory only. A file that fails to open or parse,
		/// or that lacks the tag, gives false because every exception is swallowed.
		/// </summary>
		public static bool IsColorImage(string imageFile)
		{
			bool ret = false;

			try
			{
				using (var sourceImage = Tiff.Open(imageFile, "r"))
				{
					var cols = sourceImage.GetField(TiffTag.BITSPERSAMPLE);
					if (cols != null && cols[0].ToInt() > 1)
						ret = true;
					sourceImage.Close();
				}
			}
			catch
			{
			}
			return ret;
		}

		/// <summary>
		/// Counts strips in the first directory only, and any error gives false.
		/// </summary>
		public static bool IsMultiStrip(string imageFile)
		{
			bool isMulti = false;

			try
			{
				using (var inputTiff = Tiff.Open(imageFile, "r"))
				{
					isMulti = inputTiff.NumberOfStrips() > 1;
					inputTiff.Close();
				}
			}
			catch
			{
			}
			return isMulti;
		}

		/// <summary>
		/// For each directory it copies the tags, joins all the strips into one buffer and then
		/// writes the directory. Tiled or unopenable input returns false before the output file is
		/// opened, and an exception is logged and returns false.
		/// </summary>
		public static bool ConvertToSingleStrip(string inputFile, string outputFile)
		{
			try
			{
				using (var input = Tiff.Open(inputFile, "r"))
				{
					if (input == null || input.IsTiled())
						return false;

					using (var output = Tiff.Open(outputFile, "w"))
					{
						int numPages = input.NumberOfDirectories();
						for (var num = 0; num < numPages; num++)
						{
							input.SetDirectory((short)num);
							CopyTags(input, output);
							CopyStrips(input, output);
							output.WriteDirectory();
						}
						output.Close();
					}
					input.Close();
				}
				return true;
			}
			catch (Exception ex)
			{
				_log.Error("convert to single strip: " + ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Returns the number of pages written, or 0 for tiled or unopenable input. A page with
		/// zero width or height stops the loop, so later pages are dropped. After an exception, the
		/// count of pages finished so far is returned.
		/// </summary>
		public static int ConvertImage(string inputFile, string outputFile, Compression comp, bool autoResolution)
		{
			int numPages = 0;

			try
			{
				using (var input = Tiff.Open(inputFile, "r"))
				{
					if (input == null || input.IsTiled())
						return 0;

					using (var output = Tiff.Open(outputFile, "w"))
					{
						int numDirs = input.NumberOfDirectories();
						for (var num = 0; num < numDirs; num++)
						{
							input.SetDirectory((short)num);
							var width = 0;
							var height = 0;

							var res = input.GetField(TiffTag.IMAGEWIDTH);
							if (res != null)
								width = res[0].ToInt();
							res = input.GetField(TiffTag.IMAGELENGTH);
							if (res != null)
								height = res[0].ToInt();
							if (width == 0 || height == 0)
								break;

							// When a resolution tag is missing, that axis defaults to 200 dpi.
							var xres = 200f;
							var yres = 200f;
							res = input.GetField(TiffTag.XRESOLUTION);
							if (res != null)
								xres = res[0].ToFloat();
							res = input.GetField(TiffTag.YRESOLUTION);
							if (res != null)
								yres = res[0].ToFloat();

							// check resolution - enhance if needed
							var enhance = autoResolution && (xres / yres > 1.5);
							// For 204 x 98 dpi the ratio is about 2.08, which is above 1.5, so the
							// page is declared as 204 x 196 dpi with twice the rows. For 204 x 196
							// dpi the ratio is about 1.04, and the page is left alone.
							if (enhance)
							{
								yres *= 2;
								height *= 2;
							}

							output.CreateDirectory();

							// set the output image properties
							output.SetField(TiffTag.IMAGEWIDTH, width);
							output.SetField(TiffTag.IMAGELENGTH, height);
							output.SetField(TiffTag.COMPRESSION, comp);
							// Setting rows per strip to the possibly doubled height keeps each
							// output page in a single strip.
							output.SetField(TiffTag.ROWSPERSTRIP, height);
							// Pages are marked as PAGE only when the input has more than one
							// directory.
							output.SetField(TiffTag.SUBFILETYPE, (numDirs > 1 ? FileType.PAGE : (FileType)0));
							output.SetField(TiffTag.XRESOLUTION, xres);
							output.SetField(TiffTag.YRESOLUTION, yres);
							output.SetField(TiffTag.FILLORDER, FillOrder.MSB2LSB);
							output.SetField(TiffTag.ORIENTATION, Orientation.TOPLEFT);
							// Holds the zero-based page index together with the total directory
							// count.
							output.SetField(TiffTag.PAGENUMBER, num, numDirs);
							output.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
							output.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISWHITE);
							output.SetField(TiffTag.BITSPERSAMPLE, 1);
							output.SetField(TiffTag.SAMPLESPERPIXEL, 1);
							output.SetField(TiffTag.SOFTWARE, Software);
							output.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);

							// Rows are copied byte for byte with no resampling, so the output row
							// length comes straight from the input's scanline size.
							var buf = new byte[input.ScanlineSize()];
							res = input.GetField(TiffTag.PHOTOMETRIC);
							// Input stored as min-is-black is inverted byte by byte, because the
							// output is declared min-is-white.
							var invert = res != null && res[0].ToInt() == (int)Photometric.MINISBLACK;
							// Height goes back to the input's row count so only existing rows are
							// read. When enhancing, each row is written twice.
							if (enhance)
								height /= 2;
							int scanLine = 0;
							for (var line = 0; line < height; line++)
							{
								input.ReadScanline(buf, line);
								if (invert)
									for (var i = 0; i < buf.Length; i++)
										buf[i] = (byte)~buf[i];
								// scanLine counts output rows separately from input rows, so it
								// advances twice per input row when enhancing.
								output.WriteScanline(buf, scanLine++);
								if (enhance)
									output.WriteScanline(buf, scanLine++);
							}
							output.WriteDirectory();
							numPages++;
						}
						output.Close();
					}
					input.Close();
				}
			}
			catch (Exception ex)
			{
				_log.Error("convert image: " + ex.Message);
			}

			return numPages;
		}

		#region Bitonal Extension Methods

		/// <summary>
		/// Copies stride * height bytes, row padding included, into a managed array in the
		/// requested format. Any failure while locking or copying returns null.
		/// </summary>
		static byte[] GetImageRasterBytes(Bitmap bmp, PixelFormat format)
		{
			Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
			byte[] rasterArray = null;

			try
			{
				BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.ReadWrite, format);
				rasterArray = new byte[bmpData.Stride * bmpData.Height];
				Marshal.Copy(bmpData.Scan0, rasterArray, 0, rasterArray.Length);
				bmp.UnlockBits(bmpData);
			}
			catch
			{
				return null;
			}
			return rasterArray;
		}
		
		/// <summary>
		/// Thresholds a bitmap to 1 bit per pixel. A pixel whose blue, green and red bytes (offsets 0
		/// to 2) sum above 500 (765 at most) sets its bit. The caller owns the result, and the original is not
		/// disposed.
		/// </summary>
		public static Bitmap ConvertToBitonal(Bitmap original)
		{
			var nStride = 0;
			// After ExtractBytes the source is always 32bpp ARGB, so each pixel takes 4 bytes and
			// nStride is the row length of that copy.
			var sourceBuffer = ExtractBytes(original, out nStride);

			// Create destination bitmap
			Bitmap destination = new Bitmap(original.Width, original.Height, PixelFormat.Format1bppIndexed);
			destination.SetResolution(original.HorizontalResolution, original.VerticalResolution);
			var destinationData = destination.LockBits(new Rectangle(0, 0, destination.Width, destination.Height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);

			// Create buffer
			int byteCount = destinationData.Stride * destinationData.Height;
			byte[] destinationBuffer = new byte[byteCount];

			byte pixel = 0;

			// Iterate lines
			int height = destination.Height;
			int width = destination.Width;
			// A grey pixel at 170 per channel sums to 510 and sets its bit, while one at 160 sums
			// to 480 and leaves it clear.
			int threshold = 500;
			int bit8, sidx, didx;
			// With a width of 10, pixels 0 to 7 fill one byte, and pixels 8 and 9 land in the top
			// two bits of the next byte through the trailing partial-byte write.
			for (var interlace = 0; interlace < height; interlace++)
			{
				// Each row starts at its own stride offset in both buffers, because both strides
				// include padding.
				sidx = interlace * nStride;
				didx = interlace * destinationData.Stride;
				pixel = 0;
				// bit8 moves from 128 down to 1, so the leftmost pixel of each byte goes into the
				// most significant bit.
				bit8 = 128;		// 8 bits per byte
				// Iterate pixels
				for (var column = 0; column < width; column++)
				{
					if (sourceBuffer[sidx] + sourceBuffer[sidx + 1] + sourceBuffer[sidx + 2] > threshold)
						pixel += (byte)bit8;
					
					// Shift background bit
					if (bit8 == 1)
					{
						// Write and move on
						destinationBuffer[didx] = pixel;
						didx++;
						pixel = 0;
						bit8 = 128;
					}
					else
						bit8 >>= 1;
					sidx += 4;
				}

				// Write last pixel
				if (bit8 != 128)
					destinationBuffer[didx] = pixel;
			}

			// Copy binary data to destination bitmap
			Marshal.Copy(destinationBuffer, 0, destinationData.Scan0, byteCount);

			// Unlock destination
			destination.UnlockBits(destinationData);
			return destination;
		}

		/// <summary>
		/// Returns the pixels as 32bpp ARGB bytes, ordered blue, green, red and alpha, with row
		/// padding, along with the stride. Any other format is first drawn onto a temporary ARGB
		/// bitmap, which the finally block disposes; the caller's bitmap is not disposed.
		/// </summary>
		static byte[] ExtractBytes(Bitmap original, out int stride)
		{
			Bitmap result = null;
			try
			{
				//To fit with the original bitmap, we implemented Graphics.DrawImageUnscaled.
				if (original.PixelFormat != PixelFormat.Format32bppArgb)
				{
					result = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
					// Giving the copy the original's resolution keeps DrawImageUnscaled from
					// rescaling, so pixels map one to one.
					result.SetResolution(original.HorizontalResolution, original.VerticalResolution);
					using (Graphics g = Graphics.FromImage(result))
						g.DrawImageUnscaled(original, 0, 0);
				}
				else
				{
					result = original;
				}

				var data = result.LockBits(new Rectangle(0, 0, result.Width, result.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

				int byteCount = data.Stride * data.Height;
				byte[] bytes = new byte[byteCount];

				Marshal.Copy(data.Scan0, bytes, 0, byteCount);
				result.UnlockBits(data);
				stride = data.Stride;
				return bytes;
			}
			finally
			{
				if (result != original)
				{
					result.Dispose();
				}
			}
		}

		/// <summary>
		/// Works in place. For 1bpp, every byte of every row is inverted, padding included. For
		/// 24bpp and 32bpp, the first and third bytes of each pixel are swapped. Any other format
		/// is left unchanged. The stride is computed as data.Length / height, so the data must hold
		/// exactly height rows of equal length.
		/// </summary>
		static void ConvertSamples(byte[] data, int width, int height, PixelFormat format)
		{
			// Convert buffer from BGR to RGB format
			int stride, line, end, col;
			if (format == PixelFormat.Format1bppIndexed)
			{
				stride = data.Length / height;

				//1-bit (black-and-white)
				for (line = 0; line < height; line++)
				{
					var offset = stride * line;
					for (col = offset; col < offset + stride; col++)
					{
						data[col] = (byte)(~data[col]);
					}
				}
				return;
			}

			int sampleSize;
			if (format == PixelFormat.Format24bppRgb)
				sampleSize = 3;	//3-byte RGB
			else if (format == PixelFormat.Format32bppArgb)
				sampleSize = 4;	//3-byte RGB + 1-byte alpha
			else
				return;
			
			stride = data.Length / height;

			for (line = 0; line < height; line++)
			{
				var offset = stride * line;
				// At 24bpp with a width of 100, only the first 300 bytes of each row are touched
				// and the padding is skipped.
				end = offset + width * sampleSize;
				for (var index = offset; index < end; index += sampleSize)
				{
					byte temp = data[index + 2];
					data[index + 2] = data[index];
					data[index] = temp;
				}
			}
		}

		#endregion

		#region Tiff Single-strip Processing

		/// <summary>
		/// Copies every tag that GetField reports for the current input page, then sets
		/// ROWSPERSTRIP to the page height so the single strip from CopyStrips covers the whole
		/// page. IMAGELENGTH must be present, or the indexing throws.
		/// </summary>
		public static void CopyTags(Tiff input, Tiff output)
		{
			if (_values == null)
				_values = Enum.GetValues(typeof(TiffTag));
			
			for (int i = 0; i < _values.Length; i++)
			{
				TiffTag tag = (TiffTag)_values.GetValue(i);
				FieldValue[] res = input.GetField(tag);
				if (res != null)
					output.GetTagMethods().SetField(output, tag, res);
			}

			var height = input.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
			output.SetField(TiffTag.ROWSPERSTRIP, height);
		}

		/// <summary>
		/// The buffer size is strip count times StripSize. Strips are read back to back at a
		/// running offset and then written as one strip holding the total byte count. For example,
		/// three strips with a StripSize of 4096 give a 12288-byte buffer, and if the last strip
		/// returns 1000 bytes, 9192 bytes are written.
		/// </summary>
		public static void CopyStrips(Tiff input, Tiff output)
		{
			bool isEncoded = false;
			FieldValue[] res = input.GetField(TiffTag.COMPRESSION);

			if (res != null)
				isEncoded = res[0].ToInt() != (int)Compression.NONE;

			int numStrips = input.NumberOfStrips();
			int offset = 0;
			byte[] buffer = new byte[numStrips * input.StripSize()];
			for (int i = 0; i < numStrips; i++)
			{
				int count = ReadStrip(input, i, buffer, offset, isEncoded);
				offset += count;
			}
			
			WriteStrip(output, buffer, offset, isEncoded);
		}

		/// <summary>
		/// Compressed data is decoded on read and plain data is read raw, always into the remaining
		/// space after the offset.
		/// </summary>
		static int ReadStrip(Tiff image, int stripNumber, byte[] buffer, int offset, bool encoded)
		{
			if (encoded)
				return image.ReadEncodedStrip(stripNumber, buffer, offset, buffer.Length - offset);
			else
				return image.ReadRawStrip(stripNumber, buffer, offset, buffer.Length - offset);
		}

		/// <summary>
		/// Everything goes into strip 0, which matches the single-strip layout that CopyTags sets
		/// up.
		/// </summary>
		static void WriteStrip(Tiff image, byte[] stripsData, int count, bool encoded)
		{
			if (encoded)
				image.WriteEncodedStrip(0, stripsData, count);
			else
				image.WriteRawStrip(0, stripsData, count);

		}

		#endregion
	}
}
