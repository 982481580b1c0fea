/*
 * Holds the content of a SAML 1.x Advice element as a list of parsed AssertionIdReference and
 * Assertion objects and raw XmlElement nodes for anything else. The XML constructor sorts child
 * elements into that list in document order, and GetXml writes the list back in the same order, so
 * unknown extension elements survive a round trip. Callers may change the list through Advices;
 * only entries of those three kinds are written.
 */
using System.Collections;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    ///      Wrapper class that captures the values present in the Advice element.
    ///     The Advice element is used to contain any additional information that the issuer
    ///     wishes to provide but that is not part of the assertion.
    /// </summary>
    public class Advice : SamlObject
    {
        /// <summary>
        ///     The list of the assertions with the advice.
        /// </summary>
        /// <remarks>
        ///     The list contains objects of types AssertionIdReference, Assertion,
        ///     and System.Xml.XmlElement.
        /// </remarks>
        private readonly IList advices;

        /// <summary>
        ///     Initializes an empty instance of the <see cref="Advice"/> class.
        /// </summary>
        public Advice() : base(null)
        {
            // The default constructor starts with an empty list, so GetXml then writes an empty
            // saml:Advice.
            this.advices = new ArrayList();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Advice"/> class.
        /// </summary>
        /// <param name="xmlElement">
        ///     The XmlElement class representing the incoming Advice XML object
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        ///     Thrown if <paramref name="xmlElement"/> is NULL.
        /// </exception>
        /// <exception cref="SamlException">
        ///     Thrown if <paramref name="xmlElement"/> is not a valid XML for the advice element.
        /// </exception>
        /// <remarks>
        ///     This constructor creates an advice object from the given XML.
        /// </remarks>
        public Advice(XmlElement xmlElement) : base(xmlElement)
        {
            if (xmlElement == null)
            {
                throw new System.ArgumentNullException("xmlElement");
            }
            // The list is created before the validity check; an invalid element still throws
            // XmlIsNotAnAdvice.
            this.advices = new ArrayList();
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAdvice);
            }

            // Text, whitespace and comment children are not kept.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement) node;
                    // AssertionIdReference is tested before Assertion, and an element matching
                    // neither is stored as it is.
                    if (AssertionIdReference.IsValid(childElement))
                    {
                        this.advices.Add(new AssertionIdReference(childElement));
                    }
                    else if (Assertion.IsValid(childElement))
                    {
                        // A nested Assertion is parsed fully, and it can hold an Advice of its
                        // own, so parsing recurses through nested advice.
                        this.advices.Add(new Assertion(childElement));
                    }
                    else
                    {
                        // Unrecognized elements stay nodes of the source document until GetXml
                        // imports a copy.
                        this.advices.Add(childElement);
                    }
                }
            }
        }

        /// <summary>
        ///     Gets  the list of the assertions with the advice as derived from the incoming XML.
        /// </summary>
        /// <value>
        ///     The list contains objects of types AssertionIdReference, Assertion,
        ///     and System.Xml.XmlElement
        /// </value>
        public IList Advices
        {
            // The live list is returned, so adding or removing entries changes what GetXml writes.
            get { return this.advices; }
        }

        /// <summary>
        ///      Gets a value indicating whether the supplied XML element is a valid
        ///     <see cref="Advice"/>.
        /// </summary>
        /// <param name="xmlElement">
        ///     The XML element to verify if it is <see cref="Advice"/> element.
        /// </param>
        /// <returns>
        ///     <b>true</b> if the supplied <paramref name="xmlElement"/>
        ///     represents a valid <see cref="Advice"/> element; otherwise <b>false</b>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        ///     Thrown if <paramref name="xmlElement"/> is NULL.
        /// </exception>
        public static bool IsValid(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new System.ArgumentNullException("xmlElement");
            }
            // Ordinal, case-sensitive comparison of the local name and the SAML 1.0 assertion
            // namespace.
            return xmlElement.LocalName.Equals("Advice") 
                && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
        }

        /// <summary>
        ///     Gets the XML that represents the <see cref="Advice"/> element.
        /// </summary>
        /// <param name="xmlDocument">
        ///     The xml document where the <see cref="Advice"/> will be appended.
        /// </param>
        /// <returns>
        ///     The XML that represents the <see cref="Advice"/> element.
        /// </returns>
        /// <remarks>
        ///     This method creates an XML that represents the current Advice object.
        /// </remarks>
        /// <exception cref="System.ArgumentNullException">
        ///     Thrown if <paramref name="xmlDocument"/> is NULL.
        /// </exception>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new System.ArgumentNullException("xmlDocument");
            }

            XmlElement adviceNameElement = 
                xmlDocument.CreateElement("saml", "Advice", "urn:oasis:names:tc:SAML:1.0:assertion");
            // Entries are written in list order; an entry of any other type is skipped without
            // error.
            foreach (object o in this.advices)
            {
                if (o is AssertionIdReference)
                {
                    adviceNameElement.AppendChild(
                        ((AssertionIdReference) o).GetXml(xmlDocument));
                }
                if (o is Assertion)
                {
                    adviceNameElement.AppendChild(
                        ((Assertion) o).GetXml(xmlDocument));
                }

                if (o is XmlElement)
                {
                    // ImportNode with deep set copies the stored element into the target document
                    // and leaves the original where it is.
                    adviceNameElement.AppendChild(
                        xmlDocument.ImportNode((XmlElement) o, true));
                }
            }

            return adviceNameElement;
        }
    }
}
