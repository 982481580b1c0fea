using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    /// <summary>
    /// Represents a SAML 2.0 &lt;Terminate /&gt; element.
    /// </summary>
    public class Terminate : SamlObject
    {
        /// <summary>
        /// Initializes a new instance of the Terminate class.
        /// </summary>
        public Terminate()
            : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Terminate class.
        /// </summary>
        /// <param name="xmlElement">
        /// XmlElement that represents the SAML 2.0 &lt;Terminate /&gt; element.
        /// </param>
        public Terminate(XmlElement xmlElement)
            : base(xmlElement)
        {
            // The constructor only checks the element type. It has no content to read, so the
            // element is identified by name alone.
            if (!Terminate.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotATerminate);
            }
        }

        /// <summary>
        /// Returns a value indicating whether the XmlElement is a valid SAML &lt;Terminate /&gt; element.
        /// </summary>
        /// <param name="xmlElement">Any XmlElement.</param>
        /// <returns>True when the XmlElement is a &lt;Terminate /&gt; element, false otherwise.</returns>
        public static new bool IsValid(XmlElement xmlElement)
        {
            return (xmlElement.LocalName.Equals("Terminate"))
                && (xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:protocol"));
        }

        /// <summary>
        /// Returns this object as an XML element.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument to create the element in.</param>
        /// <returns>XmlElement that represents the SAML 2.0 &lt;Terminate /&gt; element.</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            // The output is always an empty element in the SAML 2.0 protocol namespace.
            return xmlDocument.CreateElement("samlp", "Terminate", "urn:oasis:names:tc:SAML:2.0:protocol");
        }
    }
}
