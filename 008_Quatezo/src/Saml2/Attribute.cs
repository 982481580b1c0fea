/*
 * Concrete saml:Attribute element built on AbstractAttribute, which does all the parsing and
 * writing of names and values; this class only adds the element-name check and creates the
 * element.
 */
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class Attribute : AbstractAttribute
    {
        public Attribute()
            : base()
            {
        }

        public Attribute(XmlElement xmlElement)
            : base(xmlElement)
            {
            // The base constructor has already parsed the element's names and values before this
            // check rejects a wrong element.
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttribute);
            }
        }

        public Attribute(string name, string nameFormat, string friendlyName)
            : base(name, nameFormat, friendlyName)
        {
        }

        public Attribute(string name, string nameFormat, string friendlyName, string attributeValue)
            : base(name, nameFormat, friendlyName, attributeValue)
        {
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("Attribute") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("saml", "Attribute", "urn:oasis:names:tc:SAML:2.0:assertion");
            // UpdateXml fills in the naming attributes and the value children on the new element.
            UpdateXml(xmlElement);
            return xmlElement;
        }
    }
}
