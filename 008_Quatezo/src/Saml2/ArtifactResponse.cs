/*
 * Represents a SAML 2.0 ArtifactResponse, which carries one arbitrary SAML message element on top
 * of the status-response content. It also does the SOAP transport for the artifact exchange. Send
 * writes this response as a SOAP envelope to an HTTP response.
 * SendSamlMessageReceiveAftifactResponse posts any signable SAML message over SOAP, unwraps the
 * reply and parses it as an ArtifactResponse. SignedXmlAssertion, declared here, resolves
 * signature references only to SAML Assertion elements, and Assertion uses it for signing.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Web;
using System.Xml;
using Quatezo.Diagnostics;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class ArtifactResponse : StatusResponseType
    {
        /// <summary>
        /// Keeps the element in the document it was parsed from or set with; GetXml copies it
        /// rather than moving it.
        /// </summary>
        private XmlElement m_message;

        public ArtifactResponse()
        {
        }

        /// <summary>
        /// When no owner document is known yet, one is obtained through GetXml so the signer has a
        /// document to work over.
        /// </summary>
        protected override SignedXml CreateSignedXml()
        {
            if (ownerDocument == null) {
                XmlElement element = GetXml();
                ownerDocument = element.OwnerDocument;
            }
            // This uses NameIdMappingResponseSignedXml for ID lookup, unlike the ArtifactResolve-only signer used by
            // ArtifactResolve.
            NameIdMappingResponseSignedXml xml = new NameIdMappingResponseSignedXml(ownerDocument);
            return xml;
        }

        public ArtifactResponse(XmlElement xmlElement) : base(xmlElement)
        {
            // This validation runs after StatusResponseType has already parsed the common
            // attributes and children.
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnArtifactResponse);
            }
            // The last element child other than Issuer, Signature, Extensions or Status is taken
            // as Message; if there is none, Message stays null.
            foreach (XmlNode node in xmlElement.ChildNodes) {
                // The as-cast gives null for text, whitespace and comment nodes, so only elements
                // are tested.
                XmlElement child = node as XmlElement;
                if (child != null
                    && !(child.LocalName == "Issuer" && child.NamespaceURI == "urn:oasis:names:tc:SAML:2.0:assertion")
                    && !(child.LocalName == "Signature" && child.NamespaceURI == SignedXml.XmlDsigNamespaceUrl)
                    && !((child.LocalName == "Extensions" || child.LocalName == "Status") && child.NamespaceURI == "urn:oasis:names:tc:SAML:2.0:protocol")) {
                    // Later matches overwrite earlier ones; with the children Issuer, Status and
                    // Assertion, Message ends up as the Assertion.
                    m_message = child;
                }
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("ArtifactResponse") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("samlp", "ArtifactResponse", "urn:oasis:names:tc:SAML:2.0:protocol");
            UpdateXml(xmlElement);
            if (m_message != null) {
                // A deep import leaves Message untouched in its own document, so GetXml can be
                // called again for other documents.
                xmlElement.AppendChild(xmlDocument.ImportNode(m_message, true));
            }
            return xmlElement;
        }

        public XmlElement Message
        {
            get { 
                return m_message; 
            }
            set { 
                m_message = value; 
            }
        }

        public void Send(HttpResponse httpResponse)
        {
            // send message
            try {
                // The SOAP wrapper is built around a fresh GetXml result, and any failure while
                // building, tracing or writing is rethrown as FailedToSendResponse.
                XmlElement soapResponse = SoapTools.BuildSoapMessage(GetXml());
                if (XTrace.HasListeners()) {		
                    Utility.Trace("SOAP response to send: " + soapResponse.OuterXml);
                }
                soapResponse.OwnerDocument.Save(httpResponse.OutputStream);
                httpResponse.OutputStream.Close();
            } catch (Exception ex) {
                throw new SamlException(ex, SamlExceptionStatus.FailedToSendResponse);
            }
        }

        public static ArtifactResponse SendSamlMessageReceiveAftifactResponse(string destinationUrl, Quatezo.Saml.SignableSamlObject samlMessage)
        {
            // WebRequest.Create chooses the request type from the URL scheme, so an http or https
            // URL gives an HTTP request.
            return SendSamlMessageReceiveAftifactResponse(WebRequest.Create(destinationUrl), samlMessage);
        }

        public static ArtifactResponse SendSamlMessageReceiveAftifactResponse(WebRequest webRequest, Quatezo.Saml.SignableSamlObject samlMessage)
        {
            // send saml message through request and read response 
            XmlElement xmlElement;
            // One try covers building, sending, receiving and unwrapping, and any exception there
            // is rethrown as FailedToSendReceiveRequestResponseOverSoap; the final
            // ArtifactResponse check runs outside it and throws XmlIsNotAnArtifactResponse.
            try {
                // create message
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.PreserveWhitespace = true;
                xmlDocument.XmlResolver = null;
                XmlElement soapMessage = SoapTools.BuildSoapMessage(samlMessage.GetXml(), xmlDocument);
                // The SOAP element becomes the document root, so the Save below writes exactly the
                // envelope.
                xmlDocument.AppendChild(soapMessage);

                // log message
                if (XTrace.HasListeners()) {	
                    // log message
                    Utility.Trace("SOAP request to send: " + xmlDocument.OuterXml);
                }

                // The method, content type and headers must be set before GetRequestStream,
                // because the request cannot be changed once its body stream is open.
                webRequest.Method = "POST";
                webRequest.ContentType = "text/xml";
                webRequest.Headers.Add("SOAPAction", "http://oasis-open.org/committees/security");

                // send message
                using (Stream stream = webRequest.GetRequestStream()) {
                    // The request stream is closed before GetResponse, which ends the request
                    // body.
                    xmlDocument.Save(stream);
                }

                // receive message
                using (WebResponse webResponse = webRequest.GetResponse()) {
                    using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream())) {
                        // log message
                        string response = streamReader.ReadToEnd();
                        if (XTrace.HasListeners()) {		
                            // log message
                            Utility.Trace("Received SOAP response message: " + response);
                        }

                        // convert soap message to saml message
                        xmlDocument.LoadXml(response);
                    }
                }

                // xmlDocument was reloaded with the reply above, so its root is now the response
                // envelope; the earlier PreserveWhitespace and null-resolver settings still
                // applied to that load.
                XmlElement samlMessageThroughSoap = SoapTools.GetProcessedMessage(xmlDocument.DocumentElement);
                if (XTrace.HasListeners()) {		
                    // log message
                    Utility.Trace("Response converted from SOAP message: {0}", samlMessageThroughSoap.OuterXml);
                }

                xmlElement = samlMessageThroughSoap;
            } catch (Exception ex) {
                throw new SamlException(ex, SamlExceptionStatus.FailedToSendReceiveRequestResponseOverSoap);
            }

            return new ArtifactResponse(xmlElement);
        }
    }

    /// <summary>
    /// SignedXml subclass whose ID lookup finds only SAML Assertion elements.
    /// </summary>
    internal class SignedXmlAssertion : SignedXml
    {
        public SignedXmlAssertion()
        {
        }

        public SignedXmlAssertion(XmlDocument xmlDocument) : base(xmlDocument)
        {
        }

        public SignedXmlAssertion(XmlElement xmlElement) : base(xmlElement)
        {
        }

        // override
        public override XmlElement GetIdElement(XmlDocument document, string idValue)
        {
            // A missing document resolves to no element.
            if (document == null)
            {
                return null;
            }
            // The ID is placed inside a single-quoted XPath literal, and an apostrophe would end
            // that literal early, so such an ID is refused with null.
            if (idValue != null && idValue.IndexOf('\'') >= 0)
            {
                return null;
            }
            StringBuilder selectionNamespaces = new StringBuilder();
            selectionNamespaces.AppendFormat("//*[local-name(.) = '{0}' and namespace-uri(.) = '{1}' and @{2}='{3}']", new object[] { "Assertion", "urn:oasis:names:tc:SAML:2.0:assertion", "ID", idValue });
            string selection = selectionNamespaces.ToString();
            // Only Assertion elements can match, and SelectSingleNode returns the first match in
            // document order; another element with the same ID is ignored.
            XmlElement element = (XmlElement)document.SelectSingleNode(selection);
            if (element == null)
            {
                // A miss is only traced, and the null result goes back to SignedXml.
                Utility.Trace("Assertion ID '{0}' is not present", idValue);
            }
            return element;
        }
    }
}
