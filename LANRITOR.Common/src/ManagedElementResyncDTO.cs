/*
 * Serializable snapshot of elements for one element type and owning object.
 * GetManagedElementSpecifications converts each element DTO and its attribute DTOs into
 * specification objects and marks every element and attribute as ChangeType.Unchanged. There is no
 * set-wide date: discovery, creation and modification dates come from each element and attribute
 * itself. The Checksum is carried but is not read by the conversion.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    [Serializable]
    public class ManagedElementResyncDTO
    {
        public Guid ManagedElementTypeGuid { get; set; }
        public Guid DeviceGuid { get; set; }
        public Guid ObjectGuid { get; set; }
        public byte[] Checksum { get; set; }
        public List<ManagedElementDTO> ManagedElements { get; set; }

        [Serializable]
        public class ManagedElementDTO
        {
            private Guid managedElementGuid;

            public Guid ManagedElementGuid
            {
                get { return managedElementGuid; }
                set { managedElementGuid = value; }
            }
            public byte[] RowVersion { get; set; }
            public List<ManagedElementAttributeDTO> Attributes { get; set; }
            public ManagedElementDTO()
            {
                Attributes = new List<ManagedElementAttributeDTO>();
            }
            public DateTime DateCreated { get; set; }
        }

        [Serializable]
        public class ManagedElementAttributeDTO
        {
            public ManagedElementAttributeTypeDTO ManagedElementAttributeTypeDTO { get; set; }
            public object Value { get; set; }
            public DateTime DateCreated { get; set; }
            public DateTime DateModified { get; set; }
        }

        [Serializable]
        public class ManagedElementAttributeTypeDTO
        {
            public Guid ManagedElementAttributeTypeGuid { get; set; }
        }

        public ManagedElementResyncDTO()
        {
            ManagedElements = new List<ManagedElementDTO>();
        }

        public List<ManagedElementSpecification> GetManagedElementSpecifications()
        {
            var result = new List<ManagedElementSpecification>();
            foreach (var me in ManagedElements)
            {
                var managedElementSpecification = new ManagedElementSpecification();
                // Fixed as Unchanged because these DTOs carry no change type of their own.
                managedElementSpecification.ChangeType = ChangeType.Unchanged;
                // The element's own creation date becomes its discovery date.
                managedElementSpecification.DateDiscovered = me.DateCreated;
                managedElementSpecification.RowVersion = me.RowVersion;
                // Same rule as the change-set DTO: DeviceGuid unless it is Guid.Empty, in which
                // case ObjectGuid is used.
                managedElementSpecification.ObjectGuid = this.DeviceGuid == Guid.Empty ? this.ObjectGuid : this.DeviceGuid;
                managedElementSpecification.ManagedElementGuid = me.ManagedElementGuid;
                managedElementSpecification.ManagedElementTypeGuid = this.ManagedElementTypeGuid;

                foreach (var att in me.Attributes)
                {
                    var managedElementAttributeSpecification = new ManagedElementAttributeSpecification();
                    managedElementAttributeSpecification.ChangeType = ChangeType.Unchanged;
                    // The attribute name is the string form of its type Guid.
                    managedElementAttributeSpecification.AttributeName = att.ManagedElementAttributeTypeDTO.ManagedElementAttributeTypeGuid.ToString();
                    managedElementAttributeSpecification.DateCreated = att.DateCreated;
                    // Both dates are copied from the attribute itself.
                    managedElementAttributeSpecification.DateModified = att.DateModified;
                    managedElementAttributeSpecification.ManagedElementAttributeTypeGuid = att.ManagedElementAttributeTypeDTO.ManagedElementAttributeTypeGuid;
                    managedElementAttributeSpecification.ManagedElementGuid = me.ManagedElementGuid;
                    managedElementAttributeSpecification.Value = att.Value;
                    managedElementSpecification.AddAttribute(managedElementAttributeSpecification);
                }

                // The output keeps the order of ManagedElements, one specification per DTO.
                result.Add(managedElementSpecification);
            }

            return result;
        }
    }
}
