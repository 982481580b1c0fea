/*
 * Shared base for statements about a subject, mirroring SubjectQuery. The parsing constructor
 * keeps the last Subject child found among the element's children. GetXml returns just that
 * subject's element, or null when none is set, and leaves derived statements to create their own
 * element and append it.
 */
using System.Xml;

namespace Quatezo.Saml1
{
    public abstract class SubjectStatement : Statement
    {
        Subject _subject;

        protected SubjectStatement() : base(null)
        {
        }

        protected SubjectStatement(XmlElement xmlElement) : base(xmlElement)
        {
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

        protected SubjectStatement(Subject subject)
            : base(null)
        {
            _subject = subject;
        }

        #region - methods -

        /// <summary>
        /// Returning null rather than an empty element lets derived GetXml methods skip the subject
        /// by testing the result.
        /// </summary>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlSubject = null;
            if (_subject != null)
            {
                xmlSubject = _subject.GetXml(xmlDocument);
            }
            return xmlSubject;
        }

        #endregion

        #region - properties -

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

        #endregion

    }
}
