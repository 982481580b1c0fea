/*
 * Represents a saml:NameID element in the SAML 2.0 assertion namespace, with NameIdType holding
 * the value and qualifiers and doing the shared reading and writing.
 */
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class NameId : NameIdType
    {
        public NameId()
        {
        }

        public NameId(string nameId) : base(nameId)
        {
        }

        public NameId(XmlElement xmlElement) : base(xmlElement)
        {
            // NameIdType has already been given the element when this name check runs.
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotANameIdentifier);
            }
        }

        public NameId(string nameId, string nameQualifier, string spNameQualifier, string format, string spProvidedId) 
            : base(nameId, nameQualifier, spNameQualifier, format, spProvidedId)
        {
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            // Case-sensitive match on local name NameID.
            return xmlElement.LocalName.Equals("NameID") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("saml", "NameID", "urn:oasis:names:tc:SAML:2.0:assertion");

            // UpdateXml from NameIdType fills in the element created above.
            this.UpdateXml(xmlElement);

            return xmlElement;
        }
    }
}
