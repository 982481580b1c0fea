namespace Quatezo.Saml2.Metadata
{
    /// <summary>
    /// Metadata elements with a cache duration expose it through this single property.
    /// </summary>
    public interface ICacheableSamlObject
    {
        /// <summary>The duration to cache this metadata</summary>
        Duration CacheDuration { get; set; }
    }
}
