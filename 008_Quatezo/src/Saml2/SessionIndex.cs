/*
 * Reads and writes a SAML SessionIndex element, whose content is one string value. The value comes
 * from a constructor, the Index setter, or the element's text, and GetXml writes it back as a
 * single text node in the protocol namespace.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Runtime.InteropServices;
	using System.Xml;

	using Quatezo.Saml;

	/// <summary> SAML SessionIndex element. </summary>
	[ComVisible(false)]
	public class SessionIndex : SamlObject
	{
		#region Fields

		/// <summary> Session Index. </summary>
		private string index;

		#endregion

		#region Constructors and destructor

		/// <summary> Initialising a new instance of the SessionIndex class. </summary>
		public SessionIndex() : base(null)
		{
		}

		/// <summary> Initialising a new instance of the SessionIndex class. </summary>
		/// <param name="index"> Value. </param>
		public SessionIndex(string index) : base(null)
		{
			this.index = index;
		}

		/// <summary> Initialising a new instance of the SessionIndex class. </summary>
		/// <param name="xmlElement"> SessionIndex Xml element. </param>
		public SessionIndex(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotASessionIndex);
			}

			// InnerText takes all descendant text, including surrounding whitespace, unchanged.
			index = xmlElement.InnerText;
		}

		#endregion

		#region Methods

		/// <summary> Checking if the Xml element is a valid SessionIndex Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid SessionIndex Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("SessionIndex") && xmlElement.NamespaceURI.Equals(Saml20Constants.PROTOCOL);
		}

		/// <summary> A string representation of the Attribute Value. </summary>
		/// <returns> String representation of the Attribute Value. </returns>
		public override string ToString()
		{
			// Returns the stored index, which is null for an object made with the empty
			// constructor.
			return index;
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("samlp", "SessionIndex", Saml20Constants.PROTOCOL);
			// The index is written as a text node, so any markup characters in it are escaped.
			xmlElement.AppendChild(xmlDocument.CreateTextNode(this.index));

			return xmlElement;
		}

		#endregion

		#region Properties

		/// <summary> Session Index. </summary>
		public string Index
		{
			get
			{
				return index;
			}

			set
			{
				index = value;
			}
		}

		#endregion
	}
}
