/*
 * Gathers SAML string constants and enums: action names, action namespace URIs, authentication
 * context comparison values, authorization decisions, bindings, consent URIs, XML prefixes and
 * profile types. Every class here holds only constants and shares no state, so callers just pick a
 * value to write into SAML XML or to compare against.
 */
using System;

namespace Quatezo.Saml2
{
    public static class SamlAction
    {
        public const string Control = "Control";

        public const string Delete = "Delete";

        public const string Execute = "Execute";

        /// <summary>
        /// The HTTP method actions are upper case, unlike the Read, Write and Control family, so
        /// case matters when comparing them.
        /// </summary>
        public const string Get = "GET";

        public const string Head = "HEAD";

        /// <summary>
        /// A leading tilde marks the negated form of the plain action with the same name.
        /// </summary>
        public const string NotControl = "~Control";

        public const string NotDelete = "~Delete";

        public const string NotExecute = "~Execute";

        public const string NotRead = "~Read";

        public const string NotWrite = "~Write";

        public const string Post = "POST";

        public const string Put = "PUT";

        public const string Read = "Read";

        public const string Write = "Write";
    }

    /// <summary>
    /// Same URIs as Quatezo.Saml1.ActionNamespaces; keep the two classes identical.
    /// </summary>
    public static class SamlActionNamespace
    {

        public const string Ghpp = "urn:oasis:names:tc:SAML:1.0:action:ghpp";

        public const string Rwedc = "urn:oasis:names:tc:SAML:1.0:action:rwedc";

        public const string RwedcWithNegation = "urn:oasis:names:tc:SAML:1.0:action:rwedc-negation";

        public const string Unix = "urn:oasis:names:tc:SAML:1.0:action:unix";
    }

    public static class SamlAuthenticationContextComparison
    {
        /// <summary>
        /// All comparison values are lower case.
        /// </summary>
        public const string Better = "better";

        public const string Exact = "exact";

        public const string Maximum = "maximum";

        public const string Minimum = "minimum";
    }

    /// <summary>
    /// These strings match the member names of Quatezo.Saml1.DecisionType, so Enum.ToString on that
    /// type yields the same text.
    /// </summary>
    public static class SamlAuthorizationDecision
    {
        public const string Deny = "Deny";

        public const string Indeterminate = "Indeterminate";

        public const string Permit = "Permit";
    }

    public enum SamlBinding
    {
	    /// <summary>
	    /// As the first member, Unspecified is the default value (0) of any SamlBinding that is
	    /// never set.
	    /// </summary>
	    Unspecified,

	    Soap,

	    Paos,

	    HttpRedirect,

	    HttpPost,

	    HttpArtifact,

        Uri
    }
    public static class SamlConsentIdentifier
    {
        /// <summary>
        /// Each consent value is a complete SAML 2.0 consent URN, not a short code.
        /// </summary>
        public const string Explicit = "urn:oasis:names:tc:SAML:2.0:consent:current-explicit";

        public const string Implicit = "urn:oasis:names:tc:SAML:2.0:consent:current-implicit";

        public const string Inapplicable = "urn:oasis:names:tc:SAML:2.0:consent:inapplicable";

        public const string Obtained = "urn:oasis:names:tc:SAML:2.0:consent:obtained";

        public const string Prior = "urn:oasis:names:tc:SAML:2.0:consent:prior";

        public const string Unavailable = "urn:oasis:names:tc:SAML:2.0:consent:unavailable";

        public const string Unspecified = "urn:oasis:names:tc:SAML:2.0:consent:unspecified";
    }

    public static class SamlPrefixes
    {
        /// <summary>
        /// Only the prefix text is held here, not the namespace URIs the prefixes stand for.
        /// </summary>
        public const string MD = "md";

        public const string SAML = "saml";

        public const string SAMLP = "samlp";
    }

    public enum SamlProfileType
    {
        /// <summary>
        /// As the first member, Unspecified is the default value (0) of any SamlProfileType that is
        /// never set.
        /// </summary>
        Unspecified,

        SsoBrowser,

        SsoEcp,

        SsoLogout,

        NameIdManagement,

        Artifact,

        Query,

        NameIdMapping,

        BasicAttribute,

        X500,

        Uuid,

        Dce,

        Xacml
    }

}
