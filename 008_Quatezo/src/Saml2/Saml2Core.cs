/*
 * Maps SAML 2.0 XML elements to objects: a BaseID identifier, an authentication statement, an
 * authorization decision query and an authorization decision statement. In each class a static
 * IsValid matches the element's local name and namespace URI exactly. The XmlElement constructor
 * throws a SamlException when IsValid fails, and otherwise copies the attributes and the child
 * elements it recognises into fields. GetXml works the other way: it creates a new element in the
 * given document under the saml or samlp prefix and writes only the values that are set, so
 * unknown attributes and children are dropped. Child types parse their own elements and build
 * their own XML.
 */
using System;
using System.Xml;
using Quatezo.Diagnostics;
using Quatezo.Saml;
using Quatezo.Saml.Binding;

namespace Quatezo.Saml2
{
	/// <summary>
	/// Holds the two optional qualifiers of a BaseID element; the parameterless constructor leaves
	/// both null.
	/// </summary>
	public class BaseId : SamlObject
	{
		public BaseId()
			: base(null)
		{
		}

		public BaseId(XmlElement xmlElement)
			: base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotABaseId);
			}
			// GetAttribute returns an empty string for a missing attribute, so an absent qualifier
			// becomes empty, and GetXml then omits it.
			_nameQualifier = xmlElement.GetAttribute("NameQualifier");
			_spNameQualifier = xmlElement.GetAttribute("SPNameQualifier");
		}

		public BaseId(string nameQualifier, string spNameQualifier)
			: base(null)
		{
			_nameQualifier = nameQualifier;
			_spNameQualifier = spNameQualifier;
		}

		public static bool IsValid(XmlElement xmlElement)
		{
			// Both the name and the namespace are compared case-sensitively and the prefix is
			// ignored, so any prefix bound to the assertion namespace passes.
			return (xmlElement.LocalName.Equals("BaseID") && xmlElement.NamespaceURI.Equals(@"urn:oasis:names:tc:SAML:2.0:assertion"));
		}

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			var element = xmlDocument.CreateElement("saml", "BaseID", @"urn:oasis:names:tc:SAML:2.0:assertion");
			if (!string.IsNullOrEmpty(_nameQualifier))
			{
				element.SetAttribute("NameQualifier", _nameQualifier);
			}
			if (!string.IsNullOrEmpty(_spNameQualifier))
			{
				element.SetAttribute("SPNameQualifier", _spNameQualifier);
			}
			return element;
		}

		public string NameQualifier
		{
			get
			{
				return _nameQualifier;
			}
			set
			{
				_nameQualifier = value;
			}
		}

		public string SpNameQualifier
		{
			get
			{
				return _spNameQualifier;
			}
			set
			{
				_spNameQualifier = value;
			}
		}

		private string _nameQualifier;

		private string _spNameQualifier;
	}
	public class AuthnStatement : Statement
	{
		public AuthnStatement()
			: base(null)
		{
			// The MinValue assignment is replaced at once, so a new statement always starts with
			// the current UTC time as its AuthnInstant.
			_authnInstant = DateTime.MinValue;
			_sessionNotOnOrAfter = DateTime.MaxValue;
			_authnInstant = DateTime.UtcNow;
		}

		public AuthnStatement(XmlElement xmlElement)
			: base(xmlElement)
		{
			// These defaults stand in for attributes the element lacks: MinValue means no
			// AuthnInstant and MaxValue means no SessionNotOnOrAfter.
			_authnInstant = DateTime.MinValue;
			_sessionNotOnOrAfter = DateTime.MaxValue;
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthnStatement);
			}
			if (xmlElement.HasAttribute("AuthnInstant"))
			{
				_authnInstant = Utility.FromDateTimeString(xmlElement.GetAttribute("AuthnInstant"));
			}
			if (xmlElement.HasAttribute("SessionIndex"))
			{
				_sessionIndex = xmlElement.GetAttribute("SessionIndex");
			}
			if (xmlElement.HasAttribute("SessionNotOnOrAfter"))
			{
				_sessionNotOnOrAfter = Utility.FromDateTimeString(xmlElement.GetAttribute("SessionNotOnOrAfter"));
			}
			// Only SubjectLocality and AuthnContext children are taken; when one appears more than
			// once the last one wins, and all other children are skipped.
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				var element = node as XmlElement;
				if (element != null)
				{
					if (SubjectLocality.IsValid(element))
					{
						_subjectLocality = new SubjectLocality(element);
					}
					else if (AuthnContext.IsValid(element))
					{
						_authnContext = new AuthnContext(element);
					}
				}
			}
		}

		public static bool IsValid(XmlElement xmlElement)
		{
			return (xmlElement.LocalName.Equals("AuthnStatement") && xmlElement.NamespaceURI.Equals(@"urn:oasis:names:tc:SAML:2.0:assertion"));
		}

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			var element = xmlDocument.CreateElement("saml", "AuthnStatement", @"urn:oasis:names:tc:SAML:2.0:assertion");
			if (_authnInstant != DateTime.MinValue)
			{
				element.SetAttribute("AuthnInstant", Utility.ToDateTimeString(_authnInstant));
			}
			if (!string.IsNullOrEmpty(_sessionIndex))
			{
				element.SetAttribute("SessionIndex", _sessionIndex);
			}
			if (_sessionNotOnOrAfter != DateTime.MaxValue)
			{
				element.SetAttribute("SessionNotOnOrAfter", Utility.ToDateTimeString(_sessionNotOnOrAfter));
			}
			// This unconditional write replaces the conditional one above, so AuthnInstant is
			// always emitted and holds DateTime.MinValue when unset.
			element.SetAttribute("AuthnInstant", Utility.ToDateTimeString(_authnInstant));
			// Children are appended with SubjectLocality first, then AuthnContext.
			if (_subjectLocality != null)
			{
				element.AppendChild(_subjectLocality.GetXml(xmlDocument));
			}
			if (_authnContext != null)
			{
				element.AppendChild(_authnContext.GetXml(xmlDocument));
			}
			return element;
		}

		public AuthnContext AuthnContext
		{
			get
			{
				return _authnContext;
			}
			set
			{
				_authnContext = value;
			}
		}

		public DateTime AuthnInstant
		{
			get
			{
				return _authnInstant;
			}
			set
			{
				_authnInstant = value;
			}
		}

		public string SessionIndex
		{
			get
			{
				return _sessionIndex;
			}
			set
			{
				_sessionIndex = value;
			}
		}

		public DateTime SessionNotOnOrAfter
		{
			get
			{
				return _sessionNotOnOrAfter;
			}
			set
			{
				_sessionNotOnOrAfter = value;
			}
		}

		public SubjectLocality SubjectLocality
		{
			get
			{
				return _subjectLocality;
			}
			set
			{
				_subjectLocality = value;
			}
		}

		private AuthnContext _authnContext = null;

		private DateTime _authnInstant;

		private string _sessionIndex = null;

		/// <summary>
		/// DateTime.MaxValue here means no SessionNotOnOrAfter, and GetXml then skips that
		/// attribute.
		/// </summary>
		private DateTime _sessionNotOnOrAfter;

		private SubjectLocality _subjectLocality = null;
	}
	public class AuthzDecisionQuery : SubjectQuery
	{
		public AuthzDecisionQuery()
		{
			_actions = new System.Collections.Generic.List<Action>();
		}

		public AuthzDecisionQuery(XmlElement xmlElement)
			: base(xmlElement)
		{
			_actions = new System.Collections.Generic.List<Action>();
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthenticationDecisionQuery);
			}
			if (xmlElement.HasAttribute("Resource"))
			{
				_resource = xmlElement.GetAttribute("Resource");
			}
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				var element = node as XmlElement;
				if (element != null)
				{
					// Action children are added in document order; only the last Evidence child is
					// kept.
					if (Action.IsValid(element))
					{
						_actions.Add(new Action(element));
					}
					else if (Saml2.Evidence.IsValid(element))
					{
						_evidence = new Evidence(element);
					}
				}
			}
		}

		/// <summary>
		/// When no owner document is cached yet, the XML is built once through GetXml() and that
		/// document is stored, so the signer is created over it and later calls reuse it.
		/// </summary>
		protected override System.Security.Cryptography.Xml.SignedXml CreateSignedXml()
		{
			if (ownerDocument == null)
			{
				var element = GetXml();
				ownerDocument = element.OwnerDocument;
			}
			return new NameIdMappingResponseSignedXml(ownerDocument);
		}

		public static bool IsValid(XmlElement xmlElement)
		{
			return (xmlElement.LocalName.Equals("AuthzDecisionQuery") && xmlElement.NamespaceURI.Equals(@"urn:oasis:names:tc:SAML:2.0:protocol"));
		}

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			var element = xmlDocument.CreateElement("samlp", "AuthzDecisionQuery", @"urn:oasis:names:tc:SAML:2.0:protocol");
			// The base content is written before Resource, actions and evidence, so whatever
			// UpdateXml appends comes ahead of this type's own children.
			base.UpdateXml(element);
			if (!string.IsNullOrEmpty(_resource))
			{
				element.SetAttribute("Resource", _resource);
			}
			// Actions must not be null at this point: the setter accepts null, and this loop would
			// then throw.
			foreach (var action in _actions)
			{
				element.AppendChild(action.GetXml(xmlDocument));
			}
			if (_evidence != null)
			{
				element.AppendChild(_evidence.GetXml(xmlDocument));
			}
			return element;
		}

		public System.Collections.Generic.IList<Action> Actions
		{
			get
			{
				return _actions;
			}
			set
			{
				_actions = value;
			}
		}

		public Evidence Evidence
		{
			get
			{
				return _evidence;
			}
			set
			{
				_evidence = value;
			}
		}

		public string Resource
		{
			get
			{
				return _resource;
			}
			set
			{
				_resource = value;
			}
		}

		private System.Collections.Generic.IList<Action> _actions;

		private Evidence _evidence = null;

		private string _resource = null;
	}
	public class AuthzDecisionStatement : Statement
	{
		public AuthzDecisionStatement()
			: base(null)
		{
			_actions = new System.Collections.Generic.List<Action>();
		}

		public AuthzDecisionStatement(XmlElement xmlElement)
			: base(xmlElement)
		{
			_actions = new System.Collections.Generic.List<Action>();
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthzDecisionStatement);
			}
			if (xmlElement.HasAttribute("Resource"))
			{
				_resource = xmlElement.GetAttribute("Resource");
			}
			// Decision is kept as the raw attribute text; nothing limits it to particular values.
			if (xmlElement.HasAttribute("Decision"))
			{
				_decision = xmlElement.GetAttribute("Decision");
			}
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				var element = node as XmlElement;
				if (element != null)
				{
					if (Action.IsValid(element))
					{
						_actions.Add(new Action(element));
					}
					else if (Saml2.Evidence.IsValid(element))
					{
						_evidence = new Evidence(element);
					}
				}
			}
		}

		public static bool IsValid(XmlElement xmlElement)
		{
			return (xmlElement.LocalName.Equals("AuthzDecisionStatement") && xmlElement.NamespaceURI.Equals(@"urn:oasis:names:tc:SAML:2.0:assertion"));
		}

		/// <summary>
		/// Unlike AuthzDecisionQuery.GetXml, no base content is written; the element carries only
		/// Resource, Decision, actions and evidence.
		/// </summary>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			var element = xmlDocument.CreateElement("saml", "AuthzDecisionStatement", @"urn:oasis:names:tc:SAML:2.0:assertion");
			if (!string.IsNullOrEmpty(_resource))
			{
				element.SetAttribute("Resource", _resource);
			}
			if (!string.IsNullOrEmpty(_decision))
			{
				element.SetAttribute("Decision", _decision);
			}
			foreach (var action in _actions)
			{
				element.AppendChild(action.GetXml(xmlDocument));
			}
			if (_evidence != null)
			{
				element.AppendChild(_evidence.GetXml(xmlDocument));
			}
			return element;
		}

		public System.Collections.Generic.IList<Action> Actions
		{
			get
			{
				return _actions;
			}
			set
			{
				_actions = value;
			}
		}

		public string Decision
		{
			get
			{
				return _decision;
			}
			set
			{
				_decision = value;
			}
		}

		public Evidence Evidence
		{
			get
			{
				return _evidence;
			}
			set
			{
				_evidence = value;
			}
		}

		public string Resource
		{
			get
			{
				return _resource;
			}
			set
			{
				_resource = value;
			}
		}

		/// <summary>
		/// The Actions property hands out this same list, so changes made to the returned list
		/// appear in the next GetXml.
		/// </summary>
		private System.Collections.Generic.IList<Action> _actions;

		private string _decision;

		private Evidence _evidence = null;

		private string _resource = null;
	}
}
