using System;
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml1
{
    /// <summary>
    /// DoNotCacheCondition is a condition that an asserting party uses to specify to a relying party 
    /// that the assertion is not to be cached in a repository.  Like all conditions, it may qualify 
    /// the validity of the assertion.  The meaning of the condition is "SHOULD NOT" as described in IETF 
    /// RFC 2119. 
    /// <para />
    /// The DoNotCacheCondition element is used to indicate that an asserting party sets forth the 
    /// condition that a SAML assertion is not to be cached for later reference. 
    /// <para />
    /// Because a receiving party is the sole judge of whether or not to cache an assertion, issuing parties 
    /// SHOULD NOT rely on a receiving service complying with this condition. It SHOULD be considered a
    /// request by the issuing service. 
    /// </summary>
    public class DoNotCacheCondition : Condition
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DoNotCacheCondition"/> class.
        /// </summary>
        public DoNotCacheCondition()
            : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoNotCacheCondition"/> class.
        /// </summary>
        public DoNotCacheCondition(XmlElement xmlElement)
            : base(null)
        {
            // The element has no content to read; this check only confirms its name and namespace.
            if (!IsValid(xmlElement))
            {
                throw new SamlException(SamlExceptionStatus.XmlIsNotACacheCondition);
            }
        }
        #endregion

        /// <summary>
        /// Checks to see if a given element is a valid and appropriate
        /// for an instance of DoNotCacheCondition.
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

            return (xmlElement.LocalName.Equals("DoNotCacheCondition")
                    && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:1.0:assertion"));
        }


        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }

            return (xmlDocument.CreateElement("saml", "DoNotCacheCondition",
                                              "urn:oasis:names:tc:SAML:1.0:assertion"));
        }
    }
}
