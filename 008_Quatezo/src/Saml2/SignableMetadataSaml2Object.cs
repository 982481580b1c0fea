/*
 * Gives metadata objects that can be signed the prefix list of namespaces to include when
 * canonicalizing. The list names the default namespace and the md, saml, ds, xs and xsi prefixes.
 * The element passes straight through to the signing base.
 */
namespace Quatezo.Saml2 {
    using System.Security.Cryptography.Xml;
    using System.Xml;
    using Quatezo.Saml;


    public abstract class SignableMetadataSaml2Object : SignableSamlObject {
        protected SignableMetadataSaml2Object(XmlElement element) :
            base(element) {
        }

        protected override string DefaultInclusiveNamespacesPrefixList {
            get {
                return "#default md saml ds xs xsi";
            }
        }
    }
}
