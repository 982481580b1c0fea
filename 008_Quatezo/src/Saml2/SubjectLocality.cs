using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    /// <summary>
    /// Represents a SAML 2.0 &lt;SubjectLocality /&gt; element.
    /// </summary>
    public class SubjectLocality : SamlObject
    {
        private string address;
        private string dnsName;

        /// <summary>
        /// Initializes a new instance of the SubjectLocality class.
        /// </summary>
        public SubjectLocality()
            : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SubjectLocality class.
        /// </summary>
        /// <param name="xmlElement">XmlElement that represents the SAML 2.0 &lt;SubjectLocality /&gt; element.</param>
        public SubjectLocality(XmlElement xmlElement)
            : base(xmlElement)
        {
            if (!SubjectLocality.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotASubjectLocality);
            }

            // An absent attribute leaves the field null, not "". The null field is still skipped
            // when writing.
            if (xmlElement.HasAttribute("Address"))
            {
                this.address = xmlElement.GetAttribute("Address");
            }
            if (xmlElement.HasAttribute("DNSName"))
            {
                this.dnsName = xmlElement.GetAttribute("DNSName");
            }
        }

        /// <summary>
        /// Gets or sets the Address attribute in the &lt;SubjectLocality /&gt; element.
        /// </summary>
        public string Address
        {
            get { return this.address; }
            set { this.address = value; }
        }

        /// <summary>
        /// Gets or sets the DNSName attribute in the &lt;SubjectLocality /&gt; element.
        /// </summary>
        public string DnsName
        {
            get { return this.dnsName; }
            set { this.dnsName = value; }
        }

        /// <summary>
        /// Returns a value indicating whether the XmlElement is a valid SAML 2.0 &lt;SubjectLocality /&gt; element.
        /// </summary>
        /// <param name="xmlElement">Any XmlElement.</param>
        /// <returns>True when the XmlElement is a &lt;SubjectLocality /&gt; element, false otherwise.</returns>
        public static new bool IsValid(XmlElement xmlElement)
        {
            return (xmlElement.LocalName.Equals("SubjectLocality"))
                && (xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion"));
        }

        /// <summary>
        /// Returns this object as an XML element.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument to create the element in.</param>
        /// <returns>XmlElement that represents the SAML 2.0 &lt;SubjectLocality /&gt; element.</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement root = xmlDocument.CreateElement("saml", "SubjectLocality", "urn:oasis:names:tc:SAML:2.0:assertion");
            // Empty or null values are not written, so an object with no data becomes a bare
            // SubjectLocality element.
            if (!string.IsNullOrEmpty(this.address))
            {
                root.SetAttribute("Address", this.address);
            }
            if (!string.IsNullOrEmpty(this.dnsName))
            {
                root.SetAttribute("DNSName", this.dnsName);
            }
            return root;
        }
    }
}
