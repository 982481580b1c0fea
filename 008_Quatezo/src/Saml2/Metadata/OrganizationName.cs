/*
 * Wraps a single md:OrganizationName element as a LocalizedString, either parsed from XML or built
 * from a name and language, and serializes it back through that LocalizedString.
 */
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2.Metadata
{
    public class OrganizationName : SamlObject
    {
        private LocalizedString name;

        /// <summary>
        /// The name stays null here, and GetXml dereferences it, so Name must be assigned before
        /// serializing.
        /// </summary>
        public OrganizationName() : base(null)
        {
        }

        public OrganizationName(XmlElement xmlElement) : base(xmlElement)
        {
            // Elements with another local name or namespace are rejected with
            // XmlIsNotAnOrganizationName.
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnOrganizationName);
            }

            this.name = new LocalizedString(xmlElement);
        }

        public OrganizationName(string name, string language) : base(null)
        {
            this.name = new LocalizedString(name, language);
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("OrganizationName") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("md", "OrganizationName", "urn:oasis:names:tc:SAML:2.0:metadata");

            // LocalizedString writes its own content onto the element created just above.
            this.name.SetXml(xmlElement);

            return xmlElement;
        }

        public LocalizedString Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
    }
}
