/*
 * Models a SAML 2.0 type 0004 artifact, a 44-byte value laid out as a two-byte type code {0,4}, a
 * two-byte endpoint index, a 20-byte source ID and a 20-byte message handle. Artifacts are built
 * from their parts, decoded from a Base64 string by the string constructor, or read from raw bytes
 * by Parse. When sending, the ToString form goes into a SAMLart field of a posted form or a
 * redirect query string, with an optional RelayState. When receiving, SAMLart and RelayState are
 * read from a request, and the relay state is kept for the RelayState property.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using Quatezo.Diagnostics;
using Quatezo.Saml;
using Quatezo.Saml.Binding;

namespace Quatezo.Saml2.Binding
{
	public class Saml2ArtifactType0004 : Saml2Artifact
	{
		/// <summary>
		/// Leaves the source ID and message handle null and the endpoint index zeroed; both must be
		/// set before RemainingArtifact is read, or Array.Copy throws.
		/// </summary>
		public Saml2ArtifactType0004()
			: base(_artifactTypeCode, new byte[2])
		{
		}

		public Saml2ArtifactType0004(byte[] sourceId, byte[] messageHandle)
			: base(_artifactTypeCode, new byte[2])
		{
			_sourceId = sourceId;
			_messageHandle = messageHandle;
		}

		public Saml2ArtifactType0004(byte[] endpointIndex, byte[] sourceId, byte[] messageHandle)
			: base(_artifactTypeCode, endpointIndex)
		{
			_sourceId = sourceId;
			_messageHandle = messageHandle;
		}

		public Saml2ArtifactType0004(string artifact)
			: base(_artifactTypeCode, new byte[2])
		{
			// Any failure in this block surfaces as a SamlException with Type4ArtifactIsInvalid
			// that wraps the original, including a bad Base64 string and the length and type-code
			// checks below.
			try
			{
				// convert with Base64
				var bytes = Convert.FromBase64String(artifact);

				// check artifact length
				if (bytes.Length < 44)
				{
					// Input longer than 44 bytes is accepted and its extra bytes are ignored,
					// whereas Parse needs exactly 44.
					throw new SamlException(SamlExceptionStatus.Type4ArtifactIsTooShort);
				}
				// check artifact type code
				for (var i = 0; i < _artifactTypeCode.Length; i++)
				{
					if (bytes[i] != _artifactTypeCode[i])
					{
						throw new SamlException(SamlExceptionStatus.ArtifactTypeCodeIsInvalid);
					}
				}
				// parse artifact type code and endpoint index
				TypeCode = new byte[2];
				// Assigning a new two-byte array passes the EndpointIndex setter's length check.
				EndpointIndex = new byte[2];
				// TypeCode is copied from the input, which the loop above has already matched
				// against {0,4}.
				Array.Copy(bytes, 0, TypeCode, 0, 2);
				Array.Copy(bytes, 2, EndpointIndex, 0, 2);

				// parse source ID
				_sourceId = new byte[20];
				Array.Copy(bytes, 4, _sourceId, 0, 20);

				// parse message handle
				_messageHandle = new byte[20];
				Array.Copy(bytes, 24, _messageHandle, 0, 20);
			}
			catch (Exception ex)
			{
				throw new SamlException(ex, SamlExceptionStatus.Type4ArtifactIsInvalid);
			}
		}

		/// <summary>
		/// Takes undecoded bytes and needs exactly 44 of them; it throws ArgumentException rather
		/// than SamlException and passes the endpoint index to the three-argument constructor.
		/// </summary>
		public static Saml2ArtifactType0004 Parse(byte[] artifact)
		{
			if (artifact.Length != 44)
			{
				throw new ArgumentException("Artifact length must be 44 bytes it was " + artifact.Length + "bytes");
			}

			// parse artifact type code and endpoint index
			var artifactTypeCode = new[]
			{
				artifact[0],
				artifact[1]
			};

			// not holds bytes 2 and 3, the endpoint index.
			var not = new byte[2];
			not[0] = artifact[2];
			not[1] = artifact[3];

			if (!ByteArrays.AreEqual(artifactTypeCode, _artifactTypeCode))
			{
				throw new ArgumentException("Illegal artifact type code");
			}

			// parse source ID
			var sourceId = new byte[20];
			Array.Copy(artifact, 4, sourceId, 0, 20);

			// parse message handle
			var messageHandle = new byte[20];
			Array.Copy(artifact, 24, messageHandle, 0, 20);

			return new Saml2ArtifactType0004(not, sourceId, messageHandle);
		}

		/// <summary>
		/// Returns 42 bytes, the artifact without its type code: endpoint index at 0–1, source ID
		/// at 2–21 and message handle at 22–41; each part must have its full length, or Array.Copy
		/// throws.
		/// </summary>
		public override byte[] RemainingArtifact
		{
			get
			{
				var artifactData = new byte[42];

				// endpoint index
				Array.Copy(EndpointIndex, 0, artifactData, 0, 2);
				// source id
				Array.Copy(SourceId, 0, artifactData, 2, 20);
				// message handle
				Array.Copy(MessageHandle, 0, artifactData, 22, 20);
				return artifactData;
			}
		}

		public byte[] SourceId
		{
			get
			{
				return _sourceId;
			}
			set
			{
				_sourceId = value;
			}
		}

		public byte[] MessageHandle
		{
			get
			{
				return _messageHandle;
			}
			set
			{
				_messageHandle = value;
			}
		}

		public void SendPostForm(HttpResponse httpResponse, string assertionConsumerServiceUrl, string relayState)
		{
			SendPostForm(httpResponse.OutputStream, assertionConsumerServiceUrl, relayState);
		}

		public void SendPostForm(Stream outputStream, string assertionConsumerServiceUrl, string relayState)
		{
			var builder = new FormPost();
			builder.Url = assertionConsumerServiceUrl;
			builder.Add("SAMLart", ToString());
			// RelayState is left out only when null; an empty string is still sent.
			if (relayState != null)
			{
				builder.Add("RelayState", relayState);
			}
			builder.Write(outputStream);
		}

		public void Redirect(HttpResponse httpResponse, string assertionConsumerServiceUrl, string relayState)
		{
			if (XTrace.HasListeners())
			{
				XTrace.WriteLine("Saml Artifact Type0004 Redirect");
				XTrace.WriteLine("RedirectUrl: {0}, artifact: {1}, relayState: {2}", assertionConsumerServiceUrl, ToString(), relayState);
			}
			var queryString = new NameValueCollection();
			queryString.Add("SAMLart", ToString());
			if (relayState != null)
			{
				queryString.Add("RelayState", relayState);
			}
			Utility.RedirectHttpResponseWithEncodedQueryString(httpResponse, assertionConsumerServiceUrl, queryString);
		}

		public string RelayState
		{
			get
			{
				return _relayState;
			}
		}

		/// <summary>
		/// Reads SAMLart from the query string first and falls back to the posted form, then does
		/// the same for RelayState on its own; every failure, including a missing artifact, is
		/// rethrown wrapped as FailedToReceiveArtifact.
		/// </summary>
		public static Saml2ArtifactType0004 CreateFromHttpArtifactQueryString(HttpRequest httpRequest)
		{
			try
			{
				// look for urn in the query string
				var artifact = Utility.GetHttpQueryStringParameter(httpRequest, "SAMLart") ?? Utility.GetHttpFormParameter(httpRequest, "SAMLart");

				if (string.IsNullOrEmpty(artifact))
				{
					throw new SamlException(SamlExceptionStatus.QueryStringIsMissingSamlArt);
				}

				// create type object
				var saml2Artifact = new Saml2ArtifactType0004(artifact);
				saml2Artifact._relayState = Utility.GetHttpQueryStringParameter(httpRequest, "RelayState") ?? Utility.GetHttpFormParameter(httpRequest, "RelayState");
				if (XTrace.HasListeners())
				{
					XTrace.WriteLine("Create from Http Artifact Query String. Artifact: {0}, relayState: {1}", saml2Artifact.ToString(), saml2Artifact._relayState);
				}
				return saml2Artifact;
			}
			catch (Exception ex)
			{
				throw new SamlException(ex, SamlExceptionStatus.FailedToReceiveArtifact);
			}
		}

		/// <summary>
		/// Reads only the posted form; exceptions from the constructor pass through as thrown,
		/// without the extra wrapping that CreateFromHttpArtifactQueryString adds.
		/// </summary>
		public static Saml2ArtifactType0004 CreateFromHttpArtifactHttpForm(HttpRequest httpRequest)
		{
			XTrace.WriteLine("Creating from http artifact POST form");
			var artifact = Utility.GetHttpFormParameter(httpRequest, "SAMLart");
			if (string.IsNullOrEmpty(artifact))
			{
				throw new SamlException(SamlExceptionStatus.SamlArtHiddenFieldIsMissing);
			}

			// create artifact type object
			var saml2Artifact = new Saml2ArtifactType0004(artifact);
			saml2Artifact._relayState = Utility.GetHttpFormParameter(httpRequest, "RelayState");
			if (XTrace.HasListeners())
			{
				XTrace.WriteLine("HTTP Artifact type 0004, received artifact in HTTP form. Artifact:{0}, relayState:{1}", saml2Artifact.ToString(), saml2Artifact._relayState);
			}
			return saml2Artifact;
		}

		private byte[] _sourceId;

		private byte[] _messageHandle;

		private string _relayState;

		/// <summary>
		/// The type code that every artifact of this class carries and that both parsers check.
		/// </summary>
		private static readonly byte[] _artifactTypeCode = new byte[] { 0, 4 };
	}
}
