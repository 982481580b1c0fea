using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    /// IV.3.3.1 
    /// Subject Name Identifier and can include additional data about the security domain which attests
    /// to the binding between the subject and the identifier. This name identifier may or may not
    /// reflect a subject's appearance in the authentication assertion.
    /// <para />
    /// The nameIdentifier form is used to capture a unique identifier for a subject as maintained
    /// by a SAML authority. The uniqueness of identifiers is crucial to the efficient operation
    /// of the various SAML protocols and therefore is strongly recommended that all authorities
    /// issuing such assertions use identifiers with universally unique values.
    /// </summary>
    public class NameIdentifier : SamlObject
    {
        #region Private Fields
        private string _format;
        private string _nameQualifier;
        private string _value;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NameIdentifier"/> class.
        /// </summary>
        public NameIdentifier()
            : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NameIdentifier"/> class.
        /// </summary>
        public NameIdentifier(XmlElement xmlElement)
            : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotANameIdentifier);
            }

            // Attributes absent from the XML stay null, so GetXml omits them instead of writing
            // empty attributes.
            if (xmlElement.HasAttribute("NameQualifier"))
            {
                _nameQualifier = xmlElement.GetAttribute("NameQualifier");
            }

            if (xmlElement.HasAttribute("Format"))
            {
                _format = xmlElement.GetAttribute("Format");
            }

            // The identifier value is the complete text content of the element.
            _value = xmlElement.InnerText;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NameIdentifier"/> class.
        /// </summary>
        /// <param name="nameQualifier">The name qualifier.</param>
        /// <param name="format">The format.</param>
        /// <param name="identifierValue">The identifier value.</param>
        public NameIdentifier(string nameQualifier, string format, string identifierValue)
            : base(null)
        {
            _nameQualifier = nameQualifier;
            _format = format;
            _value = identifierValue;
        }

        #endregion

        /// <summary>
        /// Checks to see if a given element is a valid and appropriate
        /// for an instance of NameIdentifier.
        /// </summary>
        /// <param name="xmlElement">The xml element.</param>
        /// <returns>
        /// <c>true</c> if [the xml element is valid] otherwise <c>false</c>.
        /// </returns>
        public static bool IsValid(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }

            return (xmlElement.LocalName.Equals("NameIdentifier")
                    && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion"));
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }

            XmlElement xmlElement = xmlDocument.CreateElement("saml", "NameIdentifier",
                                                              "urn:oasis:names:tc:SAML:1.0:assertion");

            // Null qualifier or format means the attribute is left out; an empty string is still
            // written.
            if (_nameQualifier != null)
            {
                xmlElement.SetAttribute("NameQualifier", _nameQualifier);
            }

            if (_format != null)
            {
                xmlElement.SetAttribute("Format", _format);
            }

            xmlElement.AppendChild(xmlDocument.CreateTextNode(_value));

            return (xmlElement);
        }
        #region Public Properties

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        /// <value>The format.</value>
        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }

        /// <summary>
        /// Gets or sets the qualifier.
        /// </summary>
        /// <value>The qualifier.</value>
        public string Qualifier
        {
            get { return _nameQualifier; }
            set { _nameQualifier = value; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        #endregion

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return String.Format("NameId, Format: {0}, Qualifier: {1}, Value: {2}",
                _format, _nameQualifier, _value);
        }
    }
}
