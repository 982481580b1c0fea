namespace Quatezo.Saml2 {
  using System;
  using System.Xml;
  using Quatezo.Saml;

  /// <summary>
  /// Represents the SAML 2.0 Action element.
  /// Corresponds to the ActionType type defined in the SAML XML schema.
  /// </summary>
  public class Action : SamlObject {
    private string _namespace;
    private string _uri;

    /// <summary>
    /// Initializes a new instance of the <see cref="Action"/> class.
    /// </summary>
    public Action() : base(null) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="Action"/> class, based on a <see cref="XmlNode"/> instance.
    /// </summary>
    /// <param name="xmlElement">
    /// <para>An <see cref="XmlElement"/> containing data used to initialize the <see cref="Action"/>.</para>
    /// <para>
    /// The specified <see cref="XmlNode"/> is inspected, using the <see cref="IsValid"/> method, to determine
    /// if it represents a valid SAML 2.0 Action element.
    /// </para>
    /// </param>
    public Action(XmlElement xmlElement) : base(xmlElement) {
      // A null element throws NullReferenceException inside IsValid, not ArgumentNullException.
      if (!IsValid(xmlElement)) {
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAction);
      }

      if (xmlElement.HasAttribute("Namespace")) {
        _namespace = xmlElement.GetAttribute("Namespace");
      }

      // The action value is the element's text; a missing Namespace attribute leaves _namespace
      // null.
      _uri = xmlElement.InnerText;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Action"/> class.
    /// </summary>
    /// <param name="actionNamespace">An URI that contains the namespace in which to interpret the content of the element.</param>
    /// <param name="actionValue">The action string value.</param>
    public Action(string actionNamespace, string actionValue) : base(null) {
      _namespace = actionNamespace;
      _uri = actionValue;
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
    /// <item><description><paramref name="xmlElement"/> is an element whose local name is <b>Action</b>.</description></item>
    /// <item><description><paramref name="xmlElement"/> is an element whose namespace URI is <b>urn:oasis:names:tc:SAML:2.0:assertion</b>.</description></item>
    /// </list>
    /// </remarks>
    /// <seealso cref="XmlElement.LocalName"/>
    /// <seealso cref="XmlElement.NamespaceURI"/>
    public static bool IsValid(XmlElement xmlElement) {
      // Unlike the SAML 1.1 types, there is no null check, so a null argument throws
      // NullReferenceException.
      return xmlElement.LocalName.Equals("Action") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
    }

    /// <summary>
    /// Gets the XML representing the action.
    /// </summary>
    /// <param name="xmlDocument">
    /// <para>The containing <see cref="XmlDocument"/> instance.</para>
    /// <para>
    /// The document is used to create the element from the <see cref="Action"/> data.
    /// </para>
    /// </param>
    /// <returns>An XmlElement representation of the Action element.</returns>
    public override XmlElement GetXml(XmlDocument xmlDocument) {
      XmlElement action = xmlDocument.CreateElement("saml", "Action", "urn:oasis:names:tc:SAML:2.0:assertion");

      // An empty namespace is treated like null and the attribute is left out.
      if (!string.IsNullOrEmpty(_namespace)) {
        action.SetAttribute("Namespace", _namespace);
      }

      action.AppendChild(xmlDocument.CreateTextNode(_uri));

      return action;
    }

    /// <summary>
    /// Gets or sets the URI that contains the namespace in which to interpret the value of the element.
    /// </summary>
    /// <value>The Action Namespace string.</value>
    public string Namespace {
      get { return _namespace; }
      set { _namespace = value; }
    }

    /// <summary>
    /// Gets or sets the action value.
    /// </summary>
    /// <value>The action value string.</value>
    public string Uri {
      get { return _uri; }
      set { _uri = value; }
    }
  }
}
