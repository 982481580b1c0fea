/*
 * Resolves signature reference IDs for SignedXml by searching the whole document for any element
 * in the SAML 2.0 metadata namespace whose ID attribute matches.
 */
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

internal class METASignedXml : SignedXml
{
    public METASignedXml()
    {
    }

    public METASignedXml(XmlDocument document) : base(document)
    {
    }

    public METASignedXml(XmlElement xmlElement) : base(xmlElement)
    {
    }

    public override XmlElement GetIdElement(XmlDocument document, string idValue)
    {
        if (document == null)
        {
            return null;
        }

        // An apostrophe would close the single-quoted XPath literal below early, so such IDs get
        // null.
        if (idValue != null && idValue.IndexOf('\'') >= 0)
        {
            return null;
        }

        StringBuilder idXpath = new StringBuilder();
        idXpath.AppendFormat(
            "//*[namespace-uri(.) = '{0}' and @{1}='{2}']", "urn:oasis:names:tc:SAML:2.0:metadata", "ID", idValue);
        XmlElement idElement = (XmlElement) document.SelectSingleNode(idXpath.ToString());

        return idElement;
    }
}
