namespace Quatezo.Saml2 {
  using System;
  using System.Xml;
  using Quatezo.Saml;

  /// <summary>
  /// <para>
  /// Represents the SAML 2.0 RequestAbstractType construct.
  /// The type represents the native type behind the various specific request messages as defined in the SAML oasis-sstc-saml-schema-protocol-2.0.xsd XML schema.
  /// </para>
  /// <para>
  /// The SAML 2.0 protocols utilize a common RequestAbstractType format for specifying authentication requests, etc. Specific request messages extend this basic type.
  /// </para>
  /// </summary>
  public abstract class RequestAbstractType : SignableSaml2Object {
    private string _consent;
    private string _destination;
    private Extensions _extensions;
    private string _id;
    /// <summary>
    /// MinValue means "unset"; UpdateXml writes no IssueInstant while it stays at this value.
    /// </summary>
    private DateTime _issueInstant = DateTime.MinValue;
    private Issuer _issuer;
    private string _version;


    /// <summary>
    /// Initializes a new instance of the <see cref="RequestAbstractType"/> class.
    /// </summary>
    protected RequestAbstractType() : base (null) {
      _id = SamlSettings.IdentifierGenerator.Generate();
      _version = "2.0";
      _issueInstant = DateTime.UtcNow;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RequestAbstractType"/> class, based on a <see cref="XmlElement"/> instance.
    /// </summary>
    /// <param name="xmlElement">
    /// <para>An <see cref="XmlElement"/> containing data used to initialize the <see cref="RequestAbstractType"/>.</para>
    /// </param>
    /// <exception cref="SamlException">
    /// Thrown if the <paramref name="xmlElement"/> is invalid or the element has incorrect tag or namespace.
    /// </exception>
    protected RequestAbstractType(XmlElement xmlElement) : base(xmlElement) {
      // Each attribute is read only when present, so absent ones stay null or MinValue and are
      // left out again by UpdateXml.
      if (xmlElement.HasAttribute("ID")) {
        _id = xmlElement.GetAttribute("ID");
      }

      if (xmlElement.HasAttribute("Version")) {
        _version = xmlElement.GetAttribute("Version");
      }

      if (xmlElement.HasAttribute("IssueInstant")) {
        _issueInstant = Utility.FromDateTimeString(xmlElement.GetAttribute("IssueInstant"));
      }

      if (xmlElement.HasAttribute("Destination")) {
        _destination = xmlElement.GetAttribute("Destination");
      }

      if (xmlElement.HasAttribute("Consent")) {
        _consent = xmlElement.GetAttribute("Consent");
      }

      // Later Issuer or Extensions children overwrite earlier ones; other children are not kept.
      foreach (XmlNode node in xmlElement.ChildNodes) {
        if (node is XmlElement) {
          XmlElement childElement = (XmlElement) node;

          if (IsSignatureElement(childElement)) {
            signature = childElement;
          } else if (Issuer.IsValid(childElement)) {
            _issuer = new Issuer(childElement);
          } else if (Extensions.IsValid(childElement)) {
            _extensions = new Extensions(childElement);
          }
        }
      }
    }

    /// <summary>
    /// Updates the specified XmlElement with the state represented by the instance.
    /// </summary>
    /// <param name="xmlElement">The element</param>
    protected virtual void UpdateXml(XmlElement xmlElement) {
      if (!string.IsNullOrEmpty(_id)) {
        xmlElement.SetAttribute("ID", _id);
      }

      if (!string.IsNullOrEmpty(_version)) {
        xmlElement.SetAttribute("Version", _version);
      }

      if (IssueInstant != DateTime.MinValue) {
        xmlElement.SetAttribute("IssueInstant", Utility.ToDateTimeString(_issueInstant));
      }

      if (!string.IsNullOrEmpty(_destination)) {
        xmlElement.SetAttribute("Destination", _destination);
      }

      if (!string.IsNullOrEmpty(_consent)) {
        xmlElement.SetAttribute("Consent", _consent);
      }

      // Issuer is written before the signature and Extensions after it, which is the child order
      // the SAML 2.0 request schema expects.
      if (_issuer != null) {
        xmlElement.AppendChild(_issuer.GetXml(xmlElement.OwnerDocument));
      }

      if (signature != null) {
        // The stored signature is imported into the target document, so it must come from a parse
        // or an earlier signing pass.
        xmlElement.AppendChild(xmlElement.OwnerDocument.ImportNode(signature, true));
      }

      if (_extensions != null) {
        xmlElement.AppendChild(_extensions.GetXml(xmlElement.OwnerDocument));
      }
    }

    /// <summary>
    /// Gets or sets the urn:oasis:names:tc:SAML:2.0:consent URI reference.
    /// </summary>
    public string Consent {
      get { return _consent; }
      set { _consent = value; }
    }

    /// <summary>
    /// Gets or sets the URI reference indicating the address to which this request has been sent.
    /// </summary>
    public string Destination {
      get { return _destination; }
      set { _destination = value; }
    }
 
    /// <summary>
    /// Gets or sets a <see cref="Extensions"/> instance that represents an optional sequence of protocol extensions that are agreed upon outside the context of SAML.
    /// </summary>
    public Extensions Extensions {
      get { return _extensions; }
      set { _extensions = value; }
    }

    /// <summary>
    /// Gets or sets an identifier for the request useful for correlation with replies and for tracking protocol state.
    /// </summary>
    public override string Id {
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    /// Gets or sets the time instant of issue of the request.
    /// </summary>
    public DateTime IssueInstant {
      get { return _issueInstant; }
      set { _issueInstant = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="Issuer"/> instance that uniquely identifies the SAML requester.
    /// The content SHOULD identify the <see cref="Issuer"/>’s identity provider or authentication authority (see [SAMLCore] and [SAMLBind] for more information).
    /// </summary>
    public Issuer Issuer {
      get { return _issuer; }
      set { _issuer = value; }
    }

    /// <summary>
    /// Gets or sets the version of this request.
    /// </summary>
    public string Version {
      get { return _version; }
      set { _version = value; }
    }
  }
}
