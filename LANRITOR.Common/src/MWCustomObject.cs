/********************************************
 * Custom Object
 * Represents on instance of an object in 
 * the network whose properties are defined
 * but not predefined (explicitly specified). 
 * This objects properties are defined on the
 * fly by means of a property bundle
 */

using System;
using System.Collections.Generic;
using System.Linq;
using LANRITOR.Common;

namespace LANRITOR.Common {
	/// <summary>
	/// Summary description for CustomObject.
	/// </summary>
    [Serializable]
    public class MWCustomObject {
        #region Properties

        /// <summary>
        /// Backing field for LastUpdate; it is set only by the constructor.
        /// </summary>
        private DateTime elementAttributeMostRecentDateModified;

        /// <summary>
        /// Gets the name of the element
        /// </summary>
        public string Name {
            get { return name; }
        }
        private string name;

        /// <summary>
        /// Gets the guid of the device the managed element represents, if applicable.
        /// Will return Guid.Empty otherwise
        /// </summary>
        public Guid DeviceGuid {
            get { return deviceGuid; }
        }
        private Guid deviceGuid;

        /// <summary>
        /// Gets the datetime of the most recent property modification.
        /// </summary>
        public DateTime LastUpdate {
            get { return elementAttributeMostRecentDateModified; }
        }

        /// <summary>
        /// Gets the properties
        /// </summary>
        public Dictionary<string, object> Properties { get; set; }
        #endregion
        #region Constructors

        /// <summary>
        /// Creates a custom object
        /// </summary>
        /// <param name="name">The name of the element type</param>
        /// <param name="deviceGuid">The guid if a device type, or Guid.Empty</param>
        /// <param name="mostRecentPropertyLastUpdate">The most recent last update</param>
        /// <param name="properties">The serializable properties of the element.</param>
        public MWCustomObject(string name, Guid deviceGuid, DateTime mostRecentPropertyLastUpdate, Dictionary<string, object> properties) {

            this.name = name;
            this.deviceGuid = deviceGuid;
            this.elementAttributeMostRecentDateModified = mostRecentPropertyLastUpdate;
            // Stores the caller's dictionary itself, so later changes by the caller show through
            // Properties.
            this.Properties = properties;
        }

        #endregion

        /// <summary>
        /// Translates a list of SDK element specifications into a list of MwCustomObjects.
        /// </summary>
        /// <param name="sdkElementSpecs">The list of ManagedElementSpecifications</param>
        /// <returns>The corresponding list of MwCustomObjects</returns>
        public static List<MWCustomObject> ToCustomObjects(List<ManagedElementSpecification> sdkElementSpecs) {

            // A null input gives an empty list, never null.
            List<MWCustomObject> customObjects = new List<MWCustomObject>();

            if(sdkElementSpecs == null) {
                return customObjects;
            }

            foreach(ManagedElementSpecification spec in sdkElementSpecs) {

                Dictionary<string, object> properties = new Dictionary<string, object>();

                foreach(ManagedElementAttributeSpecification attribSpec in spec.Attributes) {
                    // Two attributes with the same AttributeName in one spec make Add throw
                    // ArgumentException, which ends the whole conversion.
                    properties.Add(attribSpec.AttributeName, attribSpec.Value);
                }

                // Max over an empty sequence of DateTime throws InvalidOperationException, so
                // every spec must have at least one attribute.
                DateTime lastPropertyUpdate = (from e in spec.Attributes
                                               select e.DateModified).Max();
                
                // Name is taken from the element type, and the device identity comes from
                // ObjectGuid in this overload.
                customObjects.Add(new MWCustomObject(spec.ManagedElementType, spec.ObjectGuid, lastPropertyUpdate, properties));
            }

            return customObjects;
        }

        /// <summary>
        /// Translates a list of Sdk Element Specifications into a list of CustomObject.
        /// </summary>
        /// <param name="sdkElementSpecs">The list to convert.</param>
        /// <returns>The corresponding list of CustomObject.</returns>
        public static List<MWCustomObject> ToCustomObjects(List<SdkElementSpecification> sdkElementSpecs) {

            List<MWCustomObject> customObjects = new List<MWCustomObject>();

            if (sdkElementSpecs == null) {
                return customObjects;
            }

            foreach (SdkElementSpecification spec in sdkElementSpecs) {

                Dictionary<string, object> properties = new Dictionary<string, object>();

                foreach (SdkElementAttributeSpecification attribSpec in spec.Attributes) {
                    // Values arrive as text and are converted by the declared type name. Empty
                    // text, an unlisted type name, or a date outside the SQL Server datetime range
                    // all come back as null.
                    object value = DataTypeUtil.CastValue(attribSpec.Value, attribSpec.DataType);
                    
                    // If the value is null and the data type is a date time, set it to DateTime.Min
                    if (value == null &&  attribSpec.DataType == "System.DateTime") {
                        // This keeps such date properties a value type for readers, so a null date
                        // and an out-of-range date both read as DateTime.MinValue.
                        value = DateTime.MinValue;
                    }

                    properties.Add(attribSpec.AttributeName, value);
                }

                // Same rule as above: a spec with no attributes makes Max throw.
                DateTime lastPropertyUpdate = (from e in spec.Attributes
                                               select e.DateModified).Max();

                // Here the device identity comes from DeviceGuid and the name from SdkElementType.
                customObjects.Add(new MWCustomObject(spec.SdkElementType, spec.DeviceGuid, lastPropertyUpdate, properties));
            }

            return customObjects;
        }

    }
}
