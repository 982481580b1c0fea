/*
 * Reads and writes a SAML Scoping element: an optional ProxyCount attribute, an optional IDPList
 * and any number of RequesterID children. proxyCountSpecified tracks whether ProxyCount should be
 * written, because 0 is a valid count and cannot mark absence. GetXml writes the attribute, then
 * the IDPList, then the requester IDs.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.Xml;

	using Quatezo.Saml;

	/// <summary> SAML Scoping element. </summary>
	[ComVisible(false)]
	public class Scoping : SamlObject
	{
		#region Fields

		/// <summary> IDP List. </summary>
		private IdpList idpList;

		/// <summary> Proxy Count. </summary>
		private int proxyCount;

		/// <summary> Whether Proxy Count is present. </summary>
		private bool proxyCountSpecified;

		/// <summary> Requester IDs. </summary>
		private IList<RequesterId> requesterIds;

		#endregion

		#region Constructors and destructor

		/// <summary> Initialising a new instance of the Scoping class. </summary>
		public Scoping() : base(null)
		{
			requesterIds = new List<RequesterId>();
		}

		/// <summary> Initialising a new instance of the Scoping class. </summary>
		/// <param name="xmlElement"> Scoping Xml element. </param>
		public Scoping(XmlElement xmlElement) : base(xmlElement)
		{
			requesterIds = new List<RequesterId>();
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAScoping);
			}

			// When the attribute is absent, the && short-circuits and proxyCount stays 0. For
			// example, "5" parses to 5, while "x" or "5.0" throws
			// FailedToConvertProxyCountToInteger.
			if (xmlElement.HasAttribute("ProxyCount") && !Int32.TryParse(xmlElement.GetAttribute("ProxyCount"), out proxyCount))
			{
				throw new SamlException(SamlExceptionStatus.FailedToConvertProxyCountToInteger);
			}

			// This is recorded after parsing, so a ProxyCount attribute that was present, even as
			// "0", is written back on output.
			proxyCountSpecified = xmlElement.HasAttribute("ProxyCount");

			// A repeated IDPList overwrites the earlier one, while every RequesterID is kept, in
			// document order.
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				if (node is XmlElement)
				{
					var element = (XmlElement)node;
					if (IdpList.IsValid(element))
					{
						idpList = new IdpList(element);
					}
					else
					{
						if (RequesterId.IsValid(element))
						{
							this.requesterIds.Add(new RequesterId(element));
						}
					}
				}
			}
		}

		#endregion

		#region Methods

		/// <summary> Checking if the Xml element is a valid Scoping Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid Scoping Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("Scoping") && xmlElement.NamespaceURI.Equals(Saml20Constants.PROTOCOL);
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("samlp", "Scoping", Saml20Constants.PROTOCOL);

			// The attribute is written only when it came from the input or from the ProxyCount
			// setter.
			if (proxyCountSpecified)
			{
				xmlElement.SetAttribute("ProxyCount", this.proxyCount.ToString());
			}

			if (idpList != null)
			{
				xmlElement.AppendChild(idpList.GetXml(xmlDocument));
			}

			// RequesterIds can be set to null through the property, so the list is checked before
			// it is enumerated.
			if (requesterIds != null)
			{
				foreach (RequesterId requesterId in requesterIds)
				{
					xmlElement.AppendChild(requesterId.GetXml(xmlDocument));
				}
			}

			return xmlElement;
		}

		#endregion

		#region Properties

		/// <summary> IDP List. </summary>
		public IdpList IdpList
		{
			get
			{
				return idpList;
			}

			set
			{
				idpList = value;
			}
		}

		/// <summary> Proxy Count. </summary>
		public int ProxyCount
		{
			get
			{
				return proxyCount;
			}

			set
			{
				// Any assignment marks the count as present, and there is no way to clear it again
				// through this class.
				proxyCount = value;
				proxyCountSpecified = true;
			}
		}

		/// <summary> Requester IDs. </summary>
		public IList<RequesterId> RequesterIds
		{
			get
			{
				return requesterIds;
			}

			set
			{
				requesterIds = value;
			}
		}

		#endregion
	}
}
