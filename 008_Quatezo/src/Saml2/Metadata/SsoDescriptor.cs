/*
 * Holds the children shared by SAML 2.0 metadata SSO role descriptors: artifact resolution, single
 * logout and name ID management services, plus NameIDFormat values. Derived descriptors reach the
 * XmlElement constructor through their own, so these lists are filled before the derived
 * constructor body runs. Their GetXml calls UpdateXml, so this content is appended after
 * RoleDescriptor's and ahead of their own children.
 */
using System.Collections.Generic;
using System.Xml;

namespace Quatezo.Saml2.Metadata
{
    public abstract class SsoDescriptor : RoleDescriptor
    {
        /// <summary>
        /// Only this list is readonly without a setter. The other three can be swapped out, and
        /// UpdateXml enumerates whatever is assigned, so none may be null.
        /// </summary>
        private readonly IList<ArtifactResolutionService> artifactResolutionServices;
        private IList<ManageNameIdService> manageNameIdServices;
        private IList<NameIdFormat> nameIdFormats;
        private IList<SingleLogoutService> singleLogoutServices;

        /// <summary>
        /// Used by derived parameterless constructors; all four lists start empty.
        /// </summary>
        protected SsoDescriptor()
        {
            this.artifactResolutionServices = new List<ArtifactResolutionService>();
            this.singleLogoutServices = new List<SingleLogoutService>();
            this.manageNameIdServices = new List<ManageNameIdService>();
            this.nameIdFormats = new List<NameIdFormat>();
        }

        /// <summary>
        /// Derived classes validate the element name only after this constructor returns, so this
        /// parse runs on whatever element they were given.
        /// </summary>
        protected SsoDescriptor(XmlElement xmlElement)
            : base(xmlElement)
        {
            this.artifactResolutionServices = new List<ArtifactResolutionService>();
            this.singleLogoutServices = new List<SingleLogoutService>();
            this.manageNameIdServices = new List<ManageNameIdService>();
            this.nameIdFormats = new List<NameIdFormat>();

            // Children outside the metadata namespace, or with local names not matched below, are
            // ignored here.
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                if (node is XmlElement)
                {
                    XmlElement childElement = (XmlElement)node;
                    if (childElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata"))
                    {
                        if (childElement.LocalName.Equals("ArtifactResolutionService"))
                        {
                            this.artifactResolutionServices.Add(new ArtifactResolutionService(childElement));
                        }
                        else if (childElement.LocalName.Equals("SingleLogoutService"))
                        {
                            this.singleLogoutServices.Add(new SingleLogoutService(childElement));
                        }
                        else if (childElement.LocalName.Equals("ManageNameIDService"))
                        {
                            this.manageNameIdServices.Add(new ManageNameIdService(childElement));
                        }
                        else if (childElement.LocalName.Equals("NameIDFormat"))
                        {
                            this.nameIdFormats.Add(new NameIdFormat(childElement));
                        }
                    }
                }
            }
        }

        protected override void UpdateXml(XmlElement xmlElement)
        {
            // RoleDescriptor's content goes first; the four lists then follow in a fixed order:
            // ArtifactResolutionService, SingleLogoutService, ManageNameIDService, NameIDFormat.
            base.UpdateXml(xmlElement);

            foreach (ArtifactResolutionService artifactResolutionService in this.artifactResolutionServices)
            {
                // Children are built in the element's OwnerDocument, so the element passed in must
                // have been created by the document being written.
                xmlElement.AppendChild(artifactResolutionService.GetXml(xmlElement.OwnerDocument));
            }

            foreach (SingleLogoutService singleLogoutService in this.singleLogoutServices)
            {
                xmlElement.AppendChild(singleLogoutService.GetXml(xmlElement.OwnerDocument));
            }

            foreach (ManageNameIdService manageNameIdService in this.manageNameIdServices)
            {
                xmlElement.AppendChild(manageNameIdService.GetXml(xmlElement.OwnerDocument));
            }

            foreach (NameIdFormat nameIdFormat in this.nameIdFormats)
            {
                xmlElement.AppendChild(nameIdFormat.GetXml(xmlElement.OwnerDocument));
            }
        }

        /// <summary>
        /// Returns the live list, so entries added through it are written by the next UpdateXml.
        /// </summary>
        public IList<ArtifactResolutionService> ArtifactResolutionServices
        {
            get
            {
                return this.artifactResolutionServices;
            }
        }

        public IList<ManageNameIdService> ManageNameIdServices
        {
            get
            {
                return this.manageNameIdServices;
            }
            // Replaces the list object; references taken earlier from the getter stop affecting
            // output.
            set
            {
                this.manageNameIdServices = value;
            }
        }

        public IList<NameIdFormat> NameIdFormats
        {
            get
            {
                return this.nameIdFormats;
            }
            set
            {
                this.nameIdFormats = value;
            }
        }

        public IList<SingleLogoutService> SingleLogoutServices
        {
            get
            {
                return this.singleLogoutServices;
            }
            set
            {
                this.singleLogoutServices = value;
            }
        }
    }
}
