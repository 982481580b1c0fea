/*
 * Models a SAML Response: a status response whose children are Assertion and EncryptedAssertion
 * objects kept in one ordered list. A Response is made from an XML element, or by Create, which
 * decodes the base64 "SAMLResponse" form field from an HTTP request and records RelayState.
 * SendPostBindingForm does the reverse, serialising the response, base64-encoding it and writing
 * an HTML POST form. If the response carries no signature of its own, the first signed assertion's
 * signature is adopted, and signing and verification resolve IDs through
 * NameIdMappingResponseSignedXml.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography.Xml;
	using System.Text;
	using System.Web;
	using System.Xml;

	using Quatezo.Diagnostics;
	using Quatezo.Saml;

	/// <summary> SAML Response. </summary>
	[ComVisible(false)]
	public class Response : StatusResponseType
	{
		#region Fields

		/// <summary> Assertions in response. </summary>
		private IList assertions;

		/// <summary> RelayState cannot be added to Web Requests. </summary>
		private string relayState;

		#endregion

		#region Constructors and destructor

		/// <summary> Initialising a new instance of the Response class. </summary>
		public Response()
		{
			assertions = new ArrayList();
		}

		/// <summary> Initialising a new instance of the Response class. </summary>
		/// <param name="base64String"> Base64 encoded text. </param>
		public Response(string base64String) : this(Utility.Base64Decode(base64String))
		{
		}

		/// <summary> Initialising a new instance of the Response class. </summary>
		/// <param name="xmlElement"> Response Xml element. </param>
		public Response(XmlElement xmlElement) : base(xmlElement)
		{
			// The list must exist before the validity check, so that it is never null after
			// construction.
			assertions = new ArrayList();
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotASamlResponse);
			}

			// Assertions and encrypted assertions go into the same list in document order. Other
			// children are ignored.
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				if (node is XmlElement)
				{
					var element = (XmlElement)node;
					if (Assertion.IsValid(element))
					{
						var assertion = new Assertion(element);
						assertions.Add(assertion);

						// if our signature is empty, and this assertion is signed, copy it
						// this way, our signature represents first assertion in the list of assertions
						if (assertion.IsSigned() && signature == null)
						{
							// This is copied only when no signature is present yet, so it is the
							// first signed assertion's signature that is taken. A signature
							// already set by the base class is never replaced.
							signature = assertion.signature;
						}
					}
					else
					{
						if (EncryptedAssertion.IsValid(element))
						{
							// Encrypted assertions are stored still encrypted.
							// GetEncryptedAssertions returns them, and GetAssertions skips them.
							assertions.Add(new EncryptedAssertion(element));
						}
					}
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary> Creating signed xml. </summary>
		/// <returns> Signed xml. </returns>
		protected override SignedXml CreateSignedXml()
		{
			// The owner document is built from GetXml() on the first call and reused afterwards.
			if (ownerDocument == null)
			{
				var xml = GetXml();
				ownerDocument = xml.OwnerDocument;
			}

			return new NameIdMappingResponseSignedXml(ownerDocument);
		}

		/// <summary> Get assertions </summary>
		/// <returns> An <see cref="IList{Assertion}"/> with all assertions. </returns>
		public IList<Assertion> GetAssertions()
		{
			// Returns a new list each time, so changing it does not change the response. A null
			// Assertions list gives an empty result.
			var list = new List<Assertion>();

			if (assertions != null)
			{
				foreach (object o in assertions)
				{
					if (o is Assertion)
					{
						var a = (Assertion)o;
						list.Add(a);
					}
				}
			}

			return list;
		}

		/// <summary> Get encrypted assertions </summary>
		/// <returns> An <see cref="IList{EncryptedAssertion}"/> with all encrypted assertions. </returns>
		public IList<EncryptedAssertion> GetEncryptedAssertions()
		{
			var list = new List<EncryptedAssertion>();

			if (assertions != null)
			{
				foreach (object o in assertions)
				{
					if (o is EncryptedAssertion)
					{
						var a = (EncryptedAssertion)o;
						list.Add(a);
					}
				}
			}

			return list;
		}

		/// <summary> Get signed assertions </summary>
		/// <returns> An <see cref="IList{Assertion}"/> with all signed assertions. </returns>
		public IList<Assertion> GetSignedAssertions()
		{
			var list = new List<Assertion>();

			// Only plain Assertion objects whose IsSigned() is true are returned. Encrypted
			// assertions never appear here.
			if (assertions != null)
			{
				foreach (object o in assertions)
				{
					var a = o as Assertion;
					if (a != null && a.IsSigned())
					{
						list.Add(a);
					}
				}
			}

			return list;
		}

		/// <summary> Checking if the Xml element is a valid response Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid response Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("Response") && xmlElement.NamespaceURI.Equals(Saml20Constants.PROTOCOL);
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("samlp", "Response", Saml20Constants.PROTOCOL);

			UpdateXml(xmlElement);

			// Besides the two assertion types, the list may hold raw XmlElement objects, which are
			// deep-imported into the target document. Objects of any other type are not written.
			foreach (object o in assertions)
			{
				if (o is Assertion)
				{
					xmlElement.AppendChild(((Assertion)o).GetXml(xmlDocument));
				}
				else
				{
					// ImportNode with deep set to true copies the element and all its descendants
					// into xmlDocument, so elements from another document can be appended.
					if (o is XmlElement)
					{
						xmlElement.AppendChild(xmlDocument.ImportNode((XmlElement)o, true));
					}
					else
					{
						if (o is EncryptedAssertion)
						{
							xmlElement.AppendChild(((EncryptedAssertion)o).GetXml(xmlDocument));
						}
					}
				}
			}

			return xmlElement;
		}

		#endregion

		#region Properties

		/// <summary> Assertions in response. </summary>
		public IList Assertions
		{
			get
			{
				return assertions;
			}

			// The setter takes any IList, including null. GetXml then fails while enumerating,
			// whereas the Get methods return empty lists.
			set
			{
				assertions = value;
			}
		}

		/// <summary> RelayState cannot be added to Web Requests. </summary>
		public string RelayState
		{
			get
			{
				return relayState;
			}
		}

		#endregion

		#region Methods

		/// <summary> Create a SAML Response from a HTTP Request. </summary>
		/// <param name="httpRequest"> HTTP Request. </param>
		/// <param name="messageFormVariableName"> Message Form Variable Name. SAML V2.0 MUST specify this to SAMLResponse. </param>
		/// <returns> A SAML Response. </returns>
		public static Response Create(HttpRequest httpRequest, string messageFormVariableName)
		{
			// The whole message is read from a single form field, by default "SAMLResponse".
			string base64Text = Utility.GetHttpFormParameter(httpRequest, messageFormVariableName);

			// A missing or empty field is reported as NoSamlMessageFormVariable, with the field
			// name as a detail.
			if (String.IsNullOrEmpty(base64Text))
			{
				throw new SamlException(SamlExceptionStatus.NoSamlMessageFormVariable, new[] { messageFormVariableName });
			}

			string decodedSamlResponse;

			try
			{
				// Invalid base64 throws here and is wrapped as FailedToConvertSamlMessage. The
				// bytes are always read as UTF-8.
				decodedSamlResponse = Encoding.UTF8.GetString(Convert.FromBase64String(base64Text));
			}
			catch (Exception exception)
			{
				throw new SamlException(exception, SamlExceptionStatus.FailedToConvertSamlMessage);
			}

			// The decoded XML is formatted and traced only when a trace listener is attached.
			if (XTrace.HasListeners())
			{
				Utility.Trace("SAML Response: {0}", decodedSamlResponse);
			}

			// Whitespace is preserved so the bytes that were signed stay the same for signature
			// checks. With no XmlResolver, external resources named in the XML are not fetched.
			var xmlDocument = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
			xmlDocument.LoadXml(decodedSamlResponse);
			// RelayState comes from its own form field and is set only here. A Response built any
			// other way has a null RelayState.
			var samlResponse = new Response(xmlDocument.DocumentElement) { relayState = Utility.GetHttpFormParameter(httpRequest, "RelayState") };

			return samlResponse;
		}

		/// <summary> Create a SAML Response from a HTTP Request. Uses "SAMLResponse" as Message Form Variable Name. </summary>
		/// <param name="httpRequest"> HTTP Request. </param>
		/// <returns> A SAML Response. </returns>
		public static Response Create(HttpRequest httpRequest)
		{
			return Create(httpRequest, "SAMLResponse");
		}

		/// <summary> Send Form for HTTP-POST binding using "SAMLResponse" as Message Form Variable Name. </summary>
		/// <param name="output"> Output stream. </param>
		/// <param name="targetUrl"> Target URL. </param>
		/// <param name="relayState"> Relay state, optional - may be null </param>
		public void SendPostBindingForm(Stream output, string targetUrl, string relayState)
		{
			this.SendPostBindingForm(output, "SAMLResponse", targetUrl, relayState);
		}

		/// <summary> Send Form for HTTP-POST binding. </summary>
		/// <param name="output"> Output stream. </param>
		/// <param name="messageFormVariableName"> Message Form Variable Name. SAML V2.0 MUST specify this to SAMLResponse. </param>
		/// <param name="targetUrl"> Target URL. </param>
		/// <param name="relayState"> Relay state, optional - may be null </param>
		public void SendPostBindingForm(Stream output, string messageFormVariableName, string targetUrl, string relayState)
		{
			// Serialises the response through the base GetXml() overload.
			XmlElement samlResponseElement = this.GetXml();

			var htmlHttpPostForms = new FormPost { Url = targetUrl };
			// The XML is UTF-8 encoded and then base64 encoded, the reverse of the decoding in
			// Create.
			htmlHttpPostForms.Add(messageFormVariableName, Convert.ToBase64String(Encoding.UTF8.GetBytes(samlResponseElement.OuterXml)));

			// A null relay state leaves the field out, but an empty string is still sent as an
			// empty field.
			if (relayState != null)
			{
				htmlHttpPostForms.Add("RelayState", relayState);
			}

			if (XTrace.HasListeners())
			{
				Utility.Trace("HTTP Post Form to send: " + htmlHttpPostForms);
			}

			// The form is written to the caller's stream, which this method neither flushes nor
			// closes.
			htmlHttpPostForms.Write(output);
		}

		#endregion
	}
}
