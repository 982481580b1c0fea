/*
 * Holds the contact fields shared by metadata contact elements and moves them between XML and
 * properties. The XML constructor reads the contactType attribute, any Extensions child, and the
 * metadata-namespace Company, GivenName, SurName, EmailAddress and TelephoneNumber children.
 * Subclasses create their own element and call UpdateXml, which writes the same fields back in a
 * fixed order.
 */
using System;
using System.Collections.Generic;
using System.Xml;



namespace Quatezo.Saml2.Metadata
{
    public abstract class ContactType : Quatezo.Saml.SamlObject
    {
        /// <summary>
        /// These are the expected contactType values. Nothing here enforces them, and Type accepts
        /// any string.
        /// </summary>
        public const string Administrative = "administrative";
        public const string Billing = "billing";
        public const string Other = "other";
        public const string Support = "support";
        public const string Technical = "technical";
        private string company;
        /// <summary>
        /// Stays null when the attribute is absent, because of the HasAttribute check below.
        /// GetAttribute alone would return an empty string instead.
        /// </summary>
        private string contactType;
        private readonly IList<string> emailAddresses;
        private Extensions extensions;
        private string givenName;
        private string surname;
        private readonly IList<string> telephoneNumbers;
        /// <summary>
        /// No source element exists for a contact built in code, so null is passed to the base.
        /// </summary>
        protected ContactType()
            : base(null)
        {
            this.emailAddresses = new List<string>();
            this.telephoneNumbers = new List<string>();
        }
        protected ContactType(XmlElement xmlElement)
            : base(xmlElement)
        {
            this.emailAddresses = new List<string>();
            this.telephoneNumbers = new List<string>();
            if (xmlElement.HasAttribute("contactType"))
            {
                this.contactType = xmlElement.GetAttribute("contactType");
            }
            // A repeated Company, GivenName or SurName element overwrites the earlier value, so
            // the last one wins. Repeated EmailAddress and TelephoneNumber elements are all kept,
            // in document order.
            foreach (XmlNode childNode in xmlElement.ChildNodes)
            {
                if (childNode is XmlElement)
                {
                    XmlElement childElement = (XmlElement)childNode;
                    // Extensions is tested before the name checks. A second Extensions child
                    // replaces the first.
                    if (Extensions.IsValid(childElement))
                    {
                        this.extensions = new Extensions(childElement);
                    }
                    else if (childElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata"))
                    {
                        if (childElement.LocalName.Equals("Company"))
                        {
                            this.company = childElement.InnerText;
                        }
                        else if (childElement.LocalName.Equals("GivenName"))
                        {
                            this.givenName = childElement.InnerText;
                        }
                        else if (childElement.LocalName.Equals("SurName"))
                        {
                            this.surname = childElement.InnerText;
                        }
                        else if (childElement.LocalName.Equals("EmailAddress"))
                        {
                            this.emailAddresses.Add(childElement.InnerText);
                        }
                        else if (childElement.LocalName.Equals("TelephoneNumber"))
                        {
                            this.telephoneNumbers.Add(childElement.InnerText);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Needs an element that belongs to a document, since every child is created through
        /// xmlElement.OwnerDocument. Output order is attribute, Extensions, Company, GivenName,
        /// SurName, email addresses, then telephone numbers.
        /// </summary>
        protected void UpdateXml(XmlElement xmlElement)
        {
            // An empty string is treated like null here, so a Type of "" is not written and reads
            // back as null.
            if (!string.IsNullOrEmpty(this.contactType))
            {
                xmlElement.SetAttribute("contactType", this.contactType);
            }
            if (this.extensions != null)
            {
                xmlElement.AppendChild(this.extensions.GetXml(xmlElement.OwnerDocument));
            }
            if (!string.IsNullOrEmpty(this.company))
            {
                XmlElement companyElement = xmlElement.OwnerDocument.CreateElement("md", "Company",
                    "urn:oasis:names:tc:SAML:2.0:metadata");
                companyElement.AppendChild(xmlElement.OwnerDocument.CreateTextNode(this.company));
                xmlElement.AppendChild(companyElement);
            }
            if (!string.IsNullOrEmpty(this.givenName))
            {
                XmlElement givenNameElement = xmlElement.OwnerDocument.CreateElement("md", "GivenName",
                    "urn:oasis:names:tc:SAML:2.0:metadata");
                givenNameElement.AppendChild(xmlElement.OwnerDocument.CreateTextNode(this.givenName));
                xmlElement.AppendChild(givenNameElement);
            }
            if (!string.IsNullOrEmpty(this.surname))
            {
                XmlElement surnameElement = xmlElement.OwnerDocument.CreateElement("md", "SurName",
                    "urn:oasis:names:tc:SAML:2.0:metadata");
                surnameElement.AppendChild(xmlElement.OwnerDocument.CreateTextNode(this.surname));
                xmlElement.AppendChild(surnameElement);
            }
            // List entries are not filtered, so an empty string in the list is still written as an
            // empty EmailAddress element. TelephoneNumber entries below are handled the same way.
            foreach (string emailAddress in this.emailAddresses)
            {
                XmlElement emailAddressElement = xmlElement.OwnerDocument.CreateElement("md", "EmailAddress",
                    "urn:oasis:names:tc:SAML:2.0:metadata");
                emailAddressElement.AppendChild(xmlElement.OwnerDocument.CreateTextNode(emailAddress));
                xmlElement.AppendChild(emailAddressElement);
            }
            foreach (string telephoneNumber in this.telephoneNumbers)
            {
                XmlElement telephoneNumberElement = xmlElement.OwnerDocument.CreateElement("md", "TelephoneNumber",
                    "urn:oasis:names:tc:SAML:2.0:metadata");
                telephoneNumberElement.AppendChild(xmlElement.OwnerDocument.CreateTextNode(telephoneNumber));
                xmlElement.AppendChild(telephoneNumberElement);
            }
        }
        public string Company { get { return this.company; } set { this.company = value; } }
        public string Type { get { return this.contactType; } set { this.contactType = value; } }
        /// <summary>
        /// These return the live lists, so changes made through them are seen by UpdateXml.
        /// </summary>
        public IList<string> EmailAddresses { get { return this.emailAddresses; } }
        public Extensions Extensions { get { return this.extensions; } set { this.extensions = value; } }
        public string GivenName { get { return this.givenName; } set { this.givenName = value; } }
        public string Surname { get { return this.surname; } set { this.surname = value; } }
        public IList<string> TelephoneNumbers { get { return this.telephoneNumbers; } }
    }
}
