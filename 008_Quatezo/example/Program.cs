/*
 * Runs a round trip with one in-memory 2048-bit RSA key: signs an assertion with it, reparses the
 * serialized XML and checks the signature with the same key. The exit code reports the result.
 */
using System;
using System.Security.Cryptography;
using System.Xml;
using Quatezo.Saml2;

// Creates a SAML 2.0 assertion, signs it, serialises it, parses it back, validates the
// signature and prints the assertion.
class Program
{
    static int Main()
    {
        using (var key = new RSACryptoServiceProvider(2048))
        {
            var assertion = new Assertion
            {
                Issuer = new Issuer("https://idp.example.org"),
                Subject = new Subject(new NameId("alice@example.org")),
                Conditions = new Conditions(TimeSpan.FromMinutes(5)),
            };
            assertion.Statements.Add(new AuthnStatement());
            assertion.Sign(key);

            string xml = assertion.GetXml().OuterXml;

            // Whitespace is kept while loading because the signature covers the exact serialized
            // content, and any change to it would fail validation.
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(xml);
            var parsed = new Assertion(document.DocumentElement);
            bool valid = parsed.Validate(key);

            Console.WriteLine(xml);
            Console.WriteLine("Issuer: {0}, subject: {1}, signature valid: {2}",
                parsed.Issuer.NameIdentifier, parsed.Subject.NameId.NameIdentifier, valid);
            // Returns 0 for a valid signature and 1 otherwise, so a script can test the result.
            return valid ? 0 : 1;
        }
    }
}
