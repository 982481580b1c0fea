using System.Security.Cryptography.Xml;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   SAML V2 authentication query.
  /// </summary>
  public class AuthnQuery : SubjectQuery {
    /// <summary>
    ///   Requested authentication context.
    /// </summary>
    private RequestedAuthnContext _requestedAuthnContext;

    /// <summary>
    ///   Session index.
    /// </summary>
    private string _sessionIndex;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public AuthnQuery() {}

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    public AuthnQuery(XmlElement xmlElement) : base(xmlElement) {
      // Runs after the base constructor has already processed the element.
      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthenticationQuery);

      // An absent SessionIndex leaves the field null, which GetXml then omits.
      if (xmlElement.HasAttribute("SessionIndex"))
        _sessionIndex = xmlElement.GetAttribute("SessionIndex");

      foreach (var childNode in xmlElement.ChildNodes)
        if (childNode is XmlElement) {
          var childElement = (XmlElement)childNode;
          // A repeated RequestedAuthnContext overwrites the earlier one; other children are
          // ignored.
          if (Quatezo.Saml2.RequestedAuthnContext.IsValid(childElement))
            _requestedAuthnContext = new RequestedAuthnContext(childElement);
        }
    }

    /// <summary>
    ///   Creates a new XML signature.
    /// </summary>
    /// <returns>
    ///   Signed XML.
    /// </returns>
    protected override SignedXml CreateSignedXml() {
      // The signing document is created once and reused, so later changes are not included in it.
      if (base.ownerDocument == null) {
        var xmlElement = GetXml();
        base.ownerDocument = xmlElement.OwnerDocument;
      }

      return new NameIdMappingResponseSignedXml(base.ownerDocument);
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 authentication query.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 authentication query.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("AuthnQuery")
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
      var xmlElement = xmlDocument.CreateElement("samlp", "AuthnQuery", "urn:oasis:names:tc:SAML:2.0:protocol");
      UpdateXml(xmlElement);

      // An empty session index is treated like an absent one and not written.
      if (!string.IsNullOrEmpty(_sessionIndex))
        xmlElement.SetAttribute("SessionIndex", _sessionIndex);

      if (_requestedAuthnContext != null)
        xmlElement.AppendChild(_requestedAuthnContext.GetXml(xmlDocument));

      return xmlElement;
    }

    /// <summary>
    ///   Requested authentication context.
    /// </summary>
    public RequestedAuthnContext RequestedAuthnContext {
      get {
        return _requestedAuthnContext;
      }

      set {
        _requestedAuthnContext = value;
      }
    }

    /// <summary>
    ///   Session index.
    /// </summary>
    public string SessionIndex {
      get {
        return _sessionIndex;
      }

      set {
        _sessionIndex = value;
      }
    }
  }
}
