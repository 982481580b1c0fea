using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2 {
  /// <summary>
  ///   Attribute statement.
  /// </summary>
  public class AttributeStatement : Statement {
    /// <summary>
    ///   Attributes.
    /// </summary>
    private IList _attributes;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public AttributeStatement() : base(null) {
      // The list is untyped so it can hold both Attribute and EncryptedAttribute entries in
      // document order.
      _attributes = new ArrayList();
    }

    /// <summary>
    ///   XML constructor.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML.
    /// </param>
    public AttributeStatement(XmlElement xmlElement) : base(xmlElement) {
      _attributes = new ArrayList();

      if (!IsValid(xmlElement))
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttributeStatement);

      // Plain and encrypted attributes share one list, which keeps their original interleaving;
      // any other child element is dropped.
      foreach (var childNode in xmlElement.ChildNodes)
        if (childNode is XmlElement) {
          var childElement = (XmlElement)childNode;
          if (Attribute.IsValid(childElement))
            _attributes.Add(new Attribute(childElement));
          else if (EncryptedAttribute.IsValid(childElement))
            _attributes.Add(new EncryptedAttribute(childElement));
        }
    }

    /// <summary>
    ///   Determines if an XML element is a valid SAML V2 attribute statement.
    /// </summary>
    /// <param name="xmlElement">
    ///   XML element.
    /// </param>
    /// <returns>
    ///   Whether the element is a valid SAML V2 attribute statement.
    /// </returns>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("AttributeStatement")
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
      var xmlElement = xmlDocument.CreateElement("saml", "AttributeStatement", "urn:oasis:names:tc:SAML:2.0:assertion");

      // Entries of any other type in the list are skipped silently when writing XML.
      foreach (var attribute in _attributes)
        if (attribute is Attribute)
          xmlElement.AppendChild(((Attribute)attribute).GetXml(xmlDocument));
        else if (attribute is EncryptedAttribute)
          xmlElement.AppendChild(((EncryptedAttribute)attribute).GetXml(xmlDocument));

      return xmlElement;
    }

    /// <summary>
    ///   Encrypted attributes.
    /// </summary>
    public IList<EncryptedAttribute> EncryptedAttributes {
      get {
        // A new list is built on each call, so adding to it does not change the statement.
        IList<EncryptedAttribute> encryptedAttributes = new List<EncryptedAttribute>();
        foreach (var attribute in _attributes)
          if (attribute is EncryptedAttribute)
            encryptedAttributes.Add((EncryptedAttribute)attribute);

        return encryptedAttributes;
      }
    }

    /// <summary>
    ///   Unencrypted attributes.
    /// </summary>
    public IList<Attribute> UnencryptedAttributes {
      get {
        // A new list is built on each call; add plain attributes through Attributes instead.
        IList<Attribute> attributes = new List<Attribute>();
        foreach (var attribute in _attributes)
          if (attribute is Attribute)
            attributes.Add((Attribute)attribute);

        return attributes;
      }
    }

    /// <summary>
    ///   Attributes.
    /// </summary>
    public IList Attributes {
      get {
        return _attributes;
      }

      set {
        // Setting null makes GetXml and both filtered getters throw, since they enumerate the list
        // without a null check.
        _attributes = value;
      }
    }
  }
}
