/*
 * Wraps a SAML 2.0 AssertionURIRef element, whose text is an assertion URI, reading it from XML
 * and writing it back as a single text node; the type derives from Evidentiary.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class AssertionUriRef : Evidentiary
    {
        private string _assertionUri;

        public AssertionUriRef()
            : base(null)
            {
        }

        public AssertionUriRef(string reference) : base(null)
        {
            _assertionUri = reference;
        }

        public AssertionUriRef(XmlElement xmlElement)
            : base(xmlElement)
            {
            if (!IsValid(xmlElement)) {
                // A wrong element name or namespace is rejected with the same status that
                // AssertionIdRef uses.
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAssertionIdRef);
            }

            // InnerText joins all descendant text without trimming, so surrounding whitespace
            // stays in the URI.
            _assertionUri = xmlElement.InnerText;
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("AssertionURIRef") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("saml", "AssertionURIRef", "urn:oasis:names:tc:SAML:2.0:assertion");
            xmlElement.AppendChild(xmlDocument.CreateTextNode(_assertionUri));
            return xmlElement;
        }

        public string AssertionUri
        {
            get { return _assertionUri; }
            set { _assertionUri = value; }
        }
    }
}
