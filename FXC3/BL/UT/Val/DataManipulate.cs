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
        /// <summary>The notification addresses of a recipient as the address-book lists give them:
        /// e-mail addresses, each "address##..." and separated by "||".</summary>
        public static System.Collections.Generic.List<Entity.Msg.OBNotify> GetNotifyAddrList(string notifyAddr)
        {
            var list = new System.Collections.Generic.List<Entity.Msg.OBNotify>();
            foreach (var entry in (notifyAddr ?? string.Empty).Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var address = entry.Split(new[] { "##" }, StringSplitOptions.None)[0].Trim();
                if (address.Length > 0) list.Add(new Entity.Msg.OBNotify { AddressTypeID = 1, DisplayAddress = address, CanonicalAddress = address });
            }
            return list;
        }

        public static string HidePassword(string text, string key)
        {
            return Regex.Replace(text ?? string.Empty, "(;" + Regex.Escape(key) + "=)[^;]*", "$1*****", RegexOptions.IgnoreCase);
        }
    }
}
