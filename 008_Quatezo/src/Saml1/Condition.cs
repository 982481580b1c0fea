using Quatezo.Saml;
using System.Xml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// from [Core]
	/// The <Conditions> element indicates conditions that MUST be evaluated when assessing the validity of and/or
	/// when using the assertion. 
	/// </summary>
	public abstract class Condition : SamlObject
	{
		/// <summary>
		/// Passes the parsed element, or null for conditions built in code, up to SamlObject.
		/// </summary>
		protected Condition(XmlElement element)
			:base(element)
		{ }
	}
}
