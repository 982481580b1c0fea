/*
 * Adds a two-byte endpoint index to the SAML artifact base class; only the property setter
 * enforces that length, while the constructor stores its argument as given.
 */
using Quatezo.Saml;
using Quatezo.Saml.Binding;

namespace Quatezo.Saml2.Binding
{
	public abstract class Saml2Artifact : SamlArtifact
	{
		private byte[] _endpointIndex;

		protected Saml2Artifact(byte[] type, byte[] index)
			: base(type)
		{
			_endpointIndex = index;
		}

		public byte[] EndpointIndex
		{
			get
			{
				return _endpointIndex;
			}
			set
			{
				if (value.Length != 2)
				{
					throw new SamlException(SamlExceptionStatus.ArtifactEndPointIndexLengthIsInvalid);
				}
				_endpointIndex = value;
			}
		}
	}
}
