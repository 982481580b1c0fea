/*
 * Declares int-backed option sets for dithering, output file type, output resolution and page
 * size, each member pinned to an explicit number.
 */
namespace WelsaRix.FaxServer.Imaging
{
	public enum DitherModes : int {
		Default = 0,
		Monochrome = 1,
		ImageMaker = 2,
		Windows = 3,
		Whiteness = 4,
		Blackness = 5,
		ErrorDiffusion = 6,
	}

	public enum OutputFileTypes : int {
		TiffGama = 0,
		TiffNormal = 1,
		Dcx = 2,
		Pcx = 3,
		TiffG3Reversed = 4,
		TiffG3Normal = 5,
		TiffG4Reversed = 6,
		TiffG4Normal = 7,
		TiffPackbits = 8,
		TiffCustom = 9,
		Bmp = 10,
		Pdf = 11,
		Png = 12,
		Pdf1Bit = 13,
		/// <summary>
		/// Numbering jumps from 13 to 103 and then to 200, so these values are not one contiguous
		/// range and cannot serve as array indexes.
		/// </summary>
		Png8Bit = 103,
		Pdf8Bit = 104,
		Pdf8BitGray = 105,
		Png8BitGray = 106,
		Tiff24BitPackbits = 200,
		Bmp24Bit = 201,
		Jpeg24Bit = 202,
		Tiff24BitUncompressed = 203,
		Png24Bit = 204,
		Pdf24Bit = 205,
		Tiff24BitJpeg = 206,
	}

	public enum OutputResolutions : int {
		Default = 0,
		Normal = 1,
		Fine = 2,
		Coarse = 3,
		Dpi200 = 4,
		Dpi300 = 5,
		Dpi400 = 6,
	}

	public enum PageTypes : int {
		/// <summary>
		/// Values start at 1, so default(PageTypes) is 0, which names no member.
		/// </summary>
		Letter = 1,
		LetterSmall = 2,
		Tabloid = 3,
		Ledger = 4,
		Legal = 5,
		Statement = 6,
		Executive = 7,
		A3 = 8,
		A4 = 9,
		A4Small = 10,
		A5 = 11,
		B4 = 12,
		B5 = 13,
	}
}
