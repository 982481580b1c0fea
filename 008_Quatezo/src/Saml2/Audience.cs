using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Audience.
  /// </summary>
  public class Audience : SamlObject {
    /// <summary>
    ///   URI.
    /// </summary>
    private string _uri;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public Audience() : base(null) {}

    /// <summary>
    ///   URI constructor.
    /// </summary>
    /// <param name="uri">
    ///   URI.
    /// </param>
    public Audience(string uri) : base(null) {
      _uri = uri;
    }

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    public Audience(XmlElement xmlElement) : base(xmlElement) {
      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAudience);

      // InnerText concatenates all descendant text, so markup inside the element is flattened.
      _uri = xmlElement.InnerText;
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 audience.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 audience.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("Audience")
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
      var xmlElement = xmlDocument.CreateElement("saml", "Audience", "urn:oasis:names:tc:SAML:2.0:assertion");
      // A null URI yields an empty Audience element.
      xmlElement.AppendChild(xmlDocument.CreateTextNode(_uri));

      return xmlElement;
    }

    /// <summary>
    ///   URI.
    /// </summary>
    public string Uri {
      get {
        return _uri;
      }

      set {
        _uri = value;
      }
    }
  }
}
