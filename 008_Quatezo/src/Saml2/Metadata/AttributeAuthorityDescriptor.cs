/*
 * Represents a metadata AttributeAuthorityDescriptor on top of RoleDescriptor. The RoleDescriptor
 * constructor first reads the shared attributes and children, such as ID, validUntil, signature,
 * keys, organization and contacts. This constructor then walks the same children again to collect
 * attribute services, assertion ID request services, name ID formats, attribute profiles and SAML
 * attributes. GetXml calls base.UpdateXml so the shared content comes first, then appends each
 * list in a fixed order.
 */
namespace Quatezo.Saml2.Metadata {
    using System.Collections.Generic;
    using System.Xml;
    using Quatezo.Saml;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;

    public class AttributeAuthorityDescriptor : RoleDescriptor {
        #region Fields

        /// <summary>
        /// These five lists are created in both constructors and exposed through getters only, so
        /// callers work on them in place.
        /// </summary>
        private readonly IList<AssertionIdRequestService> _assertionIdRequestServices;
        private readonly IList<AttributeProfile> _attributeProfiles;
        private readonly IList<Attribute> _attributes;
        private readonly IList<AttributeService> _attributeServices;
        private readonly IList<NameIdFormat> _nameIdFormats;

        #endregion

        /// <summary>
        /// The parameterless RoleDescriptor constructor runs implicitly before this one, so
        /// validUntil starts at MaxValue and the base lists already exist.
        /// </summary>
        public AttributeAuthorityDescriptor() {
            _attributeServices = new List<AttributeService>();
            _assertionIdRequestServices = new List<AssertionIdRequestService>();
            _nameIdFormats = new List<NameIdFormat>();
            _attributeProfiles = new List<AttributeProfile>();
            _attributes= new List<Attribute>();
        }

        public AttributeAuthorityDescriptor(XmlElement xmlElement) : base(xmlElement) {
            _attributeServices = new List<AttributeService>();
            _assertionIdRequestServices = new List<AssertionIdRequestService>();
            _nameIdFormats = new List<NameIdFormat>();
            _attributeProfiles = new List<AttributeProfile>();
            _attributes= new List<Attribute>();

            // Base parsing has already run by this point. A name or namespace mismatch still
            // throws before the object can be used.
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAAttributeAuthorityDescriptor);
            }

            // Children that RoleDescriptor already handled, such as KeyDescriptor or Organization,
            // fall through every branch here and are not counted twice.
            foreach (XmlNode xmlNode in xmlElement.ChildNodes) {
                if (xmlNode is XmlElement) {
                    var element = (XmlElement)xmlNode;

                    // Services, formats and profiles are recognised only by local name inside the
                    // metadata namespace. Metadata children with any other local name are skipped.
                    if (element.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata")) {
                        if (element.LocalName.Equals("AttributeService")) {
                            _attributeServices.Add(new AttributeService(element));
                        } else if (element.LocalName.Equals("AssertionIDRequestService")) {
                            _assertionIdRequestServices.Add(new AssertionIdRequestService(element));
                        } else if (element.LocalName.Equals("NameIDFormat")) {
                            _nameIdFormats.Add(new NameIdFormat(element));
                        } else if (element.LocalName.Equals("AttributeProfile")) {
                           _attributeProfiles.Add(new AttributeProfile(element));
                        }
                    } else if (Saml2.Attribute.IsValid(element)) {
                        _attributes.Add(new Saml2.Attribute(element));
                    }
                }
            }
        }

        public static bool IsValid(XmlElement xmlElement) {
            return xmlElement.LocalName.Equals("AttributeAuthorityDescriptor") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument) {
            var xmlElement = xmlDocument.CreateElement("md", "AttributeAuthorityDescriptor", "urn:oasis:names:tc:SAML:2.0:metadata");
            // The base call writes ID, validUntil, cacheDuration, protocolSupportEnumeration,
            // errorURL, the signature, extensions, keys, organization and contacts. Everything
            // this class owns therefore comes after them.
            base.UpdateXml(xmlElement);

            // The output order is services, assertion ID request services, name ID formats,
            // attribute profiles, then attributes, whatever order the input children had.
            foreach (var attributeService in _attributeServices) {
                xmlElement.AppendChild(attributeService.GetXml(xmlDocument));
            }

            foreach (var assertionIdRequestService in _assertionIdRequestServices) {
                xmlElement.AppendChild(assertionIdRequestService.GetXml(xmlDocument));
            }

            foreach (var nameIdFormat in _nameIdFormats) {
                xmlElement.AppendChild(nameIdFormat.GetXml(xmlDocument));
            }

            foreach (var attributeProfile in _attributeProfiles) {
                xmlElement.AppendChild(attributeProfile.GetXml(xmlDocument));
            }

            foreach (var attribute in _attributes) {
                xmlElement.AppendChild(attribute.GetXml(xmlDocument));
            }

            return xmlElement;
        }

        public IList<AssertionIdRequestService> AssertionIdRequestServices {
            get {
                return _assertionIdRequestServices;
            }
        }

        public IList<AttributeProfile> AttributeProfiles {
            get {
                return _attributeProfiles;
            }
        }

        public IList<Saml2.Attribute> Attributes {
            get {
                return _attributes;
            }
        }

        public IList<AttributeService> AttributeServices {
            get {
                return _attributeServices;
            }
        }

        public IList<NameIdFormat> NameIdFormats {
            get {
                return _nameIdFormats;
            }
        }
    }
}
