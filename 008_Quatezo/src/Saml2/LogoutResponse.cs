/*
 * Parses and builds SAML 2.0 protocol LogoutResponse messages for the HTTP redirect binding. Every
 * Create overload ends in the string-based one. That overload has SamlpSignature parse the URL's
 * query with the given key, wraps the returned element, and keeps the relay state that came with
 * it. Redirect goes the other way: it serializes with GetXml, has SamlpSignature produce the
 * signed query pairs, and appends them to the logout URL. Signing reuses the document that
 * CreateSignedXml caches in ownerDocument.
 */
namespace Quatezo.Saml2 {
    using System;
    using System.Security;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;
    using System.Web;
    using System.Xml;
    using Quatezo.Diagnostics;
    using Quatezo.Saml;


    public class LogoutResponse : StatusResponseType {
        #region Fields

        /// <summary>
        /// Set only by Create(string, string, AsymmetricAlgorithm), so an instance made with a
        /// constructor reports null here.
        /// </summary>
        private string _relayState;

        #endregion


        public LogoutResponse() {}

        /// <summary>
        /// The base constructor runs first on the element, and only then is its name checked, so a
        /// wrong element throws SamlException after base parsing.
        /// </summary>
        public LogoutResponse(XmlElement xmlElement) : base(xmlElement) {
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotALogoutResponse);
            }
        }

        /// <summary>
        /// The document is built once and cached in ownerDocument, so later signing and
        /// verification work on the same XML rather than a fresh copy.
        /// </summary>
        protected override SignedXml CreateSignedXml() {
            if (ownerDocument == null) {
                var xmlElement = GetXml();
                ownerDocument = xmlElement.OwnerDocument;
            }

            return new NameIdMappingResponseSignedXml(ownerDocument);
        }

        public static bool IsValid(XmlElement xmlElement) {
            // Both checks are exact, case-sensitive string comparisons, and the element's prefix
            // is ignored.
            return xmlElement.LocalName.Equals("LogoutResponse") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument) {
            var xmlElement = xmlDocument.CreateElement("samlp", "LogoutResponse", "urn:oasis:names:tc:SAML:2.0:protocol");
            UpdateXml(xmlElement);
            return xmlElement;
        }

        public void Redirect(HttpResponse httpResponse, string logoutUrl, string relayState, AsymmetricAlgorithm key) {
            // SamlpSignature receives the serialized element, the relay state and the key, and
            // returns the name/value pairs that become the query string.
            var nvc = SamlpSignature.RedirectBindingComputeSignatureAndGeneratQueryString("SAMLResponse", GetXml(), relayState, key);
            var redirectUrl = Utility.AppendEncodedNameValuesToHttpRedirectUrl(logoutUrl, nvc);

            // The redirect URL goes to the trace only when listeners exist.
            if (XTrace.HasListeners()) {
                Utility.Trace("Redirect to: " + redirectUrl);
            }

            // Passing false as endResponse lets request processing continue after the redirect is
            // set, rather than ending the response at this point.
            httpResponse.Redirect(redirectUrl, false);
        }

        public string RelayState {
            get {
                return _relayState;
            }
        }

        public static LogoutResponse Create(HttpRequest httpRequest, AsymmetricAlgorithm key) {
            // RawUrl carries both the path and the query string, which is where the signed message
            // is read from.
            return Create(httpRequest.RawUrl, "SAMLResponse", key);
        }

        public static LogoutResponse Create(HttpRequest httpRequest, string messageQueryName, AsymmetricAlgorithm key) {
            return Create(httpRequest.RawUrl, messageQueryName, key);
        }

        public static LogoutResponse Create(string redirectUrl, AsymmetricAlgorithm key) {
            return Create(redirectUrl, "SAMLResponse", key);
        }

        /// <summary>
        /// relayState is filled from the URL by SamlpSignature.RedirectBindingParseQueryString and kept read-only on the result.
        /// </summary>
        public static LogoutResponse Create(string redirectUrl, string messageQueryName, AsymmetricAlgorithm key) {
            string relayState;
            var xmlElement = SamlpSignature.RedirectBindingParseQueryString(redirectUrl, messageQueryName, key, out relayState);
            var logoutResponse = new LogoutResponse(xmlElement);
            logoutResponse._relayState = relayState;
            return logoutResponse;
        }
    }
}
