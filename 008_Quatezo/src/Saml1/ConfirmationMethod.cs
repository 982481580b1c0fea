using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    /// ConfirmationMethods are used by a Relying Party to interpret and evaluate a Confirmation
    /// which is received from an Asserting Authority. They are monikers (in the form of
    /// URIs) which identify the various confirmation protocols of SAML.
    /// <para />
    /// This class is the base class for all confirmation methods. All confirmation method
    /// classes inherit from this class and extend or specialize it.
    /// </summary>
    public class ConfirmationMethod : SamlObject
    {
        #region Private Fields

        private string _method;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmationMethod"/> class.
        /// </summary>
        public ConfirmationMethod()
            : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmationMethod"/> class.
        /// </summary>
        /// <param name="method">The method.</param>
        public ConfirmationMethod(string method)
            : base(null)
        {
            _method = method;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmationMethod"/> class.
        /// </summary>
        public ConfirmationMethod(XmlElement xmlElement)
            : base(xmlElement)
        {
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAConfirmationMethod);
            }

            // InnerText concatenates all descendant text, so the URI is taken as written, without
            // trimming.
            _method = xmlElement.InnerText;
        }
        #endregion

        /// <summary>
        /// Checks to see if a given element is a valid and appropriate
        /// for an instance of ConfirmationMethod.
        /// </summary>
        /// <param name="xmlElement">The xml element.</param>
        /// <returns>
        /// 	<c>true</c> if [the xml element is valid] otherwise <c>false</c>.
        /// </returns>
        public static bool IsValid(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }

            return (xmlElement.LocalName.Equals("ConfirmationMethod")
                    && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion"));
        }


        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }

            XmlElement xmlElement = xmlDocument.CreateElement("saml", "ConfirmationMethod",
                                                              "urn:oasis:names:tc:SAML:1.0:assertion");
            // A null method produces an empty element.
            xmlElement.AppendChild(xmlDocument.CreateTextNode(_method));

            return (xmlElement);
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets the method.
        /// </summary>
        /// <value>The method.</value>
        public string Method
        {
            get { return _method; }
            set { _method = value; }
        }
        #endregion
    }
}
