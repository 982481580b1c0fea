/*
 * Prints multi-page fax images and reads barcodes from them. Print sends a printer name that
 * starts with two backslashes to PrintToNetwork, which opens the printer through the spooler and
 * writes raw command strings and 1-bit raster rows for every page. Any other name goes through
 * PrintDocument, whose PrintPage handler draws one frame per call. Both paths share image,
 * pageIndex, pageCount and pagesPrinted, which are reset at the start of each print, so one
 * instance must not print two files at once. FaxImageScan loads its barcode library license when
 * constructed, and Analyze reads DataMatrix and PDF417 codes on every page into an XML file.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Xml;
using BitMiracle.LibTiff.Classic;
using log4net;
using Aspose.BarCode;
using Aspose.BarCode.BarCodeRecognition;


namespace WelsaRix.FaxServer.Imaging
{
	public class FaxImagePrint
	{
		// imports for winspool printing
		#region imports

		[DllImport("winspool.drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, long pd);

		[DllImport("winspool.drv", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool ClosePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

		[DllImport("winspool.drv", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool EndDocPrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool StartPagePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool EndPagePrinter(IntPtr hPrinter);

		/// <summary>
		/// Passes bytes to the spooled job unchanged. Both command strings and raster rows go
		/// through this call.
		/// </summary>
		[DllImport("winspool.drv", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);

		/// <summary>
		/// Marshalled in field order as ANSI strings for StartDocPrinter level 1. pOutputFile stays
		/// null unless OutputFile is set.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		public class DOCINFOA
		{
			[MarshalAs(UnmanagedType.LPStr)]
			public string pDocName;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pOutputFile;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pDataType;
		}


		/// <summary>
		/// PrintPage passes this routine both locked buffers with their strides, the size, and a
		/// contrast value with a flag bit OR-ed in.
		/// </summary>
		[DllImport("WelsaRix.Imaging.dll", EntryPoint = "Convert24bppTo1bpp", CharSet = CharSet.Auto)]
		extern static void Convert24bppTo1bpp(IntPtr srcPtr, int srcStride, IntPtr dstPtr, int dstStride, int width, int height, int contrast);

		[DllImport("WelsaRix.Imaging.dll", EntryPoint = "ConvertBytesToRle", CharSet = CharSet.Auto)]
		extern static int ConvertBytesToRle(IntPtr srcPtr, int width, IntPtr dstPtr);

		#endregion


		/// <summary>
		/// Flag bits that sit above the low contrast value. Only InvertImage is passed here, giving
		/// 0x2032 together with a contrast of 50.
		/// </summary>
		const int DitherImage = 0x1000;
		const int InvertImage = 0x2000;

		/// <summary>
		/// The open multi-frame bitmap being printed. pageIndex is the next frame to select and
		/// pagesPrinted counts the finished pages.
		/// </summary>
		Bitmap image;
		PrintDocument printDoc;
		int pageCount;
		int pageIndex;
		int pagesPrinted;
		/// <summary>
		/// Dot resolution for the network path. The constructor sets it to 300, and it drives both
		/// page geometry and the resolution string.
		/// </summary>
		int dpi;
		/// <summary>
		/// Set by PrintToNetwork and read only by PrintPage(IntPtr). The margins are in hundredths
		/// of an inch.
		/// </summary>
		PaperKind paperKind;
		Margins pageMargins;
		/// <summary>
		/// When true, each raster row is RLE-compressed through ConvertBytesToRle before it is
		/// sent.
		/// </summary>
		bool optimize;
		string outputFile;

		public bool Optimization
		{
			get { return this.optimize; }
			set { this.optimize = value; }
		}

		public string OutputFile
		{
			get { return this.outputFile; }
			set { this.outputFile = value; }
		}

		public FaxImagePrint()
		{
			this.dpi = 300;
			this.optimize = false;
			this.outputFile = null;
		}

		#region printing

		/// <summary>
		/// PrintDocument raises this once per page. It selects the next frame, fits it inside the
		/// margin bounds while keeping the aspect ratio, and keeps HasMorePages set until all
		/// frames are drawn. An exception ends the job, and that page is not counted.
		/// </summary>
		void PrintPage(object sender, PrintPageEventArgs e)
		{
			try
			{
				image.SelectActiveFrame(FrameDimension.Page, pageIndex++);

				Rectangle rect = new Rectangle();
				rect.X = (int)(e.MarginBounds.X + 0.5f);
				rect.Y = (int)(e.MarginBounds.Y + 0.5f);
				rect.Width = (int)(e.MarginBounds.Width + 0.5f);
				rect.Height = (int)(e.MarginBounds.Height + 0.5f);

				int x = rect.X;
				int y = rect.Y;
				int w = image.Width;
				int h = image.Height;

				// For a 1728 x 2200 frame in a 750 x 1000 area, 1728/750 = 2.30 is above 2200/1000
				// = 2.20, so the width fits to 750 and h = 2200*750/1728 = 954.
				if ((float)w / rect.Width > (float)h / rect.Height)
				{
					w = rect.Width;
					h = (image.Height * rect.Width) / image.Width;
				}
				else
				{
					h = rect.Height;
					w = (image.Width * rect.Height) / image.Height;
				}

				// A frame whose vertical resolution is under half its horizontal resolution, such
				// as 204 x 98, is drawn twice as tall.
				if (image.VerticalResolution < image.HorizontalResolution / 2.0)
					h *= 2;

				Rectangle desRect = new Rectangle(x, y, w, h);

				// ignore gdi+ output only 300x300
				e.Graphics.DrawImage(image, desRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
	
				e.HasMorePages = pageIndex < pageCount;
				pagesPrinted++;
			}
			catch
			{
				e.HasMorePages = false;
			}
		}

		/// <summary>
		/// Renders one frame as a raw raster page. It converts the margins to dots, sizes the
		/// printable area by paper kind, scales the frame from its own resolution to dpi and
		/// shrinks it to fit, then converts it to 1 bit per pixel natively and writes each row
		/// between StartPagePrinter and EndPagePrinter.
		/// </summary>
		void PrintPage(IntPtr hPrinter)
		{
			image.SelectActiveFrame(FrameDimension.Page, pageIndex++);

			Rectangle rect = new Rectangle();

			// With the default margins of 40 at 300 dpi, the left offset is 40*300/100 = 120 dots
			// and marginX is 240.
			rect.X = pageMargins.Left * this.dpi / 100;
			rect.Y = pageMargins.Top * this.dpi / 100;
			int marginX = (pageMargins.Left + pageMargins.Right) * this.dpi / 100;
			int marginY = (pageMargins.Top + pageMargins.Bottom) * this.dpi / 100;

			// page size
			switch (paperKind)
			{
				// Letter is 300*85/10 = 2550 by 3300 dots before margins. Any kind other than
				// Letter, Legal or A4 is laid out as Letter.
				case PaperKind.Letter:
					rect.Width = (int)this.dpi * 85 / 10 - marginX;
					rect.Height = this.dpi * 11 - marginY;
					WritePrinterString(hPrinter, "\x1b" + "&l2" + "A");	// letter
					break;

				case PaperKind.Legal:
					rect.Width = (int)this.dpi * 85 / 10 - marginX;
					rect.Height = this.dpi * 14 - marginY;
					WritePrinterString(hPrinter, "\x1b" + "&l3" + "A");	// legal
					break;

				case PaperKind.A4:
					rect.Width = (int)(this.dpi * 8.3) - marginX;
					rect.Height = (int)(this.dpi * 11.7) - marginY;
					WritePrinterString(hPrinter, "\x1b" + "&l26" + "A");// a4
					break;

				default:
					rect.Width = (int)this.dpi * 85 / 10 - marginX;
					rect.Height = this.dpi * 11 - marginY;
					WritePrinterString(hPrinter, "\x1b" + "&l2" + "A");	// letter
					break;
			}

			WritePrinterString(hPrinter, "\x1b" + "&l" + "1E" + "\x1b" + "&l" + "0L");

			// A 1728-pixel-wide frame at 204 dpi becomes 1728*300/204 = 2541 dots.
			int w = (int)(image.Width * this.dpi / image.HorizontalResolution);
			int h = (int)(image.Height * this.dpi / image.VerticalResolution);

			// Height is checked first, and width only when the height fits. For example, h = 3400
			// against 3060 gives w = 2541*3060/3400 = 2286.
			if (h > rect.Height)
			{
				w = (w * rect.Height) / h;
				h = rect.Height;
			}
			else if (w > rect.Width)
			{
				h = (h * rect.Width) / w;
				w = rect.Width;
			}

			// The frame is drawn onto a 24bpp bitmap at 300 dpi so that the native routine gets a
			// 24bpp source of exactly w by h pixels.
			var b1 = new Bitmap(w, h, PixelFormat.Format24bppRgb);
			b1.SetResolution(300, 300);
			Graphics dc = Graphics.FromImage(b1);

			// ignore gdi+ output only 300x300
			Rectangle desRect = new Rectangle(0, 0, w, h);
			dc.DrawImage(image, desRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
			dc.Dispose();

			var b2 = new Bitmap(w, h, PixelFormat.Format1bppIndexed);
			var bmpData1 = b2.LockBits(desRect, ImageLockMode.ReadWrite, b2.PixelFormat);
			var bmpData2 = b1.LockBits(desRect, ImageLockMode.ReadOnly, b1.PixelFormat);

			int defCnst = InvertImage | 50;		// default contrast 50%
			Convert24bppTo1bpp(bmpData2.Scan0, bmpData2.Stride, bmpData1.Scan0, bmpData1.Stride, w, h, defCnst);

			int numOfBytesWritten;
			IntPtr data1 = bmpData1.Scan0;
			IntPtr data2 = bmpData2.Scan0;

			StartPagePrinter(hPrinter);

			// Positions the raster at rect.X, rect.Y in dots. The next mode string carries 2 when
			// optimizing and 0 otherwise.
			string pt = string.Format("\x1b*p{0}x{1}Y", rect.X, rect.Y);
			WritePrinterString(hPrinter, pt);

			WritePrinterString(hPrinter, "\x1b*r1A");

			pt = string.Format("\x1b*b{0}M", this.optimize ? 2 : 0);
			WritePrinterString(hPrinter, pt);

			// Each row is sent at the 1bpp stride, padding included. data1 moves forward one
			// stride per row, while compressed rows are rebuilt at data2 each time.
			int widthBytes = bmpData1.Stride;
			for (int curHeight = 0; curHeight < h; curHeight++)
			{
				if (this.optimize)
				{
					int compressedSize = ConvertBytesToRle(data1, bmpData1.Stride, data2);
					
					pt = string.Format("\x1b*b{0}W", compressedSize);
					WritePrinterString(hPrinter, pt);

					WritePrinter(hPrinter, data2, compressedSize, out numOfBytesWritten);
				}
				else
				{
					pt = string.Format("\x1b*b{0}W", bmpData1.Stride);
					WritePrinterString(hPrinter, pt);

					WritePrinter(hPrinter, data1, bmpData1.Stride, out numOfBytesWritten);
				}
				data1 = (IntPtr) (data1.ToInt64() + widthBytes);
			}

			// After the last row, the end string and a form feed close the page before
			// EndPagePrinter is called.
			WritePrinterString(hPrinter, "\x1b*rB");
			WritePrinterString(hPrinter, "\f");

			EndPagePrinter(hPrinter);

			b2.UnlockBits(bmpData1); b2.Dispose();
			b1.UnlockBits(bmpData2); b1.Dispose();

			pagesPrinted++;
		}

		/// <summary>
		/// Copies the string into unmanaged ANSI memory, sends printStr.Length bytes without the
		/// terminator, and then frees the memory.
		/// </summary>
		void WritePrinterString(IntPtr hPrinter, string printStr)
		{
			int numBytesWritten;

			IntPtr pBytes = Marshal.StringToCoTaskMemAnsi(printStr);
			WritePrinter(hPrinter, pBytes, printStr.Length, out numBytesWritten);
			Marshal.FreeCoTaskMem(pBytes);
		}

		/// <summary>
		/// A Custom paper kind skips paper size selection, and null margins keep the defaults of
		/// 50.
		/// </summary>
		public int Print(string imageFile, string printerName)
		{
			return Print(imageFile, printerName, PaperKind.Custom, null);
		}

		/// <summary>
		/// Returns the number of pages printed, or -1 on any exception, including an image file
		/// that is missing or unreadable. Only frames drawn without error are counted.
		/// </summary>
		public int Print(string imageFile, string printerName, PaperKind paperKind, Margins pageMargins)
		{
			// A name with two leading backslashes is treated as a network path and sent to the
			// spooler as raw data.
			if (printerName != null && printerName.Length > 1 && printerName[0] == '\\' && printerName[1] == '\\')
			{
				// print to network printer
				return PrintToNetwork(imageFile, printerName, paperKind, pageMargins);
			}
				
			try
			{
				this.image = new Bitmap(imageFile);
				try
				{
					printDoc = new PrintDocument();
					printDoc.PrintPage += new PrintPageEventHandler(PrintPage);
					printDoc.DocumentName = "WelsaRix: " + imageFile;
					printDoc.PrinterSettings.PrinterName = printerName;
					printDoc.PrinterSettings.Copies = 1;
					// select paper size
					if (paperKind != PaperKind.Custom)
					{
						// A paper size is chosen only if the printer lists one of the requested
						// kind; otherwise the printer's default stays.
						foreach (PaperSize paperSize in printDoc.PrinterSettings.PaperSizes)
						{
							if (paperSize.Kind == paperKind)
							{
								printDoc.DefaultPageSettings.PaperSize = paperSize;
								break;
							}
						}
					}
					// default margins
					printDoc.DefaultPageSettings.Margins.Top = 50;
					printDoc.DefaultPageSettings.Margins.Left = 50;
					printDoc.DefaultPageSettings.Margins.Right = 50;
					printDoc.DefaultPageSettings.Margins.Bottom = 50;
					// Margins passed in replace the 50 defaults, which are in hundredths of an
					// inch.
					if (pageMargins != null)
						printDoc.DefaultPageSettings.Margins = pageMargins;
					
					this.pagesPrinted = 0;
					this.pageIndex = 0;
					this.pageCount = image.GetFrameCount(FrameDimension.Page);
					// Print returns only after the PrintPage handler has run for every page, so
					// pagesPrinted is final at this point.
					printDoc.Print();
				}
				finally
				{
					// The image is disposed even when printing throws.
					image.Dispose();
				}
				printDoc.Dispose();
			}
			catch
			{
				return -1;
			}
			return this.pagesPrinted;
		}

		/// <summary>
		/// Spools the whole image as one RAW job: a reset string and a resolution string, every
		/// frame through PrintPage(IntPtr), then a final reset. It returns 0 when the printer
		/// cannot be opened or the document cannot be started, and -1 on an exception. Missing
		/// margins default to 40 on every side.
		/// </summary>
		public int PrintToNetwork(string imageFile, string printerPath, PaperKind paperKind, Margins pageMargins)
		{
			this.paperKind = paperKind;
			this.pageMargins = pageMargins != null ? pageMargins : new Margins(40, 40, 40, 40);
			
			try
			{
				this.image = new Bitmap(imageFile);
				try
				{
					this.pagesPrinted = 0;
					this.pageIndex = 0;
					this.pageCount = image.GetFrameCount(FrameDimension.Page);

					IntPtr hPrinter;
					if (OpenPrinter(printerPath, out hPrinter, 0))
					{
						var info = new DOCINFOA();
						info.pDocName = "WelsaRix: " + imageFile;
						info.pDataType = "RAW";  // "RAW" "TEXT"
						// An output file is set only when OutputFile is not empty.
						if (this.outputFile != null && this.outputFile.Length > 0)
							info.pOutputFile = this.outputFile;

						// Start a document information block.
						if (StartDocPrinter(hPrinter, 1, info))
						{
							// Puts dpi, which is 300, into the job setup string.
							string resString = string.Format("\x1b" + "E" + "\x1b" + "&l" + "0O" + "\x1b" + "*t" + "{0}" + "R", this.dpi);
							WritePrinterString(hPrinter, resString);

							for (var pageNum = 0; pageNum < pageCount; pageNum++)
							{
								PrintPage(hPrinter);
							}
			
							WritePrinterString(hPrinter, "\x1b" + "E");
							
							// End the document information block.
							EndDocPrinter(hPrinter);
						}
						// Close the printer handle.
						ClosePrinter(hPrinter);
					}
				}
				finally
				{
					image.Dispose();
				}
			}
			catch
			{
				return -1;
			}
			return this.pagesPrinted;
		}

		#endregion
	}

	public class FaxImageScan
	{
		static readonly ILog _log = LogManager.GetLogger(typeof(FaxImageScan));

		/// <summary>
		/// The license bytes come from an embedded resource. If loading fails, the error is only
		/// written to the console and construction still succeeds.
		/// </summary>
		public FaxImageScan()
		{
			try
			{
				// Create an instance of BarCode license
				Aspose.BarCode.License lic = new Aspose.BarCode.License();
				// Set license
				using (var stream = new MemoryStream(Properties.Resources.Aspose_Total, false))
				{
					lic.SetLicense(stream);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("error: " + ex.Message);
			}
		}

		public int MaxBarCodes { get; set; }

		/// <summary>
		/// Returns the total number of barcodes across all pages, or -1 on any error, in which case
		/// no result file is saved. The XML holds an image element with the path, then one barcode
		/// element per result with a type attribute and page and value children. Two codes on page
		/// 0 and one on page 2 return 3, with page texts 0, 0 and 2.
		/// </summary>
		public int Analyze(string imageFile, string resultFile)
		{
			var count = 0;

			try
			{
				XmlDocument resultXml = new XmlDocument();
				resultXml.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><barcodes></barcodes>");
				
				XmlElement node = resultXml.CreateElement("image");
				node.InnerText = imageFile;
				resultXml.DocumentElement.AppendChild(node);

				using (var image = Image.FromFile(imageFile))
				{
					var pageCount = image.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);
					for (var n = 0; n < pageCount; n++)
					{
						image.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, n);
						// The selected frame is copied into a new Bitmap so the reader sees only
						// that page.
						using (var bmp = new Bitmap(image))
						{
							BarCodeReader reader = new BarCodeReader(bmp, DecodeType.DataMatrix, DecodeType.Pdf417);
							BarCodeResult[] results = reader.ReadBarCodes();

							foreach (BarCodeResult result in results)
							{
								node = resultXml.CreateElement("barcode");
								node.SetAttribute("type", result.CodeType.ToString());

								XmlNode subNode = resultXml.CreateElement("page");
								subNode.InnerText = n.ToString();
								node.AppendChild(subNode);

								subNode = resultXml.CreateElement("value");
								subNode.InnerText = result.CodeText;
								node.AppendChild(subNode);

								resultXml.DocumentElement.AppendChild(node);
							}

							count += results.Length;
						}
					}
				}
				resultXml.Save(resultFile);
			}
			catch (Exception ex)
			{
				_log.Error("analyze: " + ex.Message);
				count = -1;
			}
			return count;
		}
	}
}
