/*
 * Reads, writes, creates and opens SAML NewEncryptedID elements, which hold an encrypted NameID.
 * One constructor encrypts a NameId with a certificate, and Decrypt reverses this with a
 * key-decrypting key, returning a NameId again. Holding and serialising the encrypted data is left
 * to the EncryptedElementType base class, which this class reaches through EncryptedData and
 * UpdateXml.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography;
	using System.Security.Cryptography.X509Certificates;
	using System.Security.Cryptography.Xml;
	using System.Xml;

	using Quatezo.Saml;

	/// <summary> SAML NewEncryptedID element. </summary>
	[ComVisible(false)]
	public class NewEncryptedId : EncryptedElementType
	{
		#region Constructors and destructor

		/// <summary> Initialising a new instance of the NewEncryptedID class. </summary>
		public NewEncryptedId()
		{
		}

		/// <summary> Initialising a new instance of the NewEncryptedID class. </summary>
		/// <param name="xmlElement"> NewEncryptedID Xml element. </param>
		public NewEncryptedId(XmlElement xmlElement) : base(xmlElement)
		{
			// The base constructor reads the encrypted content first. This check then rejects
			// elements that are not NewEncryptedID in the protocol namespace.
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotANewEncryptedId);
			}
		}

		/// <summary> Initialising a new instance of the NewEncryptedID class. </summary>
		/// <param name="encryptedData"> EncryptedData Xml element. </param>
		/// <param name="encryptedKeys"> EncryptedKeys Xml element. [optional] </param>
		public NewEncryptedId(XmlElement encryptedData, XmlNodeList encryptedKeys) : base(encryptedData, encryptedKeys)
		{
		}

		/// <summary> Encrypt a Name Identifier to create a NewEncryptedID element. </summary>
		/// <param name="nameId"> Name Identifier object. </param>
		/// <param name="x509Certificate"> X509 certificate encrypting the key. </param>
		/// <param name="dataEncryptionMethod"> Data Encryption Method. </param>
		public NewEncryptedId(NameId nameId, X509Certificate2 x509Certificate, EncryptionMethod dataEncryptionMethod)
		{
			try
			{
				// The NameId is serialised into its own document with whitespace preserved, so the
				// encrypted plaintext keeps the element's exact text.
				var xmlDocument = new XmlDocument { PreserveWhitespace = true };
				var xmlElement = nameId.GetXml(xmlDocument);
				// The resulting encrypted element becomes this object's EncryptedData, and GetXml
				// later writes it out.
				EncryptedData = Utility.EncryptXml(xmlElement, x509Certificate, dataEncryptionMethod);
			}
			catch (Exception exception)
			{
				// Any failure during serialisation or encryption, including a null nameId or
				// certificate, is reported as SamlException FailedToEncryptId with the original
				// exception inside.
				throw new SamlException(exception, SamlExceptionStatus.FailedToEncryptId);
			}
		}

		#endregion

		#region Methods

		/// <summary> Decrypt NewEncryptedID element. </summary>
		/// <param name="keyDecryptingKey"> A key decrypting key. </param>
		/// <param name="dataEncryptionMethod"> Data Encryption Method. </param>
		/// <returns> A decrypted Name Identifier. </returns>
		public NameId Decrypt(AsymmetricAlgorithm keyDecryptingKey, EncryptionMethod dataEncryptionMethod)
		{
			try
			{
				// The decrypted element must itself pass the NameId constructor. Decryption
				// failures and a result that is not a NameID both surface as FailedToDecryptId.
				return new NameId(Utility.DecryptXml(EncryptedData, null, keyDecryptingKey, dataEncryptionMethod));
			}
			catch (Exception exception)
			{
				throw new SamlException(exception, SamlExceptionStatus.FailedToDecryptId);
			}
		}

		/// <summary> Checking if the Xml element is a valid NewEncryptedID Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid NewEncryptedID Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("NewEncryptedID") && xmlElement.NamespaceURI.Equals(Saml20Constants.PROTOCOL);
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("samlp", "NewEncryptedID", Saml20Constants.PROTOCOL);

			// Only the wrapper element is created here. Its encrypted content is added by the base
			// class's UpdateXml.
			UpdateXml(xmlElement);

			return xmlElement;
		}

		#endregion
	}
}
