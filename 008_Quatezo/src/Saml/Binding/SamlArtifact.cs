using System;
using System.Security.Cryptography;
using System.Text;

namespace Quatezo.Saml.Binding
{
    /// <summary>
    /// All SAML Artifact Formats are required to include a required two byte TypeCode at the 
    /// begining of the artifact which indicates how to interpret the rest of the artifact.
    /// <para />
    /// This class represents this general artifact type.
    /// </summary>
    public abstract class SamlArtifact
    {
        private byte[] _typeCode;

        /// <summary>
        /// Gets the representation of the remaining bits of the artifact
        /// (irregardless of the version type.)
        /// </summary>
        /// <value>The representation of the remaining bits of the artifact.</value>
        public abstract byte[] RemainingArtifact { get; }

        protected SamlArtifact() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SamlArtifact"/> class.
        /// </summary>
        /// <param name="code">The code.</param>
        protected SamlArtifact(byte[] code)
        {
            if (code.Length != 2)
            {
                throw new ArgumentException("Type code was not 2-bytes in size", "code");
            }

            _typeCode = code;
        }

        /// <summary>
        /// Gets or sets the type code.
        /// </summary>
        /// <value>The type code.</value>
        public byte[] TypeCode
        {
            get { return _typeCode; }
            set { _typeCode = value; }
        }

        /// <summary>
        /// Return the byte array of the artifact representation.
        /// </summary>
        /// <returns></returns>
        public byte[] ToByteArray()
        {
            var remaingArtifact = RemainingArtifact;
            // The array is the 2-byte type code followed by the subclass bytes; a type 0x0001
            // artifact gives 2 + 40 = 42 bytes.
            var bytes = new byte[2 + remaingArtifact.Length];

            // Copy the two-byte type code in...
            Array.Copy(TypeCode, 0, bytes, 0, 2);
            // ... copy what's left of the artifact in...
            Array.Copy(remaingArtifact, 0, bytes, 2, remaingArtifact.Length);
            // ... and return to the caller.
            return (bytes);
        }

        /// <summary>
        /// Return this artifact in base 64 string representation.
        /// </summary>
        /// <returns></returns>
        public string ToBase64String()
        {
            return (Convert.ToBase64String(ToByteArray()));
        }

        /// <summary>
        /// Return this artifact in a hex string representation.
        /// </summary>
        /// <returns></returns>
        public string ToHexString()
        {
            return (Hex.ToString(ToByteArray()));
        }

        /// <summary>
        /// Returns this artifact back in Base64 string format.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return (ToBase64String());
        }

        /// <summary>
        /// Determines whether the specified object is an artifact with the same bytes.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Reference equality short-circuits; otherwise two artifacts match when their
            // serialized bytes match, regardless of subclass.
            if (obj == this)
                return true;

            SamlArtifact artifact = obj as SamlArtifact;

            if (artifact != null)
                return ByteArrays.AreEqual(artifact.ToByteArray(), this.ToByteArray());

            return false;
        }

        /// <summary>
        /// Each byte is weighted by 13 and summed, so equal byte arrays give equal hashes,
        /// consistent with Equals. The order of the bytes does not affect the result.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;

            byte[] bytes = this.ToByteArray();

            if (bytes != null)
            {
                unchecked
                {
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        int intValue = (int)bytes[i];
                        hashCode += 13 * intValue.GetHashCode();
                    }
                }
            }

            return hashCode;
        }

        public static bool operator ==(SamlArtifact left, SamlArtifact right)
        {
            // Both null compares equal, one null compares unequal; the casts to object avoid
            // recursing into this operator.
            if (((object)left == (object)null) && ((object)right == (object)null))
            {
                return true;
            }
            else if (((object)left == (object)null) || ((object)right == (object)null))
            {
                return false;
            }

            return ByteArrays.AreEqual(left.ToByteArray(), right.ToByteArray());
        }

        public static bool operator !=(SamlArtifact left, SamlArtifact right)
        {
            if (((object)left == (object)null) && ((object)right == (object)null))
            {
                return false;
            }
            else if (((object)left == (object)null) || ((object)right == (object)null))
            {
                return true;
            }

            return !ByteArrays.AreEqual(left.ToByteArray(), right.ToByteArray());
        }

        /// <summary>
        /// Gets the handle.
        /// </summary>
        /// <returns></returns>
        public static byte[] GetHandle()
        {
            // A Guid has 16 bytes, so the handle is those 16 bytes followed by 4 zero bytes to
            // reach 20.
            var remaining = new byte[20];
            var bytes = Guid.NewGuid().ToByteArray();

            var length = Math.Min(remaining.Length, bytes.Length);
            Array.Copy(bytes, 0, remaining, 0, length);

            Array.Clear(remaining, length, remaining.Length - length);

            return (remaining);
        }

        /// <summary>
        /// Gets the source id.
        /// </summary>
        /// <param name="identificationUrl">The identification URL.</param>
        /// <returns></returns>
        public static byte[] GetSourceId(string identificationUrl)
        {
            // The SHA-1 digest is 20 bytes, so the source id is the whole hash. A
            // null URL makes GetBytes throw.
            var remaining = new byte[20];
            var bytes = Encoding.UTF8.GetBytes(identificationUrl);
            bytes = SHA1.Create().ComputeHash(bytes);

            var length = Math.Min(remaining.Length, bytes.Length);
            Array.Copy(bytes, 0, remaining, 0, length);
            Array.Clear(remaining, length, remaining.Length - length);

            return (remaining);
        }
    }
}
