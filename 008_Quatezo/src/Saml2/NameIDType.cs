/*
 * Base for SAML name identifier elements: one text value plus NameQualifier, SPNameQualifier,
 * Format and SPProvidedID. Subclasses fill the fields from XML, a bare value or all five strings,
 * then call UpdateXml on the element they create. Empty and null attributes are treated alike and
 * left out on output.
 */
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public abstract class NameIdType : SamlObject
    {
        private string format;

        private string nameId;

        private string nameQualifier;

        private string spNameQualifier;

        private string spProvidedId;

        protected NameIdType()
        {
        }

        protected NameIdType(string nameId)
        {
            this.nameId = nameId;
        }

        /// <summary>
        /// GetAttribute returns an empty string for an absent attribute, so these fields become ""
        /// rather than null; UpdateXml still omits them, which keeps a round trip free of empty
        /// attributes.
        /// </summary>
        protected NameIdType(XmlElement xmlElement) : base(xmlElement)
        {
            this.nameId = xmlElement.InnerText;
            this.nameQualifier = xmlElement.GetAttribute("NameQualifier");
            this.spNameQualifier = xmlElement.GetAttribute("SPNameQualifier");
            this.format = xmlElement.GetAttribute("Format");
            this.spProvidedId = xmlElement.GetAttribute("SPProvidedID");
        }

        protected NameIdType(string nameId, string nameQualifier, string spNameQualifier, string format,
            string spProvidedId)
        {
            this.nameId = nameId;
            this.nameQualifier = nameQualifier;
            this.spNameQualifier = spNameQualifier;
            this.format = format;
            this.spProvidedId = spProvidedId;
        }

        /// <summary>
        /// Callers create the element first, then pass it here to have the value and attributes
        /// filled in.
        /// </summary>
        protected void UpdateXml(XmlElement xmlElement)
        {
            // The InnerText setter replaces any existing children with one escaped text node.
            xmlElement.InnerText = nameId;

            if (!string.IsNullOrEmpty(nameQualifier))
            {
                xmlElement.SetAttribute("NameQualifier", nameQualifier);
            }

            if (!string.IsNullOrEmpty(spNameQualifier))
            {
                xmlElement.SetAttribute("SPNameQualifier", spNameQualifier);
            }

            if (!string.IsNullOrEmpty(format))
            {
                xmlElement.SetAttribute("Format", format);
            }

            if (!string.IsNullOrEmpty(spProvidedId))
            {
                xmlElement.SetAttribute("SPProvidedID", spProvidedId);
            }
        }

        public string Format
        {
            get { return format; }
            set { format = value; }
        }

        public string NameIdentifier
        {
            get { return nameId; }
            set { nameId = value; }
        }

        public string NameQualifier
        {
            get { return nameQualifier; }
            set { nameQualifier = value; }
        }

        public string SpNameQualifier
        {
            get { return spNameQualifier; }
            set { spNameQualifier = value; }
        }

        public string SpProvidedId
        {
            get { return spProvidedId; }
            set { spProvidedId = value; }
        }
    }
}
