/*
 * Models a SAML 2.0 attribute: its Name, NameFormat and FriendlyName plus an ordered list of
 * AttributeValue objects. The values come either from the element's AttributeValue children or, in
 * the four-argument constructor, from a single string. Reading and writing both get a value parser
 * from AttributeValueParserFactory, keyed by the name and name format in force at that moment.
 * Derived classes create the element itself and call UpdateXml to fill in the attributes and value
 * children.
 */
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public abstract class AbstractAttribute : SamlObject
    {
        /// <summary>
        /// Every constructor creates this list and nothing replaces it; Values hands out this same
        /// list, so callers add or remove values in place.
        /// </summary>
        private readonly IList<AttributeValue> m_attributeValues;
        private string m_friendlyName;
        private string m_name;
        private string m_nameFormat;

        protected AbstractAttribute() : base(null)
        {
            m_attributeValues = new List<AttributeValue>();
        }

        protected AbstractAttribute(XmlElement xmlElement) : base(xmlElement)
        {
            m_attributeValues = new List<AttributeValue>();

            // An absent XML attribute leaves its field null, and UpdateXml later omits null or
            // empty fields.
            if (xmlElement.HasAttribute("Name")) {
                m_name = xmlElement.GetAttribute("Name");
            }
            if (xmlElement.HasAttribute("NameFormat")) {
                m_nameFormat = xmlElement.GetAttribute("NameFormat");
            }
            if (xmlElement.HasAttribute("FriendlyName")) {
                m_friendlyName = xmlElement.GetAttribute("FriendlyName");
            }

            // create attribute value parser
            IAttributeValueParser attributeValueParser = AttributeValueParserFactory.GetAttributeValueParser(m_name, m_nameFormat);

            // go through child nodes
            foreach (XmlNode node in xmlElement.ChildNodes) {
                // Non-element children are skipped, and only elements that AttributeValue.IsValid
                // accepts are kept, in document order; anything else is dropped and is not written
                // back.
                if (node is XmlElement) {
                    XmlElement element = (XmlElement) node;
                    if (AttributeValue.IsValid(element)) {
                        // The parser was chosen from the Name and NameFormat read just above,
                        // which is why those attributes are read before the children.
                        m_attributeValues.Add(new AttributeValue(element, attributeValueParser));
                    }
                }
            }
        }

        protected AbstractAttribute(string name, string nameFormat, string friendlyName) : base(null)
        {
            m_attributeValues = new List<AttributeValue>();

            m_name = name;
            m_nameFormat = nameFormat;
            m_friendlyName = friendlyName;
        }

        protected AbstractAttribute(string name, string nameFormat, string friendlyName, string attributeValue) : base(null)
        {
            m_attributeValues = new List<AttributeValue>();

            m_name = name;
            m_nameFormat = nameFormat;
            m_friendlyName = friendlyName;
            // A null value gives an attribute with no values, the same result as the
            // three-argument constructor.
            if (attributeValue != null) {
                // add attribute value
                m_attributeValues.Add(new AttributeValue(attributeValue));
            }
        }

        /// <summary>
        /// Writes only the non-empty naming attributes, then one child per value in list order; it
        /// only appends, so it expects a freshly created element.
        /// </summary>
        protected void UpdateXml(XmlElement xmlElement)
        {
            if (!string.IsNullOrEmpty(m_name)) {
                xmlElement.SetAttribute("Name", m_name);
            }
            if (!string.IsNullOrEmpty(m_nameFormat)) {
                xmlElement.SetAttribute("NameFormat", m_nameFormat);
            }
            if (!string.IsNullOrEmpty(m_friendlyName)) {
                xmlElement.SetAttribute("FriendlyName", m_friendlyName);
            }

            // create attribute value parser
            IAttributeValueParser attributeValueParser = AttributeValueParserFactory.GetAttributeValueParser(m_name, m_nameFormat);

            // add all attribute values as child nodes
            for (int i = 0; i < m_attributeValues.Count; i++) {
                AttributeValue attributeValue = m_attributeValues[i];
                // Each value is given the parser for the current Name and NameFormat before it is
                // serialized, so renaming an attribute after parsing changes how its values are
                // written.
                attributeValue._valueParser = attributeValueParser;
                xmlElement.AppendChild(attributeValue.GetXml(xmlElement.OwnerDocument));
            }
        }

        public string FriendlyName
        {
            get { 
                return m_friendlyName; 
            }
            set { 
                m_friendlyName = value;
            }
        }

        public string Name
        {
            get { 
                return m_name; 
            }
            set { 
                m_name = value; 
            }
        }

        public string NameFormat
        {
            get { 
                return m_nameFormat; 
            }
            set { 
                m_nameFormat = value;
            }
        }
        
        // attributevalues
        public IList<AttributeValue> Values
        {
            get { 
                return m_attributeValues; 
            }
        }
    }
}
