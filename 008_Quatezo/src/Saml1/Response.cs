namespace Quatezo.Saml1 {
  using System;
  using System.Collections;
  using System.Security.Cryptography.Xml;
  using System.Xml;
  using System.Collections.Generic;
  using Quatezo.Saml;
  using Saml = Quatezo.Saml;

  /// <summary>
  /// Represents the SAML 1.1 Response element.
  /// Corresponds to the ResponseType type defined in the SAML 1.1 XML schema.
  /// </summary>
  public class Response : SignableSaml1Object {
    /// <summary>
    /// May hold Assertion objects or raw XmlElement assertions; GetAssertions and SignedAssertions
    /// split the list by type.
    /// </summary>
    private readonly IList _assertions;
    private Status _status;
    private string _inResponseTo;
    private DateTime _issueInstant;
    private int _majorVersion;
    private int _minorVersion;
    private string _recipient;
    private string _responseId;

    /// <summary>
    /// Creates a new <see cref="Response"/> instance.
    /// </summary>
    public Response() : base(null) {
      _responseId = Saml.SamlSettings.IdentifierGenerator.Generate();
      _majorVersion = 1;
      _minorVersion = 1;
      _issueInstant = DateTime.UtcNow;
      _assertions = new ArrayList();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Response"/> class.
    /// </summary>
    /// <param name="base64String">A serialized Response string in Base64</param>
    public Response(string base64String) : this(Utility.Base64Decode(base64String)) {}

    /// <summary>
    /// Initializes a new instance of the <see cref="Response"/> class.
    /// </summary>
    /// <param name="xmlElement">The XML representation of the SAML response.</param>
    public Response(XmlElement xmlElement) : base(xmlElement) {
      _responseId = xmlElement.GetAttribute("ResponseID");

      // Optional attributes stay null when absent so GetTempXmlElement can leave them out again on
      // output.
      if (xmlElement.HasAttribute("InResponseTo")) {
        _inResponseTo = xmlElement.GetAttribute("InResponseTo");
      }

      try {
        _majorVersion = Convert.ToInt32(xmlElement.GetAttribute("MajorVersion"));
        _minorVersion = Convert.ToInt32(xmlElement.GetAttribute("MinorVersion"));
      } catch (Exception ex) {
        throw new SamlException(ex, SamlExceptionStatus.FailedToConvertVersionNumber);
      }

      _issueInstant = Utility.FromDateTimeString(xmlElement.GetAttribute("IssueInstant"));

      if (xmlElement.HasAttribute("Recipient")) {
        _recipient = xmlElement.GetAttribute("Recipient");
      }

      // Parsed responses get a typed list, so adding an XmlElement through Assertions throws here,
      // unlike with the parameterless constructor's ArrayList.
      _assertions = new List<Assertion>();
      // An element with another name is rejected before its children are parsed.
      CheckXml(xmlElement);
      foreach (XmlNode node in xmlElement.ChildNodes) {
        if (node is XmlElement) {
          XmlElement childElement = (XmlElement) node;

          if (IsSignatureElement(childElement)) {
            signature = childElement;
          } else if (Status.IsValid(childElement)) {
            // When several Status children appear, the last one wins.
            _status = new Status(childElement);
          } else if (Assertion.IsValid(childElement)) {
            _assertions.Add(new Assertion(childElement));
          }
        }
      }
    }


    /// <summary>
    /// Indicates whether the XmlElement is a Response element
    /// </summary>
    /// <param name="xmlElement">The XML element to check</param>
    /// <exception cref="ArgumentNullException">
    /// <para>Thrown when the <paramref name="xmlElement"/> is null</para>
    /// </exception>
    public static bool IsValid(XmlElement xmlElement) {
      if (xmlElement == null) {
        throw new ArgumentNullException("xmlElement");
      }

      return xmlElement.LocalName.Equals("Response") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:protocol");
    }

    private XmlElement GetTempXmlElement(XmlDocument xmlDocument) {
      if (xmlDocument == null) {
        throw new ArgumentNullException("xmlDocument");
      }

      XmlElement temp = xmlDocument.CreateElement("temp");

      temp.SetAttribute("ResponseID", _responseId);

      if (_inResponseTo != null) {
        temp.SetAttribute("InResponseTo", _inResponseTo);
      }

      temp.SetAttribute("MajorVersion", _majorVersion.ToString());
      temp.SetAttribute("MinorVersion", _minorVersion.ToString());
      temp.SetAttribute("IssueInstant", Utility.ToDateTimeString(_issueInstant));

      if (_recipient != null) {
        temp.SetAttribute("Recipient", _recipient);
      }

      if (signature != null) {
        temp.AppendChild(xmlDocument.ImportNode(signature, true));
      }

      return temp;
    }

    /// <summary>
    /// Gets the XML representation of the SAML response.
    /// </summary>
    /// <param name="xmlDocument">Used to create element instances.</param>
    /// <returns>The XML representation of the SAML response.</returns>
    /// <exception cref="ArgumentNullException">Thrown if xmlDocument is a null reference.</exception>
    public override XmlElement GetXml(XmlDocument xmlDocument) {
      // A null document throws NullReferenceException here, before the ArgumentNullException check
      // in GetTempXmlElement is reached.
      XmlElement samlRoot = xmlDocument.CreateElement("samlp", "Response", "urn:oasis:names:tc:SAML:1.0:protocol");

      XmlElement temp = GetTempXmlElement(xmlDocument);
      foreach (XmlAttribute attribute in temp.Attributes) {
        samlRoot.Attributes.Append((XmlAttribute) attribute.Clone());
      }

      foreach (XmlNode node in temp.ChildNodes) {
        samlRoot.AppendChild(xmlDocument.ImportNode(node, true));
      }

      // Output order is signature, then status, then assertions in list order.
      if (_status != null) {
        samlRoot.AppendChild(_status.GetXml(xmlDocument));
      }

      foreach (object obj in _assertions) {
        if (obj is Assertion) {
          samlRoot.AppendChild(((Assertion) obj).GetXml(xmlDocument));
        } else if (obj is XmlElement) {
          // Raw assertion elements are imported unchanged, so the bytes covered by their own
          // signatures are not rebuilt.
          samlRoot.AppendChild(xmlDocument.ImportNode((XmlElement) obj, true));
        }
      }

      return samlRoot;
    }

    internal static void CheckXml(XmlElement xmlElement) {
      if (!IsValid(xmlElement)) {
        throw new SamlException(SamlExceptionStatus.XmlIsNotASamlv11ResponseMessage);
      }
    }

    /// <summary>
    /// Gets the assertions in the SAML response.
    /// </summary>
    /// <returns>The assertions in the SAML response.</returns>
    public IList<Assertion> GetAssertions() {
      IList<Assertion> assertions = new List<Assertion>();

      if (_assertions != null) {
        foreach (object value in _assertions) {
          if (value is Assertion) {
            assertions.Add((Assertion) value);
          }
        }
      }

      return assertions;
    }

    /// <summary>
    /// Gets the assertions in the SAML response.
    /// </summary>
    /// <value>IList</value>
    public IList Assertions {
      get { return _assertions; }
    }

    /// <summary>
    /// Gets the assertions that are held as XML elements.
    /// </summary>
    /// <value>IList</value>
    public IList<XmlElement> SignedAssertions {
      get {
        IList<XmlElement> assertions = new List<XmlElement>();

        if (_assertions != null) {
          foreach (object value in _assertions) {
            if (value is XmlElement) {
              assertions.Add((XmlElement) value);
            }
          }
        }

        return assertions;
      }
    }

    /// <summary>
    /// Gets or sets the status of the SAML response.
    /// </summary>
    /// <value>The status of the SAML request.</value>
    public Status Status {
      get { return _status; }
      set { _status = value; }
    }

    /// <summary>
    /// Gets or sets the requset ID this response is in response to.
    /// </summary>
    /// <value>The request ID.</value>
    public string InResponseTo {
      get { return _inResponseTo; }
      set { _inResponseTo = value; }
    }

    /// <summary>
    /// Gets or sets the date and time of the SAML response issue.
    /// </summary>
    /// <value>The date and time of the SAML response issue.</value>
    public DateTime IssueInstant {
      get { return _issueInstant; }
      set { _issueInstant = value; }
    }

    /// <summary>
    /// Gets or sets the major version number of the SAML response.
    /// </summary>
    /// <value>The major version number of the SAML response.</value>
    public int MajorVersion {
      get { return _majorVersion; }
      set { _majorVersion = value; }
    }

    /// <summary>
    /// Gets or sets the minor version number of the SAML response.
    /// </summary>
    /// <value>The minor version number of the SAML response.</value>
    public int MinorVersion {
      get { return _minorVersion; }
      set { _minorVersion = value; }
    }

    /// <summary>
    /// Gets or sets the recipient of the SAML response.
    /// </summary>
    /// <value>The recipient of the SAML response.</value>
    public string Recipient {
      get { return _recipient; }
      set { _recipient = value; }
    }

    /// <summary>
    /// Gets or sets the response ID.
    /// </summary>
    public override string Id {
      get { return _responseId; }
      set { _responseId = value; }
    }

    /// <summary>
    /// Creates a signed XML instance.
    /// </summary>
    /// <returns>A signed XML instance that will be used for this response.</returns>
    protected override SignedXml CreateSignedXml() {
      if (ownerDocument == null) {
        XmlElement envelope = GetXml();
        ownerDocument = envelope.OwnerDocument;
      }

      // Responses use a different SignedXml subclass than requests, so reference resolution
      // differs between the two.
      return new SignedXmlWithSaml1ResponseIds(ownerDocument);
    }
  }
}
