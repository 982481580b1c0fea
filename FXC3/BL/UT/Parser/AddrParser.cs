using System.Linq;
using System.Text.RegularExpressions;

namespace FXC3.BL.UT.Parser
{
    /// <summary>
    /// An address in its two forms: the canonical one stored and routed on, and the one shown.
    /// Options follow the address as ";name=value" (uid, pwd, fmt: the file format delivered).
    /// </summary>
    public abstract class AddrParser
    {
        public string CanonicalAddr { get; protected set; } = string.Empty;
        public string DisplayAddr { get; protected set; } = string.Empty;
        public string FileFormat { get; protected set; } = string.Empty;
        public bool IsValid { get { return ErrorInfo.Length == 0; } }
        public string ErrorInfo { get; protected set; } = string.Empty;

        /// <summary>The address before its options.</summary>
        protected static string Head(string address)
        {
            return (address ?? string.Empty).Split(';')[0].Trim();
        }

        /// <summary>The value of the option name in the address ("" when absent).</summary>
        protected static string Option(string address, string name)
        {
            var m = Regex.Match(address ?? string.Empty, ";" + name + "=([^;]*)", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : string.Empty;
        }

        /// <summary>The address with its non-empty options appended.</summary>
        protected static string WithOptions(string head, params string[] nameValues)
        {
            var s = head;
            for (int i = 0; i < nameValues.Length; i += 2)
                if (!string.IsNullOrEmpty(nameValues[i + 1])) s += ";" + nameValues[i] + "=" + nameValues[i + 1];
            return s;
        }
    }

    /// <summary>An e-mail address, with the file format its faxes are attached in.</summary>
    public class EmailParser : AddrParser
    {
        public string Email { get; private set; }

        public EmailParser(string canonicalAddress) : this(Head(canonicalAddress), Option(canonicalAddress, "fmt")) { }

        public EmailParser(string address, string format)
        {
            Email = (address ?? string.Empty).Trim();
            FileFormat = format ?? string.Empty;
            DisplayAddr = CanonicalAddr = WithOptions(Email, "fmt", FileFormat);
            if (!Regex.IsMatch(Email, @"^[^@\s;]+@[^@\s;]+\.[^@\s;]+$")) ErrorInfo = "Enter an e-mail address such as name@example.com.";
        }
    }

    /// <summary>A telephone number (fax, mobile, phone): shown as typed, stored as + and digits.</summary>
    public class TelcoParser : AddrParser
    {
        public TelcoParser(string canonicalAddress)
        {
            DisplayAddr = (canonicalAddress ?? string.Empty).Trim();
            CanonicalAddr = (DisplayAddr.StartsWith("+") ? "+" : string.Empty) + new string(DisplayAddr.Where(char.IsDigit).ToArray());
            if (!Regex.IsMatch(DisplayAddr, @"^\+?[0-9 ()\-./]+$") || CanonicalAddr.Count(char.IsDigit) < 3)
                ErrorInfo = "Enter a number of digits, spaces, parentheses and dashes, such as +1 (555) 010-0100.";
        }
    }

    /// <summary>An HTTP or FTP address, with the account it is reached with.</summary>
    public class UrlParser : AddrParser
    {
        public string Address { get; private set; }
        public string AuthUsr { get; private set; }
        public string AuthPwd { get; private set; }

        public UrlParser(string canonicalAddress)
            : this(Head(canonicalAddress), Option(canonicalAddress, "uid"), Option(canonicalAddress, "pwd"), Option(canonicalAddress, "fmt")) { }

        public UrlParser(string url, string userID, string password, string format)
        {
            Address = (url ?? string.Empty).Trim();
            AuthUsr = userID ?? string.Empty;
            AuthPwd = password ?? string.Empty;
            FileFormat = format ?? string.Empty;
            DisplayAddr = CanonicalAddr = WithOptions(Address, "uid", AuthUsr, "pwd", AuthPwd, "fmt", FileFormat);
            if (!Regex.IsMatch(Address, @"^(https?|ftp)://[^\s;]+$", RegexOptions.IgnoreCase)) ErrorInfo = "Enter an address such as http://server/path.";
        }
    }

    /// <summary>A folder on a file server (\\server\path), with the account it is reached with.</summary>
    public class FileParser : AddrParser
    {
        public string Server { get; private set; }
        public string Path { get; private set; }
        public string LoginName { get; private set; }
        public string Password { get; private set; }

        public FileParser(string canonicalAddress)
        {
            var m = Regex.Match(Head(canonicalAddress), @"^\\\\([^\\]+)\\?(.*)$");
            Init(m.Groups[1].Value, m.Groups[2].Value, Option(canonicalAddress, "uid"), Option(canonicalAddress, "pwd"), Option(canonicalAddress, "fmt"));
        }

        public FileParser(string server, string path, string userID, string password, string format)
        {
            Init(server, path, userID, password, format);
        }

        private void Init(string server, string path, string userID, string password, string format)
        {
            Server = (server ?? string.Empty).Trim().Trim('\\');
            Path = (path ?? string.Empty).Trim().Trim('\\');
            LoginName = userID ?? string.Empty;
            Password = password ?? string.Empty;
            FileFormat = format ?? string.Empty;
            DisplayAddr = CanonicalAddr = WithOptions(@"\\" + Server + @"\" + Path, "uid", LoginName, "pwd", Password, "fmt", FileFormat);
            if (Server.Length == 0) ErrorInfo = "Enter the file server.";
        }
    }
}
