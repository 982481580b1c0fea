namespace Quatezo.Saml2 {
  using Quatezo.Saml;
  using System.Xml;

  /// <summary>
  /// Represent signable SAML2 elements.
  /// </summary>
  public abstract class SignableSaml2Object : SignableSamlObject {
    /// <summary>
    /// Initializes a new instance of the <see cref="SignableSaml2Object"/> class.
    /// </summary>
    /// <exception cref="SamlException">
    /// Thrown if the <paramref name="element"/> is invalid or the element has incorrect tag or namespace.
    /// </exception>
    protected SignableSaml2Object(XmlElement element) : base(element) {}

    /// <summary>
    /// <see cref="SignableSamlObject.DefaultInclusiveNamespacesPrefixList"/>
    /// </summary>
    protected override string DefaultInclusiveNamespacesPrefixList {
      // Prefixes passed as the inclusive namespaces list when these objects are signed with
      // exclusive canonicalization.
      get { return "#default saml ds xs xsi"; }
    }
  }
}
