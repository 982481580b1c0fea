/*
 * Models a SAML 2.0 metadata RequestedAttribute: the attribute content handled by
 * AbstractAttribute plus an isRequired flag.
 */
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2.Metadata
{
    public class RequestedAttribute : AbstractAttribute
    {
        private bool isRequired;

        public RequestedAttribute()
        {
        }

        public RequestedAttribute(XmlElement xmlElement) : base(xmlElement)
        {
            // The AbstractAttribute constructor has already been given the element before this
            // name check.
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotARequestedAttribute);
            }

            // Without an isRequired attribute the flag stays false.
            if (xmlElement.HasAttribute("isRequired"))
            {
                this.isRequired = Utility.FromString(xmlElement.GetAttribute("isRequired"));
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("RequestedAttribute") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("md", "RequestedAttribute", "urn:oasis:names:tc:SAML:2.0:metadata");
            // isRequired is set before UpdateXml runs and is always written, so a parsed element
            // that omitted it serializes with isRequired="false".
            xmlElement.SetAttribute("isRequired", this.isRequired ? "true" : "false");
            // UpdateXml from AbstractAttribute adds the remaining content to the element created
            // here.
            this.UpdateXml(xmlElement);

            return xmlElement;
        }

        public bool IsRequired
        {
            get
            {
                return this.isRequired;
            }
            set
            {
                this.isRequired = value;
            }
        }
    }
}
