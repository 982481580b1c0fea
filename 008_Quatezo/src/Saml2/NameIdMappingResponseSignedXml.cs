/*
 * Extends the framework's SignedXml so that signature references can be resolved by searching the
 * document for an element whose ID attribute matches. Protocol-namespace elements are tried first,
 * and assertion-namespace elements only as a fallback. The SAML message classes create it in
 * CreateSignedXml, and SignedXml calls GetIdElement whenever it needs the element a reference
 * points to.
 */
namespace Quatezo.Saml2
{
	using System.Runtime.InteropServices;
	using System.Security.Cryptography.Xml;
	using System.Xml;

	/// <summary>
	/// A custom SignedXml to support NameIDMappingResponse element because they do not contain any ID attribute, so they need to use an ID on the assertions instead.
	/// </summary>
	[ComVisible(false)]
	internal class NameIdMappingResponseSignedXml : SignedXml
	{
		#region Constructors and destructor

		/// <summary> Initialising a new instance of the NameIdMappingResponseSignedXml class. </summary>
		public NameIdMappingResponseSignedXml()
		{
		}

		/// <summary> Initialising a new instance of the NameIdMappingResponseSignedXml class. </summary>
		/// <param name="xmlDocument"> An Xml document representing a NameIDMappingResponse element. </param>
		public NameIdMappingResponseSignedXml(XmlDocument xmlDocument) : base(xmlDocument)
		{
		}

		/// <summary> Initialising a new instance of the NameIdMappingResponseSignedXml class. </summary>
		/// <param name="xmlElement"> An Xml element representing a NameIDMappingResponse element. </param>
		public NameIdMappingResponseSignedXml(XmlElement xmlElement) : base(xmlElement)
		{
		}

		#endregion

		#region Methods

		/// <summary> Method for getting the Id Xml Element </summary>
		/// <param name="doc"> The NameIDMappingResponse document. </param>
		/// <param name="idValue"> The Id to get. </param>
		/// <returns> ID element corresponding to <c>idValue</c>; null if no such element exists. </returns>
		public override XmlElement GetIdElement(XmlDocument doc, string idValue)
		{
			// With no document there is nothing to search, so the lookup fails with null instead
			// of throwing.
			if (doc == null)
			{
				return null;
			}

			// The first pass considers only elements in the protocol namespace.
			var element = FindElementById(doc, Saml20Constants.PROTOCOL, idValue);

			if (element == null)
			{
				// ID did not exist on NameIDMappingResponse element
				// which mean that it must exists on the Assertion element. 
				var nameIdMappingResponse = (XmlElement)doc.SelectSingleNode("//*[namespace-uri(.) = '" + Saml20Constants.PROTOCOL + "']");
				// The assertion-namespace pass runs only if the document holds at least one
				// protocol-namespace element. For example, for a Response with ID "r1" that
				// contains an Assertion with ID "a1", looking up "a1" misses in the first pass and
				// then finds the assertion.
				if (nameIdMappingResponse != null)
				{
					element = FindElementById(doc, Saml20Constants.ASSERTION, idValue);
				}
			}

			// A failed lookup is traced before null is returned.
			if (element == null)
			{
				Saml.Utility.Trace("ID '{0}' is not present in the XML element.", idValue);
			}

			return element;
		}

		/// <summary> Finds the first element in document order with the given namespace and ID attribute value. </summary>
		/// <param name="doc"> The document to search. </param>
		/// <param name="namespaceUri"> Namespace of the element. </param>
		/// <param name="idValue"> The Id to match. </param>
		/// <returns> The matching element; null if none exists. </returns>
		private static XmlElement FindElementById(XmlDocument doc, string namespaceUri, string idValue)
		{
			// GetElementsByTagName("*") walks every element in document order, so when several
			// elements share an ID, the earliest one is returned.
			foreach (XmlNode node in doc.GetElementsByTagName("*"))
			{
				var candidate = node as XmlElement;
				// An element matches only if it is in the requested namespace and has the ID
				// attribute with exactly this value. The comparison is ordinal and case-sensitive.
				if (candidate != null &&
					candidate.NamespaceURI == namespaceUri &&
					candidate.HasAttribute(Saml20Constants.ID) &&
					candidate.GetAttribute(Saml20Constants.ID) == idValue)
				{
					return candidate;
				}
			}

			return null;
		}

		#endregion
	}
}
