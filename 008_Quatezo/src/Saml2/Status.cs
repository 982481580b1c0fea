using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    /// <summary>
    /// Represents a SAML 2.0 &lt;Status /&gt; element.
    /// </summary>
    public class Status : SamlObject
    {
        private StatusCode statusCode;
        private StatusDetail statusDetail;
        private StatusMessage statusMessage;

        /// <summary>
        /// Initializes a new instance of the Status class.
        /// </summary>
        public Status()
            : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Status class.
        /// </summary>
        /// <param name="xmlElement">XmlElement that represents a SAML 2.0 &lt;Status /&gt; element.</param>
        public Status(XmlElement xmlElement)
            : base(xmlElement)
        {
            // The type check comes before any child is read, so a wrong element fails at once and
            // no fields are set.
            if (!Status.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAStatus);
            }

            // Children are matched by name and namespace, not by position. Unknown elements, text
            // and comments are skipped, and if a kind repeats, the last one wins.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement)node;
                    if (StatusCode.IsValid(childElement))
                    {
                        this.statusCode = new StatusCode(childElement);
                    }
                    else if (StatusMessage.IsValid(childElement))
                    {
                        this.statusMessage = new StatusMessage(childElement);
                    }
                    else if (StatusDetail.IsValid(childElement))
                    {
                        this.statusDetail = new StatusDetail(childElement);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the Status class.
        /// </summary>
        /// <param name="statusCode">The status code.</param>
        /// <param name="statusMessage">The status message.</param>
        public Status(string statusCode, string statusMessage)
            : base(null)
        {
            // The status code is always created, even when the string is null or empty. The
            // message is added only when it has text.
            this.statusCode = new StatusCode(statusCode);
            if (!string.IsNullOrEmpty(statusMessage))
            {
                this.statusMessage = new StatusMessage(statusMessage);
            }
        }

        /// <summary>
        /// Initializes a new instance of the Status class.
        /// </summary>
        /// <param name="statusCode">The status code.</param>
        /// <param name="subordinateStatusCode">The subordinate status code.</param>
        /// <param name="statusMessage">The status message.</param>
        public Status(string statusCode, string subordinateStatusCode, string statusMessage)
            : base(null)
        {
            this.statusCode = new StatusCode(statusCode);
            // A null or empty subordinate code leaves the top-level code with no nested
            // StatusCode.
            if (!string.IsNullOrEmpty(subordinateStatusCode))
            {
                this.statusCode.SubordinateStatusCode = new StatusCode(subordinateStatusCode);
            }
            if (!string.IsNullOrEmpty(statusMessage))
            {
                this.statusMessage = new StatusMessage(statusMessage);
            }
        }

        /// <summary>
        /// Gets the status code in the &lt;StatusCode /&gt; element.
        /// </summary>
        public StatusCode StatusCode
        {
            get { return this.statusCode; }
            set { this.statusCode = value; }
        }

        /// <summary>
        /// Gets the status detail in the &lt;StatusDetail /&gt; element.
        /// </summary>
        public StatusDetail StatusDetail
        {
            get { return this.statusDetail; }
            set { this.statusDetail = value; }
        }

        /// <summary>
        /// Gets the status message in the &lt;StatusMessage /&gt; element.
        /// </summary>
        public StatusMessage StatusMessage
        {
            get { return this.statusMessage; }
            set { this.statusMessage = value; }
        }

        /// <summary>
        /// Returns a value indicating whether the XmlElement is a valid SAML 2.0 &lt;Status /&gt; element.
        /// </summary>
        /// <param name="xmlElement">Any XmlElement.</param>
        /// <returns>True when the XmlElement is a &lt;Status /&gt; element, false otherwise.</returns>
        public static new bool IsValid(XmlElement xmlElement)
        {
            // Only the SAML 2.0 protocol namespace matches, so a SAML 1.0 Status element returns
            // false here.
            return (xmlElement.LocalName.Equals("Status"))
                && (xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol"));
        }

        /// <summary>
        /// Returns this object as an XML element.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument to create the element in.</param>
        /// <returns>XmlElement that represents the SAML &lt;Status /&gt; element.</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            // Children are written as code, then message, then detail, whatever order they were
            // read in. Each null part is left out.
            XmlElement root = xmlDocument.CreateElement("samlp", "Status", "urn:oasis:names:tc:SAML:2.0:protocol");
            if (statusCode != null)
            {
                root.AppendChild(this.statusCode.GetXml(xmlDocument));
            }
            if (statusMessage != null)
            {
                root.AppendChild(this.statusMessage.GetXml(xmlDocument));
            }
            if (statusDetail != null)
            {
                root.AppendChild(this.statusDetail.GetXml(xmlDocument));
            }
            return root;
        }
    }
}
