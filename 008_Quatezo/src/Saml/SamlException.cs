/*
 * Defines a serializable exception for the SAML code that carries a SamlExceptionStatus code along
 * with its message. Most constructors build the message by passing the status and any arguments to
 * Format. Format picks one resource template per status and fills in its placeholders with
 * string.Format. The message-only constructors keep the caller's text as given and leave the
 * status at its zero default. Three constructors also pass text to XTrace.Write when the exception
 * is created, which is before it is thrown. The status is stored during serialization as an int
 * under the key "Status", written by GetObjectData and read back by the protected constructor, so
 * both places must use the same key.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Quatezo.Diagnostics;

namespace Quatezo.Saml
{
	/// <summary>
	/// Serializable plus ISerializable make formatters call GetObjectData to save and the protected
	/// constructor to load. A derived class that adds its own fields needs its own versions of
	/// both, and each must call this class's version so that Status is kept.
	/// </summary>
	[Serializable]
	public class SamlException : Exception, ISerializable
	{
		/// <summary>
		/// Chains to the status constructor with GeneralFailure and an empty parameters array, so
		/// nothing is written to XTrace. Because no arguments are supplied, the GeneralFailure
		/// template must contain no placeholders; a {0} in it would make string.Format throw
		/// FormatException while this exception is being built.
		/// </summary>
		public SamlException() : this(SamlExceptionStatus.GeneralFailure) { }

		/// <summary>
		/// The message has to be formatted inside the base(...) call because Exception takes its
		/// message only there, so _status is assigned afterward in the body. Unlike the
		/// inner-exception overload, this constructor writes nothing to XTrace. For example, new
		/// SamlException(SamlExceptionStatus.MissingId) formats Resources.Exception_MissingId with
		/// an empty argument array and stores MissingId. Writing new SamlException(status, null)
		/// binds null to the array itself, and string.Format then throws ArgumentNullException.
		/// </summary>
		public SamlException(SamlExceptionStatus status, params object[] parameters) : base(Format(status, parameters)) { _status = status; }

		/// <summary>
		/// Keeps the caller's text unchanged and writes it to XTrace. It never assigns _status, so
		/// Status reads as (SamlExceptionStatus)0 until someone sets it, and Format is not
		/// involved.
		/// </summary>
		public SamlException(string message) : base(message) { XTrace.Write(message); }

		/// <summary>
		/// Deserialization constructor. The base call restores the standard Exception fields from
		/// info, and then the status is read back from the int stored under "Status". It is
		/// protected, as the serialization pattern expects, so derived classes can chain to it
		/// while formatters reach it through reflection.
		/// </summary>
		protected SamlException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Guards the GetInt32 call below against a null info.
			if (info == null) { throw new ArgumentNullException("info"); }
			// GetInt32 throws SerializationException if "Status" is missing, so the data must have
			// been written by this class's GetObjectData. The int is cast without a range check,
			// so a number that matches no member still loads, and passing that Status to Format
			// gives the unrecognized-status text. Data written earlier reads back as the same
			// member only while the enum's numeric values stay unchanged.
			_status = (SamlExceptionStatus)info.GetInt32("Status");
		}

		/// <summary>
		/// Like the message-only constructor, this keeps the text unchanged, writes it to XTrace
		/// and leaves _status at zero. The exception passed in becomes InnerException and is not
		/// used to build the message.
		/// </summary>
		public SamlException(string message, Exception innerException) : base(message, innerException) { XTrace.Write(message); }

		/// <summary>
		/// Combines a status message with an inner exception and writes ToString() to XTrace rather
		/// than just the message. By then the base has stored the inner exception, so the traced
		/// text holds the type name, the formatted message and the inner exception's own ToString
		/// output. No stack trace of this exception is included yet, because it has not been thrown
		/// at this point.
		/// </summary>
		public SamlException(Exception innerException, SamlExceptionStatus status, params object[] parameters) : base(Format(status, parameters), innerException) { _status = status; XTrace.Write(ToString()); }

		/// <summary>
		/// Backing field for Status. It is set by the status constructors, the deserialization
		/// constructor and the Status setter, and it is read by GetObjectData.
		/// </summary>
		private SamlExceptionStatus _status;

		/// <summary>
		/// Maps a status to its resource template and formats it with string.Format and a null
		/// provider, so the current culture decides how numbers and dates in the arguments are
		/// shown. Because it is internal and static, other code in the assembly can build the same
		/// text without creating an exception. Every placeholder in the template needs a matching
		/// argument: a template that uses {1} with only one argument throws FormatException. Extra
		/// arguments are ignored.
		/// </summary>
		internal static string Format(SamlExceptionStatus status, params object[] parameters)
		{
			// Each case reads the resource whose name is Exception_ followed by the status member
			// name. A new status member needs its own case and its own resource entry; without
			// them it falls through to the default branch and produces the generic text.
			switch(status)
			{
				// GeneralFailure is also the status the parameterless constructor picks.
				case SamlExceptionStatus.GeneralFailure: return string.Format(null, Resources.Exception_GeneralFailure, parameters);
				// FailedToSendSaml here and FailedToSendSamlMessage further down are separate
				// members with separate templates, so the message depends on which one the caller
				// passes.
				case SamlExceptionStatus.FailedToSendSaml: return string.Format(null, Resources.Exception_FailedToSendSaml, parameters);
				case SamlExceptionStatus.XmlIsNotAnAction: return string.Format(null, Resources.Exception_XmlIsNotAnAction, parameters);
				case SamlExceptionStatus.XmlIsNotAnAdvice: return string.Format(null, Resources.Exception_XmlIsNotAnAdvice, parameters);
				case SamlExceptionStatus.InvalidXmlData: return string.Format(null, Resources.Exception_InvalidXmlData, parameters);
				case SamlExceptionStatus.FailedToConvertVersionNumber: return string.Format(null, Resources.Exception_FailedToConvertVersionNumber, parameters);
				case SamlExceptionStatus.XmlIsNotAAssertionIdReference: return string.Format(null, Resources.Exception_XmlIsNotAAssertionIdReference, parameters);
				case SamlExceptionStatus.MissingTheAssertionId: return string.Format(null, Resources.Exception_MissingTheAssertionId, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttribute: return string.Format(null, Resources.Exception_XmlIsNotAnAttribute, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeDesignator: return string.Format(null, Resources.Exception_XmlIsNotAnAttributeDesignator, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeStatement: return string.Format(null, Resources.Exception_XmlIsNotAnAttributeStatement, parameters);
				case SamlExceptionStatus.FailedToSerializeAttributeValue: return string.Format(null, Resources.Exception_FailedToSerializeAttributeValue, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeValue: return string.Format(null, Resources.Exception_XmlIsNotAnAttributeValue, parameters);
				case SamlExceptionStatus.FailedToDeserialize: return string.Format(null, Resources.Exception_FailedToDeserialize, parameters);
				case SamlExceptionStatus.XmlIsNotAnAudience: return string.Format(null, Resources.Exception_XmlIsNotAnAudience, parameters);
				case SamlExceptionStatus.XmlIsNotAnAudienceRestriction: return string.Format(null, Resources.Exception_XmlIsNotAnAudienceRestriction, parameters);
				case SamlExceptionStatus.XmlIsNotAnAudienceRestrictionCondition: return string.Format(null, Resources.Exception_XmlIsNotAnAudienceRestrictionCondition, parameters);
				case SamlExceptionStatus.AuthenticationStatement: return string.Format(null, Resources.Exception_AuthenticationStatement, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticationRequest: return string.Format(null, Resources.Exception_XmlIsNotAnAuthenticationRequest, parameters);
				case SamlExceptionStatus.XmlIsNotANameIdFormat: return string.Format(null, Resources.Exception_XmlIsNotANameIdFormat, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthorityBinding: return string.Format(null, Resources.Exception_XmlIsNotAnAuthorityBinding, parameters);
				// AuthorizationDecisionStatement here and AuthzDecisionStatement below are
				// distinct members, each with its own resource, and the same holds for
				// AuthenticationStatement and AuthnStatement.
				case SamlExceptionStatus.XmlIsNotAnAuthorizationDecisionStatement: return string.Format(null, Resources.Exception_XmlIsNotAnAuthorizationDecisionStatement, parameters);
				case SamlExceptionStatus.InvalidXmlDecisionAttributeValue: return string.Format(null, Resources.Exception_InvalidXmlDecisionAttributeValue, parameters);
				case SamlExceptionStatus.XmlIsNotConditions: return string.Format(null, Resources.Exception_XmlIsNotConditions, parameters);
				case SamlExceptionStatus.XmlIsNotAConfirmationMethod: return string.Format(null, Resources.Exception_XmlIsNotAConfirmationMethod, parameters);
				case SamlExceptionStatus.XmlIsNotACacheCondition: return string.Format(null, Resources.Exception_XmlIsNotACacheCondition, parameters);
				case SamlExceptionStatus.XmlIsNotAnEvidence: return string.Format(null, Resources.Exception_XmlIsNotAnEvidence, parameters);
				case SamlExceptionStatus.XmlIsNotANameIdentifier: return string.Format(null, Resources.Exception_XmlIsNotANameIdentifier, parameters);
				case SamlExceptionStatus.XmlIsNotASubject: return string.Format(null, Resources.Exception_XmlIsNotASubject, parameters);
				case SamlExceptionStatus.XmlIsNotASubjectConfirmation: return string.Format(null, Resources.Exception_XmlIsNotASubjectConfirmation, parameters);
				case SamlExceptionStatus.XmlIsNotASubjectConfirmationData: return string.Format(null, Resources.Exception_XmlIsNotASubjectConfirmationData, parameters);
				case SamlExceptionStatus.XmlIsNotASubjectLocality: return string.Format(null, Resources.Exception_XmlIsNotASubjectLocality, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthzDecisionStatement: return string.Format(null, Resources.Exception_XmlIsNotAnAuthzDecisionStatement, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthnStatement: return string.Format(null, Resources.Exception_XmlIsNotAnAuthnStatement, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthnContextClassRef: return string.Format(null, Resources.Exception_XmlIsNotAnAuthnContextClassRef, parameters);
				case SamlExceptionStatus.XmlIsNotASoapMessage: return string.Format(null, Resources.Exception_XmlIsNotASoapMessage, parameters);
				case SamlExceptionStatus.SoapBodyIsMissing: return string.Format(null, Resources.Exception_SoapBodyIsMissing, parameters);
				case SamlExceptionStatus.XmlIsNotABaseId: return string.Format(null, Resources.Exception_XmlIsNotABaseId, parameters);
				case SamlExceptionStatus.SoapBodyIsEmpty: return string.Format(null, Resources.Exception_SoapBodyIsEmpty, parameters);
				case SamlExceptionStatus.InvalidSoapVersionNumber: return string.Format(null, Resources.Exception_InvalidSoapVersionNumber, parameters);
				case SamlExceptionStatus.SourceIdLengthIsInvalid: return string.Format(null, Resources.Exception_SourceIdLengthIsInvalid, parameters);
				case SamlExceptionStatus.AssertionHandleLengthIsInvalid: return string.Format(null, Resources.Exception_AssertionHandleLengthIsInvalid, parameters);
				case SamlExceptionStatus.ArtifactLengthIsInvalid: return string.Format(null, Resources.Exception_ArtifactLengthIsInvalid, parameters);
				case SamlExceptionStatus.ArtifactTypeCodeIsInvalid: return string.Format(null, Resources.Exception_ArtifactTypeCodeIsInvalid, parameters);
				case SamlExceptionStatus.XmlIsNotAStatusCode: return string.Format(null, Resources.Exception_XmlIsNotAStatusCode, parameters);
				case SamlExceptionStatus.FailedToCreateX509CertificateCollection: return string.Format(null, Resources.Exception_FailedToCreateX509CertificateCollection, parameters);
				case SamlExceptionStatus.FailedToCreateKeyInfoUsingX509Certificate: return string.Format(null, Resources.Exception_FailedToCreateKeyInfoUsingX509Certificate, parameters);
				case SamlExceptionStatus.FailedToGenerateXmlSignature: return string.Format(null, Resources.Exception_FailedToGenerateXmlSignature, parameters);
				case SamlExceptionStatus.FailedToCreateKeyInfoUsingX509Data: return string.Format(null, Resources.Exception_FailedToCreateKeyInfoUsingX509Data, parameters);
				case SamlExceptionStatus.FailedToExtractX509Certificate: return string.Format(null, Resources.Exception_FailedToExtractX509Certificate, parameters);
				case SamlExceptionStatus.FailedToExtractKeyInfoFromXml: return string.Format(null, Resources.Exception_FailedToExtractKeyInfoFromXml, parameters);
				case SamlExceptionStatus.NoSigningKey: return string.Format(null, Resources.Exception_NoSigningKey, parameters);
				case SamlExceptionStatus.FailedToCreateKeyInfoUsingSigningKey: return string.Format(null, Resources.Exception_FailedToCreateKeyInfoUsingSigningKey, parameters);
				case SamlExceptionStatus.TheXmlDoesNotContainAnSignature: return string.Format(null, Resources.Exception_TheXmlDoesNotContainAnSignature, parameters);
				case SamlExceptionStatus.FailedToVerifyTheXmlSignature: return string.Format(null, Resources.Exception_FailedToVerifyTheXmlSignature, parameters);
				case SamlExceptionStatus.XmlIsNotAStatusDetail: return string.Format(null, Resources.Exception_XmlIsNotAStatusDetail, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticationQuery: return string.Format(null, Resources.Exception_XmlIsNotAnAuthenticationQuery, parameters);
				case SamlExceptionStatus.XmlIsNotASamlv11RequestMessage: return string.Format(null, Resources.Exception_XmlIsNotASamlv11RequestMessage, parameters);
				case SamlExceptionStatus.XmlIsNotASamlv11ResponseMessage: return string.Format(null, Resources.Exception_XmlIsNotASamlv11ResponseMessage, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthorizationDecisionQuery: return string.Format(null, Resources.Exception_XmlIsNotAnAuthorizationDecisionQuery, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeQuery: return string.Format(null, Resources.Exception_XmlIsNotAnAttributeQuery, parameters);
				case SamlExceptionStatus.XmlIsNotAStatusMessage: return string.Format(null, Resources.Exception_XmlIsNotAStatusMessage, parameters);
				case SamlExceptionStatus.XmlIsNotARespondWith: return string.Format(null, Resources.Exception_XmlIsNotARespondWith, parameters);
				case SamlExceptionStatus.MissingTheResponseId: return string.Format(null, Resources.Exception_MissingTheResponseId, parameters);
				case SamlExceptionStatus.MissingTheRequestId: return string.Format(null, Resources.Exception_MissingTheRequestId, parameters);
				case SamlExceptionStatus.XmlIsNotAStatus: return string.Format(null, Resources.Exception_XmlIsNotAStatus, parameters);
				case SamlExceptionStatus.XmlIsNotAnAssertionArtifact: return string.Format(null, Resources.Exception_XmlIsNotAnAssertionArtifact, parameters);
				case SamlExceptionStatus.FailedToConvertFromBase64String: return string.Format(null, Resources.Exception_FailedToConvertFromBase64String, parameters);
				case SamlExceptionStatus.FailedToConvertToDateTime: return string.Format(null, Resources.Exception_FailedToConvertToDateTime, parameters);
				case SamlExceptionStatus.XmlIsNotASaml20Assertion: return string.Format(null, Resources.Exception_XmlIsNotASaml20Assertion, parameters);
				case SamlExceptionStatus.XmlIsNotAnAssertionIdRef: return string.Format(null, Resources.Exception_XmlIsNotAnAssertionIdRef, parameters);
				case SamlExceptionStatus.SamlAssertionDoesNotContainAnIssuer: return string.Format(null, Resources.Exception_SamlAssertionDoesNotContainAnIssuer, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticatingAuthority: return string.Format(null, Resources.Exception_XmlIsNotAnAuthenticatingAuthority, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticationContext: return string.Format(null, Resources.Exception_XmlIsNotAnAuthenticationContext, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthnContextDecl: return string.Format(null, Resources.Exception_XmlIsNotAnAuthnContextDecl, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthnContextDeclRef: return string.Format(null, Resources.Exception_XmlIsNotAnAuthnContextDeclRef, parameters);
				case SamlExceptionStatus.XmlIsNotAnEncryptedAssertion: return string.Format(null, Resources.Exception_XmlIsNotAnEncryptedAssertion, parameters);
				case SamlExceptionStatus.XmlIsNotAnEncryptedAttribute: return string.Format(null, Resources.Exception_XmlIsNotAnEncryptedAttribute, parameters);
				case SamlExceptionStatus.XmlIsNotAOneTimeUse: return string.Format(null, Resources.Exception_XmlIsNotAOneTimeUse, parameters);
				case SamlExceptionStatus.XmlIsNotAnEncryptedId: return string.Format(null, Resources.Exception_XmlIsNotAnEncryptedId, parameters);
				case SamlExceptionStatus.XmlIsNotANewEncryptedId: return string.Format(null, Resources.Exception_XmlIsNotANewEncryptedId, parameters);
				case SamlExceptionStatus.XmlIsNotAProxyRestriction: return string.Format(null, Resources.Exception_XmlIsNotAProxyRestriction, parameters);
				case SamlExceptionStatus.FailedToConvertCount: return string.Format(null, Resources.Exception_FailedToConvertCount, parameters);
				case SamlExceptionStatus.XmlIsNotAnArtifactResolutionService: return string.Format(null, Resources.Exception_XmlIsNotAnArtifactResolutionService, parameters);
				case SamlExceptionStatus.KeyTypeIsNotSupported: return string.Format(null, Resources.Exception_KeyTypeIsNotSupported, parameters);
				case SamlExceptionStatus.XmlIsNotAnAdditionalMetadataLocation: return string.Format(null, Resources.Exception_XmlIsNotAnAdditionalMetadataLocation, parameters);
				case SamlExceptionStatus.XmlIsNotAnAffiliationDescriptor: return string.Format(null, Resources.Exception_XmlIsNotAnAffiliationDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAAttributeAuthorityDescriptor: return string.Format(null, Resources.Exception_XmlIsNotAAttributeAuthorityDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeConsumingService: return string.Format(null, Resources.Exception_XmlIsNotAnAttributeConsumingService, parameters);
				case SamlExceptionStatus.FailedToConvertIndexToInteger: return string.Format(null, Resources.Exception_FailedToConvertIndexToInteger, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeProfile: return string.Format(null, Resources.Exception_XmlIsNotAnAttributeProfile, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthzService: return string.Format(null, Resources.Exception_XmlIsNotAnAuthzService, parameters);
				case SamlExceptionStatus.XmlIsNotAnEntitiesDescriptor: return string.Format(null, Resources.Exception_XmlIsNotAnEntitiesDescriptor, parameters);
				case SamlExceptionStatus.FailedToConvertTextToDuration: return string.Format(null, Resources.Exception_FailedToConvertTextToDuration, parameters);
				case SamlExceptionStatus.SamlObjectIsNotSigned: return string.Format(null, Resources.Exception_SamlObjectIsNotSigned, parameters);
				case SamlExceptionStatus.EntityIdUriIsTooLong: return string.Format(null, Resources.Exception_EntityIdUriIsTooLong, parameters);
				case SamlExceptionStatus.XmlIsNotAnExtensions: return string.Format(null, Resources.Exception_XmlIsNotAnExtensions, parameters);
				case SamlExceptionStatus.XmlIsNotAnIdpSsoDescriptor: return string.Format(null, Resources.Exception_XmlIsNotAnIdpSsoDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAKeyDescriptor: return string.Format(null, Resources.Exception_XmlIsNotAKeyDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAnOrganization: return string.Format(null, Resources.Exception_XmlIsNotAnOrganization, parameters);
				case SamlExceptionStatus.XmlIsNotAnOrganizationDisplayName: return string.Format(null, Resources.Exception_XmlIsNotAnOrganizationDisplayName, parameters);
				case SamlExceptionStatus.XmlIsNotAnOrganizationName: return string.Format(null, Resources.Exception_XmlIsNotAnOrganizationName, parameters);
				case SamlExceptionStatus.XmlIsNotAnOrganizationUrl: return string.Format(null, Resources.Exception_XmlIsNotAnOrganizationUrl, parameters);
				case SamlExceptionStatus.XmlIsNotAPdpDescriptor: return string.Format(null, Resources.Exception_XmlIsNotAPdpDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotARequestedAttribute: return string.Format(null, Resources.Exception_XmlIsNotARequestedAttribute, parameters);
				case SamlExceptionStatus.XmlIsNotAServiceName: return string.Format(null, Resources.Exception_XmlIsNotAServiceName, parameters);
				case SamlExceptionStatus.XmlIsNotAServiceDescription: return string.Format(null, Resources.Exception_XmlIsNotAServiceDescription, parameters);
				case SamlExceptionStatus.XmlIsNotARoleDescriptor: return string.Format(null, Resources.Exception_XmlIsNotARoleDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAnSingleSignOnService: return string.Format(null, Resources.Exception_XmlIsNotAnSingleSignOnService, parameters);
				case SamlExceptionStatus.XmlIsNotASingleLogoutService: return string.Format(null, Resources.Exception_XmlIsNotASingleLogoutService, parameters);
				case SamlExceptionStatus.XmlIsNotAManageNameIdService: return string.Format(null, Resources.Exception_XmlIsNotAManageNameIdService, parameters);
				case SamlExceptionStatus.XmlIsNotAnAssertionConsumerService: return string.Format(null, Resources.Exception_XmlIsNotAnAssertionConsumerService, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeService: return string.Format(null, Resources.Exception_XmlIsNotAnAttributeService, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticatingAuthorityDescriptor: return string.Format(null, Resources.Exception_XmlIsNotAnAuthenticatingAuthorityDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthnQueryService: return string.Format(null, Resources.Exception_XmlIsNotAnAuthnQueryService, parameters);
				case SamlExceptionStatus.XmlIsNotAnAssertionIdRequestService: return string.Format(null, Resources.Exception_XmlIsNotAnAssertionIdRequestService, parameters);
				case SamlExceptionStatus.XmlIsNotAnEntityDescriptor: return string.Format(null, Resources.Exception_XmlIsNotAnEntityDescriptor, parameters);
				case SamlExceptionStatus.MissingId: return string.Format(null, Resources.Exception_MissingId, parameters);
				case SamlExceptionStatus.XmlIsNotAnSpSsoDescriptor: return string.Format(null, Resources.Exception_XmlIsNotAnSpSsoDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAnArtifact: return string.Format(null, Resources.Exception_XmlIsNotAnArtifact, parameters);
				case SamlExceptionStatus.XmlIsNotAnArtifactResponse: return string.Format(null, Resources.Exception_XmlIsNotAnArtifactResponse, parameters);
				case SamlExceptionStatus.XmlIsNotAnAssertionIdRequest: return string.Format(null, Resources.Exception_XmlIsNotAnAssertionIdRequest, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticationDecisionQuery: return string.Format(null, Resources.Exception_XmlIsNotAnAuthenticationDecisionQuery, parameters);
				case SamlExceptionStatus.XmlIsNotALogoutRequest: return string.Format(null, Resources.Exception_XmlIsNotALogoutRequest, parameters);
				case SamlExceptionStatus.XmlIsNotALogoutResponse: return string.Format(null, Resources.Exception_XmlIsNotALogoutResponse, parameters);
				case SamlExceptionStatus.XmlIsNotAnIdpEntry: return string.Format(null, Resources.Exception_XmlIsNotAnIdpEntry, parameters);
				case SamlExceptionStatus.XmlIsNotAGetComplete: return string.Format(null, Resources.Exception_XmlIsNotAGetComplete, parameters);
				case SamlExceptionStatus.XmlIsNotAnIdpList: return string.Format(null, Resources.Exception_XmlIsNotAnIdpList, parameters);
				case SamlExceptionStatus.XmlIsNotAManageNameIdRequest: return string.Format(null, Resources.Exception_XmlIsNotAManageNameIdRequest, parameters);
				case SamlExceptionStatus.XmlIsNotAManageNameIdResponse: return string.Format(null, Resources.Exception_XmlIsNotAManageNameIdResponse, parameters);
				case SamlExceptionStatus.XmlIsNotANameIdMappingRequest: return string.Format(null, Resources.Exception_XmlIsNotANameIdMappingRequest, parameters);
				case SamlExceptionStatus.XmlIsNotANameIdMappingResponse: return string.Format(null, Resources.Exception_XmlIsNotANameIdMappingResponse, parameters);
				case SamlExceptionStatus.XmlIsNotANameIdPolicy: return string.Format(null, Resources.Exception_XmlIsNotANameIdPolicy, parameters);
				case SamlExceptionStatus.XmlIsNotANewId: return string.Format(null, Resources.Exception_XmlIsNotANewId, parameters);
				case SamlExceptionStatus.XmlIsNotAnNameIdMappingService: return string.Format(null, Resources.Exception_XmlIsNotAnNameIdMappingService, parameters);
				case SamlExceptionStatus.XmlIsNotRequesterId: return string.Format(null, Resources.Exception_XmlIsNotRequesterId, parameters);
				case SamlExceptionStatus.MissingSamlMessageId: return string.Format(null, Resources.Exception_MissingSamlMessageId, parameters);
				case SamlExceptionStatus.XmlIsNotAScoping: return string.Format(null, Resources.Exception_XmlIsNotAScoping, parameters);
				case SamlExceptionStatus.FailedToConvertProxyCountToInteger: return string.Format(null, Resources.Exception_FailedToConvertProxyCountToInteger, parameters);
				case SamlExceptionStatus.XmlIsNotASessionIndex: return string.Format(null, Resources.Exception_XmlIsNotASessionIndex, parameters);
				case SamlExceptionStatus.XmlIsNotASubjectQuery: return string.Format(null, Resources.Exception_XmlIsNotASubjectQuery, parameters);
				case SamlExceptionStatus.XmlIsNotATerminate: return string.Format(null, Resources.Exception_XmlIsNotATerminate, parameters);
				case SamlExceptionStatus.FailedToConvertToBoolean: return string.Format(null, Resources.Exception_FailedToConvertToBoolean, parameters);
				case SamlExceptionStatus.XmlIsNotAnArtifactResolve: return string.Format(null, Resources.Exception_XmlIsNotAnArtifactResolve, parameters);
				case SamlExceptionStatus.XmlIsNotASamlResponse: return string.Format(null, Resources.Exception_XmlIsNotASamlResponse, parameters);
				case SamlExceptionStatus.XmlIsNotAContactPerson: return string.Format(null, Resources.Exception_XmlIsNotAContactPerson, parameters);
				case SamlExceptionStatus.FailedToReceiveLogoutResponse: return string.Format(null, Resources.Exception_FailedToReceiveLogoutResponse, parameters);
				case SamlExceptionStatus.FailedToReceiveArtifactResolveRequest: return string.Format(null, Resources.Exception_FailedToReceiveArtifactResolveRequest, parameters);
				case SamlExceptionStatus.FailedToSendArtifactResponse: return string.Format(null, Resources.Exception_FailedToSendArtifactResponse, parameters);
				case SamlExceptionStatus.FailedToSendReceiveArtifactRequestResponse: return string.Format(null, Resources.Exception_FailedToSendReceiveArtifactRequestResponse, parameters);
				case SamlExceptionStatus.FailedToSendLogoutRequest: return string.Format(null, Resources.Exception_FailedToSendLogoutRequest, parameters);
				case SamlExceptionStatus.FailedToSendArtifact: return string.Format(null, Resources.Exception_FailedToSendArtifact, parameters);
				// FailedToSendReceiveRequestResponseBySoap here and
				// FailedToSendReceiveRequestResponseOverSoap further down are two members with two
				// templates. Choosing one over the other changes the text the caller sees.
				case SamlExceptionStatus.FailedToSendReceiveRequestResponseBySoap: return string.Format(null, Resources.Exception_FailedToSendReceiveRequestResponseBySoap, parameters);
				case SamlExceptionStatus.FailedToSendLogoutResponse: return string.Format(null, Resources.Exception_FailedToSendLogoutResponse, parameters);
				case SamlExceptionStatus.FailedToReceiveArtifact: return string.Format(null, Resources.Exception_FailedToReceiveArtifact, parameters);
				case SamlExceptionStatus.FailedToReceiveLogoutMessage: return string.Format(null, Resources.Exception_FailedToReceiveLogoutMessage, parameters);
				case SamlExceptionStatus.FailedToReceiveLogoutRequest: return string.Format(null, Resources.Exception_FailedToReceiveLogoutRequest, parameters);
				case SamlExceptionStatus.FailedToEncryptSamlAssertion: return string.Format(null, Resources.Exception_FailedToEncryptSamlAssertion, parameters);
				case SamlExceptionStatus.FailedToEncryptSamlAttribute: return string.Format(null, Resources.Exception_FailedToEncryptSamlAttribute, parameters);
				case SamlExceptionStatus.FailedToDecryptSamlAssertion: return string.Format(null, Resources.Exception_FailedToDecryptSamlAssertion, parameters);
				case SamlExceptionStatus.FailedToDecryptSamlAttribute: return string.Format(null, Resources.Exception_FailedToDecryptSamlAttribute, parameters);
				case SamlExceptionStatus.FailedToEncryptId: return string.Format(null, Resources.Exception_FailedToEncryptId, parameters);
				case SamlExceptionStatus.FailedToDecryptId: return string.Format(null, Resources.Exception_FailedToDecryptId, parameters);
				case SamlExceptionStatus.UnsupportedKeyEncryptionMethod: return string.Format(null, Resources.Exception_UnsupportedKeyEncryptionMethod, parameters);
				case SamlExceptionStatus.FailedToDecryptXml: return string.Format(null, Resources.Exception_FailedToDecryptXml, parameters);
				case SamlExceptionStatus.X509CertificateDoesNotContainAPrivateKey: return string.Format(null, Resources.Exception_X509CertificateDoesNotContainAPrivateKey, parameters);
				case SamlExceptionStatus.FailedToEncryptXml: return string.Format(null, Resources.Exception_FailedToEncryptXml, parameters);
				case SamlExceptionStatus.UnsupportedDataEncryptionMethod: return string.Format(null, Resources.Exception_UnsupportedDataEncryptionMethod, parameters);
				case SamlExceptionStatus.KeySizeDoesNotMatchTheKeyAlgorithm: return string.Format(null, Resources.Exception_KeySizeDoesNotMatchTheKeyAlgorithm, parameters);
				case SamlExceptionStatus.EncryptedDataDoesNotContainAnyEncryptedKeyInfo: return string.Format(null, Resources.Exception_EncryptedDataDoesNotContainAnyEncryptedKeyInfo, parameters);
				case SamlExceptionStatus.NoDataEncryptionMethodHasBeenSpecified: return string.Format(null, Resources.Exception_NoDataEncryptionMethodHasBeenSpecified, parameters);
				case SamlExceptionStatus.ArtifactEndPointIndexLengthIsInvalid: return string.Format(null, Resources.Exception_ArtifactEndPointIndexLengthIsInvalid, parameters);
				case SamlExceptionStatus.SamlArtHiddenFieldIsMissing: return string.Format(null, Resources.Exception_SamlArtHiddenFieldIsMissing, parameters);
				case SamlExceptionStatus.FailedToReceiveArtifactInForm: return string.Format(null, Resources.Exception_FailedToReceiveArtifactInForm, parameters);
				case SamlExceptionStatus.QueryStringIsMissingSamlArt: return string.Format(null, Resources.Exception_QueryStringIsMissingSamlArt, parameters);
				case SamlExceptionStatus.InvalidMessageHandleLength: return string.Format(null, Resources.Exception_InvalidMessageHandleLength, parameters);
				case SamlExceptionStatus.Type4ArtifactIsTooShort: return string.Format(null, Resources.Exception_Type4ArtifactIsTooShort, parameters);
				case SamlExceptionStatus.Type4ArtifactIsInvalid: return string.Format(null, Resources.Exception_Type4ArtifactIsInvalid, parameters);
				case SamlExceptionStatus.FailedToReceiveResponse: return string.Format(null, Resources.Exception_FailedToReceiveResponse, parameters);
				case SamlExceptionStatus.FailedToSendRequest: return string.Format(null, Resources.Exception_FailedToSendRequest, parameters);
				case SamlExceptionStatus.FailedToSendResponse: return string.Format(null, Resources.Exception_FailedToSendResponse, parameters);
				case SamlExceptionStatus.VariableIsMissing: return string.Format(null, Resources.Exception_VariableIsMissing, parameters);
				case SamlExceptionStatus.FailedToConvertSamlMessage: return string.Format(null, Resources.Exception_FailedToConvertSamlMessage, parameters);
				case SamlExceptionStatus.FailedToSendSamlMessage: return string.Format(null, Resources.Exception_FailedToSendSamlMessage, parameters);
				case SamlExceptionStatus.NoSamlMessageFormVariable: return string.Format(null, Resources.Exception_NoSamlMessageFormVariable, parameters);
				case SamlExceptionStatus.FailedToReceiveRequest: return string.Format(null, Resources.Exception_FailedToReceiveRequest, parameters);
				case SamlExceptionStatus.FailedToCreateHttpRedirectUrl: return string.Format(null, Resources.Exception_FailedToCreateHttpRedirectUrl, parameters);
				case SamlExceptionStatus.FailedToConvertHttpRedirectEncodedMessage: return string.Format(null, Resources.Exception_FailedToConvertHttpRedirectEncodedMessage, parameters);
				case SamlExceptionStatus.FailedToConvertHttpRedirectSignature: return string.Format(null, Resources.Exception_FailedToConvertHttpRedirectSignature, parameters);
				case SamlExceptionStatus.NoSamlMessageQueryStringParameter: return string.Format(null, Resources.Exception_NoSamlMessageQueryStringParameter, parameters);
				case SamlExceptionStatus.FailedToGetRequest: return string.Format(null, Resources.Exception_FailedToGetRequest, parameters);
				case SamlExceptionStatus.FailedToGetResponse: return string.Format(null, Resources.Exception_FailedToGetResponse, parameters);
				case SamlExceptionStatus.QueryStringIsMissing: return string.Format(null, Resources.Exception_QueryStringIsMissing, parameters);
				case SamlExceptionStatus.MissingSignatureAlgorithm: return string.Format(null, Resources.Exception_MissingSignatureAlgorithm, parameters);
				case SamlExceptionStatus.KeyTypeDoesNotMatchTheSignatureAlgorithm: return string.Format(null, Resources.Exception_KeyTypeDoesNotMatchTheSignatureAlgorithm, parameters);
				case SamlExceptionStatus.SignatureAlgorithmIsNotSupported: return string.Format(null, Resources.Exception_SignatureAlgorithmIsNotSupported, parameters);
				case SamlExceptionStatus.FailedToSendReceiveRequestResponseOverSoap: return string.Format(null, Resources.Exception_FailedToSendReceiveRequestResponseOverSoap, parameters);
				case SamlExceptionStatus.FailedToReceiveId: return string.Format(null, Resources.Exception_FailedToReceiveId, parameters);
				case SamlExceptionStatus.FailedToSendIdReceiveResponse: return string.Format(null, Resources.Exception_FailedToSendIdReceiveResponse, parameters);
				case SamlExceptionStatus.InvalidBinding: return string.Format(null, Resources.Exception_InvalidBinding, parameters);
				// Reached for any status without a case, including ints cast to the enum that
				// match no member. The raw number is boxed and passed as the only argument, so
				// this template can use only {0}, and the caller's parameters are dropped. For
				// example, Format((SamlExceptionStatus)9999, "x") fills {0} with 9999 and ignores
				// "x". This template comes from an Error_ resource rather than an Exception_ one.
				default: return string.Format(null, Resources.Error_UnrecognizedExceptionStatus, (int)status);
			}
		}

		/// <summary>
		/// Under code access security, the LinkDemand requires the immediate caller to hold
		/// SerializationFormatter permission. This matches the demand placed on
		/// Exception.GetObjectData, which this method overrides.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Rejects a null info before the base call or the status below writes anything into
			// it.
			if(info == null) throw new ArgumentNullException("info");
			// The base call runs first and stores the message, inner exception, stack trace and
			// the other standard fields. Without it, those fields would be lost, because the
			// protected constructor reads them back through base(info, context).
			base.GetObjectData(info, context);
			// Stores the status as an int under "Status", the key and type that the
			// deserialization constructor reads with GetInt32. The value written is the current
			// _status, so a status changed through the setter is what gets serialized, not the one
			// that built the message.
			info.AddValue("Status", (int)_status, typeof(int));
		}

		/// <summary>
		/// An explicit re-implementation of ISerializable, which Exception already implements. It
		/// forwards to the virtual override, so the interface call and a direct call give the same
		/// data, and a derived override also runs when the call comes through the interface.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			GetObjectData(info, context);
		}

		/// <summary>
		/// Read-write. Setting Status changes the code reported and serialized, but Message stays
		/// the text fixed at construction. After the message-only constructors it stays
		/// (SamlExceptionStatus)0 unless it is set here. Code that catches a SamlException can
		/// branch on this value without relying on the wording of the resource text.
		/// </summary>
		public SamlExceptionStatus Status { get { return _status; } set { _status = value; } }
	}
}
