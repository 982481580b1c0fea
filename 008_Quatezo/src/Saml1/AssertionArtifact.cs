/*
 * Holds the text of a SAML 1.x protocol AssertionArtifact element. The XML constructor reads it
 * from an element that IsValid accepts, and GetXml writes it back as samlp:AssertionArtifact in
 * the protocol namespace. The value is kept as an opaque string that nothing here decodes or
 * checks.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    ///     Represents the AssertionArtifact element specified in the SAML 1.1 specification.
    /// </summary>
    /// <remarks>
    ///     The SAML producer processes the SAML Artifact Request. The SAML Artifact, present in the
    ///     request, is sent to the producer from the consumer.
    /// </remarks>
    public class AssertionArtifact : SamlObject
    {
        /// <summary>
        ///     Stores the value for the Assertion artifact
        /// </summary>
        private string artifact;

        /// <summary>
        ///     Creates a new, empty instance of the AssertionArtifact class.
        /// </summary>
        public AssertionArtifact() : base(null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="AssertionArtifact"/> class.
        /// </summary>
        /// <param name="artifact">
        ///     The artifact that identifies the SAML assertion.
        /// </param>
        public AssertionArtifact(string artifact) : base(null)
        {
            // The artifact is stored as given, with no checks; null is allowed.
            this.artifact = artifact;
        }

        /// <summary>
        ///     Creates a new instance of the AssertionArtifact class using the XML passed.
        /// </summary>
        /// <param name="xmlElement">The Xml element to use to initialize this object.</param>
        public AssertionArtifact(XmlElement xmlElement) : base(xmlElement)
        {
            // A null element makes IsValid throw ArgumentNullException; any element other than
            // AssertionArtifact in the protocol namespace gives XmlIsNotAnAssertionArtifact.
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAssertionArtifact);
            }
            // InnerText flattens any child markup to its text.
            this.artifact = xmlElement.InnerText;
        }

        /// <summary>
        ///      Gets a value indicating whether the supplied XML element is a valid
        ///     <see cref="AssertionArtifact"/>.
        /// </summary>
        /// <param name="xmlElement">
        ///     The XML element to verify if it is <see cref="AssertionArtifact"/> element.
        /// </param>
        /// <returns>
        ///     <b>true</b> if the supplied <paramref name="xmlElement"/>
        ///     represents a valid <see cref="AssertionArtifact"/> element; otherwise <b>false</b>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     Thrown if <paramref name="xmlElement"/> is NULL.
        /// </exception>
        public static bool IsValid(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }
            // The protocol namespace is expected here, not the assertion namespace that Action and
            // Advice use.
            return xmlElement.LocalName.Equals("AssertionArtifact") 
                && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:protocol");
        }

        /// <summary>
        ///     Gets the XmlElement object representing the current AssertionArtifact.
        /// </summary>
        /// <param name="xmlDocument">
        ///     The xml document where the <see cref="AssertionArtifact"/> will be appended.
        /// </param>
        /// <returns> The XmlElement representation of the current assertion artifact.</returns>
        /// <exception cref="ArgumentNullException">
        ///     Thrown if <paramref name="xmlDocument"/> is NULL.
        /// </exception>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }
            XmlElement assertionArtifactNameElement 
                = xmlDocument.CreateElement("samlp", "AssertionArtifact", "urn:oasis:names:tc:SAML:1.0:protocol");
            // The artifact becomes a single text node, so markup characters in it are escaped on
            // output.
            assertionArtifactNameElement.AppendChild(xmlDocument.CreateTextNode(this.artifact));
            return assertionArtifactNameElement;
        }

        /// <summary>
        ///     Gets the artifact as represented by the Xml.
        /// </summary>
        public string Artifact
        {
            get { return this.artifact; }
            // The setter replaces the value without any checks.
            set { this.artifact = value; }
        }
    }
}
