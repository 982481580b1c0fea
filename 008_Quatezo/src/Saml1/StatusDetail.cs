/*
 * Wraps the protocol StatusDetail element as an opaque list of child elements. The XML constructor
 * checks the element's name and namespace with IsValid and keeps each child element as it is.
 * GetXml deep-copies those elements back under a new samlp:StatusDetail in the target document.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    public class StatusDetail : SamlObject
    {
        private IList<XmlElement> details;

        public StatusDetail() : base(null)
        {
            details = new List<XmlElement>();
        }

        public StatusDetail(XmlElement xmlElement) : base(xmlElement)
        {
            details = new List<XmlElement>();
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAStatusDetail);
            }
            // Only element children are kept; text, whitespace and comment nodes between them are
            // dropped, so they do not come back out of GetXml.
            foreach (XmlNode xmlNode in xmlElement.ChildNodes)
            {
                if (xmlNode is XmlElement)
                {
                    details.Add((XmlElement) xmlNode);
                }
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }
            return xmlElement.LocalName.Equals("StatusDetail") &&
                   xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:protocol");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            var xmlElement = xmlDocument.CreateElement("samlp", "StatusDetail", "urn:oasis:names:tc:SAML:1.0:protocol");
            foreach (var e in details)
            {
                // ImportNode copies each stored element into xmlDocument, because a stored element
                // may belong to the parsed source document and could not be appended there
                // directly.
                xmlElement.AppendChild(xmlDocument.ImportNode(e, true));
            }
            return xmlElement;
        }

        public IList<XmlElement> Details
        {
            get { return details; }
            set { details = value; }
        }
    }
}
