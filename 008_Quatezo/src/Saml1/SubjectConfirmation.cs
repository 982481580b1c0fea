/*
 * Models an assertion SubjectConfirmation holding a list of ConfirmationMethod values, an optional
 * SubjectConfirmationData and an optional xmldsig KeyInfo kept as raw XML. Parsing validates the
 * element, then sorts each child element into one of the three by testing
 * ConfirmationMethod.IsValid, SubjectConfirmationData.IsValid and the private KeyInfo check, in
 * that order. GetXml emits the parts in a fixed order: methods first, data second and KeyInfo
 * last, whatever the input order was.
 */
using System.Xml;
using System.Collections.Generic;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    public class SubjectConfirmation : SamlObject
    {
        private IList<ConfirmationMethod> confirmationMethods;
        private XmlElement keyInfo;
        private SubjectConfirmationData subjectConfirmationData;

        public SubjectConfirmation() : base(null)
        {
            confirmationMethods = new List<ConfirmationMethod>();
        }

        /// <summary>
        /// Convenience form for the case of exactly one confirmation method, given as its string
        /// value.
        /// </summary>
        public SubjectConfirmation(string confirmationMethod) : base(null)
        {
            confirmationMethods = new List<ConfirmationMethod>();
            confirmationMethods.Add(new ConfirmationMethod(confirmationMethod));
        }

        public SubjectConfirmation(XmlElement xmlElement) : base(null)
        {
            confirmationMethods = new List<ConfirmationMethod>();
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotASubjectConfirmation);
            }
            // Every ConfirmationMethod child is appended, so repeats accumulate in document order,
            // whereas a second SubjectConfirmationData or KeyInfo replaces the first. Unrecognised
            // elements and non-element nodes are ignored.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    var element = (XmlElement) node;
                    if (ConfirmationMethod.IsValid(element))
                    {
                        confirmationMethods.Add(new ConfirmationMethod(element));
                    }
                    else if (SubjectConfirmationData.IsValid(element))
                    {
                        subjectConfirmationData = new SubjectConfirmationData(element);
                    }
                    else if (IsKeyInfo(element))
                    {
                        // KeyInfo is stored as the original element, still owned by the source
                        // document, and is not parsed any further.
                        keyInfo = element;
                    }
                }
            }
        }

        private static bool IsKeyInfo(XmlElement element)
        {
            // Matches only on local name and the XML Signature namespace, using ordinal,
            // case-sensitive comparison.
            return element.LocalName.Equals("KeyInfo") && element.NamespaceURI.Equals("http://www.w3.org/2000/09/xmldsig#");
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new System.ArgumentNullException("xmlElement");
            }
            return xmlElement.LocalName.Equals("SubjectConfirmation") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new System.ArgumentNullException("xmlDocument");
            }
            XmlElement xmlElement = xmlDocument.CreateElement("saml", "SubjectConfirmation", "urn:oasis:names:tc:SAML:1.0:assertion");
            // GetXml enumerates confirmationMethods, so the list must not be null. The setter
            // accepts any list, including one that replaces the list the constructor created.
            foreach (ConfirmationMethod item in confirmationMethods)
            {
                xmlElement.AppendChild(item.GetXml(xmlDocument));
            }
            if (subjectConfirmationData != null)
            {
                xmlElement.AppendChild(subjectConfirmationData.GetXml(xmlDocument));
            }
            if (keyInfo != null)
            {
                // ImportNode deep-copies the raw KeyInfo into xmlDocument, because the stored
                // element may belong to another document and could not be appended directly.
                xmlElement.AppendChild(xmlDocument.ImportNode(keyInfo, deep: true));
            }
            return xmlElement;
        }

        public IList<ConfirmationMethod> ConfirmationMethods
        {
            get
            {
                return confirmationMethods;
            }
            set
            {
                confirmationMethods = value;
            }
        }

        public XmlElement KeyInfo
        {
            get
            {
                return keyInfo;
            }
            set
            {
                keyInfo = value;
            }
        }

        public SubjectConfirmationData SubjectConfirmationData
        {
            get
            {
                return subjectConfirmationData;
            }
            set
            {
                subjectConfirmationData = value;
            }
        }
    }
}
