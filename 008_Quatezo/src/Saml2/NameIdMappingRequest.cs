/*
 * Reads and writes a SAML name-identifier mapping request. The XML constructor fills optional
 * BaseID, NameID, EncryptedID and NameIDPolicy parts from the element's children, and GetXml
 * writes them back after the base request content. Output order is always BaseID, NameID,
 * EncryptedID, NameIDPolicy, whatever order the input used. For signing, CreateSignedXml builds
 * the owner document once, keeps it in the shared ownerDocument field, and wraps it in
 * NameIdMappingResponseSignedXml so that reference IDs are looked up through that class.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography.Xml;
	using System.Xml;

	using Quatezo.Saml;

	/// <summary> SAML NameIDMappingRequest element. </summary>
	[ComVisible(false)]
	public class NameIdMappingRequest : RequestAbstractType
	{
		#region Fields

		// zero or one
		/// <summary> Base Identifier. </summary>
		private BaseId baseId;

		// zero or one
		/// <summary> Encrypted Identifier. </summary>
		private EncryptedId encryptedId;

		// zero or one
		/// <summary> Identifier. </summary>
		private NameId nameId;

		// one
		/// <summary> NameID Policy. </summary>
		private NameIdPolicy nameIdPolicy;

		#endregion

		#region Constructors and destructor

		/// <summary> Initialising a new instance of the NameIdMappingRequest class. </summary>
		public NameIdMappingRequest()
		{
		}

		/// <summary> Initialising a new instance of the NameIdMappingRequest class. </summary>
		/// <param name="xmlElement"> NameIDMappingRequest Xml element. </param>
		public NameIdMappingRequest(XmlElement xmlElement) : base(xmlElement)
		{
			// The base constructor has already processed the element before this name and
			// namespace check runs, so an element of the wrong kind fails here with
			// XmlIsNotANameIdMappingRequest.
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotANameIdMappingRequest);
			}

			// Only direct child elements are inspected. Text, comments and unrecognised elements
			// are skipped. If the same kind of child appears twice, the later one overwrites the
			// earlier.
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				if (node is XmlElement)
				{
					var element = (XmlElement)node;
					// Each child is tested as BaseID, then NameID, then EncryptedID, then
					// NameIDPolicy, and the first test that matches decides its type.
					if (BaseId.IsValid(element))
					{
						baseId = new BaseId(element);
					}
					else
					{
						if (NameId.IsValid(element))
						{
							nameId = new NameId(element);
						}
						else
						{
							if (EncryptedId.IsValid(element))
							{
								encryptedId = new EncryptedId(element);
							}
							else
							{
								if (NameIdPolicy.IsValid(element))
								{
									nameIdPolicy = new NameIdPolicy(element);
								}
							}
						}
					}
				}
			}
		}

		#endregion

		#region Methods

		/// <summary> Creating signed xml. </summary>
		/// <returns> Signed xml. </returns>
		protected override SignedXml CreateSignedXml()
		{
			// The document is built only once. While ownerDocument is null, GetXml() produces the
			// element and its owner document is kept for later calls.
			if (ownerDocument == null)
			{
				var xml = GetXml();
				ownerDocument = xml.OwnerDocument;
			}

			// Signature references in this document are then resolved through
			// NameIdMappingResponseSignedXml.GetIdElement.
			return new NameIdMappingResponseSignedXml(ownerDocument);
		}

		/// <summary> Checking if the Xml element is a valid NameIDMappingRequest Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid NameIDMappingRequest Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			// Both the local name and the protocol namespace must match exactly. An element with
			// the right name in another namespace returns false.
			return xmlElement.LocalName.Equals("NameIDMappingRequest") &&
				xmlElement.NamespaceURI.Equals(Saml20Constants.PROTOCOL);
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("saml", "NameIDMappingRequest", Saml20Constants.PROTOCOL);

			// UpdateXml runs before any child is appended, so the base-class content comes before
			// the identifiers.
			UpdateXml(xmlElement);

			// Null parts are left out, so an object made with the empty constructor produces only
			// the base content.
			if (baseId != null)
			{
				xmlElement.AppendChild(baseId.GetXml(xmlDocument));
			}

			if (nameId != null)
			{
				xmlElement.AppendChild(nameId.GetXml(xmlDocument));
			}

			if (encryptedId != null)
			{
				xmlElement.AppendChild(encryptedId.GetXml(xmlDocument));
			}

			if (nameIdPolicy != null)
			{
				xmlElement.AppendChild(nameIdPolicy.GetXml(xmlDocument));
			}

			return xmlElement;
		}

		#endregion

		#region Properties

		/// <summary> Base Identifier. </summary>
		public BaseId BaseId
		{
			get
			{
				return baseId;
			}

			set
			{
				baseId = value;
			}
		}

		/// <summary> Encrypted Identifier. </summary>
		public EncryptedId EncryptedId
		{
			get
			{
				return encryptedId;
			}

			set
			{
				encryptedId = value;
			}
		}

		/// <summary> Identifier. </summary>
		public NameId NameId
		{
			get
			{
				return nameId;
			}

			set
			{
				nameId = value;
			}
		}

		/// <summary> NameID Policy. </summary>
		public NameIdPolicy NameIdPolicy
		{
			get
			{
				return nameIdPolicy;
			}

			set
			{
				nameIdPolicy = value;
			}
		}

		#endregion
	}
}
