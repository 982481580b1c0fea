/*
 * Maps the metadata ContactPerson element. All field reading and writing is done by ContactType.
 * This class only checks the element's name and namespace when reading, and picks the element name
 * when writing.
 */
using System;
using System.Xml;



namespace Quatezo.Saml2.Metadata
{
    public class ContactPerson : ContactType
    {
        public ContactPerson()
        {
        }
        public ContactPerson(XmlElement xmlElement)
            : base(xmlElement)
        {
            // The base has already copied the fields when this check runs. A wrong element still
            // ends in a SamlException.
            if (!IsValid(xmlElement))
            {
                throw new Quatezo.Saml.SamlException(Quatezo.Saml.SamlExceptionStatus.XmlIsNotAContactPerson);
            }
        }
        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("ContactPerson") &&
                xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("md", "ContactPerson",
                "urn:oasis:names:tc:SAML:2.0:metadata");
            // The element is created first so that the base can reach OwnerDocument when it
            // appends child elements.
            base.UpdateXml(xmlElement);
            return xmlElement;
        }
    }
}
