/*
 * Generic signable wrapper around a SAML protocol message element. It reads the ID attribute and
 * the Signature child from XML. Signing goes through CreateSignedXml, which builds and caches the
 * owner document.
 */
using System;
using System.Xml;
using System.Security.Cryptography.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class ProtocolMessage : SignableSaml2Object
    {
        // Attributes
        private string id;

        public ProtocolMessage(XmlElement xmlElement) : base(xmlElement)
        {
            if (xmlElement.HasAttribute("ID"))
            {
                id = xmlElement.GetAttribute("ID");
            }

            // If several Signature children exist, the last one found is kept.
            foreach (var childNode in xmlElement.ChildNodes)
            {
                if (childNode is XmlElement)
                {
                    var childElement = (XmlElement)childNode;
                    if (SignableSamlObject.IsSignatureElement(childElement))
                    {
                        signature = childElement;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the source element had no ID attribute.
        /// </summary>
        public override string Id
        {
            get { return id; }
            set { id = value; }
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The document to sign is built lazily from GetXml() and cached in ownerDocument, so later calls
        /// sign that same document.
        /// </summary>
        protected override SignedXml CreateSignedXml()
        {
            if (ownerDocument == null)
            {
                var xmlElement = GetXml();
                ownerDocument = xmlElement.OwnerDocument;
            }

            // The same NameIdMappingResponseSignedXml type is used for every message this class
            // wraps.
            return new NameIdMappingResponseSignedXml(ownerDocument);
        }
    }
}
