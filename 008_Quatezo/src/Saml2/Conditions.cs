/*
 * Models a SAML 2.0 assertion Conditions element: a validity window plus child conditions of three
 * kinds. Objects come from XML, from a span around the current UTC time, or from explicit bounds.
 * The time checks compare DateTime.UtcNow against the window, and GetXml writes the window and
 * children back out. DateTime.MinValue and DateTime.MaxValue serve as "no bound" markers: GetXml
 * omits attributes that hold them, and the clock-skew check skips those ends.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public class Conditions : SamlObject
    {
        // Elements
        private readonly IList<Condition> conditions;

        // Attributes
        private DateTime notBefore;
        private DateTime notOnOrAfter;

        #region Constructors

        /// <summary>
        /// With both markers in place the window is unbounded, and GetXml writes no time
        /// attributes.
        /// </summary>
        public Conditions() : base()
        {
            notBefore = DateTime.MinValue;
            notOnOrAfter = DateTime.MaxValue;
            conditions = new List<Condition>();
        }

        /// <summary>
        /// The window is centred on now, so it is twice the span wide; for example, 5 minutes at
        /// 12:00 UTC gives NotBefore 11:55 and NotOnOrAfter 12:05.
        /// </summary>
        public Conditions(TimeSpan timeSpan) : base()
        {
            notBefore = DateTime.MinValue;
            notOnOrAfter = DateTime.MaxValue;
            conditions = new List<Condition>();
            DateTime utcNow = DateTime.UtcNow;
            notBefore = utcNow.Subtract(timeSpan);
            notOnOrAfter = utcNow.Add(timeSpan);
        }

        public Conditions(XmlElement xmlElement) : base(xmlElement)
        {
            notBefore = DateTime.MinValue;
            notOnOrAfter = DateTime.MaxValue;
            conditions = new List<Condition>();

            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotConditions);
            }

            // An absent attribute keeps its marker value, so a round trip through GetXml does not
            // add it.
            if (xmlElement.HasAttribute("NotBefore"))
            {
                notBefore = Utility.FromDateTimeString(xmlElement.GetAttribute("NotBefore"));
            }

            if (xmlElement.HasAttribute("NotOnOrAfter"))
            {
                notOnOrAfter = Utility.FromDateTimeString(xmlElement.GetAttribute("NotOnOrAfter"));
            }

            // Children that match none of the three condition types are dropped here and will not
            // appear again in GetXml.
            foreach (var childNode in xmlElement.ChildNodes)
            {
                if (childNode is XmlElement)
                {
                    var childElement = (XmlElement)childNode;
                    if (AudienceRestriction.IsValid(childElement))
                    {
                        conditions.Add(new AudienceRestriction(childElement));
                    }
                    else if (OneTimeUse.IsValid(childElement))
                    {
                        conditions.Add(new OneTimeUse(childElement));
                    }
                    else if (ProxyRestriction.IsValid(childElement))
                    {
                        conditions.Add(new ProxyRestriction(childElement));
                    }
                }
            }
        }

        /// <summary>
        /// The bounds are stored as given, with no check that notBefore precedes notOnOrAfter.
        /// </summary>
        public Conditions(DateTime notBefore, DateTime notOnOrAfter) : base()
        {
            this.notBefore = DateTime.MinValue;
            this.notOnOrAfter = DateTime.MaxValue;
            conditions = new List<Condition>();
            this.notBefore = notBefore;
            this.notOnOrAfter = notOnOrAfter;
        }

        #endregion Constructors

        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("Conditions") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:assertion");
        }

        /// <summary>
        /// Checks the half-open interval [notBefore, notOnOrAfter): a time exactly equal to
        /// notOnOrAfter already fails. DateTime comparison ignores Kind, so stored bounds need to
        /// be UTC for the result to hold.
        /// </summary>
        public bool IsWithinTimePeriod()
        {
            DateTime utcNow = DateTime.UtcNow;
            if (utcNow < notBefore)
            {
                return false;
            }

            if (utcNow >= notOnOrAfter)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Widens both ends by clockSkew. For example, with NotBefore 12:00, NotOnOrAfter 13:00 and
        /// a 2-minute skew, the check passes from 11:58 until just before 13:02.
        /// </summary>
        public bool IsWithinTimePeriod(TimeSpan clockSkew)
        {
            DateTime utcNow = DateTime.UtcNow;
            // Testing the marker first avoids MinValue minus the skew, which would throw
            // ArgumentOutOfRangeException; the same applies to MaxValue plus the skew below.
            if (notBefore != DateTime.MinValue && utcNow < notBefore - clockSkew)
            {
                return false;
            }

            if (notOnOrAfter != DateTime.MaxValue && utcNow >= notOnOrAfter + clockSkew)
            {
                return false;
            }

            return true;
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            var conditionsElement = xmlDocument.CreateElement("saml", "Conditions", "urn:oasis:names:tc:SAML:2.0:assertion");

            if (notBefore != DateTime.MinValue)
            {
                conditionsElement.SetAttribute("NotBefore", Utility.ToDateTimeString(notBefore));
            }

            if (notOnOrAfter != DateTime.MaxValue)
            {
                conditionsElement.SetAttribute("NotOnOrAfter", Utility.ToDateTimeString(notOnOrAfter));
            }

            // Children are written in list order, after the time attributes.
            foreach (Condition condition in conditions)
            {
                conditionsElement.AppendChild(condition.GetXml(xmlDocument));
            }

            return conditionsElement;
        }

        /// <summary>
        /// Returns the live list with no setter, so callers change conditions by editing this list
        /// in place.
        /// </summary>
        public IList<Condition> ConditionsList
        {
            get { return conditions; }
        }

        public DateTime NotBefore
        {
            get { return notBefore; }
            set { notBefore = value; }
        }

        public DateTime NotOnOrAfter
        {
            get { return notOnOrAfter; }
            set { notOnOrAfter = value; }
        }
    }
}
