using System;
using System.Collections;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    /// IV.6.3 Evidence 
    /// The Evidence element contains an aggregation of evidential assertions, either directly or by reference. 
    /// A restricted element (instead of AssertionIDReference) can be specified if desired.
    /// </summary>
    public class Evidence
        : SamlObject
    {
        #region Private Fields

        /// <summary>
        /// The list is untyped: only AssertionIdReference and Assertion items are written out by
        /// GetXml, anything else added is ignored.
        /// </summary>
        private readonly IList _list;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Evidence"/> class.
        /// </summary>
        public Evidence()
            : base(null)
        {
            _list = new ArrayList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Evidence"/> class.
        /// </summary>
        /// <param name="assertion">The assertion.</param>
        public Evidence(Assertion assertion)
            : base(null)
        {
            _list = new ArrayList();
            _list.Add(assertion);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Evidence"/> class.
        /// </summary>
        /// <param name="assertionIdReference">The assertion id reference.</param>
        public Evidence(AssertionIdReference assertionIdReference)
            : base(null)
        {
            _list = new ArrayList();
            _list.Add(assertionIdReference);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Evidence"/> class.
        /// </summary>
        /// <param name="xmlElement">The xml element.</param>
        public Evidence(XmlElement xmlElement)
            : base(xmlElement)
        {
            _list = new ArrayList();

            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnEvidence);
            }

            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    var element = (XmlElement)node;

                    // References and full assertions are kept in document order, mixed in one
                    // list; unknown children are dropped.
                    if (AssertionIdReference.IsValid(element))
                    {
                        _list.Add(new AssertionIdReference(element));
                    }
                    else
                    {
                        if (Assertion.IsValid(element))
                        {
                            _list.Add(new Assertion(element));
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Checks to see if a given element is a valid and appropriate
        /// for an instance of Evidence.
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

            return (xmlElement.LocalName.Equals("Evidence")
                    && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion"));
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }

            XmlElement xmlElement = xmlDocument.CreateElement("saml", "Evidence",
                                                              "urn:oasis:names:tc:SAML:1.0:assertion");

            foreach (var o in _list)
            {
                if (o is AssertionIdReference)
                {
                    xmlElement.AppendChild(((AssertionIdReference)o).GetXml(xmlDocument));
                }
                else
                {
                    if (o is Assertion)
                    {
                        xmlElement.AppendChild(((Assertion)o).GetXml(xmlDocument));
                    }
                }
            }

            return (xmlElement);
        }

        #region Public Properties

        /// <summary>
        /// Gets the evidence list.
        /// </summary>
        /// <value>The evidence list.</value>
        public IList EvidenceList
        {
            get { return _list; }
        }

        #endregion
    }
}
