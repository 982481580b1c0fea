namespace Quatezo.Saml1 {
  using System;
  using System.Xml;
  using Quatezo.Saml;

  /// <summary>
  /// Represents the RespondWith constructs defined by SAML 1.1.
  /// Corresponds to the RespondWith element defined in the SAML XML schema.
  /// </summary>
  public class RespondWith : SamlObject {
    /// <summary>
    /// Null when built by the parameterless constructor, in which case GetXml writes an empty
    /// RespondWith element.
    /// </summary>
    private string _value;

    /// <summary>
    /// Creates RespondWith instance.
    /// </summary>
    public RespondWith()
      : base (null) {
    }

    /// <summary>
    /// Creates RespondWith with value specified.
    /// </summary>
    /// <param name="respondWithValue">RespondWith value</param>
    public RespondWith(string respondWithValue) : base(null) {
      _value = respondWithValue;
    }

    /// <summary>
    /// Creates RespondWith instance with xml type value.
    /// </summary>
    /// <param name="xmlElement">RespondWith element from a xml document</param>
    /// <exception cref="SamlException">
    /// <para>Thrown if <see cref="IsValid(XmlElement)"/> on <paramref name="xmlElement"/> return false</para>
    /// </exception>
    public RespondWith(XmlElement xmlElement) : base(xmlElement) {
      if (!IsValid(xmlElement)) {
        throw new SamlException(SamlExceptionStatus.XmlIsNotARespondWith);
      }

      // InnerText joins all descendant text, so markup nested inside RespondWith is flattened into
      // one string.
      _value = xmlElement.InnerText;
    }

    /// <summary>
    /// Checks if the XmlElement is a RespondWith element
    /// </summary>
    /// <param name="xmlElement">Xml element from a xml document to check</param>
    /// <returns>true if the element is the one, otherwise false</returns>
    /// <exception cref="ArgumentNullException">
    /// <para>Thrown if <paramref name="xmlElement"/> is a null reference.</para>
    /// </exception>
    public static bool IsValid(XmlElement xmlElement) {
      if (xmlElement == null) {
        throw new ArgumentNullException("xmlElement");
      }

      return xmlElement.LocalName.Equals("RespondWith") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:protocol");
    }

    /// <summary>
    /// Gets the XML representation of the RespondWith
    /// </summary>
    /// <param name="xmlDocument">
    /// <code>XmlDocument</code> instance that will be used to create a contained
    /// <code>XmlElement</code> instance.
    /// </param>
    /// <returns>The XML-element representing the RespondWith</returns>
    /// <exception cref="ArgumentNullException">
    /// <para>Thrown if <paramref name="xmlDocument"/> is a null reference.</para>
    /// </exception>
    public override XmlElement GetXml(XmlDocument xmlDocument) {
      if (xmlDocument == null) {
        throw new ArgumentNullException("xmlDocument");
      }

      XmlElement xmlElement = xmlDocument.CreateElement("samlp", "RespondWith", "urn:oasis:names:tc:SAML:1.0:protocol");
      // CreateTextNode escapes the value, so characters such as '<' are written as entities, not
      // markup.
      xmlElement.AppendChild(xmlDocument.CreateTextNode(_value));

      return xmlElement;
    }

    /// <summary>
    /// Gets or sets the RespondWith value
    /// </summary>
    public string Value {
      get { return _value; }
      set { _value = value; }
    }
  }
}
