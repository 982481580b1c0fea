namespace Quatezo.Saml2 {
  using System;
  using System.Xml;
  using Quatezo.Saml;

  /// <summary>
  /// Represents the SAML 2.0 Artifact element.
  /// Corresponds to the Artifact element defined in the SAML protocol XML schema.
  /// </summary>
  public class Artifact : SamlObject {
    /// <summary>
    /// Held as opaque text; nothing here parses or checks its format.
    /// </summary>
    private string _artifact;

    /// <summary>
    /// Initializes a new instance of the <see cref="Artifact"/> class.
    /// </summary>
    public Artifact() : base(null) {}

    /// <summary>
    /// Initializes a new instance of the <see cref="Artifact"/> class.
    /// </summary>
    /// <param name="artifactValue">The artifact string value.</param>
    public Artifact(string artifactValue) : base(null) {
      _artifact = artifactValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Artifact"/> class, based on a <see cref="XmlNode"/> instance.
    /// </summary>
    /// <param name="xmlElement">
    /// <para>An <see cref="XmlElement"/> containing data used to initialize the <see cref="Artifact"/>.</para>
    /// <para>
    /// The specified <see cref="XmlNode"/> is inspected, using the <see cref="IsValid"/> method, to determine
    /// if it represents a valid SAML 2.0 Artifact element.
    /// </para>
    /// </param>
    public Artifact(XmlElement xmlElement) : base(xmlElement) {
      if (!IsValid(xmlElement)) {
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnArtifact);
      }

      _artifact = xmlElement.InnerText;
    }

    /// <summary>
    /// Indicates whether the specified <see cref="XmlNode"/> represents a valid element.
    /// </summary>
    /// <param name="xmlElement">An <see cref="XmlElement"/> to evaluate.</param>
    /// <returns><b>true</b> if the specified <paramref name="xmlElement"/> represents a valid element; otherwise <b>false</b>.</returns>
    /// <remarks>
    /// <para>An element is valid if the following conditions are <b>true</b>:</para>
    /// <list type="number">
    /// <item><description><paramref name="xmlElement"/> is not <b>null</b>.</description></item>
    /// <item><description><paramref name="xmlElement"/> is an element whose local name is <b>Artifact</b>.</description></item>
    /// <item><description><paramref name="xmlElement"/> is an element whose namespace URI is <b>urn:oasis:names:tc:SAML:2.0:protocol</b>.</description></item>
    /// </list>
    /// </remarks>
    /// <seealso cref="XmlElement.LocalName"/>
    /// <seealso cref="XmlElement.NamespaceURI"/>
    public static bool IsValid(XmlElement xmlElement) {
      // Artifact is matched in the SAML 2.0 protocol namespace, while Action and Advice use the
      // assertion namespace.
      return xmlElement.LocalName.Equals("Artifact") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
    }

    /// <summary>
    /// Gets the artifact value.
    /// </summary>
    /// <returns>A <see cref="String"/> that represents the current <see cref="Artifact"/>.</returns>
    public override string ToString() {
      // Returns null when no value was set.
      return _artifact;
    }

    /// <summary>
    /// Gets the XML representing the artifact.
    /// </summary>
    /// <param name="xmlDocument">
    /// <para>The containing <see cref="XmlDocument"/> instance.</para>
    /// <para>
    /// The document is used to create the element from the <see cref="Artifact"/> data.
    /// </para>
    /// </param>
    /// <returns>An XmlElement representation of the Artifact element.</returns>
    public override XmlElement GetXml(XmlDocument xmlDocument) {
      XmlElement artifact = xmlDocument.CreateElement("samlp", "Artifact", "urn:oasis:names:tc:SAML:2.0:protocol");
      artifact.AppendChild(xmlDocument.CreateTextNode(_artifact));

      return artifact;
    }

    /// <summary>
    /// Gets or sets the artifact string value.
    /// </summary>
    /// <value>The artifact string value.</value>
    public string ArtifactValue {
      get { return _artifact; }
      set { _artifact = value; }
    }
  }
}
