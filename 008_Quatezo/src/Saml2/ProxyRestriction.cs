/*
 * Reads and writes the SAML ProxyRestriction condition, which holds an optional Count and a list
 * of Audience children. Int32.MinValue in count marks "no Count attribute", so a value read from
 * XML survives a round trip and an absent one stays absent. The audience list is created once and
 * exposed read-only as a reference, so callers add to it in place.
 */
namespace Quatezo.Saml2
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.Xml;

	using Quatezo.Saml;

	/// <summary> SAML ProxyRestriction element. </summary>
	[ComVisible(false)]
	public class ProxyRestriction : Condition
	{
		#region Fields

		/// <summary> Audiences. </summary>
		private readonly IList<Audience> audiences;

		/// <summary> Count. Ignored if it less than zero. </summary>
		private int count;

		#endregion

		#region Constructors and destructor

		/// <summary> Initialising a new instance of the ProxyRestriction class. </summary>
		public ProxyRestriction() : base(null)
		{
			// Int32.MinValue is the marker for "not set". GetXml checks for this exact value and
			// omits the attribute when it finds it.
			count = Int32.MinValue;
			audiences = new List<Audience>();
		}

		/// <summary> Initialising a new instance of the ProxyRestriction class. </summary>
		/// <param name="xmlElement"> ProxyRestriction Xml element. </param>
		public ProxyRestriction(XmlElement xmlElement) : base(xmlElement)
		{
			count = Int32.MinValue;
			audiences = new List<Audience>();
			if (!IsValid(xmlElement))
			{
				throw new SamlException(SamlExceptionStatus.XmlIsNotAProxyRestriction);
			}

			if (xmlElement.HasAttribute("Count"))
			{
				try
				{
					// For example, Count="3" gives 3. Text such as "abc", or a number beyond Int32
					// range, makes Convert throw.
					this.count = Convert.ToInt32(xmlElement.GetAttribute("Count"));
				}
				catch (Exception exception)
				{
					// The conversion error is wrapped as SamlException FailedToConvertCount, which
					// stops construction.
					throw new SamlException(exception, SamlExceptionStatus.FailedToConvertCount);
				}
			}

			// Audience children are kept in document order. Other children are ignored.
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				if (node is XmlElement)
				{
					var element = (XmlElement)node;
					if (Audience.IsValid(element))
					{
						audiences.Add(new Audience(element));
					}
				}
			}
		}

		#endregion

		#region Methods

		/// <summary> Checking if the Xml element is a valid ProxyRestriction Xml element. </summary>
		/// <param name="xmlElement"> Xml element. </param>
		/// <returns> A value whether the xml element is a valid ProxyRestriction Xml element. </returns>
		public static bool IsValid(XmlElement xmlElement)
		{
			return xmlElement.LocalName.Equals("ProxyRestriction") && xmlElement.NamespaceURI.Equals(Saml20Constants.ASSERTION);
		}

		/// <summary> Xml representation of object. </summary>
		/// <param name="xmlDocument"> Xml document to create element in. </param>
		/// <returns> Xml element. </returns>
		public override XmlElement GetXml(XmlDocument xmlDocument)
		{
			XmlElement xmlElement = xmlDocument.CreateElement("saml", "ProxyRestriction", Saml20Constants.ASSERTION);

			// Only the marker value suppresses the attribute. A count of -1 set through the
			// property is written as Count="-1".
			if (count != Int32.MinValue)
			{
				xmlElement.SetAttribute("Count", count.ToString());
			}

			foreach (Audience audience in audiences)
			{
				xmlElement.AppendChild(audience.GetXml(xmlDocument));
			}

			return xmlElement;
		}

		#endregion

		#region Properties

		/// <summary> Gets Authorised receiver(s) of SAML assertions. </summary>
		public IList<Audience> Audiences
		{
			get
			{
				return audiences;
			}
		}

		/// <summary> Gets or sets Count. Ignored if it less than zero. </summary>
		public int Count
		{
			get
			{
				return count;
			}

			set
			{
				count = value;
			}
		}

		#endregion
	}
}
