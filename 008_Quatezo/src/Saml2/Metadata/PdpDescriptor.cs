/*
 * Models a SAML 2.0 metadata PDPDescriptor, deriving from RoleDescriptor directly rather than from
 * SsoDescriptor. It therefore collects its own NameIDFormat children alongside AuthzService and
 * AssertionIDRequestService entries. The RoleDescriptor constructor receives the element first;
 * this constructor then validates the element name and fills its three lists. GetXml reverses the
 * process, writing base content first.
 */
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2.Metadata
{
    public class PdpDescriptor : RoleDescriptor
    {
        private readonly IList<AssertionIdRequestService> assertionIdRequestServices;
        private readonly IList<AuthzService> authzServices;
        private readonly IList<NameIdFormat> nameIdFormats;

        /// <summary>
        /// Creates an empty descriptor; fill the lists returned by the properties before calling
        /// GetXml.
        /// </summary>
        public PdpDescriptor()
        {
            this.authzServices = new List<AuthzService>();
            this.assertionIdRequestServices = new List<AssertionIdRequestService>();
            this.nameIdFormats = new List<NameIdFormat>();
        }

        public PdpDescriptor(XmlElement xmlElement) : base(xmlElement)
        {
            this.authzServices = new List<AuthzService>();
            this.assertionIdRequestServices = new List<AssertionIdRequestService>();
            this.nameIdFormats = new List<NameIdFormat>();

            // The base RoleDescriptor constructor has already been given the element before this
            // name check can reject it.
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAPdpDescriptor);
            }

            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement)node;
                    // Children outside the metadata namespace, and metadata children with other
                    // local names, are ignored here.
                    if (childElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata"))
                    {
                        if (childElement.LocalName.Equals("AuthzService"))
                        {
                            this.authzServices.Add(new AuthzService(childElement));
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
        /// Requires local name PDPDescriptor, in capitals as shown, in the SAML 2.0 metadata
        /// namespace; the comparison is case-sensitive.
        /// </summary>
        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("PDPDescriptor") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("md", "PDPDescriptor", "urn:oasis:names:tc:SAML:2.0:metadata");

            // RoleDescriptor content is appended first, so it precedes the PDP-specific children
            // written below.
            base.UpdateXml(xmlElement);

            // Children come out grouped as AuthzService, AssertionIDRequestService, NameIDFormat,
            // regardless of the order they were parsed in.
            foreach (AuthzService authzService in this.authzServices)
            {
                xmlElement.AppendChild(authzService.GetXml(xmlDocument));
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
        /// These properties hand out the live readonly-field lists; there are no setters, so edit
        /// the lists in place.
        /// </summary>
        public IList<AssertionIdRequestService> AssertionIdRequestServices
        {
            get
            {
                return this.assertionIdRequestServices;
            }
        }

        public IList<AuthzService> AuthzServices
        {
            get
            {
                return this.authzServices;
            }
        }

        public IList<NameIdFormat> NameIdFormats
        {
            get
            {
                return this.nameIdFormats;
            }
        }
    }
}
