/*
 * Holds the URI text of a samlp:GetComplete element and writes it back as a single text node.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class GetComplete : SamlObject
    {
        // Attributes
        private string uri;

        public GetComplete() : base()
        {
        }

        public GetComplete(string uri) : base()
        {
            this.uri = uri;
        }

        public GetComplete(XmlElement xmlElement) : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAGetComplete);
            }

            // InnerText joins the text of every descendant, so nested markup would be flattened
            // into the stored URI.
            this.uri = xmlElement.InnerText;
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("GetComplete") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        public override string ToString()
        {
            // Returns the raw URI, which is null after the parameterless constructor.
            return uri;
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            var element = xmlDocument.CreateElement("samlp", "GetComplete", "urn:oasis:names:tc:SAML:2.0:protocol");
            // Characters such as & and < in the URI are escaped by the text node on output.
            element.AppendChild(xmlDocument.CreateTextNode(uri));
            return element;
        }

        public string Uri
        {
            get { return uri; }
            set { uri = value; }
        }
    }
}
