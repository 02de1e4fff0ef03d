/*
 * Serializable transport shape of a change set: one element type and owning object, a checksum, a
 * date, and a list of element DTOs that each hold attribute DTOs. GetManagedElementChangeSet
 * rebuilds a ManagedElementChangeSet from it and calls the private GetManagedElementSpecifications
 * to turn each element and its attributes into specification objects. Identity and dates come from
 * the set level: every element gets the set's type Guid and object Guid. ChangeSetDate becomes
 * each element's discovery date and each attribute's modified date. Change types and row versions
 * come from the individual DTOs.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    [Serializable]
    public class ManagedElementChangeSetDTO
    {
        public Guid ManagedElementTypeGuid { get; set; }
        public Guid DeviceGuid { get; set; }
        public Guid ObjectGuid { get; set; }
        public byte[] Checksum { get; set; }
        public DateTime ChangeSetDate { get; set; }       
        public List<ManagedElementDTO> ManagedElements { get; set; }

        [Serializable]
        public class ManagedElementDTO
        {
            private Guid managedElementGuid;
            private ChangeType changeType;

            public Guid ManagedElementGuid 
            {
                get { return managedElementGuid; }
                set { managedElementGuid = value; }
            }
            public byte[] RowVersion { get; set; }
            public List<ManagedElementAttributeDTO> Attributes { get; set; }

            public ManagedElementDTO()
            {
                // The list starts empty, so the conversion loop has nothing to iterate for an
                // element that has no attributes added.
                Attributes = new List<ManagedElementAttributeDTO>();
            }

            public ChangeType ChangeType 
            {
                get { return changeType; }
                set { changeType = value; }
            }
        }

        [Serializable]
        public class ManagedElementAttributeDTO
        {
            public ManagedElementAttributeTypeDTO ManagedElementAttributeTypeDTO { get; set; }
            public object Value { get; set; }
            public DateTime DateCreated { get; set; }
            public ChangeType ChangeType { get; set; }
        }

        [Serializable]
        public class ManagedElementAttributeTypeDTO
        {
            public Guid ManagedElementAttributeTypeGuid { get; set; }
        }

        public ManagedElementChangeSetDTO()
        {
            ManagedElements = new List<ManagedElementDTO>();
        }

        private List<ManagedElementSpecification> GetManagedElementSpecifications()
        {
            var result = new List<ManagedElementSpecification>();
            foreach (var me in ManagedElements)
            {
                var managedElementSpecification = new ManagedElementSpecification();
                managedElementSpecification.ChangeType = me.ChangeType;
                managedElementSpecification.RowVersion = me.RowVersion;
                managedElementSpecification.DateDiscovered = this.ChangeSetDate;
                // DeviceGuid wins unless it is Guid.Empty. For example, an empty DeviceGuid with
                // ObjectGuid X gives X, while any non-empty DeviceGuid is used even when
                // ObjectGuid is also set. GetManagedElementChangeSet applies the same rule, so the
                // elements and the set agree.
                managedElementSpecification.ObjectGuid = this.DeviceGuid == Guid.Empty ? this.ObjectGuid : this.DeviceGuid;
                managedElementSpecification.ManagedElementGuid = me.ManagedElementGuid;
                managedElementSpecification.ManagedElementTypeGuid = this.ManagedElementTypeGuid;

                foreach (var att in me.Attributes)
                {
                    var managedElementAttributeSpecification = new ManagedElementAttributeSpecification();
                    managedElementAttributeSpecification.ChangeType = att.ChangeType;
                    // The name is the string form of the attribute type Guid, the same value
                    // assigned to ManagedElementAttributeTypeGuid below.
                    managedElementAttributeSpecification.AttributeName = att.ManagedElementAttributeTypeDTO.ManagedElementAttributeTypeGuid.ToString();
                    managedElementAttributeSpecification.DateCreated = att.DateCreated;
                    // Attributes with different creation dates all share the set's date as their
                    // modified date.
                    managedElementAttributeSpecification.DateModified = this.ChangeSetDate;
                    managedElementAttributeSpecification.ManagedElementAttributeTypeGuid = att.ManagedElementAttributeTypeDTO.ManagedElementAttributeTypeGuid;
                    managedElementAttributeSpecification.ManagedElementGuid = me.ManagedElementGuid;
                    managedElementAttributeSpecification.Value = att.Value;
                    managedElementSpecification.AddAttribute(managedElementAttributeSpecification);
                }
                
                // The output keeps the order of ManagedElements, with one specification per DTO.
                result.Add(managedElementSpecification);
            }

            return result;
        }
        
        public ManagedElementChangeSet GetManagedElementChangeSet()
        {
            var result = new ManagedElementChangeSet();
            // The checksum array is assigned by reference, so the DTO and the change set share the
            // same array.
            result.Checksum = this.Checksum;
            result.ObjectGuid = this.DeviceGuid == Guid.Empty ? this.ObjectGuid : this.DeviceGuid;
            result.ChangeSetDate = this.ChangeSetDate;
            result.ManagedElements = this.GetManagedElementSpecifications();
            result.ManagedElementTypeGuid = this.ManagedElementTypeGuid;
            return result;
        }
    }
}
