/*
 * Reads and writes a SAML RequesterID element, whose content is a single identifier string. The
 * value comes from a constructor, the Id setter, or the element's text, and GetXml writes it back
 * as a text node in the protocol namespace.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Runtime.InteropServices;
	using System.Xml;

	using Quatezo.Saml;

	/// <summary> SAML RequesterID element. </summary>
	[ComVisible(false)]
	public class RequesterId : SamlObject
	{
		#region Fields

		/// <summary> The id. </summary>
		private string id;

		#endregion

		#region Constructors and destructor

		/// <summary> Initialising a new instance of the RequesterID class. </summary>
		public RequesterId() : base(null)
		{
		}

		/// <summary> Initialising a new instance of the RequesterID class. </summary>
		/// <param name="id"> Requester ID. </param>
		public RequesterId(string id) : base(null)
		{
			this.id = id;
		}

		/// <summary> Initialising a new instance of the RequesterID class. </summary>
		/// <param name="xmlElement"> RequesterId Xml element. </param>
		public RequesterId(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotRequesterId);
			}

			// InnerText joins the text of all descendants, so whitespace inside the element is
			// kept as part of the identifier.
			id = xmlElement.InnerText;
		}

		#endregion

		#region Methods

		/// <summary> Checking if the Xml element is a valid RequesterID Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid RequesterID Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("RequesterID") && xmlElement.NamespaceURI.Equals(Saml20Constants.PROTOCOL);
		}

		/// <summary> A string representation of the Attribute Value. </summary>
		/// <returns> String representation of the Attribute Value. </returns>
		public override string ToString()
		{
			// Returns the identifier as stored, which is null when the object was made with the
			// empty constructor.
			return id;
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("samlp", "RequesterID", Saml20Constants.PROTOCOL);
			// The identifier goes into a text node, so characters such as "<" or "&" are escaped
			// when written.
			xmlElement.AppendChild(xmlDocument.CreateTextNode(id));

			return xmlElement;
		}

		#endregion

		#region Properties

		/// <summary> The id. </summary>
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
