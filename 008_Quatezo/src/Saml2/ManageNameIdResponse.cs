/*
 * Wraps a SAML 2.0 ManageNameIDResponse. Its content is entirely the base status-response data.
 * The constructor adds only a check on the element's name and namespace, and GetXml adds only the
 * element's name.
 */
namespace Quatezo.Saml2 {
    using System.Xml;
    using Quatezo.Saml;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;

    public class ManageNameIdResponse : StatusResponseType {
        public ManageNameIdResponse() {}

        public ManageNameIdResponse(XmlElement xmlElement) : base(xmlElement) {
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAManageNameIdResponse);
            }
        }

        /// <summary>
        /// The document is built with GetXml only on the first call and cached, so repeated signing
        /// or verification works on the same XML.
        /// </summary>
        protected override SignedXml CreateSignedXml() {
            if (ownerDocument == null) {
                var xmlElement = GetXml();
                ownerDocument = xmlElement.OwnerDocument;
            }

            return new NameIdMappingResponseSignedXml(ownerDocument);
        }

        public static bool IsValid(XmlElement xmlElement) {
            return xmlElement.LocalName.Equals("ManageNameIDResponse") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument) {
            var xmlElement = xmlDocument.CreateElement("samlp", "ManageNameIDResponse", "urn:oasis:names:tc:SAML:2.0:protocol");
            // UpdateXml from the base class fills in the whole content, because this type adds no
            // children of its own.
            UpdateXml(xmlElement);
            return xmlElement;
        }
    }
}
