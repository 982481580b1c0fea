/*
 * SAML 2.0 assertion Issuer element, which takes its value text and optional qualifier attributes
 * from NameIdType.
 */
using System;
using System.Xml;
using System.Security.Cryptography.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class Issuer : NameIdType
    {
        #region Constructors

        public Issuer()
        {
        }

        public Issuer(string nameId) : base(nameId)
        {
        }

        public Issuer(XmlElement xmlElement) : base(xmlElement)
        {
            if (!Issuer.IsValid(xmlElement))
            {
                // The base constructor has already read the value and attributes when this name
                // check rejects the element; unlike most types here, the error is a message string
                // rather than a status code.
                throw new SamlException("The XML is not an Issuer.");
            }
        }

        public Issuer(string nameId, string nameQualifier, string spNameQualifier, string format, string spProvidedId) :
            base(nameId, nameQualifier, spNameQualifier, format, spProvidedId)
        {
        }

        #endregion Constructors

        #region Public Methods

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("Issuer") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            var issuerElement = xmlDocument.CreateElement("saml", "Issuer", "urn:oasis:names:tc:SAML:2.0:assertion");
            // UpdateXml writes the value as text and adds only the non-empty attributes.
            UpdateXml(issuerElement);
            return issuerElement;
        }

        #endregion Public Methods
    }
}
