using System.Xml;
using Quatezo.Saml;
using Quatezo.Saml1;

namespace Quatezo.Saml2
{
	/// <summary> Puts a SAML 2.0 message into a SOAP 1.1 envelope and takes it out again. </summary>
	internal static class SoapTools
	{
		/// <summary> Returns a SOAP 1.1 Envelope whose Body holds a copy of the message, in a new document. </summary>
		public static XmlElement BuildSoapMessage(XmlElement message)
		{
			var xmlDocument = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
			XmlElement envelope = BuildSoapMessage(message, xmlDocument);
			xmlDocument.AppendChild(envelope);
			return envelope;
		}

		/// <summary> Returns a SOAP 1.1 Envelope of the given document whose Body holds a copy of the message. </summary>
		public static XmlElement BuildSoapMessage(XmlElement message, XmlDocument xmlDocument)
		{
			string prefix = SignableSaml1Object.GetEnvelopePrefix(SoapVersion.Soapv11);
			string envelopeNamespace = SignableSaml1Object.GetEnvelopeNamespace(SoapVersion.Soapv11);
			XmlElement envelope = xmlDocument.CreateElement(prefix, "Envelope", envelopeNamespace);
			XmlElement body = xmlDocument.CreateElement(prefix, "Body", envelopeNamespace);
			envelope.AppendChild(body);
			body.AppendChild(xmlDocument.ImportNode(message, true));
			return envelope;
		}

		/// <summary> Returns the SAML message in the Body of a SOAP 1.1 Envelope. </summary>
		public static XmlElement GetProcessedMessage(XmlElement envelope)
		{
			return Quatezo.Saml1.Request.GetEnclosedSamlMessage(envelope, SoapVersion.Soapv11);
		}
	}
}
