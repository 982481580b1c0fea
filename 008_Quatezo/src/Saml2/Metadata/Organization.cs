/*
 * Models a SAML 2.0 metadata Organization, with an optional Extensions block and lists of names,
 * display names and URLs. Each of these parts is a wrapper type validated by its own IsValid. The
 * parsing constructor dispatches each direct child element to the first type whose IsValid accepts
 * it. GetXml writes the parts back in a fixed order.
 */
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2.Metadata
{
    public class Organization : SamlObject
    {
        private Extensions extensions;
        private readonly IList<OrganizationDisplayName> organizationDisplayNames;
        private readonly IList<OrganizationName> organizationNames;
        private readonly IList<OrganizationUrl> organizationUrls;

        /// <summary>
        /// An empty instance serializes to a bare md:Organization element until names, display
        /// names or URLs are added.
        /// </summary>
        public Organization() : base(null)
        {
            this.organizationNames = new List<OrganizationName>();
            this.organizationDisplayNames = new List<OrganizationDisplayName>();
            this.organizationUrls = new List<OrganizationUrl>();
        }

        public Organization(XmlElement xmlElement) : base(null)
        {
            this.organizationNames = new List<OrganizationName>();
            this.organizationDisplayNames = new List<OrganizationDisplayName>();
            this.organizationUrls = new List<OrganizationUrl>();
            
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnOrganization);
            }

            // Only direct child elements are considered, and an element that no type accepts is
            // skipped without error.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement)node;
                    // The checks run in this order and the first match wins; a second Extensions
                    // child replaces the first.
                    if (Extensions.IsValid(childElement))
                    {
                        this.extensions = new Extensions(childElement);
                    }
                    else if (OrganizationName.IsValid(childElement))
                    {
                        // Names, display names and URLs keep their document order within each
                        // list.
                        this.organizationNames.Add(new OrganizationName(childElement));
                    }
                    else if (OrganizationDisplayName.IsValid(childElement))
                    {
                        this.organizationDisplayNames.Add(new OrganizationDisplayName(childElement));
                    }
                    else if (OrganizationUrl.IsValid(childElement))
                    {
                        this.organizationUrls.Add(new OrganizationUrl(childElement));
                    }
                }
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("Organization") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("md", "Organization", "urn:oasis:names:tc:SAML:2.0:metadata");

            // Extensions is written only when set, and always first, ahead of the three localized
            // lists.
            if (this.extensions != null)
            {
                xmlElement.AppendChild(this.extensions.GetXml(xmlDocument));
            }

            // Lists are emitted grouped in the order names, display names, URLs, so interleaved
            // input comes back regrouped.
            foreach (OrganizationName organizationName in this.organizationNames)
            {
                xmlElement.AppendChild(organizationName.GetXml(xmlDocument));
            }
            
            foreach (OrganizationDisplayName organizationDisplayName in this.organizationDisplayNames)
            {
                xmlElement.AppendChild(organizationDisplayName.GetXml(xmlDocument));
            }

            foreach (OrganizationUrl organizationUrl in this.organizationUrls)
            {
                xmlElement.AppendChild(organizationUrl.GetXml(xmlDocument));
            }

            return xmlElement;
        }

        public Extensions Extensions
        {
            get
            {
                return this.extensions;
            }
            // Assigning null drops the Extensions element from the next GetXml.
            set
            {
                this.extensions = value;
            }
        }

        /// <summary>
        /// The list properties return the live lists, so callers edit their contents in place;
        /// there is no setter to replace them.
        /// </summary>
        public IList<OrganizationDisplayName> OrganizationDisplayNames
        {
            get
            {
                return this.organizationDisplayNames;
            }
        }

        public IList<OrganizationName> OrganizationNames
        {
            get
            {
                return this.organizationNames;
            }
        }

        public IList<OrganizationUrl> OrganizationUrls
        {
            get
            {
                return this.organizationUrls;
            }
        }
    }
}
