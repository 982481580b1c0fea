/*
 * Names an attribute by AttributeName and AttributeNamespace without carrying any values, as used
 * inside attribute queries. The XmlElement constructor checks the element's name and namespace and
 * then copies the two XML attributes. GetXml writes them back onto a new saml-prefixed element.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <AttributeDesignator> element identifies an attribute by its name and namespace.
	/// </summary>
	public class AttributeDesignator : SamlObject
	{
		#region - private members -

		string _name;
		string _namespace;

		#endregion

		#region - constructors -

		public AttributeDesignator () :base(null)
		{
		}

		public AttributeDesignator (XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement)) throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttributeDesignator);
			// Absent XML attributes come back as empty strings, so a designator parsed from an
			// element lacking AttributeName has an empty AttributeName rather than null.
			_name = xmlElement.GetAttribute("AttributeName");
			_namespace = xmlElement.GetAttribute("AttributeNamespace");
		}

		public AttributeDesignator (string attributeName, string attributeNamespace)
			: base(null)
		{
			_name = attributeName;
			_namespace = attributeNamespace;
		}

		#endregion

		#region - methods -

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("AttributeDesignator") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
		}

		public override XmlElement GetXml (XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");

			XmlElement element = xmlDocument.CreateElement("saml", "AttributeDesignator", "urn:oasis:names:tc:SAML:1.0:assertion");
			// Both attributes are written on every call, even when the fields hold empty strings.
			element.SetAttribute("AttributeName", _name);
			element.SetAttribute("AttributeNamespace", _namespace);

			return element;
		}

		#endregion

		#region - properties -

		public string AttributeName
		{
			get { return _name; }
			set { _name = value; }
		}

		public string AttributeNamespace
		{
			get { return _namespace; }
			set { _namespace = value; }
		}

		#endregion

	}
}
