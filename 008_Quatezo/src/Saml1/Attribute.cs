/*
 * Models one named attribute together with its list of values. When parsing, the element's
 * AttributeName and AttributeNamespace select a parser from AttributeValueParserFactory, and that
 * parser turns each AttributeValue child into an object. When writing, GetXml looks up the parser
 * again for the current name and namespace and hands it to every value before serializing it.
 * Values added through the list or the properties are therefore written with the parser that
 * matches the attribute at write time.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <Attribute> element identifies an attribute by its name and namespace.
	/// It either specifies or contains the value(s) of the attribute:
	/// </summary>
	public class Attribute : SamlObject
	{
		#region - private members -

		string _name;
		string _namespace;
		IList<AttributeValue> _attributeValues;

		#endregion

		#region - constructors -

		public Attribute ()
			: base(null)
		{
			_attributeValues = new List<AttributeValue>();
		}

		public Attribute (XmlElement xmlElement)
			: base(xmlElement)
		{
			_attributeValues = new List<AttributeValue>();

			if (!IsValid(xmlElement)) throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttribute);

			// GetAttribute returns an empty string, not null, when an attribute is absent, so a
			// parsed Attribute never has a null name or namespace.
			_name = xmlElement.GetAttribute("AttributeName");
			_namespace = xmlElement.GetAttribute("AttributeNamespace");

			IAttributeValueParser parser = AttributeValueParserFactory.GetAttributeValueParser(_name, _namespace);
			foreach (XmlNode xmlNode in xmlElement.ChildNodes)
			{
				// Text, comment and whitespace nodes are skipped here, and element children other
				// than AttributeValue are ignored.
				if (xmlNode is XmlElement)
				{
					XmlElement xmlChild = (System.Xml.XmlElement)xmlNode;
					if (AttributeValue.IsValid(xmlChild))
						_attributeValues.Add(new AttributeValue(xmlChild, parser));
				}
			}
		}

		public Attribute (string attributeName, string attributeNamespace)
			: base(null)
		{
			_attributeValues = new List<AttributeValue>();
			_name = attributeName;
			_namespace = attributeNamespace;
		}

		public Attribute (string attributeName, string attributeNamespace, string attributeValue)
			: base(null)
		{
			_attributeValues = new List<AttributeValue>();
			_name = attributeName;
			_namespace = attributeNamespace;
			// A null value produces an attribute with an empty value list rather than a list
			// holding one null entry.
			if (attributeValue != null)
				_attributeValues.Add(new AttributeValue(attributeValue));
		}

		#endregion

		#region - methods -

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("Attribute") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
		}

		public override XmlElement GetXml (XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");

			XmlElement element = xmlDocument.CreateElement("saml", "Attribute", "urn:oasis:names:tc:SAML:1.0:assertion");
			element.SetAttribute("AttributeName", _name);
			element.SetAttribute("AttributeNamespace", _namespace);

			IAttributeValueParser parser = AttributeValueParserFactory.GetAttributeValueParser(_name, _namespace);
			for (int i = 0; i < _attributeValues.Count; i++)
			{
				AttributeValue attributeValue = _attributeValues[i];
				// The value's parser must be set before its GetXml runs, because that method
				// throws when no parser is assigned.
				attributeValue._parser = parser;
				element.AppendChild(attributeValue.GetXml(xmlDocument));
			}

			return element;
		}

		#endregion

        #region - properties -

		public string Name
        {
			get { return _name; }
			set { _name = value; }
        }

		public string Namespace
        {
			get { return _namespace; }
			set { _namespace = value; }
        }

		public IList<AttributeValue> AttributeValues
		{
			get { return _attributeValues; }
			set { _attributeValues = value; }
		}
		#endregion

	}
}
