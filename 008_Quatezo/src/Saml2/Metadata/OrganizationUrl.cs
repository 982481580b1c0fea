/*
 * Wraps a single md:OrganizationURL element as a LocalizedString, parsed from XML or built from a
 * URI and language, and writes it back on serialization.
 */
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2.Metadata
{
    public class OrganizationUrl : SamlObject
    {
        private LocalizedString url;

        /// <summary>
        /// Url is null after this constructor, and GetXml dereferences it, so assign Url before
        /// serializing.
        /// </summary>
        public OrganizationUrl() : base(null)
        {
        }

        public OrganizationUrl(XmlElement xmlElement) : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnOrganizationUrl);
            }

            this.url = new LocalizedString(xmlElement);
        }

        public OrganizationUrl(string uri, string language) : base(null)
        {
            this.url = new LocalizedString(uri, language);
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            // The XML local name is OrganizationURL with URL in capitals. Matching is
            // case-sensitive, so the name must stay identical here and in GetXml.
            return xmlElement.LocalName.Equals("OrganizationURL") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("md", "OrganizationURL", "urn:oasis:names:tc:SAML:2.0:metadata");

            this.url.SetXml(xmlElement);

            return xmlElement;
        }

        public LocalizedString Url
        {
            get
            {
                return this.url;
            }
            set
            {
                this.url = value;
            }
        }
    }
}
