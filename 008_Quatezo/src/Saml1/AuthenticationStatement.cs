/*
 * Records that a subject was authenticated by a given method at a given instant, with an optional
 * locality and any number of authority bindings. The parsing constructor lets the SubjectStatement
 * base take the Subject child and reads the method and instant attributes. It then sorts the
 * remaining element children into the locality slot or the binding list. GetXml reverses this,
 * writing the subject, attributes, locality and bindings under one saml-prefixed element. Instants
 * pass through Utility to convert between DateTime and their XML string form.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <AuthenticationStatement> element describes a statement by the SAML authority asserting that
	/// the assertion subject was authenticated by a particular means at a particular time.
	/// </summary>
	public class AuthenticationStatement : SubjectStatement
	{
		#region - private members -

		DateTime _authenticationInstant;
		string _authenticationMethod;
		IList<AuthorityBinding> _authorityBindings;
		SubjectLocality _subjectLocality;

		#endregion

		#region - constructors -

		public AuthenticationStatement ()
		{
            _authorityBindings = new List<AuthorityBinding>();
			// Make sure we have UTC time
			_authenticationInstant = DateTime.UtcNow;
		}

		/// <summary>
		/// Delegates to the two-argument constructor, so the instant is the current UTC time at
		/// construction.
		/// </summary>
		public AuthenticationStatement (string authenticationMethod)
			: this(authenticationMethod, DateTime.UtcNow)
		{
		}

		public AuthenticationStatement (XmlElement xmlElement)
			: base(xmlElement)
		{
			// The list is created before validation; GetXml enumerates it directly, so each
			// constructor sets it.
			_authorityBindings = new List<AuthorityBinding>();

			if (!IsValid(xmlElement)) throw new SamlException(SamlExceptionStatus.AuthenticationStatement);

			_authenticationMethod = xmlElement.GetAttribute("AuthenticationMethod");
			// Without an AuthenticationInstant attribute, the field keeps its default DateTime
			// value rather than the current time that the other constructors use.
			if (xmlElement.HasAttribute("AuthenticationInstant"))
                _authenticationInstant = Utility.FromDateTimeString(xmlElement.GetAttribute("AuthenticationInstant"));

			foreach (XmlNode xmlNode in xmlElement.ChildNodes)
			{
				if (xmlNode is XmlElement)
				{
					XmlElement xmlChild = (XmlElement)xmlNode;
					// Locality is tested first. If several SubjectLocality children appear, the
					// last one parsed replaces the earlier ones, while every AuthorityBinding
					// child is added to the list.
					if (SubjectLocality.IsValid(xmlChild))
						_subjectLocality = new SubjectLocality(xmlChild);
					else if (AuthorityBinding.IsValid(xmlChild))
						_authorityBindings.Add(new AuthorityBinding(xmlChild));
				}
			}
		}

		public AuthenticationStatement (string authenticationMethod, DateTime authenticationInstant)
		{
            _authorityBindings = new List<AuthorityBinding>();
			_authenticationMethod = authenticationMethod;
			_authenticationInstant = authenticationInstant;
		}

		#endregion
		#region - methods -

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("AuthenticationStatement") &&
					xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
		}

		public override XmlElement GetXml (XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");
			XmlElement xmlSttmnt = xmlDocument.CreateElement("saml", "AuthenticationStatement", "urn:oasis:names:tc:SAML:1.0:assertion");

			XmlElement xmlSubject = base.GetXml(xmlDocument);
			if (xmlSubject != null)
				xmlSttmnt.AppendChild(xmlSubject);

			xmlSttmnt.SetAttribute("AuthenticationMethod", _authenticationMethod);
			// The instant is always written, so a statement parsed without AuthenticationInstant
			// gains one holding the default DateTime value.
			xmlSttmnt.SetAttribute("AuthenticationInstant", Utility.ToDateTimeString(_authenticationInstant));

			if (_subjectLocality != null)
				xmlSttmnt.AppendChild(_subjectLocality.GetXml(xmlDocument));

			foreach (AuthorityBinding ab in _authorityBindings)
			{
				xmlSttmnt.AppendChild(ab.GetXml(xmlDocument));
			}
			return xmlSttmnt;
		}

		#endregion
		#region - properties -

		public DateTime AuthenticationInstant
		{
			get { return _authenticationInstant; }
			set { _authenticationInstant = value; }
		}

		public string AuthenticationMethod
		{
			get { return _authenticationMethod; }
			set { _authenticationMethod = value; }
		}

		public IList<AuthorityBinding> AuthorityBindings
		{
			get { return _authorityBindings; }
			set { _authorityBindings = value; }
		}

		public SubjectLocality SubjectLocality
		{
			get { return _subjectLocality; }
			set { _subjectLocality = value; }
		}

		#endregion
		
	}
}
