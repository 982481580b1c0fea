/*
 * Holds one metadata AdditionalMetadataLocation: a URI given as the element's text, plus an
 * optional Namespace attribute. The element constructor reads both. GetXml writes them back under
 * the md prefix. It writes the attribute only when it is not empty.
 */
namespace Quatezo.Saml2.Metadata {
    using System;
    using System.Xml;
    using Quatezo.Saml;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;

    public class AdditionalMetadataLocation : SamlObject {
        #region Fields

        private string _uri;
        private string _xmlNamespace;

        #endregion

        public AdditionalMetadataLocation() : base(null) {}

        public AdditionalMetadataLocation(XmlElement xmlElement) : base(xmlElement) {
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAdditionalMetadataLocation);
            }

            // If the attribute is absent, XmlNamespace stays null. An attribute that is present
            // but empty is stored as the empty string.
            if (xmlElement.HasAttribute("Namespace")) {
                XmlNamespace = xmlElement.GetAttribute("Namespace");
            }

            // InnerText joins the text of every descendant, so nested markup inside the element
            // would be flattened into the URI.
            Uri = xmlElement.InnerText;
        }

        public AdditionalMetadataLocation(string xmlNamespace, string uri) : base(null) {
            XmlNamespace = xmlNamespace;
            Uri = uri;
        }

        public static bool IsValid(XmlElement xmlElement) {
            return xmlElement.LocalName.Equals("AdditionalMetadataLocation") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument) {
            var xmlElement = xmlDocument.CreateElement("md", "AdditionalMetadataLocation", "urn:oasis:names:tc:SAML:2.0:metadata");

            // Null and empty are treated the same here. An element read with Namespace="" is
            // therefore written back with no Namespace attribute.
            if (!String.IsNullOrEmpty(XmlNamespace)) {
                xmlElement.SetAttribute("Namespace", XmlNamespace);
            }

            xmlElement.AppendChild(xmlDocument.CreateTextNode(Uri));

            return xmlElement;
        }

        public string Uri {
            get {
                return _uri;
            }
            set {
                _uri = value;
            }
        }

        public string XmlNamespace {
            get {
                return _xmlNamespace;
            }
            set {
                _xmlNamespace = value;
            }
        }
    }
}
