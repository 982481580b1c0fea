/*
 * Models a metadata AttributeConsumingService: an integer index, an isDefault flag, and lists of
 * service names, service descriptions and requested attributes. The element constructor checks the
 * element, converts the two attributes, and sorts metadata-namespace children into the three
 * lists. GetXml always writes index and isDefault, then appends the three lists in a fixed order.
 * This means attributes that were absent on input come back with their default values on output.
 */
namespace Quatezo.Saml2.Metadata {
    using System.Collections.Generic;
    using System.Xml;
    using Quatezo.Saml;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;


    public class AttributeConsumingService : SamlObject {
        #region Fields

        /// <summary>
        /// When no index attribute is present, this stays 0, and 0 is then written out as
        /// index="0".
        /// </summary>
        private int _index;
        /// <summary>
        /// When no isDefault attribute is present, this stays false, which GetXml writes as
        /// isDefault="false".
        /// </summary>
        private bool _isDefault;
        private readonly IList<RequestedAttribute> _requestedAttributes;
        private readonly IList<ServiceDescription> _serviceDescriptions;
        private readonly IList<ServiceName> _serviceNames;

        #endregion

        public AttributeConsumingService() : base(null) {
            _serviceNames = new List<ServiceName>();
            _serviceDescriptions = new List<ServiceDescription>();
            _requestedAttributes = new List<RequestedAttribute>();
        }

        public AttributeConsumingService(XmlElement xmlElement) : base(xmlElement) {
            _serviceNames = new List<ServiceName>();
            _serviceDescriptions = new List<ServiceDescription>();
            _requestedAttributes = new List<RequestedAttribute>();

            if (!IsValid(xmlElement)) {
                throw new SamlException(SamlExceptionStatus.XmlIsNotAnAttributeConsumingService);
            }

            // An absent attribute is accepted and leaves 0. A present attribute that does not
            // parse as an int throws. For example, "2" gives 2, "abc" throws, and "99999999999"
            // throws because it overflows an int.
            if (xmlElement.HasAttribute("index") && !int.TryParse(xmlElement.GetAttribute("index"), out _index)) {
                throw new SamlException(SamlExceptionStatus.FailedToConvertIndexToInteger);
            }

            if (xmlElement.HasAttribute("isDefault")) {
                 // The conversion of the attribute text to a bool is left entirely to
                 // Utility.FromString.
                 _isDefault = Utility.FromString(xmlElement.GetAttribute("isDefault"));
            }

            foreach (XmlNode xmlNode in xmlElement.ChildNodes) {
                if (xmlNode is XmlElement) {
                    var element = (XmlElement)xmlNode;

                    // Only metadata-namespace children are considered. Among them, ServiceName and
                    // ServiceDescription are matched by local name, and anything else must pass
                    // RequestedAttribute.IsValid to be kept.
                    if (element.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata")) {
                        if (element.LocalName.Equals("ServiceName")) {
                            _serviceNames.Add(new ServiceName(element));
                        } else if (element.LocalName.Equals("ServiceDescription")) {
                            _serviceDescriptions.Add(new ServiceDescription(element));
                        } else if (RequestedAttribute.IsValid(element)) {
                            _requestedAttributes.Add(new RequestedAttribute(element));
                        }
                    }
                }
            }
        }

        public static bool IsValid(XmlElement xmlElement) {
            return xmlElement.LocalName.Equals("AttributeConsumingService") && xmlElement.NamespaceURI.Equals("urn:oasis:names:tc:SAML:2.0:metadata");
        }

        public override XmlElement GetXml(XmlDocument xmlDocument) {
            var xmlElement = xmlDocument.CreateElement("md", "AttributeConsumingService", "urn:oasis:names:tc:SAML:2.0:metadata");
            // index and isDefault are written unconditionally. Parsing an element without them and
            // writing it back therefore adds index="0" and isDefault="false".
            xmlElement.SetAttribute("index", _index.ToString());
            xmlElement.SetAttribute("isDefault", _isDefault ? "true":"false");

            // Service names come first, then descriptions, then requested attributes, whatever
            // order they were read in.
            foreach (var serviceName in _serviceNames) {
                xmlElement.AppendChild(serviceName.GetXml(xmlDocument));
            }

            foreach (var serviceDescription in _serviceDescriptions) {
                xmlElement.AppendChild(serviceDescription.GetXml(xmlDocument));
            }

            foreach (var requestAttribute in _requestedAttributes) {
                xmlElement.AppendChild(requestAttribute.GetXml(xmlDocument));
            }

            return xmlElement;
        }

        public int Index {
            get {
                return _index;
            }
            set {
                 _index = value;
            }
        }

        public bool IsDefault {
            get {
                return _isDefault;
            }
            set {
                 _isDefault = value;
            }
        }

        /// <summary>
        /// The three list properties have getters only. Callers add entries to the lists that the
        /// constructors created.
        /// </summary>
        public IList<RequestedAttribute> RequestedAttributes {
            get {
                return _requestedAttributes;
            }
        }

        public IList<ServiceDescription> ServiceDescriptions {
            get {
                return _serviceDescriptions;
            }
        }

        public IList<ServiceName> ServiceNames {
            get {
                return _serviceNames;
            }
        }
    }
}
