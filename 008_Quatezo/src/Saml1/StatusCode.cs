using System;
using System.Text;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    #region StatusCodes

    /// <summary>
    /// Represents all string constants defined as SAML 1.0 response status codes.
    /// </summary>
    public class StatusCodes
    {
        /// <summary>
        /// The RequestDenied code indicates that the request has been declined for policy reasons.
        /// </summary>
        public const string RequestDenied = "RequestDenied";

        /// <summary>
        /// The Requester code indicates that the request from the relying party did not conform to the SAML 1.0 specification or this toolkit.
        /// </summary>
        public const string Requester = "Requester";

        /// <summary>
        /// The RequestVersionDeprecated code indicates that the protocol version specified in the request is a control version of SAML that is no longer supported by the identity provider.
        /// </summary>
        public const string RequestVersionDeprecated = "RequestVersionDeprecated";

        /// <summary>
        /// The RequestVersionTooHigh code indicates that the protocol version specified in the request is a future version that is not supported by the identity provider.
        /// </summary>
        public const string RequestVersionTooHigh = "RequestVersionTooHigh";

        /// <summary>
        /// The RequestVersionTooLow code indicates that the protocol version specified in the request is an older version is not supported by the identity provider.
        /// </summary>
        public const string RequestVersionTooLow = "RequestVersionTooLow";

        /// <summary>
        /// The ResourceNotRecognized code indicates that the resource value provided in the request message is invalid or unrecognized.
        /// </summary>
        public const string ResourceNotRecognized = "ResourceNotRecognized";

        /// <summary>
        /// The Responder code indicates that the request could not be performed due to an error at the responding party.
        /// </summary>
        public const string Responder = "Responder";

        /// <summary>
        /// The Success code indicates that the request succeeded.
        /// </summary>
        public const string Success = "Success";

        /// <summary>
        /// The TooManyResponses code indicates that the request cound not be satisified by the identity provider because multiple SAML responses must be combined and the identity provider considers that to exceed its local limits.
        /// </summary>
        public const string TooManyResponses = "TooManyResponses";

        /// <summary>
        /// The VersionMismatch code indicates that the version of the request message was incorrect.
        /// </summary>
        public const string VersionMismatch = "VersionMismatch";
    }

    #endregion

    #region StatusCode

    /// <summary>
    /// Represents a SAML 1.0 &lt;StatusCode /&gt; element.
    /// </summary>
    public class StatusCode : SamlObject
    {
        /// <summary>
        /// This is the length of "samlp:", which is 6, used to cut the prefix from a parsed Value.
        /// </summary>
        private static readonly int SamlPrefixLength = ("samlp" + ':').Length;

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
        /// <param name="code">Code for the &lt;StatusCode /&gt;.</param>
        public StatusCode(string code)
            : base(null)
        {
            this.code = code;
        }

        /// <summary>
        /// Initializes a new instance of the StatusCode class.
        /// </summary>
        /// <param name="xmlElement">XmlElement that represents the SAML 1.0 &lt;StatusCode /&gt; element.</param>
        public StatusCode(XmlElement xmlElement)
            : base(xmlElement)
        {
            if (!StatusCode.IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAStatusCode);
            }

            // An absent Value gives "", so the StartsWith call below never sees null.
            this.code = xmlElement.GetAttribute("Value");
            // Only the exact "samlp" prefix is removed. With a different prefix, such as
            // "p:Success", the code is kept whole, and IsSuccess then fails for it.
            if (this.code.StartsWith("samlp:"))
            {
                this.code = this.code.Substring(SamlPrefixLength);
            }

            // The subordinate code is parsed recursively. If there are several, the last direct
            // child wins.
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
        /// Gets or sets the code inside the StatusCode element.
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
        /// Returns a value indicating whether the XmlElement is a valid SAML 1.0 &lt;StatusCode /&gt; element.
        /// </summary>
        /// <param name="xmlElement">Any XmlElement.</param>
        /// <returns>True when the XmlElement is a &lt;StatusCode /&gt; element, false otherwise.</returns>
        public static new bool IsValid(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }

            return (xmlElement.LocalName.Equals("StatusCode"))
                && (xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:protocol"));
        }

        /// <summary>
        /// Returns this object as an XML element.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument to create the element in.</param>
        /// <returns>XML that represents the SAML &lt;StatusCode /&gt;.</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }

            XmlElement root = xmlDocument.CreateElement("samlp", "StatusCode", "urn:oasis:names:tc:SAML:1.0:protocol");
            // A null code throws here, because IndexOf is called on null. A code built with the
            // parameterless constructor must have Code set before writing.
            string value = this.code;
            // A code with no colon gets the "samlp:" prefix added, so "Success" is written as
            // "samlp:Success". A code that already contains a colon, such as "x:Foo", is written
            // unchanged.
            if (value.IndexOf(":") == -1)
            {
                var builder = new StringBuilder();
                builder.Append("samlp:");
                builder.Append(this.code);
                value = builder.ToString();
            }
            root.SetAttribute("Value", value);
            if (this.subordinateStatusCode != null)
            {
                root.AppendChild(this.subordinateStatusCode.GetXml(xmlDocument));
            }
            return root;
        }
    }

    #endregion
}
