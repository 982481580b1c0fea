/*
 * Reads and writes a SAML NameIDPolicy with its Format, SPNameQualifier and AllowCreate settings.
 * An object can come from parsing an element, from the three-value constructor, or from the
 * property setters. GetXml writes the two string attributes only when they are non-empty, but it
 * always writes AllowCreate.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Runtime.InteropServices;
	using System.Xml;

	using Quatezo.Saml;
	using System.Web;

	/// <summary> SAML NameIDPolicy element. </summary>
	[ComVisible(false)]
	public class NameIdPolicy : SamlObject
	{
		#region Fields

		/// <summary> Flag on whether to allow create. </summary>
		private bool allowCreate;

		/// <summary> URI Reference corresponding to a name identifier format. </summary>
		private string format;

		/// <summary> Service provider name qualifier the name identifier namespace is pseudo-global ("*") scoping by requester. </summary>
		private string spNameQualifier;

		#endregion

		#region Constructors and destructor

		/// <summary> Initialises a new instance of the NameIdPolicy class. </summary>
		public NameIdPolicy() : base(null)
		{
		}

		/// <summary> Initialises a new instance of the NameIdPolicy class. </summary>
		/// <param name="xmlElement"> NameIDPolicy Xml element. </param>
		public NameIdPolicy(XmlElement xmlElement) : base(xmlElement)
		{
			// An element of any other name or namespace is rejected before any attribute is read.
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotANameIdPolicy);
			}

			// Missing attributes leave the fields at their defaults: null for the strings and
			// false for AllowCreate.
			if (xmlElement.HasAttribute("Format"))
			{
				format = xmlElement.GetAttribute("Format");
			}

			if (xmlElement.HasAttribute("SPNameQualifier"))
			{
				spNameQualifier = xmlElement.GetAttribute("SPNameQualifier");
			}

			// The attribute text is turned into a bool by Utility.FromString.
			if (xmlElement.HasAttribute("AllowCreate"))
			{
				allowCreate = Utility.FromString(xmlElement.GetAttribute("AllowCreate"));
			}
		}

		/// <summary>
		/// Builds a policy directly from values with no backing element, and passes null to the
		/// base class.
		/// </summary>
		public NameIdPolicy(string format, string spNameQualifier, bool allowCreate) : base(null)
		{
			this.format = format;
			this.spNameQualifier = spNameQualifier;
			this.allowCreate = allowCreate;
		}

		#endregion

		#region Methods

		/// <summary> Checking if the Xml element is a valid NameIDPolicy Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid NameIDPolicy Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("NameIDPolicy") && xmlElement.NamespaceURI.Equals(Saml20Constants.PROTOCOL);
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("samlp", "NameIDPolicy", Saml20Constants.PROTOCOL);

			// Null and empty strings are both left out, so an input attribute Format="" disappears
			// when the policy is written back.
			if (!string.IsNullOrEmpty(format))
			{
				xmlElement.SetAttribute("Format", this.format);
			}

			if (!string.IsNullOrEmpty(spNameQualifier))
			{
				xmlElement.SetAttribute("SPNameQualifier", this.spNameQualifier);
			}

			// AllowCreate is always emitted. A policy parsed from an element without the attribute
			// writes AllowCreate="false".
			xmlElement.SetAttribute("AllowCreate", this.allowCreate ? "true" : "false");

			return xmlElement;
		}

		#endregion

		#region Properties

		/// <summary> Flag on whether to allow create. </summary>
		public bool AllowCreate
		{
			get
			{
				return allowCreate;
			}

			set
			{
				allowCreate = value;
			}
		}

		/// <summary> URI Reference corresponding to a name identifier format. </summary>
		public string Format
		{
			get
			{
				return format;
			}

			set
			{
				this.format = value;
			}
		}

		/// <summary> Service provider name qualifier the name identifier namespace is pseudo-global ("*") scoping by requester. </summary>
		public string SpNameQualifier
		{
			get
			{
				return spNameQualifier;
			}

			set
			{
				spNameQualifier = value;
			}
		}

		#endregion
	}
}
