// Stand-in for Aspose.BarCode (commercial barcode library), written from its callers in
// 001_WelsaRixFaxServer: License.SetLicense, BarCodeReader(Bitmap, DecodeType[]).ReadBarCodes,
// BarCodeResult.CodeType/CodeText. Reading is done by ZXing.Net; the licence is never accepted.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ZXing;
using ZXing.Common;

namespace Aspose.BarCode
{
    /// <summary>
    /// No licence key is shipped or accepted: SetLicense always fails and the library stays
    /// unlicensed.
    /// </summary>
    public class License
    {
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("no licence is accepted by this stand-in");
        }
    }
}

namespace Aspose.BarCode.BarCodeRecognition
{
    public enum DecodeType
    {
        DataMatrix,
        Pdf417
    }

    public class BarCodeResult
    {
        public DecodeType CodeType { get; internal set; }
        public string CodeText { get; internal set; }
    }

    public class BarCodeReader
    {
        readonly Bitmap _image;
        readonly DecodeType[] _types;

        public BarCodeReader(Bitmap image, params DecodeType[] decodeTypes)
        {
            _image = image;
            _types = decodeTypes;
        }

        /// <summary>
        /// Every barcode of the requested types found on the image.
        /// </summary>
        public BarCodeResult[] ReadBarCodes()
        {
            var formats = new List<BarcodeFormat>();
            foreach (var t in _types)
                formats.Add(t == DecodeType.Pdf417 ? BarcodeFormat.PDF_417 : BarcodeFormat.DATA_MATRIX);
            var reader = new BarcodeReader
            {
                AutoRotate = true,
                Options = new DecodingOptions { PossibleFormats = formats, TryHarder = true }
            };
            // the multiple-barcode search can miss a lone Data Matrix that a single decode finds
            var found = reader.DecodeMultiple(_image);
            if (found == null)
            {
                var one = reader.Decode(_image);
                found = one == null ? new Result[0] : new[] { one };
            }
            return found.Select(r => new BarCodeResult
            {
                CodeType = r.BarcodeFormat == BarcodeFormat.PDF_417 ? DecodeType.Pdf417 : DecodeType.DataMatrix,
                CodeText = r.Text
            }).ToArray();
        }
    }
}
