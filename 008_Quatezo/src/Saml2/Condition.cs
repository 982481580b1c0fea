using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Base class of conditions.
  /// </summary>
  public abstract class Condition : SamlObject {
    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="element">
    ///   XML.
    /// </param>
    protected Condition(XmlElement element) : base(element) {}
  }
}
