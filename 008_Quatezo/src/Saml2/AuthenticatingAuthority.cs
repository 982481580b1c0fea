using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Authenticating authority.
  /// </summary>
  public class AuthenticatingAuthority : SamlObject {
    /// <summary>
    ///   URI.
    /// </summary>
    private string _uri;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public AuthenticatingAuthority() : base(null) {}

    /// <summary>
    ///   URI constructor.
    /// </summary>
    /// <param name="uri">
    ///   URI.
    /// </param>
    public AuthenticatingAuthority(string uri) : base(null) {
      _uri = uri;
    }

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    public AuthenticatingAuthority(XmlElement xmlElement) : base(xmlElement) {
      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthenticatingAuthority);

      // InnerText flattens any nested markup into one string.
      _uri = xmlElement.InnerText;
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 authenticating authority.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 authenticating authority.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("AuthenticatingAuthority")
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
        "saml", "AuthenticatingAuthority", "urn:oasis:names:tc:SAML:2.0:assertion");
      // A null URI yields an empty element.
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
