/*
 * Wraps a single string reference in the SAML 1.0 assertion namespace, used as one kind of
 * evidence. The XmlElement constructor checks the element's name and namespace and then reads the
 * reference from its text, and GetXml writes it back as the text of a new saml-prefixed element.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <AssertionIDReference> element makes a statement about another assertion without including the claims that were made within it.
	/// </summary>
	public class AssertionIdReference : Evidentiary
	{
		string _reference;

		public AssertionIdReference ()
			: base(null)
		{
		}

		public AssertionIdReference (string reference)
			: base(null)
		{
			_reference = reference;
		}

		public AssertionIdReference (XmlElement xmlElement)
			: base(xmlElement)
		{
			if (!IsValid(xmlElement)) throw new SamlException(SamlExceptionStatus.XmlIsNotAAssertionIdReference);
			// InnerText joins all descendant text, so any nested markup is flattened into one
			// string.
			_reference = xmlElement.InnerText;
		}

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("AssertionIDReference") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
		}


		public override XmlElement GetXml (XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");

			XmlElement element = xmlDocument.CreateElement("saml", "AssertionIDReference", "urn:oasis:names:tc:SAML:1.0:assertion");
			element.AppendChild(xmlDocument.CreateTextNode(_reference));

			return element;
		}

		public string Reference
		{
			get { return _reference; }
			set { _reference = value; }
		}
	}
}
