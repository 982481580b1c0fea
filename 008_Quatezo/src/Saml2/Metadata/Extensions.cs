/*
 * Holds the children of a metadata Extensions element as raw, unparsed XmlElements. The XML
 * constructor checks the element and collects its element children. GetXml writes deep copies of
 * them into a new md:Extensions element in the target document.
 */
using System;
using System.Collections.Generic;
using System.Xml;



namespace Quatezo.Saml2.Metadata
{
    public class Extensions : Saml.SamlObject
    {
        private readonly IList<XmlElement> elements;
        public Extensions() : base(null)
        {
            this.elements = new List<XmlElement>();
        }
        public Extensions(XmlElement xmlElement)
            : base(xmlElement)
        {
            this.elements = new List<XmlElement>();
            if (!IsValid(xmlElement))
            {
                throw new Quatezo.Saml.SamlException(Quatezo.Saml.SamlExceptionStatus.XmlIsNotAnExtensions);
            }
            // Only element children are kept; text and comments are dropped. GetXml writes none of
            // the source element's own attributes.
            foreach (XmlNode childNode in xmlElement.ChildNodes)
            {
                if (childNode is XmlElement)
                {
                    // The original nodes are stored, still attached to their source document, not
                    // copies.
                    this.elements.Add((XmlElement)childNode);
                }
            }
        }
        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("Extensions") &&
                xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement extensionsElement = xmlDocument.CreateElement("md", "Extensions",
                "urn:oasis:names:tc:SAML:2.0:metadata");
            foreach (XmlElement element in this.elements)
            {
                // ImportNode with deep set to true copies each stored element into xmlDocument, so
                // the stored elements stay unchanged and repeated calls work.
                extensionsElement.AppendChild(xmlDocument.ImportNode(element, true));
            }
            return extensionsElement;
        }
        /// <summary>
        /// Elements added here may come from any document, since GetXml imports them.
        /// </summary>
        public IList<XmlElement> Elements { get { return this.elements; } }
    }
}
