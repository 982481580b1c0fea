/*
 * Drives the SAML library through its main jobs as round trips. Each test builds a message, then
 * signs, encrypts or encodes it, and passes it through serialised form: TestKeys.Reload, a
 * redirect URL, an HTML form or a SOAP stream. It then parses the result back and asserts what a
 * receiver would see. NewAssertion supplies the minimal SAML 2.0 assertion that several tests
 * share, and signing uses the lazily made TestKeys.Certificate. HttpContext.Current is assigned
 * only in the cache test and is reset in a finally block, so later tests never see it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Quatezo.Saml;
using Quatezo.Saml.Binding;
using Quatezo.Saml2;
using Quatezo.Saml2.Binding;
using Quatezo.Saml2.Metadata;
using Xunit;
using Saml1 = Quatezo.Saml1;

namespace Quatezo.Tests
{
    /// <summary>One test for each job the library is used for.</summary>
    public class JobTests
    {
        /// <summary>
        /// Builds an unsigned assertion with an issuer, a subject name, a five-minute Conditions
        /// window and one AuthnStatement. Callers sign or encrypt it themselves. The signing test
        /// expects these Conditions to cover the current time.
        /// </summary>
        internal static Assertion NewAssertion(string user)
        {
            var assertion = new Assertion
            {
                Issuer = new Issuer("https://idp.test"),
                Subject = new Subject(new NameId(user)),
                Conditions = new Conditions(TimeSpan.FromMinutes(5)),
            };
            assertion.Statements.Add(new AuthnStatement());
            return assertion;
        }

        [Fact]
        public void Saml2AssertionAndResponseAreSignedAndValidated()
        {
            var cert = TestKeys.Certificate;
            var assertion = NewAssertion("alice");
            assertion.Sign(cert);
            var holder = new XmlDocument();
            holder.LoadXml("<holder/>");
            // The signature is exported into a separate holder element, and the next line requires
            // it to land there as the holder's first child.
            assertion.ExportSignature(holder.DocumentElement);
            Assert.Equal("Signature", holder.DocumentElement.FirstChild.LocalName);
            var response = new Response { Issuer = new Issuer("https://idp.test"), Status = new Status("urn:oasis:names:tc:SAML:2.0:status:Success", null) };
            // The assertion is added as its signed XML before the response is signed, so both the
            // response signature and the assertion signature are checked after the reload.
            response.Assertions.Add(assertion.GetXml());
            response.Sign(cert);

            // Reload serialises the element and reparses it with whitespace preserved. Validation
            // therefore runs on a fresh document, as a receiver would get it, not on the in-memory
            // objects.
            var parsed = new Response(TestKeys.Reload(response.GetXml()));
            Assert.True(parsed.Validate(cert));
            Assert.True(parsed.IsSuccess());
            var parsedAssertion = parsed.GetAssertions()[0];
            Assert.Equal("alice", parsedAssertion.Subject.NameId.NameIdentifier);
            Assert.True(parsedAssertion.Conditions.IsWithinTimePeriod());
            Assert.True(parsedAssertion.Validate(cert));
            // without a key, a self-signed certificate in the signature is not trusted
            Assert.False(parsedAssertion.Validate());
        }

        [Fact]
        public void AssertionIsEncryptedAndDecrypted()
        {
            // The same AES-256 EncryptionMethod object is handed to both the encrypting
            // constructor and Decrypt.
            var method = new EncryptionMethod(EncryptedXml.XmlEncAES256Url);
            var encrypted = new EncryptedAssertion(NewAssertion("bob"), TestKeys.Certificate, method);
            // The subject name must not appear anywhere in the encrypted XML.
            Assert.DoesNotContain("bob", encrypted.GetXml().OuterXml);

            var received = new EncryptedAssertion(TestKeys.Reload(encrypted.GetXml()));
            // Decryption uses the private key of the same certificate that was given when
            // encrypting.
            Assert.Equal("bob", received.Decrypt(TestKeys.Certificate.PrivateKey, method).Subject.NameId.NameIdentifier);
        }

        [Fact]
        public void RedirectBindingEncodesSignsAndDecodes()
        {
            var logout = new LogoutResponse { Issuer = new Issuer("https://sp.test"), Status = new Status("urn:oasis:names:tc:SAML:2.0:status:Success", null) };
            // The response writes into a throwaway StringWriter, and only RedirectLocation is
            // inspected. WebContext sets the application paths outside a web server, and its
            // returned context is not kept.
            var http = new HttpResponse(new StringWriter());
            TestKeys.WebContext(http);
            // The destination already carries a query (x=1) and the relay state contains & and =.
            // The assertions below therefore show that the parameters are appended and escaped
            // without colliding.
            logout.Redirect(http, "https://idp.test/slo?x=1", "a&b=c", TestKeys.Certificate.PrivateKey);
            Assert.Contains("SigAlg=", http.RedirectLocation);

            // Create parses the redirect URL and checks its signature with the certificate's
            // public key. The relay state and Id must come back unchanged.
            var received = LogoutResponse.Create(http.RedirectLocation, TestKeys.Certificate.PublicKey.Key);
            Assert.Equal("a&b=c", received.RelayState);
            Assert.Equal(logout.Id, received.Id);
        }

        [Fact]
        public void PostBindingWritesAFormThatIsReadBack()
        {
            // No Issuer is set and the assertion stays unsigned, because the form only has to
            // carry the message.
            var response = new Response { Status = new Status("urn:oasis:names:tc:SAML:2.0:status:Success", null) };
            response.Assertions.Add(NewAssertion("carol"));
            var output = new MemoryStream();
            response.SendPostBindingForm(output, "https://sp.test/acs", "state");
            string html = Encoding.UTF8.GetString(output.ToArray());

            Assert.Contains("action=\"https://sp.test/acs\"", html);
            // The SAMLResponse value is cut out of the HTML with a regex and HTML-decoded. Any
            // further decoding is left to the Response(string) constructor.
            string samlResponse = Regex.Match(html, "name=\"SAMLResponse\" value=\"([^\"]+)\"").Groups[1].Value;
            var received = new Response(HttpUtility.HtmlDecode(samlResponse));
            Assert.Equal("carol", received.GetAssertions()[0].Subject.NameId.NameIdentifier);
        }

        [Fact]
        public void ArtifactBindingEncodesAndDecodes()
        {
            // A type 0004 artifact is built from a source id derived from the issuer URL plus a
            // fresh message handle.
            var artifact = new Saml2ArtifactType0004(SamlArtifact.GetSourceId("https://idp.test"), SamlArtifact.GetHandle());
            // The artifact is URL-encoded into a query string with a relay state, so
            // CreateFromHttpArtifactQueryString must read both values back.
            var request = new HttpRequest("", "https://sp.test/acs", "SAMLart=" + HttpUtility.UrlEncode(artifact.ToString()) + "&RelayState=r1");
            var fromQuery = Saml2ArtifactType0004.CreateFromHttpArtifactQueryString(request);
            Assert.Equal(artifact.ToString(), fromQuery.ToString());
            Assert.Equal("r1", fromQuery.RelayState);
            // The byte form must round-trip as well: Parse of ToByteArray must yield the same
            // message handle.
            Assert.Equal(artifact.MessageHandle, Saml2ArtifactType0004.Parse(artifact.ToByteArray()).MessageHandle);

            var resolve = new ArtifactResolve { Issuer = new Issuer("https://sp.test"), Artifact = new Artifact(artifact.ToString()) };
            resolve.Sign(TestKeys.Certificate);
            var resolved = new ArtifactResolve(TestKeys.Reload(resolve.GetXml()));
            Assert.True(resolved.Validate(TestKeys.Certificate));
            Assert.Equal(artifact.ToString(), resolved.Artifact.ArtifactValue);

            // a response without a resolved message has no Message (not its Status)
            var noMessage = new ArtifactResponse { Issuer = new Issuer("https://idp.test"), Status = new Status("urn:oasis:names:tc:SAML:2.0:status:Success", null) };
            Assert.Null(new ArtifactResponse(TestKeys.Reload(noMessage.GetXml())).Message);
        }

        [Fact]
        public void Saml11AssertionRequestAndResponseAreSignedAndParsed()
        {
            var cert = TestKeys.Certificate;
            var subject = new Saml1.Subject { NameIdentifier = new Saml1.NameIdentifier(null, null, "dave") };
            var assertion = new Saml1.Assertion { Issuer = "https://idp.test" };
            assertion.Statements.Add(new Saml1.AuthenticationStatement(Saml1.AuthenticationMethodIdenfifiers.Password) { Subject = subject });
            assertion.Sign(cert);
            // In SAML 1.1 the signature is expected as the assertion's last child, while the SAML
            // 2.0 test expects the first-child position.
            Assert.Equal("Signature", assertion.GetXml().LastChild.LocalName);
            Assert.True(new Saml1.Assertion(TestKeys.Reload(assertion.GetXml())).Validate(cert));

            var request = new Saml1.Request();
            request.Queries.Add(new Saml1.AttributeQuery { Subject = subject });
            request.Sign(cert);
            // The request is wrapped in a SOAP 1.1 envelope. The returned element belongs to the
            // envelope document, which is why its OwnerDocument is both searched and serialised.
            var soap = request.ToSoap(SoapVersion.Soapv11);
            const string Protocol = "urn:oasis:names:tc:SAML:1.0:protocol";
            Assert.Single(soap.OwnerDocument.GetElementsByTagName("AttributeQuery", Protocol));
            // Create reads the envelope from a UTF-8 stream and unwraps the request, whose
            // signature must still validate.
            var received = Saml1.Request.Create(new MemoryStream(Encoding.UTF8.GetBytes(soap.OwnerDocument.OuterXml)), SoapVersion.Soapv11);
            Assert.True(received.Validate(cert));
            var peer = new XmlDocument();
            // A hand-written peer request holding an empty AttributeQuery checks that parsing maps
            // that element to the AttributeQuery type.
            peer.LoadXml("<samlp:Request xmlns:samlp='" + Protocol + "' RequestID='_r1' MajorVersion='1' MinorVersion='1' IssueInstant='2024-01-01T00:00:00Z'><samlp:AttributeQuery/></samlp:Request>");
            Assert.IsType<Saml1.AttributeQuery>(Assert.Single(new Saml1.Request(peer.DocumentElement).Queries));

            // The signed SAML 1.1 assertion is nested in a response that is signed again. Both
            // signatures are then validated after the reload.
            var response = new Saml1.Response { Status = new Saml1.Status(Saml1.StatusCodes.Success) };
            response.Assertions.Add(assertion);
            response.Sign(cert);
            var parsed = new Saml1.Response(TestKeys.Reload(response.GetXml()));
            Assert.True(parsed.Validate(cert));
            Assert.True(parsed.Status.IsSuccess());
            Assert.Equal("https://idp.test", parsed.GetAssertions()[0].Issuer);
            Assert.True(parsed.GetAssertions()[0].Validate(cert));
        }

        [Fact]
        public void MetadataIsWrittenSignedReadAndUsed()
        {
            var cert = TestKeys.Certificate;
            var idp = new IdpSsoDescriptor { ProtocolSupportEnumeration = "urn:oasis:names:tc:SAML:2.0:protocol" };
            // Two KeyDescriptors are added, each with its certificate as X509 data in a KeyInfo.
            // TestKeys.Other is marked for encryption and the test certificate for signing.
            foreach (var key in new[] { new { Use = "encryption", Cert = TestKeys.Other }, new { Use = "signing", Cert = cert } })
            {
                var keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(key.Cert));
                idp.KeyDescriptors.Add(new KeyDescriptor { Use = key.Use, KeyInfo = keyInfo.GetXml() });
            }
            var entity = new EntityDescriptor { Id = "_md1", EntityId = new EntityIdType("https://idp.test") };
            entity.IdpSsoDescriptors.Add(idp);
            entity.Sign(cert);

            var parsed = new EntityDescriptor(TestKeys.Reload(entity.GetXml()));
            Assert.True(parsed.Validate(cert));
            Assert.Equal("https://idp.test", parsed.EntityId.Uri);
            var assertion = NewAssertion("erin");
            assertion.Sign(cert);
            // The assertion is signed with the certificate listed under signing. It must validate
            // against the parsed metadata rather than against a certificate passed directly.
            Assert.True(new Assertion(TestKeys.Reload(assertion.GetXml())).Validate(parsed));
        }

        [Fact]
        public void CacheProviderAndIdentifierGeneratorsWork()
        {
            // HttpCacheProvider is used with HttpContext.Current set to a web context. The context
            // is cleared in finally even if an assertion fails.
            HttpContext.Current = TestKeys.WebContext(new HttpResponse(new StringWriter()));
            try
            {
                ISamlCacheProvider cache = new HttpCacheProvider();
                cache.Insert("artifact-1", "message");
                Assert.Equal("message", cache.Get("artifact-1"));
                // Remove returns the stored value, and after it the indexer yields null for the
                // same key.
                Assert.Equal("message", cache.Remove("artifact-1"));
                Assert.Null(cache["artifact-1"]);
            }
            finally
            {
                HttpContext.Current = null;
            }

            // Each generator must give an underscore followed by at least 32 lowercase hex digits,
            // and two consecutive calls must differ.
            foreach (ISamlIdentifierGenerator generator in new ISamlIdentifierGenerator[] { new RandomIdentifierGenerator(), new SecureIdentifierGenerator() })
            {
                string id = generator.Generate();
                Assert.Matches("^_[0-9a-f]{32,}$", id);
                Assert.NotEqual(id, generator.Generate());
            }
        }
    }
}
