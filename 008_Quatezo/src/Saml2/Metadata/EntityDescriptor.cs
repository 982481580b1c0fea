/*
 * Maps a SAML 2.0 metadata EntityDescriptor, the description of one entity. The XML constructor
 * reads entityID, validUntil, cacheDuration and ID. It then sends each child element to a typed
 * collection: role descriptor lists, a single affiliation and organization, contacts and extra
 * metadata locations. Signature and Extensions children are kept separately. GetXml writes a new
 * element in a fixed order. CreateSignedXml builds the document to sign from GetXml when none is
 * held yet. Both constructors create every list, so the list properties are never null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography.Xml;



namespace Quatezo.Saml2.Metadata
{
    public class EntityDescriptor : SignableMetadataSaml2Object
    {
        private readonly IList<AdditionalMetadataLocation> additionalMetadataLocations;
        /// <summary>
        /// Only one affiliation is held; a later AffiliationDescriptor child replaces an earlier
        /// one.
        /// </summary>
        private AffiliationDescriptor affiliationDescriptor;
        private readonly IList<AttributeAuthorityDescriptor> attributeAuthorityDescriptors;
        private readonly IList<AuthnAuthorityDescriptor> authnAuthorityDescriptors;
        private Duration cacheDuration;
        private readonly IList<ContactPerson> contactPeople;
        /// <summary>
        /// Null when entityID is absent. In that case GetXml writes no entityID attribute.
        /// </summary>
        private EntityIdType entityId;
        private Extensions extensions;
        private string id;
        private readonly IList<IdpSsoDescriptor> idpSsoDescriptors;
        /// <summary>
        /// Single-valued like the affiliation, so the last Organization child wins.
        /// </summary>
        private Organization organization;
        private readonly IList<PdpDescriptor> pdpDescriptors;
        private readonly IList<RoleDescriptor> roleDescriptors;
        private readonly IList<SpSsoDescriptor> spSsoDescriptors;
        /// <summary>
        /// DateTime.MaxValue means "no validUntil". It is set in both constructors and tested in
        /// GetXml.
        /// </summary>
        private DateTime validUntil;
        /// <summary>
        /// Lists start empty and the optional references start null, so GetXml writes only the
        /// element and its namespace.
        /// </summary>
        public EntityDescriptor()
            : base(null)
        {
            this.validUntil = DateTime.MaxValue;
            this.roleDescriptors = new List<RoleDescriptor>();
            this.idpSsoDescriptors = new List<IdpSsoDescriptor>();
            this.spSsoDescriptors = new List<SpSsoDescriptor>();
            this.authnAuthorityDescriptors = new List<AuthnAuthorityDescriptor>();
            this.attributeAuthorityDescriptors = new List<AttributeAuthorityDescriptor>();
            this.pdpDescriptors = new List<PdpDescriptor>();
            this.contactPeople = new List<ContactPerson>();
            this.additionalMetadataLocations = new List<AdditionalMetadataLocation>();
        }
        /// <summary>
        /// The document is built once through GetXml and then reused. Changes made to this object
        /// after the first call are not in the document signed here.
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
        public EntityDescriptor(XmlElement xmlElement)
            : base(xmlElement)
        {
            this.validUntil = DateTime.MaxValue;
            this.roleDescriptors = new List<RoleDescriptor>();
            this.idpSsoDescriptors = new List<IdpSsoDescriptor>();
            this.spSsoDescriptors = new List<SpSsoDescriptor>();
            this.authnAuthorityDescriptors = new List<AuthnAuthorityDescriptor>();
            this.attributeAuthorityDescriptors = new List<AttributeAuthorityDescriptor>();
            this.pdpDescriptors = new List<PdpDescriptor>();
            this.contactPeople = new List<ContactPerson>();
            this.additionalMetadataLocations = new List<AdditionalMetadataLocation>();
            // The base constructor has already been given the element before this check.
            if (!IsValid(xmlElement))
            {
                throw new Quatezo.Saml.SamlException(Quatezo.Saml.SamlExceptionStatus.XmlIsNotAnEntityDescriptor);
            }
            if (xmlElement.HasAttribute("entityID"))
            {
                // EntityIdType throws a SamlException for values longer than 1024 characters,
                // which aborts this constructor.
                this.entityId = new EntityIdType(xmlElement.GetAttribute("entityID"));
            }
            if (xmlElement.HasAttribute("validUntil"))
            {
                this.validUntil = Saml.Utility.FromDateTimeString(xmlElement.GetAttribute("validUntil"));
            }
            if (xmlElement.HasAttribute("cacheDuration"))
            {
                // A malformed value ends in a SamlException from Duration.
                this.cacheDuration = new Duration(xmlElement.GetAttribute("cacheDuration"));
            }
            if (xmlElement.HasAttribute("ID"))
            {
                this.id = xmlElement.GetAttribute("ID");
            }
            // Each child goes to the first branch whose IsValid accepts it. If more than one test
            // would accept an element, this order decides which list it lands in. Children that no
            // test accepts are dropped and are not written back by GetXml.
            foreach (XmlNode childNode in xmlElement.ChildNodes)
            {
                if (childNode is XmlElement)
                {
                    XmlElement childElement = (XmlElement)childNode;
                    if (IsSignatureElement(childElement))
                    {
                        // A later Signature element replaces an earlier one in the inherited
                        // field.
                        signature = childElement;
                    }
                    else if (Extensions.IsValid(childElement))
                    {
                        this.extensions = new Extensions(childElement);
                    }
                    else if (RoleDescriptor.IsValid(childElement))
                    {
                        // The generic list is tested before the specific descriptor types.
                        this.roleDescriptors.Add(new RoleDescriptor(childElement));
                    }
                    else if (IdpSsoDescriptor.IsValid(childElement))
                    {
                        this.idpSsoDescriptors.Add(new IdpSsoDescriptor(childElement));
                    }
                    else if (SpSsoDescriptor.IsValid(childElement))
                    {
                        this.spSsoDescriptors.Add(new SpSsoDescriptor(childElement));
                    }
                    else if (AuthnAuthorityDescriptor.IsValid(childElement))
                    {
                        this.authnAuthorityDescriptors.Add(new AuthnAuthorityDescriptor(childElement));
                    }
                    else if (AttributeAuthorityDescriptor.IsValid(childElement))
                    {
                        this.attributeAuthorityDescriptors.Add(new AttributeAuthorityDescriptor(childElement));
                    }
                    else if (PdpDescriptor.IsValid(childElement))
                    {
                        this.pdpDescriptors.Add(new PdpDescriptor(childElement));
                    }
                    else if (Quatezo.Saml2.Metadata.AffiliationDescriptor.IsValid(childElement))
                    {
                        this.affiliationDescriptor = new AffiliationDescriptor(childElement);
                    }
                    else if (Quatezo.Saml2.Metadata.Organization.IsValid(childElement))
                    {
                        this.organization = new Organization(childElement);
                    }
                    else if (ContactPerson.IsValid(childElement))
                    {
                        // Repeated ContactPerson children are all kept, in document order.
                        this.contactPeople.Add(new ContactPerson(childElement));
                    }
                    else if (AdditionalMetadataLocation.IsValid(childElement))
                    {
                        this.additionalMetadataLocations.Add(new AdditionalMetadataLocation(childElement));
                    }
                }
            }
        }
        public static bool IsValid(XmlElement xmlElement)
        {
            return xmlElement.LocalName.Equals("EntityDescriptor") &&
                xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }
        /// <summary>
        /// Attributes come first: entityID, validUntil, cacheDuration, ID. Then come the signature,
        /// Extensions, the role lists in the order of the branches above, affiliation,
        /// organization, contacts and extra locations. The source order is not kept, so children
        /// are regrouped by type.
        /// </summary>
        public override XmlElement GetXml(XmlDocument xmlDocument)
        {
            XmlElement entityDescriptorElement = xmlDocument.CreateElement("md", "EntityDescriptor",
                "urn:oasis:names:tc:SAML:2.0:metadata");
            if (this.entityId != null)
            {
                // The attribute value is the string from EntityIdType.ToString, which is its
                // stored URI.
                entityDescriptorElement.SetAttribute("entityID", this.entityId.ToString());
            }
            // An explicit ValidUntil of DateTime.MaxValue is not written, just like an unset one.
            if (this.validUntil != DateTime.MaxValue)
            {
                entityDescriptorElement.SetAttribute("validUntil", Saml.Utility.ToDateTimeString(this.validUntil));
            }
            if (this.cacheDuration != null)
            {
                entityDescriptorElement.SetAttribute("cacheDuration", this.cacheDuration.ToString());
            }
            if (!string.IsNullOrEmpty(this.id))
            {
                entityDescriptorElement.SetAttribute("ID", this.id);
            }
            if (SignatureElement != null)
            {
                // The signature element belongs to its source document, so a deep copy is imported
                // first.
                entityDescriptorElement.AppendChild(xmlDocument.ImportNode(SignatureElement, true));
            }
            if (this.extensions != null)
            {
                entityDescriptorElement.AppendChild(this.extensions.GetXml(xmlDocument));
            }
            // Each child descriptor creates its own element in xmlDocument, so all output shares
            // one document.
            foreach (RoleDescriptor roleDescriptor in this.roleDescriptors)
            {
                entityDescriptorElement.AppendChild(roleDescriptor.GetXml(xmlDocument));
            }
            foreach (IdpSsoDescriptor idpSsoDescriptor in this.idpSsoDescriptors)
            {
                entityDescriptorElement.AppendChild(idpSsoDescriptor.GetXml(xmlDocument));
            }
            foreach (SpSsoDescriptor spSsoDescriptor in this.spSsoDescriptors)
            {
                entityDescriptorElement.AppendChild(spSsoDescriptor.GetXml(xmlDocument));
            }
            foreach (AuthnAuthorityDescriptor authnAuthorityDescriptor in this.authnAuthorityDescriptors)
            {
                entityDescriptorElement.AppendChild(authnAuthorityDescriptor.GetXml(xmlDocument));
            }
            foreach (AttributeAuthorityDescriptor attributeAuthorityDescriptor in this.attributeAuthorityDescriptors)
            {
                entityDescriptorElement.AppendChild(attributeAuthorityDescriptor.GetXml(xmlDocument));
            }
            foreach (PdpDescriptor pdpDescriptor in this.pdpDescriptors)
            {
                entityDescriptorElement.AppendChild(pdpDescriptor.GetXml(xmlDocument));
            }
            if (this.affiliationDescriptor != null)
            {
                entityDescriptorElement.AppendChild(this.affiliationDescriptor.GetXml(xmlDocument));
            }
            if (this.organization != null)
            {
                entityDescriptorElement.AppendChild(this.organization.GetXml(xmlDocument));
            }
            foreach (ContactPerson contactPerson in this.contactPeople)
            {
                entityDescriptorElement.AppendChild(contactPerson.GetXml(xmlDocument));
            }
            foreach (AdditionalMetadataLocation additionalMetadataLocation in this.additionalMetadataLocations)
            {
                entityDescriptorElement.AppendChild(additionalMetadataLocation.GetXml(xmlDocument));
            }
            return entityDescriptorElement;
        }
        /// <summary>
        /// List properties return the live lists, and changes to them show up in the next GetXml
        /// call.
        /// </summary>
        public IList<AdditionalMetadataLocation> AdditionalMetadataLocations { get { return this.additionalMetadataLocations; } }
        public AffiliationDescriptor AffiliationDescriptor { get { return this.affiliationDescriptor; } set { this.affiliationDescriptor = value; } }
        public IList<AttributeAuthorityDescriptor> AttributeAuthorityDescriptors { get { return this.attributeAuthorityDescriptors; } }
        public IList<AuthnAuthorityDescriptor> AuthnAuthorityDescriptors { get { return this.authnAuthorityDescriptors; } }
        public Duration CacheDuration { get { return this.cacheDuration; } set { this.cacheDuration = value; } }
        public IList<ContactPerson> ContactPeople { get { return this.contactPeople; } }
        public EntityIdType EntityId { get { return this.entityId; } set { this.entityId = value; } }
        public Extensions Extensions { get { return this.extensions; } set { this.extensions = value; } }
        public override string Id { get { return this.id; } set { this.id = value; } }
        public IList<IdpSsoDescriptor> IdpSsoDescriptors { get { return this.idpSsoDescriptors; } }
        public Organization Organization { get { return this.organization; } set { this.organization = value; } }
        public IList<PdpDescriptor> PdpDescriptors { get { return this.pdpDescriptors; } }
        public IList<RoleDescriptor> RoleDescriptors { get { return this.roleDescriptors; } }
        public IList<SpSsoDescriptor> SpSsoDescriptors { get { return this.spSsoDescriptors; } }
        public DateTime ValidUntil { get { return this.validUntil; } set { this.validUntil = value; } }
    }
}
