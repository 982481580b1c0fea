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
            // Only an element named exactly SubjectQuery passes, so derived query elements with
            // other names are rejected here.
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
            return xmlElement.LocalName.Equals("SubjectQuery") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        public Subject Subject
        {
            get { return m_subject; }
            set { m_subject = value; }
        }
    }
}
