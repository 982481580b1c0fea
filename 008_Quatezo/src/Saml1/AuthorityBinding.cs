using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <AuthorityBinding> element is used to identify a SAML authority.
	/// For example, given a set of SAML authorities (regardless of their location or binding) it's possible to
	/// identify that specific set of authorities which were queried  to get an assertion because that set of authorities
	/// will have a unique set of Kind values.
	///
	/// Issuance of many SAML assertions is triggered by a request message from a system entity.
	/// The <AuthorityBinding> element identifies a SAML system entity that can be reached through a SAML protocol
	/// binding (i.e. it describes a binding to be used with that identified SAML authority).
	/// For example, a requester can ask for an assertion by sending a SAML protocol request message to a
	/// system entity specified by an <AuthorityBinding> element in an assertion it received earlier.
	/// </summary>
	public class AuthorityBinding : SamlObject
	{
		#region - private members -
		string _binding;
		string _kind;
		string _location;
		#endregion

		#region - constructors -

		public AuthorityBinding ()
			: base(null)
		{
		}

		/// <summary>
		/// Absent AuthorityKind, Location or Binding attributes read back as empty strings.
		/// </summary>
		public AuthorityBinding (XmlElement xmlElement)
			: base(xmlElement)
		{
			if (!IsValid(xmlElement))
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthorityBinding);
			_kind = xmlElement.GetAttribute("AuthorityKind");
			_location = xmlElement.GetAttribute("Location");
			_binding = xmlElement.GetAttribute("Binding");
		}

		/// <summary>
		/// Arguments are stored in the order kind, location, binding, which differs from the field
		/// declaration order.
		/// </summary>
		public AuthorityBinding (string kind, string location, string binding)
			: base(null)
		{
			_kind = kind;
			_location = location;
			_binding = binding;
		}

		#endregion

		#region - methods - 

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("AuthorityBinding") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
		}

		public override XmlElement GetXml (XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");

			XmlElement element = xmlDocument.CreateElement("saml", "AuthorityBinding", "urn:oasis:names:tc:SAML:1.0:assertion");
			// Null fields are passed straight to SetAttribute. The element has no check that all
			// three attributes are set.
			element.SetAttribute("AuthorityKind", _kind);
			element.SetAttribute("Location", _location);
			element.SetAttribute("Binding", _binding);
			return element;
		}
		#endregion

        #region - properties -

		public string Binding
        {
			get { return _binding; }
			set { _binding = value; }
        }

		public string Kind
        {
			get { return _kind; }
			set { _kind = value; }
        }

		public string Location
        {
			get { return _location; }
			set { _location = value; }
        }
		#endregion
		
    }
}
