using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    /// <summary>
    /// Represents a SAML 2.0 &lt;StatusMessage /&gt; element.
    /// </summary>
    public class StatusMessage : SamlObject
    {
        private string message;

        /// <summary>
        /// Initializes a new instance of the StatusMessage class.
        /// </summary>
        public StatusMessage()
            : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the StatusMessage class.
        /// </summary>
        /// <param name="message">Message in the &lt;StatusMessage /&gt; element.</param>
        public StatusMessage(string message)
            : base(null)
        {
            this.message = message;
        }

        /// <summary>
        /// Initializes a new instance of the StatusMessage class.
        /// </summary>
        /// <param name="xmlElement">
        /// XmlElement that represents a SAML 2.0 &lt;StatusMessage /&gt; element.
        /// </param>
        public StatusMessage(XmlElement xmlElement)
            : base(xmlElement)
        {
            if (!StatusMessage.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAStatusMessage);
            }

            // InnerText joins the text of all descendants, so any markup inside the element is
            // flattened to plain text.
            this.message = xmlElement.InnerText;
        }

        /// <summary>
        /// Gets the message value in the &lt;StatusMessage /&gt; element.
        /// </summary>
        /// <returns>String value in the SAML 2.0 &lt;StatusMessage /&gt; element.</returns>
        public override string ToString()
        {
            return this.message;
        }

        /// <summary>
        /// Gets or sets the message in the &lt;StatusMessage /&gt; element.
        /// </summary>
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        /// <summary>
        /// Returns a value indicating whether the XmlElement is a valid SAML 2.0 &lt;StatusMessage /&gt; element.
        /// </summary>
        /// <param name="xmlElement">Any XmlElement.</param>
        /// <returns>True when the XmlElement is a &lt;StatusMessage /&gt; element, false otherwise.</returns>
        public static new bool IsValid(XmlElement xmlElement)
        {
            return (xmlElement.LocalName.Equals("StatusMessage"))
                && (xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol"));
        }

        /// <summary>
        /// Returns this object as an XML element.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument to create the element in.</param>
        /// <returns>XMLElement that represents the SAML &lt;StatusMessage /&gt; element.</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement root = xmlDocument.CreateElement("samlp", "StatusMessage", "urn:oasis:names:tc:SAML:2.0:protocol");
            // A null message writes an empty StatusMessage element rather than leaving the element
            // out.
            root.AppendChild(xmlDocument.CreateTextNode(this.message));
            return root;
        }
    }
}
