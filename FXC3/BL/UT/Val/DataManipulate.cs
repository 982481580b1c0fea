using System;
using System.Text;
using System.Text.RegularExpressions;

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

        /// <summary>The Base64 form of the text's UTF-8 bytes.</summary>
        public static string Base64Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        /// <summary>The text with the value of its option ";key=value" masked.</summary>
        public static string HidePassword(string text, string key)
        {
            return Regex.Replace(text ?? string.Empty, "(;" + Regex.Escape(key) + "=)[^;]*", "$1*****", RegexOptions.IgnoreCase);
        }
    }
}
