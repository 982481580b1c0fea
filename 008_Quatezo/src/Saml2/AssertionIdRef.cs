/*
 * Wraps a SAML 2.0 AssertionIDRef element, whose text is an assertion identifier, reading that
 * text from XML and writing it back as a single text node.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class AssertionIdRef : SamlObject
    {
        private string m_reference;

        public AssertionIdRef()
            : base(null)
            {
        }

        public AssertionIdRef(string reference) : base(null)
        {
            m_reference = reference;
        }

        public AssertionIdRef(XmlElement xmlElement) : base(xmlElement)
        {
            // A wrong element name or namespace throws XmlIsNotAnAssertionIdRef.
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAssertionIdRef);
            }

            // InnerText joins all descendant text without trimming, so surrounding whitespace
            // becomes part of the reference.
            m_reference = xmlElement.InnerText;
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("AssertionIDRef") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("saml", "AssertionIDRef", "urn:oasis:names:tc:SAML:2.0:assertion");
            xmlElement.AppendChild(xmlDocument.CreateTextNode(m_reference));
            return xmlElement;
        }

        public string Reference
        {
            get { return m_reference; }
            set { m_reference = value; }
        }
    }
}
