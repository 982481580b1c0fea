/*
 * Models a SAML 2.0 metadata SPSSODescriptor on top of SsoDescriptor, adding two signing flags and
 * lists of assertion consumer and attribute consuming services. SsoDescriptor's constructor parses
 * the shared children first. This constructor then validates the element name and collects the
 * service-provider children. GetXml writes base content, then both flags, then the two lists.
 */
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2.Metadata
{
    public class SpSsoDescriptor : SsoDescriptor
    {
        /// <summary>
        /// These lists are not readonly because the list properties have setters; GetXml enumerates
        /// whatever list is assigned, so it must not be null.
        /// </summary>
        private IList<AssertionConsumerService> assertionConsumerServices;
        private IList<AttributeConsumingService> attributeConsumingServices;
        /// <summary>
        /// Both flags default to false when their attributes are absent.
        /// </summary>
        private bool authnRequestsSigned;
        private bool wantAssertionsSigned;

        /// <summary>
        /// New instances start with empty lists and both flags false.
        /// </summary>
        public SpSsoDescriptor()
        {
            this.assertionConsumerServices = new List<AssertionConsumerService>();
            this.attributeConsumingServices = new List<AttributeConsumingService>();
        }

        public SpSsoDescriptor(XmlElement xmlElement) : base(xmlElement)
        {
            this.assertionConsumerServices = new List<AssertionConsumerService>();
            this.attributeConsumingServices = new List<AttributeConsumingService>();

            // SsoDescriptor's constructor has already walked the element before this name check.
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnSpSsoDescriptor);
            }

            if (xmlElement.HasAttribute("AuthnRequestsSigned"))
            {
                this.authnRequestsSigned = Utility.FromString(xmlElement.GetAttribute("AuthnRequestsSigned"));
            }

            if (xmlElement.HasAttribute("WantAssertionsSigned"))
            {
                this.wantAssertionsSigned = Utility.FromString(xmlElement.GetAttribute("WantAssertionsSigned"));
            }

            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement)node;
                    // Only metadata-namespace children are considered. AssertionConsumerService is
                    // matched by local name and AttributeConsumingService by its own IsValid;
                    // anything else is skipped.
                    if (childElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata"))
                    {
                        if (childElement.LocalName.Equals("AssertionConsumerService"))
                        {
                            this.assertionConsumerServices.Add(new AssertionConsumerService(childElement));
                        }
                        else if (AttributeConsumingService.IsValid(childElement))
                        {
                            this.attributeConsumingServices.Add(new AttributeConsumingService(childElement));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requires local name SPSSODescriptor in the SAML 2.0 metadata namespace; the comparison
        /// is case-sensitive.
        /// </summary>
        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("SPSSODescriptor") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("md", "SPSSODescriptor", "urn:oasis:names:tc:SAML:2.0:metadata");

            base.UpdateXml(xmlElement);

            // Both flags are always written, so missing attributes on input come back as explicit
            // "false" values.
            xmlElement.SetAttribute("AuthnRequestsSigned", this.authnRequestsSigned ? "true" : "false");
            xmlElement.SetAttribute("WantAssertionsSigned", this.wantAssertionsSigned ? "true" : "false");

            // All AssertionConsumerService elements are appended before any
            // AttributeConsumingService, whatever their order in the parsed input.
            foreach (AssertionConsumerService acs in this.assertionConsumerServices)
            {
                xmlElement.AppendChild(acs.GetXml(xmlDocument));
            }

            foreach (AttributeConsumingService acs in this.attributeConsumingServices)
            {
                xmlElement.AppendChild(acs.GetXml(xmlDocument));
            }

            return xmlElement;
        }

        public IList<AssertionConsumerService> AssertionConsumerServices
        {
            get
            {
                return this.assertionConsumerServices;
            }
            // Replaces the list object itself; lists obtained earlier from the getter no longer
            // affect output.
            set
            {
                this.assertionConsumerServices = value;
            }
        }

        public IList<AttributeConsumingService> AttributeConsumingServices
        {
            get
            {
                return this.attributeConsumingServices;
            }
            set
            {
                this.attributeConsumingServices = value;
            }
        }

        public bool AuthnRequestsSigned
        {
            get
            {
                return this.authnRequestsSigned;
            }
            set
            {
                this.authnRequestsSigned = value;
            }
        }

        public bool WantAssertionsSigned
        {
            get
            {
                return this.wantAssertionsSigned;
            }
            set
            {
                this.wantAssertionsSigned = value;
            }
        }
    }
}
