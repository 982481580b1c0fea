/*
 * Holds the protocol StatusMessage as plain text: parsing takes the element's InnerText once
 * IsValid confirms the local name and namespace, and GetXml writes it back as one text node under
 * samlp:StatusMessage.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    public class StatusMessage : SamlObject
    {
        private string message;

        public StatusMessage() : base(null)
        {
        }

        public StatusMessage(string message) : base(null)
        {
            this.message = message;
        }

        public StatusMessage(XmlElement xmlElement) : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAStatusMessage);
            }
            // InnerText joins the text of all descendants, so any markup nested inside the message
            // is flattened into one string.
            message = xmlElement.InnerText;
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }
            // The check is ordinal and case-sensitive on local name and namespace URI and ignores
            // the prefix, so saml1p:StatusMessage matches but a lowercase statusmessage does not;
            // a null element throws instead of returning false.
            return xmlElement.LocalName.Equals("StatusMessage") &&
                   xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:protocol");
        }

        public override string ToString()
        {
            return message;
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }
            var xmlElement = xmlDocument.CreateElement("samlp", "StatusMessage", "urn:oasis:names:tc:SAML:1.0:protocol");
            xmlElement.AppendChild(xmlDocument.CreateTextNode(message));
            return xmlElement;
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }
    }
}
