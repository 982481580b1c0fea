/*
 * Abstract SamlObject base that AssertionUriRef derives from; it only passes the element on.
 */
using System.Xml;
using Quatezo.Saml;

namespace Quatezo.Saml2
{
    public abstract class Evidentiary : SamlObject
    {
        protected Evidentiary(XmlElement element) 
            : base(element)
        {
        }
    }
}
