/*
 * Represents a protocol query asking for attributes of a subject, optionally limited to a resource
 * and to a set of designators. Parsing lets the SubjectQuery base pick up the Subject child, then
 * reads Resource and collects every AttributeDesignator child. GetXml emits the subject first and
 * then the designators, under a samlp-prefixed element.
 */
using System;
using System.Xml;
using Quatezo.Saml;
using System.Collections.Generic;

namespace Quatezo.Saml1
{
	/// <summary>
	/// The <AttributeQuery> element is an extension of <SubjectQuery> that specific to requesting attributes. It returns
	/// an attribute statement for the specified subject.
	/// </summary>
	public class AttributeQuery : SubjectQuery
	{
		#region - private members -

		IList<AttributeDesignator> _attributeDesignators;
		string _resource;

		#endregion

		#region - constructors -

		public AttributeQuery()
		{
			_attributeDesignators = new List<AttributeDesignator>();
		}

		public AttributeQuery (XmlElement xmlElement)
			: base(xmlElement)
		{
			_attributeDesignators = new List<AttributeDesignator>();

			// By this point the base constructor has already scanned the children for a Subject,
			// before this name and namespace check runs.
			if (!IsValid(xmlElement))
				throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttributeQuery);

			// HasAttribute keeps _resource null when Resource is absent, and GetXml then omits it,
			// so an element without Resource is written back without one.
			if (xmlElement.HasAttribute("Resource"))
				_resource = xmlElement.GetAttribute("Resource");

			foreach (XmlNode xmlNode in xmlElement.ChildNodes)
			{
				if (xmlNode is XmlElement)
				{
					XmlElement xmlChild = (System.Xml.XmlElement)xmlNode;
					if (AttributeDesignator.IsValid(xmlChild))
						_attributeDesignators.Add(new AttributeDesignator(xmlChild));
				}
			}
		}

		#endregion

		#region - methods -

		public static bool IsValid (XmlElement xmlElement)
		{
			if (xmlElement == null) throw new ArgumentNullException("xmlElement");
			return xmlElement.LocalName.Equals("AttributeQuery") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:protocol");
		}

		public override XmlElement GetXml (XmlDocument xmlDocument)
		{
			if (xmlDocument == null) throw new ArgumentNullException("xmlDocument");

			XmlElement element = xmlDocument.CreateElement("samlp", "AttributeQuery", "urn:oasis:names:tc:SAML:1.0:protocol");

			// The subject element is appended as the first child so that it comes before the
			// designators.
			element.AppendChild(base.GetXml(xmlDocument));

			if (_resource != null)
				element.SetAttribute("Resource", _resource);

			foreach (AttributeDesignator designator in _attributeDesignators)
			{
				element.AppendChild(designator.GetXml(xmlDocument));
			}

			return element;
		}

		#endregion

		#region - properties -

		public IList<AttributeDesignator> AttributeDesignators
		{
			get { return _attributeDesignators; }
			set { _attributeDesignators = value; }
		}

		public string Resource
		{
			get { return _resource; }
			set { _resource = value; }
		}

		#endregion

	}
}
