/*
 * Models an assertion Subject made of an optional NameIdentifier and an optional
 * SubjectConfirmation. The XML constructor checks the element with IsValid, then passes each
 * recognised child element to that type's own constructor for parsing. GetXml rebuilds
 * saml:Subject by asking each present part for its own element in the same target document.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    public class Subject : SamlObject
    {
        private NameIdentifier nameIdentifier;
        private SubjectConfirmation subjectConfirmation;

        public Subject() : base(null)
        {
        }

        public Subject(XmlElement xmlElement) : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotASubject);
            }
            // Each child is tested first with NameIdentifier.IsValid and then with
            // SubjectConfirmation.IsValid; unrecognised elements and non-element nodes are
            // skipped. If the same kind of child appears twice, the later one overwrites the
            // earlier, so only the last is kept.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    var element = (XmlElement) node;
                    if (NameIdentifier.IsValid(element))
                    {
                        nameIdentifier = new NameIdentifier(element);
                    }
                    else if (SubjectConfirmation.IsValid(element))
                    {
                        subjectConfirmation = new SubjectConfirmation(element);
                    }
                }
            }
        }

        public Subject(NameIdentifier nameIdentifier, SubjectConfirmation subjectConfirmation) : base(null)
        {
            this.nameIdentifier = nameIdentifier;
            this.subjectConfirmation = subjectConfirmation;
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }
            // Unlike the StatusDetail and StatusMessage types, this matches the assertion
            // namespace, not the protocol one.
            return xmlElement.LocalName.Equals("Subject") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }
            var xmlElement = xmlDocument.CreateElement("saml", "Subject", "urn:oasis:names:tc:SAML:1.0:assertion");
            // Null parts are left out, and the output order is fixed as NameIdentifier then
            // SubjectConfirmation, whatever order they were read in.
            if (nameIdentifier != null)
            {
                xmlElement.AppendChild(nameIdentifier.GetXml(xmlDocument));
            }
            if (subjectConfirmation != null)
            {
                xmlElement.AppendChild(subjectConfirmation.GetXml(xmlDocument));
            }
            return xmlElement;
        }

        public NameIdentifier NameIdentifier
        {
            get { return nameIdentifier; }
            set { nameIdentifier = value; }
        }

        public SubjectConfirmation SubjectConfirmation
        {
            get { return subjectConfirmation; }
            set { subjectConfirmation = value; }
        }
    }
}
