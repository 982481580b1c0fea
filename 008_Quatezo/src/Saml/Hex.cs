using System.Text;

namespace Quatezo.Saml
{
    /// <summary>
    /// Writes bytes as a lower-case hexadecimal string.
    /// </summary>
    internal static class Hex
    {
        public static string ToString(byte[] bytes)
        {
            var text = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                text.Append(b.ToString("x2"));
            }
            return text.ToString();
        }
    }
}
