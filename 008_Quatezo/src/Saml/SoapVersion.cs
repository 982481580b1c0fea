/*
 * Names the two SOAP versions, 1.1 and 1.2, as enum values.
 */
namespace Quatezo.Saml
{
    public enum SoapVersion
    {
		Soapv11,
		Soapv12
    }
}
