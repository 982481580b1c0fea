/*
 * Wraps a SAML 2.0 EncryptedID. The object is parsed from XML, built from existing encrypted
 * parts, or made by encrypting a NameId's XML with a certificate. Decrypt passes no EncryptedKey
 * to Utility.DecryptXml and builds a NameId from the result. Encryption and decryption failures
 * are rethrown as SamlException with ID-specific status codes.
 */
using System;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class EncryptedId : EncryptedElementType
    {
        #region Constructors

        public EncryptedId ()
        {
        }

        public EncryptedId(XmlElement xmlElement) : base(xmlElement)
        {
            if (!EncryptedId.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnEncryptedId);
            }
        }

        public EncryptedId(XmlElement encryptedData, XmlNodeList encryptedKeys) : base(encryptedData, encryptedKeys)
        {
        }

        /// <summary>
        /// The NameId is rendered into a fresh whitespace-preserving document, then encrypted; only
        /// EncryptedData is set.
        /// </summary>
        public EncryptedId(NameId nameId, X509Certificate2 x509Certificate, EncryptionMethod dataEncryptionMethod)
        {
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.PreserveWhitespace = true;
                var xmlElement = nameId.GetXml(xmlDocument);
                EncryptedData = Utility.EncryptXml(xmlElement, x509Certificate, dataEncryptionMethod);
            }
            catch (Exception exception)
            {
                throw new SamlException(exception, SamlExceptionStatus.FailedToEncryptId);
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// As with the assertion wrapper, null is passed for the EncryptedKey.
        /// </summary>
        public NameId Decrypt(AsymmetricAlgorithm keyDecryptingKey, EncryptionMethod dataEncryptionMethod)
        {
            try
            {
                return new NameId(Utility.DecryptXml(EncryptedData, null, keyDecryptingKey, dataEncryptionMethod));
            }
            catch (Exception exception)
            {
                throw new SamlException(exception, SamlExceptionStatus.FailedToDecryptId);
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            // The element name uses "ID" in capitals, so "EncryptedId" does not match.
            return (xmlElement.LocalName.Equals("EncryptedID") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion"));
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement encryptedIdElement = xmlDocument.CreateElement("saml", "EncryptedID", "urn:oasis:names:tc:SAML:2.0:assertion");
            UpdateXml(encryptedIdElement);
            return encryptedIdElement;
        }

        #endregion Public Methods
    }
}
