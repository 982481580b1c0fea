using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// Abstract class : A SAML authority MAY use any elements derived from the abstract <Statement> element
	/// </summary>
	public abstract class Statement : SamlObject
	{
        /// <summary>
        /// Passes the parsed element, or null for statements built in code, up to SamlObject.
        /// </summary>
        protected Statement(XmlElement element) : base(element) { }
	}
}
