/**
 * Implementation of CustomEventAttribute
 */

using System;

namespace LANRITOR.Common {
	/// <summary>
	///  Defines an attribute of a custom event type object
	///  Example person has a "FirstName"
	/// </summary>
	[Serializable]
	public class CustomEventAttributeType {
        /// <summary>
        /// The unique identifier for this attribute
        /// </summary>
        public Guid TypeGuid { get; private set; }
		
        /// <summary>
        /// Guid for the CustomEventType to which this attribute type belongs
        /// </summary>
        public Guid CustomEventTypeGuid { get; private set;}
		
        /// <summary>
        /// The name of this attribute
        /// </summary>
	    public string Name { get; set; }
		
        /// <summary>
        /// The type of data in this attribute
        /// </summary>
        public DataTypeEnum DataType { get; set;}
		
        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="eventTypeGuid">Guid for the CustomEventType to which this attribute type belongs. </param>
        public CustomEventAttributeType(Guid eventTypeGuid) {
			// Every call makes a new TypeGuid, so two attributes built for the same event type
			// never share an identity. Name stays null and DataType keeps the enum's default value
			// until they are set.
			TypeGuid = Guid.NewGuid();
			CustomEventTypeGuid = eventTypeGuid;
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventTypeGuid">Guid for the CustomEventType to which this attribute type belongs. </param>
        /// <param name="typeGuid">The unique typeGuid for this attribute</param>
        /// <param name="name">The name for this attribute</param>
        /// <param name="dataType">The data type of the data for this attribute</param>
        public CustomEventAttributeType(Guid eventTypeGuid, Guid typeGuid, string name, DataTypeEnum dataType) {
			// Keeps the typeGuid passed in rather than making a new one, so an attribute rebuilt
			// from stored values keeps its identity.
			CustomEventTypeGuid = eventTypeGuid;
			TypeGuid = typeGuid;
			Name = name;
			DataType = dataType;
		}
        
	}
}
