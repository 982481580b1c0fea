/*
 * Holds the attributes a SAML authority asserts about a subject. The SubjectStatement base
 * extracts the Subject child, and then this constructor wraps each Attribute child in an Attribute
 * object, which parses its own values. GetXml emits the subject, when there is one, followed by
 * the attributes in list order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <AttributeStatement> element describes a statement by the SAML authority asserting that the assertion subject is
	/// associated with the specified attributes.
	/// </summary>
	public class AttributeStatement : SubjectStatement
	{
		#region - private members -

		IList<Attribute> _attributes;

		#endregion

		#region - constructors -

        /// <summary>
        /// The list starts empty so that attributes can be added through Attributes before GetXml
        /// is called.
        /// </summary>
        public AttributeStatement() : base()
        {
            _attributes = new List<Attribute>();
        }

		public AttributeStatement(XmlElement xmlElement) : base(xmlElement)
        {
			_attributes = new List<Attribute>();
			if (!IsValid(xmlElement)) 
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttributeStatement);

			foreach (XmlNode xmlNode in xmlElement.ChildNodes)
			{
				if (xmlNode is XmlElement)
				{
					XmlElement xmlChild = (System.Xml.XmlElement)xmlNode;
					// Children other than Attribute elements, such as the Subject already taken by
					// the base, are skipped.
					if (Attribute.IsValid(xmlChild))
						_attributes.Add(new Attribute(xmlChild));
				}
			}
        }

		#endregion

		#region - methods -

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("AttributeStatement") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
		}

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");
			XmlElement xmlSttmnt = xmlDocument.CreateElement("saml", "AttributeStatement", "urn:oasis:names:tc:SAML:1.0:assertion");

			XmlElement xmlSubject = base.GetXml(xmlDocument);
			// The base returns null when no subject is set, and in that case the statement is
			// written with attribute children only.
			if (xmlSubject != null)
				xmlSttmnt.AppendChild(xmlSubject);

			foreach (Attribute attribute in _attributes)
			{
				xmlSttmnt.AppendChild(attribute.GetXml(xmlDocument));
			}
			return xmlSttmnt;
		}

		#endregion

		#region - properties -

		public IList<Attribute> Attributes
		{
			get { return _attributes; }
			set { _attributes = value; }
		}

		#endregion
		
	}
}
