/*
 * Models a SAML 2.0 Evidence element as an untyped list. When parsing, each child is dispatched to
 * the first of four types whose IsValid accepts it: AssertionIdRef, AssertionUriRef, Assertion or
 * EncryptedAssertion. When writing, items are dispatched on their runtime type in the same order.
 * Objects of any other type are skipped when written, and unrecognised children are dropped when
 * read.
 */
using System;
using System.Xml;
using System.Collections;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class Evidence : SamlObject
    {
        // Elements
        private IList items;

        public Evidence() : base()
        {
            // The list is an ArrayList, so items of any type can be added; only the four handled
            // types produce output.
            items = new ArrayList();
        }

        public Evidence(XmlElement xmlElement) : base(xmlElement)
        {
            items = new ArrayList();

            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnEvidence);
            }

            // Item order follows document order, and GetXml writes the items back in that same
            // order.
            foreach (var childNode in xmlElement.ChildNodes)
            {
                if (childNode is XmlElement)
                {
                    var childElement = (XmlElement) childNode;
                    if (AssertionIdRef.IsValid(childElement))
                    {
                        items.Add(new AssertionIdRef(childElement));
                    }
                    else if (AssertionUriRef.IsValid(childElement))
                    {
                        items.Add(new AssertionUriRef(childElement));
                    }
                    else if (Assertion.IsValid(childElement))
                    {
                        items.Add(new Assertion(childElement));
                    }
                    else if (EncryptedAssertion.IsValid(childElement))
                    {
                        items.Add(new EncryptedAssertion(childElement));
                    }
                }
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("Evidence") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            var evidenceElement = xmlDocument.CreateElement("saml", "Evidence", "urn:oasis:names:tc:SAML:2.0:assertion");

            // Items that are none of the four types add nothing to the output and raise no error.
            foreach (object item in items)
            {
                if (item is AssertionIdRef)
                {
                    evidenceElement.AppendChild(((AssertionIdRef)item).GetXml(xmlDocument));
                }
                else if (item is AssertionUriRef)
                {
                    evidenceElement.AppendChild(((AssertionUriRef)item).GetXml(xmlDocument));
                }
                else if (item is Assertion)
                {
                    evidenceElement.AppendChild(((Assertion)item).GetXml(xmlDocument));
                }
                else if (item is EncryptedAssertion)
                {
                    evidenceElement.AppendChild(((EncryptedAssertion)item).GetXml(xmlDocument));
                }
            }

            return evidenceElement;
        }

        /// <summary>
        /// Replacing the list with null makes GetXml throw when it enumerates it.
        /// </summary>
        public IList Items
        {
            get { return items; }
            set { items = value; }
        }
    }
}
