using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Authentication context declaration reference.
  /// </summary>
  public class AuthnContextDeclRef : SamlObject {
    /// <summary>
    ///   URI.
    /// </summary>
    private string _uri;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public AuthnContextDeclRef() : base(null) {}

    /// <summary>
    ///   URI constructor.
    /// </summary>
    /// <param name="uri">
    ///   URI.
    /// </param>
    public AuthnContextDeclRef(string uri) : base(null) {
      _uri = uri;
    }

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    public AuthnContextDeclRef(XmlElement xmlElement) : base(xmlElement) {
      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthnContextDeclRef);

      // InnerText flattens any nested markup into one string.
      _uri = xmlElement.InnerText;
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 authentication context declaration reference.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 authentication context declaration reference.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("AuthnContextDeclRef")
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
        "saml", "AuthnContextDeclRef", "urn:oasis:names:tc:SAML:2.0:assertion");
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
