using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Xml;

namespace Quatezo.Tests
{
    /// <summary>A self-signed RSA certificate with its private key, made once with openssl.</summary>
    static class TestKeys
    {
        static readonly Lazy<X509Certificate2> certificate = new Lazy<X509Certificate2>(() => Make("CN=Quatezo Test"));
        static readonly Lazy<X509Certificate2> other = new Lazy<X509Certificate2>(() => Make("CN=Quatezo Other"));

        public static X509Certificate2 Certificate { get { return certificate.Value; } }
        public static X509Certificate2 Other { get { return other.Value; } }

        static X509Certificate2 Make(string subject)
        {
            string dir = Path.Combine(Path.GetTempPath(), "quatezo-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                OpenSsl(dir, "req -x509 -newkey rsa:2048 -nodes -days 2 -subj \"/" + subject + "\" -keyout key.pem -out cert.pem");
                OpenSsl(dir, "pkcs12 -export -inkey key.pem -in cert.pem -out cert.pfx -passout pass:test -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
                return new X509Certificate2(File.ReadAllBytes(Path.Combine(dir, "cert.pfx")), "test", X509KeyStorageFlags.Exportable);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        static void OpenSsl(string dir, string arguments)
        {
            var start = new ProcessStartInfo("openssl", arguments)
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true,
            };
            using (var process = Process.Start(start))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0) throw new InvalidOperationException("openssl " + arguments + ": " + error);
            }
        }

        /// <summary>
        /// An HttpContext for code that needs one (redirects, the ASP.NET cache), with the two
        /// application paths a web host would set, since the tests run outside a web server.
        /// </summary>
        public static HttpContext WebContext(HttpResponse response)
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetTempPath());
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            return new HttpContext(new HttpRequest("", "http://localhost/", ""), response);
        }

        /// <summary>Serialises an element and loads it into a new document, as a receiver would.</summary>
        public static XmlElement Reload(XmlElement element)
        {
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(element.OuterXml);
            return document.DocumentElement;
        }
    }
}
