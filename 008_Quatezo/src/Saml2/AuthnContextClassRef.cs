using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Authentication context class reference.
  /// </summary>
  public class AuthnContextClassRef : SamlObject {
    /// <summary>
    ///   URI.
    /// </summary>
    private string _uri;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public AuthnContextClassRef() : base(null) {}

    /// <summary>
    ///   URI constructor.
    /// </summary>
    /// <param name="uri">
    ///   URI.
    /// </param>
    public AuthnContextClassRef(string uri) : base(null) {
      _uri = uri;
    }

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    public AuthnContextClassRef(XmlElement xmlElement) : base(xmlElement) {
      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthnContextClassRef);

      // InnerText flattens any nested markup into one string.
      _uri = xmlElement.InnerText;
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 authentication context class reference.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 authentication context class reference.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("AuthnContextClassRef")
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
        "saml", "AuthnContextClassRef", "urn:oasis:names:tc:SAML:2.0:assertion");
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
