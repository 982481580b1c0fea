using System;
using System.Text;
using Quatezo.Saml;
using Quatezo.Saml.Binding;

namespace Quatezo.Saml1.Binding
{
    /// <summary>
    /// This class represents a SAML 1.0 artifact with a type code of 0x0002.
    /// </summary>
    public class Saml1ArtifactType0002 : SamlArtifact
    {
        private byte[] _assertionHandle;
        private string _sourceLocation;

        /// <summary>
        /// This field is public and writable, so reassigning it changes the type code used by later
        /// instances and by Parse.
        /// </summary>
        public static byte[] SamlTypeCode = new byte[] { 0x00, 0x02 };

        /// <summary>
        /// Initializes a new instance of the <see cref="Saml1ArtifactType0002"/> class.
        /// </summary>
        public Saml1ArtifactType0002()
            : base(SamlTypeCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Saml1ArtifactType0002"/> class.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="location">The location.</param>
        public Saml1ArtifactType0002(byte[] handle, string location)
            : base(SamlTypeCode)
        {
            AssertionHandle = handle;
            SourceLocation = location;
        }

        /// <summary>
        /// Creates an appropriate STCArtifact from its byte[] representation.
        /// </summary>
        /// <param name="artifact">Binary artifact content.</param>
        /// <returns>STC artifact representation of the given artifact.</returns>
        public static Saml1ArtifactType0002 Parse(byte[] artifact)
        {
            // Make sure we have the right type...
            byte[] typeCode = new byte[2]; // Default to all zeroes.
            // No length check precedes these reads: arrays shorter than 22 bytes throw from
            // indexing or Array.Copy.
            typeCode[0] = artifact[0];
            typeCode[1] = artifact[1];

            if (!ByteArrays.AreEqual(typeCode, SamlTypeCode))
            {
                throw new ArgumentException("Artifact is not of appropriate type.", "artifact");
            }

            var remaining = new byte[20];
            Array.Copy(artifact, 2, remaining, 0, 20);

            // Everything after the 20-byte handle is the UTF-8 source location; a 22-byte artifact
            // yields an empty location.
            int locLength = artifact.Length - 22;
            var sourceLocation = new byte[locLength];
            Array.Copy(artifact, 22, sourceLocation, 0, locLength);

            return (new Saml1ArtifactType0002(remaining, Encoding.UTF8.GetString(sourceLocation)));
        }

        public byte[] AssertionHandle
        {
            get { return _assertionHandle; }
            set
            {
                // A null value throws NullReferenceException here rather than an argument
                // exception.
                if (value.Length != 20)
                {
                    throw new SamlException(SamlExceptionStatus.AssertionHandleLengthIsInvalid);
                }
                _assertionHandle = value;
            }
        }


        public string SourceLocation
        {
            get { return _sourceLocation; }
            set { _sourceLocation = value; }
        }

        /// <summary>
        /// Gets the representation of the remaining bits of the artifact
        /// (irregardless of the version type.)
        /// </summary>
        /// <value>The representation of the remaining bits of the artifact.</value>
        public override byte[] RemainingArtifact
        {
            get
            {
                // A null SourceLocation makes GetBytes throw, so it must be set before
                // serializing.
                var sourceLocation = Encoding.UTF8.GetBytes(SourceLocation);
                var remaining = new byte[20 + sourceLocation.Length];

                Array.Copy(AssertionHandle, 0, remaining, 0, 20);
                Array.Copy(sourceLocation, 0, remaining, 20, sourceLocation.Length);

                return (remaining);
            }
        }
    }
}
