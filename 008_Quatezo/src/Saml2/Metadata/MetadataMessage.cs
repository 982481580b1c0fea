/*
 * Signable wrapper around a metadata element. It reads the ID attribute and the Signature child
 * from XML. CreateSignedXml builds the owner document once from GetXml, caches it in
 * ownerDocument, and signs through METASignedXml.
 */
using System;
using System.Xml;
using System.Security.Cryptography.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2.Metadata
{
    public class MetadataMessage : SignableSaml2Object
    {
        // Attributes
        private string id;

        public MetadataMessage(XmlElement xmlElement) : base(xmlElement)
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

        public override string Id
        {
            get { return id; }
            set { id = value; }
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected override SignedXml CreateSignedXml()
        {
            if (ownerDocument == null)
            {
                // Built only when no document is cached; later calls reuse ownerDocument.
                var xmlElement = GetXml();
                ownerDocument = xmlElement.OwnerDocument;
            }

            return new METASignedXml(ownerDocument);
        }
    }
}
