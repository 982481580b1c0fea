/*
 * Reads and writes a SAML 2.0 metadata AuthnAuthorityDescriptor element. The XML constructor lets
 * the base role descriptor read the element, then checks its name and namespace. It then sorts the
 * metadata-namespace children into three lists: query services, assertion ID request services and
 * name ID formats. GetXml does the reverse: it creates a new element with the "md" prefix, lets
 * the base fill in its part, and appends the three lists in a fixed order. Children in other
 * namespaces, or with other local names, are not kept by this class.
 */
using System;
using System.Collections.Generic;
using System.Xml;



namespace Quatezo.Saml2.Metadata
{
    public class AuthnAuthorityDescriptor : RoleDescriptor
    {
        /// <summary>
        /// All three lists are created in both constructors and never replaced, so the properties
        /// below always return the same live list.
        /// </summary>
        private readonly IList<AssertionIdRequestService> assertionIdRequestServices;
        private readonly IList<AuthnQueryService> authnQueryServices;
        private readonly IList<NameIdFormat> nameIdFormats;
        public AuthnAuthorityDescriptor()
        {
            this.authnQueryServices = new List<AuthnQueryService>();
            this.assertionIdRequestServices = new List<AssertionIdRequestService>();
            this.nameIdFormats = new List<NameIdFormat>();
        }
        public AuthnAuthorityDescriptor(XmlElement xmlElement)
            : base(xmlElement)
        {
            this.authnQueryServices = new List<AuthnQueryService>();
            this.assertionIdRequestServices = new List<AssertionIdRequestService>();
            this.nameIdFormats = new List<NameIdFormat>();
            // This check runs only after the base constructor has already read the element, so a
            // wrong element can still reach the base code before this exception is thrown.
            if (!IsValid(xmlElement))
            {
                throw new Quatezo.Saml.SamlException(Quatezo.Saml.SamlExceptionStatus.XmlIsNotAnAuthenticatingAuthorityDescriptor);
            }
            // Only element nodes are looked at; text, whitespace and comments are skipped. Name
            // tests use ordinal, case-sensitive string.Equals, so "AssertionIDRequestService" must
            // match exactly, including the capital "ID".
            foreach (XmlNode childNode in xmlElement.ChildNodes)
            {
                if (childNode is XmlElement)
                {
                    XmlElement childElement = (XmlElement)childNode;
                    if (childElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata"))
                    {
                        if (childElement.LocalName.Equals("AuthnQueryService"))
                        {
                            this.authnQueryServices.Add(new AuthnQueryService(childElement));
                        }
                        else if (childElement.LocalName.Equals("AssertionIDRequestService"))
                        {
                            this.assertionIdRequestServices.Add(new AssertionIdRequestService(childElement));
                        }
                        else if (childElement.LocalName.Equals("NameIDFormat"))
                        {
                            this.nameIdFormats.Add(new NameIdFormat(childElement));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only the local name and namespace URI are compared, so any prefix is accepted. For
        /// example, "x:AuthnAuthorityDescriptor" passes if x maps to the metadata namespace.
        /// </summary>
        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("AuthnAuthorityDescriptor") &&
                xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("md", "AuthnAuthorityDescriptor",
                "urn:oasis:names:tc:SAML:2.0:metadata");
            // The base runs before any child is appended, so anything it appends comes before
            // these services. The output order is query services, then ID request services, then
            // name ID formats, whatever their order in the source.
            base.UpdateXml(xmlElement);
            foreach (AuthnQueryService authnQueryService in this.authnQueryServices)
            {
                xmlElement.AppendChild(authnQueryService.GetXml(xmlDocument));
            }
            foreach (AssertionIdRequestService assertionIdRequestService in this.assertionIdRequestServices)
            {
                xmlElement.AppendChild(assertionIdRequestService.GetXml(xmlDocument));
            }
            foreach (NameIdFormat nameIdFormat in this.nameIdFormats)
            {
                xmlElement.AppendChild(nameIdFormat.GetXml(xmlDocument));
            }
            return xmlElement;
        }
        /// <summary>
        /// Adding to or removing from these lists changes what the next GetXml call writes.
        /// </summary>
        public IList<AssertionIdRequestService> AssertionIdRequestServices { get { return this.assertionIdRequestServices; } }
        public IList<AuthnQueryService> AuthnQueryServices { get { return this.authnQueryServices; } }
        public IList<NameIdFormat> NameIdFormats { get { return this.nameIdFormats; } }
    }
}
