/*
 * Maps SAML 2.0 binding and profile enum values to their URN strings and back. Each class keeps
 * the URNs as constants and uses two switches that are inverses of each other, so a value
 * converted one way and back comes out unchanged. Any value outside the listed cases throws
 * SamlException.
 */
using System;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
	public static class SamlBindingUri
	{
		public const string HttpArtifact = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Artifact";
		public const string HttpPost = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-POST";
		public const string HttpRedirect = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Redirect";
		public const string Paos = "urn:oasis:names:tc:SAML:2.0:bindings:PAOS";
		public const string Soap = "urn:oasis:names:tc:SAML:2.0:bindings:SOAP";
		public const string Uri = "urn:oasis:names:tc:SAML:2.0:bindings:URI";

		/// <summary>
		/// For example, SamlBinding.HttpPost gives the HTTP-POST URN. An undefined enum value
		/// reaches default and throws InvalidBinding, carrying that value.
		/// </summary>
		public static string BindingToUri(SamlBinding binding)
		{
			switch (binding)
			{
				case SamlBinding.Soap:
					return Soap;

				case SamlBinding.Paos:
					return Paos;

				case SamlBinding.HttpRedirect:
					return HttpRedirect;

				case SamlBinding.HttpPost:
					return HttpPost;

				case SamlBinding.HttpArtifact:
					return HttpArtifact;

				case SamlBinding.Uri:
					return Uri;

				default:
					throw new SamlException(SamlExceptionStatus.InvalidBinding, binding);
			}
		}

		/// <summary>
		/// Matching is exact and case-sensitive. A URN that differs in case or has trailing spaces
		/// throws, and so does null, because a null string in a switch falls to default.
		/// </summary>
		public static SamlBinding UriToBinding(string bindingUri)
		{
			switch (bindingUri)
			{
				case Soap:
					return SamlBinding.Soap;

				case Paos:
					return SamlBinding.Paos;

				case HttpRedirect:
					return SamlBinding.HttpRedirect;

				case HttpPost:
					return SamlBinding.HttpPost;

				case HttpArtifact:
					return SamlBinding.HttpArtifact;

				case Uri:
					return SamlBinding.Uri;

				default:
					throw new SamlException(SamlExceptionStatus.InvalidBinding, bindingUri);
			}
		}
	}

	/// <summary>
	/// Each of the twelve profile URNs is handled by both conversion methods.
	/// </summary>
	public static class SamlProfileUri
	{
		public const string Dce = "urn:oasis:names:tc:SAML:2.0:profiles:attribute:DCE";
		public const string X500 = "urn:oasis:names:tc:SAML:2.0:profiles:attribute:X500";
		public const string Uuid = "urn:oasis:names:tc:SAML:2.0:profiles:attribute:UUID";
		public const string Xacml = "urn:oasis:names:tc:SAML:2.0:profiles:attribute:XACML";

		public const string BasicAttribute = "urn:oasis:names:tc:SAML:2.0:profiles:attribute:basic";
		public const string Artifact = "urn:oasis:names:tc:SAML:2.0:profiles:artifact";
		public const string SsoBrowser = "urn:oasis:names:tc:SAML:2.0:profiles:SSO:browser";
		public const string SsoEcp = "urn:oasis:names:tc:SAML:2.0:profiles:SSO:ecp";
		public const string SsoLogout = "urn:oasis:names:tc:SAML:2.0:profiles:SSO:logout";
		public const string NameIdManagement = "urn:oasis:names:tc:SAML:2.0:profiles:SSO:nameid-mgmt";
		public const string NameIdMapping = "urn:oasis:names:tc:SAML:2.0:profiles:nameidmapping";
		public const string Query = "urn:oasis:names:tc:SAML:2.0:profiles:query";

		/// <summary>
		/// Unlike the binding map, an unknown value throws a SamlException built from a message
		/// string rather than from a status.
		/// </summary>
		public static string ProfileToUri(SamlProfileType profile)
		{
			switch (profile)
			{
				case SamlProfileType.SsoBrowser:
					return SsoBrowser;

				case SamlProfileType.SsoEcp:
					return SsoEcp;

				case SamlProfileType.SsoLogout:
					return SsoLogout;

				case SamlProfileType.NameIdManagement:
					return NameIdManagement;

				case SamlProfileType.Artifact:
					return SamlProfileUri.Artifact;

				case SamlProfileType.Query:
					return Query;

				case SamlProfileType.NameIdMapping:
					return NameIdMapping;

				case SamlProfileType.BasicAttribute:
					return BasicAttribute;

				case SamlProfileType.X500:
					return X500;

				case SamlProfileType.Uuid:
					return Uuid;

				case SamlProfileType.Dce:
					return Dce;

				case SamlProfileType.Xacml:
					return Xacml;

				default:
					throw new SamlException("The profile is invalid");
			}
		}

		/// <summary>
		/// Strings must match a constant exactly; any other string, or null, throws.
		/// </summary>
		public static SamlProfileType UriToProfile(string profileUri)
		{
			switch (profileUri)
			{
				case SsoBrowser:
					return SamlProfileType.SsoBrowser;

				case SsoEcp:
					return SamlProfileType.SsoEcp;

				case SsoLogout:
					return SamlProfileType.SsoLogout;

				case NameIdManagement:
					return SamlProfileType.NameIdManagement;

				case SamlProfileUri.Artifact:
					return SamlProfileType.Artifact;

				case Query:
					return SamlProfileType.Query;

				case NameIdMapping:
					return SamlProfileType.NameIdMapping;

				case BasicAttribute:
					return SamlProfileType.BasicAttribute;

				case X500:
					return SamlProfileType.X500;

				case Uuid:
					return SamlProfileType.Uuid;

				case Dce:
					return SamlProfileType.Dce;

				case Xacml:
					return SamlProfileType.Xacml;

				default:
					throw new SamlException("The profile URI is invalid");
			}
		}
	}
}
