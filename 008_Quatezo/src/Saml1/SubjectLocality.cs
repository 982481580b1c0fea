/*
 * Represents an assertion SubjectLocality through its two optional attributes, IPAddress and
 * DNSAddress, stored as strings. Parsing validates the element, then copies whichever of the
 * attributes exist. GetXml writes back only the ones that are non-null.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    public class SubjectLocality : SamlObject
    {
        private string dnsAddress;
        /// <summary>
        /// Maps to the IPAddress attribute, even though the property is named just Address.
        /// </summary>
        private string address;

        public SubjectLocality() : base(null)
        {
        }

        public SubjectLocality(XmlElement xmlElement) : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotASubjectLocality);
            }
            // HasAttribute is needed because GetAttribute returns an empty string for a missing
            // attribute. The check keeps an absent IPAddress as null, so GetXml omits it, while
            // IPAddress="" stays an empty string and is written back as an empty attribute.
            if (xmlElement.HasAttribute("IPAddress"))
            {
                address = xmlElement.GetAttribute("IPAddress");
            }
            if (xmlElement.HasAttribute("DNSAddress"))
            {
                dnsAddress = xmlElement.GetAttribute("DNSAddress");
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }
            return xmlElement.LocalName.Equals("SubjectLocality") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }
            XmlElement xmlElement = xmlDocument.CreateElement("saml", "SubjectLocality", "urn:oasis:names:tc:SAML:1.0:assertion");
            if (address != null)
            {
                xmlElement.SetAttribute("IPAddress", address);
            }
            if (dnsAddress != null)
            {
                xmlElement.SetAttribute("DNSAddress", dnsAddress);
            }
            return xmlElement;
        }

        public string DnsAddress
        {
            get { return dnsAddress; }
            set { dnsAddress = value; }
        }

        public string Address
        {
            get { return address; }
            set { address = value; }
        }
    }
}
