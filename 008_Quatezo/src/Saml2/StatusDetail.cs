using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    /// <summary>
    /// Represents a SAML 2.0 &lt;StatusDetail /&gt; element.
    /// </summary>
    public class StatusDetail : SamlObject
    {
        /// <summary>
        /// This stays null when the object is built with the parameterless constructor. There is no
        /// setter, so that instance always writes an empty StatusDetail.
        /// </summary>
        private readonly XmlNodeList details;

        /// <summary>
        /// Initializes a new instance of the StatusDetail class.
        /// </summary>
        public StatusDetail()
            : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the StatusDetail class.
        /// </summary>
        /// <param name="xmlElement">XmlElement that represents the SAML 2.0 &lt;StatusDetail /&gt; element.</param>
        public StatusDetail(XmlElement xmlElement)
            : base(xmlElement)
        {
            if (!StatusDetail.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAStatusDetail);
            }

            // This keeps the live child list of the source element, text nodes included, so later
            // changes to that element show up here.
            this.details = xmlElement.ChildNodes;
        }

        /// <summary>
        /// Gets the details in the &lt;StatusDetail /&gt; element.
        /// </summary>
        public XmlNodeList Details
        {
            get { return this.details; }
        }

        /// <summary>
        /// Returns a value indicating whether the XmlElement is a valid SAML 2.0 &lt;StatusDetail /&gt; element.
        /// </summary>
        /// <param name="xmlElement">Any XmlElement.</param>
        /// <returns>True when the XmlElement is a &lt;StatusDetail /&gt; element, false otherwise.</returns>
        public static new bool IsValid(XmlElement xmlElement)
        {
            return (xmlElement.LocalName.Equals("StatusDetail"))
                && (xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol"));
        }

        /// <summary>
        /// Returns this object as an XML element.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument to create the element in.</param>
        /// <returns>XmlElement that represents the SAML 2.0 &lt;StatusDetail /&gt; element.</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement root = xmlDocument.CreateElement("samlp", "StatusDetail", "urn:oasis:names:tc:SAML:2.0:protocol");
            if (this.details != null)
            {
                foreach (XmlNode element in this.details)
                {
                    // Each child is deep-imported into the target document, so the source nodes
                    // are never moved out of their own document.
                    root.AppendChild(xmlDocument.ImportNode(element, true));
                }
            }
            return root;
        }
    }
}
