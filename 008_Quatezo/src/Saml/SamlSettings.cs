namespace Quatezo.Saml
{
    /// <summary>
    /// Represents SAML settings.
    /// </summary>
    public static class SamlSettings
    {
        /// <summary>
        /// Represents the IdentifierGenerator.
        /// </summary>
        public static ISamlIdentifierGenerator IdentifierGenerator = new RandomIdentifierGenerator();

        /// <summary>
        /// Represents the CacheProvider.
        /// </summary>
        public static ISamlCacheProvider CacheProvider = new HttpCacheProvider();
    }
}
