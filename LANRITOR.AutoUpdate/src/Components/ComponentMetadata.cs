using System;
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate.Components
{
    /// <summary>
    /// Describes one component package without its file bytes; Component pairs it with the file.
    /// </summary>
    [DataContract]
    public class ComponentMetadata
    {
        /// <summary>
        /// Unique identifier for this component
        /// </summary>
        private Guid lanritorGuid;

        /// <summary>
        /// Human readable name of the component
        /// </summary>
        private string name;

        /// <summary>
        /// The component type enum - from pre-configured values
        /// </summary>
        private ComponentType type;

        /// <summary>
        /// The minimum required version
        /// </summary>
        private Version minRequiredVersion;

        /// <summary>
        /// The component date published
        /// </summary>
        private DateTime datePublished;

        /// <summary>
        /// The component publisher
        /// </summary>
        private string publisher;

        /// <summary>
        /// The component description
        /// </summary>
        private string description;

        /// <summary>
        /// Doc Url of the doc associated with this component
        /// </summary>
        private string relatedDocUrl;

        /// <summary>
        /// Vendor who creates this service module
        /// </summary>
        private string vendor;

        /// <summary>
        /// Identity of the component; GetComponent and DeleteComponent select by this value
        /// together with Version.
        /// </summary>
        [DataMember]
        public Guid LanritorGuid
        {
            get { return lanritorGuid; }            
            set { lanritorGuid = value; }
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public ComponentType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Auto-property, unlike the other members, which use backing fields; the constructor sets
        /// it through the property.
        /// </summary>
        [DataMember]
        public Version Version { get; set; }

        /// <summary>
        /// Lowest version that this metadata declares as required; the constructor never sets it,
        /// so it stays null unless assigned.
        /// </summary>
        [DataMember]
        public Version MinRequiredVersion
        {
            get { return minRequiredVersion; }
            set { minRequiredVersion = value; }
        }

        [DataMember]
        public DateTime DatePublished
        {
            get { return datePublished; }
            set { datePublished = value; }
        }

        [DataMember]
        public string Publisher
        {
            get { return publisher; }
            set { publisher = value; }
        }

        [DataMember]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [DataMember]
        public string RelatedDocUrl
        {
            get { return relatedDocUrl; }
            set { relatedDocUrl = value; }
        }

        [DataMember]
        public string Vendor
        {
            get { return vendor; }
            set { vendor = value; }
        }

        /// <summary>
        /// Category and State are not constructor parameters; a new instance has a null Category
        /// and State Deleted, which is the zero value.
        /// </summary>
        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public ComponentState State { get; set; }

        /// <summary>
        /// Constructor to declare a component (update package)
        /// </summary>
        /// <param name="componentGuid">LANRITOR Unique Id</param>
        /// <param name="componentName">Name of the package</param>
        /// <param name="componentType">Type of the package</param>
        /// <param name="componentVersion">Version of this package</param>
        /// <param name="publishDate">Date the package was published</param>
        /// <param name="componentPublisher">Where the package is from</param>
        /// <param name="componentDescription">Quick info about the package</param>
        /// <param name="docUrl">Doc Url of the doc associated with this component</param>
        /// <param name="componentVendor">Vendor who creates this update package</param>
        public ComponentMetadata(Guid componentGuid, string componentName, ComponentType componentType, Version componentVersion, DateTime publishDate, string componentPublisher, string componentDescription, string docUrl, string componentVendor) 
        {
            lanritorGuid = componentGuid;
            name = componentName;
            type = componentType;
            Version = componentVersion;
            datePublished = publishDate;
            description = componentDescription;
            relatedDocUrl = docUrl ;
            vendor = componentVendor;
            publisher = componentPublisher;
        }

        /// <summary>
        /// Default constructor for the component
        /// </summary>
        public ComponentMetadata()
        {            
        }        
    }
}
