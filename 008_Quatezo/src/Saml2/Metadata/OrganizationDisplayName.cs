/*
 * Wraps a single md:OrganizationDisplayName element as a LocalizedString, built from parsed XML or
 * from a value and language, and writes it back onto a new element.
 */
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2.Metadata
{
    public class OrganizationDisplayName : SamlObject
    {
        private LocalizedString name;

        /// <summary>
        /// Leaves the name null; set Name before calling GetXml, which dereferences it.
        /// </summary>
        public OrganizationDisplayName() : base(null)
        {
        }

        public OrganizationDisplayName(XmlElement xmlElement) : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnOrganizationDisplayName);
            }

            // The whole element is handed to LocalizedString once the name check has passed.
            this.name = new LocalizedString(xmlElement);
        }

        public OrganizationDisplayName(string name, string language) : base(null)
        {
            this.name = new LocalizedString(name, language);
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("OrganizationDisplayName") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("md", "OrganizationDisplayName", "urn:oasis:names:tc:SAML:2.0:metadata");

            // LocalizedString fills in the element created above, so this class controls only the
            // element name and namespace.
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
