/*
 * Represents a SAML 2.0 AssertionIDRequest, which asks for assertions by their IDs. The XML
 * constructor collects every AssertionIDRef child in document order. GetXml writes the common
 * request content through UpdateXml and then those references. CreateSignedXml signs over the
 * document that GetXml produces.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.Xml;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class AssertionIdRequest : RequestAbstractType
    {
        /// <summary>
        /// Starts empty in both constructors; the setter replaces the whole list.
        /// </summary>
        private IList<AssertionIdRef> m_assertionIdRefCollection;

        public AssertionIdRequest() : base((XmlElement) null)
        {
            m_assertionIdRefCollection = new List<AssertionIdRef>();
        }

        public AssertionIdRequest(XmlElement xmlElement) : base(xmlElement)
        {
            m_assertionIdRefCollection = new List<AssertionIdRef>();

            // The list exists before this check, but a wrong element still throws
            // XmlIsNotAnAssertionIdRequest.
            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAssertionIdRequest);
            }

            // go through child nodes
            foreach (XmlNode node in xmlElement.ChildNodes) {
                if (node is XmlElement) {
                    XmlElement element = (XmlElement) node;
                    // Children other than AssertionIDRef are ignored here.
                    if (AssertionIdRef.IsValid(element)) {
                        m_assertionIdRefCollection.Add(new AssertionIdRef(element));
                    }
                }
            }
        }

        // override
        protected override SignedXml CreateSignedXml()
        {	
            // When no owner document is known yet, one comes from GetXml.
            if (ownerDocument == null) {
                XmlElement element = GetXml();
                ownerDocument = element.OwnerDocument;
            }
            NameIdMappingResponseSignedXml xml = new NameIdMappingResponseSignedXml(ownerDocument);
            return xml;
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("AssertionIDRequest") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("saml", "AssertionIDRequest", "urn:oasis:names:tc:SAML:2.0:protocol");

            UpdateXml(xmlElement);

            // The references follow the base content, in list order.
            foreach (AssertionIdRef assertionIdRef in m_assertionIdRefCollection) {
                xmlElement.AppendChild(assertionIdRef.GetXml(xmlDocument));	
            }
            return xmlElement;
        }

        public IList<AssertionIdRef> AssertionIdRefs
        {
            get { 
                return m_assertionIdRefCollection; 
            }
            set { 
                m_assertionIdRefCollection = value; 
            }
        }
    }
}
