/*
 * Represents a SAML 2.0 Assertion: an issuer, an optional signature, a subject, conditions, advice
 * and any number of authentication, authorization-decision and attribute statements. The XML
 * constructor validates the element and sorts each child into its field. The parameterless
 * constructor starts a new assertion with a generated ID, version 2.0 and the current UTC time.
 * All statements live in one ordered list, and the three typed properties return filtered copies
 * of it. GetXml writes the parts back in a fixed order, and CreateSignedXml uses
 * SignedXmlAssertion so that signature references resolve to Assertion elements by ID.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class Assertion : SignableSaml2Object
    {
        private Advice m_advice;
        private Conditions m_conditions;
        private string m_id;
        /// <summary>
        /// DateTime.MinValue marks the instant as unset, and GetXml then leaves IssueInstant out.
        /// </summary>
        private DateTime m_issueInstant;
        private Issuer m_issuer;
        /// <summary>
        /// Holds all three statement kinds in one list in document order; the typed properties only
        /// filter it.
        /// </summary>
        private IList<Statement> m_statements;
        private Subject m_subject;
        private string m_version;

        // init
        public Assertion() : base((XmlElement)null)
        {
            m_issueInstant = DateTime.MinValue;
            m_statements = new List<Statement>() ;
            m_version = "2.0";
            // The ID comes from the configured SamlSettings.IdentifierGenerator, so a new
            // assertion has an ID without the caller setting one.
            m_id = SamlSettings.IdentifierGenerator.Generate();
            m_issueInstant = DateTime.UtcNow;
        }

        // init with xml
        public Assertion(XmlElement xmlElement) : base(xmlElement)
        {
            // The value stays MinValue when the element has no IssueInstant, so a parsed assertion
            // that is written again still has no such attribute.
            m_issueInstant = DateTime.MinValue;
            m_statements = new List<Statement>() ;

            // The check follows the base constructor, which has already received the element; a
            // wrong element throws XmlIsNotASaml20Assertion.
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotASaml20Assertion);
            }

            // is version provided?
            if (xmlElement.HasAttribute("Version")) {
                // Unlike the parameterless constructor, this one leaves a missing Version null
                // instead of defaulting it to 2.0.
                m_version = xmlElement.GetAttribute("Version");
            }

            // get optional attributes
            if (xmlElement.HasAttribute("ID")) {
                // A missing ID stays null, and GetXml then writes no ID.
                m_id = xmlElement.GetAttribute("ID");
            }
            if (xmlElement.HasAttribute("IssueInstant")) {
                m_issueInstant = Utility.FromDateTimeString(xmlElement.GetAttribute("IssueInstant"));
            }

            // go through child nodes
            foreach (XmlNode node in xmlElement.ChildNodes) {
                // The tests run in order and the first match wins. Children that match none are
                // dropped and are not written back. Single-valued parts keep the last occurrence,
                // and statements accumulate in document order.
                if (node is XmlElement) {
                    XmlElement element = (XmlElement)node;
                    if (IsSignatureElement(element)) {
                        // The parsed signature element is kept as it is in the base's signature
                        // field.
                        signature = element;
                    } else if (Issuer.IsValid(element)) {
                        m_issuer = new Issuer(element);
                    } else if (Subject.IsValid(element)) {
                        m_subject = new Subject(element);
                    } else if (Conditions.IsValid(element)) {
                        m_conditions = new Conditions(element);
                    } else if (Advice.IsValid(element)) {
                        m_advice = new Advice(element);
                    } else if (AuthnStatement.IsValid(element)) {
                        m_statements.Add(new AuthnStatement(element));
                    } else if (AuthzDecisionStatement.IsValid(element)) {
                        m_statements.Add(new AuthzDecisionStatement(element));
                    } else if (AttributeStatement.IsValid(element)) {
                        m_statements.Add(new AttributeStatement(element));
                    }
                }
            }
        }

        protected override System.Security.Cryptography.Xml.SignedXml CreateSignedXml()
        {
            // When no owner document is known yet, one comes from GetXml, so the signer sees the
            // same serialization that is written.
            if (ownerDocument == null) {
                XmlElement element = GetXml();
                ownerDocument = element.OwnerDocument;
            }
            SignedXmlAssertion xml = new SignedXmlAssertion(ownerDocument);
            return xml;
        }

        public IList<AttributeStatement> AttributeStatements
        {
            get
            {
                // A new list is built on every call, so changing it leaves the assertion
                // untouched; it is empty when there is no attribute statement.
                IList<AttributeStatement> attributeStatements = new List<AttributeStatement>();
                if (m_statements != null) {
                    foreach (Statement statement in m_statements) {
                        if (statement is AttributeStatement) {
                            attributeStatements.Add((AttributeStatement) statement);
                        }
                    }
                }
                return attributeStatements;
            }
        }

        public IList<AuthnStatement> AuthenticationStatements
        {
            get
            {
                // Same filtering as AttributeStatements, but for authentication statements.
                IList<AuthnStatement> authenticationStatements = new List<AuthnStatement>();
                if (m_statements != null) {
                    foreach (Statement statement in m_statements) {
                        if (statement is AuthnStatement) {
                            authenticationStatements.Add((AuthnStatement)statement);
                        }
                    }
                }
                return authenticationStatements;
            }
        }

        public IList<AuthzDecisionStatement> AuthorizationDecisionStatements
        {
            get
            {
                // Same filtering, but for authorization-decision statements.
                IList<AuthzDecisionStatement> authorizationDecisionStatements = new List<AuthzDecisionStatement>();
                if (m_statements != null) {
                    foreach (Statement statement in m_statements) {
                        if (statement is AuthzDecisionStatement) {
                            authorizationDecisionStatements.Add((AuthzDecisionStatement)statement); 
                        }
                    }
                }
                return authorizationDecisionStatements;
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("Assertion") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement assertionElement = xmlDocument.CreateElement("saml", "Assertion", "urn:oasis:names:tc:SAML:2.0:assertion");
            if (!String.IsNullOrEmpty(m_version)) {
                assertionElement.SetAttribute("Version", m_version);
            }
            if (!String.IsNullOrEmpty(m_id)) {
                assertionElement.SetAttribute("ID", m_id);
            }
            if (m_issueInstant != DateTime.MinValue) {
                assertionElement.SetAttribute("IssueInstant", Utility.ToDateTimeString(m_issueInstant));
            }

            if (m_issuer != null) {
                assertionElement.AppendChild(m_issuer.GetXml(xmlDocument));
            }

            // The signature goes right after Issuer and before Subject, imported as a deep copy
            // because it may belong to another document.
            if (SignatureElement != null) {
                assertionElement.AppendChild(xmlDocument.ImportNode(SignatureElement, true));
            }

            if (m_subject != null) {
                assertionElement.AppendChild(m_subject.GetXml(xmlDocument));
            }
            // Advice follows Conditions, as the schema orders them.
            if (m_conditions != null) {
                assertionElement.AppendChild(m_conditions.GetXml(xmlDocument));
            }
            if (m_advice != null) {
                assertionElement.AppendChild(m_advice.GetXml(xmlDocument));
            }
            // Statements are written in list order, so statements of different kinds keep their
            // interleaving.
            foreach (Statement statement in m_statements) {
                assertionElement.AppendChild(statement.GetXml(xmlDocument));
            }

            return assertionElement;
        }

        public Advice Advice
        {
            get { 
                return m_advice; 
            }
            set { 
                m_advice = value; 
            }
        }

        public Conditions Conditions
        {
            get { 
                return m_conditions; 
            }
            set { 
                m_conditions = value; 
            }
        }

        public override string Id
        {
            get { 
                return m_id; 
            }
            set { 
                m_id = value; 
            }
        }

        public DateTime IssueInstant
        {
            get { 
                return m_issueInstant; 
            }
            set { 
                m_issueInstant = value; 
            }
        }

        public Issuer Issuer
        {
            get { 
                return m_issuer; 
            }
            set { 
                m_issuer = value; 
            }
        }

        public IList<Statement> Statements
        {
            get { 
                return m_statements; 
            }
            set { 
                m_statements = value; 
            }
        }

        public Subject Subject
        {
            get { 
                return m_subject; 
            }
            set { 
                m_subject = value; 
            }
        }

        public string Version
        {
            get { 
                return m_version; 
            }
            set { 
                m_version = value; 
            }
        }
    }
}
