using System;
using System.Collections;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Quatezo.Saml2.Metadata;

namespace Quatezo.Saml
{
    /// <summary>
    ///     This is an abstract base class for all signable SAML objects.
    /// </summary>
    /// <remarks>
    ///     All the signed SAML objects are derived from this class. This derivation
    ///     model makes it easy for writing polymorphic code to handle SAML signautres.
    /// </remarks>
    public abstract class SignableSamlObject : SamlObject
    {
        #region Member variables and constructors

        /// <summary>
        ///     Creates a new instance of the <see cref="SignableSamlObject"/> class.
        /// </summary>
        /// <param name="element">The Xml element to use to initialize this object.</param>
        /// <remarks>
        ///     This is not public constructor. All the instantiations should be derived.
        /// </remarks>
        protected SignableSamlObject(XmlElement element) : base(element)
        {
        }

        /// <summary>
        ///     The signature element that is part of the signed SAML object
        /// </summary>
        internal XmlElement signature;

        #endregion

        #region Public methods and properties

        /// <summary>
        ///     Gets or sets the identifier of this signable SAML object. 
        /// </summary>
        /// <remarks>
        ///     This value must be a valid <c>NCName</c> as defined by the XML Schema specification.
        /// </remarks>
        public abstract string Id { get; set; }

        /// <summary>
        ///     Gets the Xml signature element.
        /// </summary>
        /// <value>    
        ///     <see cref="System.Xml.XmlElement"/> instance, if this object is signed, otherwise <b>null</b>.
        /// </value>
        public virtual XmlElement SignatureElement
        {
            get
            {
                return this.signature;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="SignableSamlObject"/>
        ///     is signed.
        /// </summary>
        /// <returns>
        ///     <b>true</b> if this <see cref="SignableSamlObject"/> is signed; otherwise <b>false</b>.
        /// </returns>
        public virtual bool IsSigned()
        {
            return (this.signature != null);
        }
        #endregion

        #region utility functions

        /// <summary>
        ///     Gets a value indicating whether the supplied XML element is a
        ///     Signature element.
        /// </summary>
        /// <param name="xmlElement">
        ///     The XML element to verify if it is a Signature element.
        /// </param>
        /// <returns>
        ///     <b>true</b> if the supplied <paramref name="xmlElement"/> represents a
        ///     Signature element; otherwise <b>false</b>.
        /// </returns>
        internal static bool IsSignatureElement(XmlElement xmlElement)
        {
            return xmlElement.LocalName == "Signature";
        }

        #endregion

        #region Object serialization.

        /// <summary>
        ///     Serializes the current object in a XmlDocument object.
        /// </summary>
        /// <returns>An XmlElement object for the signed SAML object.</returns>
        public XmlElement GetXml()
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            XmlElement xmlElement = GetXml(doc);
            doc.AppendChild(xmlElement);
            return xmlElement;
        }


        /// <summary>
        ///     Serializes the current instance to an base64 encoded string.
        /// </summary>
        /// <returns>
        ///     Base 64 encoded string of the current instance of signable SAML object.
        /// </returns>
        public string ToBase64String()
        {
            XmlElement xmlElement = GetXml();
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(xmlElement.OuterXml));
        }

        /// <summary>
        ///     Converts the current instance to an base64 encoded string.
        /// </summary>
        /// <param name="encoding">
        ///     The <see cref="System.Text.Encoding"/> to be used while creating base64 strings.
        /// </param>
        /// <returns>
        ///     Base 64 encoded string of the current instance of signable SAML object.
        /// </returns>
        public string ToBase64String(System.Text.Encoding encoding)
        {
            XmlElement xmlElement = GetXml();
            return Convert.ToBase64String(encoding.GetBytes(xmlElement.OuterXml));
        }
        #endregion

        #region Signature manipulation methods

        /// <summary>
        ///     Exports the XML signature portion of this SAML object to the specified element.
        /// </summary>
        /// <param name="xmlElement">The document where the XML signature will be appended.</param>
        public void ExportSignature(XmlElement xmlElement)
        {
            if (this.signature == null)
            {
                throw new SamlException(SamlExceptionStatus.SamlObjectIsNotSigned);
            }
            xmlElement.AppendChild(xmlElement.OwnerDocument.ImportNode(this.signature, true));
        }

        /// <summary>
        ///     Exports the XML signature portion of this SAML object to the specified document.
        /// </summary>
        /// <param name="document">The document where the XML signature will be appended.</param>
        public void ExportSignature(XmlDocument document)
        {
            ExportSignature(document.DocumentElement);
        }

        /// <summary>
        ///     Signs this SAML object using the provided certificate.
        /// </summary>
        /// <param name="x509Certificate">
        ///     The <see cref="X509Certificate2"/> to be used for signing.
        /// </param>
        public void Sign(X509Certificate2 x509Certificate)
        {
            Sign(x509Certificate.PrivateKey, x509Certificate, this.DefaultInclusiveNamespacesPrefixList);
        }

        /// <summary>
        ///     Signs this SAML object using the provided signing key.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key to sign the xml with. This key is used to verify signature with.
        /// </param>
        /// <exception cref="SamlException">
        ///     As <paramref name="signingKey"/> is NULL.
        /// </exception>
        public void Sign(AsymmetricAlgorithm signingKey)
        {
            Sign(signingKey, this.DefaultInclusiveNamespacesPrefixList);
        }

        /// <summary>
        ///     Signs the SAML object with the provided signing key and certificate.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key to sign the xml with. This key is used to verify signature with.
        /// </param>
        /// <param name="x509Certificate">The X509 Certificate.</param>
        /// <exception cref="SamlException">
        ///     As either <paramref name="signingKey"/> or <paramref name="x509Certificate"/> is NULL.
        /// </exception>
        public void Sign(AsymmetricAlgorithm signingKey, X509Certificate2 x509Certificate)
        {
            Sign(signingKey, x509Certificate, this.DefaultInclusiveNamespacesPrefixList);
        }

        /// <summary>
        ///     Signs the SAML object with the provided signing key and X509 certificates.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key to sign the xml with. This key is used to verify signature with.
        /// </param>
        /// <param name="x509Certificates">A collection of X509 Certificates.</param>
        /// <exception cref="SamlException">
        ///     As either <paramref name="signingKey"/> is <b>null</b>.
        /// </exception>
        public void Sign(AsymmetricAlgorithm signingKey, X509Certificate2Collection x509Certificates)
        {
            Sign(signingKey, x509Certificates, this.DefaultInclusiveNamespacesPrefixList);
        }

        /// <summary>
        ///     Signs this SAML object using the provided signing key and KeyInfo.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key to sign the xml with. This key is used to verify signature with.
        /// </param>
        /// <param name="keyInfo">The KeyInfo to be inserted into the signature XML.</param>
        /// <exception cref="SamlException">
        ///     When either <paramref name="signingKey"/> or <paramref name="keyInfo"/> is <b>null</b>.
        /// </exception>
        public void Sign(AsymmetricAlgorithm signingKey, KeyInfo keyInfo)
        {
            Sign(signingKey, keyInfo, DefaultInclusiveNamespacesPrefixList);
        }

        /// <summary>
        ///     Signs this SAML object using the provided signing key and KeyInfo.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key to sign the xml with. This key is used to verify signature with.
        /// </param>
        /// <param name="keyInfoX509Data">
        ///     The KeyInfoX509Data to be inserted into the signature XML.
        /// </param>
        /// <exception cref="SamlException">
        ///     When either <paramref name="signingKey"/> or <paramref name="keyInfoX509Data"/> is <b>null</b>.
        /// </exception>
        public void Sign(AsymmetricAlgorithm signingKey, KeyInfoX509Data keyInfoX509Data)
        {
            Sign(signingKey, keyInfoX509Data, DefaultInclusiveNamespacesPrefixList);
        }

        /// <summary>
        ///     Signs this SAML object using the provided signing key.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key to sign the xml with. This key is used to verify signature with.
        /// </param>
        /// <param name="inclusiveNamespacesPrefixList">
        ///     The list of namespaces prefixes that should be treated as inclusive namespaces during
        ///     c14n transformation.
        /// </param>
        /// <exception cref="SamlException">
        ///     As <paramref name="signingKey"/> is NULL.
        /// </exception>
        public void Sign(AsymmetricAlgorithm signingKey, string inclusiveNamespacesPrefixList)
        {
            SignedXml signedXml = CreateSignedXml();
            GenerateSignature(this.Id, signingKey, signedXml, inclusiveNamespacesPrefixList);
            this.signature = signedXml.GetXml();
        }

        /// <summary>
        ///     Signs the SAML object with the provided signing key and certificate.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key to sign the xml with. This key is used to verify signature with.
        /// </param>
        /// <param name="x509Certificate">The X509 Certificate.</param>
        /// <param name="inclusiveNamespacesPrefixList">
        ///     The list of namespaces prefixes that should be treated as inclusive namespaces 
        ///     during c14n transformation.
        /// </param>
        /// <exception cref="SamlException">
        ///     As either <paramref name="signingKey"/> or <paramref name="x509Certificate"/> is NULL.
        /// </exception>
        public void Sign(AsymmetricAlgorithm signingKey, X509Certificate2 x509Certificate, 
            string inclusiveNamespacesPrefixList)
        {
            SignedXml signedXml = CreateSignedXml();
            GenerateSignature(this.Id, signingKey, x509Certificate, signedXml, inclusiveNamespacesPrefixList);
            this.signature = signedXml.GetXml();
        }

        /// <summary>
        ///     Signs the SAML object with the provided signing key and X509 certificates.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key to sign the xml with. This key is used to verify signature with.
        /// </param>
        /// <param name="x509Certificates">A collection of X509 Certificates.</param>
        /// <param name="inclusiveNamespacesPrefixList">
        ///     The list of namespaces prefixes that should be treated as inclusive namespaces during c14n
        ///     transformation.
        /// </param>
        /// <exception cref="SamlException">
        ///     As either <paramref name="signingKey"/> is <b>null</b>.
        /// </exception>
        public void Sign(AsymmetricAlgorithm signingKey, X509Certificate2Collection x509Certificates, 
            string inclusiveNamespacesPrefixList)
        {
            SignedXml signedXml = CreateSignedXml();
            GenerateSignature(this.Id, signingKey, x509Certificates, signedXml, inclusiveNamespacesPrefixList);
            this.signature = signedXml.GetXml();
        }

        /// <summary>
        ///     Signs this SAML object using the provided signing key and KeyInfo.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key to sign the xml with. This key is used to verify signature with.
        /// </param>
        /// <param name="keyInfo">The KeyInfo to be inserted into the signature XML.</param>
        /// <param name="inclusiveNamespacesPrefixList">
        ///     The list of namespaces prefixes that should be treated as inclusive namespaces 
        ///     during c14n transformation.
        /// </param>
        /// <exception cref="SamlException">
        ///     When either <paramref name="signingKey"/> or <paramref name="keyInfo"/> is <b>null</b>.
        /// </exception>
        public void Sign(AsymmetricAlgorithm signingKey, KeyInfo keyInfo, string inclusiveNamespacesPrefixList)
        {
            SignedXml signedXml = CreateSignedXml();
            GenerateSignature(this.Id, signingKey, keyInfo, signedXml, inclusiveNamespacesPrefixList);
            this.signature = signedXml.GetXml();
        }

        /// <summary>
        ///     Signs this SAML object using the provided signing key and KeyInfo.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key to sign the xml with. This key is used to verify signature with.
        /// </param>
        /// <param name="keyInfoX509Data">
        ///     The KeyInfo to be inserted into the signature XML.
        /// </param>
        /// <param name="inclusiveNamespacesPrefixList">
        ///     The list of namespaces prefixes that should be treated as inclusive namespaces 
        ///     during c14n transformation.
        /// </param>
        /// <exception cref="SamlException">
        ///     When either <paramref name="signingKey"/> or <paramref name="keyInfoX509Data"/> is <b>null</b>.
        /// </exception>
        public void Sign(AsymmetricAlgorithm signingKey, KeyInfoX509Data keyInfoX509Data, 
            string inclusiveNamespacesPrefixList)
        {
            SignedXml signedXml = CreateSignedXml();
            GenerateSignature(this.Id, signingKey, keyInfoX509Data, signedXml, inclusiveNamespacesPrefixList);
            this.signature = signedXml.GetXml();
        }

        /// <summary>
        ///     Verifies the XML signature using the X.509 certificate embedded in the signature,
        ///     which must chain to a trusted root; a bare key embedded in the signature is not used.
        /// </summary>
        /// <returns>
        ///     <b>true</b> if the signature is verified; otherwise <b>false</b>.
        /// </returns>
        /// <remarks>
        ///     This method is primarily called on the receiving end of SAML messages.
        /// </remarks>
        /// <exception cref="SamlException">
        ///     Thrown if the signature could not be verified.
        /// </exception>
        public bool Validate()
        {
            SignedXml signedXml = CreateSignedXml();
            return Validate(signedXml);
        }

        /// <summary>
        /// Verifies the XML signature by using the provided <paramref name="signingKey"/>.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key with which the Xml signature is validated.
        ///     This should match the private key used for signing the Xml object.
        /// </param>
        /// <returns>
        ///     <b>true</b> if the signature is verified using the supplied
        ///     <paramref name="signingKey"/>; otherwise <b>false</b>.
        /// </returns>
        /// <remarks>
        ///     This method is primarily called on the receiving end of SAML messages.
        /// </remarks>
        /// <exception cref="SamlException">
        ///     Thrown if the signature is not verified with the supplied signing key.
        /// </exception>
        public bool Validate(AsymmetricAlgorithm signingKey)
        {
            SignedXml signedXml = CreateSignedXml();
            return Validate(signingKey, signedXml);
        }

        /// <summary>
        ///     Verifies the XML signature by using the provided <paramref name="x509Certificate"/>.
        /// </summary>
        /// <param name="x509Certificate">
        ///     X509 certificate with which the Xml signature is validated.
        ///     This should match the private key used for signing the Xml object.
        /// </param>
        /// <returns>
        ///     <b>true</b> if the signature is verified using the supplied
        ///     <paramref name="x509Certificate"/>; otherwise <b>false</b>.
        /// </returns>
        /// <remarks>
        ///     This method is primarily called on the receiving end of SAML messages.
        /// </remarks>
        /// <exception cref="SamlException">
        ///     Thrown if the signature is not verified with the supplied signing key.
        /// </exception>
        public bool Validate(X509Certificate2 x509Certificate)
        {
            SignedXml signedXml = CreateSignedXml();
            return Validate(x509Certificate, signedXml);
        }

        /// <summary>
        ///     Verifies the XML signature by using the provided <paramref name="keyInfo"/>.
        /// </summary>
        /// <param name="keyInfo">
        ///     KeyInfo with which the Xml signature is validated.
        ///     This should match the KeyInfo used for signing the Xml object.
        /// </param>
        /// <returns>
        ///     <b>true</b> if the signature is verified using the supplied
        ///     <paramref name="keyInfo"/>; otherwise <b>false</b>.
        /// </returns>
        /// <remarks>
        ///     This method is primarily called on the receiving end of SAML messages.
        /// </remarks>
        /// <exception cref="SamlException">
        ///     Thrown if the signature is not verified with the supplied signing key.
        /// </exception>
        public bool Validate(KeyInfo keyInfo)
        {
            SignedXml signedXml = CreateSignedXml();
            return Validate(keyInfo, signedXml);
        }

        /// <summary>
        ///     Verifies the XML signature by using the provided <paramref name="keyInfoX509Data"/>.
        /// </summary>
        /// <param name="keyInfoX509Data">
        ///     Key info with which the Xml signature is validated.
        ///     This should match the Key info used for signing the Xml object.
        /// </param>
        /// <returns>
        ///     <b>true</b> if the signature is verified using the supplied
        ///     <paramref name="keyInfoX509Data"/>; otherwise <b>false</b>.
        /// </returns>
        /// <remarks>
        ///     This method is primarily called on the receiving end of SAML messages.
        /// </remarks>
        /// <exception cref="SamlException">
        ///     Thrown if the signature is not verified with the supplied signing key.
        /// </exception>
        public bool Validate(KeyInfoX509Data keyInfoX509Data)
        {
            SignedXml signedXml = CreateSignedXml();
            return Validate(keyInfoX509Data, signedXml);
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="SignableSamlObject"/> can be verified with 
        ///     the key found in the supplied meta data.
        /// </summary>
        /// <param name="metaData">The meta data descriptor.</param>
        /// <returns>
        ///     <b>true</b> if this <see cref="SignableSamlObject"/> could be verified using the MetaData
        ///     containing the supplied <paramref name="metaData"/>; otherwise <b>false</b>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        ///     Thrown if <paramref name="metaData"/> is NULL.
        /// </exception>
        /// <exception cref="SamlException">
        ///     Thrown if <paramref name="metaData"/> is not a valid entity descriptor.
        /// </exception>
        public bool Validate(XmlElement metaData)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // Parse the meta data and check if there is IDPs.
            EntityDescriptor metaDataDescriptor = new EntityDescriptor(metaData);

            if (metaDataDescriptor.IdpSsoDescriptors.Count == 0)
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnEntityDescriptor);
            }

            return Validate(metaDataDescriptor);
        }

        /// <summary>
        ///     Indicates whether the current object is verified for the supplied
        ///     <see cref="Saml2.Metadata.EntityDescriptor"/>.
        /// </summary>
        /// <param name="metaDataDescriptor">The meta data descriptor.</param>
        /// <returns>
        ///     <b>true</b> if this <see cref="SignableSamlObject"/> could be verified using the MetaData
        ///     containing the supplied <paramref name="metaDataDescriptor"/>; otherwise <b>false</b>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        ///     Thrown if <paramref name="metaDataDescriptor"/> is NULL.
        /// </exception>
        /// <exception cref="SamlException">
        ///     Thrown if <paramref name="metaDataDescriptor"/> is not a valid entity descriptor.
        /// </exception>
        public bool Validate(EntityDescriptor metaDataDescriptor)
        {
            if (metaDataDescriptor == null)
            {
                throw new ArgumentNullException("metaDataDescriptor");
            }

            IdpSsoDescriptor idpSsoDescriptor = metaDataDescriptor.IdpSsoDescriptors[0];
            if (idpSsoDescriptor.KeyDescriptors.Count == 0)
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnEntityDescriptor);
            }

            // The signing key is the first key whose use is "signing" or not given.
            KeyDescriptor signingKeyDescriptor = null;
            foreach (KeyDescriptor keyDescriptor in idpSsoDescriptor.KeyDescriptors)
            {
                if (signingKeyDescriptor == null && (string.IsNullOrEmpty(keyDescriptor.Use) || keyDescriptor.Use == "signing"))
                {
                    signingKeyDescriptor = keyDescriptor;
                }
            }
            if (signingKeyDescriptor == null)
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnEntityDescriptor);
            }

            KeyInfo keyInfo = signingKeyDescriptor.KeyInfoObject;
            if (keyInfo == null)
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnEntityDescriptor);
            }

            return Validate(keyInfo);
        }
        #endregion

        #region Abstract methods/properties.

        /// <summary>
        ///     Creates the signed XML used for signing and validating this object.
        /// </summary>
        /// <remarks>
        ///     This is an abstract method and must be overridden by any class
        ///     that derives from this class.
        /// </remarks>
        /// <returns>
        ///     The <see cref="SignedXml"/> for the element that needs to be signed.
        /// </returns>
        protected abstract SignedXml CreateSignedXml();

        /// <summary>
        ///     Gets the default inclusive namespace prefix list.
        /// </summary>
        /// <value>
        ///     The default inclusive namespace prefix list.
        /// </value>
        protected abstract string DefaultInclusiveNamespacesPrefixList { get; }

        #endregion

        #region Validation helper methods.

        /// <summary>
        ///     Performs the validation on the signature.
        /// </summary>
        /// <param name="signedXml">
        ///     The signed XML.
        /// </param>
        /// <returns>
        ///     The result of validation process.
        /// </returns>
        private bool Validate(SignedXml signedXml)
        {
            return this.Validate((KeyInfo) null, signedXml);
        }

        /// <summary>
        ///     Performs the validation on the signature using the signing key.
        /// </summary>
        /// <param name="signingKey">
        ///     Signing key to sign the xml with. This key is used to verify signature with.
        /// </param>
        /// <param name="signedXml">
        ///     The SignedXml that represents the signature element.
        /// </param>
        /// <returns>
        ///     The result of the validation process.
        /// </returns>
        /// <exception cref="SamlException">
        ///     Thrown if the <paramref name="signingKey"/> could not be used as supplied.
        /// </exception>
        private bool Validate(AsymmetricAlgorithm signingKey, SignedXml signedXml)
        {
            KeyInfo keyInfo = null;
            try
            {
                if (signingKey != null)
                {
                    keyInfo = new KeyInfo();
                    if (signingKey is RSA)
                    {
                        keyInfo.AddClause(new RSAKeyValue((RSA) signingKey));
                    }
                    else if (signingKey is DSA)
                    {
                        keyInfo.AddClause(new DSAKeyValue((DSA) signingKey));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new SamlException(ex, SamlExceptionStatus.FailedToCreateKeyInfoUsingSigningKey);
            }
            return Validate(keyInfo, signedXml);
        }

        /// <summary>
        ///     Performs the signature validation using the supplied certificate and <paramref name="signedXml"/>.
        /// </summary>
        /// <param name="x509Certificate">
        ///     The X.509 certificate.
        /// </param>
        /// <param name="signedXml">
        ///     The signed XML that represents the signature element.
        /// </param>
        /// <returns>
        ///     The result of validation process.
        /// </returns>
        /// <exception cref="SamlException">
        ///     Thrown if the <paramref name="x509Certificate"/> could not be used as supplied.
        /// </exception>
        internal bool Validate(X509Certificate2 x509Certificate, SignedXml signedXml)
        {
            KeyInfo keyInfo = null;
            try
            {
                if (x509Certificate != null)
                {
                    keyInfo = new KeyInfo();
                    KeyInfoX509Data x509Data = new KeyInfoX509Data(x509Certificate);
                    keyInfo.AddClause(x509Data);
                }
            }
            catch (Exception e)
            {
                throw new SamlException(e, SamlExceptionStatus.FailedToCreateKeyInfoUsingX509Certificate);
            }

            return Validate(keyInfo, signedXml);
        }

        /// <summary>
        ///     Performs the signature validation using the XML signature provided
        ///     and the supplied <paramref name="keyInfo"/>.
        /// </summary>
        /// <param name="signedXml">
        ///     The signed XML that represents the signature element.
        ///</param>
        /// <param name="keyInfo">
        ///     The Key info to be used to validate the signature.
        /// </param>
        /// <returns>
        ///     The result of the validation process.
        /// </returns>
        /// <exception cref="SamlException">
        ///     Thrown if the KeyInfo could not be used as supplied.
        /// </exception>
        private bool Validate(KeyInfo keyInfo, SignedXml signedXml)
        {
            try
            {
                if (this.signature == null)
                {
                    throw new SamlException(SamlExceptionStatus.TheXmlDoesNotContainAnSignature);
                }

                // A signed element inside a larger document (an assertion in a Response, a message
                // in a SOAP body) is checked on a copy of that element alone: the enveloped
                // signature transform only finds the signature there.
                XmlElement signedElement = this.signature.ParentNode as XmlElement;
                if (signedElement != null && signedElement != signedElement.OwnerDocument.DocumentElement)
                {
                    return ValidateAlone(keyInfo, signedElement);
                }

                signedXml.LoadXml(this.signature);

                if (keyInfo != null)
                {
                    signedXml.KeyInfo = keyInfo;
                }

                X509Certificate2 certificate = ConfigureValidationKey(signedXml);

                // Without a key from the caller, the signature is checked only with the certificate
                // embedded in it, and only if that certificate chains to a trusted root.
                bool verified = keyInfo != null ? signedXml.CheckSignature()
                    : certificate != null && signedXml.CheckSignature(certificate, false);
                return verified && ReferencesSignedElement(signedXml, signedElement);
            }
            catch (Exception ex)
            {
                throw new SamlException(ex, SamlExceptionStatus.FailedToVerifyTheXmlSignature);
            }
        }

        /// <summary>
        ///     Validates the signature on a new document that holds only the signed element.
        /// </summary>
        private bool ValidateAlone(KeyInfo keyInfo, XmlElement signedElement)
        {
            XmlDocument document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.XmlResolver = null;
            document.LoadXml(signedElement.OuterXml);
            int index = 0;
            for (XmlNode node = signedElement.FirstChild; node != this.signature; node = node.NextSibling)
            {
                index++;
            }

            XmlDocument savedDocument = this.ownerDocument;
            XmlElement savedSignature = this.signature;
            try
            {
                this.ownerDocument = document;
                this.signature = (XmlElement) document.DocumentElement.ChildNodes[index];
                return Validate(keyInfo, CreateSignedXml());
            }
            finally
            {
                this.ownerDocument = savedDocument;
                this.signature = savedSignature;
            }
        }

        /// <summary>
        ///     Checks that the signature has one reference and that it resolves to the element that
        ///     holds the signature, so that content signed elsewhere in the document is not taken
        ///     for this object's content.
        /// </summary>
        private static bool ReferencesSignedElement(SignedXml signedXml, XmlElement signedElement)
        {
            if (signedElement == null)
            {
                // A signature made by Sign on this object is not part of a document yet.
                return true;
            }

            if (signedXml.SignedInfo.References.Count != 1)
            {
                return false;
            }

            string uri = ((Reference) signedXml.SignedInfo.References[0]).Uri;
            return uri != null && uri.StartsWith("#")
                && signedXml.GetIdElement(signedElement.OwnerDocument, uri.Substring(1)) == signedElement;
        }

        /// <summary>
        ///     Performs the validation on the KeyInfo element.
        /// </summary>
        /// <param name="keyInfo">The KeyInfo element.</param>
        /// <param name="signedXml">The SignedXml that represents the signature element.</param>
        /// <returns>
        ///     The result of the validation process.
        /// </returns>
        /// <exception cref="SamlException">
        ///     Thrown if the <paramref name="keyInfo"/> could not be used as supplied.
        /// </exception>
        private bool Validate(KeyInfoX509Data keyInfo, SignedXml signedXml)
        {
            KeyInfo keyInfoX509 = null;
            try
            {
                if (keyInfo != null)
                {
                    keyInfoX509 = new KeyInfo();
                    keyInfoX509.AddClause(keyInfo);
                }
            }
            catch (Exception ex)
            {
                throw new SamlException(ex, SamlExceptionStatus.FailedToCreateKeyInfoUsingX509Data);
                
            }
            return this.Validate(keyInfoX509, signedXml);
        }

        /// <summary>
        ///     Does the signing of the SAML object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="signingKey">Signing key.</param>
        /// <param name="signedXml">The signed XML.</param>
        /// <param name="inclusiveNamespacesPrefixList">The inclusive namespaces prefix list.</param>
        private static void GenerateSignature(string id, AsymmetricAlgorithm signingKey, 
            SignedXml signedXml, string inclusiveNamespacesPrefixList)
        {
            GenerateSignature(id, signingKey, new KeyInfo(), signedXml, inclusiveNamespacesPrefixList);
        }

        /// <summary>
        ///     Generates the signature that could be used with the SAML object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="signingKey">The key to be used for signing.</param>
        /// <param name="x509Certificate">The X.509 certificate.</param>
        /// <param name="signedXml">The signed XML.</param>
        /// <param name="inclusiveNamespacesPrefixList">The inclusive namespaces prefix list.</param>
        private static void GenerateSignature(string id, AsymmetricAlgorithm signingKey, 
            X509Certificate2 x509Certificate, SignedXml signedXml, string inclusiveNamespacesPrefixList)
        {
            X509Certificate2Collection x509Certificates;
            try
            {
                x509Certificates = new X509Certificate2Collection();
                x509Certificates.Add(x509Certificate);
            }
            catch (Exception ex)
            {
                throw new SamlException(ex, SamlExceptionStatus.FailedToCreateX509CertificateCollection);
            }
            GenerateSignature(id, signingKey, x509Certificates, signedXml, inclusiveNamespacesPrefixList);
        }

        /// <summary>
        ///     Generates the signature that could be used with the SAML object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="signingKey">The key to be used for signing.</param>
        /// <param name="x509Certificates">The X.509 certificates.</param>
        /// <param name="signedXml">The signed XML.</param>
        /// <param name="inclusiveNamespacesPrefixList">The inclusive namespaces prefix list.</param>
        private static void GenerateSignature(string id, AsymmetricAlgorithm signingKey, 
            X509Certificate2Collection x509Certificates, SignedXml signedXml, 
            string inclusiveNamespacesPrefixList)
        {
            KeyInfo keyInfo;
            try
            {
                keyInfo = new KeyInfo();
                KeyInfoX509Data keyInfoData = new KeyInfoX509Data();
                X509Certificate2Enumerator certificateEnumerator = x509Certificates.GetEnumerator();
                while (certificateEnumerator.MoveNext())
                {
                    X509Certificate2 certificate = certificateEnumerator.Current;
                    keyInfoData.AddCertificate(certificate);
                }
                keyInfo.AddClause(keyInfoData);
            }
            catch (Exception ex)
            {
                throw new SamlException(ex, SamlExceptionStatus.FailedToCreateKeyInfoUsingX509Certificate);
            }
            GenerateSignature(id, signingKey, keyInfo, signedXml, inclusiveNamespacesPrefixList);
        }

        /// <summary>
        ///     Generates the signature that could be used with the SAML object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="signingKey">The key to be used for signing.</param>
        /// <param name="keyInfo">The information about the key.</param>
        /// <param name="signedXml">The signed XML.</param>
        /// <param name="inclusiveNamespacesPrefixList">The inclusive namespaces prefix list.</param>
        private static void GenerateSignature(string id, AsymmetricAlgorithm signingKey,
            KeyInfo keyInfo, SignedXml signedXml, 
            string inclusiveNamespacesPrefixList)
        {
            try
            {
                signedXml.SigningKey = signingKey;
                signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
                Reference reference = new Reference();
                reference.Uri = "#" + id;
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                XmlDsigExcC14NTransform excC14NTransform = new XmlDsigExcC14NTransform();
                if (!string.IsNullOrEmpty(inclusiveNamespacesPrefixList))
                {
                    excC14NTransform.InclusiveNamespacesPrefixList = inclusiveNamespacesPrefixList;
                }

                reference.AddTransform(excC14NTransform);
                signedXml.AddReference(reference);
                signedXml.KeyInfo = keyInfo;
                signedXml.ComputeSignature();
            }
            catch (Exception ex)
            {
                throw new SamlException(ex, SamlExceptionStatus.FailedToGenerateXmlSignature);
            }
        }

        /// <summary>
        ///     Generates the signature that could be used with the SAML object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="signingKey">Signing key.</param>
        /// <param name="keyInfoX509Data">KeyInfo to be used for verifying the signature.</param>
        /// <param name="signedXml">The signed XML.</param>
        /// <param name="inclusiveNamespacesPrefixList">The inclusive namespaces prefix list.</param>
        private static void GenerateSignature(string id, AsymmetricAlgorithm signingKey,
            KeyInfoX509Data keyInfoX509Data, SignedXml signedXml, 
            string inclusiveNamespacesPrefixList)
        {
            KeyInfo keyInfo;
            try
            {
                keyInfo = new KeyInfo();
                keyInfo.AddClause(keyInfoX509Data);
            }
            catch (Exception ex)
            {
                throw new SamlException(ex, SamlExceptionStatus.FailedToCreateKeyInfoUsingX509Data);
            }
            GenerateSignature(id, signingKey, keyInfo, signedXml, inclusiveNamespacesPrefixList);
        }

        /// <summary>
        ///     Configures the signing key to be used for validating the signature on the 
        ///     signed object.
        /// </summary>
        /// <param name="signedXml">The signed xml that represents the signature element.</param>
        /// <returns>
        ///     The certificate the key was taken from, or <b>null</b> for a bare key.
        /// </returns>
        /// <exception cref="SamlException">
        ///     Thrown if signing key could not be configured.
        /// </exception>
        private static X509Certificate2 ConfigureValidationKey(SignedXml signedXml)
        {
            IEnumerator keyInfoEnumerator = signedXml.KeyInfo.GetEnumerator();
            while (keyInfoEnumerator.MoveNext())
            {
                if (keyInfoEnumerator.Current is KeyInfoX509Data)
                {
                    KeyInfoX509Data keyInfo = (KeyInfoX509Data) keyInfoEnumerator.Current;
                    if (keyInfo.Certificates.Count != 0)
                    {
                        X509Certificate certificate = (X509Certificate) keyInfo.Certificates[0];
                        X509Certificate2 certificate2 = new X509Certificate2(certificate);
                        AsymmetricAlgorithm key = certificate2.PublicKey.Key;
                        signedXml.SigningKey = key;
                        return certificate2;
                    }
                }

                // Use the RSA public key..
                else if (keyInfoEnumerator.Current is RSAKeyValue)
                {
                    RSAKeyValue rsaKey = (RSAKeyValue) keyInfoEnumerator.Current;
                    signedXml.SigningKey = rsaKey.Key;
                    return null;
                }

                // Use the DSA public key..
                else if (keyInfoEnumerator.Current is DSAKeyValue)
                {
                    DSAKeyValue dsaKey = (DSAKeyValue) keyInfoEnumerator.Current;
                    signedXml.SigningKey = dsaKey.Key;
                    return null;
                }
            }

            throw new SamlException(SamlExceptionStatus.NoSigningKey);
        }
        #endregion
    }
}
