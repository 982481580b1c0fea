/*
 * Lists the reasons a license check can fail, from an unreadable or unsigned key to an expired
 * license.
 */
namespace Quatezo.Licensing.Saml
{
    /// <summary>
    /// The status of a license exception.
    /// </summary>
    public enum UltimateLicenseExceptionStatus
    {
        UnableToValidate = 0,
        KeyNotSigned = 1,
        InvalidKey = 2,
        UnableToRead = 3,
        InvalidDate = 4,
        LicenseExpired = 5,
    }
}
