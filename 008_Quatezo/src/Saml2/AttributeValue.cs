using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Attribute value.
  /// </summary>
  public class AttributeValue : SamlObject {
    /// <summary>
    ///   Data.
    /// </summary>
    private object _data;

    /// <summary>
    ///   Attribute value parser.
    /// </summary>
    internal IAttributeValueParser _valueParser;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public AttributeValue() : base(null) {}

    /// <summary>
    ///   Data constructor.
    /// </summary>
    /// <param name="data">
    ///   Data.
    /// </param>
    public AttributeValue(object data) : base(null) {
      // Data set this way has no value parser, so GetXml throws a SamlException unless
      // _valueParser is set elsewhere first.
      _data = data;
    }

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    /// <param name="valueParser">
    ///   Value parser.
    /// </param>
    internal AttributeValue(XmlElement xmlElement, IAttributeValueParser valueParser) : base(xmlElement) {
      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttributeValue);

      // Any parser failure, including a null parser, is wrapped as a deserialization
      // SamlException.
      try {
        _data = valueParser.Parse(xmlElement);
      } catch (Exception exception) {
        throw new SamlException(exception, SamlExceptionStatus.FailedToDeserialize);
      }
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 attribute value.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 attribute value.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("AttributeValue")
      && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
    }

    /// <summary>
    ///   Gets the string representation of the data.
    /// </summary>
    public override string ToString() {
      // Null data gives a null string rather than an empty one.
      if (_data == null)
        return null;

      return _data.ToString();
    }

    /// <summary>
    ///   Gets the XML representation.
    /// </summary>
    /// <param name="xmlDocument">
    ///   XML document.
    /// </param>
    /// <returns>
    ///   XML representation.
    /// </returns>
    public override XmlElement GetXml(XmlDocument xmlDocument) {
      var xmlElement = xmlDocument.CreateElement("saml", "AttributeValue", "urn:oasis:names:tc:SAML:2.0:assertion");

      // Null data produces an empty AttributeValue element.
      if (_data != null) {
        try {
          // Serialization depends on _valueParser; when it is null the resulting exception is
          // wrapped below.
          xmlElement.AppendChild(_valueParser.ToXml(xmlDocument, _data));
        } catch (Exception exception) {
          throw new SamlException(exception, SamlExceptionStatus.FailedToSerializeAttributeValue);
        }
      }

      return xmlElement;
    }

    /// <summary>
    ///   Data.
    /// </summary>
    public object Data {
      get {
        return _data;
      }

      set {
        _data = value;
      }
    }
  }
}
