/*
 * Carries a single audience string. The XmlElement constructor checks that the element is an
 * Audience in the SAML 1.0 assertion namespace and then reads the value from its text. GetXml
 * writes the value back as the only text child of a new saml-prefixed element.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <Audience> element specifies an audience for an <AudienceRestrictionCondition>.
	/// </summary>
	public class Audience : SamlObject
	{
		#region - private members -

		string _value;

		#endregion

		#region - constructors -

		public Audience ()
			: base(null)
		{
		}

		public Audience (string audienceValue)
			: base(null)
		{
			_value = audienceValue;
		}

		public Audience (XmlElement xmlElement)
			: base(xmlElement)
		{
			if (!IsValid(xmlElement)) throw new SamlException(SamlExceptionStatus.XmlIsNotAnAudience);
			// InnerText concatenates all descendant text, so whitespace around the value in the
			// source element is kept as part of the value.
			_value = xmlElement.InnerText;
		}

		#endregion

		#region - methods -

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("Audience") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
		}

		public override XmlElement GetXml (XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");

			XmlElement element = xmlDocument.CreateElement("saml", "Audience", "urn:oasis:names:tc:SAML:1.0:assertion");
			element.AppendChild(xmlDocument.CreateTextNode(_value));

			return element;
		}

		#endregion

        #region - properties -

		public string Value
        {
            get { return _value; }
			set { _value = value; }
        }
		#endregion

	}
}
