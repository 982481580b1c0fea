/*
 * Reads and writes SAML 2.0 ManageNameIDRequest elements. The element constructor matches each
 * child against the identifier kinds it knows. GetXml writes the base request content first and
 * then each identifier that is set, in a fixed order. For signing, the element is serialized once
 * into a document that is cached and then reused.
 */
namespace Quatezo.Saml2 {
    using System;
    using System.Xml;
    using Quatezo.Saml;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;

    public class ManageNameIdRequest : RequestAbstractType {
        #region Fields

        /// <summary>
        /// Each of these five fields is optional and stays null until a matching child is parsed or
        /// the property is set.
        /// </summary>
        private EncryptedId _encryptedId;
        private Quatezo.Saml2.NameId _nameId;
        private NewEncryptedId _newEncryptedId;
        private NewId _newId;
        private Terminate _terminate;

        #endregion

        public ManageNameIdRequest() {}

        /// <summary>
        /// The first call builds the XML with GetXml and keeps its document in ownerDocument. Later
        /// calls wrap that same document, so a signature is computed over the XML that was already
        /// produced.
        /// </summary>
        protected override SignedXml CreateSignedXml() {
            if (ownerDocument == null) {
                var xmlElement = GetXml();
                ownerDocument = xmlElement.OwnerDocument;
            }

            return new NameIdMappingResponseSignedXml(ownerDocument);
        }

        public ManageNameIdRequest(XmlElement xmlElement) : base(xmlElement) {
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAManageNameIdRequest);
            }

            // Only element children are examined, and the first IsValid test that matches decides
            // the kind. A second child of the same kind replaces the earlier one, and children
            // that match no kind are skipped.
            foreach (XmlNode xmlNode in xmlElement.ChildNodes) {
                if (xmlNode is XmlElement) {
                    var element = (XmlElement)xmlNode;

                    if (NameId.IsValid(element)) {
                        _nameId = new NameId(element);
                    } else if (EncryptedId.IsValid(element)) {
                        _encryptedId = new EncryptedId(element);
                    } else if (NewId.IsValid(element)) {
                        _newId = new NewId(element);
                    } else if (NewEncryptedId.IsValid(element)) {
                        _newEncryptedId = new NewEncryptedId(element);
                    } else if (Terminate.IsValid(element)) {
                        _terminate = new Terminate(element);
                    }
                }
            }
        }

        public static bool IsValid(XmlElement xmlElement) {
            return xmlElement.LocalName.Equals("ManageNameIDRequest") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument) {
            var xmlElement = xmlDocument.CreateElement("samlp", "ManageNameIDRequest", "urn:oasis:names:tc:SAML:2.0:protocol");
            // The base request content is written first, so the identifier children follow it.
            base.UpdateXml(xmlElement);

            // Each non-null value is appended in this fixed order: NameId, EncryptedId, NewId,
            // NewEncryptedId, Terminate. This order holds no matter what order the children were
            // in when parsed.
            if (NameId != null) {
                xmlElement.AppendChild(NameId.GetXml(xmlDocument));
            }

            if (EncryptedId != null) {
                xmlElement.AppendChild(EncryptedId.GetXml(xmlDocument));
            }

            if (NewId != null) {
                xmlElement.AppendChild(NewId.GetXml(xmlDocument));
            }

            if (NewEncryptedId != null) {
                xmlElement.AppendChild(NewEncryptedId.GetXml(xmlDocument));
            }

            if (Terminate != null) {
                xmlElement.AppendChild(Terminate.GetXml(xmlDocument));
            }

            return xmlElement;
        }

        public EncryptedId EncryptedId {
            get {
                return _encryptedId;
            }
            set {
                _encryptedId = value;
            }
        }

        public NameId NameId {
            get {
                return _nameId;
            }
            set {
                _nameId = value;
            }
        }

        public NewEncryptedId NewEncryptedId {
            get {
                return _newEncryptedId;
            }
            set {
                _newEncryptedId = value;
            }
        }

        public NewId NewId {
            get {
                return _newId;
            }
            set {
                _newId = value;
            }
        }

        public Terminate Terminate {
            get {
                return _terminate;
            }
            set {
                _terminate = value;
            }
        }
    }
}
