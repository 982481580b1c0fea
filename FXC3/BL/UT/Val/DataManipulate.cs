using System;
using System.Text;

namespace FXC3.BL.UT.Val
{
    /// <summary>Conversions of values the pages pass around.</summary>
    public static class DataManipulate
    {
        /// <summary>The UTF-8 text of a Base64 string.</summary>
        public static string Base64Decode(string encoded)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
        }
    }
}
