/*
 * Wraps the native CreateCoverPage export. Create rejects a missing text or output file, fills in
 * a default font, point size and text offset, and reports success only when the native call
 * returns 1, treating any exception as failure.
 */
using System;
using System.Runtime.InteropServices;

namespace WelsaRix.FaxServer.Imaging
{
    public class FaxCoverPage
    {
        [DllImport("WelsaRix.Imaging.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false)]
        static extern int CreateCoverPage(string textFile, string imageFile, string fontName, int pointSize, int textOffset, string outputFile);

        public static bool Create(string textFile, string imageFile, string fontName, int pointSize, int textOffset, string outputFile)
        {
            int result;

            if (textFile == null || textFile.Length == 0 || outputFile == null || outputFile.Length == 0)
                return false;

            if (fontName == null || fontName.Length == 0)
                fontName = "Lucida Console";

            // Sizes outside 5 to 36 become 10 rather than the nearest bound, so 4 and 40 both give
            // 10.
            if (pointSize == 0 || pointSize < 5 || pointSize > 36)
                pointSize = 10;

            // Offsets are clamped to ±66 with their sign kept: 100 becomes 66 and -80 becomes -66.
            if (Math.Abs(textOffset) > 66)
                textOffset = Math.Sign(textOffset) * 66;

            try
            {
                result = CreateCoverPage(textFile, imageFile, fontName, pointSize, textOffset, outputFile);
            }
            catch (Exception)
            {
                result = 0;
            }

            return result == 1;
        }
    }
}
