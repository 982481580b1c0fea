using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    /// <summary>
    /// Represents a SAML 2.0 &lt;StatusCode /&gt; element.
    /// </summary>
    public class StatusCode : SamlObject
    {
        private string code;
        private StatusCode subordinateStatusCode;

        /// <summary>
        /// Initializes a new instance of the StatusCode class.
        /// </summary>
        public StatusCode()
            : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the StatusCode class.
        /// </summary>
        /// <param name="code">Code in the &lt;StatusCode /&gt; element.</param>
        public StatusCode(string code)
            : base(null)
        {
            this.code = code;
        }

        /// <summary>
        /// Initializes a new instance of the StatusCode class.
        /// </summary>
        /// <param name="xmlElement">XmlElement that represents a SAML 2.0 &lt;StatusCode /&gt; element.</param>
        public StatusCode(XmlElement xmlElement)
            : base(xmlElement)
        {
            if (!StatusCode.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAStatusCode);
            }

            // Without the Value attribute, code stays null. GetXml then writes no Value attribute,
            // because it skips null and empty codes.
            if (xmlElement.HasAttribute("Value"))
            {
                this.code = xmlElement.GetAttribute("Value");
            }

            // Only direct children are checked. A nested StatusCode is parsed recursively, and if
            // several sit at the same level, only the last is kept.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement)node;
                    if (StatusCode.IsValid(childElement))
                    {
                        this.subordinateStatusCode = new StatusCode(childElement);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the code in the &lt;StatusCode /&gt; element.
        /// </summary>
        /// <returns>Code value in the SAML 2.0 &lt;StatusCode /&gt; element.</returns>
        public override string ToString()
        {
            // This returns null when no Value was read or set.
            return this.code;
        }

        /// <summary>
        /// Gets or sets the code in the &lt;StatusCode /&gt; element.
        /// </summary>
        public string Code
        {
            get { return this.code; }
            set { this.code = value; }
        }

        /// <summary>
        /// Gets or sets the status code within the &lt;StatusCode /&gt; element.
        /// </summary>
        public StatusCode SubordinateStatusCode
        {
            get { return this.subordinateStatusCode; }
            set { this.subordinateStatusCode = value; }
        }

        /// <summary>
        /// Returns a value indicating whether the XmlElement is a valid SAML 2.0 &lt;StatusCode /&gt; element.
        /// </summary>
        /// <param name="xmlElement">Any XmlElement.</param>
        /// <returns>True when the XmlElement is a &lt;StatusCode /&gt; element, false otherwise.</returns>
        public static new bool IsValid(XmlElement xmlElement)
        {
            return (xmlElement.LocalName.Equals("StatusCode"))
                && (xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol"));
        }

        /// <summary>
        /// Returns this object as an XML element.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument to create the element in.</param>
        /// <returns>XMLElement that represents the SAML &lt;StatusCode /&gt; element.</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement root = xmlDocument.CreateElement("samlp", "StatusCode", "urn:oasis:names:tc:SAML:2.0:protocol");
            // An empty code gives a StatusCode element with no Value attribute, not one with
            // Value="".
            if (!string.IsNullOrEmpty(this.code))
            {
                root.SetAttribute("Value", this.code);
            }
            if (this.subordinateStatusCode != null)
            {
                root.AppendChild(this.subordinateStatusCode.GetXml(xmlDocument));
            }
            return root;
        }
    }
}
