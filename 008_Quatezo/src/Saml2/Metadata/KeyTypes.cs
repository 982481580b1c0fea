namespace Quatezo.Saml2.Metadata
{
    /// <summary>
    /// Values are lowercase; keep this case when comparing key use strings.
    /// </summary>
    public static class KeyTypes
    {
        /// <summary>
        /// Key will be used for encryption
        /// </summary>
        public const string Encryption = "encryption";

        /// <summary>
        /// Key will be used for signing
        /// </summary>
        public const string Signing = "signing";
    }
}
