using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <Query> element is the abstract element from which all SAML queries are derived. A SAML authority will use 
	/// different elements, derived from the <Query> element, to specify a particular query.
	/// </summary>
	public abstract class Query : SamlObject
	{
		/// <summary>
		/// Passes the parsed element, or null for queries built in code, up to SamlObject.
		/// </summary>
		protected Query (XmlElement element)
			: base(element) { }
	}
}
