/*
 * Represents a SAML 2.0 LogoutRequest: it parses the protocol element, keeping the reason, the
 * expiry, a subject identifier and any session indexes, and rebuilds the element through GetXml.
 * The static Create methods take a URL from the HTTP-Redirect binding and hand it, with a key, to
 * SamlpSignature, which returns the request element and the relay state; the element is then
 * parsed and the relay state kept. Redirect goes the other way, turning the serialized request
 * into signed query parameters and sending the browser to the base URL with them.
 */
namespace Quatezo.Saml2
{
	#region Using Directives

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Security.Cryptography;
	using System.Security.Cryptography.Xml;
	using System.Web;
	using System.Xml;
	using System.Xml.Schema;
	using Quatezo.Saml;

	#endregion

	#region Class Quatezo.Saml2.LogoutRequest

	public class LogoutRequest : RequestAbstractType
	{
		#region Member Variables

		private BaseId _baseId;

		private EncryptedId _encryptedId;

		private NameId _nameId;

		/// <summary>
		/// DateTime.MaxValue stands for an unset expiry; GetXml writes NotOnOrAfter only when the
		/// value differs from it.
		/// </summary>
		private DateTime _notOnOrAfter =
			DateTime.MaxValue;

		private string _reason;

		/// <summary>
		/// Created once and never replaced, so the list is never null; callers add entries through
		/// SessionIndexes.
		/// </summary>
		private readonly IList<SessionIndex> _sessionIndexes =
			new List<SessionIndex>();

		/// <summary>
		/// Set only by the static Create method; a request built any other way reports null.
		/// </summary>
		private string _RelayState;

		#endregion

		#region Constructors and destructors

		public LogoutRequest() : base()
		{}

		public LogoutRequest(XmlElement xmlElement) : base(xmlElement)
		{
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotALogoutRequest);
			}

			if (xmlElement.HasAttribute("Reason"))
			{
				_reason = xmlElement.GetAttribute("Reason");
			}

			if (xmlElement.HasAttribute("Reason"))
			{
				_reason = xmlElement.GetAttribute("Reason");
			}

			if (xmlElement.HasAttribute("NotOnOrAfter"))
			{
				_notOnOrAfter = Utility.FromDateTimeString(xmlElement.GetAttribute("NotOnOrAfter"));
			}
			// Text and comment nodes are skipped, and unrecognized elements are ignored. A
			// repeated BaseID, NameID or EncryptedID overwrites the earlier one, while every
			// SessionIndex is kept in document order.
			foreach (XmlNode childNode in xmlElement.ChildNodes)
			{
				if (childNode is XmlElement)
				{
					XmlElement childElement = (XmlElement) childNode;
					if (Saml2.BaseId.IsValid(childElement))
					{
						_baseId = new BaseId(childElement);
					}
					else if (Saml2.NameId.IsValid(childElement))
					{
						_nameId = new NameId(childElement);
					}
					else if (Saml2.EncryptedId.IsValid(childElement))
					{
						_encryptedId = new EncryptedId(childElement);
					}
					else if (SessionIndex.IsValid(childElement))
					{
						_sessionIndexes.Add(new SessionIndex(childElement));
					}
				}
			}
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Builds the owner document from GetXml on first use and keeps it, so later calls work on
		/// the same document.
		/// </summary>
		protected override SignedXml CreateSignedXml()
		{
			if (ownerDocument == null)
			{
				XmlElement xmlElement = GetXml();
				ownerDocument = xmlElement.OwnerDocument;
			}
			return new NameIdMappingResponseSignedXml(ownerDocument);
		}

		#endregion

		#region Public methods

		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("LogoutRequest") &&
			       xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
		}

		#endregion

		#region ISamlObject Members

		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement =
				xmlDocument.CreateElement("saml", "LogoutRequest", "urn:oasis:names:tc:SAML:2.0:protocol");
			// Base attributes are written first, then the attributes specific to this type.
			base.UpdateXml(xmlElement);

			if (!String.IsNullOrEmpty(_reason))
			{
				xmlElement.SetAttribute("Reason", _reason);
			}

			if (_notOnOrAfter != DateTime.MaxValue)
			{
				xmlElement.SetAttribute("NotOnOrAfter", Utility.ToDateTimeString(_notOnOrAfter));
			}
			// Children are written in a fixed order (base ID, name ID, encrypted ID, then session
			// indexes), whatever order they had when parsed.
			if (_baseId != null)
			{
				xmlElement.AppendChild(_baseId.GetXml(xmlDocument));
			}

			if (_nameId != null)
			{
				xmlElement.AppendChild(_nameId.GetXml(xmlDocument));
			}

			if (_encryptedId != null)
			{
				xmlElement.AppendChild(_encryptedId.GetXml(xmlDocument));
			}

			if (_sessionIndexes != null)
			{
				foreach (SessionIndex sessionIndex in _sessionIndexes)
				{
					xmlElement.AppendChild(sessionIndex.GetXml(xmlDocument));
				}
			}
			return xmlElement;
		}

		#endregion

		#region Public properties

		public BaseId BaseId
		{
			get
			{
				return _baseId;
			}
			set
			{
				_baseId = value;
			}
		}

		public EncryptedId EncryptedId
		{
			get
			{
				return _encryptedId;
			}
			set
			{
				_encryptedId = value;
			}
		}

		public NameId NameId
		{
			get
			{
				return _nameId;
			}
			set
			{
				_nameId = value;
			}
		}


		public DateTime NotOnOrAfter
		{
			get
			{
				return _notOnOrAfter;
			}
			set
			{
				_notOnOrAfter = value;
			}
		}


		public string Reason
		{
			get
			{
				return _reason;
			}
			set
			{
				_reason = value;
			}
		}

		public IList<SessionIndex> SessionIndexes
		{
			get
			{
				return _sessionIndexes;
			}
		}

		public string RelayState
		{
			get
			{
				return _RelayState;
			}
		}
		#endregion

		#region Static public methods

		/// <summary>
		/// The LogoutRequest constructor throws SamlException if the returned element is not a
		/// LogoutRequest.
		/// </summary>
		public static LogoutRequest Create(string redirectUrl, string messageQueryName, AsymmetricAlgorithm key)
		{
			string relayState;
			XmlElement hm =
				SamlpSignature.RedirectBindingParseQueryString(redirectUrl, messageQueryName, key, out relayState);
			LogoutRequest lo = new LogoutRequest(hm);
			lo._RelayState = relayState;
			return lo;
		}

		/// <summary>
		/// Uses the raw URL, query string included, as it arrived in the request.
		/// </summary>
		public static LogoutRequest Create(HttpRequest httpRequest, string messageQueryName, AsymmetricAlgorithm key)
		{
			return Create(httpRequest.RawUrl, messageQueryName, key);
		}

		/// <summary>
		/// Reads the message from the query parameter named SAMLRequest.
		/// </summary>
		public static LogoutRequest Create(HttpRequest httpRequest, AsymmetricAlgorithm key)
		{
			return Create(httpRequest.RawUrl, "SAMLRequest", key);
		}

		/// <summary>
		/// Serializes with GetXml before signing, so the query carries the current property values.
		/// </summary>
		public void Redirect(HttpResponse httpResponse, string baseUrl, string relayState, AsymmetricAlgorithm key)
		{
			NameValueCollection nameValueCollection =
				SamlpSignature.RedirectBindingComputeSignatureAndGeneratQueryString("SAMLRequest", GetXml(), relayState, key);
			string url = Utility.AppendEncodedNameValuesToHttpRedirectUrl(baseUrl, nameValueCollection);
			httpResponse.Redirect(url);
		}
		#endregion
	}

	#endregion
}
