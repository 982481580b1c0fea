/*
 * Exercises the failure side of the SAML types: signatures that must fail after content changes,
 * with another certificate, or when a signed assertion is wrapped; redirect URLs that must fail
 * with the wrong key or an altered query; query types parsed back and rejected when mismatched;
 * bad artifact bytes; UTC time windows; and exception messages. Each test builds objects,
 * serializes them, passes the XML through TestKeys.Reload and parses it again, so every check runs
 * against parsed XML rather than the objects in memory. JobTests.NewAssertion supplies the base
 * assertion.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;
using Quatezo.Saml;
using Quatezo.Saml.Binding;
using Quatezo.Saml2;
using Quatezo.Saml2.Binding;
using Quatezo.Saml2.Metadata;
using Xunit;

namespace Quatezo.Tests
{
    /// <summary>The rules and error paths the jobs rest on.</summary>
    public class FaultTests
    {
        /// <summary>
        /// Namespace used to find NameID in the signed XML, since GetElementsByTagName matches on
        /// local name plus this URI.
        /// </summary>
        const string SamlNs = "urn:oasis:names:tc:SAML:2.0:assertion";

        [Fact]
        public void SignatureRejectsChangedContentOtherKeysAndWrappedCopies()
        {
            // The assertion is signed with TestKeys.Certificate, so validating against
            // TestKeys.Other must return false.
            var cert = TestKeys.Certificate;
            var assertion = JobTests.NewAssertion("alice");
            assertion.Sign(cert);
            XmlElement signed = TestKeys.Reload(assertion.GetXml());
            Assert.False(new Assertion(signed).Validate(TestKeys.Other));

            XmlElement changed = TestKeys.Reload(signed);
            // Changing NameID to admin after signing must break the digest, so Validate with the
            // right certificate returns false.
            changed.GetElementsByTagName("NameID", SamlNs)[0].InnerText = "admin";
            Assert.False(new Assertion(changed).Validate(cert));

            // Wrapping: an unsigned copy of the original, moved out of the way, and a forged
            // assertion with the same ID that carries the original's signature.
            XmlElement original = TestKeys.Reload(signed);
            // Removing the Signature leaves the original content unsigned, and placing it in the
            // response Extensions keeps its ID present in the document.
            original.RemoveChild(original.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0]);
            var response = new Response { Status = new Status("urn:oasis:names:tc:SAML:2.0:status:Success", null) };
            response.Extensions = new Quatezo.Saml2.Extensions(original.SelectNodes("."));
            // changed still carries the original Signature but with the altered NameID; the parsed
            // response returns it as its first assertion, so a reader would see admin, and
            // Validate must still fail.
            response.Assertions.Add(changed);
            XmlElement wrapped = TestKeys.Reload(response.GetXml());
            var forged = new Response(wrapped).GetAssertions()[0];
            Assert.Equal("admin", forged.Subject.NameId.NameIdentifier);
            Assert.False(forged.Validate(cert));
        }

        [Fact]
        public void RedirectBindingRejectsAnotherKeyAndAChangedQuery()
        {
            var logout = new LogoutResponse { Issuer = new Issuer("https://sp.test"), Status = new Status("urn:oasis:names:tc:SAML:2.0:status:Success", null) };
            var http = new HttpResponse(new StringWriter());
            TestKeys.WebContext(http);
            // Redirect signs the query with the certificate's private key and writes the URL to
            // RedirectLocation; TestKeys.WebContext is called on the response first.
            logout.Redirect(http, "https://idp.test/slo", "state", TestKeys.Certificate.PrivateKey);
            string url = http.RedirectLocation;

            // Three failures: verifying with the other certificate's key, a RelayState changed
            // after signing, and a URL with no SAML message at all, the one case that must throw
            // SamlException specifically.
            Assert.ThrowsAny<Exception>(() => LogoutResponse.Create(url, TestKeys.Other.PublicKey.Key));
            Assert.ThrowsAny<Exception>(() => LogoutResponse.Create(url.Replace("RelayState=state", "RelayState=other"), TestKeys.Certificate.PublicKey.Key));
            Assert.Throws<SamlException>(() => LogoutResponse.Create("https://idp.test/slo?RelayState=state", TestKeys.Certificate.PublicKey.Key));
        }

        [Fact]
        public void SubjectQueriesAreWrittenAndParsedBack()
        {
            var subject = new Subject(new NameId("alice"));
            // AuthzDecisionQuery also takes a Resource, which is the value checked after parsing.
            SubjectQuery[] queries = { new AttributeQuery { Subject = subject }, new AuthnQuery { Subject = subject }, new AuthzDecisionQuery { Subject = subject, Resource = "urn:r" } };
            Assert.Equal("alice", new AttributeQuery(TestKeys.Reload(queries[0].GetXml())).Subject.NameId.NameIdentifier);
            Assert.Equal("alice", new AuthnQuery(TestKeys.Reload(queries[1].GetXml())).Subject.NameId.NameIdentifier);
            Assert.Equal("urn:r", new AuthzDecisionQuery(TestKeys.Reload(queries[2].GetXml())).Resource);
            // Parsing an AttributeQuery's XML as AuthnQuery throws SamlException, so each query
            // type checks the element it is given.
            Assert.Throws<SamlException>(() => new AuthnQuery(TestKeys.Reload(queries[0].GetXml())));
        }

        [Fact]
        public void ArtifactsOfAnotherTypeOrLengthAreRejected()
        {
            // GetSourceId derives the source id from the entity id and GetHandle supplies the
            // message handle; ToByteArray followed by Parse must keep SourceId.
            var artifact = new Saml2ArtifactType0004(SamlArtifact.GetSourceId("https://idp.test"), SamlArtifact.GetHandle());
            byte[] bytes = artifact.ToByteArray();
            Assert.Equal(artifact.SourceId, Saml2ArtifactType0004.Parse(bytes).SourceId);

            // The altered second byte must be rejected both by Parse on raw bytes and by the
            // constructor on the base64 form; the ten-byte buffer checks that a wrong length is
            // rejected as well.
            bytes[1] = 5;
            Assert.ThrowsAny<Exception>(() => Saml2ArtifactType0004.Parse(bytes));
            Assert.ThrowsAny<Exception>(() => new Saml2ArtifactType0004(Convert.ToBase64String(bytes)));
            Assert.ThrowsAny<Exception>(() => new Saml2ArtifactType0004(Convert.ToBase64String(new byte[10])));
        }

        [Fact]
        public void TimesAreWrittenAsUtcAndCheckedAgainstNow()
        {
            // Both bounds lie in the past, starting two hours ago and ending one hour ago, so the
            // parsed window is already over.
            var past = new Conditions(DateTime.UtcNow.AddHours(-2), DateTime.UtcNow.AddHours(-1));
            var parsed = new Conditions(TestKeys.Reload(past.GetXml(new XmlDocument())));
            Assert.False(parsed.IsWithinTimePeriod());
            // Comparing the sortable "s" format, to the second, shows the time survives writing
            // and parsing without a zone shift.
            Assert.Equal(past.NotOnOrAfter.ToString("s"), parsed.NotOnOrAfter.ToString("s"));
            // The TimeSpan constructor builds a window that contains now.
            Assert.True(new Conditions(TimeSpan.FromMinutes(1)).IsWithinTimePeriod());

            // ProtocolSupportEnumeration is set before GetXml; ValidUntil one minute ago must fail
            // IsTimeValid and one minute ahead must pass.
            var idp = new IdpSsoDescriptor { ProtocolSupportEnumeration = "urn:oasis:names:tc:SAML:2.0:protocol", ValidUntil = DateTime.UtcNow.AddMinutes(-1) };
            Assert.False(new IdpSsoDescriptor(TestKeys.Reload(idp.GetXml(new XmlDocument()))).IsTimeValid());
            idp.ValidUntil = DateTime.UtcNow.AddMinutes(1);
            Assert.True(new IdpSsoDescriptor(TestKeys.Reload(idp.GetXml(new XmlDocument()))).IsTimeValid());
        }

        [Fact]
        public void EveryStatusHasAMessageAndBadValuesNameTheirStatus()
        {
            // Iterating every SamlExceptionStatus value catches any status whose message would be
            // empty; the parameterless constructor is checked after the loop.
            foreach (SamlExceptionStatus status in Enum.GetValues(typeof(SamlExceptionStatus)))
            {
                Assert.False(string.IsNullOrEmpty(new SamlException(status, "x", "y").Message));
            }
            Assert.False(string.IsNullOrEmpty(new SamlException().Message));

            XmlElement idp = TestKeys.Reload(new IdpSsoDescriptor { ProtocolSupportEnumeration = "urn:oasis:names:tc:SAML:2.0:protocol" }.GetXml(new XmlDocument()));
            // "1" is read as true, while "yes" makes the constructor throw
            // FailedToConvertToBoolean with a message that contains the bad value.
            idp.SetAttribute("WantAuthnRequestsSigned", "1");
            Assert.True(new IdpSsoDescriptor(idp).WantAuthnRequestsSigned);
            idp.SetAttribute("WantAuthnRequestsSigned", "yes");
            var error = Assert.Throws<SamlException>(() => new IdpSsoDescriptor(idp));
            Assert.Equal(SamlExceptionStatus.FailedToConvertToBoolean, error.Status);
            Assert.Contains("yes", error.Message);
        }
    }
}
