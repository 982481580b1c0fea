/*
 * Resolves signature reference IDs for SignedXml, accepting only an Assertion element in the SAML
 * 2.0 assertion namespace whose ID attribute equals the requested value.
 */
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace Quatezo.Saml2
{
    internal class AssertionSignedXml : SignedXml
    {
        public AssertionSignedXml()
        {
        }

        public AssertionSignedXml(XmlDocument document) : base(document)
        {
        }

        public AssertionSignedXml(XmlElement xmlElement) : base(xmlElement)
        {
        }

        public override XmlElement GetIdElement(XmlDocument document, string idValue)
        {
            if (document == null)
            {
                return null;
            }

            XmlElement idElement = null;
            // An ID containing an apostrophe skips the search, since it would end the
            // single-quoted XPath literal early, and so reaches the exception below.
            if (idValue == null || idValue.IndexOf('\'') < 0)
            {
                StringBuilder idXPath = new StringBuilder();
                idXPath.AppendFormat("//*[local-name(.) = '{0}' and namespace-uri(.) = '{1}' and @{2}='{3}']", "Assertion", "urn:oasis:names:tc:SAML:2.0:assertion", "ID", idValue);
                string xpathToIdElement = idXPath.ToString();
                // SelectSingleNode returns the first match in document order, so with duplicate
                // IDs the earlier Assertion wins.
                idElement = (XmlElement)document.SelectSingleNode(xpathToIdElement);
            }

            // Unlike METASignedXml, a missing element is reported by throwing a SamlException instead of
            // returning null.
            if (idElement == null)
            {
                throw new Quatezo.Saml.SamlException(string.Format("AssertionSignedXml ID '{0}' is not present", idValue));
            }

            return idElement;
        }
    }
}
