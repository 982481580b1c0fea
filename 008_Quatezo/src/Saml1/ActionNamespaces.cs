namespace Quatezo.Saml1
{
	/// <summary>
	/// Container class for SAML code strings.
	/// </summary>
	public static class ActionNamespaces
	{
		/// <summary>
		/// These URIs equal those in Quatezo.Saml2.SamlActionNamespace; change both classes
		/// together so they agree.
		/// </summary>
		public const string GetHeadPutPost = "urn:oasis:names:tc:SAML:1.0:action:ghpp";

        public const string ReadWriteEditDeleteControl = "urn:oasis:names:tc:SAML:1.0:action:rwedc";

        public const string ReadWriteEditDeleteControlwithNegation = "urn:oasis:names:tc:SAML:1.0:action:rwedc-negation";

        public const string UnixFilePermissions = "urn:oasis:names:tc:SAML:1.0:action:unix";
	}
}
