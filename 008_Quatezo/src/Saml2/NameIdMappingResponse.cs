/*
 * Reads and writes a SAML name-identifier mapping response, which carries a plain NameID, an
 * EncryptedID, or neither, on top of the status content handled by the base class. The XML
 * constructor picks these two parts out of the direct children, and GetXml writes them back in the
 * fixed order NameID then EncryptedID. Signing follows the same lazy ownerDocument pattern as the
 * request class, routing ID lookups through NameIdMappingResponseSignedXml.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography.Xml;
	using System.Xml;

	using Quatezo.Saml;

	/// <summary> SAML NameIDMappingResponse element. </summary>
	[ComVisible(false)]
	public class NameIdMappingResponse : StatusResponseType
	{
		#region Fields

		// zero or one
		/// <summary> Encrypted Identifier. </summary>
		private EncryptedId encryptedId;

		// zero or one
		/// <summary> Identifier. </summary>
		private NameId nameId;

		#endregion

		#region Constructors and destructor

		/// <summary> Initialising a new instance of the NameIdMappingResponse class. </summary>
		public NameIdMappingResponse()
		{
		}

		/// <summary> Initialising a new instance of the NameIdMappingResponse class. </summary>
		/// <param name="xmlElement"> NameIDMappingResponse Xml element. </param>
		public NameIdMappingResponse(XmlElement xmlElement) : base(xmlElement)
		{
			// The base class has already read the element. This check rejects anything that is not
			// NameIDMappingResponse in the protocol namespace.
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotANameIdMappingResponse);
			}

			// Non-element nodes and unrecognised children are ignored. A repeated NameID or
			// EncryptedID replaces the one read before it.
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				if (node is XmlElement)
				{
					var element = (XmlElement)node;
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
			// ownerDocument is filled from GetXml() on first use only, so later signing calls
			// reuse the same document.
			if (ownerDocument == null)
			{
				var xml = GetXml();
				ownerDocument = xml.OwnerDocument;
			}

			return new NameIdMappingResponseSignedXml(ownerDocument);
		}

		/// <summary> Checking if the Xml element is a valid NameIDMappingResponse Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid NameIDMappingResponse Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("NameIDMappingResponse") &&
				xmlElement.NamespaceURI.Equals(Saml20Constants.PROTOCOL);
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement(
				"samlp",
				"NameIDMappingResponse",
				Saml20Constants.PROTOCOL);

			// Base status content is written first, before the identifier children.
			UpdateXml(xmlElement);

			// Both identifiers are optional. Each is emitted only when set, and if both are set,
			// both are written.
			if (nameId != null)
			{
				xmlElement.AppendChild(nameId.GetXml(xmlDocument));
			}

			if (encryptedId != null)
			{
				xmlElement.AppendChild(encryptedId.GetXml(xmlDocument));
			}

			return xmlElement;
		}

		#endregion

		#region Properties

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

		#endregion
	}
}
