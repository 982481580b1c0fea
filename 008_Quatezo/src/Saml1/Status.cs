using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    /// Represents a SAML 1.0 &lt;Status /&gt; element.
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
        /// <param name="code">StatusCode code value for the &lt;StatusCode /&gt; element.</param>
        public Status(string code)
            : base(null)
        {
            // Only the code is set, and the message stays null, so GetXml writes just a
            // StatusCode.
            this.statusCode = new StatusCode(code);
        }

        /// <summary>
        /// Initializes a new instance of the Status class.
        /// </summary>
        /// <param name="xmlElement">XmlElement that represents the SAML 1.0 &lt;Status /&gt; element.</param>
        public Status(XmlElement xmlElement)
            : base(xmlElement)
        {
            if (!Status.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAStatus);
            }

            // Children are matched by name and namespace. Other nodes are ignored, and a repeated
            // kind keeps its last occurrence.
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
        /// <param name="code">The code value for the &lt;StatusCode /&gt; element.</param>
        /// <param name="message">The message value for the &lt;StatusMessage /&gt; element.</param>
        public Status(string code, string message)
            : base(null)
        {
            this.statusCode = new StatusCode(code);
            // Unlike the SAML 2.0 overload, the message is always created, even for null or empty
            // text. GetXml then writes a StatusMessage element.
            this.statusMessage = new StatusMessage(message);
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
        /// Returns a value indicating whether the status code is Success.
        /// </summary>
        /// <returns>True when the status code is Success, false otherwise.</returns>
        public bool IsSuccess()
        {
            // A Status with no StatusCode counts as not successful.
            if (statusCode == null)
            {
                return false;
            }
            else
            {
                // This compares against the unprefixed "Success". It relies on the StatusCode
                // parser removing a leading "samlp:" prefix, so a code read as "samlp:Success"
                // still matches.
                return statusCode.Code == StatusCodes.Success;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the XmlElement is a valid SAML 1.0 &lt;Status /&gt; element.
        /// </summary>
        /// <param name="xmlElement">Any XmlElement.</param>
        /// <returns>True when the XmlElement is a &lt;Status /&gt; element, false otherwise.</returns>
        public static new bool IsValid(XmlElement xmlElement)
        {
            // Unlike the SAML 2.0 checks, a null element throws here instead of causing a null
            // dereference.
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }

            return (xmlElement.LocalName.Equals("Status"))
                && (xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:protocol"));
        }

        /// <summary>
        /// Returns this object as an XML element.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument to create the element in.</param>
        /// <returns>XML that represents the SAML &lt;Status /&gt;.</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }

            // The output order is always code, message, detail, and null parts are left out.
            XmlElement root = xmlDocument.CreateElement("samlp", "Status", "urn:oasis:names:tc:SAML:1.0:protocol");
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
