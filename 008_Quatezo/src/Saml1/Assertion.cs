using System;
using System.Collections.Generic;
using System.Security.Cryptography.Xml;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    /// Represents a SAML 1.1 Assertion.
    /// </summary>
    /// <remarks>
    /// This is the root class that is used to store the assertion XML provided
    /// by the SAML issuer.
    /// </remarks>
    public class Assertion : SignableSaml1Object
    {
        /// <summary>Creates the signed XML.</summary>
        /// <returns>The Signed XML.</returns>
        protected override SignedXml CreateSignedXml()
        {
            if (this.ownerDocument == null)
            {
                XmlElement xmlElement = this.GetXml();
                this.ownerDocument = xmlElement.OwnerDocument;
            }
            return new SignedXmlWithIds(this.ownerDocument);
        }

        #region Member variables and constructors

        /// <summary>
        ///     Wrapper class that captures the values present in the Advice element.
        ///     The Advice element is used to contain any additional information that the issuer
        ///     wishes to provide but that is not part of the assertion.
        /// </summary>
        private Advice advice;

        /// <summary>The ID value for the assertion.</summary>
        private string assertionID;

        /// <summary>The informative description of the assertion conditions.</summary>
        private Conditions conditions;

        /// <summary>The issue instant string of the assertion.</summary>
        private DateTime issueInstant;

        /// <summary>The issuer of the assertion.</summary>
        private string issuer;

        /// <summary>The major version of SAML.</summary>
        private int majorVersion;

        /// <summary>The minor version of SAML.</summary>
        private int minorVersion;

        /// <summary>Statements about the subject returned in the assertion.</summary>
        private IList<Statement> statements;

        /// <summary>
        ///     Creates a new instance of the <see cref="Assertion"/> class.
        /// </summary>
        public Assertion() : base(null)
        {
            this.statements = new List<Statement>();
            this.majorVersion = 1;
            this.minorVersion = 1;
            this.assertionID = SamlSettings.IdentifierGenerator.Generate();
            this.issueInstant = DateTime.UtcNow;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Assertion"/> class.
        /// </summary>
        /// <param name="base64String">The base64 encoded string.</param>
        /// <exception cref="ArgumentNullException">
        ///     When either argument is NULL.
        /// </exception>
        /// <exception cref="SamlException">
        ///     When the supplied XML does not represent a valid Saml Assertion.
        /// </exception>
        public Assertion(string base64String)
            : this(Utility.Base64Decode(base64String))
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="Assertion"/> class.
        /// </summary>
        /// <param name="xmlElement">The Xml element to use to initialize this object.</param>
        /// <exception cref="ArgumentNullException">
        ///     Thrown if <paramref name="xmlElement"/> is NULL.
        /// </exception>
        /// <exception cref="SamlException">
        ///     When the supplied XML does not represent a valid Saml Assertion.
        /// </exception>
        public Assertion(XmlElement xmlElement) : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.InvalidXmlData);
            }
            this.statements = new List<Statement>();
            try
            {
                this.majorVersion = Convert.ToInt32(xmlElement.GetAttribute("MajorVersion"));
                this.minorVersion = Convert.ToInt32(xmlElement.GetAttribute("MinorVersion"));
            }
            catch (Exception ex)
            {
                throw new SamlException(ex, SamlExceptionStatus.FailedToConvertVersionNumber);
            }

            this.assertionID = xmlElement.GetAttribute("AssertionID");

            this.issuer = xmlElement.GetAttribute("Issuer");
            this.issueInstant = Utility.FromDateTimeString(xmlElement.GetAttribute("IssueInstant"));
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement) node;
                    if (SignableSamlObject.IsSignatureElement(childElement))
                    {
                        this.signature = childElement;
                    }
                    else if (Conditions.IsValid(childElement))
                    {
                        this.conditions = new Conditions(childElement);
                    }
                    else if (Advice.IsValid(childElement))
                    {
                        this.advice = new Advice(childElement);
                    }
                    else if (AuthenticationStatement.IsValid(childElement))
                    {
                        this.statements.Add(new AuthenticationStatement(childElement));
                    }
                    else if (AttributeStatement.IsValid(childElement))
                    {
                        this.statements.Add(new AttributeStatement(childElement));
                    }
                    else if (AuthorizationDecisionStatement.IsValid(childElement))
                    {
                        this.statements.Add(new AuthorizationDecisionStatement(childElement));
                    }
                }
            }
        }

        #endregion

        #region Public methods and properties

        /// <summary>
        ///      Gets a value indicating whether the supplied XML element is a valid 
        ///     Saml Assertion.
        /// </summary>
        /// <param name="xmlElement">
        ///     The XML element to verify if it is Assertion element.
        /// </param>
        /// <returns>
        ///     <b>true</b> if the supplied <paramref name="xmlElement"/>
        ///     represents a valid Assertion element; otherwise <b>false</b>.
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
            return xmlElement.LocalName.Equals("Assertion") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
        }

        /// <summary>
        ///     Gets the XmlElement that represents the current assertion.
        /// </summary>
        /// <param name="xmlDocument">
        ///     The xml document where the <see cref="Assertion"/> will be appended.
        /// </param>
        /// <returns>
        ///     The XmlElement that represents the assertion.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     Thrown if <paramref name="xmlDocument"/> is NULL.
        /// </exception>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }
            XmlElement assertionElement = 
                xmlDocument.CreateElement("saml", "Assertion", "urn:oasis:names:tc:SAML:1.0:assertion");
            assertionElement.SetAttribute("MajorVersion", this.majorVersion.ToString());
            assertionElement.SetAttribute("MinorVersion", this.minorVersion.ToString());
            assertionElement.SetAttribute("AssertionID", this.assertionID);
            assertionElement.SetAttribute("Issuer", this.issuer);
            assertionElement.SetAttribute("IssueInstant", Utility.ToDateTimeString(this.issueInstant));
            if (this.conditions != null)
            {
                assertionElement.AppendChild(this.conditions.GetXml(xmlDocument));
            }
            if (this.advice != null)
            {
                assertionElement.AppendChild(this.advice.GetXml(xmlDocument));
            }
            foreach (Statement statement in this.statements)
            {
                assertionElement.AppendChild(statement.GetXml(xmlDocument));
            }
            if (this.SignatureElement != null)
            {
                assertionElement.AppendChild(
                    xmlDocument.ImportNode(this.SignatureElement, true));
            }
            return assertionElement;
        }

        /// <summary>
        ///     Gets the value of the advice element.
        /// </summary>
        public Advice Advice
        {
            get { return this.advice; }
            set { this.advice = value; }
        }

        /// <summary>
        ///     Gets or sets the identifier of this signable SAML object. 
        /// </summary>
        /// <remarks>
        ///     This value must be a valid <c>NCName</c> as defined by the XML Schema specification.
        /// </remarks>
        public override string Id
        {
            get { return this.assertionID; }
            set 
            { 
                this.assertionID = value;
            }
        }

        /// <summary>
        ///     Gets the assertion conditions of the Assertion.
        /// </summary>
        public Conditions Conditions
        {
            get { return this.conditions; }
            set { this.conditions = value; }
        }

        /// <summary>
        ///     Gets the issued time of the Assertion.
        /// </summary>
        public DateTime IssueInstant
        {
            get { return this.issueInstant; }
            set { this.issueInstant = value; }
        }

        /// <summary>
        ///     Gets the issuer of the Assertion.
        /// </summary>
        public string Issuer
        {
            get { return this.issuer; }
            set { this.issuer = value; }
        }

        /// <summary>
        ///     Gets the major version of the SAML protocol
        /// </summary>
        public int MajorVersion
        {
            get { return this.majorVersion; }
            set { this.majorVersion = value; }
        }

        /// <summary>
        ///     Gets the minor version of the SAML protocol
        /// </summary>
        public int MinorVersion
        {
            get { return this.minorVersion; }
            set { this.minorVersion = value; }
        }

        /// <summary>
        ///     Gets the Statements present in the Assertion
        /// </summary>
        public IList<Statement> Statements 
        { 
            get { return this.statements; }
            set { this.statements = value; }
        }

        /// <summary>
        ///     Gets the attribute statements present in the assertion.
        /// </summary>
        public IList<AttributeStatement> AttributeStatements
        {
            get
            {
                IList<AttributeStatement> attributeStatements = new List<AttributeStatement>();
                if (this.statements != null)
                {
                    foreach (Statement statement in this.statements)
                    {
                        AttributeStatement attributeStatement = statement as AttributeStatement;
                        if (attributeStatement != null)
                        {
                            attributeStatements.Add(attributeStatement);
                        }
                    }
                }
                return attributeStatements;
            }
        }

        /// <summary>
        ///     Gets the authentication statements present in the assertion.
        /// </summary>
        public IList<AuthenticationStatement> AuthenticationStatements
        {
            get
            {
                IList<AuthenticationStatement> authenticationStatements = new List<AuthenticationStatement>();
                if (this.statements != null)
                {
                    foreach (Statement statement in this.statements)
                    {
                        AuthenticationStatement authenticationStatement = statement as AuthenticationStatement;
                        if (authenticationStatement != null)
                        {
                            authenticationStatements.Add(authenticationStatement);
                        }
                    }
                }
                return authenticationStatements;
            }
        }

        /// <summary>
        ///     Gets the authorization decision statements present in the assertion.
        /// </summary>
        public IList<AuthorizationDecisionStatement> AuthorizationDecisionStatements
        {
            get
            {
                IList<AuthorizationDecisionStatement> authorizationDecisionStatements 
                    = new List<AuthorizationDecisionStatement>();
                if (this.statements != null)
                {
                    foreach (Statement statement in this.statements)
                    {
                        AuthorizationDecisionStatement authorizationDecisionStatement 
                            = statement as AuthorizationDecisionStatement;
                        if (authorizationDecisionStatement != null)
                        {
                            authorizationDecisionStatements.Add(authorizationDecisionStatement);
                        }
                    }
                }
                return authorizationDecisionStatements;
            }
        }

        #endregion
    }
}
