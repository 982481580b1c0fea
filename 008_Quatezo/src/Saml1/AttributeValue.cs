/*
 * Holds one attribute value as an arbitrary object, and delegates its conversion to and from XML
 * to an IAttributeValueParser. Parsing uses the parser passed in by the owning Attribute. Writing
 * uses the _parser field, which Attribute.GetXml assigns just before calling GetXml. Parser
 * failures in either direction are wrapped in a SamlException with a distinct status.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <AttributeValue> element supplies the value ofSAML attribute. 
	/// </summary>
	public class AttributeValue : SamlObject
	{
		#region - private members -

		object _value;
		/// <summary>
		/// No constructor sets this field, including the parsing one, so it stays null until an
		/// owning Attribute assigns it while writing.
		/// </summary>
		internal IAttributeValueParser _parser;

		#endregion

		#region - constructors -

		public AttributeValue ()
			: base(null)
		{
		}

		public AttributeValue (object attributeValue)
			: base(null)
		{
			_value = attributeValue;
		}
		
		#endregion

        internal AttributeValue(XmlElement xmlElement, IAttributeValueParser parser)
            : base(xmlElement)
        {
            if (!IsValid(xmlElement)) 
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttributeValue);
            
            try
            {
                // get object
                _value = parser.Parse(xmlElement);
            }
            catch (Exception ex)
            {
                // The parser's exception is passed along as the inner exception.
                throw new SamlException(ex, SamlExceptionStatus.FailedToDeserialize);
            }
        }

        #region - methods -

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("AttributeValue") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
		}

		public override string ToString ()
		{
			// Returns null, not an empty string, when no value is set.
			return (_value == null) ? null : _value.ToString();
		}

		public override XmlElement GetXml (XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");
			if (_parser == null) throw new SamlException("AttributeValue object was not initiated properly.");

			XmlElement element = xmlDocument.CreateElement("saml", "AttributeValue", "urn:oasis:names:tc:SAML:1.0:assertion");

			// A null value yields an empty AttributeValue element with no child node.
			if (_value != null)
			{
				try
				{
					element.AppendChild(_parser.ToXml(xmlDocument, _value));
				}
				catch (Exception ex)
				{
					throw new SamlException(ex, SamlExceptionStatus.FailedToSerializeAttributeValue);
				}
			}

			return element;
		}

 
		#endregion
		#region - properties -

		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}
		#endregion
	}
}
