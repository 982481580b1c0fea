/*
 * Shared base for SAML elements whose content is XML-encrypted. It holds one EncryptedData element
 * and a list of EncryptedKey elements. The XML constructor takes these from the direct xenc
 * children, and UpdateXml copies them under a new element when a subclass writes itself out.
 * GetEncryptedKeyObjects parses the stored key elements into EncryptedKey objects for decryption.
 */
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public abstract class EncryptedElementType : SamlObject
    {
        // Elements
        private XmlElement encryptedData;
        private XmlNodeList encryptedKeys;

        #region Constructors

        protected EncryptedElementType ()
        {
        }

        protected EncryptedElementType(XmlElement xmlElement) :  base (xmlElement)
        {
            // The "*" step looks only at direct child elements. Matching on local-name() and
            // namespace-uri() avoids needing a namespace manager. If there is no match, the cast
            // gives null.
            encryptedData = (XmlElement) xmlElement.SelectSingleNode("*[local-name(.) = 'EncryptedData' and " + "namespace-uri(.) = 'http://www.w3.org/2001/04/xmlenc#']");
            // SelectNodes returns an empty list, not null, when no EncryptedKey children exist.
            encryptedKeys = xmlElement.SelectNodes("*[local-name(.) = 'EncryptedKey' and namespace-uri(.) = 'http://www.w3.org/2001/04/xmlenc#']");
        }

        /// <summary>
        /// The base SamlObject is built from the EncryptedData element itself, not from an
        /// enclosing wrapper.
        /// </summary>
        public EncryptedElementType(XmlElement encryptedData, XmlNodeList encryptedKeys) : base(encryptedData)
        {
            this.encryptedData = encryptedData;
            this.encryptedKeys = encryptedKeys;
        }

        #endregion Constructors

        /// <summary>
        /// ImportNode makes deep copies, which is needed because the stored nodes belong to another
        /// document. The source nodes are left in place. Data is written before keys, and null
        /// fields are skipped.
        /// </summary>
        protected void UpdateXml(XmlElement xmlElement)
        {
            if (encryptedData != null)
            {
                xmlElement.AppendChild(xmlElement.OwnerDocument.ImportNode(encryptedData, true));
            }

            if (encryptedKeys != null)
            {
                foreach (XmlElement encryptedKey in encryptedKeys)
                {
                    xmlElement.AppendChild(xmlElement.OwnerDocument.ImportNode(encryptedKey, true));
                }
            }
        }

        #region Public Properties

        public XmlElement EncryptedData
        {
            get { return encryptedData; }
            set { encryptedData = value; }
        }

        public XmlNodeList EncryptedKeys
        {
            get { return encryptedKeys; }
            set { encryptedKeys = value; }
        }

        /// <summary>
        /// EncryptedKeys must be non-null here; the parameterless and encrypting constructors leave
        /// it null, so enumeration would throw NullReferenceException.
        /// </summary>
        public IList<EncryptedKey> GetEncryptedKeyObjects()
        {
            var encryptedKeys = new List<EncryptedKey>();
            foreach (XmlElement encryptedKeyElement in EncryptedKeys)
            {
                var encryptedKey = new EncryptedKey();
                encryptedKey.LoadXml(encryptedKeyElement);
                encryptedKeys.Add(encryptedKey);
            }

            return encryptedKeys;
        }

        #endregion Public Properties
    }
}
