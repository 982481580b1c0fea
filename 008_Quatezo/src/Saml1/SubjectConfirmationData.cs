/*
 * Holds SubjectConfirmationData as a plain string. The XML constructor takes the element's
 * InnerText once IsValid has matched the local name and assertion namespace, and GetXml writes it
 * back as a single text node under saml:SubjectConfirmationData.
 */
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    public class SubjectConfirmationData : SamlObject
    {
        private string data;

        public SubjectConfirmationData() : base(null)
        {
        }

        public SubjectConfirmationData(string data) : base(null)
        {
            this.data = data;
        }

        public SubjectConfirmationData(XmlElement xmlElement) : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotASubjectConfirmationData);
            }
            // Child markup is flattened, so an element holding nested XML round-trips as text
            // only.
            data = xmlElement.InnerText;
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            // Matching is ordinal and case-sensitive and ignores the prefix.
            return xmlElement.LocalName.Equals("SubjectConfirmationData") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("saml", "SubjectConfirmationData", "urn:oasis:names:tc:SAML:1.0:assertion");
            xmlElement.AppendChild(xmlDocument.CreateTextNode(data));
            return xmlElement;
        }

        public string Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
