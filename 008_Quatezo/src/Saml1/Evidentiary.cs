using System.Xml;
using System.Security.Cryptography.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// from [Core]:
	/// The <Evidence> element specifies an assertion to be used as evidence in making an authorization decision. The
	/// <Evidence> element may either directly contain the assertion in question or identify it by means of a reference.
	/// 
	///<element name="Evidence" type="saml:EvidenceType"/>
	///
	///<complexType name="EvidenceType">
	///  <choice maxOccurs="unbounded">
	///    <element ref="saml:AssertionIDReference"/>
	///    <element ref="saml:Assertion"/>
	///  </choice>
	///</complexType>
	/// </summary>
	public abstract class Evidentiary : SamlObject
	{
		/// <summary>
		/// Passes the parsed element, or null for objects built in code, up to SamlObject. Derived
		/// classes validate the element themselves.
		/// </summary>
		protected Evidentiary(XmlElement element)
			:base(element)
		{
		}
	}

}
