/*
 * Holds the message texts for artifact validation failures; the length message takes the actual
 * byte count as its {0} format argument.
 */
namespace Quatezo.Saml.Binding
{
    internal static class ArtifactMessages
    {
        public const string TypeCodeSizeInvalid = "Type code was not 2-bytes in size";
        public const string ArtifactLengthInvalid = "Artifact length must be 42 bytes it was {0} bytes";
        public const string ArtifactTypeInvalid = "Artifact is not of appropriate type.";
        public const string SourceIdSizeInvalid = "Artifact source ID must be 20 bytes long";
        public const string AssertionHandleSizeInvalid = "Artifact assertion handle must be 20 bytes long";
    }
}
