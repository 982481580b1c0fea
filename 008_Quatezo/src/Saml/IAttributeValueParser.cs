using System.Xml;

namespace Quatezo.Saml
{
    /// <summary>
    /// A parser for attribute values.
    /// </summary>
    public interface IAttributeValueParser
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
        object Parse(
            XmlElement parentElement);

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
        /// The XML node containing the attribute value object.
        /// </returns>
        XmlNode ToXml(
            XmlDocument document,
            object attributeValue);
    }
}
