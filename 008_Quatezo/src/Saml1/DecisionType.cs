/*
 * Lists the three outcomes an authorization decision can take.
 */
namespace Quatezo.Saml1
{
    public enum DecisionType
    {
        Permit,

        Deny,

        Indeterminate
    }
}
