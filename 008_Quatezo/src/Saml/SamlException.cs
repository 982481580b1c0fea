using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Quatezo.Diagnostics;

namespace Quatezo.Saml
{
	/// <summary>
	/// Instances cross serialization boundaries as the base exception state plus one extra entry,
	/// "Status", stored as an int. The key name and type written in GetObjectData must stay
	/// identical to what the serialization constructor reads back, or deserialization fails.
	/// </summary>
	[Serializable]
	public class SamlException : Exception, ISerializable
	{
		/// <summary>
		/// Delegates to the status constructor with GeneralFailure and no arguments. Like that
		/// constructor, it writes nothing to the trace log.
		/// </summary>
		public SamlException() : this(SamlExceptionStatus.GeneralFailure) { }

		/// <summary>
		/// Format is static so it can run in the base-constructor call, before this constructor's
		/// body sets _status. The message is therefore fixed at construction time. This overload
		/// does not write to the trace log, unlike the string-message and inner-exception
		/// overloads. A null passed explicitly as the parameters array reaches string.Format as a
		/// null array and makes it throw ArgumentNullException.
		/// </summary>
		public SamlException(SamlExceptionStatus status, params object[] parameters) : base(Format(status, parameters)) { _status = status; }

		/// <summary>
		/// _status is never assigned here, so it keeps default(SamlExceptionStatus), the enum's
		/// zero value. The message is used as given and is not looked up in the resources.
		/// </summary>
		public SamlException(string message) : base(message) { XTrace.Write(message); }

		/// <summary>
		/// Rebuilds the exception when it is deserialized. The base constructor receives info
		/// before the null check below can run, so the check only guards this class's own read.
		/// </summary>
		protected SamlException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (info == null) { throw new ArgumentNullException("info"); }
			// Any stored int is accepted and cast without validation. A value that matches no enum
			// member survives the round trip and only shows up as the UnknownStatus text if Format
			// is called on it. GetInt32 throws if the "Status" entry is absent, so data written
			// without that entry cannot be read by this type.
			_status = (SamlExceptionStatus)info.GetInt32("Status");
		}

		/// <summary>
		/// As with the plain message constructor, _status keeps the enum's zero value. Only the
		/// message is traced, not the inner exception's details.
		/// </summary>
		public SamlException(string message, Exception innerException) : base(message, innerException) { XTrace.Write(message); }

		/// <summary>
		/// The trace entry uses ToString() rather than Message, so it includes the exception type,
		/// the formatted message and the inner exception's text. ToString() is called after _status
		/// is set, but the message it shows was already built by Format from the status argument.
		/// </summary>
		public SamlException(Exception innerException, SamlExceptionStatus status, params object[] parameters) : base(Format(status, parameters), innerException) { _status = status; XTrace.Write(ToString()); }

		/// <summary>
		/// Holds the status given at construction, or the enum's zero value for the string-message
		/// constructors. GetObjectData serializes it, and the serialization constructor restores
		/// it.
		/// </summary>
		private SamlExceptionStatus _status;

		/// <summary>
		/// Maps each status to its localized resource text and fills the placeholders from
		/// parameters. A null format provider means the current culture formats numbers and dates
		/// inside the message. string.Format throws FormatException if a resource text refers to a
		/// placeholder index that parameters does not supply. For example, a text with {0} and {1}
		/// given only one argument throws instead of returning a message. A status value with no
		/// case here falls to the default branch, so every new enum member needs a matching case
		/// and resource entry to get its own text.
		/// </summary>
		internal static string Format(SamlExceptionStatus status, params object[] parameters)
		{
			switch(status)
			{
				// The parameterless constructor reaches this case with an empty parameters array,
				// so this resource text must contain no placeholders, or constructing the default
				// exception throws FormatException.
				case SamlExceptionStatus.GeneralFailure: return string.Format(null, Res.GeneralFailure, parameters);
				case SamlExceptionStatus.FailedToSendSaml: return string.Format(null, Res.FailedToSendSaml, parameters);
				case SamlExceptionStatus.XmlIsNotAnAction: return string.Format(null, Res.XmlIsNotAnAction, parameters);
				case SamlExceptionStatus.XmlIsNotAnAdvice: return string.Format(null, Res.XmlIsNotAnAdvice, parameters);
				case SamlExceptionStatus.InvalidXmlData: return string.Format(null, Res.InvalidXmlData, parameters);
				case SamlExceptionStatus.FailedToConvertVersionNumber: return string.Format(null, Res.FailedToConvertVersionNumber, parameters);
				case SamlExceptionStatus.XmlIsNotAAssertionIdReference: return string.Format(null, Res.XmlIsNotAAssertionIdReference, parameters);
				case SamlExceptionStatus.MissingTheAssertionId: return string.Format(null, Res.MissingTheAssertionId, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttribute: return string.Format(null, Res.XmlIsNotAnAttribute, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeDesignator: return string.Format(null, Res.XmlIsNotAnAttributeDesignator, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeStatement: return string.Format(null, Res.XmlIsNotAnAttributeStatement, parameters);
				case SamlExceptionStatus.FailedToSerializeAttributeValue: return string.Format(null, Res.FailedToSerializeAttributeValue, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeValue: return string.Format(null, Res.XmlIsNotAnAttributeValue, parameters);
				case SamlExceptionStatus.FailedToDeserialize: return string.Format(null, Res.FailedToDeserialize, parameters);
				case SamlExceptionStatus.XmlIsNotAnAudience: return string.Format(null, Res.XmlIsNotAnAudience, parameters);
				case SamlExceptionStatus.XmlIsNotAnAudienceRestriction: return string.Format(null, Res.XmlIsNotAnAudienceRestriction, parameters);
				case SamlExceptionStatus.XmlIsNotAnAudienceRestrictionCondition: return string.Format(null, Res.XmlIsNotAnAudienceRestrictionCondition, parameters);
				case SamlExceptionStatus.AuthenticationStatement: return string.Format(null, Res.AuthenticationStatement, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticationRequest: return string.Format(null, Res.XmlIsNotAnAuthenticationRequest, parameters);
				case SamlExceptionStatus.XmlIsNotANameIdFormat: return string.Format(null, Res.XmlIsNotANameIdFormat, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthorityBinding: return string.Format(null, Res.XmlIsNotAnAuthorityBinding, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthorizationDecisionStatement: return string.Format(null, Res.XmlIsNotAnAuthorizationDecisionStatement, parameters);
				case SamlExceptionStatus.InvalidXmlDecisionAttributeValue: return string.Format(null, Res.InvalidXmlDecisionAttributeValue, parameters);
				case SamlExceptionStatus.XmlIsNotConditions: return string.Format(null, Res.XmlIsNotConditions, parameters);
				case SamlExceptionStatus.XmlIsNotAConfirmationMethod: return string.Format(null, Res.XmlIsNotAConfirmationMethod, parameters);
				case SamlExceptionStatus.XmlIsNotACacheCondition: return string.Format(null, Res.XmlIsNotACacheCondition, parameters);
				case SamlExceptionStatus.XmlIsNotAnEvidence: return string.Format(null, Res.XmlIsNotAnEvidence, parameters);
				case SamlExceptionStatus.XmlIsNotANameIdentifier: return string.Format(null, Res.XmlIsNotANameIdentifier, parameters);
				case SamlExceptionStatus.XmlIsNotASubject: return string.Format(null, Res.XmlIsNotASubject, parameters);
				case SamlExceptionStatus.XmlIsNotASubjectConfirmation: return string.Format(null, Res.XmlIsNotASubjectConfirmation, parameters);
				case SamlExceptionStatus.XmlIsNotASubjectConfirmationData: return string.Format(null, Res.XmlIsNotASubjectConfirmationData, parameters);
				case SamlExceptionStatus.XmlIsNotASubjectLocality: return string.Format(null, Res.XmlIsNotASubjectLocality, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthzDecisionStatement: return string.Format(null, Res.XmlIsNotAnAuthzDecisionStatement, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthnStatement: return string.Format(null, Res.XmlIsNotAnAuthnStatement, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthnContextClassRef: return string.Format(null, Res.XmlIsNotAnAuthnContextClassRef, parameters);
				case SamlExceptionStatus.XmlIsNotASoapMessage: return string.Format(null, Res.XmlIsNotASoapMessage, parameters);
				case SamlExceptionStatus.SoapBodyIsMissing: return string.Format(null, Res.SoapBodyIsMissing, parameters);
				case SamlExceptionStatus.XmlIsNotABaseId: return string.Format(null, Res.XmlIsNotABaseId, parameters);
				case SamlExceptionStatus.SoapBodyIsEmpty: return string.Format(null, Res.SoapBodyIsEmpty, parameters);
				case SamlExceptionStatus.InvalidSoapVersionNumber: return string.Format(null, Res.InvalidSoapVersionNumber, parameters);
				case SamlExceptionStatus.SourceIdLengthIsInvalid: return string.Format(null, Res.SourceIdLengthIsInvalid, parameters);
				case SamlExceptionStatus.AssertionHandleLengthIsInvalid: return string.Format(null, Res.AssertionHandleLengthIsInvalid, parameters);
				case SamlExceptionStatus.ArtifactLengthIsInvalid: return string.Format(null, Res.ArtifactLengthIsInvalid, parameters);
				case SamlExceptionStatus.ArtifactTypeCodeIsInvalid: return string.Format(null, Res.ArtifactTypeCodeIsInvalid, parameters);
				case SamlExceptionStatus.XmlIsNotAStatusCode: return string.Format(null, Res.XmlIsNotAStatusCode, parameters);
				case SamlExceptionStatus.FailedToCreateX509CertificateCollection: return string.Format(null, Res.FailedToCreateX509CertificateCollection, parameters);
				case SamlExceptionStatus.FailedToCreateKeyInfoUsingX509Certificate: return string.Format(null, Res.FailedToCreateKeyInfoUsingX509Certificate, parameters);
				case SamlExceptionStatus.FailedToGenerateXmlSignature: return string.Format(null, Res.FailedToGenerateXmlSignature, parameters);
				case SamlExceptionStatus.FailedToCreateKeyInfoUsingX509Data: return string.Format(null, Res.FailedToCreateKeyInfoUsingX509Data, parameters);
				case SamlExceptionStatus.FailedToExtractX509Certificate: return string.Format(null, Res.FailedToExtractX509Certificate, parameters);
				case SamlExceptionStatus.FailedToExtractKeyInfoFromXml: return string.Format(null, Res.FailedToExtractKeyInfoFromXml, parameters);
				case SamlExceptionStatus.NoSigningKey: return string.Format(null, Res.NoSigningKey, parameters);
				case SamlExceptionStatus.FailedToCreateKeyInfoUsingSigningKey: return string.Format(null, Res.FailedToCreateKeyInfoUsingSigningKey, parameters);
				case SamlExceptionStatus.TheXmlDoesNotContainAnSignature: return string.Format(null, Res.TheXmlDoesNotContainAnSignature, parameters);
				case SamlExceptionStatus.FailedToVerifyTheXmlSignature: return string.Format(null, Res.FailedToVerifyTheXmlSignature, parameters);
				case SamlExceptionStatus.XmlIsNotAStatusDetail: return string.Format(null, Res.XmlIsNotAStatusDetail, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticationQuery: return string.Format(null, Res.XmlIsNotAnAuthenticationQuery, parameters);
				case SamlExceptionStatus.XmlIsNotASamlv11RequestMessage: return string.Format(null, Res.XmlIsNotASamlv11RequestMessage, parameters);
				case SamlExceptionStatus.XmlIsNotASamlv11ResponseMessage: return string.Format(null, Res.XmlIsNotASamlv11ResponseMessage, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthorizationDecisionQuery: return string.Format(null, Res.XmlIsNotAnAuthorizationDecisionQuery, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeQuery: return string.Format(null, Res.XmlIsNotAnAttributeQuery, parameters);
				case SamlExceptionStatus.XmlIsNotAStatusMessage: return string.Format(null, Res.XmlIsNotAStatusMessage, parameters);
				case SamlExceptionStatus.XmlIsNotARespondWith: return string.Format(null, Res.XmlIsNotARespondWith, parameters);
				case SamlExceptionStatus.MissingTheResponseId: return string.Format(null, Res.MissingTheResponseId, parameters);
				case SamlExceptionStatus.MissingTheRequestId: return string.Format(null, Res.MissingTheRequestId, parameters);
				case SamlExceptionStatus.XmlIsNotAStatus: return string.Format(null, Res.XmlIsNotAStatus, parameters);
				case SamlExceptionStatus.XmlIsNotAnAssertionArtifact: return string.Format(null, Res.XmlIsNotAnAssertionArtifact, parameters);
				case SamlExceptionStatus.FailedToConvertFromBase64String: return string.Format(null, Res.FailedToConvertFromBase64String, parameters);
				case SamlExceptionStatus.FailedToConvertToDateTime: return string.Format(null, Res.FailedToConvertToDateTime, parameters);
				case SamlExceptionStatus.XmlIsNotASaml20Assertion: return string.Format(null, Res.XmlIsNotASaml20Assertion, parameters);
				case SamlExceptionStatus.XmlIsNotAnAssertionIdRef: return string.Format(null, Res.XmlIsNotAnAssertionIdRef, parameters);
				case SamlExceptionStatus.SamlAssertionDoesNotContainAnIssuer: return string.Format(null, Res.SamlAssertionDoesNotContainAnIssuer, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticatingAuthority: return string.Format(null, Res.XmlIsNotAnAuthenticatingAuthority, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticationContext: return string.Format(null, Res.XmlIsNotAnAuthenticationContext, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthnContextDecl: return string.Format(null, Res.XmlIsNotAnAuthnContextDecl, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthnContextDeclRef: return string.Format(null, Res.XmlIsNotAnAuthnContextDeclRef, parameters);
				case SamlExceptionStatus.XmlIsNotAnEncryptedAssertion: return string.Format(null, Res.XmlIsNotAnEncryptedAssertion, parameters);
				case SamlExceptionStatus.XmlIsNotAnEncryptedAttribute: return string.Format(null, Res.XmlIsNotAnEncryptedAttribute, parameters);
				case SamlExceptionStatus.XmlIsNotAOneTimeUse: return string.Format(null, Res.XmlIsNotAOneTimeUse, parameters);
				case SamlExceptionStatus.XmlIsNotAnEncryptedId: return string.Format(null, Res.XmlIsNotAnEncryptedId, parameters);
				case SamlExceptionStatus.XmlIsNotANewEncryptedId: return string.Format(null, Res.XmlIsNotANewEncryptedId, parameters);
				case SamlExceptionStatus.XmlIsNotAProxyRestriction: return string.Format(null, Res.XmlIsNotAProxyRestriction, parameters);
				case SamlExceptionStatus.FailedToConvertCount: return string.Format(null, Res.FailedToConvertCount, parameters);
				case SamlExceptionStatus.XmlIsNotAnArtifactResolutionService: return string.Format(null, Res.XmlIsNotAnArtifactResolutionService, parameters);
				case SamlExceptionStatus.KeyTypeIsNotSupported: return string.Format(null, Res.KeyTypeIsNotSupported, parameters);
				case SamlExceptionStatus.XmlIsNotAnAdditionalMetadataLocation: return string.Format(null, Res.XmlIsNotAnAdditionalMetadataLocation, parameters);
				case SamlExceptionStatus.XmlIsNotAnAffiliationDescriptor: return string.Format(null, Res.XmlIsNotAnAffiliationDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAAttributeAuthorityDescriptor: return string.Format(null, Res.XmlIsNotAAttributeAuthorityDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeConsumingService: return string.Format(null, Res.XmlIsNotAnAttributeConsumingService, parameters);
				case SamlExceptionStatus.FailedToConvertIndexToInteger: return string.Format(null, Res.FailedToConvertIndexToInteger, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeProfile: return string.Format(null, Res.XmlIsNotAnAttributeProfile, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthzService: return string.Format(null, Res.XmlIsNotAnAuthzService, parameters);
				case SamlExceptionStatus.XmlIsNotAnEntitiesDescriptor: return string.Format(null, Res.XmlIsNotAnEntitiesDescriptor, parameters);
				case SamlExceptionStatus.FailedToConvertTextToDuration: return string.Format(null, Res.FailedToConvertTextToDuration, parameters);
				case SamlExceptionStatus.SamlObjectIsNotSigned: return string.Format(null, Res.SamlObjectIsNotSigned, parameters);
				case SamlExceptionStatus.EntityIdUriIsTooLong: return string.Format(null, Res.EntityIdUriIsTooLong, parameters);
				case SamlExceptionStatus.XmlIsNotAnExtensions: return string.Format(null, Res.XmlIsNotAnExtensions, parameters);
				case SamlExceptionStatus.XmlIsNotAnIdpSsoDescriptor: return string.Format(null, Res.XmlIsNotAnIdpSsoDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAKeyDescriptor: return string.Format(null, Res.XmlIsNotAKeyDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAnOrganization: return string.Format(null, Res.XmlIsNotAnOrganization, parameters);
				case SamlExceptionStatus.XmlIsNotAnOrganizationDisplayName: return string.Format(null, Res.XmlIsNotAnOrganizationDisplayName, parameters);
				case SamlExceptionStatus.XmlIsNotAnOrganizationName: return string.Format(null, Res.XmlIsNotAnOrganizationName, parameters);
				case SamlExceptionStatus.XmlIsNotAnOrganizationUrl: return string.Format(null, Res.XmlIsNotAnOrganizationUrl, parameters);
				case SamlExceptionStatus.XmlIsNotAPdpDescriptor: return string.Format(null, Res.XmlIsNotAPdpDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotARequestedAttribute: return string.Format(null, Res.XmlIsNotARequestedAttribute, parameters);
				case SamlExceptionStatus.XmlIsNotAServiceName: return string.Format(null, Res.XmlIsNotAServiceName, parameters);
				case SamlExceptionStatus.XmlIsNotAServiceDescription: return string.Format(null, Res.XmlIsNotAServiceDescription, parameters);
				case SamlExceptionStatus.XmlIsNotARoleDescriptor: return string.Format(null, Res.XmlIsNotARoleDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAnSingleSignOnService: return string.Format(null, Res.XmlIsNotAnSingleSignOnService, parameters);
				case SamlExceptionStatus.XmlIsNotASingleLogoutService: return string.Format(null, Res.XmlIsNotASingleLogoutService, parameters);
				case SamlExceptionStatus.XmlIsNotAManageNameIdService: return string.Format(null, Res.XmlIsNotAManageNameIdService, parameters);
				case SamlExceptionStatus.XmlIsNotAnAssertionConsumerService: return string.Format(null, Res.XmlIsNotAnAssertionConsumerService, parameters);
				case SamlExceptionStatus.XmlIsNotAnAttributeService: return string.Format(null, Res.XmlIsNotAnAttributeService, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticatingAuthorityDescriptor: return string.Format(null, Res.XmlIsNotAnAuthenticatingAuthorityDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthnQueryService: return string.Format(null, Res.XmlIsNotAnAuthnQueryService, parameters);
				case SamlExceptionStatus.XmlIsNotAnAssertionIdRequestService: return string.Format(null, Res.XmlIsNotAnAssertionIdRequestService, parameters);
				case SamlExceptionStatus.XmlIsNotAnEntityDescriptor: return string.Format(null, Res.XmlIsNotAnEntityDescriptor, parameters);
				case SamlExceptionStatus.MissingId: return string.Format(null, Res.MissingId, parameters);
				case SamlExceptionStatus.XmlIsNotAnSpSsoDescriptor: return string.Format(null, Res.XmlIsNotAnSpSsoDescriptor, parameters);
				case SamlExceptionStatus.XmlIsNotAnArtifact: return string.Format(null, Res.XmlIsNotAnArtifact, parameters);
				case SamlExceptionStatus.XmlIsNotAnArtifactResponse: return string.Format(null, Res.XmlIsNotAnArtifactResponse, parameters);
				case SamlExceptionStatus.XmlIsNotAnAssertionIdRequest: return string.Format(null, Res.XmlIsNotAnAssertionIdRequest, parameters);
				case SamlExceptionStatus.XmlIsNotAnAuthenticationDecisionQuery: return string.Format(null, Res.XmlIsNotAnAuthenticationDecisionQuery, parameters);
				case SamlExceptionStatus.XmlIsNotALogoutRequest: return string.Format(null, Res.XmlIsNotALogoutRequest, parameters);
				case SamlExceptionStatus.XmlIsNotALogoutResponse: return string.Format(null, Res.XmlIsNotALogoutResponse, parameters);
				case SamlExceptionStatus.XmlIsNotAnIdpEntry: return string.Format(null, Res.XmlIsNotAnIdpEntry, parameters);
				case SamlExceptionStatus.XmlIsNotAGetComplete: return string.Format(null, Res.XmlIsNotAGetComplete, parameters);
				case SamlExceptionStatus.XmlIsNotAnIdpList: return string.Format(null, Res.XmlIsNotAnIdpList, parameters);
				case SamlExceptionStatus.XmlIsNotAManageNameIdRequest: return string.Format(null, Res.XmlIsNotAManageNameIdRequest, parameters);
				case SamlExceptionStatus.XmlIsNotAManageNameIdResponse: return string.Format(null, Res.XmlIsNotAManageNameIdResponse, parameters);
				case SamlExceptionStatus.XmlIsNotANameIdMappingRequest: return string.Format(null, Res.XmlIsNotANameIdMappingRequest, parameters);
				case SamlExceptionStatus.XmlIsNotANameIdMappingResponse: return string.Format(null, Res.XmlIsNotANameIdMappingResponse, parameters);
				case SamlExceptionStatus.XmlIsNotANameIdPolicy: return string.Format(null, Res.XmlIsNotANameIdPolicy, parameters);
				case SamlExceptionStatus.XmlIsNotANewId: return string.Format(null, Res.XmlIsNotANewId, parameters);
				case SamlExceptionStatus.XmlIsNotAnNameIdMappingService: return string.Format(null, Res.XmlIsNotAnNameIdMappingService, parameters);
				case SamlExceptionStatus.XmlIsNotRequesterId: return string.Format(null, Res.XmlIsNotRequesterId, parameters);
				case SamlExceptionStatus.MissingSamlMessageId: return string.Format(null, Res.MissingSamlMessageId, parameters);
				case SamlExceptionStatus.XmlIsNotAScoping: return string.Format(null, Res.XmlIsNotAScoping, parameters);
				case SamlExceptionStatus.FailedToConvertProxyCountToInteger: return string.Format(null, Res.FailedToConvertProxyCountToInteger, parameters);
				case SamlExceptionStatus.XmlIsNotASessionIndex: return string.Format(null, Res.XmlIsNotASessionIndex, parameters);
				case SamlExceptionStatus.XmlIsNotASubjectQuery: return string.Format(null, Res.XmlIsNotASubjectQuery, parameters);
				case SamlExceptionStatus.XmlIsNotATerminate: return string.Format(null, Res.XmlIsNotATerminate, parameters);
				case SamlExceptionStatus.FailedToConvertToBoolean: return string.Format(null, Res.FailedToConvertToBoolean, parameters);
				case SamlExceptionStatus.XmlIsNotAnArtifactResolve: return string.Format(null, Res.XmlIsNotAnArtifactResolve, parameters);
				case SamlExceptionStatus.XmlIsNotASamlResponse: return string.Format(null, Res.XmlIsNotASamlResponse, parameters);
				case SamlExceptionStatus.XmlIsNotAContactPerson: return string.Format(null, Res.XmlIsNotAContactPerson, parameters);
				case SamlExceptionStatus.FailedToReceiveLogoutResponse: return string.Format(null, Res.FailedToReceiveLogoutResponse, parameters);
				case SamlExceptionStatus.FailedToReceiveArtifactResolveRequest: return string.Format(null, Res.FailedToReceiveArtifactResolveRequest, parameters);
				case SamlExceptionStatus.FailedToSendArtifactResponse: return string.Format(null, Res.FailedToSendArtifactResponse, parameters);
				case SamlExceptionStatus.FailedToSendReceiveArtifactRequestResponse: return string.Format(null, Res.FailedToSendReceiveArtifactRequestResponse, parameters);
				case SamlExceptionStatus.FailedToSendLogoutRequest: return string.Format(null, Res.FailedToSendLogoutRequest, parameters);
				case SamlExceptionStatus.FailedToSendArtifact: return string.Format(null, Res.FailedToSendArtifact, parameters);
				case SamlExceptionStatus.FailedToSendReceiveRequestResponseBySoap: return string.Format(null, Res.FailedToSendReceiveRequestResponseBySoap, parameters);
				case SamlExceptionStatus.FailedToSendLogoutResponse: return string.Format(null, Res.FailedToSendLogoutResponse, parameters);
				case SamlExceptionStatus.FailedToReceiveArtifact: return string.Format(null, Res.FailedToReceiveArtifact, parameters);
				case SamlExceptionStatus.FailedToReceiveLogoutMessage: return string.Format(null, Res.FailedToReceiveLogoutMessage, parameters);
				case SamlExceptionStatus.FailedToReceiveLogoutRequest: return string.Format(null, Res.FailedToReceiveLogoutRequest, parameters);
				case SamlExceptionStatus.FailedToEncryptSamlAssertion: return string.Format(null, Res.FailedToEncryptSamlAssertion, parameters);
				case SamlExceptionStatus.FailedToEncryptSamlAttribute: return string.Format(null, Res.FailedToEncryptSamlAttribute, parameters);
				case SamlExceptionStatus.FailedToDecryptSamlAssertion: return string.Format(null, Res.FailedToDecryptSamlAssertion, parameters);
				case SamlExceptionStatus.FailedToDecryptSamlAttribute: return string.Format(null, Res.FailedToDecryptSamlAttribute, parameters);
				case SamlExceptionStatus.FailedToEncryptId: return string.Format(null, Res.FailedToEncryptId, parameters);
				case SamlExceptionStatus.FailedToDecryptId: return string.Format(null, Res.FailedToDecryptId, parameters);
				case SamlExceptionStatus.UnsupportedKeyEncryptionMethod: return string.Format(null, Res.UnsupportedKeyEncryptionMethod, parameters);
				case SamlExceptionStatus.FailedToDecryptXml: return string.Format(null, Res.FailedToDecryptXml, parameters);
				case SamlExceptionStatus.X509CertificateDoesNotContainAPrivateKey: return string.Format(null, Res.X509CertificateDoesNotContainAPrivateKey, parameters);
				case SamlExceptionStatus.FailedToEncryptXml: return string.Format(null, Res.FailedToEncryptXml, parameters);
				case SamlExceptionStatus.UnsupportedDataEncryptionMethod: return string.Format(null, Res.UnsupportedDataEncryptionMethod, parameters);
				case SamlExceptionStatus.KeySizeDoesNotMatchTheKeyAlgorithm: return string.Format(null, Res.KeySizeDoesNotMatchTheKeyAlgorithm, parameters);
				case SamlExceptionStatus.EncryptedDataDoesNotContainAnyEncryptedKeyInfo: return string.Format(null, Res.EncryptedDataDoesNotContainAnyEncryptedKeyInfo, parameters);
				case SamlExceptionStatus.NoDataEncryptionMethodHasBeenSpecified: return string.Format(null, Res.NoDataEncryptionMethodHasBeenSpecified, parameters);
				case SamlExceptionStatus.ArtifactEndPointIndexLengthIsInvalid: return string.Format(null, Res.ArtifactEndPointIndexLengthIsInvalid, parameters);
				case SamlExceptionStatus.SamlArtHiddenFieldIsMissing: return string.Format(null, Res.SamlArtHiddenFieldIsMissing, parameters);
				case SamlExceptionStatus.FailedToReceiveArtifactInForm: return string.Format(null, Res.FailedToReceiveArtifactInForm, parameters);
				case SamlExceptionStatus.QueryStringIsMissingSamlArt: return string.Format(null, Res.QueryStringIsMissingSamlArt, parameters);
				case SamlExceptionStatus.InvalidMessageHandleLength: return string.Format(null, Res.InvalidMessageHandleLength, parameters);
				case SamlExceptionStatus.Type4ArtifactIsTooShort: return string.Format(null, Res.Type4ArtifactIsTooShort, parameters);
				case SamlExceptionStatus.Type4ArtifactIsInvalid: return string.Format(null, Res.Type4ArtifactIsInvalid, parameters);
				case SamlExceptionStatus.FailedToReceiveResponse: return string.Format(null, Res.FailedToReceiveResponse, parameters);
				case SamlExceptionStatus.FailedToSendRequest: return string.Format(null, Res.FailedToSendRequest, parameters);
				case SamlExceptionStatus.FailedToSendResponse: return string.Format(null, Res.FailedToSendResponse, parameters);
				case SamlExceptionStatus.VariableIsMissing: return string.Format(null, Res.VariableIsMissing, parameters);
				case SamlExceptionStatus.FailedToConvertSamlMessage: return string.Format(null, Res.FailedToConvertSamlMessage, parameters);
				case SamlExceptionStatus.FailedToSendSamlMessage: return string.Format(null, Res.FailedToSendSamlMessage, parameters);
				case SamlExceptionStatus.NoSamlMessageFormVariable: return string.Format(null, Res.NoSamlMessageFormVariable, parameters);
				case SamlExceptionStatus.FailedToReceiveRequest: return string.Format(null, Res.FailedToReceiveRequest, parameters);
				case SamlExceptionStatus.FailedToCreateHttpRedirectUrl: return string.Format(null, Res.FailedToCreateHttpRedirectUrl, parameters);
				case SamlExceptionStatus.FailedToConvertHttpRedirectEncodedMessage: return string.Format(null, Res.FailedToConvertHttpRedirectEncodedMessage, parameters);
				case SamlExceptionStatus.FailedToConvertHttpRedirectSignature: return string.Format(null, Res.FailedToConvertHttpRedirectSignature, parameters);
				case SamlExceptionStatus.NoSamlMessageQueryStringParameter: return string.Format(null, Res.NoSamlMessageQueryStringParameter, parameters);
				case SamlExceptionStatus.FailedToGetRequest: return string.Format(null, Res.FailedToGetRequest, parameters);
				case SamlExceptionStatus.FailedToGetResponse: return string.Format(null, Res.FailedToGetResponse, parameters);
				case SamlExceptionStatus.QueryStringIsMissing: return string.Format(null, Res.QueryStringIsMissing, parameters);
				case SamlExceptionStatus.MissingSignatureAlgorithm: return string.Format(null, Res.MissingSignatureAlgorithm, parameters);
				case SamlExceptionStatus.KeyTypeDoesNotMatchTheSignatureAlgorithm: return string.Format(null, Res.KeyTypeDoesNotMatchTheSignatureAlgorithm, parameters);
				case SamlExceptionStatus.SignatureAlgorithmIsNotSupported: return string.Format(null, Res.SignatureAlgorithmIsNotSupported, parameters);
				case SamlExceptionStatus.FailedToSendReceiveRequestResponseOverSoap: return string.Format(null, Res.FailedToSendReceiveRequestResponseOverSoap, parameters);
				case SamlExceptionStatus.FailedToReceiveId: return string.Format(null, Res.FailedToReceiveId, parameters);
				case SamlExceptionStatus.FailedToSendIdReceiveResponse: return string.Format(null, Res.FailedToSendIdReceiveResponse, parameters);
				case SamlExceptionStatus.InvalidBinding: return string.Format(null, Res.InvalidBinding, parameters);
				// Reached for any value without a case, including ints cast to the enum that match
				// no member, as can happen after deserialization. The caller's parameters are
				// dropped and only the numeric value is formatted. For example, a status value of
				// 999 yields the UnknownStatus text with 999 in place of its first placeholder.
				// The int cast means the number is shown, not an enum name.
				default: return string.Format(null, Res.UnknownStatus, (int)status);
			}
		}

		/// <summary>
		/// Callers need the serialization-formatter permission to invoke this method directly. The
		/// attribute matches the demand the base Exception.GetObjectData makes, so an override does
		/// not weaken it.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(info == null) throw new ArgumentNullException("info");
			// The base call must come first: it records the message, inner exception and stack
			// data that the base serialization constructor expects. The status is then added as an
			// int under "Status". The message is stored as already formatted, so a change to the
			// resource texts does not alter exceptions that were serialized earlier.
			base.GetObjectData(info, context);
			// The explicit typeof(int) keeps the stored type in step with the GetInt32 read in the
			// serialization constructor.
			info.AddValue("Status", (int)_status, typeof(int));
		}

		/// <summary>
		/// The explicit interface implementation forwards to the virtual override, so formatters
		/// calling through ISerializable still reach any further override in a derived class.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			GetObjectData(info, context);
		}

		/// <summary>
		/// Setting Status changes what is serialized and what callers read back, but it does not
		/// rebuild Message. After a set, the message text can describe a different status than the
		/// one this property reports.
		/// </summary>
		public SamlExceptionStatus Status { get { return _status; } set { _status = value; } }
	}
}
