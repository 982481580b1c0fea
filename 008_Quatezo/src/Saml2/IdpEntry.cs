/*
 * Models a samlp:IDPEntry with optional ProviderID, Name and Loc attributes. It reads whichever
 * attributes are present and writes back only the non-empty ones.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class IdpEntry : SamlObject
    {
        private string location;
        private string ProviderName;
        private string providerId;

        public IdpEntry() : base()
        {
        }

        public IdpEntry(XmlElement xmlElement) : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnIdpEntry);
            }

            // A missing attribute leaves its field null, and the matching property then returns
            // null.
            if (xmlElement.HasAttribute("ProviderID"))
            {
                providerId = xmlElement.GetAttribute("ProviderID");
            }

            if (xmlElement.HasAttribute("Name"))
            {
                ProviderName = xmlElement.GetAttribute("Name");
            }

            if (xmlElement.HasAttribute("Loc"))
            {
                this.location = xmlElement.GetAttribute("Loc");
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("IDPEntry") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            var element = xmlDocument.CreateElement("samlp", "IDPEntry", "urn:oasis:names:tc:SAML:2.0:protocol");
            // Null and empty values are both omitted, so a Name set to "" disappears on output;
            // attributes are written in the order ProviderID, Name, Loc.
            if (!string.IsNullOrEmpty(providerId))
            {
                element.SetAttribute("ProviderID", providerId);
            }

            if (!string.IsNullOrEmpty(ProviderName))
            {
                element.SetAttribute("Name", ProviderName);
            }

            if (!string.IsNullOrEmpty(this.location))
            {
                element.SetAttribute("Loc", this.location);
            }

            return element;
        }

        public string Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        public string Name
        {
            get { return ProviderName; }
            set { ProviderName = value; }
        }

        public string ProviderId
        {
            get { return providerId; }
            set { providerId = value; }
        }
    }
}
