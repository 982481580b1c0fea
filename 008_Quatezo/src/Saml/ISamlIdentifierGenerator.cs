namespace Quatezo.Saml
{
    /// <summary>
    /// A generator of SAML identifiers.
    /// </summary>
    public interface ISamlIdentifierGenerator
    {
        /// <summary>
        /// Generates an identifier.
        /// </summary>
        /// <returns>
        /// An identifier.
        /// </returns>
        string Generate();

        /// <summary>
        /// Generates an identifier.
        /// </summary>
        /// <param name="size">
        /// The desired size of the identifier.
        /// </param>
        /// <returns>
        /// The identifier.
        /// </returns>
        string Generate(
            int size);
    }
}
