/*
 * Adds what the SAML 1.x signable objects share on top of SignableSamlObject: the default list of
 * inclusive namespace prefixes used when signing, and SOAP output. ToSoap wraps a copy of the
 * object's XML in an Envelope and Body for SOAP 1.1 or 1.2, and SendSoapMessage writes that
 * envelope to a stream. The two lookup methods turn a SoapVersion into the envelope prefix and
 * namespace and throw for any other value.
 */
using System;
using System.IO;
using System.Security.Cryptography.Xml;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    ///     Base class for all signable SAML objects.
    /// </summary>
    /// <remarks>
    ///     All the SAML objects that support signing are derived from this base class.
    /// </remarks>
    public abstract class SignableSaml1Object : SignableSamlObject
    {
        #region Contructors

        /// <summary>
        ///     Creates a new instance of the 
        ///     <see cref="SignableSaml1Object"/> class.
        /// </summary>
        /// <param name="element">
        ///     The Xml element to use to initialize this object.
        /// </param>
        /// <remarks>
        ///     This is not public constructor. All the instantiations should be derived.
        /// </remarks>
        protected SignableSaml1Object(XmlElement element) : base(element)
        {
        }

        #endregion

        #region Abstract members and overrides.

        /// <summary>
        ///     Gets the default inclusive namespaces prefix list.
        /// </summary>
        /// <remarks>
        ///     The default namespace prefix list includes all the namespaces being used within this
        ///     assertion.
        /// </remarks>
        protected override string DefaultInclusiveNamespacesPrefixList
        {
            // The Sign overloads without an explicit list use this value. In exclusive
            // canonicalization, "#default" stands for the default namespace and the other tokens
            // for the saml, samlp, ds, xs and xsi prefixes, whose declarations are kept in the
            // canonical form.
            get { return "#default samlp saml ds xs xsi"; }
        }

        #endregion

        #region Object serialization

        /// <summary>
        ///     Envelopes this SAML object in a SOAP 'Envelope' element and returns that Envelope as an
        ///     XmlElement.
        /// </summary>
        /// <param name="soapVersion">The version of the SOAP.</param>
        /// <returns>
        ///     An XmlElement which is a SOAP 'Envelope' and 'Body', with the object being a child of the
        ///     'Body' element.
        /// </returns>
        public XmlElement ToSoap(SoapVersion soapVersion)
        {
            // A new document is made for each call, and the envelope becomes its document element,
            // so the result's OwnerDocument is a complete document that SendSoapMessage can save.
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            XmlElement xmlElement = ToSoap(doc, soapVersion);
            doc.AppendChild(xmlElement);
            return xmlElement;
        }

        /// <summary>
        ///     Envelopes this SAML object in a SOAP 'Envelope' element and returns that Envelope as an
        ///     XmlElement.
        /// </summary>
        /// <param name="xmlDocument">
        ///     The xml document where the <see cref="SignableSaml1Object"/> will be appended.
        /// </param>
        /// <param name="soapVersion">The version of the SOAP.</param>
        /// <returns>
        ///     An XmlElement which is a SOAP 'Envelope' and 'Body', with the object being a child of the
        ///     'Body' element.
        /// </returns>
        public XmlElement ToSoap(XmlDocument xmlDocument, SoapVersion soapVersion)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }

            // Prefix and namespace come from the same version: SOAP 1.1 gives SOAP-ENV:Envelope
            // and SOAP 1.2 gives env:Envelope. An unknown version throws before any element is
            // created.
            string soapPrefix = GetEnvelopePrefix(soapVersion);
            String envNamespace = GetEnvelopeNamespace(soapVersion);

            XmlElement envelopeElement = xmlDocument.CreateElement(soapPrefix, "Envelope", envNamespace);
            XmlElement bodyElement = xmlDocument.CreateElement(soapPrefix, "Body", envNamespace);
            // The envelope is returned but not appended to xmlDocument; where it goes is up to the
            // caller.
            envelopeElement.AppendChild(bodyElement);

            // GetXml builds the object in its own document, including any held signature, and a
            // deep copy of it is imported under Body.
            XmlElement samlObjectXmlElement = GetXml();
            bodyElement.AppendChild(xmlDocument.ImportNode(samlObjectXmlElement, true));

            return envelopeElement;
        }
        #endregion

        #region Utility methods.

        /// <summary>
        ///     Sends the SAMLP SOAP message.
        /// </summary>
        /// <param name="soapVersion">The SOAP version to be used for the envelope.</param>
        /// <param name="output">The steam to which the content gets written to.</param>
        public void SendSoapMessage(SoapVersion soapVersion, Stream output)
        {
            XmlElement content = ToSoap(soapVersion);
            // The XML is turned into a string only when a trace listener exists, so untraced sends
            // skip that work.
            if (Quatezo.Diagnostics.XTrace.HasListeners())
            {   // Log it too.
                Utility.Trace("Sending SOAP message: " + content.OuterXml);
            }
            // The whole envelope document is written to the stream.
            content.OwnerDocument.Save(output);
        }

        /// <summary>
        ///     Gets the SOAP Envelope namespace for the supplied soap version.
        /// </summary>
        /// <param name="soapVersion">The soap version.</param>
        /// <returns>The SOAP Envelope namespace</returns>
        /// <exception cref="SamlException">
        ///     When the SOAP version is not supported.
        /// </exception>
        internal static string GetEnvelopeNamespace(SoapVersion soapVersion)
        {
            // Only the two known enum values map to a namespace; any other value gives
            // InvalidSoapVersionNumber.
            switch (soapVersion)
            {
                case SoapVersion.Soapv11:
                    return "http://schemas.xmlsoap.org/soap/envelope/";
                case SoapVersion.Soapv12:
                    return "http://www.w3.org/2003/05/soap-envelope";
                default:
                    throw new SamlException(SamlExceptionStatus.InvalidSoapVersionNumber);
            }
        }

        /// <summary>
        ///     Gets the SOAP Envelope prefix for the supplied soap version.
        /// </summary>
        /// <param name="soapVersion">The soap version.</param>
        /// <returns>The SOAP Envelope prefix</returns>
        /// <exception cref="SamlException">
        ///     When the SOAP version is not supported.
        /// </exception>
        internal static string GetEnvelopePrefix(SoapVersion soapVersion)
        {
            // The prefixes follow the same two cases as the namespaces, so a version that passes
            // one lookup also passes the other.
            switch (soapVersion)
            {
                case SoapVersion.Soapv11:
                    return "SOAP-ENV";
                case SoapVersion.Soapv12:
                    return "env";
                default:
                    throw new SamlException(SamlExceptionStatus.InvalidSoapVersionNumber);
            }
        }
        #endregion
    }
}
