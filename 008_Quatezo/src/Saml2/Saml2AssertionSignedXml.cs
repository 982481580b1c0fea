/*
 * Resolves signature references by ID through an XPath search of the whole document, replacing the
 * ID lookup of the base SignedXml.
 */
namespace Quatezo.Saml2 {
  using System;
  using System.Security.Cryptography;
  using System.Security.Cryptography.Xml;
  using System.Xml;
  using Quatezo.Diagnostics;
  using Quatezo.Saml;

  internal class Saml2AssertionSignedXml : SignedXml {
    public Saml2AssertionSignedXml() {
    }

    public Saml2AssertionSignedXml(XmlDocument document) : base(document) {
    }

    public Saml2AssertionSignedXml(XmlElement xmlElement) : base(xmlElement) {
    }

    public override XmlElement GetIdElement(XmlDocument document, string id) {
      // With no document there is nothing to search, so the lookup yields null.
      if (document == null) {
        return null;
      }

      // A single quote in the ID would end the quoted XPath literal early, so such an ID is
      // refused.
      if (id != null && id.IndexOf('\'') >= 0) {
        return null;
      }

      // Only an ArtifactResolve element in the protocol namespace carrying this ID is matched; an
      // element of another name or namespace returns null.
      string xPath = string.Format(
        "//*[local-name(.) = '{0}' and namespace-uri(.) = '{1}' and @{2}='{3}']",
        "ArtifactResolve", "urn:oasis:names:tc:SAML:2.0:protocol", "ID", id);

      // If several elements match, only the first in document order is returned.
      XmlElement idElem = (XmlElement) document.SelectSingleNode(xPath);

      if (idElem == null) {
        Utility.Trace("ArtifactResolve ID '{0}' is not present", id);
      }

      return idElem;
    }
  }
}
