/*
 * Represents a protocol query asking whether a subject may perform a list of actions on a
 * resource, with optional evidence. Parsing lets the SubjectQuery base take the Subject child,
 * reads Resource, and then sorts the element children into the action list or the single evidence
 * slot. GetXml writes them back in the order subject, actions, evidence under a samlp-prefixed
 * element, with Resource as an attribute.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <AuthorizationDecisionQuery> asks whether a subject may perform the given actions on a resource,
	/// optionally based on the supplied evidence.
	/// </summary>
	public class AuthorizationDecisionQuery : SubjectQuery
	{
		#region - private members -

		IList<Action> _actions;
		Evidence _evidence;
		string _resource;

		#endregion

		#region - constructors -

        /// <summary>
        /// Evidence and resource start unset, and only the action list is created so that GetXml
        /// can enumerate it.
        /// </summary>
        public AuthorizationDecisionQuery()
        {
            _actions = new List<Action>();
        }

        public AuthorizationDecisionQuery(XmlElement xmlElement) : base(xmlElement)
        {
            _actions = new List<Action>();

            if (!IsValid(xmlElement))
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAuthorizationDecisionQuery);

            // Unlike AttributeQuery, no HasAttribute check is made here, so a missing Resource
            // becomes an empty string and is written back as an empty Resource attribute.
            _resource = xmlElement.GetAttribute("Resource");

            foreach (XmlNode xmlNode in xmlElement.ChildNodes)
            {
                if (xmlNode is XmlElement)
                {
                    XmlElement xmlChild = (System.Xml.XmlElement)xmlNode;
                    // Action is tested before Evidence. With several Evidence children the last
                    // one wins, while each Action child is kept in document order.
                    if (Action.IsValid(xmlChild))
                    {
                        _actions.Add(new Action(xmlChild));
                    }
                    else if (Evidence.IsValid(xmlChild))
                    {
                        _evidence = new Evidence(xmlChild);
                    }
                }
            }
        }

		#endregion

		#region - methods -

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("AuthorizationDecisionQuery") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:protocol");
		}

		public override XmlElement GetXml (XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");
			XmlElement element = xmlDocument.CreateElement("samlp", "AuthorizationDecisionQuery", "urn:oasis:names:tc:SAML:1.0:protocol");
			element.AppendChild(base.GetXml(xmlDocument));
			element.SetAttribute("Resource", _resource);
			foreach (Action action in _actions)
			{
				element.AppendChild(action.GetXml(xmlDocument));
			}
			// Evidence is optional and is left out entirely when null.
			if (_evidence != null)
			{
				element.AppendChild(_evidence.GetXml(xmlDocument));
			}
			return element;
		}

		#endregion

		#region - properties -

		public IList<Action> Actions
		{
			get { return _actions; }
			set { _actions = value; }
		}

		public Evidence Evidence
        {
			get { return _evidence; }
			set { _evidence = value; }
        }

		public string Resource
        {
			get { return _resource; }
			set { _resource = value; }
        }

		#endregion
		
	}
}
