using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Drawing.Imaging;
using log4net;
using BitMiracle.LibTiff.Classic;

namespace WelsaRix.FaxServer.Imaging
{
	/// <summary>
	/// Checks images and print streams for fax use and converts them to group-4 TIFF, either
	/// through the external renderer or through the print service pipe.
	/// </summary>
	public class FaxDocumentServer
	{
		private static readonly ILog _log = LogManager.GetLogger(typeof(FaxDocumentServer));
		#region Tiff Compression Types

		private const int TiffCompressionNone = 1;
		private const int TiffCompression1D = 2;
		private const int TiffCompressionCCITT3 = 3;
		private const int TiffCompressionCCITT4 = 4;
		private const int TiffCompressionLzw = 5;
		private const int TiffCompressionRle = 32773;

		private const int TIFFTAG_COMPRESSION = 259;
		private const int FAXCTRL_PRINTFILE = 1;
		private const string PRINT_SERVICE_PIPENAME = @"\\.\pipe\fcprintsvc";

		/// <summary>
		/// Passed by value to the print service pipe, so the field order and the 128-character
		/// inline strings fix the byte layout and must not be reordered.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)] 
		private class PrintServiceJob {
			public int StructSize;
			public int Function;
			public int Result;
			public int Flags;
			public int JobId;
			public int FileType;
			public int PagesRendered;
			public int Compression;
			public int Options;
			public int HorizontalResolution;
			public int VerticalResolution;
			public int PageWidth;
			[MarshalAs (UnmanagedType.ByValTStr,SizeConst=128)]
			public string InputFile;
			[MarshalAs (UnmanagedType.ByValTStr,SizeConst=128)]
			public string OutputFile;
			[MarshalAs (UnmanagedType.ByValTStr,SizeConst=128)]
			public string NotifyPath;
			[MarshalAs (UnmanagedType.ByValArray, SizeConst = 4)] 
			public int[] Reserved;
			public PrintServiceJob() { }
		};
		
		// simple call to named pipe
		[DllImport("kernel32.dll", SetLastError=true)]
		private static extern int CallNamedPipe(string lpNamedPipeName, PrintServiceJob lpInBuffer, int  nInBufferSize, IntPtr lpOutBuffer, int nOutBufferSize, ref int lpBytesRead, int nTimeOut);

		#endregion

		/// <summary>
		/// Returns the image encoder for the given mime type, or null if there is none.
		/// </summary>
		static public System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for(j = 0; j < encoders.Length; ++j)
			{
				if(encoders[j].MimeType == mimeType)
					return encoders[j];
			}
			return null;
		}

		private bool _colorSupport = false;
		public FaxDocumentServer() {
		}

		private bool IsFaxImage(String imageFile, ref int pageCount, ref bool convert) {
			convert = false;

			// compatibility checks
			Image image;
			try {
				image = Bitmap.FromFile(imageFile);
			}
			catch {
				// unable to open
				return false;
			}

			PropertyItem tag;
			int compression = -1;
			try {
				tag = image.GetPropertyItem(TIFFTAG_COMPRESSION);
				// The value is read as two little-endian bytes, e.g. bytes {4, 0} give 4 (group
				// 4).
				compression = tag.Value[1] << 8 | tag.Value[0];
			} catch {
				// if we dont have a compression tag (happens where we dont own the bitmap)
				// just pass it as OK
			}

			try {
				pageCount = image.GetFrameCount(FrameDimension.Page);
			} catch {
				// single page tiff
				pageCount = 1;
			}

			// is it low-res
			if (image.Width > 1728 || image.VerticalResolution < (image.HorizontalResolution / 2)) {
				convert = true;
			}

			// A colour image is only accepted when colour support is on, and then it always needs
			// re-encoding.
			if (image.PixelFormat != PixelFormat.Format1bppIndexed) {
				// not a 1bpp image
				if (!_colorSupport) {
					// cant handle color images so forget it
					return false;
				}
				// image is color, convert it
				convert = true;
				// treat it as uncompressed
				compression = TiffCompressionNone;
			}

			image.Dispose();

			// Codes 1 to 5 plus RLE count as fax compatible; -1, meaning no compression tag was
			// read, is rejected.
			if (compression >= 1 && compression <= 5 || compression == TiffCompressionRle)
				// image compression is compatible with fax driver
				return true;
			// need to re-encode the image
			return false;
		}

		public static int ConvertImageFile (string imageFile, string outputFile) {
			return ConvertImageFile (imageFile, outputFile, 0);
		}

		public static int ConvertImageFile (string imageFile, string outputFile, int dpi) {
			ImageCodecInfo imageCodec = GetEncoderInfo ("image/tiff");
			// load up image file
			Bitmap tmpbmp = (Bitmap)Bitmap.FromFile (imageFile);
			// is this bitmap convertable?
			Bitmap newbmp = ImageConverter.ConvertImage (tmpbmp, dpi);
			if (newbmp == null) {
				// conversion failed
				return 0;
			}
			// its convertable, or already converted (no need to convert)
			if (newbmp != tmpbmp) {
				// release original bitmap
				tmpbmp.Dispose ();
				// subsequent actions are applied to the converted bitmap
				tmpbmp = newbmp;
			}

			// save the image as tiff; Mono's GDI+ cannot encode 1-bit or multi-page TIFF, so LibTiff
			// writes the group 4 pages
			Tiff output = Tiff.Open (outputFile, "w");
			// The file is opened a second time so later pages can be selected here while the first
			// converted page is written from tmpbmp.
			Bitmap inputImage = (Bitmap)Bitmap.FromFile (imageFile);
			int pageCount;
			try {
				pageCount = inputImage.GetFrameCount (FrameDimension.Page);
			} catch {
				// if unable to get count assume its a single page tiff
				pageCount = 1;
			}
			int imageCount = 0;
			// run through all the pages
			for (int i=0; i<pageCount; i++){
				if (i == 0) {
					// The first page is the converted bitmap; each later page is converted and
					// appended, and the file is closed below.
					WriteFaxPage (output, tmpbmp);
				} else {
					inputImage.SelectActiveFrame(FrameDimension.Page, i);
					Bitmap newInputImage = ImageConverter.ConvertImage (inputImage, dpi);
					if (newInputImage != null) {
						WriteFaxPage (output, newInputImage);
						if (newInputImage != inputImage) {
							newInputImage.Dispose ();
						}
					}
				}
				imageCount++;
			}
			// free
			inputImage.Dispose ();

			// close the output
			output.Close ();
			tmpbmp.Dispose();

			// Counts every page visited, including pages whose conversion returned null and were
			// skipped.
			return imageCount;
		}

		/// <summary>
		/// Appends a 1-bit bitmap (palette index 1 white) to the TIFF as one group 4 page.
		/// </summary>
		static void WriteFaxPage (Tiff output, Bitmap page) {
			output.SetField (TiffTag.IMAGEWIDTH, page.Width);
			output.SetField (TiffTag.IMAGELENGTH, page.Height);
			output.SetField (TiffTag.BITSPERSAMPLE, 1);
			output.SetField (TiffTag.SAMPLESPERPIXEL, 1);
			output.SetField (TiffTag.COMPRESSION, Compression.CCITTFAX4);
			output.SetField (TiffTag.PHOTOMETRIC, Photometric.MINISWHITE);
			output.SetField (TiffTag.ROWSPERSTRIP, page.Height);
			output.SetField (TiffTag.XRESOLUTION, page.HorizontalResolution);
			output.SetField (TiffTag.YRESOLUTION, page.VerticalResolution);
			output.SetField (TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
			BitmapData data = page.LockBits (new Rectangle (0, 0, page.Width, page.Height), ImageLockMode.ReadOnly, PixelFormat.Format1bppIndexed);
			byte[] row = new byte [data.Stride];
			for (int y = 0; y < page.Height; y++) {
				Marshal.Copy ((IntPtr) (data.Scan0.ToInt64 () + (long) y * data.Stride), row, 0, row.Length);
				for (int x = 0; x < row.Length; x++)
					row [x] = (byte) ~row [x];
				output.WriteScanline (row, y);
			}
			page.UnlockBits (data);
			output.WriteDirectory ();
		}

		private bool IsPrintStream (string printFile) {
			FileStream fs;

			try {
				fs = new FileStream (printFile, FileMode.Open, FileAccess.Read, FileShare.Read);
			} catch {
				// unable to open
				return false;
			}
			// get first 128 bytes
			byte[] buff = new byte [128];
			// A file shorter than 128 bytes leaves the rest of the buffer zero, which matches none
			// of the patterns.
			fs.Read (buff, 0, buff.Length);
			fs.Close ();

			// check if it matches known tag patterns
			// OLE
			if (buff [0] == 0xd0 && buff [1] == 0xcf)
				// its OLE, not a print file
				return false;
			// PDF
			if (buff [0] == 0x25 && buff [1] == 0x50 && buff [2] == 0x44 && buff [3] == 0x46)
				// its pdf not a print file
				return false;
			// known bytes
			string[] patterns = new string[] {"\u001BE", "\x1b%-12345X", "%!PS", "\x1b&l", "\x1b(s", "@PJL ENTER LANGUAGE"};

			// Each pattern is searched anywhere in the first 128 bytes, not only at the start.
			foreach (string pattern in patterns) {
				// index in the pattern string (which tag we are matching)
				int i = 0;

				// index in the buffer (which byte in the buffer is'nt a match)
				for (int j = 0; j < buff.Length; j++) {
					if (pattern [i] == buff [j]) {
						i++;
						if (i == pattern.Length)
							return true;
					} else {
						// A mismatch restarts the pattern from its first character without
						// rechecking the current byte against it.
						i = 0;
					}
				}
			}

			return false;
		}

		private int ConvertPrintStream (string inputFile, string outputFile) {
			int pagesRendered = 0;
			string baseFolder = Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location);
			string renderer = Path.Combine (baseFolder, "pcl6.exe");
			if (File.Exists (renderer)) {
				String @params = String.Format(" -dNOPAUSE -sDEVICE=tiffg3 -sOutputFile=\"{0}\" \"{1}\"", outputFile, inputFile);
				_log.Debug ("ivoking: " + renderer);
				_log.Debug ("params: " + @params);

				string cwd = Environment.GetEnvironmentVariable ("PCLFONTSOURCE");
				// An existing PCLFONTSOURCE is kept; otherwise the fonts subfolder is set for this
				// process, and the renderer started below inherits it.
				if (String.IsNullOrEmpty (cwd)) {
					// we expect fonts to be placed in a subfolder
					cwd = Path.Combine (baseFolder, "fonts").Replace ("\\", "/");
					// must end with an slash
					cwd += "/";
					Environment.SetEnvironmentVariable ("PCLFONTSOURCE", cwd);
				}

				Process process = Process.Start(renderer, @params);
				// Waits at most ten minutes; the page count is then read from whatever output
				// exists.
				process.WaitForExit (1000 * 60 * 10);
				try {
					// get page count
					Image image = Image.FromFile (outputFile);
					pagesRendered = image.GetFrameCount (FrameDimension.Page);
					image.Dispose ();
				} catch {}

				_log.Debug (String.Format ("exit code: {0}, pages rendered: {1}", process.HasExited ? process.ExitCode.ToString () : "n/a", pagesRendered));
			} else {
				// use print service
				PrintServiceJob args = new PrintServiceJob ();
				// StructSize carries the marshalled size so the receiver can check the layout it
				// was sent.
				args.StructSize = Marshal.SizeOf (args);
				args.Function = FAXCTRL_PRINTFILE;
				args.Compression = TiffCompressionCCITT4;
				args.HorizontalResolution = 200;
				args.VerticalResolution = 200;
				args.PageWidth = 1728;
				args.InputFile = Path.GetFullPath (inputFile);
				args.OutputFile = Path.GetFullPath (outputFile);
				int sizeBuffer = Marshal.SizeOf (args);
				IntPtr pin = Marshal.AllocHGlobal (sizeBuffer);
				Marshal.StructureToPtr (args, pin, false);
				int bytesRead = 0;
				// On success the reply is read from the output buffer back into args; on failure
				// PagesRendered stays 0, so the method returns 0.
				if (CallNamedPipe (PRINT_SERVICE_PIPENAME, args, sizeBuffer, pin, sizeBuffer, ref bytesRead, 15000)!=0) {
					// read back response
					Marshal.PtrToStructure (pin, args);
				}
				// The unmanaged buffer is freed whether or not the pipe call succeeded.
				Marshal.FreeHGlobal (pin);
				pagesRendered = args.PagesRendered;
			}

			return pagesRendered;
		}

		/// <summary>
		/// With a single input the file is copied unchanged, so encoderValue is not applied to it.
		/// </summary>
		public void TiffJoinImages (string[] imageFiles, string outputFile, EncoderValue encoderValue) {
			try {
				if (imageFiles.Length == 1){
					// only one image file, just copy it to outputFile
					File.Copy (imageFiles[0], outputFile, true);
					return;
				}

				// Mono's GDI+ cannot encode multi-page TIFF: the pages are joined with LibTiff, then
				// re-encoded by the LibTiff ImageConverter.
				string joined = outputFile + ".join";
				using (Tiff output = Tiff.Open (joined, "w")) {
					for (int fileCount = 0; fileCount < imageFiles.Length; fileCount++) {
						using (Tiff input = Tiff.Open (imageFiles[fileCount], "r")) {
							if (input == null)
								throw new ArgumentException ("not a TIFF image: " + imageFiles[fileCount]);
							for (short i=0; i<input.NumberOfDirectories (); i++) {
								input.SetDirectory (i);
								WelsaRix.FaxServer.ImageConverter.CopyTags (input, output);
								WelsaRix.FaxServer.ImageConverter.CopyStrips (input, output);
								output.WriteDirectory ();
							}
						}
					}
				}
				Compression comp = encoderValue == EncoderValue.CompressionCCITT3 ? Compression.CCITTFAX3 :
					encoderValue == EncoderValue.CompressionCCITT4 ? Compression.CCITTFAX4 :
					encoderValue == EncoderValue.CompressionRle ? Compression.CCITTRLE :
					encoderValue == EncoderValue.CompressionLZW ? Compression.LZW : Compression.NONE;
				int pages = WelsaRix.FaxServer.ImageConverter.ConvertImage (joined, outputFile, comp, false);
				File.Delete (joined);
				if (pages == 0)
					throw new InvalidOperationException ("the images could not be joined");
			} catch (Exception) {
				throw;
			}
		}

	}
}
