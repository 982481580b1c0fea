using System;
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    /// IV.6 Authorization Decision
    /// The AuthorizationDecisionStatement provides the device to return an authorization decision about a specified subject. Because a Subject can be any entity 
    /// anywhere in the Internet it may be impossible for an authority to gather all information needed to make an authorization decision. As a result an 
    /// assertion may contain an AuthorizationDecisionStatement even though the SAML authority is unable to make a definitive determination between a value 
    /// of “Permit” or “Deny” or it lacks the authority to make the authorization decision.
    /// </summary>
    public class AuthorizationDecisionStatement
        : SubjectStatement
    {
        #region Private Fields

        private IList<Action> _actionList = new List<Action>();
        private DecisionType _decision;
        private Evidence _evidence;
        private string _resource;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationDecisionStatement"/> class.
        /// </summary>
        public AuthorizationDecisionStatement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationDecisionStatement"/> class.
        /// Create an AuthorizationDecisionStatement based on an Xml Element
        /// </summary>
        public AuthorizationDecisionStatement(XmlElement xmlElement)
            : base(xmlElement)
        {
            // The base constructor runs before this check, so a wrong element reaches the subject
            // statement parser before it is rejected here.
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthorizationDecisionStatement);
            }

            _resource = xmlElement.GetAttribute("Resource");
            // The decision attribute must be exactly "Permit", "Deny" or "Indeterminate"; any
            // other value, including a missing attribute, throws.
            _decision = GetDecisionFromString(xmlElement.GetAttribute("Decision"));

            // Children are sorted by type: every Action element is kept in document order, and if
            // several Evidence elements appear only the last one survives. Other elements are
            // ignored.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    var element = (XmlElement)node;

                    if (Action.IsValid(element))
                    {
                        _actionList.Add(new Action(element));
                    }
                    else
                    {
                        if (Quatezo.Saml1.Evidence.IsValid(element))
                        {
                            _evidence = new Evidence(element);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationDecisionStatement"/> class.
        /// Create an AuthorizationDecisionStatement based on a resource and a decision type
        /// </summary>
        public AuthorizationDecisionStatement(string resource, DecisionType decision)
        {
            _resource = resource;
            _decision = decision;
        }
        #endregion

        /// <summary>
        /// Checks to see if a given element is a valid and appropriate
        /// for an instance of AuthorizationDecisionStatement.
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

            return (xmlElement.LocalName.Equals("AuthorizationDecisionStatement")
                    && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion"));
        }

        /// <summary>
        /// Matching is case sensitive and mirrors the enum names, which GetXml writes back through
        /// ToString.
        /// </summary>
        private static DecisionType GetDecisionFromString(string val)
        {
            switch (val)
            {
                case "Permit":
                    return DecisionType.Permit;

                case "Deny":
                    return DecisionType.Deny;

                case "Indeterminate":
                    return DecisionType.Indeterminate;
            }

            throw new SamlException(SamlExceptionStatus.InvalidXmlDecisionAttributeValue);
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("saml", "AuthorizationDecisionStatement",
                                                              "urn:oasis:names:tc:SAML:1.0:assertion");
            // The subject part is appended first so it precedes the actions and evidence in the
            // output.
            xmlElement.AppendChild(base.GetXml(xmlDocument));

            xmlElement.SetAttribute("Resource", _resource);
            xmlElement.SetAttribute("Decision", _decision.ToString());

            foreach (var action in _actionList)
            {
                xmlElement.AppendChild(action.GetXml(xmlDocument));
            }

            // Evidence is optional and is written only when set.
            if (_evidence != null)
            {
                xmlElement.AppendChild(_evidence.GetXml(xmlDocument));
            }

            return (xmlElement);
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the action list.
        /// </summary>
        /// <value>The action list.</value>
        public IList<Action> Actions
        {
            get { return _actionList; }
            // The setter accepts any list, including null, in which case GetXml will throw while
            // enumerating it.
            set { _actionList = value; }
        }

        /// <summary>
        /// Gets or sets the decision.
        /// </summary>
        /// <value>The decision.</value>
        public DecisionType Decision
        {
            get { return _decision; }
            set { _decision = value; }
        }

        /// <summary>
        /// Gets or sets the evidence.
        /// </summary>
        /// <value>The evidence.</value>
        public Evidence Evidence
        {
            get { return _evidence; }
            set { _evidence = value; }
        }

        /// <summary>
        /// Gets or sets the resource.
        /// </summary>
        /// <value>The resource.</value>
        public string Resource
        {
            get { return _resource; }
            set { _resource = value; }
        }

        #endregion
    }
}
