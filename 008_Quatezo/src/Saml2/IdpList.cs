/*
 * Models a samlp:IDPList: an ordered list of IdpEntry children plus an optional GetComplete.
 * Parsing dispatches each child element by IsValid. GetXml writes every entry first and then
 * GetComplete, whatever order the input used.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class IdpList : SamlObject
    {
        // Elements
        private GetComplete getComplete;
        /// <summary>
        /// Readonly with no property setter, so entries are changed only through the IdpEntries
        /// list.
        /// </summary>
        private readonly IList<IdpEntry> idpEntries;

        public IdpList() : base()
        {
            idpEntries = new List<IdpEntry>();
        }

        public IdpList(XmlElement xmlElement) : base(xmlElement)
        {
            idpEntries = new List<IdpEntry>();

            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnIdpList);
            }

            foreach (var childNode in xmlElement.ChildNodes)
            {
                if (childNode is XmlElement)
                {
                    var childElement = (XmlElement) childNode;
                    if (IdpEntry.IsValid(childElement))
                    {
                        // Entries keep document order, and an invalid entry throws from the
                        // IdpEntry constructor.
                        idpEntries.Add(new IdpEntry(childElement));
                    }
                    else if (Quatezo.Saml2.GetComplete.IsValid(childElement))
                    {
                        // When several GetComplete children exist, the last one wins.
                        getComplete = new GetComplete(childElement);
                    }
                }
            }
        }

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("IDPList") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            var element = xmlDocument.CreateElement("samlp", "IDPList", "urn:oasis:names:tc:SAML:2.0:protocol");
            if (idpEntries != null)
            {
                foreach (IdpEntry idpEntry in idpEntries)
                {
                    element.AppendChild(idpEntry.GetXml(xmlDocument));
                }
            }

            // GetComplete is always written after all entries.
            if (getComplete != null)
            {
                element.AppendChild(getComplete.GetXml(xmlDocument));
            }

            return element;
        }

        public GetComplete GetComplete
        {
            get { return getComplete; }
            set { getComplete = value; }
        }

        public IList<IdpEntry> IdpEntries
        {
            get { return idpEntries; }
        }
    }
}
