/*
 * Produces SAML message identifiers from cryptographic random bytes, rendered through Hex.ToString
 * after a leading underscore. RandomIdentifierGenerator uses the random bytes directly, so size
 * sets the byte count. SecureIdentifierGenerator hashes the random bytes and signs the hash with
 * an RSA key created in its constructor. Its output length therefore follows the RSA key size
 * rather than size.
 */
using System;
using System.Security.Cryptography;

namespace Quatezo.Saml
{
    /// <summary>
    /// A random identifier generator.
    /// </summary>
    public class RandomIdentifierGenerator : ISamlIdentifierGenerator
    {
        #region fields

        /// <summary>
        /// One generator is shared by every instance of the class.
        /// </summary>
        private static readonly RandomNumberGenerator Random = RandomNumberGenerator.Create();

        #endregion fields

        #region public methods

        /// <summary>
        /// Generates a random identifier.
        /// </summary>
        /// <returns>
        /// A random identifier.
        /// </returns>
        public string Generate()
        {
            // The default is 16 random bytes.
            return Generate(16);
        }

        /// <summary>
        /// Generates a random identifier.
        /// </summary>
        /// <param name="size">
        /// The desired size of the idenitfier.
        /// </param>
        /// <returns>
        /// The random identifier.
        /// </returns>
        public string Generate(
            int size)
        {
            var rawId = new byte[size];
            Random.GetBytes(rawId);
            // The leading underscore keeps the identifier from starting with a digit, which XML ID
            // values do not allow.
            return "_" + Hex.ToString(rawId);
        }

        #endregion public methods
    }

    /// <summary>
    /// A secure identifier generator.
    /// </summary>
    public class SecureIdentifierGenerator : ISamlIdentifierGenerator
    {
        #region fields

        private static readonly RandomNumberGenerator Random = RandomNumberGenerator.Create();
        private readonly RSAPKCS1SignatureFormatter m_Formatter;
        private readonly string m_Algorithm;

        #endregion fields

        #region constructors

        /// <summary>
        /// Initializes the SecureIdentifierGenerator class.
        /// </summary>
        /// <param name="algorithm">
        /// The algorithm to use when generating secure identifiers.
        /// </param>
        public SecureIdentifierGenerator(
            string algorithm)
        {
            // A new RSACryptoServiceProvider carries a fresh key pair, so each instance signs with
            // its own key; the same algorithm name is stored so that Generate creates the matching
            // hash.
            m_Formatter = new RSAPKCS1SignatureFormatter(new RSACryptoServiceProvider());
            m_Formatter.SetHashAlgorithm(algorithm);
            m_Algorithm = algorithm;
        }

        /// <summary>
        /// Initializes the SecureIdentifierGenerator class.
        /// </summary>
        public SecureIdentifierGenerator() : this("SHA1")
        {
        }

        #endregion constructors

        #region public methods

        /// <summary>
        /// Generates a secure identifier.
        /// </summary>
        /// <returns>
        /// A secure identifier.
        /// </returns>
        public string Generate()
        {
            return Generate(16);
        }

        /// <summary>
        /// Generates a secure identifier.
        /// </summary>
        /// <param name="size">
        /// The desired size of the secure idenitfier.
        /// </param>
        /// <returns>
        /// The secure identifier.
        /// </returns>
        public string Generate(
            int size)
        {
            var rawId = new byte[size];
            Random.GetBytes(rawId);
            // The random bytes are hashed with the configured algorithm and the hash is signed;
            // the signature replaces rawId, so a size of 16 or 64 gives the same output length,
            // one RSA block.
            rawId = m_Formatter.CreateSignature(HashAlgorithm.Create(m_Algorithm).ComputeHash(rawId));
            return "_" + Hex.ToString(rawId);
        }

        #endregion public methods
    }
}
