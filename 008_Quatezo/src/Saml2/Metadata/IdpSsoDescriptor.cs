/*
 * Models an IDPSSODescriptor from SAML 2.0 metadata, either empty for building or parsed from an
 * XmlElement, and writes it back out with GetXml. The base constructors receive the element first,
 * with SsoDescriptor collecting its shared services. This constructor then checks the element name
 * and gathers the identity-provider-specific services, profiles and attributes into lists. The
 * lists are exposed by reference, so callers add or remove entries directly, and GetXml serializes
 * them grouped by kind after the base content.
 */
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2.Metadata
{
    public class IdpSsoDescriptor : SsoDescriptor
    {
        private readonly IList<AssertionIdRequestService> assertionIdRequestServices;
        private readonly IList<AttributeProfile> attributeProfiles;
        private readonly IList<Attribute> attributes;
        private readonly IList<NameIdMappingService> nameIdMappingServices;
        private readonly IList<SingleSignOnService> singleSignOnServices;

        /// <summary>
        /// Defaults to false when WantAuthnRequestsSigned is absent from parsed XML or on a new
        /// instance.
        /// </summary>
        private bool wantAuthnRequestsSigned;

        /// <summary>
        /// The parameterless constructor yields an empty descriptor whose lists are ready to fill
        /// before GetXml.
        /// </summary>
        public IdpSsoDescriptor()
        {
            this.singleSignOnServices = new List<SingleSignOnService>();
            this.nameIdMappingServices = new List<NameIdMappingService>();
            this.assertionIdRequestServices = new List<AssertionIdRequestService>();
            this.attributeProfiles = new List<AttributeProfile>();
            this.attributes = new List<Attribute>();
        }

        public IdpSsoDescriptor(XmlElement xmlElement)
            : base(xmlElement)
        {
            this.singleSignOnServices = new List<SingleSignOnService>();
            this.nameIdMappingServices = new List<NameIdMappingService>();
            this.assertionIdRequestServices = new List<AssertionIdRequestService>();
            this.attributeProfiles = new List<AttributeProfile>();
            this.attributes = new List<Attribute>();

            // By the time this check runs, SsoDescriptor's constructor has already walked the
            // element, so a wrong element is rejected only after that parsing.
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnIdpSsoDescriptor);
            }

            if (xmlElement.HasAttribute("WantAuthnRequestsSigned"))
            {
                this.wantAuthnRequestsSigned = Utility.FromString(xmlElement.GetAttribute("WantAuthnRequestsSigned"));
            }

            // Only direct child elements are examined. Text, comments, and metadata children with
            // other local names, such as those SsoDescriptor collects, have no effect here.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement)node;
                    if (childElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata"))
                    {
                        if (childElement.LocalName.Equals("SingleSignOnService"))
                        {
                            this.singleSignOnServices.Add(new SingleSignOnService(childElement));
                        }
                        else if (childElement.LocalName.Equals("NameIDMappingService"))
                        {
                            this.nameIdMappingServices.Add(new NameIdMappingService(childElement));
                        }
                        else if (childElement.LocalName.Equals("AssertionIDRequestService"))
                        {
                            this.assertionIdRequestServices.Add(new AssertionIdRequestService(childElement));
                        }
                        else if (childElement.LocalName.Equals("AttributeProfile"))
                        {
                            this.attributeProfiles.Add(new AttributeProfile(childElement));
                        }
                    }
                    else if (Attribute.IsValid(childElement))
                    {
                        this.attributes.Add(new Attribute(childElement));
                    }
                    
                }
            }
        }

        /// <summary>
        /// Matches on local name IDPSSODescriptor in the SAML 2.0 metadata namespace; both string
        /// comparisons are ordinal and case-sensitive.
        /// </summary>
        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("IDPSSODescriptor") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("md", "IDPSSODescriptor", "urn:oasis:names:tc:SAML:2.0:metadata");

            // Base content goes first, so the inherited children precede everything appended
            // below.
            base.UpdateXml(xmlElement);

            // The attribute is always emitted, so parsed XML that omitted it comes back with an
            // explicit "false".
            xmlElement.SetAttribute("WantAuthnRequestsSigned", this.wantAuthnRequestsSigned ? "true" : "false");

            // Children are written grouped by kind in a fixed order, so interleaved input is
            // reordered on output: SingleSignOnService, NameIDMappingService,
            // AssertionIDRequestService, AttributeProfile, then attributes.
            foreach (SingleSignOnService singleSignOnService in this.singleSignOnServices)
            {
                xmlElement.AppendChild(singleSignOnService.GetXml(xmlDocument));
            }

            foreach (NameIdMappingService nameIdMappingService in this.nameIdMappingServices)
            {
                xmlElement.AppendChild(nameIdMappingService.GetXml(xmlDocument));
            }

            foreach (AssertionIdRequestService assertionIdRequestService in this.assertionIdRequestServices)
            {
                xmlElement.AppendChild(assertionIdRequestService.GetXml(xmlDocument));
            }

            foreach (AttributeProfile attributeProfile in this.attributeProfiles)
            {
                xmlElement.AppendChild(attributeProfile.GetXml(xmlDocument));
            }

            // KeyDescriptors are the base RoleDescriptor's list and are written by the base UpdateXml.
            foreach (Attribute attribute in this.attributes)
            {
                xmlElement.AppendChild(attribute.GetXml(xmlDocument));
            }

            return xmlElement;
        }

        /// <summary>
        /// Returns the live list; changes made through it appear in the next GetXml, and the same
        /// holds for the other list properties.
        /// </summary>
        public IList<AssertionIdRequestService> AssertionIdRequestServices
        {
            get
            {
                return this.assertionIdRequestServices;
            }
        }

        public IList<AttributeProfile> AttributeProfiles
        {
            get
            {
                return this.attributeProfiles;
            }
        }

        public IList<Attribute> Attributes
        {
            get
            {
                return this.attributes;
            }
        }

        public IList<NameIdMappingService> NameIdMappingServices
        {
            get
            {
                return this.nameIdMappingServices;
            }
        }

        public IList<SingleSignOnService> SingleSignOnServices
        {
            get
            {
                return this.singleSignOnServices;
            }
        }

        public bool WantAuthnRequestsSigned
        {
            get
            {
                return this.wantAuthnRequestsSigned;
            }
            set
            {
                this.wantAuthnRequestsSigned = value;
            }
        }
    }
}
