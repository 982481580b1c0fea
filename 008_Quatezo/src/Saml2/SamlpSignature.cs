/*
 * Implements the signing and parsing side of the HTTP redirect binding for SAML messages. When
 * sending, RedirectBindingComputeSignatureAndGeneratQueryString deflates and Base64-encodes the
 * message XML and adds RelayState. When a key is given, it also adds SigAlg and a Signature
 * computed over the encoded query string built so far. When receiving,
 * RedirectBindingParseQueryString reverses the encoding into an XmlElement and, only when a key is
 * supplied, checks that SigAlg matches the key type and verifies the signature over the rebuilt
 * name=value sequence. Only DSA and RSA crypto service provider keys with SHA-1 are handled; any
 * other key or algorithm ends in a SamlException.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Collections.Specialized;
	using System.Security.Cryptography;
	using System.Text;
	using System.Xml;
	using Quatezo.Diagnostics;
	using Quatezo.Saml;
	using Quatezo.Saml.Binding;

	internal static class SamlpSignature
	{
		private static string _RedirectBindingEncode(XmlElement message)
		{
			var outerXml = message.OuterXml;
			if (XTrace.HasListeners())
			{
				XTrace.WriteLine("SAML message to encode: " + outerXml);
			}
			// The message is UTF-8 encoded, compressed as raw DEFLATE with no zlib header, then
			// Base64 encoded; no URL encoding happens here.
			var bytes = Encoding.UTF8.GetBytes(outerXml);
			using (var stream = new System.IO.MemoryStream())
			{
				using (var stream2 = new System.IO.Compression.DeflateStream(stream, System.IO.Compression.CompressionMode.Compress))
				{
					stream2.Write(bytes, 0, bytes.Length);
				}
				// ToArray runs after the DeflateStream has been disposed, which flushes its final
				// block; read any earlier, the output would be incomplete.
				var str2 = Convert.ToBase64String(stream.ToArray());
				if (XTrace.HasListeners())
				{
					XTrace.WriteLine("Encoded message: " + str2);
				}
				return str2;
			}
		}

		private static byte[] _RedirectBindingSignData(AsymmetricAlgorithm key, byte[] dataToBeSigned)
		{
			try
			{
				if (XTrace.HasListeners())
				{
					XTrace.WriteLine("Data to generate signature: ", dataToBeSigned);
				}
				// DSA keys sign with the provider's default SHA-1 and RSA keys sign with SHA-1
				// explicitly. Any other key type reaches the catch below, so callers see
				// FailedToGenerateXmlSignature wrapping KeyTypeIsNotSupported.
				if (key is DSACryptoServiceProvider)
				{
					return ((DSACryptoServiceProvider)key).SignData(dataToBeSigned);
				}
				if (!(key is RSACryptoServiceProvider))
				{
					object[] args = { key.GetType().FullName };
					throw new SamlException(SamlExceptionStatus.KeyTypeIsNotSupported, args);
				}
				return ((RSACryptoServiceProvider)key).SignData(dataToBeSigned, new SHA1CryptoServiceProvider());
			}
			catch (Exception exception)
			{
				throw new SamlException(exception, SamlExceptionStatus.FailedToGenerateXmlSignature);
			}
		}

		public static NameValueCollection RedirectBindingComputeSignatureAndGeneratQueryString(string messageName, XmlElement message, string relayState, AsymmetricAlgorithm key)
		{
			// The order of parameters matters: the signed string is built from the collection as
			// it stands, with the message first, then RelayState when non-empty, then SigAlg.
			var queryString = new NameValueCollection();
			queryString.Add(messageName, _RedirectBindingEncode(message));
			if (!string.IsNullOrEmpty(relayState))
			{
				queryString.Add("RelayState", relayState);
			}
			// A null key yields an unsigned query string with neither SigAlg nor Signature.
			if (key != null)
			{
				string signatureAlgorithm;
				if (key is DSACryptoServiceProvider)
				{
					signatureAlgorithm = "http://www.w3.org/2000/09/xmldsig#dsa-sha1";
				}
				else
				{
					if (!(key is RSACryptoServiceProvider))
					{
						object[] args = { key.GetType().FullName };
						throw new SamlException(SamlExceptionStatus.KeyTypeIsNotSupported, args);
					}
					signatureAlgorithm = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
				}
				queryString.Add("SigAlg", signatureAlgorithm);
				// Signature is added only after signing, so it is never part of the signed data; a
				// receiver must rebuild exactly the same name=value sequence to verify it.
				var bytes = _RedirectBindingSignData(key, Encoding.UTF8.GetBytes(Utility.EncodeNameValuesIntoHttpQueryString(queryString)));
				queryString.Add("Signature", Convert.ToBase64String(bytes));
			}
			if (XTrace.HasListeners())
			{
				XTrace.WriteLine("HTTP redirect query string: " + queryString);
			}
			return queryString;
		}

		private static XmlElement _RedirectBindingParseMessage(string message)
		{
			if (XTrace.HasListeners())
			{
				XTrace.WriteLine("SAML message to decode: " + message);
			}
			byte[] buffer2;
			try
			{
				buffer2 = Convert.FromBase64String(message);
			}
			catch (Exception exception)
			{
				throw new SamlException(exception, SamlExceptionStatus.FailedToConvertHttpRedirectEncodedMessage);
			}
			// The inflated output is copied in 1024-byte chunks until Read returns 0, so messages
			// of any size are handled.
			var buffer = new byte[0x400];
			XmlElement documentElement;
			using (var stream = new System.IO.MemoryStream())
			{
				using (var stream2 = new System.IO.MemoryStream(buffer2))
				{
					using (var stream3 = new System.IO.Compression.DeflateStream(stream2, System.IO.Compression.CompressionMode.Decompress))
					{
						while (true)
						{
							var handle = stream3.Read(buffer, 0, buffer.Length);
							if (handle == 0)
							{
								break;
							}
							stream.Write(buffer, 0, handle);
						}
					}
					var bytes = stream.ToArray();
					var s = Encoding.UTF8.GetString(bytes);
					if (XTrace.HasListeners())
					{
						XTrace.WriteLine("Decoded SAML message: " + s);
					}
					// A null XmlResolver stops external resources and entities from being fetched
					// during loading; PreserveWhitespace keeps the text exactly as decoded.
					var document = new XmlDocument
					{
						PreserveWhitespace = true,
						XmlResolver = null
					};
					document.LoadXml(s);
					documentElement = document.DocumentElement;
				}
			}
			return documentElement;
		}

		/// <summary>
		/// Throws unless the SigAlg value and the key type agree: the DSA-SHA1 URI needs a DSA key,
		/// the RSA-SHA1 URI needs an RSA key, and an empty or any other value is rejected.
		/// </summary>
		private static void _RedirectBindingCheckSignatureAlgorithm(string signatureAlgorithm, AsymmetricAlgorithm key)
		{
			if (XTrace.HasListeners())
			{
				XTrace.WriteLine("CheckSignatureAlgorithm - Signature algorithm: " + signatureAlgorithm);
			}
			if (string.IsNullOrEmpty(signatureAlgorithm))
			{
				throw new SamlException(SamlExceptionStatus.MissingSignatureAlgorithm);
			}
			if (signatureAlgorithm == "http://www.w3.org/2000/09/xmldsig#dsa-sha1")
			{
				if (!(key is DSACryptoServiceProvider))
				{
					throw new SamlException(SamlExceptionStatus.KeyTypeDoesNotMatchTheSignatureAlgorithm);
				}
			}
			else
			{
				if (signatureAlgorithm != "http://www.w3.org/2000/09/xmldsig#rsa-sha1")
				{
					throw new SamlException(SamlExceptionStatus.SignatureAlgorithmIsNotSupported);
				}
				if (!(key is RSACryptoServiceProvider))
				{
					throw new SamlException("The key type does not match the signature algorithm");
				}
			}
		}

		private static bool _RedirectBindingVerifySignature(AsymmetricAlgorithm key, byte[] signedData, byte[] signature)
		{
			try
			{
				if (XTrace.HasListeners())
				{
					XTrace.WriteLine("RedirectBindingVerifySignature - Verifying signature");
					XTrace.WriteLine("Signed data:", signedData);
					XTrace.WriteLine("Signature:", signature);
				}
				bool flag;
				if (key is DSACryptoServiceProvider)
				{
					flag = ((DSACryptoServiceProvider)key).VerifyData(signedData, signature);
				}
				else
				{
					if (!(key is RSACryptoServiceProvider))
					{
						throw new SamlException(SamlExceptionStatus.KeyTypeIsNotSupported, key.GetType().FullName);
					}
					flag = ((RSACryptoServiceProvider)key).VerifyData(signedData, new SHA1CryptoServiceProvider(), signature);
				}
				if (XTrace.HasListeners())
				{
					XTrace.WriteLine("RedirectBindingVerifySignature - Signature verification result: " + flag);
				}
				return flag;
			}
			catch (SamlException)
			{
				// SamlExceptions, such as the unsupported-key one, pass through unchanged; only
				// other exceptions are wrapped as FailedToVerifyTheXmlSignature.
				throw;
			}
			catch (Exception exception)
			{
				throw new SamlException(exception, SamlExceptionStatus.FailedToVerifyTheXmlSignature);
			}
		}

		private static void _RedirectBindingCheckSignature(string queryString, string signature, string messageName, AsymmetricAlgorithm key)
		{
			byte[] buffer;
			try
			{
				buffer = Convert.FromBase64String(signature);
			}
			catch (Exception exception)
			{
				throw new SamlException(exception, SamlExceptionStatus.FailedToConvertHttpRedirectSignature);
			}
			// The raw query string is parsed again here instead of reusing the caller's
			// collection. The signed data is re-encoded from it in the fixed order message,
			// RelayState if present, then SigAlg, which matches how the sender built it.
			var queryString2 = Utility.ConvertHttpQueryStringToNameValueCollection(queryString, false);
			var queryString3 = new NameValueCollection();
			queryString3.Add(messageName, queryString2[messageName]);
			if (queryString2["RelayState"] != null)
			{
				queryString3.Add("RelayState", queryString2["RelayState"]);
			}
			queryString3.Add("SigAlg", queryString2["SigAlg"]);
			var str = Utility.EncodeNameValuesIntoHttpQueryString(queryString3, false);
			if (XTrace.HasListeners())
			{
				XTrace.WriteLine("CheckSignature - Signed data: " + str);
			}
			var bytes = Encoding.UTF8.GetBytes(str);
			// A false verification result becomes FailedToVerifyTheXmlSignature, so returning
			// normally from this method means the signature matched.
			if (!_RedirectBindingVerifySignature(key, bytes, buffer))
			{
				throw new SamlException(SamlExceptionStatus.FailedToVerifyTheXmlSignature);
			}
			XTrace.WriteLine("CheckSignature - HTTP redirect signature verified successfully.");
		}

		public static XmlElement RedirectBindingParseQueryString(string queryString, string messageName, AsymmetricAlgorithm key, out string relayState)
		{
			var collection = Utility.ConvertHttpQueryStringToNameValueCollection(queryString);
			var message = collection[messageName];
			if (string.IsNullOrEmpty(message))
			{
				object[] args = { messageName };
				throw new SamlException(SamlExceptionStatus.NoSamlMessageQueryStringParameter, args);
			}
			// The message is decoded and parsed before any signature check, so malformed content
			// fails first, even on signed requests.
			var document = _RedirectBindingParseMessage(message);
			var signature = collection["Signature"];
			if (XTrace.HasListeners())
			{
				XTrace.WriteLine("ParseQueryString - Signature: " + signature);
			}
			var flag = !string.IsNullOrEmpty(signature);
			// With a null key no signature is required or checked, even if one is present; with a
			// key, a missing signature is an error.
			if (key != null)
			{
				if (!flag)
				{
					throw new SamlException("The HTTP redirect query string is missing the signature");
				}
				_RedirectBindingCheckSignatureAlgorithm(collection["SigAlg"], key);
				_RedirectBindingCheckSignature(queryString, signature, messageName, key);
			}
			// relayState is taken from the same decoded collection and is set on every successful
			// return.
			relayState = collection["RelayState"];
			if (XTrace.HasListeners())
			{
				XTrace.WriteLine("ParseQueryString - Relay state: " + relayState);
			}
			return document;
		}
	}
}
