/*
 * Wraps an entity ID string and rejects values over MaxLength characters when it is constructed.
 */
using System;



namespace Quatezo.Saml2.Metadata
{
    public class EntityIdType
    {
        public const int MaxLength = 1024;
        private string uri;
        public EntityIdType()
        {
        }
        public EntityIdType(string uri)
        {
            // Null and empty values are accepted. The Uri setter below stores any length without
            // this check.
            if (!string.IsNullOrEmpty(uri) && uri.Length > MaxLength)
            {
                throw new Quatezo.Saml.SamlException(Quatezo.Saml.SamlExceptionStatus.EntityIdUriIsTooLong);
            }
            this.uri = uri;
        }
        public override string ToString()
        {
            // Returns null when no URI was given.
            return this.uri;
        }
        public string Uri { get { return this.uri; } set { this.uri = value; } }
    }
}
