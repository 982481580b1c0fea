/*
 * Holds the attributes and the Issuer, Signature, Extensions and Status children shared by SAML
 * 2.0 status responses. A new response gets a generated ID, version 2.0 and the current UTC time.
 * The XML constructor reads whichever of these attributes and children are present. A derived
 * GetXml creates its element, calls UpdateXml to write this shared content, and then appends its
 * own children, as ArtifactResponse does with Message. IsSuccess checks the parsed or assigned
 * Status.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public abstract class StatusResponseType : SignableSaml2Object
    {
        private string m_consent;
        private string m_destination;
        private Extensions m_extensions;
        private string m_id;
        private string m_inResponseTo;
        /// <summary>
        /// DateTime.MinValue marks the instant as unset, and UpdateXml then omits it.
        /// </summary>
        private DateTime m_issueInstant;
        private Issuer m_issuer;
        private Status m_status;
        private string m_version;

        // init
        protected StatusResponseType() : base((XmlElement) null)
        {
            m_issueInstant = DateTime.MinValue;
            // The ID comes from the configured SamlSettings.IdentifierGenerator, so a new response
            // has an ID without the caller setting one.
            m_id = SamlSettings.IdentifierGenerator.Generate();
            m_version = "2.0";
            m_issueInstant = DateTime.UtcNow;
        }

        protected StatusResponseType(XmlElement xmlElement) : base(xmlElement)
        {
            // The value stays MinValue when IssueInstant is absent, so it is not written back.
            m_issueInstant = DateTime.MinValue;

            // optional attributes
            if (xmlElement.HasAttribute("ID")) {
                // An absent attribute leaves its field null, and Version is not defaulted here
                // either.
                m_id = xmlElement.GetAttribute("ID");
            }
            if (xmlElement.HasAttribute("InResponseTo")) {
                m_inResponseTo = xmlElement.GetAttribute("InResponseTo");
            }
            if (xmlElement.HasAttribute("Version")) {
                m_version = xmlElement.GetAttribute("Version");
            }
            if (xmlElement.HasAttribute("IssueInstant")) {
                m_issueInstant = Utility.FromDateTimeString(xmlElement.GetAttribute("IssueInstant"));
            }
            if (xmlElement.HasAttribute("Destination")) {
                m_destination = xmlElement.GetAttribute("Destination");
            }
            if (xmlElement.HasAttribute("Consent")) {
                m_consent = xmlElement.GetAttribute("Consent");
            }

            // child nodes
            foreach (XmlNode node in xmlElement.ChildNodes) {
                if (node is XmlElement) {
                    XmlElement element = (XmlElement) node;
                    // The first match wins, and a repeated child keeps its last occurrence; other
                    // children are left for the derived class to read.
                    if (IsSignatureElement(element)) {
                        signature = element;
                    } else if (Issuer.IsValid(element)) {
                        m_issuer = new Issuer(element);
                    } else if (Extensions.IsValid(element)) {
                        m_extensions = new Extensions(element);
                    } else if (Status.IsValid(element)) {
                        m_status = new Status(element);
                    }
                }
            }
        }

        public bool IsSuccess()
        {
            // A missing Status, StatusCode or Code gives false, and the code must equal the
            // Success URI exactly, so a Requester or Responder code also gives false.
            return (m_status != null) && (m_status.StatusCode != null) && (m_status.StatusCode.Code != null) && m_status.StatusCode.Code.Equals("urn:oasis:names:tc:SAML:2.0:status:Success");
        }

        /// <summary>
        /// Sets the attributes first, then appends the children in the order Issuer, Signature,
        /// Extensions, Status; a derived class appends its own content afterwards.
        /// </summary>
        protected void UpdateXml(XmlElement xmlElement)
        {
            if (!String.IsNullOrEmpty(m_id)) {
                xmlElement.SetAttribute("ID", m_id);
            }
            if (!String.IsNullOrEmpty(m_inResponseTo)) {
                xmlElement.SetAttribute("InResponseTo", m_inResponseTo);
            }
            if (!String.IsNullOrEmpty(m_version)) {
                xmlElement.SetAttribute("Version", m_version);
            }
            if (m_issueInstant != DateTime.MinValue) {
                xmlElement.SetAttribute("IssueInstant", Utility.ToDateTimeString(m_issueInstant));
            }
            if (!String.IsNullOrEmpty(m_destination)) {
                xmlElement.SetAttribute("Destination", m_destination);
            }
            if (!String.IsNullOrEmpty(m_consent)) {
                xmlElement.SetAttribute("Consent", m_consent);
            }
            if (m_issuer != null) {
                xmlElement.AppendChild(m_issuer.GetXml(xmlElement.OwnerDocument));
            }
            if (signature != null) {
                // Imported as a deep copy because the stored signature may belong to the parsed
                // document rather than the one being written.
                xmlElement.AppendChild(xmlElement.OwnerDocument.ImportNode(signature, true));
            }
            if (m_extensions != null) {
                xmlElement.AppendChild(m_extensions.GetXml(xmlElement.OwnerDocument));
            }
            if (m_status != null) {
                xmlElement.AppendChild(m_status.GetXml(xmlElement.OwnerDocument));
            }
        }

        public string Consent
        {
            get { 
                return m_consent; 
            }
            set { 
                m_consent = value; 
            }
        }

        public string Destination
        {
            get { 
                return m_destination; 
            }
            set { 
                m_destination = value; 
            }
        }

        public Extensions Extensions
        {
            get { 
                return m_extensions; 
            }
            set { 
                m_extensions = value; 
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

        public string InResponseTo
        {
            get { 
                return m_inResponseTo; 
            }
            set { 
                m_inResponseTo = value; 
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

        public Status Status
        {
            get { 
                return m_status; 
            }
            set { m_status = value; }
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
