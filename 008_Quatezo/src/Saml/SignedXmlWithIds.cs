/*
 * Resolves signature reference ids to SAML 1.0 protocol elements for XML signature checking. Each
 * of the two SignedXml subclasses overrides GetIdElement, which the signature engine calls with a
 * reference id. The override builds an XPath that matches a Request by RequestID or a Response by
 * ResponseID, and returns the first match, or null after tracing.
 */
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Text;

namespace Quatezo.Saml
{
    /// <summary>
    /// Represents a SignedXml that resolves the RequestID of a SAML 1.0 &lt;Request /&gt; element.
    /// </summary>
    class SignedXmlWithSaml1RequestIds : SignedXml
    {
        internal SignedXmlWithSaml1RequestIds()
        {
        }

        internal SignedXmlWithSaml1RequestIds(XmlDocument document)
            : base(document)
        {
        }

        internal SignedXmlWithSaml1RequestIds(XmlElement elem)
            : base(elem)
        {
        }

        public override XmlElement GetIdElement(XmlDocument doc, string id)
        {
            if (doc == null)
            {
                return null;
            }

            // The id is placed inside a single-quoted XPath literal, so an apostrophe would end
            // the literal early and change the query; such ids are refused with null.
            if (id != null && id.IndexOf('\'') >= 0)
            {
                Utility.Trace("Signed request XML does not have an request ID of " + id);
                return null;
            }

            var s1 = new StringBuilder();
            s1.AppendFormat("//*[local-name(.) = '{0}' and namespace-uri(.) = '{1}' and @{2}='{3}']", "Request", "urn:oasis:names:tc:SAML:1.0:protocol", "RequestID", id);

            string xPathQuery = s1.ToString();
            // SelectSingleNode returns the first match in document order, so a duplicated
            // RequestID resolves to the earliest element.
            XmlElement signedElement = (XmlElement)doc.SelectSingleNode(xPathQuery);

            if (signedElement == null)
            {
                Utility.Trace("Signed request XML does not have an request ID of " + id);
            }

            return signedElement;
        }
    }

    /// <summary>
    /// Represents a SignedXml that resolves the ResponseID of a SAML 1.0 &lt;Response /&gt; element.
    /// </summary>
    class SignedXmlWithSaml1ResponseIds : SignedXml
    {
        public SignedXmlWithSaml1ResponseIds()
        {
        }

        public SignedXmlWithSaml1ResponseIds(XmlDocument document)
            : base(document)
        {
        }

        public SignedXmlWithSaml1ResponseIds(XmlElement elem)
            : base(elem)
        {
        }

        public override XmlElement GetIdElement(XmlDocument doc, string id)
        {
            if (doc == null)
            {
                return null;
            }

            // Same apostrophe rule as the request resolver, for the same reason.
            if (id != null && id.IndexOf('\'') >= 0)
            {
                Utility.Trace("Signed response XML does not contain a response ID of " + id);
                return null;
            }

            var s1 = new StringBuilder();
            // Differs from the request query only in the element and attribute names.
            s1.AppendFormat("//*[local-name(.) = '{0}' and namespace-uri(.) = '{1}' and @{2}='{3}']", "Response", "urn:oasis:names:tc:SAML:1.0:protocol", "ResponseID", id);

            string xPathQuery = s1.ToString();
            XmlElement signedElement = (XmlElement)doc.SelectSingleNode(xPathQuery);

            if (signedElement == null)
            {
                Utility.Trace("Signed response XML does not contain a response ID of " + id);
            }

            return signedElement;
        }
    }
}
