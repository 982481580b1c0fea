/*
 * Represents the SAML OneTimeUse condition, an element with no attributes or content. Parsing only
 * checks the element's name and assertion namespace, and writing produces an empty saml:OneTimeUse
 * element.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Runtime.InteropServices;
	using System.Xml;

	using Quatezo.Saml;

	/// <summary> SAML OneTimeUse element. </summary>
	[ComVisible(false)]
	public class OneTimeUse : Condition
	{
		#region Constructors and destructor

		/// <summary> Initialising a new instance of the OneTimeUse class. </summary>
		public OneTimeUse() : base(null)
		{
		}

		/// <summary> Initialising a new instance of the OneTimeUse class. </summary>
		/// <param name="xmlElement"> OneTimeUse Xml element. </param>
		public OneTimeUse(XmlElement xmlElement) : base(xmlElement)
		{
			// Beyond the name check there is nothing to read, and any attributes or children of
			// the element are ignored.
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAOneTimeUse);
			}
		}

		#endregion

		#region Methods

		/// <summary> Checking if the Xml element is a valid OneTimeUse Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid OneTimeUse Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("OneTimeUse") && xmlElement.NamespaceURI.Equals(Saml20Constants.ASSERTION);
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			// Each call creates a new empty element in the given document.
			return xmlDocument.CreateElement("saml", "OneTimeUse", Saml20Constants.ASSERTION);
		}

		#endregion
	}
}
