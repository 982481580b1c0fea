/*
 * Represents a protocol query for authentication statements about a subject, optionally narrowed
 * by an authentication method. Parsing lets the SubjectQuery base take the Subject child and then
 * reads the AuthenticationMethod attribute. GetXml writes the subject as the first child and the
 * method as an attribute of a samlp-prefixed element.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <AuthenticationQuery> returns authentication statements for a subject.
	/// </summary>
	public class AuthenticationQuery : SubjectQuery
	{
		#region - private members -

		string _authenticationMethod;

		#endregion

		#region - constructors -

		public AuthenticationQuery()
		{
		}

		public AuthenticationQuery(string authenticationMethod)
		{
			_authenticationMethod = authenticationMethod;
		}

		public AuthenticationQuery (XmlElement xmlElement)
			: base(xmlElement)
		{
			if (!IsValid(xmlElement))
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthenticationQuery);

			// An absent AuthenticationMethod attribute is read as an empty string, not null.
			_authenticationMethod = xmlElement.GetAttribute("AuthenticationMethod");
		}

		#endregion

		#region - methods -

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("AuthenticationQuery") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:protocol");
		}

		public override XmlElement GetXml (XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");
			XmlElement element = xmlDocument.CreateElement("samlp", "AuthenticationQuery", "urn:oasis:names:tc:SAML:1.0:protocol");
			element.AppendChild(base.GetXml(xmlDocument));
			// This attribute is set on every call, whether or not a method was given.
			element.SetAttribute("AuthenticationMethod", _authenticationMethod);

			return element;
		}

		#endregion

        #region - properties -

		public string AuthenticationMethod
        {
			get { return _authenticationMethod; }
			set { _authenticationMethod = value; }
        }

		#endregion
		
    }
}
