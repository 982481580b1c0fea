/*
 * Defines a serializable exception for license-key failures that carries a status value. The
 * status-based constructors turn a status into a fixed user-facing message through
 * GetErrorMessage. Serialization writes the status as an int under the key "Status", and the
 * protected constructor reads that same key back, so the two names must stay matched.
 */
using System;
using System.Runtime.Serialization;

namespace Quatezo.Licensing.Saml
{
	[Serializable]
	public class UltimateLicenseException : Exception, ISerializable
	{
		internal const string ASSEMBLY = "UltimateSaml";

		private UltimateLicenseExceptionStatus status;

		/// <summary>
		/// The parameterless form chains to the status constructor with InvalidKey, so it gets the
		/// invalid-key message.
		/// </summary>
		public UltimateLicenseException() : this (UltimateLicenseExceptionStatus.InvalidKey)
		{
		}

		public UltimateLicenseException(string message) : base(message)
		{
		}

		/// <summary>
		/// Formatters call this constructor to rebuild the exception; the base call restores the
		/// message and inner exception before the status is read.
		/// </summary>
		protected UltimateLicenseException(SerializationInfo info, StreamingContext context) : base(info, context) 
		{
			if (info == null) 
			{
				throw (new ArgumentNullException("info"));
			}
			
			// Casts the stored int back to the enum; if the "Status" entry is missing, GetInt32
			// throws.
			this.status = (UltimateLicenseExceptionStatus) info.GetInt32("Status");
		}

		public UltimateLicenseException(string message, Exception innerException) : base(message, innerException)
		{
		}

		internal UltimateLicenseException(UltimateLicenseExceptionStatus status) : base(GetErrorMessage(status))
		{
		}

		internal UltimateLicenseException(UltimateLicenseExceptionStatus status, System.Exception innerException) : base(GetErrorMessage(status), innerException)
		{
		}

		/// <summary>
		/// Any status without its own case, including an enum value with no name, falls to the
		/// generic "cannot be validated" message.
		/// </summary>
		private static string GetErrorMessage(UltimateLicenseExceptionStatus status)
		{
			switch (status)
			{
				case UltimateLicenseExceptionStatus.KeyNotSigned:
					return "The license key is not signed. Please contact Quatezo Sales Team at sales@vendor.example.";
				case UltimateLicenseExceptionStatus.InvalidKey :
					return "The license key is invalid or has been deactivated. Please contact Quatezo Sales Team at sales@vendor.example.";
				case UltimateLicenseExceptionStatus.UnableToRead :
					return "The license key cannot be read. Please contact Quatezo Sales Team at sales@vendor.example.";
				case UltimateLicenseExceptionStatus.InvalidDate :
					return "Invalid trial period. Please contact Quatezo Sales Team at sales@vendor.example.";
                case UltimateLicenseExceptionStatus.LicenseExpired:
					return "Your trial UltimateSaml is expired. Please contact Quatezo Sales Team at sales@vendor.example.";
				default:
					return "The license key cannot be validated. Please contact Quatezo Sales Team at sales@vendor.example.";
			}
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw (new ArgumentNullException("info"));
			}
			
			// Base data goes in first, then the status as a plain int so it reads back with
			// GetInt32.
			base.GetObjectData(info,context);
			info.AddValue("Status", (int)this.status, typeof(int));
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Forwards to the override so both call paths write the same entries.
			GetObjectData(info, context);
		}

		/// <summary>
		/// The value held here is what GetObjectData writes.
		/// </summary>
		public UltimateLicenseExceptionStatus Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}
	}
}
