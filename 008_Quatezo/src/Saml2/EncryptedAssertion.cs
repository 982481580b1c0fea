/*
 * Wraps a SAML 2.0 EncryptedAssertion. The base type picks up EncryptedData and EncryptedKey
 * children when the object is parsed from XML. The encrypting constructors store only
 * EncryptedData, produced by Utility.EncryptXml from an Assertion or a raw element. Decrypt goes
 * through DecryptToXmlElement and wraps the result in an Assertion. Any failure in encryption or
 * decryption is rethrown as a SamlException carrying a status code, with the original exception
 * kept as the inner exception.
 */
using System;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class EncryptedAssertion : EncryptedElementType
    {
        #region Constructors

        public EncryptedAssertion ()
        {
        }

        /// <summary>
        /// The base constructor reads the encrypted children before this name check runs, so a
        /// wrong element is parsed first and then rejected.
        /// </summary>
        public EncryptedAssertion(XmlElement xmlElement) : base(xmlElement)
        {
            if (!EncryptedAssertion.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnEncryptedAssertion);
            }
        }

        public EncryptedAssertion(XmlElement encryptedData, XmlNodeList encryptedKeys) : base(encryptedData, encryptedKeys)
        {
        }


        /// <summary>
        /// Exceptions from building the assertion XML or from encrypting it are both rethrown as
        /// FailedToEncryptSamlAssertion.
        /// </summary>
        public EncryptedAssertion(Assertion samlAssertion, X509Certificate2 x509Certificate, EncryptionMethod dataEncryptionMethod)
        {
            try
            {
                var xmlElement = samlAssertion.GetXml();
                EncryptedData = Utility.EncryptXml(xmlElement, x509Certificate, dataEncryptionMethod);
            }
            catch (Exception exception)
            {
                throw new SamlException(exception, SamlExceptionStatus.FailedToEncryptSamlAssertion);
            }
        }


        /// <summary>
        /// Encrypts the element exactly as given, with no Assertion object built or checked first.
        /// </summary>
        public EncryptedAssertion(XmlElement samlAssertion, X509Certificate2 x509Certificate, EncryptionMethod dataEncryptionMethod)
        {
            try
            {
                EncryptedData = Utility.EncryptXml(samlAssertion, x509Certificate, dataEncryptionMethod);
            }
            catch (Exception exception)
            {
                throw new SamlException(exception, SamlExceptionStatus.FailedToEncryptSamlAssertion);
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// A failure inside DecryptToXmlElement is already a SamlException, so here it arrives
        /// wrapped a second time; failures in the Assertion constructor are wrapped only once.
        /// </summary>
        public Assertion Decrypt(AsymmetricAlgorithm keyDecryptingKey, EncryptionMethod dataEncryptionMethod)
        {
            try
            {
                return new Assertion(DecryptToXmlElement(keyDecryptingKey, dataEncryptionMethod));
            }
            catch (Exception exception)
            {
                throw new SamlException(exception, SamlExceptionStatus.FailedToDecryptSamlAssertion);
            }
        }

        /// <summary>
        /// Returns the decrypted element itself, for callers that need the raw XML rather than an
        /// Assertion object.
        /// </summary>
        public XmlElement DecryptToXmlElement( AsymmetricAlgorithm keyDecryptingKey, EncryptionMethod dataEncryptionMethod)
        {
            try
            {
                // No EncryptedKey is passed here, so finding the key is left to Utility.DecryptXml.
                return Utility.DecryptXml(EncryptedData, null, keyDecryptingKey, dataEncryptionMethod);
            }
            catch (Exception exception)
            {
                throw new SamlException(exception, SamlExceptionStatus.FailedToDecryptSamlAssertion);
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("EncryptedAssertion") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
        }

        /// <summary>
        /// Builds in a fresh document and makes the element its root, so the element's
        /// OwnerDocument is a complete document; PreserveWhitespace is set before any nodes are
        /// added.
        /// </summary>
        public XmlElement GetXml()
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.PreserveWhitespace = true;
            var encryptedAssertionElement = GetXml(xmlDocument);
            xmlDocument.AppendChild(encryptedAssertionElement);
            return encryptedAssertionElement;
        }

        /// <summary>
        /// UpdateXml copies the stored EncryptedData and EncryptedKey nodes into the target
        /// document under the new element.
        /// </summary>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            var encryptedAssertionElement = xmlDocument.CreateElement("saml", "EncryptedAssertion", "urn:oasis:names:tc:SAML:2.0:assertion");
            UpdateXml(encryptedAssertionElement);
            return encryptedAssertionElement;
        }

        #endregion Public Methods
    }
}
