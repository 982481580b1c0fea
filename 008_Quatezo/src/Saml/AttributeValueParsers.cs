/*
 * Turns SAML attribute value elements into objects and back, using one of two approaches: plain
 * text decoded from the element's inner markup, or the first child element kept as XML. Each
 * parser's ToXml produces the node shape its own Parse reads, so a value should be written back by
 * the parser that read it. AttributeValueParserFactory keeps one registry for the whole process,
 * keyed on namespace and name. Callers fill it through AddAttributeValueParser.
 * GetAttributeValueParser falls back through broader and broader keys until it reaches a catch-all
 * entry, and otherwise returns a new SimpleTextAttributeValueParser.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml;

namespace Quatezo.Saml
{
    /// <summary>
    /// A concrete parser for simple text attribute values.
    /// </summary>
    public class SimpleTextAttributeValueParser : IAttributeValueParser
    {
        /// <summary>
        /// Parses the XML element into an attribute value object.
        /// </summary>
        /// <param name="parentElement">
        /// The XML element containing the attribute value.
        /// </param>
        /// <returns>
        /// The attribute value object.
        /// </returns>
        public object Parse(
            XmlElement parentElement)
        {
            if (parentElement == null)
            {
                throw new ArgumentNullException("parentElement");
            }

            // InnerXml keeps entity escapes such as &amp;amp;, and HtmlDecode turns them back into
            // literal characters; any child markup is returned as text rather than rejected.
            return HttpUtility.HtmlDecode(parentElement.InnerXml);
        }

        /// <summary>
        /// Serializes an attribute value object into XML.
        /// </summary>
        /// <param name="document">
        /// The parent XML document that will contain the attribute value.
        /// </param>
        /// <param name="attributeValue">
        /// The attribute value object.
        /// </param>
        /// <returns>
        /// The XML element containing the attribute value
        /// object.
        /// </returns>
        public XmlNode ToXml(
            XmlDocument document,
            object attributeValue)
        {
            if (attributeValue == null)
            {
                throw new ArgumentNullException("attributeValue");
            }

            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // A text node is escaped when the document is written, so a value a<b is stored as
            // a&amp;lt;b and Parse returns a<b again.
            return document.CreateTextNode(attributeValue.ToString());
        }
    }

    /// <summary>
    /// A base class for parsers of attribute values consisting of XML.
    /// </summary>
    public class XmlAttributeValueParser : IAttributeValueParser
    {
        /// <summary>
        /// Parses the XML element into an attribute value object.
        /// </summary>
        /// <param name="parentElement">
        /// The XML element containing the attribute value.
        /// </param>
        /// <returns>
        /// The attribute value object.
        /// </returns>
        public object Parse(
            XmlElement parentElement)
        {
            if (parentElement == null)
            {
                throw new ArgumentNullException("parentElement");
            }

            // Only the first element child is returned; text, whitespace and comment nodes before
            // it are skipped, and any later elements are ignored.
            foreach (var childNode in parentElement.ChildNodes)
            {
                if (childNode is XmlElement)
                {
                    return childNode;
                }
            }

            // A value with no element child, such as plain text, gives null rather than an
            // exception.
            return null;
        }

        /// <summary>
        /// Serializes an attribute value object into XML.
        /// </summary>
        /// <param name="document">
        /// The parent XML document that will contain the attribute value.
        /// </param>
        /// <param name="attributeValue">
        /// The attribute value object.
        /// </param>
        /// <returns>
        /// The XML element containing the attribute value
        /// object.
        /// </returns>
        public XmlNode ToXml(
            XmlDocument document,
            object attributeValue)
        {
            if (attributeValue == null)
            {
                throw new ArgumentNullException("attributeValue");
            }

            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // The value must be an XmlElement or the cast throws InvalidCastException; ImportNode
            // makes a deep copy owned by document, which must happen before it can be appended
            // there, and the caller's element is left unchanged.
            return document.ImportNode((XmlElement)attributeValue, true);
        }
    }

    /// <summary>
    /// A factory for producing attribute value parsers.
    /// </summary>
    public static class AttributeValueParserFactory
    {
        #region fields

        /// <summary>
        /// Every caller in the process shares this registry; keys come from MakeKey, and a later
        /// registration for the same key replaces the earlier one.
        /// </summary>
        private static readonly IDictionary<string, IAttributeValueParser> AttributeValueParsers =
            new Dictionary<string, IAttributeValueParser>();

        #endregion fields

        #region factory

        /// <summary>
        /// Returns the compatible attribute value parser for an attribute with the specified namespace and name.
        /// </summary>
        /// <param name="attributeName">
        /// The name of the attribute.
        /// </param>
        /// <param name="attributeExtensionValue">
        /// The extension value of the attribute.
        /// </param>
        /// <returns>
        /// A compatible attribute value parser.
        /// </returns>
        public static IAttributeValueParser GetAttributeValueParser(
            string attributeName,
            string attributeExtensionValue)
        {
            // Lookup runs from most to least specific: extension value with name, name alone,
            // extension value alone, then the catch-all registered with both null. Note that the
            // extension value fills the namespace slot. After AddAttributeValueParser("urn:x",
            // "Role", p), GetAttributeValueParser("Role", "urn:x") hits "urn:x$Role" first, while
            // GetAttributeValueParser("Role", "urn:y") misses p and moves on to "$Role".
            string key = MakeKey(attributeExtensionValue, attributeName);
            if (AttributeValueParsers.ContainsKey(key))
            {
                return AttributeValueParsers[key];
            }

            key = MakeKey(null, attributeName);
            if (AttributeValueParsers.ContainsKey(key))
            {
                return AttributeValueParsers[key];
            }

            key = MakeKey(attributeExtensionValue, null);
            if (AttributeValueParsers.ContainsKey(key))
            {
                return AttributeValueParsers[key];
            }

            key = MakeKey(null, null);
            if (AttributeValueParsers.ContainsKey(key))
            {
                return AttributeValueParsers[key];
            }

            // When nothing is registered, not even the catch-all, each call gets a new plain text
            // parser, so unknown attributes are read as text.
            return new SimpleTextAttributeValueParser();
        }

        /// <summary>
        /// Registers an attribute value parser for the specified attribute namespace and name.
        /// </summary>
        /// <param name="attributeNamespace">
        /// The namespace of the attribute.
        /// </param>
        /// <param name="attributeName">
        /// The name of the attribute.
        /// </param>
        /// <param name="parser">
        /// The parser to register.
        /// </param>
        public static void AddAttributeValueParser(
            string attributeNamespace,
            string attributeName,
            IAttributeValueParser parser)
        {
            string key = MakeKey(attributeNamespace, attributeName);
            // The indexer adds or overwrites, so registering the same key again never throws;
            // passing null or empty for either part registers one of the broader fallback keys.
            AttributeValueParsers[key] = parser;
        }

        /// <summary>
        /// Removes the attribute value parser for the specified attribute namespace and name.
        /// </summary>
        /// <param name="attributeNamespace">
        /// The namespace of the parser to remove.
        /// </param>
        /// <param name="attributeName">
        /// The name of the parser to remove.
        /// </param>
        public static void RemoveAttributeValueParser(
            string attributeNamespace,
            string attributeName)
        {
            string key = MakeKey(attributeNamespace, attributeName);
            if (AttributeValueParsers.ContainsKey(key))
            {
                // Removing a key that was never registered does nothing.
                AttributeValueParsers.Remove(key);
            }
        }

        /// <summary>
        /// Concatenation turns null into an empty string, so null and "" give the same key: (null,
        /// "Role") and ("", "Role") both become "$Role", and (null, null) becomes "$".
        /// </summary>
        private static string MakeKey(
            string attributeNamespace,
            string attributeName)
        {
            return
                attributeNamespace + "$" + attributeName;
        }

        #endregion factory
    }
}
