/*
 * Collects helpers shared by the SAML code: tracing, XML Encryption of elements with an
 * RSA-wrapped symmetric key, lookup of XML signature elements, Base64 conversion of XML, SAML
 * boolean and date text, and building, parsing and redirecting with HTTP query strings. EncryptXml
 * and DecryptXml both rely on CreateSymmetricAlgorithm to map an XML Encryption method URI to a
 * cipher and key size. Every XML document they load has no resolver and keeps whitespace. Failures
 * in the crypto and Base64 paths are rethrown as SamlException, with the original exception as the
 * inner exception.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Quatezo.Diagnostics;

namespace Quatezo.Saml
{
    /// <summary>
    /// A utility class containing SAML helpers.
    /// </summary>
    internal static class Utility
    {
        #region public functions

        /// <summary>
        /// Writes a string to the trace.
        /// </summary>
        /// <param name="message">
        /// The str to trace.
        /// </param>
        public static void Trace(string message)
        {
            // Every overload writes at verbose level under the SAML category; callers that build
            // strings first check XTrace.HasListeners, so nothing is formatted when no one is
            // listening.
            XTrace.WriteLine(null, "SAML", TraceEventType.Verbose, 0, message, "SAML");
        }

        /// <summary>
        /// Writes a string and a buffer to the trace.
        /// </summary>
        /// <param name="message">
        /// The str to trace.
        /// </param>
        /// <param name="buffer">
        /// The buffer to trace.
        /// </param>
        public static void Trace(string message, byte[] buffer)
        {
            // The whole buffer is traced; a null buffer throws when its Length is read.
            XTrace.WriteLine(null, "SAML", TraceEventType.Verbose, 0, message, "SAML", buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Writes a formatted string to the trace.
        /// </summary>
        /// <param name="format">
        /// The str format.
        /// </param>
        /// <param name="arguments">
        /// The arguments for the formatted string.
        /// </param>
        public static void Trace(string format, params string[] arguments)
        {
            // The cast passes the strings as the object array that XTrace.WriteLine formats, not
            // as one object argument.
            XTrace.WriteLine(null, "SAML", TraceEventType.Verbose, "SAML", 0, format, (object[])arguments);
        }

        /// <summary>
        /// Returns the appropriate symmetric key decryption algorithm for the encrypted XML data.
        /// </summary>
        /// <param name="fromAlgorithm">
        /// The encryption method.
        /// </param>
        /// <param name="symmetricKey">
        /// The symmetric key.
        /// </param>
        /// <returns>
        /// The appropriate symmetric key algorithm.
        /// </returns>
        private static SymmetricAlgorithm CreateSymmetricAlgorithm(
            EncryptionMethod fromAlgorithm,
            byte[] symmetricKey)
        {
            // A cipher cannot be chosen without a method, so a missing one is rejected before
            // anything is traced.
            if (fromAlgorithm == null)
            {
                throw new SamlException(SamlExceptionStatus.NoDataEncryptionMethodHasBeenSpecified);
            }

            if (XTrace.HasListeners())
            {
                Trace("Creating symmetric key of type: " + fromAlgorithm.KeyAlgorithm);
                if (symmetricKey != null)
                {
                    Trace("Number of symmetric key bytes: " + symmetricKey.Length);
                }
            }

            SymmetricAlgorithm algorithm;
            // Each XML Encryption URI maps to one cipher and key size, and the data encryption and
            // key wrap URIs of the same cipher are treated alike. Rijndael with a 128, 192 or 256
            // bit key serves the AES methods, and TripleDES takes 192 bits.
            switch (fromAlgorithm.KeyAlgorithm)
            {
                case EncryptedXml.XmlEncTripleDESUrl:
                case EncryptedXml.XmlEncTripleDESKeyWrapUrl:
                    algorithm = TripleDES.Create();
                    algorithm.KeySize = 192;

                    break;

                case EncryptedXml.XmlEncAES128Url:
                case EncryptedXml.XmlEncAES128KeyWrapUrl:
                    algorithm = Rijndael.Create();
                    algorithm.KeySize = 128;

                    break;

                case EncryptedXml.XmlEncAES192Url:
                case EncryptedXml.XmlEncAES192KeyWrapUrl:
                    algorithm = Rijndael.Create();
                    algorithm.KeySize = 192;
                    break;

                case EncryptedXml.XmlEncAES256Url:
                case EncryptedXml.XmlEncAES256KeyWrapUrl:
                    algorithm = Rijndael.Create();
                    algorithm.KeySize = 256;
                    break;

                default:
                    // Any other method URI fails here, and the URI is carried in the exception.
                    throw new SamlException(SamlExceptionStatus.UnsupportedDataEncryptionMethod, fromAlgorithm.KeyAlgorithm);
            }

            // With a null key the algorithm keeps the random key it generates itself, which is how
            // EncryptXml gets a fresh content key.
            if (symmetricKey != null)
            {
                // Key bytes are converted to bits for the check: a 16-byte key gives 128 and fits
                // the AES-128 methods, while 24 bytes against an AES-256 method gives 192 against
                // 256 and throws.
                int symmetricKeySize = symmetricKey.Length * 8;
                if (symmetricKeySize != algorithm.KeySize)
                {
                    throw new SamlException(SamlExceptionStatus.KeySizeDoesNotMatchTheKeyAlgorithm, symmetricKeySize, fromAlgorithm.KeyAlgorithm);
                }

                algorithm.Key = symmetricKey;
            }

            return algorithm;
        }

        /// <summary>
        /// Decrypts XML.
        /// </summary>
        /// <param name="xml">
        /// The encrypted XML.
        /// </param>
        /// <param name="encryptedKey">
        /// The encrypted key.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="fromAlgorithm">
        /// The encryption method.
        /// </param>
        /// <returns>
        /// The unencrypted XML.
        /// </returns>
        public static XmlElement DecryptXml(
            XmlElement xml,
            EncryptedKey encryptedKey,
            AsymmetricAlgorithm key,
            EncryptionMethod fromAlgorithm)
        {
            XmlElement returnValue;
            try
            {
                if (XTrace.HasListeners())
                {
                    Trace("XML to decrypt: " + xml.OuterXml);
                }

                // LoadXml parses the EncryptedData element, including its KeyInfo and CipherData,
                // and the steps below work on the parsed object.
                var encryptedData = new EncryptedData();
                encryptedData.LoadXml(xml);

                byte[] bytes = null;
                // With no separate key supplied, the content key must be inside the EncryptedData
                // as an EncryptedKey clause; only the first such clause is used.
                if (encryptedKey == null)
                {
                    IEnumerator keyInfoEncryptedKeyEnumerator = encryptedData.KeyInfo.GetEnumerator(typeof(KeyInfoEncryptedKey));
                    if (!keyInfoEncryptedKeyEnumerator.MoveNext())
                    {
                        throw new SamlException(SamlExceptionStatus.EncryptedDataDoesNotContainAnyEncryptedKeyInfo);
                    }

                    var keyInfoEncryptedKey = (KeyInfoEncryptedKey)keyInfoEncryptedKeyEnumerator.Current;
                    // The RSA padding comes from the EncryptedKey's own method, either PKCS #1
                    // v1.5 or OAEP, and any other key method throws with its URI.
                    switch (keyInfoEncryptedKey.EncryptedKey.EncryptionMethod.KeyAlgorithm)
                    {
                        case EncryptedXml.XmlEncRSA15Url:
                            bytes = new RSAPKCS1KeyExchangeDeformatter(key).DecryptKeyExchange(keyInfoEncryptedKey.EncryptedKey.CipherData.CipherValue);
                            break;

                        case EncryptedXml.XmlEncRSAOAEPUrl:
                            var formatter = new RSAOAEPKeyExchangeDeformatter(key);
                            bytes = formatter.DecryptKeyExchange(keyInfoEncryptedKey.EncryptedKey.CipherData.CipherValue);
                            break;

                        default:
                            throw new SamlException(SamlExceptionStatus.UnsupportedKeyEncryptionMethod, keyInfoEncryptedKey.EncryptedKey.EncryptionMethod.KeyAlgorithm);
                    }
                }
                else
                {
                    // A key passed in by the caller is always unwrapped with PKCS #1 v1.5; its own
                    // EncryptionMethod is not read.
                    var rsaDeformatter = new RSAPKCS1KeyExchangeDeformatter(key);
                    bytes = rsaDeformatter.DecryptKeyExchange(encryptedKey.CipherData.CipherValue);
                }

                // The caller's method takes priority; otherwise the method stated in the
                // EncryptedData picks the cipher.
                if (fromAlgorithm == null)
                {
                    fromAlgorithm = encryptedData.EncryptionMethod;
                }

                // The unwrapped key bytes also set the expected key size, so a key that does not
                // match the method throws inside CreateSymmetricAlgorithm.
                SymmetricAlgorithm symmetricAlgorithm = CreateSymmetricAlgorithm(fromAlgorithm, bytes);
                byte[] buffer = new EncryptedXml().DecryptData(encryptedData, symmetricAlgorithm);
                // The decrypted bytes are read as UTF-8 whatever encoding the plaintext declares.
                string xmlString = Encoding.UTF8.GetString(buffer);
                if (XTrace.HasListeners())
                {
                    Trace("Decrypted XML: " + xmlString);
                }

                // A null XmlResolver stops the parser from fetching external resources, and
                // whitespace is kept so the decrypted markup loads unchanged. The result is the
                // root of a new document, not a node in the input document.
                var decryptedXmlDoc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
                decryptedXmlDoc.LoadXml(xmlString);
                returnValue = decryptedXmlDoc.DocumentElement;
            }
            catch (Exception exception)
            {
                // Every failure, including the SamlExceptions thrown above, is wrapped as
                // FailedToDecryptXml, so callers see one status with the cause as the inner
                // exception.
                throw new SamlException(exception, SamlExceptionStatus.FailedToDecryptXml);
            }

            return returnValue;
        }

        /// <summary>
        /// Decrypts XML.
        /// </summary>
        /// <param name="xml">
        /// The xml to decrypt.
        /// </param>
        /// <param name="certificate">
        /// The X509 certificate.
        /// </param>
        /// <param name="fromAlgorithm">
        /// The encryption method.
        /// </param>
        /// <returns>
        /// The unencrypted XML.
        /// </returns>
        public static XmlElement DecryptXml(
            XmlElement xml,
            X509Certificate2 certificate,
            EncryptionMethod fromAlgorithm)
        {
            // Decryption needs the private key, so a certificate with only a public key is
            // rejected here instead of failing inside the RSA code.
            if (certificate.PrivateKey == null)
            {
                throw new SamlException(SamlExceptionStatus.X509CertificateDoesNotContainAPrivateKey);
            }

            // Passing no EncryptedKey makes DecryptXml read the wrapped key from the EncryptedData
            // itself.
            return DecryptXml(xml, null, certificate.PrivateKey, fromAlgorithm);
        }

        /// <summary>
        /// Encrypts XML.
        /// </summary>
        /// <param name="xml">
        /// The xml to encrypt.
        /// </param>
        /// <param name="certificate">
        /// The X509 certificate.
        /// </param>
        /// <param name="fromAlgorithm">
        /// The encryption method.
        /// </param>
        /// <returns>
        /// The encrypted XML.
        /// </returns>
        public static XmlElement EncryptXml(
            XmlElement xml,
            X509Certificate2 certificate,
            EncryptionMethod fromAlgorithm)
        {
            XmlElement returnValue;
            try
            {
                if (XTrace.HasListeners())
                {
                    Trace("XML to encrypt: " + xml.OuterXml);
                }

                // Type Element marks the whole element, tags included, as encrypted, which matches
                // the false content flag passed to EncryptData below.
                var encryptedData = new EncryptedData { Type = EncryptedXml.XmlEncElementUrl, EncryptionMethod = fromAlgorithm };
                // The key is wrapped with RSA PKCS #1 v1.5; this URI must stay in step with the
                // false useOAEP argument to EncryptKey, because DecryptXml picks the padding from
                // it.
                var encryptedKey = new EncryptedKey { EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSA15Url) };
                // The certificate's X509 data is placed in the EncryptedKey so the recipient can
                // tell which certificate's private key unwraps it.
                encryptedKey.KeyInfo.AddClause(new KeyInfoX509Data(certificate));
                // A null key makes the algorithm create a fresh random content key for this one
                // message; a null fromAlgorithm throws here and surfaces as FailedToEncryptXml.
                SymmetricAlgorithm symmetricAlgorithm = CreateSymmetricAlgorithm(fromAlgorithm, null);
                // The public key is cast to RSA, so a certificate with a non-RSA key fails at this
                // point.
                encryptedKey.CipherData.CipherValue = EncryptedXml.EncryptKey(symmetricAlgorithm.Key
                                                                              , (RSA)certificate.PublicKey.Key, false);
                var keyInfoEncryptedKey = new KeyInfoEncryptedKey(encryptedKey);
                // Nesting the EncryptedKey in the EncryptedData's KeyInfo gives the single
                // self-contained element that DecryptXml expects when it is given no separate key.
                encryptedData.KeyInfo.AddClause(keyInfoEncryptedKey);

                var encryptedXml = new EncryptedXml();
                encryptedData.CipherData.CipherValue = encryptedXml.EncryptData(xml, symmetricAlgorithm, false);

                // The input element is not replaced or modified; putting the returned
                // EncryptedData element in its place is up to the caller.
                XmlElement encryptedDataXml = encryptedData.GetXml();

                if (XTrace.HasListeners())
                {
                    Trace("Encrypted XML: " + encryptedDataXml.OuterXml);
                }

                returnValue = encryptedDataXml;
            }
            catch (Exception exception)
            {
                throw new SamlException(exception, SamlExceptionStatus.FailedToEncryptXml);
            }

            return returnValue;
        }

        /// <summary>
        /// Finds the KeyInfo element of the signature in an XML element.
        /// </summary>
        /// <param name="xmlElement">
        /// The XML element to search.
        /// </param>
        /// <returns>
        /// The KeyInfo element.
        /// </returns>
        public static XmlElement FindKeyInfoElement(
            XmlElement xmlElement)
        {
            XmlElement returnValue;
            XmlElement signatureElement = FindSignatureElement(xmlElement);
            if (signatureElement == null)
            {
                returnValue = null;
            }
            else
            {
                // Only a Signature that is a direct child of xmlElement, and a KeyInfo directly
                // under that Signature, are found, both in the XML Signature namespace; null is
                // returned if either is missing.
                returnValue = (XmlElement)signatureElement.SelectSingleNode("*[local-name(.) = 'KeyInfo' and namespace-uri(.) = 'http://www.w3.org/2000/09/xmldsig#']");
            }

            return returnValue;
        }

        /// <summary>
        /// Find the signature element in an XML element.
        /// </summary>
        /// <param name="xmlElement">
        /// The XML element to search.
        /// </param>
        /// <returns>
        /// The signature element.
        /// </returns>
        public static XmlElement FindSignatureElement(
            XmlElement xmlElement)
        {
            // The XPath searches immediate children only, so a signature nested deeper, for
            // example on an embedded element, is not returned; matching by namespace URI accepts
            // any prefix.
            return (XmlElement)xmlElement.SelectSingleNode("*[local-name(.) = 'Signature' and namespace-uri(.) = 'http://www.w3.org/2000/09/xmldsig#']");
        }

        /// <summary>
        /// Base 64 decodes an XML element encoded using BASE64 encoding.
        /// </summary>
        /// <param name="base64EncodedXmlString">
        /// The BASE64 encoded XML str.
        /// </param>
        /// <returns>
        /// The decoded XML element.
        /// </returns>
        public static XmlElement Base64Decode(
            string base64EncodedXmlString)
        {
            // UTF-8 is the default encoding for the XML text inside the Base64.
            return Base64Decode(base64EncodedXmlString, Encoding.UTF8);
        }

        /// <summary>
        /// Base 64 decodes an XML element encoded using BASE64 encoding.
        /// </summary>
        /// <param name="base64EncodedXmlString">
        /// The BASE64 encoded XML str.
        /// </param>
        /// <param name="encoding">
        /// The str encoding.
        /// </param>
        /// <returns>
        /// The decoded XML element.
        /// </returns>
        public static XmlElement Base64Decode(
            string base64EncodedXmlString,
            Encoding encoding)
        {
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }

            XmlElement returnValue;
            try
            {
                var doc = new XmlDocument();
                doc.PreserveWhitespace = true;
                // With no resolver, external DTDs and entities are not fetched during parsing.
                doc.XmlResolver = null;
                // The Base64 is decoded first, then the bytes become text with the given encoding,
                // then XML; an error at any stage, whether bad Base64 or malformed XML, becomes
                // FailedToConvertFromBase64String.
                doc.LoadXml(encoding.GetString(Convert.FromBase64String(base64EncodedXmlString)));
                returnValue = doc.DocumentElement;
            }
            catch (Exception exception)
            {
                throw new SamlException(exception, SamlExceptionStatus.FailedToConvertFromBase64String);
            }

            return returnValue;
        }

        /// <summary>
        /// Converts an XML element to a BASE64 encoded str.
        /// </summary>
        /// <param name="xmlElement">
        /// The XML element to encode.
        /// </param>
        /// <returns>
        /// The encoded XML.
        /// </returns>
        public static string Base64Encode(
            XmlElement xmlElement)
        {
            return Base64Encode(xmlElement, Encoding.UTF8);
        }

        /// <summary>
        /// Converts an XML element to a BASE64 encoded str.
        /// </summary>
        /// <param name="xmlElement">
        /// The XML element to encode.
        /// </param>
        /// <param name="encoding">
        /// The str encoding.
        /// </param>
        /// <returns>
        /// The encoded XML.
        /// </returns>
        public static string Base64Encode(
            XmlElement xmlElement,
            Encoding encoding)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }

            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }

            try
            {
                // OuterXml includes the element's own tags, so Base64Decode on the result gives
                // back an equivalent element.
                return Convert.ToBase64String(encoding.GetBytes(xmlElement.OuterXml));
            }
            catch (Exception exception)
            {
                throw new SamlException(exception, SamlExceptionStatus.FailedToConvertFromBase64String);
            }
        }

        /// <summary>
        /// Converts a str to a Boolean.
        /// </summary>
        /// <param name="from">
        /// The str to convert.
        /// </param>
        /// <returns>
        /// The Boolean representation of the str.
        /// </returns>
        public static Boolean FromString(string from)
        {
            bool returnValue;
            // bool.TryParse accepts true and false in any letter case with surrounding whitespace,
            // and 0 and 1 are then checked exactly. For example, "TRUE" and "1" give true, while
            // "yes", " 1" and null throw.
            if (bool.TryParse(from, out returnValue))
            {
                return returnValue;
            }

            if (from == "0")
            {
                return false;
            }

            if (from == "1")
            {
                return true;
            }

            throw new SamlException(SamlExceptionStatus.FailedToConvertToBoolean, from);
        }

        /// <summary>
        /// Converts a str to a date time.
        /// </summary>
        /// <param name="from">
        /// The str to convert.
        /// </param>
        /// <returns>
        /// The date time representation of the str.
        /// </returns>
        public static DateTime FromDateTimeString(string from)
        {
            if (from == null)
            {
                throw new ArgumentNullException("dateTime");
            }

            try
            {
                // Dropping the trailing Z leaves DateTime.Parse a value with no zone, so the
                // result has Kind Unspecified and its clock time is not shifted to local time;
                // parsing follows the current culture.
                if (from.EndsWith("Z"))
                {
                    from = from.Substring(0, from.Length - 1);
                }

                return DateTime.Parse(from);
            }
            catch (Exception exception)
            {
                // Any parse failure is wrapped as FailedToConvertToDateTime, with the cause
                // inside.
                throw new SamlException(exception, SamlExceptionStatus.FailedToConvertToDateTime);
            }
        }

        /// <summary>
        /// Converts the local time into a UTC str format.
        /// </summary>
        /// <returns>
        /// The text represeenting the local time in UTC.
        /// </returns>
        public static string ToDateTimeString()
        {
            // The current UTC time is used, so no local conversion takes place.
            return ToDateTimeString(DateTime.UtcNow);
        }

        /// <summary>
        /// Converts the specified DateTime to a UTC str format.
        /// </summary>
        /// <param name="dateTime">The date and time format to convert to a str.</param>
        /// <returns>The text represeenting the time in UTC format.</returns>
        public static string ToDateTimeString(DateTime dateTime)
        {
            var utcString = new StringBuilder();
            // Only Local values are converted; Utc and Unspecified values are written unchanged,
            // so an Unspecified value from FromDateTimeString round-trips. The s format writes
            // date, a T, then hours, minutes and whole seconds, so fractions of a second are
            // dropped before the Z is added.
            utcString.Append((dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime).ToString("s"));
            utcString.Append("Z");
            return utcString.ToString();
        }

        /// <summary>
        /// Encodes a collection of name-value pairs into the SAML HTTP query string.
        /// </summary>
        /// <param name="nameValueCollection">
        /// The collection of name-value pairs to encode.
        /// </param>
        /// <returns>
        /// The encoded name-value pairs in HTTP query string format.
        /// </returns>
        public static string EncodeNameValuesIntoHttpQueryString(
            NameValueCollection nameValueCollection)
        {
            // Values are URL-encoded by default; keys are never encoded.
            return EncodeNameValuesIntoHttpQueryString(nameValueCollection, true);
        }

        /// <summary>
        /// Encodes a collection of name-value pairs into the HTTP query string.
        /// </summary>
        /// <param name="nameValueCollection">
        /// The collection of name-value pairs to encode.
        /// </param>
        /// <param name="encodeValues">
        /// Performs URL encoding over the specified values.
        /// </param>
        /// <returns>
        /// The encoded name-value pairs in HTTP query string format.
        /// </returns>
        public static string EncodeNameValuesIntoHttpQueryString(
            NameValueCollection nameValueCollection,
            Boolean encodeValues)
        {
            var builder = new StringBuilder();
            string delimeter = null;
            foreach (string key in nameValueCollection.Keys)
            {
                // The delimiter stays null until the first pair is written, so & appears only
                // between pairs: {a: "x y", b: "1"} becomes a=x+y&b=1, and an empty collection
                // gives an empty string.
                if (!String.IsNullOrEmpty(delimeter))
                {
                    builder.Append(delimeter);
                }

                // For a key with several values, the NameValueCollection indexer returns them
                // joined by commas, and that one string is encoded.
                string value = nameValueCollection[key];
                if (encodeValues)
                {
                    value = UrlEncode(value);
                }

                builder.AppendFormat("{0}={1}", key, value);
                delimeter = "&";
            }

            var result = builder.ToString();
            if (XTrace.HasListeners())
            {
                Trace("SAML HTTP query string: " + result);
            }

            return result;
        }

        /// <summary>
        /// Returns a HTTP redirection URL with the appended encoded query string.
        /// </summary>
        /// <param name="url">
        /// A HTTP redirection URL.
        /// </param>
        /// <param name="nameValueCollection">
        /// The collection of name-value pairs o encode and append to the URL.
        /// </param>
        /// <returns>
        /// A URL with an appended encoded query string.
        /// </returns>
        public static string AppendEncodedNameValuesToHttpRedirectUrl(
            string url,
            NameValueCollection nameValueCollection)
        {
            // A null or empty collection returns the URL unchanged, with no trailing ? added.
            if (nameValueCollection == null || nameValueCollection.Count == 0)
            {
                return url;
            }

            // An existing ? means a query string is already present, so new pairs are joined with
            // &: /sso?x=1 plus {a: "b"} gives /sso?x=1&a=b, while /sso gives /sso?a=b.
            string endChar = url.Contains("?") ? "&" : "?";
            return string.Format("{0}{1}{2}", url, endChar, EncodeNameValuesIntoHttpQueryString(nameValueCollection));
        }

        /// <summary>
        /// HTML encodes a str.
        /// </summary>
        /// <param name="value">
        /// The str to encode.
        /// </param>
        /// <returns>
        /// The encoded str.
        /// </returns>
        public static string HtmlEncode(
            string value)
        {
            return HttpUtility.HtmlEncode(value);
        }

        /// <summary>
        /// URL decodes a str.
        /// </summary>
        /// <param name="value">
        /// The str to decode.
        /// </param>
        /// <returns>
        /// The decoded str.
        /// </returns>
        public static string UrlDecode(
            string value)
        {
            return HttpUtility.UrlDecode(value);
        }

        /// <summary>
        /// HTTP encodes a str.
        /// </summary>
        /// <param name="value">
        /// The str to encode.
        /// </param>
        /// <returns>
        /// The encoded str.
        /// </returns>
        public static string HttpEncode(
            string value)
        {
            // This gives the same result as HtmlEncode.
            return HttpUtility.HtmlEncode(value);
        }

        /// <summary>
        /// Match evaluator that UrlEncode uses to upper-case each escape sequence.
        /// </summary>
        private static string ToUpper(Match textValue)
        {
            return textValue.Value.ToUpper();
        }

        /// <summary>
        /// URL encodes a str using upper case escape sequences.
        /// </summary>
        /// <param name="value">
        /// The str to encode.
        /// </param>
        /// <returns>
        /// The encoded str.
        /// </returns>
        public static string UrlEncode(
            string value)
        {
            string urlEncoded = HttpUtility.UrlEncode(value);
            // HttpUtility.UrlEncode writes lowercase hex escapes; each % and the two characters
            // after it are upper-cased, so a/b becomes a%2fb and then a%2Fb. Spaces stay encoded
            // as +.
            var regex = new Regex("%.{2}");
            var matchEval = new MatchEvaluator(ToUpper);
            return regex.Replace(urlEncoded, matchEval);
        }

        /// <summary>
        /// Returns the specified HTTP request parameter.
        /// </summary>
        /// <param name="httpRequest">
        /// The HTTP request containing the parameter.
        /// </param>
        /// <param name="parameterName">
        /// The name of the parameter.
        /// </param>
        /// <returns>
        /// The specified parameter.
        /// </returns>
        public static string GetHttpFormParameter(
            HttpRequest httpRequest,
            string parameterName)
        {
            string value = httpRequest.Form[parameterName];
            // An empty field is returned as null, so callers need only one test for absence.
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Returns the specified HTTP request query string parameter.
        /// </summary>
        /// <param name="httpRequest">
        /// The HTTP request containing the parameter.
        /// </param>
        /// <param name="queryStringParameterName">
        /// The name of the query string  parameter.
        /// </param>
        /// <returns>
        /// The specified parameter.
        /// </returns>
        public static string GetHttpQueryStringParameter(
            HttpRequest httpRequest,
            string queryStringParameterName)
        {
            string value = httpRequest.QueryString[queryStringParameterName];
            // As with form fields, an empty query parameter is returned as null.
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Converts an HTTP query string into a name-value pair collection.
        /// </summary>
        /// <param name="queryString">
        /// The HTTP query string to convert.
        /// </param>
        /// <returns>
        /// The name-value pair collection.
        /// </returns>
        /// <exception cref="SamlException">
        /// The URL is badly formed.
        /// The query string is badly formed.
        /// </exception>
        public static NameValueCollection ConvertHttpQueryStringToNameValueCollection(
            string queryString)
        {
            return ConvertHttpQueryStringToNameValueCollection(queryString, true);
        }

        /// <summary>
        /// Converts an HTTP query string into a name-value pair collection.
        /// </summary>
        /// <param name="queryString">
        /// The HTTP query string to convert.
        /// </param>
        /// <param name="decodeValues">
        /// Performs URL decoding over the specified values.
        /// </param>
        /// <returns>
        /// The name-value pair collection.
        /// </returns>
        public static NameValueCollection ConvertHttpQueryStringToNameValueCollection(
            string queryString,
            Boolean decodeValues)
        {
            var nvc = new NameValueCollection();
            // Only the part after a single ? is parsed; text without ? gives an empty collection,
            // and a second ? is rejected.
            string[] parts = queryString.Split('?');
            if (parts.Length > 2)
            {
                throw new SamlException("The URL is badly formed.");
            }

            if (parts.Length == 2)
            {
                string[] queryStringSegments = parts[1].Split('&');
                foreach (string queryStringSegment in queryStringSegments)
                {
                    // Each segment must contain exactly one =; an empty segment from a trailing &
                    // or a bare ?, or a value with an unescaped = such as Base64 padding, throws.
                    string[] segment = queryStringSegment.Split('=');
                    string key = segment[0];
                    if (segment.Length != 2)
                    {
                        throw new SamlException("The query string is badly formed.");
                    }

                    string value = segment[1];
                    if (decodeValues)
                    {
                        // Decoding turns + into a space and %XX escapes into characters, while
                        // keys are stored as written and repeated keys add to the same entry. For
                        // example ?a=1&b=x%20y gives a = 1 and b = x y.
                        value = UrlDecode(value);
                    }

                    nvc.Add(key, value);
                }
            }

            return nvc;
        }

        /// <summary>
        /// Redirects an HTTP response including an encoded query string with another ASP.NET HTTP handler.
        /// </summary>
        /// <param name="httpResponse">
        /// The HTTP response to redirect.
        /// </param>
        /// <param name="destinationUrl">
        /// The destination URL for the ASP.NET HTTP handler.
        /// </param>
        /// <param name="nameValueCollection">
        /// A collection of name-value pairs to append to the query string.
        /// </param>
        public static void RedirectHttpResponseWithEncodedQueryString(
            HttpResponse httpResponse,
            string destinationUrl,
            NameValueCollection nameValueCollection)
        {
            string url = AppendEncodedNameValuesToHttpRedirectUrl(destinationUrl, nameValueCollection);
            if (XTrace.HasListeners())
            {
                Trace("Redirect to: " + url);
            }

            // Passing false keeps ASP.NET from ending the response at once, so code after this
            // call still runs for the current request.
            httpResponse.Redirect(url, false);
        }

        #endregion public functions
    }
}
