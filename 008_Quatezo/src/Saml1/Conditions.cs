using System;
using System.Collections.Generic;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    /// IV.3c Conditions
    /// The Conditions element can specify conditions that must be taken into account in assessing the validity of the assertion.
    /// </summary>
    public class Conditions : SamlObject
    {
        #region Private Fields

        private IList<Condition> _conditionsList = new List<Condition>();
        private bool _hasNotBefore;
        private bool _hasNotOnOrAfter;
        private DateTime _notBefore;
        private DateTime _notOnOrAfter;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Conditions"/> class.
        /// </summary>
        public Conditions()
            : base(null)
        {
            _conditionsList = new List<Condition>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Conditions"/> class.
        /// Used by authority to produce a conditions that starts within a time interval [from now..now+timeSpan].
        /// </summary>
        public Conditions(TimeSpan timeSpan)
            : base(null)
        {
            _conditionsList = new List<Condition>();

            DateTime now = DateTime.UtcNow;
            _notBefore = now.Subtract(timeSpan);
            _notOnOrAfter = now.Add(timeSpan);
            _hasNotBefore = true;
            _hasNotOnOrAfter = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Conditions"/> class.
        /// </summary>
        public Conditions(XmlElement xmlElement)
            : base(xmlElement)
        {
            _conditionsList = new List<Condition>();

            // The base constructor already received the element before this check rejects it.
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotConditions);
            }

            // Each bound is optional; the Has flags record presence so an unset DateTime is never
            // treated as a limit or written out.
            if (xmlElement.HasAttribute("NotBefore"))
            {
                _notBefore = Utility.FromDateTimeString(xmlElement.GetAttribute("NotBefore"));
                _hasNotBefore = true;
            }

            if (xmlElement.HasAttribute("NotOnOrAfter"))
            {
                _notOnOrAfter = Utility.FromDateTimeString(xmlElement.GetAttribute("NotOnOrAfter"));
                _hasNotOnOrAfter = true;
            }

            // Only audience restriction and do-not-cache conditions are kept; other condition
            // elements are dropped.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    var element = (XmlElement)node;

                    if (AudienceRestrictionCondition.IsValid(element))
                    {
                        _conditionsList.Add(new AudienceRestrictionCondition(element));
                    }
                    else
                    {
                        if (DoNotCacheCondition.IsValid(element))
                        {
                            _conditionsList.Add(new DoNotCacheCondition(element));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Conditions"/> class.
        /// </summary>
        /// <param name="notBefore">The not before.</param>
        /// <param name="notOnOrAfter">The not on or after.</param>
        public Conditions(DateTime notBefore, DateTime notOnOrAfter)
            : base(null)
        {
            _conditionsList = new List<Condition>();
            _notBefore = notBefore;
            _notOnOrAfter = notOnOrAfter;
            _hasNotBefore = true;
            _hasNotOnOrAfter = true;
        }
        #endregion

        /// <summary>
        /// Checks to see if a given element is a valid and appropriate
        /// for an instance of Conditions.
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

            return (xmlElement.LocalName.Equals("Conditions")
                    && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion"));
        }

        /// <summary>
        /// Checks if DateTime.UtcNow is within the time interval specified by NotBefore and 
        /// NotOnOrAfter.  Method considers if each of the limits are set or not.
        /// </summary>
        /// <returns>
        /// true if and only if the DateTime.UtcNow is between NotBefore and NotOnOrAfter.
        /// </returns>
        public bool IsWithin()
        {
            // A zero skew means the bounds apply exactly.
            return IsWithin(new TimeSpan(0));
        }

        /// <summary>
        /// Checks if DateTime.UtcNow is within the time interval specified by NotBefore and 
        /// NotOnOrAfter.  Method considers if each of the limits are set or not.
        /// </summary>
        /// <param name="clockSkew"></param>
        /// <returns>
        /// true if and only if the DateTime.UtcNow is between NotBefore and NotOnOrAfter.
        /// </returns>
        public bool IsWithin(TimeSpan clockSkew)
        {
            var now = DateTime.UtcNow;

            // The skew widens both ends of the window. NotBefore is inclusive and NotOnOrAfter
            // exclusive, e.g. with a 2-minute skew a limit of 10:00 accepts until just before
            // 10:02.
            if (_hasNotBefore && (now < _notBefore - clockSkew))
            {
                return false;
            }

            if (_hasNotOnOrAfter && (now >= _notOnOrAfter + clockSkew))
            {
                return false;
            }

            return true;
        }

        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement xmlElement = xmlDocument.CreateElement("saml", "Conditions",
                                                              "urn:oasis:names:tc:SAML:1.0:assertion");

            if (_hasNotBefore)
            {
                xmlElement.SetAttribute("NotBefore", Utility.ToDateTimeString(_notBefore));
            }

            if (_hasNotOnOrAfter)
            {
                xmlElement.SetAttribute("NotOnOrAfter", Utility.ToDateTimeString(_notOnOrAfter));
            }

            // Only the two known condition types are serialized; any other Condition added to the
            // list is silently skipped.
            foreach (var condition in _conditionsList)
            {
                if (condition is AudienceRestrictionCondition)
                {
                    xmlElement.AppendChild(condition.GetXml(xmlDocument));
                }
                else
                {
                    if (condition is DoNotCacheCondition)
                    {
                        xmlElement.AppendChild(condition.GetXml(xmlDocument));
                    }
                }
            }

            return (xmlElement);
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets the conditions list.
        /// </summary>
        /// <value>The conditions list.</value>
        public IList<Condition> ConditionsList
        {
            get { return _conditionsList; }
            set { _conditionsList = value; }
        }

        /// <summary>
        /// Gets a value indicating whether [has not before].
        /// </summary>
        /// <value><c>true</c> if [has not before]; otherwise, <c>false</c>.</value>
        public bool HasNotBefore
        {
            get { return _hasNotBefore; }
        }

        /// <summary>
        /// Gets a value indicating whether [has not on or after].
        /// </summary>
        /// <value><c>true</c> if [has not on or after]; otherwise, <c>false</c>.</value>
        public bool HasNotOnOrAfter
        {
            get { return _hasNotOnOrAfter; }
        }

        /// <summary>
        /// Gets or sets the not before.
        /// </summary>
        /// <value>The not before.</value>
        public DateTime NotBefore
        {
            get { return _notBefore; }
            // Setting a bound also marks it present; there is no way to clear it afterwards.
            set
            {
                _notBefore = value;
                _hasNotBefore = true;
            }
        }

        /// <summary>
        /// Gets or sets the not on or after.
        /// </summary>
        /// <value>The not on or after.</value>
        public DateTime NotOnOrAfter
        {
            get { return _notOnOrAfter; }
            set
            {
                _notOnOrAfter = value;
                _hasNotOnOrAfter = true;
            }
        }

        #endregion
    }
}
