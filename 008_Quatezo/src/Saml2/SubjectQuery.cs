using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    /// <summary>
    /// SubjectQuery is the base for queries about a single Subject.
    /// </summary>
    public abstract class SubjectQuery : RequestAbstractType
    {
        private Subject m_subject;

        protected SubjectQuery()
            {
        }

        protected SubjectQuery(Subject subject) 
        {
            m_subject = subject;
        }

        protected SubjectQuery(XmlElement xmlElement) : base(xmlElement)
        {
            // SubjectQuery and the query elements derived from it (AttributeQuery, AuthnQuery,
            // AuthzDecisionQuery) pass; any other element is rejected here.
            if (!IsElementValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotASubjectQuery);
            }

            // go through child nodes
            foreach (XmlNode node in xmlElement.ChildNodes) {
                if (node is XmlElement) {
                    XmlElement element = (XmlElement) node;
                    if (Subject.IsValid(element)) {
                        // Other children are ignored; the last Subject read wins.
                        m_subject = new Subject(element);
                    }
                }
            }
        }

        internal static bool IsElementValid(XmlElement xmlElement)
        {
            return (xmlElement.LocalName.Equals("SubjectQuery") || xmlElement.LocalName.Equals("AttributeQuery") || xmlElement.LocalName.Equals("AuthnQuery") || xmlElement.LocalName.Equals("AuthzDecisionQuery")) && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        /// <summary>
        /// The Subject follows the base content (Issuer, Signature, Extensions), as the schema
        /// orders it.
        /// </summary>
        protected override void UpdateXml(XmlElement xmlElement)
        {
            base.UpdateXml(xmlElement);
            if (m_subject != null) {
                xmlElement.AppendChild(m_subject.GetXml(xmlElement.OwnerDocument));
            }
        }

        public Subject Subject
        {
            get { return m_subject; }
            set { m_subject = value; }
        }
    }
}
