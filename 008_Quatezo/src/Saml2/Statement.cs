using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Base class of statements.
  /// </summary>
  public abstract class Statement : SamlObject {
    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="element">
    ///   XML.
    /// </param>
    protected Statement(XmlElement element) : base(element) {}
  }
}
