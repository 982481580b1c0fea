using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    /// <summary>
    /// Represents a SAML &lt;SubjectConfirmationData /&gt; element.
    /// </summary>
    public class SubjectConfirmationData : SamlObject
    {
        private string address;
        private string inResponseTo;
        private XmlElement keyInfo;
        private DateTime notBefore;
        private DateTime notOnOrAfter;
        private string recipient;

        /// <summary>
        /// Initializes a new instance of the SubjectConfirmationData class.
        /// </summary>
        public SubjectConfirmationData()
            : base(null)
        {
            // MinValue and MaxValue mean "not set". GetXml leaves the matching attribute out when
            // a bound equals its sentinel.
            this.notBefore = DateTime.MinValue;
            this.notOnOrAfter = DateTime.MaxValue;
        }

        /// <summary>
        /// Initializes a new instance of the SubjectConfirmationData class.
        /// </summary>
        /// <param name="xmlElement">
        /// XmlElement that represents the SAML 2.0 &lt;SubjectConfirmationData /&gt; element.
        /// </param>
        public SubjectConfirmationData(XmlElement xmlElement)
            : base(xmlElement)
        {
            // The sentinels are set before parsing, so an attribute that is absent leaves its
            // bound open.
            this.notBefore = DateTime.MinValue;
            this.notOnOrAfter = DateTime.MaxValue;

            if (!SubjectConfirmationData.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotASubjectConfirmationData);
            }

            if (xmlElement.HasAttribute("NotBefore"))
            {
                notBefore = Utility.FromDateTimeString(xmlElement.GetAttribute("NotBefore"));
            }
            if (xmlElement.HasAttribute("NotOnOrAfter"))
            {
                notOnOrAfter = Utility.FromDateTimeString(xmlElement.GetAttribute("NotOnOrAfter"));
            }
            // These three attributes become "" when absent, and GetXml skips empty strings, so
            // absent attributes round-trip as absent.
            this.recipient = xmlElement.GetAttribute("Recipient");
            this.inResponseTo = xmlElement.GetAttribute("InResponseTo");
            this.address = xmlElement.GetAttribute("Address");

            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement)node;
                    // Only the last direct ds:KeyInfo child is kept, as a reference to the source
                    // element, not a copy.
                    if (IsValidKeyInfo(childElement))
                    {
                        this.keyInfo = childElement;
                    }
                }
            }
        }

        /// <summary>
        /// A KeyInfo element matches only in the XML Signature namespace.
        /// </summary>
        private static bool IsValidKeyInfo(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("KeyInfo")
                && xmlElement.NamespaceURI.Equals("http://www.w3.org/2000/09/xmldsig#");
        }

        /// <summary>
        /// Gets or sets the Address attribute in the &lt;SubjectConfirmationData /&gt; element.
        /// </summary>
        public string Address
        {
            get { return this.address; }
            set { this.address = value; }
        }

        /// <summary>
        /// Gets or sets the InResponseTo attribute in the &lt;SubjectConfirmationData /&gt; element.
        /// </summary>
        public string InResponseTo
        {
            get { return this.inResponseTo; }
            set { this.inResponseTo = value; }
        }

        /// <summary>
        /// Gets or sets the KeyInfo within the &lt;SubjectConfirmationData /&gt; element.
        /// </summary>
        public XmlElement KeyInfo
        {
            get { return this.keyInfo; }
            set { this.keyInfo = value; }
        }

        /// <summary>
        /// Gets or sets the NotBefore attribute in the &lt;SubjectConfirmationData /&gt; element.
        /// </summary>
        public DateTime NotBefore
        {
            get { return this.notBefore; }
            set { this.notBefore = value; }
        }

        /// <summary>
        /// Gets or sets the NotOnOrAfter attribute in the &lt;SubjectConfirmationData /&gt; element.
        /// </summary>
        public DateTime NotOnOrAfter
        {
            get { return this.notOnOrAfter; }
            set { this.notOnOrAfter = value; }
        }

        /// <summary>
        /// Gets or sets the Recipient attribute in the &lt;SubjectConfirmationData /&gt; element.
        /// </summary>
        public string Recipient
        {
            get { return this.recipient; }
            set { this.recipient = value; }
        }

        /// <summary>
        /// Returns a value indicating whether the XmlElement is a valid SAML 2.0 &lt;SubjectConfirmationData /&gt; element.
        /// </summary>
        /// <param name="xmlElement">Any XmlElement.</param>
        /// <returns>True when the XmlElement is a &lt;SubjectConfirmationData /&gt; element, false otherwise.</returns>
        public static new bool IsValid(XmlElement xmlElement)
        {
            return (xmlElement.LocalName.Equals("SubjectConfirmationData"))
                && (xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion"));
        }

        /// <summary>
        /// Returns this object as an XML element.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument to create the element in.</param>
        /// <returns>XmlElement that represents the SAML 2.0 &lt;SubjectConfirmationData /&gt; element.</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement root = xmlDocument.CreateElement("saml", "SubjectConfirmationData", "urn:oasis:names:tc:SAML:2.0:assertion");
            // A bound explicitly set to MinValue or MaxValue cannot be told apart from unset, and
            // is not written.
            if (notBefore != DateTime.MinValue)
            {
                root.SetAttribute("NotBefore", Utility.ToDateTimeString(notBefore));
            }
            if (notOnOrAfter != DateTime.MaxValue)
            {
                root.SetAttribute("NotOnOrAfter", Utility.ToDateTimeString(notOnOrAfter));
            }
            if (!string.IsNullOrEmpty(this.recipient))
            {
                root.SetAttribute("Recipient", this.recipient);
            }
            if (!string.IsNullOrEmpty(this.inResponseTo))
            {
                root.SetAttribute("InResponseTo", this.inResponseTo);
            }
            if (!string.IsNullOrEmpty(this.address))
            {
                root.SetAttribute("Address", this.address);
            }
            if (this.keyInfo != null)
            {
                // The stored KeyInfo is deep-imported, so the source element stays in its own
                // document.
                root.AppendChild(xmlDocument.ImportNode(this.keyInfo, true));
            }
            return root;
        }
    }
}
