/*
 * Holds the child nodes of a samlp:Extensions element without interpreting them, and copies them
 * into a new Extensions element when written out.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class Extensions : SamlObject
    {
        // Elements
        private XmlNodeList data;

        public Extensions()
        {
        }

        public Extensions(XmlElement xmlElement) : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnExtensions);
            }

            // ChildNodes is a live list tied to the source element, so later changes to that
            // element show up here and in GetXml.
            this.data = xmlElement.ChildNodes;
        }

        /// <summary>
        /// Any node list can be supplied directly; null leaves GetXml producing an empty element.
        /// </summary>
        public Extensions(XmlNodeList data)
        {
            this.data = data;
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("Extensions") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            var element = xmlDocument.CreateElement("samlp", "Extensions", "urn:oasis:names:tc:SAML:2.0:protocol");

            if (data != null)
            {
                // The list may hold text or whitespace nodes, as the ChildNodes stored by the
                // XML constructor can, so each entry is taken as a plain node.
                foreach (XmlNode dataElement in data)
                {
                    // Each node is deep-imported into the target document, which leaves the source
                    // document untouched.
                    element.AppendChild(element.OwnerDocument.ImportNode(dataElement, true));
                }
            }
            
            return element;
        }

        public XmlNodeList Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
