/*
 * Reads and writes a SAML NewID element, whose whole content is one identifier string. The string
 * comes from the constructor, the Id setter, or the element's text, and GetXml writes it back as a
 * single text node.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Runtime.InteropServices;
	using System.Xml;

	using Quatezo.Saml;

	/// <summary> SAML NewID element. </summary>
	[ComVisible(false)]
	public class NewId : SamlObject
	{
		#region Fields

		/// <summary> New Identifier. </summary>
		private string id;

		#endregion

		#region Constructors and destructor

		/// <summary> Initialising a new instance of the NewId class. </summary>
		public NewId() : base(null)
		{
		}

		/// <summary> Initialising a new instance of the NewId class. </summary>
		/// <param name="id"> Identifier string. </param>
		public NewId(string id) : base(null)
		{
			this.id = id;
		}

		/// <summary> Initialising a new instance of the NewId class. </summary>
		/// <param name="xmlElement"> NewId Xml element. </param>
		public NewId(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotANewId);
			}

			// InnerText joins all descendant text, so an element containing "ab" followed by a
			// child holding "c" yields "abc".
			id = xmlElement.InnerText;
		}

		#endregion

		#region Methods

		/// <summary> Checking if the Xml element is a valid NewID Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid NewID Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("NewID") && xmlElement.NamespaceURI.Equals(Saml20Constants.PROTOCOL);
		}

		/// <summary> A string representation of the Attribute Value. </summary>
		/// <returns> String representation of the Attribute Value. </returns>
		public override string ToString()
		{
			// Returns the raw identifier, which is null for an object made with the empty
			// constructor.
			return id;
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("samlp", "NewID", Saml20Constants.PROTOCOL);
			// The value is written as one text node, so XML special characters in it are escaped
			// on output rather than read as markup.
			xmlElement.AppendChild(xmlDocument.CreateTextNode(id));

			return xmlElement;
		}

		#endregion

		#region Properties

		/// <summary> Identifier. </summary>
		public string Id
		{
			get
			{
				return id;
			}

			set
			{
				id = value;
			}
		}

		#endregion
	}
}
