using System.Collections.Generic;
using System.Security.Cryptography.Xml;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Defines a SAML V2 attribute query.
  /// </summary>
  public class AttributeQuery : SubjectQuery {
    /// <summary>
    ///   Attributes.
    /// </summary>
    private readonly IList<Attribute> _attributes;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public AttributeQuery() {
      // The default constructor leaves the base data unset; only the attribute list is created
      // here.
      _attributes = new List<Attribute>();
    }

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    public AttributeQuery(XmlElement xmlElement) : base(xmlElement) {
      _attributes = new List<Attribute>();

      // The check name differs from IsValid below; the exception is raised only after the base
      // constructor has already run on the element.
      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttributeQuery);

      // Child elements that are not SAML attributes are silently ignored rather than rejected.
      foreach (var childNode in xmlElement.ChildNodes)
        if (childNode is XmlElement) {
          var childElement = (XmlElement)childNode;
          if (Attribute.IsValid(childElement))
            _attributes.Add(new Attribute(childElement));
        }
    }

    /// <summary>
    ///   Creates a new XML signature.
    /// </summary>
    /// <returns>
    ///   Signed XML.
    /// </returns>
    protected override SignedXml CreateSignedXml() {
      // The signature document is built once from GetXml and then reused, so later edits to the
      // query are not reflected in a signature made afterwards.
      if (base.ownerDocument == null) {
        var xmlElement = GetXml();
        base.ownerDocument = xmlElement.OwnerDocument;
      }

      return new NameIdMappingResponseSignedXml(base.ownerDocument);
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 attribute query.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 attribute query.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("AttributeQuery")
      && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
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
      var xmlElement = xmlDocument.CreateElement("samlp", "AttributeQuery", "urn:oasis:names:tc:SAML:2.0:protocol");
      UpdateXml(xmlElement);

      // Attributes are written in list order after the base content from UpdateXml.
      foreach (var attribute in _attributes)
        xmlElement.AppendChild(attribute.GetXml(xmlDocument));

      return xmlElement;
    }

    /// <summary>
    ///   Attributes.
    /// </summary>
    public IList<Attribute> Attributes {
      get {
        return _attributes;
      }
    }
  }
}
