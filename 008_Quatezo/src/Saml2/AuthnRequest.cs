using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Web;
using System.Xml;
using Quatezo.Diagnostics;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Authentication request.
  /// </summary>
  public class AuthnRequest : RequestAbstractType {
    /// <summary>
    ///   Assertion consumer service index.
    /// </summary>
    private int _assertionConsumerServiceIndex;

    /// <summary>
    ///   Assertion consumer service URL.
    /// </summary>
    private string _assertionConsumerServiceUrl;

    /// <summary>
    ///   Attribute consuming service index.
    /// </summary>
    private int _attributeConsumingServiceIndex;

    /// <summary>
    ///   Conditions.
    /// </summary>
    private Conditions _conditions;

    /// <summary>
    ///   Whether to force authentication.
    /// </summary>
    private bool _forceAuthn;

    /// <summary>
    ///   Negotiates authentication.
    /// </summary>
    private bool _isPassive;

    /// <summary>
    ///   Name identifier policy.
    /// </summary>
    private NameIdPolicy _nameIdPolicy;

    /// <summary>
    ///   Protocol binding to use for the response.
    /// </summary>
    private string _protocolBinding;

    /// <summary>
    ///   Service provider name.
    /// </summary>
    private string _providerName;

    /// <summary>
    ///   Requested authentication context.
    /// </summary>
    private RequestedAuthnContext _requestedAuthnContext;

    /// <summary>
    ///   Scoping.
    /// </summary>
    private Scoping _scoping;

    /// <summary>
    ///   Subject.
    /// </summary>
    private Subject _subject;
    /// <summary>
    /// Set only by the Create and CreateFromHttpPost factories; it is not part of the XML.
    /// </summary>
    private string _relayState;

    /// <summary>
    ///   Relay state from redirect message.
    /// </summary>
    public string RelayState {
      get {
        return _relayState;
      }
    }

    /// <summary>
    ///   Fluent creator.
    /// </summary>
    /// <param name="httpRequest">
    ///   HTTP request.
    /// </param>
    /// <param name="key">
    ///   Key.
    /// </param>
    /// <returns>
    ///   New SAML V2 authentication request.
    /// </returns>
    public static AuthnRequest Create(HttpRequest httpRequest, AsymmetricAlgorithm key) {
      // RawUrl keeps the query string as received, which the redirect binding needs for signature
      // checks.
      return Create(httpRequest.RawUrl, "SAMLRequest", key);
    }

    /// <summary>
    ///   Fluent creator.
    /// </summary>
    /// <param name="httpRequest">
    ///   HTTP request.
    /// </param>
    /// <param name="messageQueryName">
    ///   Message query variable name.
    /// </param>
    /// <param name="key">
    ///   Key.
    /// </param>
    /// <returns>
    ///   New SAML V2 authentication request.
    /// </returns>
    public static AuthnRequest Create(
      HttpRequest httpRequest, string messageQueryName, AsymmetricAlgorithm key) {
      return Create(httpRequest.RawUrl, messageQueryName, key);
    }

    /// <summary>
    ///   Fluent creator.
    /// </summary>
    /// <param name="redirectUrl">
    ///   Redirect URL.
    /// </param>
    /// <param name="key">
    ///   Key.
    /// </param>
    /// <returns>
    ///   New SAML V2 authentication request.
    /// </returns>
    public static AuthnRequest Create(string redirectUrl, AsymmetricAlgorithm key) {
      return Create(redirectUrl, "SAMLRequest", key);
    }

    /// <summary>
    ///   Fluent creator.
    /// </summary>
    /// <param name="redirectUrl">
    ///   Redirect URL.
    /// </param>
    /// <param name="messageQueryName">
    ///   Message query variable name.
    /// </param>
    /// <param name="key">
    ///   Key.
    /// </param>
    /// <returns>
    ///   New SAML V2 authentication request.
    /// </returns>
    public static AuthnRequest Create(
      string redirectUrl, string messageQueryName, AsymmetricAlgorithm key) {
      string relayState;
      // The key is passed to the redirect binding, which extracts the message and relay state from
      // the query.
      var xmlElement = SamlpSignature.RedirectBindingParseQueryString(redirectUrl, messageQueryName, key, out relayState);

      var authnRequest = new AuthnRequest(xmlElement);
      authnRequest._relayState = relayState;

      return authnRequest;
    }

    /// <summary>
    ///   Fluent creator.
    /// </summary>
    /// <param name="httpRequest">
    ///   HTTP request.
    /// </param>
    /// <returns>
    ///   New SAML V2 authentication request.
    /// </returns>
    public static AuthnRequest CreateFromHttpPost(HttpRequest httpRequest) {
      return CreateFromHttpPost(httpRequest, "SAMLRequest");
    }

    /// <summary>
    ///   Fluent creator.
    /// </summary>
    /// <param name="httpRequest">
    ///   HTTP request.
    /// </param>
    /// <param name="messageFormVariableName">
    ///   Message form variable name.
    /// </param>
    /// <returns>
    ///   New SAML V2 authentication request.
    /// </returns>
    public static AuthnRequest CreateFromHttpPost(HttpRequest httpRequest, string messageFormVariableName) {
      // Collect message.
      var xmlBase64 = Utility.GetHttpFormParameter(httpRequest, messageFormVariableName);
      // An absent or empty form field is reported with the field name.
      if (string.IsNullOrEmpty(xmlBase64))
        throw new SamlException(SamlExceptionStatus.NoSamlMessageFormVariable, messageFormVariableName);

      // Decode message.
      string xml;
      XmlDocument xmlDocument;
      XmlElement xmlElement;
      AuthnRequest authnRequest;
      try {
        // Bad base-64 or undecodable bytes become a conversion SamlException; the HTTP-POST
        // message is not deflated.
        xml = Encoding.UTF8.GetString(Convert.FromBase64String(xmlBase64));
      } catch (Exception exception) {
        throw new SamlException(exception, SamlExceptionStatus.FailedToConvertSamlMessage);
      }

      // The decoded XML is traced only when listeners exist, which skips formatting otherwise.
      if (XTrace.HasListeners())
        Utility.Trace("Received AuthnRequest base 64 message: {0}", xml);

      // Load XML.
      xmlDocument = new XmlDocument();
      // With no resolver, external entities and DTDs in the received XML are not fetched.
      xmlDocument.XmlResolver = null;
      // Whitespace is kept so the document matches the bytes any enveloped signature was computed
      // over.
      xmlDocument.PreserveWhitespace = true;
      // Malformed XML throws an XmlException here; it is not wrapped as a SamlException.
      xmlDocument.LoadXml(xml);
      xmlElement = xmlDocument.DocumentElement;

      // Instantiate authentication request.
      authnRequest = new AuthnRequest(xmlElement);
      // Relay state is read from the same request; it is null when absent.
      authnRequest._relayState = Utility.GetHttpFormParameter(httpRequest, "RelayState");

      return authnRequest;
    }

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public AuthnRequest() {
      // -1 marks an index as unset; GetXml writes an index only when it is zero or more.
      _assertionConsumerServiceIndex = -1;
      _attributeConsumingServiceIndex = -1;
    }

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    public AuthnRequest(XmlElement xmlElement) : base(xmlElement) {
      // These defaults remain when the attributes are missing from the XML.
      _assertionConsumerServiceIndex = -1;
      _attributeConsumingServiceIndex = -1;

      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthenticationRequest);

      if (xmlElement.HasAttribute("ForceAuthn"))
        _forceAuthn = Utility.FromString(xmlElement.GetAttribute("ForceAuthn"));

      if (xmlElement.HasAttribute("IsPassive"))
        _isPassive = Utility.FromString(xmlElement.GetAttribute("IsPassive"));

      if (xmlElement.HasAttribute("ProtocolBinding"))
        _protocolBinding = xmlElement.GetAttribute("ProtocolBinding");

      // TryParse also writes zero to the field on failure, but the exception is thrown right
      // after.
      if (xmlElement.HasAttribute("AssertionConsumerServiceIndex")
      && !int.TryParse(xmlElement.GetAttribute("AssertionConsumerServiceIndex"), out _assertionConsumerServiceIndex))
        throw new SamlException(SamlExceptionStatus.FailedToConvertIndexToInteger);

      if (xmlElement.HasAttribute("AssertionConsumerServiceURL"))
        _assertionConsumerServiceUrl = xmlElement.GetAttribute("AssertionConsumerServiceURL");

      if (xmlElement.HasAttribute("AttributeConsumingServiceIndex")
      && !int.TryParse(xmlElement.GetAttribute("AttributeConsumingServiceIndex"), out _attributeConsumingServiceIndex))
        throw new SamlException(SamlExceptionStatus.FailedToConvertIndexToInteger);

      if (xmlElement.HasAttribute("ProviderName"))
        _providerName = xmlElement.GetAttribute("ProviderName");

      foreach (var childNode in xmlElement.ChildNodes)
        if (childNode is XmlElement) {
          var childElement = (XmlElement)childNode;
          // A repeated child of the same kind overwrites the earlier one; unknown children are
          // ignored.
          if (Quatezo.Saml2.Subject.IsValid(childElement))
            _subject = new Subject(childElement);
          else if (Quatezo.Saml2.NameIdPolicy.IsValid(childElement))
            _nameIdPolicy = new NameIdPolicy(childElement);
          else if (Quatezo.Saml2.Conditions.IsValid(childElement))
            _conditions = new Conditions(childElement);
          else if (Quatezo.Saml2.RequestedAuthnContext.IsValid(childElement))
            _requestedAuthnContext = new RequestedAuthnContext(childElement);
          else if (Quatezo.Saml2.Scoping.IsValid(childElement))
            _scoping = new Scoping(childElement);
        }
    }

    /// <summary>
    ///   Creates a new XML signature.
    /// </summary>
    /// <returns>
    ///   Signed XML.
    /// </returns>
    protected override SignedXml CreateSignedXml() {
      // The signing document is built once from GetXml and reused, so later property changes are
      // not included in it.
      if (base.ownerDocument == null) {
        var xmlElement = GetXml();
        base.ownerDocument = xmlElement.OwnerDocument;
      }

      return new NameIdMappingResponseSignedXml(base.ownerDocument);
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 authentication request.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 authentication request.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("AuthnRequest")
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
      var xmlElement = xmlDocument.CreateElement("samlp", "AuthnRequest", "urn:oasis:names:tc:SAML:2.0:protocol");
      UpdateXml(xmlElement);

      // ForceAuthn and IsPassive are always written, even when false.
      xmlElement.SetAttribute("ForceAuthn", _forceAuthn ? "true" : "false");
      xmlElement.SetAttribute("IsPassive", _isPassive ? "true" : "false");

      if (!string.IsNullOrEmpty(_protocolBinding))
        xmlElement.SetAttribute("ProtocolBinding", _protocolBinding);

      // A negative index, including the -1 default, is omitted.
      if (_assertionConsumerServiceIndex >= 0)
        xmlElement.SetAttribute("AssertionConsumerServiceIndex", _assertionConsumerServiceIndex.ToString());

      if (!string.IsNullOrEmpty(_assertionConsumerServiceUrl))
        xmlElement.SetAttribute("AssertionConsumerServiceURL", _assertionConsumerServiceUrl);

      if (_attributeConsumingServiceIndex >= 0)
        xmlElement.SetAttribute("AttributeConsumingServiceIndex", _attributeConsumingServiceIndex.ToString());

      if (!string.IsNullOrEmpty(_providerName))
        xmlElement.SetAttribute("ProviderName", _providerName);

      // Children follow a fixed order: Subject, NameIDPolicy, Conditions, RequestedAuthnContext,
      // Scoping.
      if (_subject != null)
        xmlElement.AppendChild(_subject.GetXml(xmlDocument));

      if (_nameIdPolicy != null)
        xmlElement.AppendChild(_nameIdPolicy.GetXml(xmlDocument));

      if (_conditions != null)
        xmlElement.AppendChild(_conditions.GetXml(xmlDocument));

      if (_requestedAuthnContext != null)
        xmlElement.AppendChild(_requestedAuthnContext.GetXml(xmlDocument));

      if (_scoping != null)
        xmlElement.AppendChild(_scoping.GetXml(xmlDocument));

      return xmlElement;
    }

    /// <summary>
    ///   Assertion consumer service index.
    /// </summary>
    public int AssertionConsumerServiceIndex {
      get {
        return _assertionConsumerServiceIndex;
      }

      set {
        _assertionConsumerServiceIndex = value;
      }
    }

    /// <summary>
    ///   Assertion consumer service URL.
    /// </summary>
    public string AssertionConsumerServiceUrl {
      get {
        return _assertionConsumerServiceUrl;
      }

      set {
        _assertionConsumerServiceUrl = value;
      }
    }

    /// <summary>
    ///   Attribute consuming service index.
    /// </summary>
    public int AttributeConsumingServiceIndex {
      get {
        return _attributeConsumingServiceIndex;
      }

      set {
        _attributeConsumingServiceIndex = value;
      }
    }

    /// <summary>
    ///   Conditions.
    /// </summary>
    public Conditions Conditions {
      get {
        return _conditions;
      }

      set {
        _conditions = value;
      }
    }

    /// <summary>
    ///   Whether to force authentication.
    /// </summary>
    public bool ForceAuthn {
      get {
        return _forceAuthn;
      }

      set {
        _forceAuthn = value;
      }
    }

    /// <summary>
    ///   Negotiates authentication.
    /// </summary>
    public bool IsPassive {
      get {
        return _isPassive;
      }

      set {
        _isPassive = value;
      }
    }

    /// <summary>
    ///   Name identifier policy.
    /// </summary>
    public NameIdPolicy NameIdPolicy {
      get {
        return _nameIdPolicy;
      }

      set {
        _nameIdPolicy = value;
      }
    }

    /// <summary>
    ///   Protocol binding to use for the response.
    /// </summary>
    public string ProtocolBinding {
      get {
        return _protocolBinding;
      }

      set {
        _protocolBinding = value;
      }
    }

    /// <summary>
    ///   Service provider name.
    /// </summary>
    public string ProviderName {
      get {
        return _providerName;
      }

      set {
        _providerName = value;
      }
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
    ///   Scoping.
    /// </summary>
    public Scoping Scoping {
      get {
        return _scoping;
      }

      set {
        _scoping = value;
      }
    }

    /// <summary>
    ///   Subject.
    /// </summary>
    public Subject Subject {
      get {
        return _subject;
      }

      set {
        _subject = value;
      }
    }

    /// <summary>
    ///   Creates an HTTP-Redirect message and sends it in a response to the requester.
    /// </summary>
    /// <param name="httpResponse">
    ///   HTTP response.
    /// </param>
    /// <param name="baseUrl">
    ///   Base URL.
    /// </param>
    /// <param name="relayState">
    ///   Relay state.
    /// </param>
    /// <param name="key">
    ///   Key.
    /// </param>
    public void Redirect(HttpResponse httpResponse, string baseUrl, string relayState, AsymmetricAlgorithm key) {
      // The message is built from a fresh GetXml; the key is passed to the redirect binding for
      // signing.
      var nameValueCollection = SamlpSignature.RedirectBindingComputeSignatureAndGeneratQueryString("SAMLRequest", GetXml(), relayState, key);
      var redirectUrl = Utility.AppendEncodedNameValuesToHttpRedirectUrl(baseUrl, nameValueCollection);
      // Response.Redirect ends the response, so code after this call on the same request may not
      // run.
      httpResponse.Redirect(redirectUrl);
    }

    /// <summary>
    ///   Creates an HTTP-POST form that is sent to the requestor in a response.
    /// </summary>
    /// <param name="httpResponse">
    ///   HTTP response.
    /// </param>
    /// <param name="baseUrl">
    ///   Base URL.
    /// </param>
    /// <param name="relayState">
    ///   Relay state.
    /// </param>
    public void SendHttpPost(HttpResponse httpResponse, string baseUrl, string relayState) {
      // The POST form carries plain base-64 of UTF-8 XML, the encoding CreateFromHttpPost
      // reverses; no key is used here.
      var xmlElement = GetXml();
      var httpPostBindingParser = new FormPost();
      httpPostBindingParser.Url = baseUrl;
      httpPostBindingParser.Add(
        "SAMLRequest", Convert.ToBase64String(Encoding.UTF8.GetBytes(xmlElement.OuterXml)));
      // A null relay state omits the field, while an empty string is still sent.
      if (relayState != null)
        httpPostBindingParser.Add("RelayState", relayState);

      if (XTrace.HasListeners())
        Utility.Trace("AuthnRequest, HTTP form data to send: " + httpPostBindingParser);

      // The form is written straight to the output stream; the caller decides when the response
      // ends.
      httpPostBindingParser.Write(httpResponse.OutputStream);
    }
  }
}
