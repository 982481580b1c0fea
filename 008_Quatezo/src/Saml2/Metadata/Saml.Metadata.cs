/*
 * Models SAML 2.0 metadata elements as objects that can be read from an XmlElement and written
 * back through GetXml. Endpoint holds the Binding, Location and ResponseLocation attributes, and
 * IndexedEndpointType adds index and isDefault. Each concrete service class supplies only its
 * element name, through IsValid and GetXml, and reuses the inherited UpdateXml to write the
 * attributes. Base constructors run first, so attributes are read before the subclass checks the
 * element name and throws SamlException on a mismatch. AttributeProfile and NameIdFormat keep the
 * element's text, while ServiceName and ServiceDescription wrap a LocalizedString that holds the
 * text and an optional xml:lang and writes both through SetXml.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2.Metadata
{
	/// <summary>
	/// Base for every service endpoint below; each subclass creates its own element in GetXml and
	/// then calls UpdateXml to fill in these attributes.
	/// </summary>
	public abstract class Endpoint : SamlObject
	{
		#region Member Variables

		/// <summary>
		/// All three are null after the parameterless constructor. After parsing, an absent
		/// attribute is an empty string instead, because XmlElement.GetAttribute returns empty
		/// rather than null when the attribute is missing.
		/// </summary>
		private string _binding;
		private string _location;
		private string _responseLocation;

		#endregion

		#region Constructors and destructors

		protected Endpoint() : base(null)
		{}

		/// <summary>
		/// Copies the attributes without checking the element name; the deriving constructor makes
		/// that check only after this body has run.
		/// </summary>
		protected Endpoint(XmlElement xmlElement) : base(xmlElement)
		{
			_binding = xmlElement.GetAttribute("Binding");
			_location = xmlElement.GetAttribute("Location");
			_responseLocation = xmlElement.GetAttribute("ResponseLocation");
		}

		protected Endpoint(string binding, string location, string responseLocation) : base(null)
		{
			_binding = binding;
			_location = location;
			_responseLocation = responseLocation;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Writes only values that are neither null nor empty, so an element parsed without
		/// ResponseLocation is written back without one. An empty field does not remove an
		/// attribute the element already has.
		/// </summary>
		protected virtual void UpdateXml(XmlElement xmlElement)
		{
			if (!string.IsNullOrEmpty(_binding))
			{
				xmlElement.SetAttribute("Binding", _binding);
			}
			if (!string.IsNullOrEmpty(_location))
			{
				xmlElement.SetAttribute("Location", _location);
			}
			if (!string.IsNullOrEmpty(_responseLocation))
			{
				xmlElement.SetAttribute("ResponseLocation", _responseLocation);
			}
		}
		
		#endregion

		#region Public properties

		public string Binding
		{
			get
			{
				return _binding;
			}
			set
			{
				_binding = value;
			}
		}

		public string Location
		{
			get
			{
				return _location;
			}
			set
			{
				_location = value;
			}
		}

		public string ResponseLocation
		{
			get
			{
				return _responseLocation;
			}
			set
			{
				_responseLocation = value;
			}
		}
		
		#endregion
	}

	/// <summary>
	/// Adds the index and isDefault attributes that tell apart several endpoints of the same kind.
	/// </summary>
	public abstract class IndexedEndpointType : Endpoint
	{
		#region Member variables

		/// <summary>
		/// _index stays 0 and _isDefault stays false when the attribute is missing or when the
		/// parameterless constructor is used.
		/// </summary>
		private int _index;
		private bool _isDefault;

		#endregion

		#region Constructors and destructors

		protected IndexedEndpointType()
		{}

		protected IndexedEndpointType(XmlElement xmlElement) : base(xmlElement)
		{
			// A missing index is allowed and leaves 0. A value such as "2" sets 2, while "abc"
			// fails TryParse and throws. This runs before the subclass checks the element name, so
			// a bad index on the wrong element reports the index error.
			if (xmlElement.HasAttribute("index") && !Int32.TryParse(xmlElement.GetAttribute("index"), out _index))
			{
				throw new SamlException(SamlExceptionStatus.FailedToConvertIndexToInteger);
			}
			if (xmlElement.HasAttribute("isDefault"))
			{
				// Turning the text into a bool is left to Utility.FromString.
				_isDefault = Utility.FromString(xmlElement.GetAttribute("isDefault"));
			}
		}

		/// <summary>
		/// Chains to the parameterless Endpoint constructor, so Binding, Location and
		/// ResponseLocation start null here.
		/// </summary>
		protected IndexedEndpointType(int index, bool isDefault)
		{
			_index = index;
			_isDefault = isDefault;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Unlike the base attributes, index and isDefault are always written, so a default object
		/// emits index="0" and isDefault="false".
		/// </summary>
		protected override void UpdateXml(XmlElement xmlElement)
		{
			base.UpdateXml(xmlElement);
			xmlElement.SetAttribute("index", _index.ToString());
			xmlElement.SetAttribute("isDefault", _isDefault ? "true" : "false");
		}

		#endregion

		#region Public properties

		public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				_index = value;
			}
		}

		public bool IsDefault
		{
			get
			{
				return _isDefault;
			}
			set
			{
				_isDefault = value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Reads and writes md:ArtifactResolutionService; because it is indexed, it carries index and
	/// isDefault as well as the endpoint attributes.
	/// </summary>
	public class ArtifactResolutionService : IndexedEndpointType
	{
		#region Constructors and destructors

		public ArtifactResolutionService()
		{}

		public ArtifactResolutionService(XmlElement xmlElement) : base(xmlElement)
		{
			// Runs after both base constructors have read the attributes, so the element is fully
			// parsed before a wrong name throws.
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnArtifactResolutionService);
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Both the local name and the namespace URI must match exactly, case included; the prefix
		/// on the element does not matter.
		/// </summary>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("ArtifactResolutionService") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		/// <summary>
		/// The element is created in the given document but not inserted into it; the caller
		/// decides where it goes.
		/// </summary>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "ArtifactResolutionService", "urn:oasis:names:tc:SAML:2.0:metadata");
			UpdateXml(xmlElement);
			return xmlElement;
		}

		#endregion
	}

	/// <summary>
	/// Indexed like ArtifactResolutionService, so GetXml also writes index and isDefault.
	/// </summary>
	public class AssertionConsumerService : IndexedEndpointType
	{
		#region Constructors and destructors

		public AssertionConsumerService()
		{}

		public AssertionConsumerService(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAssertionConsumerService);
			}
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("AssertionConsumerService") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "AssertionConsumerService", "urn:oasis:names:tc:SAML:2.0:metadata");
			UpdateXml(xmlElement);
			return xmlElement;
		}

		#endregion
	}

	/// <summary>
	/// Plain endpoint with no index; the element name it matches and writes is
	/// AssertionIDRequestService, with ID in capitals.
	/// </summary>
	public class AssertionIdRequestService : Endpoint
	{
		#region Constructors and destructors

		public AssertionIdRequestService()
		{}

		public AssertionIdRequestService(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAssertionIdRequestService);
			}
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("AssertionIDRequestService") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "AssertionIDRequestService", "urn:oasis:names:tc:SAML:2.0:metadata");
			UpdateXml(xmlElement);
			return xmlElement;
		}

		#endregion
	}

	/// <summary>
	/// Holds one profile URI as the element's text content rather than as an attribute.
	/// </summary>
	public class AttributeProfile : SamlObject
	{
		#region Member variables

		private string _profileUri;

		#endregion

		#region Constructors and destructors

		public AttributeProfile() : base(null)
		{}

		/// <summary>
		/// The element name is checked before the profile text is read into ProfileUri.
		/// </summary>
		public AttributeProfile(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttributeProfile);
			}
			// InnerText joins the text of all descendant nodes into one string.
			_profileUri = xmlElement.InnerText;
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("AttributeProfile") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "AttributeProfile", "urn:oasis:names:tc:SAML:2.0:metadata");
			// The value goes out as a single text node, and the DOM escapes special characters
			// when the document is written.
			xmlElement.AppendChild(xmlDocument.CreateTextNode(_profileUri));
			return xmlElement;
		}
		#endregion

		#region Public properties

		public string ProfileUri
		{
			get
			{
				return _profileUri;
			}
			set
			{
				_profileUri = value;
			}
		}
		
		#endregion
	}

	/// <summary>
	/// Plain endpoint for md:AttributeService, with no index.
	/// </summary>
	public class AttributeService : Endpoint
	{
		#region Constructors and destructors

		public AttributeService()
		{}

		public AttributeService(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttributeService);
			}
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("AttributeService") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "AttributeService", "urn:oasis:names:tc:SAML:2.0:metadata");
			UpdateXml(xmlElement);
			return xmlElement;
		}

		#endregion
	}

	/// <summary>
	/// Plain endpoint for md:AuthnQueryService, with no index.
	/// </summary>
	public class AuthnQueryService : Endpoint
	{
		#region Constructors and destructors

		public AuthnQueryService()
		{}

		public AuthnQueryService(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthnQueryService);
			}
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("AuthnQueryService") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "AuthnQueryService", "urn:oasis:names:tc:SAML:2.0:metadata");
			UpdateXml(xmlElement);
			return xmlElement;
		}

		#endregion
	}

	/// <summary>
	/// Plain endpoint for md:AuthzService, with no index.
	/// </summary>
	public class AuthzService : Endpoint
	{
		#region Constructors and destructors

		public AuthzService()
		{}

		public AuthzService(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthzService);
			}
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("AuthzService") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "AuthzService", "urn:oasis:names:tc:SAML:2.0:metadata");
			UpdateXml(xmlElement);
			return xmlElement;
		}

		#endregion
	}

	/// <summary>
	/// Pairs a string with an optional language code. Equality and hashing cover both parts, so two
	/// instances with the same text and language compare equal.
	/// </summary>
	public class LocalizedString
	{
		#region Member variables

		private string _language;
		private string _localizedString;

		#endregion

		#region Constructors and destructors

		public LocalizedString(XmlElement xmlElement)
		{
			_localizedString = xmlElement.InnerText;
			// A missing xml:lang gives null here, not the empty string GetAttribute would return.
			_language = xmlElement.HasAttribute("xml:lang") ? xmlElement.GetAttribute("xml:lang") : null;
		}

		public LocalizedString(string localizedString, string language)
		{
			_language = language;
			_localizedString = localizedString;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Joins language and text with '$' and compares the results; for example ("en", "Portal")
		/// becomes "en$Portal". A null part joins as empty, so a null and an empty language compare
		/// equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == this)
			{
				return true;
			}
			LocalizedString description = obj as LocalizedString;
			if (description == null)
			{
				return false;
			}
			return (_language + '$' + _localizedString) == (description._language + '$' + description._localizedString);
		}

		public override int GetHashCode()
		{
			// Hashes the same joined string that Equals compares, so equal instances hash alike.
			return (_language + '$' + _localizedString).GetHashCode();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// The casts to object keep these null checks from calling this operator again, which would
		/// recurse without end.
		/// </summary>
		public static bool operator ==(LocalizedString description1, LocalizedString description2)
		{
			if ((object)description1 == null && (object) description2 == null)
			{
				return true;
			}
			if ((object)description1 == null || (object) description2 == null)
			{
				return false;
			}
			return (description1._language + '$' + description1._localizedString) ==
			       (description2._language + '$' + description2._localizedString);
		}

		/// <summary>
		/// Mirrors the == operator case by case, returning the opposite result.
		/// </summary>
		public static bool operator !=(LocalizedString description1, LocalizedString description2)
		{
			if ((object) description1 == null && (object) description2 == null)
			{
				return false;
			}
			if ((object) description1 == null || (object) description2 == null)
			{
				return true;
			}
			return (description1._language + '$' + description1._localizedString) !=
			       (description2._language + '$' + description2._localizedString);
		}

		#endregion

		#region ISamlObject members

		/// <summary>
		/// Takes OwnerDocument to create the text node, so the element must belong to a document.
		/// The text is appended, not replaced, so a second call on the same element adds it again;
		/// an empty language leaves xml:lang off.
		/// </summary>
		internal void SetXml(XmlElement xmlElement)
		{
			if (!string.IsNullOrEmpty(_language))
			{
				xmlElement.SetAttribute("xml:lang", _language);
			}
			xmlElement.AppendChild(xmlElement.OwnerDocument.CreateTextNode(_localizedString));
		}

		#endregion

		#region Public properties

		public string Language
		{
			get
			{
				return _language;
			}
			set
			{
				_language = value;
			}
		}

		public string String
		{
			get
			{
				return _localizedString;
			}
			set
			{
				_localizedString = value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Plain endpoint; the element name it matches and writes is ManageNameIDService, with ID in
	/// capitals.
	/// </summary>
	public class ManageNameIdService : Endpoint
	{
		#region Constructors and destructors

		public ManageNameIdService()
		{}

		public ManageNameIdService(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAManageNameIdService);
			}
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("ManageNameIDService") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "ManageNameIDService", "urn:oasis:names:tc:SAML:2.0:metadata");
			UpdateXml(xmlElement);
			return xmlElement;
		}

		#endregion
	}

	/// <summary>
	/// Holds one name identifier format URI as the element's text, read and written like
	/// AttributeProfile.
	/// </summary>
	public class NameIdFormat : SamlObject
	{
		#region Member variables

		private string _format;

		#endregion

		#region Constructors and destructors

		public NameIdFormat() : base(null)
		{}

		/// <summary>
		/// The element name is checked before the text is read into Format.
		/// </summary>
		public NameIdFormat(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotANameIdFormat);
			}
			_format = xmlElement.InnerText;
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("NameIDFormat") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "NameIDFormat", "urn:oasis:names:tc:SAML:2.0:metadata");
			xmlElement.AppendChild(xmlDocument.CreateTextNode(_format));
			return xmlElement;
		}

		#endregion

		#region Public properties

		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				_format = value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Plain endpoint; the element name it matches and writes is NameIDMappingService, with ID in
	/// capitals.
	/// </summary>
	public class NameIdMappingService : Endpoint
	{
		#region Constructors and destructors

		public NameIdMappingService()
		{}

		public NameIdMappingService(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnNameIdMappingService);
			}
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("NameIDMappingService") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "NameIDMappingService", "urn:oasis:names:tc:SAML:2.0:metadata");
			UpdateXml(xmlElement);
			return xmlElement;
		}

		#endregion
	}

	/// <summary>
	/// Wraps a LocalizedString, so the description text and its xml:lang are read and written
	/// together.
	/// </summary>
	public class ServiceDescription : SamlObject
	{
		#region Member variables

		private LocalizedString _description;

		#endregion

		#region Constructors and destructors

		public ServiceDescription() : base(null)
		{}

		public ServiceDescription(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAServiceDescription);
			}
			// The same element supplies both the text and the xml:lang of the wrapped value.
			_description = new LocalizedString(xmlElement);
		}

		public ServiceDescription(string name, string language) : base(null)
		{
			_description = new LocalizedString(name, language);
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("ServiceDescription") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}
		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "ServiceDescription", "urn:oasis:names:tc:SAML:2.0:metadata");
			// Writing goes through the wrapped value, so Description must be set first; the
			// parameterless constructor leaves it null.
			_description.SetXml(xmlElement);
			return xmlElement;
		}

		#endregion

		#region Public properties

		public LocalizedString Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Wraps a LocalizedString for md:ServiceName, handled the same way as ServiceDescription.
	/// </summary>
	public class ServiceName : SamlObject
	{
		#region Member variables

		private LocalizedString _name;

		#endregion

		#region Constructors and destructors

		public ServiceName() : base(null)
		{}

		public ServiceName(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAServiceName);
			}
			// The text and xml:lang both come from this element.
			_name = new LocalizedString(xmlElement);
		}

		public ServiceName(string name, string language) : base(null)
		{
			_name = new LocalizedString(name, language);
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("ServiceName") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "ServiceName", "urn:oasis:names:tc:SAML:2.0:metadata");
			// Name must be set before this call; the parameterless constructor leaves it null.
			_name.SetXml(xmlElement);
			return xmlElement;
		}

		#endregion

		#region Public properties

		public LocalizedString Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Plain endpoint for md:SingleLogoutService, with no index.
	/// </summary>
	public class SingleLogoutService : Endpoint
	{
		#region Constructors and destructors

		public SingleLogoutService()
		{}

		public SingleLogoutService(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotASingleLogoutService);
			}
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("SingleLogoutService") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "SingleLogoutService", "urn:oasis:names:tc:SAML:2.0:metadata");
			UpdateXml(xmlElement);
			return xmlElement;
		}

		#endregion
	}

	/// <summary>
	/// Plain endpoint for md:SingleSignOnService, with no index.
	/// </summary>
	public class SingleSignOnService : Endpoint
	{
		#region Constructors and destructors

		public SingleSignOnService()
		{}

		public SingleSignOnService(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnSingleSignOnService);
			}
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("SingleSignOnService") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
		}

		#endregion

		#region ISamlObject

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("md", "SingleSignOnService", "urn:oasis:names:tc:SAML:2.0:metadata");
			UpdateXml(xmlElement);
			return xmlElement;
		}
		#endregion
	}
}
