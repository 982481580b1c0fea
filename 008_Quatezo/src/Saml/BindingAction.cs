/*
 * Moves SAML payloads into and out of SOAP 1.1 envelopes. GetXmlFromSoapResponse checks the root
 * with IsSoapMessage and then goes through Body to its first element. The WrapInSoapEnvelope
 * overloads build the reverse structure, one in a fresh document and one in a document the caller
 * supplies.
 */
using System.Xml;

namespace Quatezo.Saml
{
    internal static class BindingAction
    {
        public class SoapConstants
        {
            public const string Body = "Body";
            public const string Envelope = "Envelope";
        }

        public class SoapNamespaces
        {
            public const string Schema = "http://schemas.xmlsoap.org/soap/envelope/";
        }

        public class SoapPrefix
        {
            public const string Schema = "SOAP-ENV";
        }

        public const string Action = "SOAPAction";

        public const string Security = "http://oasis-open.org/committees/security";

        public static XmlElement GetXmlFromSoapResponse(
            XmlElement soapResponse)
        {
            // IsSoapMessage compares only local name and namespace, so any prefix on the envelope
            // is accepted.
            if (!IsSoapMessage(soapResponse))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotASoapMessage);
            }

            var soapBodyXPath = new System.Text.StringBuilder();
            // Matching by local-name() and namespace-uri() needs no namespace manager and works
            // with whatever prefix the sender used; only direct children of the envelope are
            // searched.
            soapBodyXPath.AppendFormat(
                @"*[local-name(.) = '{0}' and namespace-uri(.) = '{1}']",
                SoapConstants.Body,
                SoapNamespaces.Schema);
            var body = (XmlElement)soapResponse.SelectSingleNode(soapBodyXPath.ToString());
            if (body == null)
            {
                throw new SamlException(SamlExceptionStatus.SoapBodyIsMissing);
            }

            // The first element child of Body is the payload; text and whitespace are skipped, and
            // any further elements are ignored.
            var payload = (XmlElement)body.SelectSingleNode("*");
            if (payload == null)
            {
                throw new SamlException(SamlExceptionStatus.SoapBodyIsEmpty);
            }

            return payload;
        }

        public static bool IsSoapMessage(
            XmlElement message)
        {
            return message.LocalName.Equals("Envelope") &&
                   message.NamespaceURI.Equals("http://schemas.xmlsoap.org/soap/envelope/");
        }

        public static XmlElement WrapInSoapEnvelope(
            XmlElement body)
        {
            var document = new XmlDocument();
            document.PreserveWhitespace = true;
            XmlElement result = WrapInSoapEnvelope(body, document);
            // Appending the envelope makes it the document element, so the returned element
            // belongs to a document with a single root.
            document.AppendChild(result);
            return result;
        }

        /// <summary>
        /// Unlike the one-argument overload, this overload leaves the envelope unattached, and the
        /// caller must append it to document.
        /// </summary>
        public static XmlElement WrapInSoapEnvelope(
            XmlElement body,
            XmlDocument document)
        {
            const string soapNS = "http://schemas.xmlsoap.org/soap/envelope/";
            const string soapPrefix = "SOAP-ENV";

            var envelope = document.CreateElement(soapPrefix, SoapConstants.Envelope, soapNS);
            var soapBody = document.CreateElement(soapPrefix, SoapConstants.Body, soapNS);
            envelope.AppendChild(soapBody);
            // ImportNode copies the body deeply into document, so the caller's element stays where
            // it was.
            soapBody.AppendChild(document.ImportNode(body, true));

            return envelope;
        }
    }
}
