/*
 * Shared base for queries about a subject, holding an optional Subject. When parsing, it fills the
 * Subject from the last Subject child found. Its GetXml returns only the subject's element, or
 * null, so that derived classes can place it inside their own query element.
 */
using System.Xml;

namespace Quatezo.Saml1
{
    /// <summary>
    /// Base class for queries about a subject.
    /// </summary>
    public class SubjectQuery : Query
    {
        Subject _subject;
        protected SubjectQuery() : base(null)
        {
        }

        protected SubjectQuery(XmlElement xmlElement) : base(xmlElement)
        {
            // Every Subject child is parsed and each one overwrites the field, so with two Subject
            // children the second one is kept.
            foreach (XmlNode xmlNode in xmlElement.ChildNodes)
            {
                if (xmlNode is XmlElement)
                {
                    XmlElement xmlChild = (XmlElement)xmlNode;
                    if (Subject.IsValid(xmlChild))
                    {
                        _subject = new Subject(xmlChild);
                    }
                }
            }
        }

        protected SubjectQuery(Subject subject) : base(null)
        {
            _subject = subject;
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlSubject = null;
            if (_subject != null)
            {
                xmlSubject = _subject.GetXml(xmlDocument);
            }
            return xmlSubject;
        }

        public Subject Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                _subject = value;
            }
        }
    }
}
