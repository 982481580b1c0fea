using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Xml;

#pragma warning disable 1591, 169, 612

[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
class Resources
{
    static ResourceManager resourceMan;

    static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    static internal ResourceManager ResourceManager => object.ReferenceEquals((object)resourceMan, (object)null) ? (resourceMan = new ResourceManager("Quatezo.Resources", typeof(Resources).Assembly)) : resourceMan;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    static internal CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }

    static internal string Error_UnrecognizedExceptionStatus => ResourceManager.GetString("Error_UnrecognizedExceptionStatus", resourceCulture);

    static internal string Exception_ArtifactEndPointIndexLengthIsInvalid => ResourceManager.GetString("Exception_ArtifactEndPointIndexLengthIsInvalid", resourceCulture);

    static internal string Exception_ArtifactLengthIsInvalid => ResourceManager.GetString("Exception_ArtifactLengthIsInvalid", resourceCulture);

    static internal string Exception_ArtifactTypeCodeIsInvalid => ResourceManager.GetString("Exception_ArtifactTypeCodeIsInvalid", resourceCulture);

    static internal string Exception_AssertionHandleLengthIsInvalid => ResourceManager.GetString("Exception_AssertionHandleLengthIsInvalid", resourceCulture);

    static internal string Exception_AuthenticationStatement => ResourceManager.GetString("Exception_AuthenticationStatement", resourceCulture);

    static internal string Exception_EncryptedDataDoesNotContainAnyEncryptedKeyInfo => ResourceManager.GetString("Exception_EncryptedDataDoesNotContainAnyEncryptedKeyInfo", resourceCulture);

    static internal string Exception_EntityIdUriIsTooLong => ResourceManager.GetString("Exception_EntityIdUriIsTooLong", resourceCulture);

    static internal string Exception_FailedToConvertCount => ResourceManager.GetString("Exception_FailedToConvertCount", resourceCulture);

    static internal string Exception_FailedToConvertFromBase64String => ResourceManager.GetString("Exception_FailedToConvertFromBase64String", resourceCulture);

    static internal string Exception_FailedToConvertHttpRedirectEncodedMessage => ResourceManager.GetString("Exception_FailedToConvertHttpRedirectEncodedMessage", resourceCulture);

    static internal string Exception_FailedToConvertHttpRedirectSignature => ResourceManager.GetString("Exception_FailedToConvertHttpRedirectSignature", resourceCulture);

    static internal string Exception_FailedToConvertIndexToInteger => ResourceManager.GetString("Exception_FailedToConvertIndexToInteger", resourceCulture);

    static internal string Exception_FailedToConvertProxyCountToInteger => ResourceManager.GetString("Exception_FailedToConvertProxyCountToInteger", resourceCulture);

    static internal string Exception_FailedToConvertSamlMessage => ResourceManager.GetString("Exception_FailedToConvertSamlMessage", resourceCulture);

    static internal string Exception_FailedToConvertTextToDuration => ResourceManager.GetString("Exception_FailedToConvertTextToDuration", resourceCulture);

    static internal string Exception_FailedToConvertToBoolean => ResourceManager.GetString("Exception_FailedToConvertToBoolean", resourceCulture);

    static internal string Exception_FailedToConvertToDateTime => ResourceManager.GetString("Exception_FailedToConvertToDateTime", resourceCulture);

    static internal string Exception_FailedToConvertVersionNumber => ResourceManager.GetString("Exception_FailedToConvertVersionNumber", resourceCulture);

    static internal string Exception_FailedToCreateHttpRedirectUrl => ResourceManager.GetString("Exception_FailedToCreateHttpRedirectUrl", resourceCulture);

    static internal string Exception_FailedToCreateKeyInfoUsingSigningKey => ResourceManager.GetString("Exception_FailedToCreateKeyInfoUsingSigningKey", resourceCulture);

    static internal string Exception_FailedToCreateKeyInfoUsingX509Certificate => ResourceManager.GetString("Exception_FailedToCreateKeyInfoUsingX509Certificate", resourceCulture);

    static internal string Exception_FailedToCreateKeyInfoUsingX509Data => ResourceManager.GetString("Exception_FailedToCreateKeyInfoUsingX509Data", resourceCulture);

    static internal string Exception_FailedToCreateX509CertificateCollection => ResourceManager.GetString("Exception_FailedToCreateX509CertificateCollection", resourceCulture);

    static internal string Exception_FailedToDecryptId => ResourceManager.GetString("Exception_FailedToDecryptId", resourceCulture);

    static internal string Exception_FailedToDecryptSamlAssertion => ResourceManager.GetString("Exception_FailedToDecryptSamlAssertion", resourceCulture);

    static internal string Exception_FailedToDecryptSamlAttribute => ResourceManager.GetString("Exception_FailedToDecryptSamlAttribute", resourceCulture);

    static internal string Exception_FailedToDecryptXml => ResourceManager.GetString("Exception_FailedToDecryptXml", resourceCulture);

    static internal string Exception_FailedToDeserialize => ResourceManager.GetString("Exception_FailedToDeserialize", resourceCulture);

    static internal string Exception_FailedToEncryptId => ResourceManager.GetString("Exception_FailedToEncryptId", resourceCulture);

    static internal string Exception_FailedToEncryptSamlAssertion => ResourceManager.GetString("Exception_FailedToEncryptSamlAssertion", resourceCulture);

    static internal string Exception_FailedToEncryptSamlAttribute => ResourceManager.GetString("Exception_FailedToEncryptSamlAttribute", resourceCulture);

    static internal string Exception_FailedToEncryptXml => ResourceManager.GetString("Exception_FailedToEncryptXml", resourceCulture);

    static internal string Exception_FailedToExtractKeyInfoFromXml => ResourceManager.GetString("Exception_FailedToExtractKeyInfoFromXml", resourceCulture);

    static internal string Exception_FailedToExtractX509Certificate => ResourceManager.GetString("Exception_FailedToExtractX509Certificate", resourceCulture);

    static internal string Exception_FailedToGenerateXmlSignature => ResourceManager.GetString("Exception_FailedToGenerateXmlSignature", resourceCulture);

    static internal string Exception_FailedToGetRequest => ResourceManager.GetString("Exception_FailedToGetRequest", resourceCulture);

    static internal string Exception_FailedToGetResponse => ResourceManager.GetString("Exception_FailedToGetResponse", resourceCulture);

    static internal string Exception_FailedToReceiveArtifact => ResourceManager.GetString("Exception_FailedToReceiveArtifact", resourceCulture);

    static internal string Exception_FailedToReceiveArtifactInForm => ResourceManager.GetString("Exception_FailedToReceiveArtifactInForm", resourceCulture);

    static internal string Exception_FailedToReceiveArtifactResolveRequest => ResourceManager.GetString("Exception_FailedToReceiveArtifactResolveRequest", resourceCulture);

    static internal string Exception_FailedToReceiveId => ResourceManager.GetString("Exception_FailedToReceiveId", resourceCulture);

    static internal string Exception_FailedToReceiveLogoutMessage => ResourceManager.GetString("Exception_FailedToReceiveLogoutMessage", resourceCulture);

    static internal string Exception_FailedToReceiveLogoutRequest => ResourceManager.GetString("Exception_FailedToReceiveLogoutRequest", resourceCulture);

    static internal string Exception_FailedToReceiveLogoutResponse => ResourceManager.GetString("Exception_FailedToReceiveLogoutResponse", resourceCulture);

    static internal string Exception_FailedToReceiveRequest => ResourceManager.GetString("Exception_FailedToReceiveRequest", resourceCulture);

    static internal string Exception_FailedToReceiveResponse => ResourceManager.GetString("Exception_FailedToReceiveResponse", resourceCulture);

    static internal string Exception_FailedToSendArtifact => ResourceManager.GetString("Exception_FailedToSendArtifact", resourceCulture);

    static internal string Exception_FailedToSendArtifactResponse => ResourceManager.GetString("Exception_FailedToSendArtifactResponse", resourceCulture);

    static internal string Exception_FailedToSendIdReceiveResponse => ResourceManager.GetString("Exception_FailedToSendIdReceiveResponse", resourceCulture);

    static internal string Exception_FailedToSendLogoutRequest => ResourceManager.GetString("Exception_FailedToSendLogoutRequest", resourceCulture);

    static internal string Exception_FailedToSendLogoutResponse => ResourceManager.GetString("Exception_FailedToSendLogoutResponse", resourceCulture);

    static internal string Exception_FailedToSendReceiveArtifactRequestResponse => ResourceManager.GetString("Exception_FailedToSendReceiveArtifactRequestResponse", resourceCulture);

    static internal string Exception_FailedToSendReceiveRequestResponseBySoap => ResourceManager.GetString("Exception_FailedToSendReceiveRequestResponseBySoap", resourceCulture);

    static internal string Exception_FailedToSendReceiveRequestResponseOverSoap => ResourceManager.GetString("Exception_FailedToSendReceiveRequestResponseOverSoap", resourceCulture);

    static internal string Exception_FailedToSendRequest => ResourceManager.GetString("Exception_FailedToSendRequest", resourceCulture);

    static internal string Exception_FailedToSendResponse => ResourceManager.GetString("Exception_FailedToSendResponse", resourceCulture);

    static internal string Exception_FailedToSendSaml => ResourceManager.GetString("Exception_FailedToSendSaml", resourceCulture);

    static internal string Exception_FailedToSendSamlMessage => ResourceManager.GetString("Exception_FailedToSendSamlMessage", resourceCulture);

    static internal string Exception_FailedToSerializeAttributeValue => ResourceManager.GetString("Exception_FailedToSerializeAttributeValue", resourceCulture);

    static internal string Exception_FailedToVerifyTheXmlSignature => ResourceManager.GetString("Exception_FailedToVerifyTheXmlSignature", resourceCulture);

    static internal string Exception_GeneralFailure => ResourceManager.GetString("Exception_GeneralFailure", resourceCulture);

    static internal string Exception_InvalidBinding => ResourceManager.GetString("Exception_InvalidBinding", resourceCulture);

    static internal string Exception_InvalidDuration => ResourceManager.GetString("Exception_InvalidDuration", resourceCulture);

    static internal string Exception_InvalidMessageHandleLength => ResourceManager.GetString("Exception_InvalidMessageHandleLength", resourceCulture);

    static internal string Exception_InvalidSoapVersionNumber => ResourceManager.GetString("Exception_InvalidSoapVersionNumber", resourceCulture);

    static internal string Exception_InvalidXmlData => ResourceManager.GetString("Exception_InvalidXmlData", resourceCulture);

    static internal string Exception_InvalidXmlDecisionAttributeValue => ResourceManager.GetString("Exception_InvalidXmlDecisionAttributeValue", resourceCulture);

    static internal string Exception_KeySizeDoesNotMatchTheKeyAlgorithm => ResourceManager.GetString("Exception_KeySizeDoesNotMatchTheKeyAlgorithm", resourceCulture);

    static internal string Exception_KeyTypeDoesNotMatchTheSignatureAlgorithm => ResourceManager.GetString("Exception_KeyTypeDoesNotMatchTheSignatureAlgorithm", resourceCulture);

    static internal string Exception_KeyTypeIsNotSupported => ResourceManager.GetString("Exception_KeyTypeIsNotSupported", resourceCulture);

    static internal string Exception_MissingId => ResourceManager.GetString("Exception_MissingId", resourceCulture);

    static internal string Exception_MissingSamlMessageId => ResourceManager.GetString("Exception_MissingSamlMessageId", resourceCulture);

    static internal string Exception_MissingSignatureAlgorithm => ResourceManager.GetString("Exception_MissingSignatureAlgorithm", resourceCulture);

    static internal string Exception_MissingTheAssertionId => ResourceManager.GetString("Exception_MissingTheAssertionId", resourceCulture);

    static internal string Exception_MissingTheRequestId => ResourceManager.GetString("Exception_MissingTheRequestId", resourceCulture);

    static internal string Exception_MissingTheResponseId => ResourceManager.GetString("Exception_MissingTheResponseId", resourceCulture);

    static internal string Exception_NoDataEncryptionMethodHasBeenSpecified => ResourceManager.GetString("Exception_NoDataEncryptionMethodHasBeenSpecified", resourceCulture);

    static internal string Exception_NoSamlMessageFormVariable => ResourceManager.GetString("Exception_NoSamlMessageFormVariable", resourceCulture);

    static internal string Exception_NoSamlMessageQueryStringParameter => ResourceManager.GetString("Exception_NoSamlMessageQueryStringParameter", resourceCulture);

    static internal string Exception_NoSigningKey => ResourceManager.GetString("Exception_NoSigningKey", resourceCulture);

    static internal string Exception_ParameterCannotBeEmpty => ResourceManager.GetString("Exception_ParameterCannotBeEmpty", resourceCulture);

    static internal string Exception_QueryStringIsMissing => ResourceManager.GetString("Exception_QueryStringIsMissing", resourceCulture);

    static internal string Exception_QueryStringIsMissingSamlArt => ResourceManager.GetString("Exception_QueryStringIsMissingSamlArt", resourceCulture);

    static internal string Exception_SamlArtHiddenFieldIsMissing => ResourceManager.GetString("Exception_SamlArtHiddenFieldIsMissing", resourceCulture);

    static internal string Exception_SamlAssertionDoesNotContainAnIssuer => ResourceManager.GetString("Exception_SamlAssertionDoesNotContainAnIssuer", resourceCulture);

    static internal string Exception_SamlObjectIsNotLoadedFromAnXmlElement => ResourceManager.GetString("Exception_SamlObjectIsNotLoadedFromAnXmlElement", resourceCulture);

    static internal string Exception_SamlObjectIsNotSigned => ResourceManager.GetString("Exception_SamlObjectIsNotSigned", resourceCulture);

    static internal string Exception_SignatureAlgorithmIsNotSupported => ResourceManager.GetString("Exception_SignatureAlgorithmIsNotSupported", resourceCulture);

    static internal string Exception_SoapBodyIsEmpty => ResourceManager.GetString("Exception_SoapBodyIsEmpty", resourceCulture);

    static internal string Exception_SoapBodyIsMissing => ResourceManager.GetString("Exception_SoapBodyIsMissing", resourceCulture);

    static internal string Exception_SourceIdLengthIsInvalid => ResourceManager.GetString("Exception_SourceIdLengthIsInvalid", resourceCulture);

    static internal string Exception_TheXmlDoesNotContainAnSignature => ResourceManager.GetString("Exception_TheXmlDoesNotContainAnSignature", resourceCulture);

    static internal string Exception_Type4ArtifactIsInvalid => ResourceManager.GetString("Exception_Type4ArtifactIsInvalid", resourceCulture);

    static internal string Exception_Type4ArtifactIsTooShort => ResourceManager.GetString("Exception_Type4ArtifactIsTooShort", resourceCulture);

    static internal string Exception_UnsupportedDataEncryptionMethod => ResourceManager.GetString("Exception_UnsupportedDataEncryptionMethod", resourceCulture);

    static internal string Exception_UnsupportedKeyEncryptionMethod => ResourceManager.GetString("Exception_UnsupportedKeyEncryptionMethod", resourceCulture);

    static internal string Exception_VariableIsMissing => ResourceManager.GetString("Exception_VariableIsMissing", resourceCulture);

    static internal string Exception_X509CertificateDoesNotContainAPrivateKey => ResourceManager.GetString("Exception_X509CertificateDoesNotContainAPrivateKey", resourceCulture);

    static internal string Exception_XmlIsNotAAssertionIdReference => ResourceManager.GetString("Exception_XmlIsNotAAssertionIdReference", resourceCulture);

    static internal string Exception_XmlIsNotAAttributeAuthorityDescriptor => ResourceManager.GetString("Exception_XmlIsNotAAttributeAuthorityDescriptor", resourceCulture);

    static internal string Exception_XmlIsNotABaseId => ResourceManager.GetString("Exception_XmlIsNotABaseId", resourceCulture);

    static internal string Exception_XmlIsNotACacheCondition => ResourceManager.GetString("Exception_XmlIsNotACacheCondition", resourceCulture);

    static internal string Exception_XmlIsNotAConfirmationMethod => ResourceManager.GetString("Exception_XmlIsNotAConfirmationMethod", resourceCulture);

    static internal string Exception_XmlIsNotAContactPerson => ResourceManager.GetString("Exception_XmlIsNotAContactPerson", resourceCulture);

    static internal string Exception_XmlIsNotAGetComplete => ResourceManager.GetString("Exception_XmlIsNotAGetComplete", resourceCulture);

    static internal string Exception_XmlIsNotAKeyDescriptor => ResourceManager.GetString("Exception_XmlIsNotAKeyDescriptor", resourceCulture);

    static internal string Exception_XmlIsNotALogoutRequest => ResourceManager.GetString("Exception_XmlIsNotALogoutRequest", resourceCulture);

    static internal string Exception_XmlIsNotALogoutResponse => ResourceManager.GetString("Exception_XmlIsNotALogoutResponse", resourceCulture);

    static internal string Exception_XmlIsNotAManageNameIdRequest => ResourceManager.GetString("Exception_XmlIsNotAManageNameIdRequest", resourceCulture);

    static internal string Exception_XmlIsNotAManageNameIdResponse => ResourceManager.GetString("Exception_XmlIsNotAManageNameIdResponse", resourceCulture);

    static internal string Exception_XmlIsNotAManageNameIdService => ResourceManager.GetString("Exception_XmlIsNotAManageNameIdService", resourceCulture);

    static internal string Exception_XmlIsNotAnAction => ResourceManager.GetString("Exception_XmlIsNotAnAction", resourceCulture);

    static internal string Exception_XmlIsNotAnAdditionalMetadataLocation => ResourceManager.GetString("Exception_XmlIsNotAnAdditionalMetadataLocation", resourceCulture);

    static internal string Exception_XmlIsNotAnAdvice => ResourceManager.GetString("Exception_XmlIsNotAnAdvice", resourceCulture);

    static internal string Exception_XmlIsNotAnAffiliationDescriptor => ResourceManager.GetString("Exception_XmlIsNotAnAffiliationDescriptor", resourceCulture);

    static internal string Exception_XmlIsNotANameIdentifier => ResourceManager.GetString("Exception_XmlIsNotANameIdentifier", resourceCulture);

    static internal string Exception_XmlIsNotANameIdFormat => ResourceManager.GetString("Exception_XmlIsNotANameIdFormat", resourceCulture);

    static internal string Exception_XmlIsNotANameIdMappingRequest => ResourceManager.GetString("Exception_XmlIsNotANameIdMappingRequest", resourceCulture);

    static internal string Exception_XmlIsNotANameIdMappingResponse => ResourceManager.GetString("Exception_XmlIsNotANameIdMappingResponse", resourceCulture);

    static internal string Exception_XmlIsNotANameIdPolicy => ResourceManager.GetString("Exception_XmlIsNotANameIdPolicy", resourceCulture);

    static internal string Exception_XmlIsNotAnArtifact => ResourceManager.GetString("Exception_XmlIsNotAnArtifact", resourceCulture);

    static internal string Exception_XmlIsNotAnArtifactResolutionService => ResourceManager.GetString("Exception_XmlIsNotAnArtifactResolutionService", resourceCulture);

    static internal string Exception_XmlIsNotAnArtifactResolve => ResourceManager.GetString("Exception_XmlIsNotAnArtifactResolve", resourceCulture);

    static internal string Exception_XmlIsNotAnArtifactResponse => ResourceManager.GetString("Exception_XmlIsNotAnArtifactResponse", resourceCulture);

    static internal string Exception_XmlIsNotAnAssertionArtifact => ResourceManager.GetString("Exception_XmlIsNotAnAssertionArtifact", resourceCulture);

    static internal string Exception_XmlIsNotAnAssertionConsumerService => ResourceManager.GetString("Exception_XmlIsNotAnAssertionConsumerService", resourceCulture);

    static internal string Exception_XmlIsNotAnAssertionIdRef => ResourceManager.GetString("Exception_XmlIsNotAnAssertionIdRef", resourceCulture);

    static internal string Exception_XmlIsNotAnAssertionIdRequest => ResourceManager.GetString("Exception_XmlIsNotAnAssertionIdRequest", resourceCulture);

    static internal string Exception_XmlIsNotAnAssertionIdRequestService => ResourceManager.GetString("Exception_XmlIsNotAnAssertionIdRequestService", resourceCulture);

    static internal string Exception_XmlIsNotAnAttribute => ResourceManager.GetString("Exception_XmlIsNotAnAttribute", resourceCulture);

    static internal string Exception_XmlIsNotAnAttributeConsumingService => ResourceManager.GetString("Exception_XmlIsNotAnAttributeConsumingService", resourceCulture);

    static internal string Exception_XmlIsNotAnAttributeDesignator => ResourceManager.GetString("Exception_XmlIsNotAnAttributeDesignator", resourceCulture);

    static internal string Exception_XmlIsNotAnAttributeProfile => ResourceManager.GetString("Exception_XmlIsNotAnAttributeProfile", resourceCulture);

    static internal string Exception_XmlIsNotAnAttributeQuery => ResourceManager.GetString("Exception_XmlIsNotAnAttributeQuery", resourceCulture);

    static internal string Exception_XmlIsNotAnAttributeService => ResourceManager.GetString("Exception_XmlIsNotAnAttributeService", resourceCulture);

    static internal string Exception_XmlIsNotAnAttributeStatement => ResourceManager.GetString("Exception_XmlIsNotAnAttributeStatement", resourceCulture);

    static internal string Exception_XmlIsNotAnAttributeValue => ResourceManager.GetString("Exception_XmlIsNotAnAttributeValue", resourceCulture);

    static internal string Exception_XmlIsNotAnAudience => ResourceManager.GetString("Exception_XmlIsNotAnAudience", resourceCulture);

    static internal string Exception_XmlIsNotAnAudienceRestriction => ResourceManager.GetString("Exception_XmlIsNotAnAudienceRestriction", resourceCulture);

    static internal string Exception_XmlIsNotAnAudienceRestrictionCondition => ResourceManager.GetString("Exception_XmlIsNotAnAudienceRestrictionCondition", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthenticatingAuthority => ResourceManager.GetString("Exception_XmlIsNotAnAuthenticatingAuthority", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthenticatingAuthorityDescriptor => ResourceManager.GetString("Exception_XmlIsNotAnAuthenticatingAuthorityDescriptor", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthenticationContext => ResourceManager.GetString("Exception_XmlIsNotAnAuthenticationContext", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthenticationDecisionQuery => ResourceManager.GetString("Exception_XmlIsNotAnAuthenticationDecisionQuery", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthenticationQuery => ResourceManager.GetString("Exception_XmlIsNotAnAuthenticationQuery", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthenticationRequest => ResourceManager.GetString("Exception_XmlIsNotAnAuthenticationRequest", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthnContextClassRef => ResourceManager.GetString("Exception_XmlIsNotAnAuthnContextClassRef", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthnContextDecl => ResourceManager.GetString("Exception_XmlIsNotAnAuthnContextDecl", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthnContextDeclRef => ResourceManager.GetString("Exception_XmlIsNotAnAuthnContextDeclRef", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthnQueryService => ResourceManager.GetString("Exception_XmlIsNotAnAuthnQueryService", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthnStatement => ResourceManager.GetString("Exception_XmlIsNotAnAuthnStatement", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthorityBinding => ResourceManager.GetString("Exception_XmlIsNotAnAuthorityBinding", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthorizationDecisionQuery => ResourceManager.GetString("Exception_XmlIsNotAnAuthorizationDecisionQuery", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthorizationDecisionStatement => ResourceManager.GetString("Exception_XmlIsNotAnAuthorizationDecisionStatement", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthzDecisionStatement => ResourceManager.GetString("Exception_XmlIsNotAnAuthzDecisionStatement", resourceCulture);

    static internal string Exception_XmlIsNotAnAuthzService => ResourceManager.GetString("Exception_XmlIsNotAnAuthzService", resourceCulture);

    static internal string Exception_XmlIsNotAnEncryptedAssertion => ResourceManager.GetString("Exception_XmlIsNotAnEncryptedAssertion", resourceCulture);

    static internal string Exception_XmlIsNotAnEncryptedAttribute => ResourceManager.GetString("Exception_XmlIsNotAnEncryptedAttribute", resourceCulture);

    static internal string Exception_XmlIsNotAnEncryptedId => ResourceManager.GetString("Exception_XmlIsNotAnEncryptedId", resourceCulture);

    static internal string Exception_XmlIsNotAnEntitiesDescriptor => ResourceManager.GetString("Exception_XmlIsNotAnEntitiesDescriptor", resourceCulture);

    static internal string Exception_XmlIsNotAnEntityDescriptor => ResourceManager.GetString("Exception_XmlIsNotAnEntityDescriptor", resourceCulture);

    static internal string Exception_XmlIsNotAnEvidence => ResourceManager.GetString("Exception_XmlIsNotAnEvidence", resourceCulture);

    static internal string Exception_XmlIsNotANewEncryptedId => ResourceManager.GetString("Exception_XmlIsNotANewEncryptedId", resourceCulture);

    static internal string Exception_XmlIsNotANewId => ResourceManager.GetString("Exception_XmlIsNotANewId", resourceCulture);

    static internal string Exception_XmlIsNotAnExtensions => ResourceManager.GetString("Exception_XmlIsNotAnExtensions", resourceCulture);

    static internal string Exception_XmlIsNotAnIdpEntry => ResourceManager.GetString("Exception_XmlIsNotAnIdpEntry", resourceCulture);

    static internal string Exception_XmlIsNotAnIdpList => ResourceManager.GetString("Exception_XmlIsNotAnIdpList", resourceCulture);

    static internal string Exception_XmlIsNotAnIdpSsoDescriptor => ResourceManager.GetString("Exception_XmlIsNotAnIdpSsoDescriptor", resourceCulture);

    static internal string Exception_XmlIsNotAnNameIdMappingService => ResourceManager.GetString("Exception_XmlIsNotAnNameIdMappingService", resourceCulture);

    static internal string Exception_XmlIsNotAnOrganization => ResourceManager.GetString("Exception_XmlIsNotAnOrganization", resourceCulture);

    static internal string Exception_XmlIsNotAnOrganizationDisplayName => ResourceManager.GetString("Exception_XmlIsNotAnOrganizationDisplayName", resourceCulture);

    static internal string Exception_XmlIsNotAnOrganizationName => ResourceManager.GetString("Exception_XmlIsNotAnOrganizationName", resourceCulture);

    static internal string Exception_XmlIsNotAnOrganizationUrl => ResourceManager.GetString("Exception_XmlIsNotAnOrganizationUrl", resourceCulture);

    static internal string Exception_XmlIsNotAnSingleSignOnService => ResourceManager.GetString("Exception_XmlIsNotAnSingleSignOnService", resourceCulture);

    static internal string Exception_XmlIsNotAnSpSsoDescriptor => ResourceManager.GetString("Exception_XmlIsNotAnSpSsoDescriptor", resourceCulture);

    static internal string Exception_XmlIsNotAOneTimeUse => ResourceManager.GetString("Exception_XmlIsNotAOneTimeUse", resourceCulture);

    static internal string Exception_XmlIsNotAPdpDescriptor => ResourceManager.GetString("Exception_XmlIsNotAPdpDescriptor", resourceCulture);

    static internal string Exception_XmlIsNotAProxyRestriction => ResourceManager.GetString("Exception_XmlIsNotAProxyRestriction", resourceCulture);

    static internal string Exception_XmlIsNotARequestedAttribute => ResourceManager.GetString("Exception_XmlIsNotARequestedAttribute", resourceCulture);

    static internal string Exception_XmlIsNotARespondWith => ResourceManager.GetString("Exception_XmlIsNotARespondWith", resourceCulture);

    static internal string Exception_XmlIsNotARoleDescriptor => ResourceManager.GetString("Exception_XmlIsNotARoleDescriptor", resourceCulture);

    static internal string Exception_XmlIsNotASaml20Assertion => ResourceManager.GetString("Exception_XmlIsNotASaml20Assertion", resourceCulture);

    static internal string Exception_XmlIsNotASamlResponse => ResourceManager.GetString("Exception_XmlIsNotASamlResponse", resourceCulture);

    static internal string Exception_XmlIsNotASamlv11RequestMessage => ResourceManager.GetString("Exception_XmlIsNotASamlv11RequestMessage", resourceCulture);

    static internal string Exception_XmlIsNotASamlv11ResponseMessage => ResourceManager.GetString("Exception_XmlIsNotASamlv11ResponseMessage", resourceCulture);

    static internal string Exception_XmlIsNotAScoping => ResourceManager.GetString("Exception_XmlIsNotAScoping", resourceCulture);

    static internal string Exception_XmlIsNotAServiceDescription => ResourceManager.GetString("Exception_XmlIsNotAServiceDescription", resourceCulture);

    static internal string Exception_XmlIsNotAServiceName => ResourceManager.GetString("Exception_XmlIsNotAServiceName", resourceCulture);

    static internal string Exception_XmlIsNotASessionIndex => ResourceManager.GetString("Exception_XmlIsNotASessionIndex", resourceCulture);

    static internal string Exception_XmlIsNotASingleLogoutService => ResourceManager.GetString("Exception_XmlIsNotASingleLogoutService", resourceCulture);

    static internal string Exception_XmlIsNotASoapMessage => ResourceManager.GetString("Exception_XmlIsNotASoapMessage", resourceCulture);

    static internal string Exception_XmlIsNotAStatus => ResourceManager.GetString("Exception_XmlIsNotAStatus", resourceCulture);

    static internal string Exception_XmlIsNotAStatusCode => ResourceManager.GetString("Exception_XmlIsNotAStatusCode", resourceCulture);

    static internal string Exception_XmlIsNotAStatusDetail => ResourceManager.GetString("Exception_XmlIsNotAStatusDetail", resourceCulture);

    static internal string Exception_XmlIsNotAStatusMessage => ResourceManager.GetString("Exception_XmlIsNotAStatusMessage", resourceCulture);

    static internal string Exception_XmlIsNotASubject => ResourceManager.GetString("Exception_XmlIsNotASubject", resourceCulture);

    static internal string Exception_XmlIsNotASubjectConfirmation => ResourceManager.GetString("Exception_XmlIsNotASubjectConfirmation", resourceCulture);

    static internal string Exception_XmlIsNotASubjectConfirmationData => ResourceManager.GetString("Exception_XmlIsNotASubjectConfirmationData", resourceCulture);

    static internal string Exception_XmlIsNotASubjectLocality => ResourceManager.GetString("Exception_XmlIsNotASubjectLocality", resourceCulture);

    static internal string Exception_XmlIsNotASubjectQuery => ResourceManager.GetString("Exception_XmlIsNotASubjectQuery", resourceCulture);

    static internal string Exception_XmlIsNotATerminate => ResourceManager.GetString("Exception_XmlIsNotATerminate", resourceCulture);

    static internal string Exception_XmlIsNotConditions => ResourceManager.GetString("Exception_XmlIsNotConditions", resourceCulture);

    static internal string Exception_XmlIsNotRequesterId => ResourceManager.GetString("Exception_XmlIsNotRequesterId", resourceCulture);
}

namespace Quatezo.Saml
{
    public abstract class SamlObject
    {
        internal XmlDocument ownerDocument;
        public abstract XmlElement GetXml(
            XmlDocument xmlDocument);

        protected SamlObject() : this(null)
        {
        }

        protected SamlObject(XmlElement element)
        {
            if (element != null)
            {
                ownerDocument = element.OwnerDocument;
            }
        }
    }
}
