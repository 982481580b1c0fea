/*
 * Models a metadata AffiliationDescriptor, which names an owner and lists member entity IDs and
 * keys. The element constructor reads the optional attributes. It then walks the children, keeping
 * the signature element and sorting metadata-namespace children into extensions, members and key
 * descriptors. GetXml writes the attributes back only when they carry a value. It then appends the
 * signature, the extensions, one AffiliateMember per member, and the key descriptors, in that
 * order. Signing uses a METASignedXml over a document that is built once and cached.
 */
namespace Quatezo.Saml2.Metadata {
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using Quatezo.Saml;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;

    public class AffiliationDescriptor : SignableMetadataSaml2Object {
        #region Fields

        /// <summary>
        /// The list is created once in each constructor and exposed through Members. Callers add or
        /// remove entries on it directly.
        /// </summary>
        private readonly IList<EntityIdType> _members;
        private string _ownerId;
        private Duration _cacheDuration;
        private Extensions _extensions;
        private string _id;
        private readonly IList<KeyDescriptor> _keyDescriptors;
        /// <summary>
        /// DateTime.MaxValue marks that no validUntil was given. Both constructors start from it,
        /// and GetXml leaves the attribute out while it holds.
        /// </summary>
        private DateTime _validUntil;

        #endregion

        public AffiliationDescriptor() : base(null) {
            // The collections are created before anything else, so a descriptor made with no XML
            // is ready for callers to add entries.
            _validUntil = DateTime.MaxValue;
            _members = new List<EntityIdType>();
            _keyDescriptors = new List<KeyDescriptor>();
        }

        public AffiliationDescriptor(XmlElement xmlElement) : base(xmlElement) {
            _validUntil = DateTime.MaxValue;
            _members = new List<EntityIdType>();
            _keyDescriptors = new List<KeyDescriptor>();

            // The lists are set up before this check, but the object is never returned when the
            // check fails, because the exception propagates.
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAffiliationDescriptor);
            }

            if (xmlElement.HasAttribute("affiliationOwnerID")) {
                 _ownerId = xmlElement.GetAttribute("affiliationOwnerID");
            }

            if (xmlElement.HasAttribute("ID")) {
                _id = xmlElement.GetAttribute("ID");
            }

            // Without this attribute, ValidUntil stays MaxValue. For example, an input with no
            // validUntil is written back with no validUntil.
            if (xmlElement.HasAttribute("validUntil")) {
                _validUntil = Utility.FromDateTimeString(xmlElement.GetAttribute("validUntil"));
            }

            if (xmlElement.HasAttribute("cacheDuration")) {
                _cacheDuration = new Duration(xmlElement.GetAttribute("cacheDuration"));
            }

            foreach (XmlNode xmlNode in xmlElement.ChildNodes) {
                if (xmlNode is XmlElement) {
                    var element = (XmlElement)xmlNode;

                    // A signature element is kept as raw XML in the inherited signature field
                    // rather than parsed, so GetXml can import it unchanged.
                    if (IsSignatureElement(element)) {
                       signature = element;
                    } else if (element.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata")) {
                        if (Extensions.IsValid(element)) {
                            _extensions = new Extensions(element);
                        } else if (element.LocalName.Equals("AffiliateMember")) {
                            _members.Add(new EntityIdType(element.InnerText));
                        } else if (KeyDescriptor.IsValid(element)) {
                            _keyDescriptors.Add(new KeyDescriptor(element));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The first call serializes the descriptor and caches its document in ownerDocument. Later
        /// calls wrap that same document in a METASignedXml.
        /// </summary>
        protected override SignedXml CreateSignedXml() {
            if (ownerDocument == null) {
                var xmlElement = GetXml();
                ownerDocument = xmlElement.OwnerDocument;
            }

            return new METASignedXml(ownerDocument);
        }

        public static bool IsValid(XmlElement xmlElement) {
            return xmlElement.LocalName.Equals("AffiliationDescriptor") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument) {
            var xmlElement = xmlDocument.CreateElement("md", "AffiliationDescriptor", "urn:oasis:names:tc:SAML:2.0:metadata");

            if (!String.IsNullOrEmpty(_ownerId)) {
                xmlElement.SetAttribute("affiliationOwnerID", _ownerId);
            }

            if (!String.IsNullOrEmpty(_id)) {
                xmlElement.SetAttribute("ID", _id);
            }

            if (_validUntil != DateTime.MaxValue) {
                xmlElement.SetAttribute("validUntil", Utility.ToDateTimeString(_validUntil));
            }

            if (_cacheDuration != null) {
                xmlElement.SetAttribute("cacheDuration", _cacheDuration.ToString());
            }

            // ImportNode with deep set to true copies the stored signature, with all its
            // descendants, into the target document. The copy is needed because the stored element
            // belongs to the document it was parsed from.
            if (SignatureElement != null) {
                xmlElement.AppendChild(xmlDocument.ImportNode(SignatureElement, true));
            }

            if (_extensions != null) {
                xmlElement.AppendChild(_extensions.GetXml(xmlDocument));
            }

            foreach (var entityIdType in _members) {
                // xmlElement.OwnerDocument is the xmlDocument passed in, so each member element is
                // created in the same document as its parent.
                var affiliateMemberElement = xmlElement.OwnerDocument.CreateElement("md", "AffiliateMember", "urn:oasis:names:tc:SAML:2.0:metadata");
                affiliateMemberElement.AppendChild(xmlElement.OwnerDocument.CreateTextNode(entityIdType.ToString()));
                xmlElement.AppendChild(affiliateMemberElement);
            }

            // Key descriptors are always written after the members, whatever order they came in.
            foreach (var keyDescriptor in _keyDescriptors) {
                xmlElement.AppendChild(keyDescriptor.GetXml(xmlDocument));
            }

            return xmlElement;
        }

        public IList<EntityIdType> Members {
            get {
                return _members;
            }
        }

        public string OwnerId {
            get {
                return _ownerId;
            }
            set {
                 _ownerId = value;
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

        /// <summary>
        /// As with Members, there is no setter, so callers change the contents of this list rather
        /// than replace it.
        /// </summary>
        public IList<KeyDescriptor> KeyDescriptors {
            get {
                return _keyDescriptors;
            }
        }

        /// <summary>
        /// Setting this to DateTime.MaxValue leaves validUntil out of the XML.
        /// </summary>
        public DateTime ValidUntil {
            get {
                return _validUntil;
            }            
            set {
                 _validUntil = value;
            }
        }
    }
}
