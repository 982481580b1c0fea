using System.Security.Cryptography.Xml;
using System.Xml;
using System.Text;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    /// SignedXml resolves a reference URI through GetIdElement. This subclass lets a "#id"
    /// reference resolve to a SAML 1.0 Assertion through its AssertionID attribute.
    /// </summary>
    class SignedXmlWithIds : SignedXml
    {
		public SignedXmlWithIds () : base () {} 
		public SignedXmlWithIds(XmlDocument document) : base(document) { }
		public SignedXmlWithIds (XmlElement element) : base (element) { }

		/// <summary>
		/// Overide from SignedXML.
		/// Get the element by matching the ID. 
		/// In this case the element to match is in another namespace.
		/// </summary>
		public override XmlElement GetIdElement(XmlDocument document, string id)
		{
			// A missing document yields null rather than an exception, which leaves the reference
			// unresolved.
			if (document == null) return null;

			// standard "Assertion" element 
			var nameSpaceURI = "urn:oasis:names:tc:SAML:1.0:assertion";

			// Enumerate AssertionIDs and find the one the matches the Assertion that we want
			XmlElement elem = null;
			// Only Assertion elements in the SAML 1.0 assertion namespace are searched. The first
			// one whose unqualified AssertionID equals the id wins, and any later duplicates are
			// ignored.
			foreach (XmlNode node in document.GetElementsByTagName("Assertion", nameSpaceURI))
			{
				var candidate = node as XmlElement;
				if (candidate != null &&
					candidate.HasAttribute("AssertionID", string.Empty) &&
					candidate.GetAttribute("AssertionID", string.Empty) == id)
				{
					elem = candidate;
					break;
				}
			}
            // An unmatched id throws instead of returning null, so verification stops with a SAML
            // error naming the id.
            if (elem == null) { throw new SamlException(string.Format("Assertion ID '{0}' is not present", id)); }
            return elem;
        }
    }
}
