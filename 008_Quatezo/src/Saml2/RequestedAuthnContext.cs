/*
 * Reads and writes a SAML RequestedAuthnContext, which holds an optional Comparison attribute and
 * an ordered mix of AuthnContextClassRef and AuthnContextDeclRef entries. The entries share one
 * untyped IList, so the order between the two kinds is kept on both parsing and writing.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;
	using System.Xml;

	using Quatezo.Saml;

	/// <summary> SAML RequestedAuthnContext element. </summary>
	[ComVisible(false)]
	public class RequestedAuthnContext : SamlObject
	{
		#region Fields

		/// <summary> Requested authentication contexts. </summary>
		private IList authenticationContexts;

		/// <summary> Comparison method. </summary>
		private string comparison;

		#endregion

		#region Constructors and destructor

		/// <summary> Initialising a new instance of the RequestedAuthnContext class. </summary>
		public RequestedAuthnContext() : base(null)
		{
			authenticationContexts = new ArrayList();
		}

		/// <summary> Initialising a new instance of the RequestedAuthnContext class. </summary>
		/// <param name="xmlElement"> RequestedAuthnContext Xml element. </param>
		public RequestedAuthnContext(XmlElement xmlElement) : base(xmlElement)
		{
			// The list is created before parsing, so it is empty, never null, for an element with
			// no context children.
			authenticationContexts = new ArrayList();
			// Comparison is kept as raw text, and none of its values are checked here.
			if (xmlElement.HasAttribute("Comparison"))
			{
				comparison = xmlElement.GetAttribute("Comparison");
			}

			// Each child element becomes a class reference or a declaration reference in document
			// order. Anything else is skipped.
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				if (node is XmlElement)
				{
					var element = (XmlElement)node;
					if (AuthnContextClassRef.IsValid(element))
					{
						authenticationContexts.Add(new AuthnContextClassRef(element));
					}
					else
					{
						if (AuthnContextDeclRef.IsValid(element))
						{
							authenticationContexts.Add(new AuthnContextDeclRef(element));
						}
					}
				}
			}
		}

		#endregion

		#region Methods

		/// <summary> Checking if the Xml element is a valid RequestedAuthnContext Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid RequestedAuthnContext Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("RequestedAuthnContext") && xmlElement.NamespaceURI.Equals(Saml20Constants.PROTOCOL);
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("samlp", "RequestedAuthnContext", Saml20Constants.PROTOCOL);

			if (!String.IsNullOrEmpty(comparison))
			{
				xmlElement.SetAttribute("Comparison", comparison);
			}

			// The list is untyped, so each entry is tested by type. Objects of any other type in
			// the list are skipped without an error.
			foreach (object authnContext in authenticationContexts)
			{
				if (authnContext is AuthnContextClassRef)
				{
					xmlElement.AppendChild(((AuthnContextClassRef)authnContext).GetXml(xmlDocument));
				}
				else
				{
					if (authnContext is AuthnContextDeclRef)
					{
						xmlElement.AppendChild(((AuthnContextDeclRef)authnContext).GetXml(xmlDocument));
					}
				}
			}

			return xmlElement;
		}

		#endregion

		#region Properties

		/// <summary> Gets or sets Requested authentication contexts. </summary>
		public IList AuthenticationContexts
		{
			get
			{
				return authenticationContexts;
			}

			// The setter replaces the list reference. A null list makes GetXml throw when it
			// enumerates it.
			set
			{
				authenticationContexts = value;
			}
		}

		/// <summary> Gets or sets Comparison method. </summary>
		public string Comparison
		{
			get
			{
				return comparison;
			}

			set
			{
				comparison = value;
			}
		}

		#endregion
	}
}
