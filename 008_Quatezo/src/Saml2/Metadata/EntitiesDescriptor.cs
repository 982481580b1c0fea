/*
 * Maps a SAML 2.0 metadata EntitiesDescriptor, a group that holds nested groups and single-entity
 * descriptors. The XML constructor reads the ID, validUntil, cacheDuration and Name attributes. It
 * then keeps any Signature child in the inherited signature field, keeps Extensions, and builds
 * child EntitiesDescriptor objects recursively, with EntityDescriptor children alongside them.
 * GetXml writes all of this back into a new element. CreateSignedXml builds the document to sign
 * from GetXml when none is held yet.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography.Xml;



namespace Quatezo.Saml2.Metadata
{
    public class EntitiesDescriptor : SignableMetadataSaml2Object, ITimeBoundSamlObject, ICacheableSamlObject
    {
        /// <summary>
        /// Null means no cacheDuration attribute, and none is written.
        /// </summary>
        private Duration cacheDuration;
        private readonly IList<EntitiesDescriptor> entitiesDescriptors;
        private readonly IList<EntityDescriptor> entityDescriptors;
        private Extensions extensions;
        private string id;
        private string name;
        /// <summary>
        /// DateTime.MaxValue marks "no validUntil". It is the default in both constructors and is
        /// tested for in GetXml.
        /// </summary>
        private DateTime validUntil;
        public EntitiesDescriptor() : base(null)
        {
            this.validUntil = DateTime.MaxValue;
            this.entitiesDescriptors = new List<EntitiesDescriptor>();
            this.entityDescriptors = new List<EntityDescriptor>();
        }
        public EntitiesDescriptor(XmlElement xmlElement)
            : base(xmlElement)
        {
            this.validUntil = DateTime.MaxValue;
            this.entitiesDescriptors = new List<EntitiesDescriptor>();
            this.entityDescriptors = new List<EntityDescriptor>();
            // Runs after the base constructor has already been given the element.
            if (!IsValid(xmlElement))
            {
                throw new Quatezo.Saml.SamlException(Quatezo.Saml.SamlExceptionStatus.XmlIsNotAnEntitiesDescriptor);
            }
            if (xmlElement.HasAttribute("ID"))
            {
                this.id = xmlElement.GetAttribute("ID");
            }
            if (xmlElement.HasAttribute("validUntil"))
            {
                this.validUntil = Saml.Utility.FromDateTimeString(xmlElement.GetAttribute("validUntil"));
            }
            if (xmlElement.HasAttribute("cacheDuration"))
            {
                // A malformed value makes Duration throw a SamlException, which aborts this
                // constructor.
                this.cacheDuration = new Duration(xmlElement.GetAttribute("cacheDuration"));
            }
            if (xmlElement.HasAttribute("Name"))
            {
                this.name = xmlElement.GetAttribute("Name");
            }
            foreach (XmlNode childNode in xmlElement.ChildNodes)
            {
                if (childNode is XmlElement)
                {
                    XmlElement childElement = (XmlElement)childNode;
                    // Children go to the first test that accepts them. A later Signature or
                    // Extensions replaces an earlier one, and children matching no test are
                    // dropped.
                    if (IsSignatureElement(childElement))
                    {
                        signature = childElement;
                    }
                    else if (Extensions.IsValid(childElement))
                    {
                        this.extensions = new Extensions(childElement);
                    }
                    else if (IsValid(childElement))
                    {
                        // Nested groups are parsed by this same constructor, so the whole subtree
                        // is read before the constructor returns.
                        this.entitiesDescriptors.Add(new EntitiesDescriptor(childElement));
                    }
                    else if (EntityDescriptor.IsValid(childElement))
                    {
                        this.entityDescriptors.Add(new EntityDescriptor(childElement));
                    }
                }
            }
        }
        /// <summary>
        /// The document is built only once. After ownerDocument is set it is reused as is, so
        /// changes made to this object afterward are not in the document signed here.
        /// </summary>
        protected override SignedXml CreateSignedXml()
        {
            if (this.ownerDocument == null)
            {
                XmlElement xmlElement = GetXml();
                this.ownerDocument = xmlElement.OwnerDocument;
            }
            return new METASignedXml(this.ownerDocument);
        }
        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("EntitiesDescriptor") &&
                xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement entitiesDescriptorElement = xmlDocument.CreateElement("md", "EntitiesDescriptor",
                "urn:oasis:names:tc:SAML:2.0:metadata");
            if (!string.IsNullOrEmpty(this.id))
            {
                entitiesDescriptorElement.SetAttribute("ID", this.id);
            }
            // A ValidUntil explicitly set to DateTime.MaxValue looks the same as "unset" and is
            // not written.
            if (this.validUntil != DateTime.MaxValue)
            {
                entitiesDescriptorElement.SetAttribute("validUntil", Saml.Utility.ToDateTimeString(this.validUntil));
            }
            if (this.cacheDuration != null)
            {
                entitiesDescriptorElement.SetAttribute("cacheDuration", this.cacheDuration.ToString());
            }
            if (!string.IsNullOrEmpty(this.name))
            {
                entitiesDescriptorElement.SetAttribute("Name", this.name);
            }
            if (SignatureElement != null)
            {
                // The signature element belongs to its source document, so a deep copy is imported
                // before it is appended.
                entitiesDescriptorElement.AppendChild(xmlDocument.ImportNode(SignatureElement, true));
            }
            if (this.extensions != null)
            {
                entitiesDescriptorElement.AppendChild(this.extensions.GetXml(xmlDocument));
            }
            // Child groups are all written before entity descriptors. For example, a source order
            // of Entity, Entities, Entity comes out as Entities, Entity, Entity.
            foreach (EntitiesDescriptor childEntitiesDescriptor in this.entitiesDescriptors)
            {
                entitiesDescriptorElement.AppendChild(childEntitiesDescriptor.GetXml(xmlDocument));
            }
            foreach (EntityDescriptor childEntityDescriptor in this.entityDescriptors)
            {
                entitiesDescriptorElement.AppendChild(childEntityDescriptor.GetXml(xmlDocument));
            }
            return entitiesDescriptorElement;
        }
        /// <summary>
        /// Compares the current UTC time with validUntil, which is read and written as UTC.
        /// </summary>
        public bool IsTimeValid()
        {
            // With no validUntil attribute, the MaxValue default keeps this true.
            return DateTime.UtcNow < this.validUntil;
        }
        public Duration CacheDuration { get { return this.cacheDuration; } set { this.cacheDuration = value; } }
        public IList<EntitiesDescriptor> EntitiesDescriptors { get { return this.entitiesDescriptors; } }
        public IList<EntityDescriptor> EntityDescriptors { get { return this.entityDescriptors; } }
        public Extensions Extensions { get { return this.extensions; } set { this.extensions = value; } }
        public override string Id { get { return this.id; } set { this.id = value; } }
        public string Name { get { return this.name; } set { this.name = value; } }
        public DateTime ValidUntil { get { return this.validUntil; } set { this.validUntil = value; } }
    }
}
