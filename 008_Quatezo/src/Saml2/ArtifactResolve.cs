/*
 * Represents a SAML 2.0 ArtifactResolve request, which carries at most one Artifact on top of the
 * common request content. Create reads the HTTP request body as XML, unwraps the SOAP envelope
 * with SoapTools and passes the inner element to the XML constructor. That constructor checks the
 * element name and namespace and picks up the Artifact child. GetXml writes the base content first
 * and the Artifact last, and CreateSignedXml signs over the document that GetXml produces.
 */
using System;
using System.IO;
using System.Security.Cryptography.Xml;
using System.Web;
using System.Xml;
using Quatezo.Diagnostics;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class ArtifactResolve : RequestAbstractType
    {
        /// <summary>
        /// Stays null until it is parsed or set, and GetXml then writes no Artifact child.
        /// </summary>
        private Artifact m_artifact;

        public ArtifactResolve()
        {
            
        }

        public ArtifactResolve(XmlElement xmlElement) : base(xmlElement)
        {
            // The check runs after the base constructor has already read the element; a wrong
            // element throws XmlIsNotAnArtifactResolve.
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnArtifactResolve);
            }
            foreach (XmlNode node in xmlElement.ChildNodes) {
                if (node is XmlElement) {
                    XmlElement element = (XmlElement) node;
                    // If there are several Artifact children, the last one wins.
                    if (Artifact.IsValid(element)) {
                        m_artifact = new Artifact(element);
                    }
                }
            }
        }

        protected override SignedXml CreateSignedXml()
        {
            // When no owner document is known yet, one is obtained by serializing through GetXml,
            // and the signer works over that document.
            if (ownerDocument == null) {
                XmlElement element = GetXml();
                ownerDocument = element.OwnerDocument;
            }
            Saml2AssertionSignedXml xml = new Saml2AssertionSignedXml(ownerDocument);
            return xml;
        }

        public static ArtifactResolve Create(HttpRequest httpRequest)
        {
            XmlElement xmlElement;
            // create saml message from request input stream
            try {
                // Reading, parsing and SOAP unwrapping share one try, and any failure there is
                // rethrown as FailedToReceiveRequest; the element check in the constructor below
                // runs outside it and throws its own status.
                using (StreamReader streamReader = new StreamReader(httpRequest.InputStream)) {
                    string request = streamReader.ReadToEnd();
                    if (XTrace.HasListeners())
                    {
                        // log message
                        Utility.Trace("SOAP request received: " + request);
                    }

                    // convert soap message to saml message
                    XmlDocument requestXmlDocument = new XmlDocument();
                    // Whitespace is kept because changing it would alter what an XML signature
                    // digests, and a null resolver stops the parser from fetching external
                    // resources that the document refers to.
                    requestXmlDocument.PreserveWhitespace = true;
                    requestXmlDocument.XmlResolver = null;
                    requestXmlDocument.LoadXml(request);
                    XmlElement soapXmlElement = SoapTools.GetProcessedMessage(requestXmlDocument.DocumentElement);
                    if (XTrace.HasListeners())
                    {
                        // log message
                        Utility.Trace("Converted SAML message: {0}", soapXmlElement.OuterXml);
                    }
                    xmlElement = soapXmlElement;
                }
            } catch (Exception ex) {
                throw new SamlException(ex, SamlExceptionStatus.FailedToReceiveRequest);
            }

            return new ArtifactResolve(xmlElement);
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("ArtifactResolve") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            // UpdateXml adds the common request content before the Artifact is appended, so the
            // Artifact comes after it.
            XmlElement xmlElement = xmlDocument.CreateElement("saml", "ArtifactResolve", "urn:oasis:names:tc:SAML:2.0:protocol");
            UpdateXml(xmlElement);
            if (m_artifact != null) {
                xmlElement.AppendChild(m_artifact.GetXml(xmlDocument));
            }
            return xmlElement;
        }

        public Artifact Artifact
        {
            get { 
                return m_artifact; 
            }
            set { 
                m_artifact = value; 
            }
        }
    }
}
