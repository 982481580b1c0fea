/*
 * Holds the URI strings that name SAML 1.x authentication methods. Most sit under the SAML 1.0
 * "am" namespace, while Kerberos, secure remote password, SSL/TLS and XML digital signature reuse
 * IETF RFC URNs.
 */
namespace Quatezo.Saml1
{
    /// <summary>
    /// Container class for SAML code strings.
    /// </summary>
    public static class AuthenticationMethodIdenfifiers
    {
        public const string HardwareToken = "urn:oasis:names:tc:SAML:1.0:am:HardwareToken";

        /// <summary>
        /// An IETF RFC URN rather than a SAML namespace URI, like the other rfc entries in this
        /// class.
        /// </summary>
        public const string Kerberos = "urn:ietf:rfc:1510";

        public const string Password = "urn:oasis:names:tc:SAML:1.0:am:password";

        public const string PgpPublicKey = "urn:oasis:names:tc:SAML:1.0:am:PGP";

        public const string SecureRemotePassword = "urn:ietf:rfc:2945";

        public const string SpkiPublicKey = "urn:oasis:names:tc:SAML:1.0:am:SPKI";

        public const string SslTls = "urn:ietf:rfc:2246";

        /// <summary>
        /// Sits in the same SAML namespace as the key-based methods around it.
        /// </summary>
        public const string Unspecified = "urn:oasis:names:tc:SAML:1.0:am:unspecified";

        public const string X509PublicKey = "urn:oasis:names:tc:SAML:1.0:am:X509-PKI";

        public const string XkmsPublicKey = "urn:oasis:names:tc:SAML:1.0:am:XKMS";

        public const string XmlDigitalSignature = "urn:ietf:rfc:3075";
    }
}
