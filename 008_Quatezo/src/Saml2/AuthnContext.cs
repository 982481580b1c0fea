using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Authentication context.
  /// </summary>
  public class AuthnContext : SamlObject {
    /// <summary>
    ///   Authenticating authorities.
    /// </summary>
    private IList<AuthenticatingAuthority> _authenticatingAuthorities;

    /// <summary>
    ///   Authentication context class reference.
    /// </summary>
    private AuthnContextClassRef _authnContextClassRef;

    /// <summary>
    ///   Authentication context declaration.
    /// </summary>
    private AuthnContextDecl _authnContextDecl;

    /// <summary>
    ///   Authentication context declaration reference.
    /// </summary>
    private AuthnContextDeclRef _authnContextDeclRef;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public AuthnContext() : base(null) {
      _authenticatingAuthorities = new List<AuthenticatingAuthority>();
    }

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    public AuthnContext(XmlElement xmlElement) : base(xmlElement) {
      _authenticatingAuthorities = new List<AuthenticatingAuthority>();

      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthenticationContext);

      foreach (var childNode in xmlElement.ChildNodes)
        if (childNode is XmlElement) {
          var childElement = (XmlElement)childNode;
          // The names are fully qualified because the properties of this class share the type
          // names. A repeated single-valued child overwrites the earlier one, so the last one
          // wins.
          if (Quatezo.Saml2.AuthnContextClassRef.IsValid(childElement))
            _authnContextClassRef = new AuthnContextClassRef(childElement);
          else if (Quatezo.Saml2.AuthnContextDecl.IsValid(childElement))
            _authnContextDecl = new AuthnContextDecl(childElement);
          else if (Quatezo.Saml2.AuthnContextDeclRef.IsValid(childElement))
            _authnContextDeclRef = new AuthnContextDeclRef(childElement);
          else if (AuthenticatingAuthority.IsValid(childElement))
            _authenticatingAuthorities.Add(new AuthenticatingAuthority(childElement));
        }
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 authentication context.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 authentication context.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("AuthnContext")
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
      // Children are written in a fixed order, class ref, declaration, declaration ref, then
      // authorities, whatever the order read in.
      var xmlElement = xmlDocument.CreateElement("saml", "AuthnContext", "urn:oasis:names:tc:SAML:2.0:assertion");

      if (_authnContextClassRef != null)
        xmlElement.AppendChild(_authnContextClassRef.GetXml(xmlDocument));

      if (_authnContextDecl != null)
        xmlElement.AppendChild(_authnContextDecl.GetXml(xmlDocument));

      if (_authnContextDeclRef != null)
        xmlElement.AppendChild(_authnContextDeclRef.GetXml(xmlDocument));

      // Setting AuthenticatingAuthorities to null makes this loop throw.
      foreach (var authenticatingAuthority in _authenticatingAuthorities)
        xmlElement.AppendChild(authenticatingAuthority.GetXml(xmlDocument));

      return xmlElement;
    }

    /// <summary>
    ///   Authenticating authorities.
    /// </summary>
    public IList<AuthenticatingAuthority> AuthenticatingAuthorities {
      get {
        return _authenticatingAuthorities;
      }

      set {
        _authenticatingAuthorities = value;
      }
    }

    /// <summary>
    ///   Authentication context class reference.
    /// </summary>
    public AuthnContextClassRef AuthnContextClassRef {
      get {
        return _authnContextClassRef;
      }

      set {
        _authnContextClassRef = value;
      }
    }

    /// <summary>
    ///   Authentication context declaration.
    /// </summary>
    public AuthnContextDecl AuthnContextDecl {
      get {
        return _authnContextDecl;
      }

      set {
        _authnContextDecl = value;
      }
    }

    /// <summary>
    ///   Authentication context declaration reference.
    /// </summary>
    public AuthnContextDeclRef AuthnContextDeclRef {
      get {
        return _authnContextDeclRef;
      }

      set {
        _authnContextDeclRef = value;
      }
    }
  }
}
