namespace Quatezo.Saml2
{
	/// <summary> The SAML 2.0 namespace URIs and the name of the ID attribute. </summary>
	internal static class Saml20Constants
	{
		/// <summary> The SAML 2.0 assertion namespace. </summary>
		public const string ASSERTION = "urn:oasis:names:tc:SAML:2.0:assertion";

		/// <summary> The SAML 2.0 protocol namespace. </summary>
		public const string PROTOCOL = "urn:oasis:names:tc:SAML:2.0:protocol";

		/// <summary> The name of the ID attribute of SAML 2.0 elements. </summary>
		public const string ID = "ID";
	}
}
