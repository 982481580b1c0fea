/*
 * Holds a SAML 1.x Action element as a namespace string and a text value. The XML constructor
 * reads them from an element that IsValid accepts, the string constructor takes them directly, and
 * GetXml writes them back as saml:Action in the SAML 1.0 assertion namespace. Both fields may be
 * null.
 */
using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    ///     Wrapper class that captures the values present in the Action element.
    ///     The Action element specifies an action on a resource for which authorization is sought.
    /// </summary>
    /// <remarks>
    ///     As per the saml specification the Namespace attribute specifies a URI reference defining
    ///     the namespace of the action. The Value property contains the action of the subject.
    ///     XML Schema Type: ActionType
    /// </remarks>
    public class Action : SamlObject
    {
        #region Member variables and constructors

        /// <summary>
        ///     Content of the namespace attribute is stored here.
        /// </summary>
        private string actionNamespace;

        /// <summary>
        ///     Action that was taken on the resource is stored here.
        /// </summary>
        private string value;

        /// <summary>
        ///     Initializes an empty  <see cref="Action"/> to default value.
        /// </summary>
        public Action() : base(null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Action"/> class using the supplied XML.
        /// </summary>
        /// <param name="xmlElement">
        ///     The XML for the Action.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        ///     Thrown if <paramref name="xmlElement"/> is NULL.
        /// </exception>
        /// <exception cref="SamlException">
        ///     Thrown if <paramref name="xmlElement"/> is not a valid XML for <see cref="Action"/>.
        /// </exception>
        public Action(XmlElement xmlElement) : base(xmlElement)
        {
            // The null check runs here, after the base constructor has already received the
            // element.
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }

            // Local name and namespace must both match, so an Action from another namespace is
            // rejected with XmlIsNotAnAction.
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAction);
            }

            // HasAttribute keeps a missing attribute, left as null, apart from an empty one, read
            // as an empty string; GetXml writes Namespace="" back only in the second case.
            if (xmlElement.HasAttribute("Namespace"))
            {
                this.actionNamespace = xmlElement.GetAttribute("Namespace");
            }

            // InnerText joins the text of all descendants, so any markup inside the element is
            // flattened to its text.
            this.value = xmlElement.InnerText;
        }

        /// <summary>
        ///     Initializes a new instance of the 
        ///     <see cref="Action"/> class using the supplied arguments.
        /// </summary>
        /// <param name="actionNamespace">
        ///     Content of the namespace attribute.
        /// </param>
        /// <param name="actionValue">
        ///     Action that was taken on the resource.
        /// </param>
        public Action(string actionNamespace, string actionValue) : base(null)
        {
            // Neither argument is checked; both may be null.
            this.actionNamespace = actionNamespace;
            this.value = actionValue;
        }

        #endregion

        #region Public methods and properties

        /// <summary>
        ///      Gets a value indicating whether the supplied XML element is a valid
        ///     <see cref="Action"/>.
        /// </summary>
        /// <param name="xmlElement">
        ///     The XML element to verify if it is <see cref="Action"/>
        /// </param>
        /// <returns>
        ///     <b>true</b> if the supplied <paramref name="xmlElement"/>
        ///     represents a valid <see cref="Action"/>; otherwise <b>false</b>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        ///     Thrown if <paramref name="xmlElement"/> is NULL.
        /// </exception>
        public static bool IsValid(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }
            // Both comparisons are ordinal and case-sensitive.
            return xmlElement.LocalName.Equals("Action") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion");
        }

        /// <summary>
        ///     Gets the string value of the Action element.
        /// </summary>
        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        ///     Gets the string value of the Namespace attribute of the Action element.
        /// </summary>
        public string Namespace
        {
            get { return this.actionNamespace; }
            set { this.actionNamespace = value; }
        }


        /// <summary>
        ///     Gets the XML for the current <see cref="Action"/>.
        /// </summary>
        /// <param name="xmlDocument">
        ///     The xml document where the <see cref="Action"/> will be appended.
        /// </param>
        /// <returns>
        ///     The XML for the current <see cref="Action"/>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        ///     Thrown if <paramref name="xmlDocument"/> is NULL.
        /// </exception>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }

            XmlElement actionElement = 
                xmlDocument.CreateElement("saml", "Action", "urn:oasis:names:tc:SAML:1.0:assertion");
            if (this.actionNamespace != null)
            {
                // The attribute is written without a prefix and so has no namespace.
                actionElement.SetAttribute("Namespace", this.actionNamespace);
            }
            // The value becomes one text node, so characters such as < are escaped on output
            // rather than read as markup.
            actionElement.AppendChild(xmlDocument.CreateTextNode(value));

            return actionElement;
        }

        #endregion
    }
}
