using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using LANRITOR.Sdk.Data.DataAccess;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// User configuration settings.
    /// </summary>
    /// <remarks>Policy instances are passed to monitoring extension
    /// for storage as part of <see cref="MonitoringExtensionBase.ApplyPolicy"/></remarks>
    [Serializable]
    public class Policy
    {
        /// <summary>
        /// The policy identifier.
        /// </summary>
        public int PolicyID { get; set; }

        /// <summary>
        /// The name of the policy.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The type of the policy.
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// The date created.
        /// </summary>
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// The collection of <see cref="Device"/>s representing the devices associated
        /// with this policy.
        /// </summary>
        public List<Device> Devices { get; set; }

        /// <summary>
        /// The configuration parameters that define the policy.
        /// </summary>
        public Dictionary<string, object> ConfigurationParameters { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Policy"/> class.
        /// </summary>
        public Policy()
        {
            Devices = new List<Device>();
            ConfigurationParameters = new Dictionary<string, object>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Policy"/> class.
        /// </summary>
        /// <param name="policyID">The policy identifier.</param>
        /// <param name="name">The name of the policy.</param>
        /// <param name="type">The type of the policy.</param>
        /// <param name="configurationParameters">The <see cref="ConfigurationParameters"/>.</param>
        /// <param name="devices">The <see cref="Devices"/>.</param>
        public Policy(int policyID, string name, string type, Dictionary<string, object> configurationParameters, List<Device> devices)
        {
            this.PolicyID = policyID;
            this.Name = name;
            this.TypeName = type;
            this.Devices = devices;
            this.ConfigurationParameters = configurationParameters;
        }

        /// <summary>
        /// Serializes the <see cref="Policy"/> instance.
        /// </summary>
        /// <param name="policyObjectXML">The XML of the 
        /// <see cref="Policy"/> instance to deserialize.</param>
        /// <returns>A re-engineered <see cref="Policy"/>
        /// instance.</returns>
        public static Policy FromXml(string policyObjectXML)
        {
            XmlSerializer policyDeserializer =
                new XmlSerializer(typeof(SerializablePolicy));
            SerializablePolicy serializablePolicy =
                (SerializablePolicy)policyDeserializer.Deserialize(new StringReader(policyObjectXML));
            Dictionary<string, object> cfgParms = new Dictionary<string, object>();
            foreach (ConfigParameter<string, object> kvPair in serializablePolicy.SerializableConfigurationParameters) {
                cfgParms[kvPair.Key] = kvPair.Value;
            }
            return new Policy
            {
                PolicyID = serializablePolicy.PolicyID,
                Name = serializablePolicy.Name,
                TypeName = serializablePolicy.TypeName,
                CreationDate = serializablePolicy.CreationDate,
                ConfigurationParameters = cfgParms
            };
        }
    }
}
