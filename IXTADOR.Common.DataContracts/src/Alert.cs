/*
 * Carries one alert record as a data contract. Every property has [DataMember], so
 * DataContractSerializer sends each one under its property name, and renaming a property changes
 * the wire format. [Serializable] also lets runtime serialization copy the backing fields.
 */
namespace IXTADOR.Common.DataContracts
{
    using System;
    using System.Dynamic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an IXTADOR Alert data contract
    /// </summary>
    [DataContract]
    [Serializable]
    public class Alert
    {
        [DataMember]
        public int AlertLogID { get; set; }

        [DataMember]
        public DateTime TimeOfAlert { get; set; }

        [DataMember]
        public string SiteName { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ObjectType { get; set; }

        /// <summary>
        /// The numeric AlertTypeID travels beside the Type and AlertTypeName strings, and nothing
        /// here keeps them in step.
        /// </summary>
        [DataMember]
        public int AlertTypeID { get; set; }

        [DataMember]
        public string AlertTypeName { get; set; }
    }
}
