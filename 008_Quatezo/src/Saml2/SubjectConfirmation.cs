using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    /// <summary>
    /// Represents a SAML 2.0 &lt;SubjectConfirmation /&gt; element.
    /// </summary>
    public class SubjectConfirmation : SamlObject
    {
        private BaseId baseId;
        private EncryptedId encryptedId;
        private string method;
        private NameId nameId;
        private SubjectConfirmationData subjectConfirmationData;

        /// <summary>
        /// Initializes a new instance of the SubjectConfirmation class.
        /// </summary>
        public SubjectConfirmation()
            : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SubjectConfirmation class.
        /// </summary>
        /// <param name="method">Method in the &lt;SubjectConfirmation /&gt; element.</param>
        public SubjectConfirmation(string method)
            : base(null)
        {
            this.method = method;
        }

        /// <summary>
        /// Initializes a new instance of the SubjectConfirmation class.
        /// </summary>
        /// <param name="xmlElement">XmlElement that represents the SAML 2.0 &lt;SubjectConfirmation /&gt; element.</param>
        public SubjectConfirmation(XmlElement xmlElement)
            : base(xmlElement)
        {
            if (!SubjectConfirmation.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotASubjectConfirmation);
            }

            // GetAttribute returns an empty string, not null, when Method is absent, so method is
            // "" in that case.
            this.method = xmlElement.GetAttribute("Method");

            // As in Subject, a repeated identifier or data element overwrites the earlier one, and
            // only the last is kept.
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
                    else if (SubjectConfirmationData.IsValid(childElement))
                    {
                        this.subjectConfirmationData = new SubjectConfirmationData(childElement);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the SubjectConfirmation class.
        /// </summary>
        /// <param name="method">Method in the &lt;SubjectConfirmation /&gt; element.</param>
        /// <param name="baseId">BaseID in the &lt;SubjectConfirmation /&gt; element.</param>
        public SubjectConfirmation(string method, BaseId baseId)
            : base(null)
        {
            this.method = method;
            this.baseId = baseId;
        }

        /// <summary>
        /// Initializes a new instance of the SubjectConfirmation class.
        /// </summary>
        /// <param name="method">Method in the &lt;SubjectConfirmation /&gt; element.</param>
        /// <param name="encryptedId">EncryptedID in the &lt;SubjectConfirmation /&gt; element.</param>
        public SubjectConfirmation(string method, EncryptedId encryptedId)
            : base(null)
        {
            this.method = method;
            this.encryptedId = encryptedId;
        }

        /// <summary>
        /// Initializes a new instance of the SubjectConfirmation class.
        /// </summary>
        /// <param name="method">Method in the &lt;SubjectConfirmation /&gt; element.</param>
        /// <param name="nameId">NameID in the &lt;SubjectConfirmation /&gt; element.</param>
        public SubjectConfirmation(string method, NameId nameId)
            : base(null)
        {
            this.method = method;
            this.nameId = nameId;
        }

        /// <summary>
        /// Gets or sets the BaseID in the &lt;SubjectConfirmation /&gt; element.
        /// </summary>
        public BaseId BaseId
        {
            get { return this.baseId; }
            set { this.baseId = value; }
        }

        /// <summary>
        /// Gets or sets the EncryptedID in the &lt;SubjectConfirmation /&gt; element.
        /// </summary>
        public EncryptedId EncryptedId
        {
            get { return this.encryptedId; }
            set { this.encryptedId = value; }
        }

        /// <summary>
        /// Gets or sets the Method in the &lt;SubjectConfirmation /&gt; element.
        /// </summary>
        public string Method
        {
            get { return this.method; }
            set { this.method = value; }
        }

        /// <summary>
        /// Gets or sets the NameID in the &lt;SubjectConfirmation /&gt; element.
        /// </summary>
        public NameId NameId
        {
            get { return this.nameId; }
            set { this.nameId = value; }
        }

        /// <summary>
        /// Gets or sets the SubjectConfirmationData within the &lt;SubjectConfirmation /&gt; element.
        /// </summary>
        public SubjectConfirmationData SubjectConfirmationData
        {
            get { return this.subjectConfirmationData; }
            set { this.subjectConfirmationData = value; }
        }

        /// <summary>
        /// Returns a value indicating whether the XmlElement is a valid SAML 2.0 &lt;SubjectConfirmation /&gt; element.
        /// </summary>
        /// <param name="xmlElement">Any XmlElement.</param>
        /// <returns>True when the XmlElement is a &lt;SubjectConfirmation /&gt; element, false otherwise.</returns>
        public static new bool IsValid(XmlElement xmlElement)
        {
            return (xmlElement.LocalName.Equals("SubjectConfirmation"))
                && (xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion"));
        }

        /// <summary>
        /// Returns this object as an XML element.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument to create the element in.</param>
        /// <returns>XmlElement that represents the SAML 2.0 &lt;SubjectConfirmation /&gt; element.</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement root = xmlDocument.CreateElement("saml", "SubjectConfirmation", "urn:oasis:names:tc:SAML:2.0:assertion");
            if (!string.IsNullOrEmpty(this.method))
            {
                root.SetAttribute("Method", this.method);
            }
            // The same single-identifier rule as Subject applies here: BaseId wins over NameId,
            // and NameId wins over EncryptedId. Method is written before the identifier.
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
            // SubjectConfirmationData is always written last, after the identifier.
            if (this.subjectConfirmationData != null)
            {
                root.AppendChild(this.subjectConfirmationData.GetXml(xmlDocument));
            }
            return root;
        }
    }
}
