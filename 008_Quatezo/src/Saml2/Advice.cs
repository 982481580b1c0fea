namespace Quatezo.Saml2 {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Xml;
  using Quatezo.Saml;

  /// <summary>
  /// Represents the SAML 2.0 Advice element.
  /// Corresponds to the AdviceType type defined in the SAML XML schema.
  /// </summary>
  public class Advice : SamlObject {
    /// <summary>
    /// Holds typed children plus any unrecognised child elements, which are kept as raw XmlElement
    /// so they survive a parse and serialize round trip.
    /// </summary>
    private readonly IList _children;

    /// <summary>
    /// Initializes a new instance of the <see cref="Advice"/> class.
    /// </summary>
    public Advice() : base(null) {
      _children = new ArrayList();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Advice"/> class, based on a <see cref="XmlNode"/> instance.
    /// </summary>
    /// <param name="xmlElement">
    /// <para>An <see cref="XmlElement"/> containing data used to initialize the <see cref="Advice"/>.</para>
    /// <para>
    /// The specified <see cref="XmlNode"/> is inspected, using the <see cref="IsValid"/> method, to determine
    /// if it represents a valid SAML 2.0 Advice element.
    /// </para>
    /// </param>
    public Advice(XmlElement xmlElement) : base(xmlElement) {
      _children = new ArrayList();

      if (!IsValid(xmlElement)) {
        throw new SamlException(SamlExceptionStatus.XmlIsNotAnAdvice);
      }

      foreach (XmlNode node in xmlElement.ChildNodes) {
        if (node is XmlElement) {
          XmlElement childElem = (XmlElement) node;

          // The tests run in this order and the first match wins; anything no known type matches
          // falls through to the raw element branch.
          if (AssertionIdRef.IsValid(childElem)) {
            _children.Add(new AssertionIdRef(childElem));
          } else if (AssertionUriRef.IsValid(childElem)) {
            _children.Add(new AssertionUriRef(childElem));
          } else if (Assertion.IsValid(childElem)) {
            _children.Add(new Assertion(childElem));
          } else if (EncryptedAssertion.IsValid(childElem)) {
            _children.Add(new EncryptedAssertion(childElem));
          } else {
            _children.Add(childElem);
          }
        }
      }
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
    /// <item><description><paramref name="xmlElement"/> is an element whose local name is <b>Advice</b>.</description></item>
    /// <item><description><paramref name="xmlElement"/> is an element whose namespace URI is <b>urn:oasis:names:tc:SAML:2.0:assertion</b>.</description></item>
    /// </list>
    /// </remarks>
    /// <seealso cref="XmlElement.LocalName"/>
    /// <seealso cref="XmlElement.NamespaceURI"/>
    public static bool IsValid(XmlElement xmlElement) {
      return xmlElement.LocalName.Equals("Advice") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
    }

    /// <summary>
    /// Gets the XML representing the advice.
    /// </summary>
    /// <param name="xmlDocument">
    /// <para>The containing <see cref="XmlDocument"/> instance.</para>
    /// <para>
    /// The document is used to create the element from the <see cref="Advice"/> data.
    /// </para>
    /// </param>
    /// <returns>An XmlElement representation of the Advice element.</returns>
    public override XmlElement GetXml(XmlDocument xmlDocument) {
      XmlElement advice = xmlDocument.CreateElement("saml", "Advice", "urn:oasis:names:tc:SAML:2.0:assertion");

      // Children are written in list order; objects of any other type added through Children are
      // silently dropped.
      foreach (object child in _children) {
        if (child is AssertionIdRef) {
          advice.AppendChild(((AssertionIdRef) child).GetXml(xmlDocument));
        } else if (child is AssertionUriRef) {
          advice.AppendChild(((AssertionUriRef) child).GetXml(xmlDocument));
        } else if (child is Assertion) {
          advice.AppendChild(((Assertion) child).GetXml(xmlDocument));
        } else if (child is EncryptedAssertion) {
          advice.AppendChild(((EncryptedAssertion) child).GetXml(xmlDocument));
        } else if (child is XmlElement) {
          advice.AppendChild(xmlDocument.ImportNode((XmlElement) (child), true));
        }
      }

      return advice;
    }

    /// <summary>
    /// Gets the <see cref="IList"/> of children represented by this advice.
    /// </summary>
    public IList Children {
      get { return _children; }
    }

    /// <summary>
    /// Gets a collection of assertion id references contained within the children collection.
    /// </summary>
    public IList<AssertionIdRef> AssertionIdReferences {
      get {
        IList<AssertionIdRef> result = new List<AssertionIdRef>();

        // Each filtering property builds a new list, so adding to it does not change the advice.
        foreach (object o in _children) {
          AssertionIdRef reference = o as AssertionIdRef;

          if (reference != null) {
            result.Add(reference);
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Gets a collection of assertions contained within the children collection.
    /// </summary>
    public IList<Assertion> Assertions {
      get {
        IList<Assertion> result = new List<Assertion>();

        foreach (object o in _children) {
          Assertion reference = o as Assertion;

          if (reference != null) {
            result.Add(reference);
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Gets a collection of assertion uri references contained within the children collection.
    /// </summary>
    public IList<AssertionUriRef> AssertionUriRefs {
      get {
        IList<AssertionUriRef> result = new List<AssertionUriRef>();

        foreach (object o in _children) {
          AssertionUriRef reference = o as AssertionUriRef;

          if (reference != null) {
            result.Add(reference);
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Gets a collection of encrypted assertions contained within the children collection.
    /// </summary>
    public IList<EncryptedAssertion> EncryptedAssertions {
      get {
        IList<EncryptedAssertion> result = new List<EncryptedAssertion>();

        foreach (object o in _children) {
          EncryptedAssertion reference = o as EncryptedAssertion;

          if (reference != null) {
            result.Add(reference);
          }
        }

        return result;
      }
    }
  }
}
