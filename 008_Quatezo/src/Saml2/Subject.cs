using System;
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    /// <summary>
    /// Represents a SAML 2.0 &lt;Subject /&gt; element.
    /// </summary>
    public class Subject : SamlObject
    {
        private BaseId baseId;
        private EncryptedId encryptedId;
        private NameId nameId;
        private readonly IList<SubjectConfirmation> subjectConfirmations;

        /// <summary>
        /// Initializes a new instance of the Subject class.
        /// </summary>
        public Subject()
            : base(null)
        {
            this.subjectConfirmations = new List<SubjectConfirmation>();
        }

        /// <summary>
        /// Initializes a new instance of the Subject class.
        /// </summary>
        /// <param name="baseId">BaseId in the &lt;Subject /&gt;.</param>
        public Subject(BaseId baseId)
            : base(null)
        {
            this.subjectConfirmations = new List<SubjectConfirmation>();
            this.baseId = baseId;
        }

        /// <summary>
        /// Initializes a new instance of the Subject class.
        /// </summary>
        /// <param name="encryptedId">EncryptedId in the &lt;Subject /&gt;.</param>
        public Subject(EncryptedId encryptedId)
            : base(null)
        {
            this.subjectConfirmations = new List<SubjectConfirmation>();
            this.encryptedId = encryptedId;
        }

        /// <summary>
        /// Initializes a new instance of the Subject class.
        /// </summary>
        /// <param name="nameId">NameId in the &lt;Subject /&gt;.</param>
        public Subject(NameId nameId)
            : base(null)
        {
            this.subjectConfirmations = new List<SubjectConfirmation>();
            this.nameId = nameId;
        }

        /// <summary>
        /// Initializes a new instance of the Subject class.
        /// </summary>
        /// <param name="xmlElement">XmlElement that represents the SAML 2.0 &lt;Subject /&gt; element.</param>
        public Subject(XmlElement xmlElement)
            : base(xmlElement)
        {
            // The list is created before the type check, so every constructor leaves
            // SubjectConfirmations non-null.
            this.subjectConfirmations = new List<SubjectConfirmation>();

            if (!Subject.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotASubject);
            }

            // Each identifier kind keeps only its last occurrence, while every SubjectConfirmation
            // found is added in document order.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement)node;
                    if (BaseId.IsValid(childElement))
                    {
                        this.baseId = new BaseId(childElement);
                    }
                    else if (NameId.IsValid(childElement))
                    {
                        this.nameId = new NameId(childElement);
                    }
                    else if (EncryptedId.IsValid(childElement))
                    {
                        this.encryptedId = new EncryptedId(childElement);
                    }
                    else if (SubjectConfirmation.IsValid(childElement))
                    {
                        this.subjectConfirmations.Add(new SubjectConfirmation(childElement));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the BaseId in the &lt;Subject /&gt; element.
        /// </summary>
        public BaseId BaseId
        {
            get { return this.baseId; }
            set { this.baseId = value; }
        }

        /// <summary>
        /// Gets or sets the EncryptedId in the &lt;Subject /&gt; element.
        /// </summary>
        public EncryptedId EncryptedId
        {
            get { return this.encryptedId; }
            set { this.encryptedId = value; }
        }

        /// <summary>
        /// Gets or sets the NameId in the &lt;Subject /&gt; element.
        /// </summary>
        public NameId NameId
        {
            get { return this.nameId; }
            set { this.nameId = value; }
        }

        /// <summary>
        /// Gets the list of SubjectConfirmations in the &lt;Subject /&gt; element.
        /// </summary>
        public IList<SubjectConfirmation> SubjectConfirmations
        {
            get { return this.subjectConfirmations; }
        }

        /// <summary>
        /// Returns a value indicating whether the XmlElement is a valid SAML 2.0 &lt;Subject /&gt; element.
        /// </summary>
        /// <param name="xmlElement">Any XmlElement.</param>
        /// <returns>True when the XmlElement is a &lt;Subject /&gt; element, false otherwise.</returns>
        public static new bool IsValid(XmlElement xmlElement)
        {
            return (xmlElement.LocalName.Equals("Subject"))
                && (xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion"));
        }

        /// <summary>
        /// Returns this object as an XML element.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument to create the element in.</param>
        /// <returns>XmlElement that represents the SAML 2.0 &lt;Subject /&gt; element.</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement root = xmlDocument.CreateElement("saml", "Subject", "urn:oasis:names:tc:SAML:2.0:assertion");
            // Only one identifier is written, chosen as BaseId first, then NameId, then
            // EncryptedId. If several are set, the lower-priority ones are dropped from the
            // output.
            if (this.baseId != null)
            {
                root.AppendChild(this.baseId.GetXml(xmlDocument));
            }
            else if (this.nameId != null)
            {
                root.AppendChild(this.nameId.GetXml(xmlDocument));
            }
            else if (this.encryptedId != null)
            {
                root.AppendChild(this.encryptedId.GetXml(xmlDocument));
            }
            // Confirmations always follow the identifier, in list order. An empty list adds
            // nothing.
            foreach (SubjectConfirmation subjectConfirmation in this.subjectConfirmations)
            {
                root.AppendChild(subjectConfirmation.GetXml(xmlDocument));
            }
            return root;
        }
    }
}
