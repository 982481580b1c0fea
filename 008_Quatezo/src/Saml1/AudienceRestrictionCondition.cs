/*
 * Restricts an assertion to a list of audiences. Parsing validates the element, then turns each
 * Audience child into an Audience object in document order and ignores any other children. GetXml
 * writes a saml-prefixed element that contains each audience's own XML in list order, so a parsed
 * condition is written back with the same audiences in the same sequence.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <AudienceRestrictionCondition> element specifies that the assertion is addressed to one or more specific
	/// audiences identified by <Audience> element.
	/// </summary>
	public class AudienceRestrictionCondition : Condition
	{
		#region - private members -

		IList<Audience> _audiences;

		#endregion

		#region - constructors -

		public AudienceRestrictionCondition ()
			: base(null)
		{
			// The list starts empty, and a condition with no audiences serializes as an empty
			// element.
			_audiences = new List<Audience>();
		}


		public AudienceRestrictionCondition (XmlElement xmlElement)
			: base(xmlElement)
		{
			if (!IsValid(xmlElement))
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAudienceRestrictionCondition);

			_audiences = new List<Audience>();

			foreach (XmlNode xmlNode in xmlElement.ChildNodes)
			{
				if (xmlNode is XmlElement)
				{
					XmlElement xmlChild = (System.Xml.XmlElement)xmlNode;
					// Duplicate Audience children are each kept, because nothing removes repeated
					// values.
					if (Audience.IsValid(xmlChild))
						_audiences.Add(new Audience(xmlChild));
				}
			}
		}

		#endregion
		
		#region - methods -

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("AudienceRestrictionCondition") &&
					xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
		}

		public override XmlElement GetXml (XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");

			XmlElement element = xmlDocument.CreateElement("saml", "AudienceRestrictionCondition", "urn:oasis:names:tc:SAML:1.0:assertion");

			foreach (Audience a in _audiences)
			{
				element.AppendChild(a.GetXml(xmlDocument));
			}

			return element;
		}

		#endregion

		#region - properties -

		/// <summary>
		/// The setter replaces the whole list, and GetXml enumerates whichever list is set at the
		/// time it is called.
		/// </summary>
		public IList<Audience> Audiences
		{
			get { return _audiences; }
			set { _audiences = value; }
		}

		#endregion
		
    }
}
