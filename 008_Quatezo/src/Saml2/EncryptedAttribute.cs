/*
 * Wraps a SAML 2.0 EncryptedAttribute. The object is parsed from XML, assembled from existing
 * parts, or made by encrypting an Attribute's XML with a certificate. Unlike the assertion and ID
 * wrappers, Decrypt takes an explicit EncryptedKey and hands it to Utility.DecryptXml. Errors are
 * rethrown as SamlException with attribute-specific status codes.
 */
using System;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class EncryptedAttribute : EncryptedElementType
    {
        #region Constructors

        public EncryptedAttribute ()
        {
        }

        public EncryptedAttribute(XmlElement xmlElement) : base(xmlElement)
        {
            if (!EncryptedAttribute.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnEncryptedAttribute);
            }
        }

        public EncryptedAttribute(XmlElement encryptedData, XmlNodeList encryptedKeys) : base(encryptedData, encryptedKeys)
        {
        }

        /// <summary>
        /// The attribute is rendered into a new whitespace-preserving document before encryption;
        /// any failure becomes FailedToEncryptSamlAttribute.
        /// </summary>
        public EncryptedAttribute(Attribute samlAttribute, X509Certificate2 x509Certificate, EncryptionMethod dataEncryptionMethod)
        {
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.PreserveWhitespace = true;
                var xmlElement = samlAttribute.GetXml(xmlDocument);
                EncryptedData = Utility.EncryptXml(xmlElement, x509Certificate, dataEncryptionMethod);
            }
            catch (Exception exception)
            {
                throw new SamlException(exception, SamlExceptionStatus.FailedToEncryptSamlAttribute);
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// The encryptedKey is passed through unchanged; GetEncryptedKeyObjects on the base type is
        /// one way to get it from the parsed EncryptedKey children.
        /// </summary>
        public Attribute Decrypt(AsymmetricAlgorithm keyDecryptingKey, EncryptedKey encryptedKey, EncryptionMethod dataEncryptionMethod)
        {
            try
            {
                return new Attribute(Utility.DecryptXml(EncryptedData, encryptedKey, keyDecryptingKey, dataEncryptionMethod));
            }
            catch (Exception exception)
            {
                throw new SamlException(exception, SamlExceptionStatus.FailedToDecryptSamlAttribute);
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("EncryptedAttribute") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
        }

        /// <summary>
        /// Encrypted data and keys are imported under the new element by the base UpdateXml.
        /// </summary>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            var encryptedAttributeElement = xmlDocument.CreateElement("saml", "EncryptedAttribute", "urn:oasis:names:tc:SAML:2.0:assertion");
            UpdateXml(encryptedAttributeElement);
            return encryptedAttributeElement;
        }

        #endregion Public Methods
    }
}
