/*
 * Holds what every metadata role descriptor shares: ID, validUntil, cacheDuration,
 * protocolSupportEnumeration and errorURL, plus signature, extensions, key descriptors,
 * organization and contact people. The element constructor reads these without checking the
 * element's name, which lets subclasses pass their own element types through it. Subclasses call
 * UpdateXml to write this shared content onto their own element and then append their own
 * children. GetXml here builds a plain RoleDescriptor element. Signing uses a METASignedXml over a
 * document built once and cached in ownerDocument.
 */
namespace Quatezo.Saml2.Metadata {
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using Quatezo.Saml;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;


    public class RoleDescriptor : SignableMetadataSaml2Object, ITimeBoundSamlObject, ICacheableSamlObject {
        #region Fields

        /// <summary>
        /// A null value means there is no cacheDuration attribute, and none is written.
        /// </summary>
        private Duration _cacheDuration;
        private readonly IList<ContactPerson> _contactPeople;
        private string _errorUrl;
        private Extensions _extensions;
        private string _id;
        private readonly IList<KeyDescriptor> _keyDescriptors;
        private Organization _organization;
        private string _protocolSupportEnumeration;
        /// <summary>
        /// DateTime.MaxValue stands for no validUntil. It keeps the attribute out of the XML and
        /// makes IsTimeValid return true.
        /// </summary>
        private DateTime _validUntil;


        #endregion

        /// <summary>
        /// GetXml is virtual, so for a subclass this caches that subclass's full element, not a
        /// bare RoleDescriptor.
        /// </summary>
        protected override SignedXml CreateSignedXml() {
            if (ownerDocument == null) {
                var xmlElement = GetXml();
                ownerDocument = xmlElement.OwnerDocument;
            }

            return new METASignedXml(ownerDocument);
        }

        /// <summary>RoleDescriptor constructor.</summary>
        public RoleDescriptor() : base(null) {
            // Both constructors set the sentinel and create the lists before any parsing, so the
            // getters never return null lists.
            _validUntil = DateTime.MaxValue;
            _keyDescriptors = new List<KeyDescriptor>();
            _contactPeople = new List<ContactPerson>();
        }

        public RoleDescriptor(XmlElement xmlElement) : base(xmlElement) {
            _validUntil = DateTime.MaxValue;
            _keyDescriptors = new List<KeyDescriptor>();
            _contactPeople = new List<ContactPerson>();

            // ID is read when present, even if empty, and UpdateXml writes it back whenever it is
            // not null.
            if (xmlElement.HasAttribute("ID")) {
                _id = xmlElement.GetAttribute("ID");
            }

            if (xmlElement.HasAttribute("validUntil")) {
                _validUntil = Utility.FromDateTimeString(xmlElement.GetAttribute("validUntil"));
            }

            if (xmlElement.HasAttribute("cacheDuration")) {
                _cacheDuration = new Duration(xmlElement.GetAttribute("cacheDuration"));
            }

            if (xmlElement.HasAttribute("protocolSupportEnumeration")) {
                 _protocolSupportEnumeration = xmlElement.GetAttribute("protocolSupportEnumeration");
            }

            if (xmlElement.HasAttribute("errorURL")) {
                 _errorUrl = xmlElement.GetAttribute("errorURL");
            }

            // Only element children are examined, in document order. Key descriptors and contact
            // people accumulate, while a later Organization or Extensions replaces an earlier one.
            foreach (XmlNode xmlNode in xmlElement.ChildNodes) {
                if (xmlNode is XmlElement) {
                    var element = (XmlElement)xmlNode;

                    // The signature element is kept as is, without parsing, so it can be copied
                    // back unchanged when the XML is written.
                    if (IsSignatureElement(element)) {
                        signature = element;
                    } else if (Extensions.IsValid(element)) {
                        _extensions = new Extensions(element);
                    } else if (KeyDescriptor.IsValid(element)) {
                        _keyDescriptors.Add(new KeyDescriptor(element));
                    } else if (Organization.IsValid(element)) {
                        _organization = new Organization(element);
                    } else if (ContactPerson.IsValid(element)) {
                        _contactPeople.Add(new ContactPerson(element));
                    }
                }
            }
        }

        public static bool IsValid(XmlElement xmlElement) {
            return xmlElement.LocalName.Equals("RoleDescriptor") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument) {
            var xmlElement = xmlDocument.CreateElement("md", "RoleDescriptor", "urn:oasis:names:tc:SAML:2.0:metadata");
            // UpdateXml is virtual, so a subclass override also runs when this base GetXml is
            // used.
            UpdateXml(xmlElement);
            return xmlElement;
        }

        /// <summary>
        /// Subclasses call this first on their own element so that the shared attributes and
        /// children come before the subclass's children.
        /// </summary>
        protected virtual void UpdateXml(XmlElement xmlElement) {
            // ID is skipped only when null, so an empty ID is written as ID="". By contrast,
            // protocolSupportEnumeration and errorURL below are skipped when empty as well.
            if (_id != null) {
                xmlElement.SetAttribute("ID", _id);
            }

            if (_validUntil != DateTime.MaxValue) {
                xmlElement.SetAttribute("validUntil", Utility.ToDateTimeString(_validUntil));
            }

            if (_cacheDuration != null) {
                xmlElement.SetAttribute("cacheDuration", _cacheDuration.ToString());
            }

            if (!String.IsNullOrEmpty(_protocolSupportEnumeration)) {
                xmlElement.SetAttribute("protocolSupportEnumeration", _protocolSupportEnumeration);
            }

            if (!String.IsNullOrEmpty(_errorUrl)) {
                xmlElement.SetAttribute("errorURL", _errorUrl);
            }

            // The stored signature belongs to the document it was parsed from, so a deep copy is
            // imported into the target document before it is appended.
            if (signature != null) {
                xmlElement.AppendChild(xmlElement.OwnerDocument.ImportNode(signature, true));
            }

            // Children are written in this order: signature, extensions, key descriptors,
            // organization, contact people.
            if (_extensions != null) {
                xmlElement.AppendChild(_extensions.GetXml(xmlElement.OwnerDocument));
            }

            foreach (var keyDescriptor in _keyDescriptors) {
                xmlElement.AppendChild(keyDescriptor.GetXml(xmlElement.OwnerDocument));
            }

            if (_organization != null) {
                xmlElement.AppendChild(_organization.GetXml(xmlElement.OwnerDocument));
            }

            foreach (var contactPerson in _contactPeople) {
                xmlElement.AppendChild(contactPerson.GetXml(xmlElement.OwnerDocument));
            }
        }


        public Duration CacheDuration {
            get {
                return _cacheDuration;
            }
            set {
                 _cacheDuration = value;
            }
        }

        /// <summary>
        /// There is no setter. Contacts and key descriptors are changed through the lists that the
        /// constructors created.
        /// </summary>
        public IList<ContactPerson> ContactPeople {
            get {
                return _contactPeople;
            }
        }
        
        public string ErrorUrl {
            get {
                return _errorUrl;
            }
            set {
                 _errorUrl = value;
            }
        }

        public Extensions Extensions {
            get {
                return _extensions;
            }
            set {
                _extensions = value;
            }
        }

        public override string Id {
            get {
                return _id;
            }
            set {
                _id = value;
            }
        }

        public IList<KeyDescriptor> KeyDescriptors {
            get {
                return _keyDescriptors;
            }
        }

        public Organization Organization {
            get {
                return _organization;
            }
            set {
                 _organization = value;
            }
        }

        public string ProtocolSupportEnumeration {
            get {
                return _protocolSupportEnumeration;
            }
            set {
                 _protocolSupportEnumeration = value;
            }
        }

        public DateTime ValidUntil {
            get {
                return _validUntil;
            }            
            set {
                 _validUntil = value;
            }
        }
        
        /// <summary>
        /// Compares the current UTC time with validUntil, which is read and written as UTC.
        /// </summary>
        public bool IsTimeValid() {
            // The comparison is strict, so the descriptor counts as expired at exactly validUntil.
            // With the MaxValue sentinel, the result is always true.
            return DateTime.UtcNow < _validUntil;
        }
    }
}
