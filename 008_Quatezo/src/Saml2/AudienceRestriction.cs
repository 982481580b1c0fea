using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Audience restriction.
  /// </summary>
  public class AudienceRestriction : Condition {
    /// <summary>
    ///   Audiences.
    /// </summary>
    private IList<Audience> _audiences;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public AudienceRestriction() : base(null) {
      // The list starts empty; an empty restriction is written as an element with no children.
      _audiences = new List<Audience>();
    }

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    public AudienceRestriction(XmlElement xmlElement) : base(xmlElement) {
      _audiences = new List<Audience>();

      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAudienceRestriction);

      // Only Audience children are kept, in document order; other elements are ignored.
      foreach (var childNode in xmlElement.ChildNodes)
        if (childNode is XmlElement) {
          var childElement = (XmlElement)childNode;
          if (Audience.IsValid(childElement))
            _audiences.Add(new Audience(childElement));
        }
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 audience restriction.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 audience restriction.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("AudienceRestriction")
      && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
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
      var xmlElement = xmlDocument.CreateElement(
        "saml", "AudienceRestriction", "urn:oasis:names:tc:SAML:2.0:assertion");

      // Setting Audiences to null makes this loop throw.
      foreach (var audience in _audiences)
        xmlElement.AppendChild(audience.GetXml(xmlDocument));

      return xmlElement;
    }

    /// <summary>
    ///   Audiences.
    /// </summary>
    public IList<Audience> Audiences {
      get {
        return _audiences;
      }

      set {
        _audiences = value;
      }
    }
  }
}
