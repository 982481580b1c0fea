using System;
using System.Web;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Authentication context declaration.
  /// </summary>
  public class AuthnContextDecl : SamlObject {
    /// <summary>
    ///   Declaration.
    /// </summary>
    private string _declaration;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public AuthnContextDecl() : base(null) {}

    /// <summary>
    ///   Declaration constructor.
    /// </summary>
    /// <param name="declaration">
    ///   Declaration.
    /// </param>
    public AuthnContextDecl(string declaration) : base(null) {
      _declaration = declaration;
    }

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    public AuthnContextDecl(XmlElement xmlElement) : base(xmlElement) {
      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthnContextDecl);

      // The inner markup is kept as a string; HtmlDecode turns escaped entities back into
      // characters, so escaped text becomes raw markup.
      _declaration = HttpUtility.HtmlDecode(xmlElement.InnerXml);
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 authentication context declaration.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 authentication context declaration.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("AuthnContextDecl")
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
      var xmlElement = xmlDocument.CreateElement("saml", "AuthnContextDecl", "urn:oasis:names:tc:SAML:2.0:assertion");

      // Null or empty declarations produce an empty element.
      if (!string.IsNullOrEmpty(_declaration)) {
        try {
          var declarationXmlDocument = new XmlDocument();
          // With no resolver, external entities and DTDs are not fetched while the declaration is
          // parsed.
          declarationXmlDocument.XmlResolver = null;
          declarationXmlDocument.PreserveWhitespace = true;
          declarationXmlDocument.LoadXml(_declaration);

          // A well-formed declaration is imported as real XML so it keeps its structure.
          xmlElement.AppendChild(xmlDocument.ImportNode(declarationXmlDocument.DocumentElement, true));
        } catch (Exception) {
          // Text that is not well-formed XML is written as escaped text instead of failing.
          xmlElement.AppendChild(xmlDocument.CreateTextNode(_declaration));
        }
      }

      return xmlElement;
    }

    /// <summary>
    ///   Declaration.
    /// </summary>
    public string Declaration {
      get {
        return _declaration;
      }

      set {
        _declaration = value;
      }
    }
  }
}
