/*
 * Models a SAML 2.0 metadata KeyDescriptor, holding its use attribute, one ds:KeyInfo element and
 * any EncryptionMethod elements as raw XmlElements rather than parsed objects. Parsing keeps
 * references to the source child elements, and serialization deep-imports them into whichever
 * document is being built. KeyInfoObject turns the stored element into a
 * System.Security.Cryptography.Xml.KeyInfo on demand.
 */
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2.Metadata
{
    public class KeyDescriptor : Saml.SamlObject
    {
        private readonly IList<XmlElement> encryptionMethods;
        private XmlElement keyInfo;
        private string use;

        public KeyDescriptor()
            : base(null)
        {
            this.encryptionMethods = new List<XmlElement>();
        }

        public KeyDescriptor(XmlElement xmlElement)
            : base(xmlElement)
        {
            this.encryptionMethods = new List<XmlElement>();

            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAKeyDescriptor);
            }

            if (xmlElement.HasAttribute("use"))
            {
                // Left null when the attribute is absent, and GetXml then omits it again.
                this.use = xmlElement.GetAttribute("use");
            }

            // Children that are neither KeyInfo in the XML-DSig namespace nor EncryptionMethod in
            // the metadata namespace are ignored.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement)node;
                    if (IsValidKeyInfo(childElement))
                    {
                        // If several KeyInfo children occur, each overwrites the last, so only the
                        // final one is kept.
                        this.keyInfo = childElement;
                    }
                    else if (IsValidEncryptionMethod(childElement))
                    {
                        this.encryptionMethods.Add(childElement);
                    }
                }
            }
        }

        private static bool IsValidEncryptionMethod(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("EncryptionMethod") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        private static bool IsValidKeyInfo(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("KeyInfo") && xmlElement.NamespaceURI.Equals("http://www.w3.org/2000/09/xmldsig#");
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("KeyDescriptor") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public XmlElement GetXml()
        {
            // Builds into a fresh document and appends the result as its root, so the returned
            // element belongs to a document of its own rather than being left detached.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.PreserveWhitespace = true;

            XmlElement xmlElement = this.GetXml(xmlDocument);
            xmlDocument.AppendChild(xmlElement);

            return xmlElement;
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("md", "KeyDescriptor", "urn:oasis:names:tc:SAML:2.0:metadata");

            // An empty use string is treated like a missing one and is not written.
            if (!string.IsNullOrEmpty(this.use))
            {
                xmlElement.SetAttribute("use", this.use);
            }

            if (this.keyInfo != null)
            {
                // ImportNode with deep set copies the stored element and its subtree into the
                // target document; a node owned by another document cannot be appended directly.
                xmlElement.AppendChild(xmlDocument.ImportNode(this.keyInfo, true));
            }

            foreach (XmlElement encryptionMethod in this.encryptionMethods)
            {
                xmlElement.AppendChild(xmlDocument.ImportNode(encryptionMethod, true));
            }

            return xmlElement;
        }

        public IList<XmlElement> EncryptionMethods
        {
            get
            {
                return this.encryptionMethods;
            }
        }
        
        public XmlElement KeyInfo
        {
            get
            {
                return this.keyInfo;
            }
            set
            {
                this.keyInfo = value;
            }
        }

        public System.Security.Cryptography.Xml.KeyInfo KeyInfoObject
        {
            get
            {
                // Each read builds a new KeyInfo from the stored element, so KeyInfo must be set
                // first, and changes to the returned object do not flow back.
                var xmlKeyInfo = new System.Security.Cryptography.Xml.KeyInfo();
                xmlKeyInfo.LoadXml(this.keyInfo);
                return xmlKeyInfo;
            }
        }

        public string Use
        {
            get
            {
                return this.use;
            }
            set
            {
                this.use = value;
            }
        }
    }
}
