using System;
using Quatezo.Saml.Binding;

namespace Quatezo.Saml1.Binding
{
    /// <summary>
    /// This class represents a SAML 1.0 artifact with a type code of 0x0001.
    /// </summary>
    public class Saml1ArtifactType0001 : SamlArtifact
    {
        /// <summary>
        /// Shared type code for every instance; it is passed to the base class, so altering the
        /// array would affect all artifacts of this type.
        /// </summary>
        private static readonly byte[] _TypeBytes = new byte[] { 0x00, 0x01 };
        private byte[] _assertionHandle;
        private byte[] _sourceId;
 
        /// <summary>
        /// Initializes a new instance of the <see cref="Saml1ArtifactType0001"/> class.
        /// </summary>
        public Saml1ArtifactType0001()
            : base(_TypeBytes)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Saml1ArtifactType0001"/> class.
        /// </summary>
        /// <param name="source">The source id.</param>
        /// <param name="handle">The handle.</param>
        public Saml1ArtifactType0001 (byte[] source, byte[] handle)
            : base(_TypeBytes)
        {
            SourceId = source;
            Handle = handle;
        }

        /// <summary>
        /// Creates an appropriate STCArtifact from its byte[] representation.
        /// </summary>
        /// <param name="artifact">Binary artifact content.</param>
        /// <returns>STC artifact representation of the given artifact.</returns>
        public static Saml1ArtifactType0001 Parse(byte[] artifact)
        {
            // 42 bytes = 2 type code + 20 source id + 20 assertion handle.
            if (artifact.Length != 42)
            {
                throw new ArgumentException(string.Format("Artifact length must be 42 bytes it was {0} bytes", artifact.Length), "artifact");
            }

            // Make sure we have the right type...
            byte[] typeCode = new byte[2]; // Default to all zeroes.
            typeCode[0] = artifact[0];
            typeCode[1] = artifact[1];

            if (!ByteArrays.AreEqual(typeCode, _TypeBytes))
            {
                throw new ArgumentException("Artifact is not of appropriate type.", "artifact");
            }

            var remaining = new byte[20];
            // Bytes 2..21 are the source id and bytes 22..41 the handle.
            Array.Copy(artifact, 2, remaining, 0, 20);

            var handle = new byte[20];
            Array.Copy(artifact, 22, handle, 0, 20);

            return (new Saml1ArtifactType0001(remaining, handle));
        }

        /// <summary>
        /// Gets or sets the source id.
        /// </summary>
        /// <value>The source id.</value>
        public byte[] SourceId
        {
            get
            {
                return (_sourceId);
            }
            set
            {
                // Only null is rejected here, yet RemainingArtifact copies exactly 20 bytes, so a
                // shorter source id makes serialization throw.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _sourceId = value;
            }
        }

        /// <summary>
        /// Assertion Handle (20 bytes)
        /// Gets or sets the id of the currrent assertion.
        /// </summary>
        /// <value>The id of the current assertion.</value>
        public byte[] Handle
        {
            get
            {
                return (_assertionHandle);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                else
                {
                    if (value.Length != 20)
                    {
                        throw new ArgumentException("Artifact assertion handle must be 20 bytes long", "value");
                    }
                }

                _assertionHandle = value;
            }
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
                // 40 bytes: source id in 0..19, handle in 20..39; the properties must be set
                // before this is read.
                var remaining = new byte[40];

                Array.Copy(SourceId, 0, remaining, 0, 20);
                Array.Copy(Handle, 0, remaining, 20, 20);

                return (remaining);
            }
        }
    }
}
