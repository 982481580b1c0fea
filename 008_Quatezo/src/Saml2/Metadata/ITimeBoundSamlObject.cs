using System;

namespace Quatezo.Saml2.Metadata
{
    /// <summary>
    /// Assign ValidUntil in UTC; a local-time value shifts the expiry by the time zone offset.
    /// </summary>
    public interface ITimeBoundSamlObject
    {
        /// <summary>The expiration time of the XML element containing this attribute in UTC.</summary>
        DateTime ValidUntil { get; set; }

        /// <summary>Checks the expiration time of this object to determine if it is valid</summary>
        /// <returns>true if the object is still valid; otherwise, false.</returns>
        bool IsTimeValid();
    }
}
