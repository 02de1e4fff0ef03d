/*
 * Maps one row of the AVCC_time_zones entity set onto an Entity Framework EntityObject that tracks
 * its own changes. Each property setter brackets the write to its backing field with
 * ReportPropertyChanging and ReportPropertyChanged, so an object context holding the instance can
 * record the edit. The AVCC_devices collection is not stored here: it is resolved on demand
 * through the relationship manager under the AVCC_devices_AVCC_time_zones_FK association, linking
 * each time zone to its devices.
 */
namespace Midalin.MW.OM.DataAccess.Antivirus
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// The EDM attribute binds this class to the conceptual type by namespace and name.
    /// IsReference=true makes the data contract serializer keep object identity, so a time zone and
    /// its devices that point back at it serialize without endless recursion.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.DataAccess.Antivirus", Name="AVCC_time_zones")]
    [System.Serializable(), System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class AVCC_time_zones : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new AVCC_time_zones object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="name">Initial value of the name property.</param>
        /// <param name="row_version">Initial value of the row_version property.</param>
        public static AVCC_time_zones CreateAVCC_time_zones(global::System.Int32 id, global::System.String name, global::System.Byte[] row_version)
        {
            // Only the three non-nullable members are filled in. The bias and date-time properties
            // stay null until set. Each assignment goes through the property setters, so the
            // change notifications fire on the new, detached object too.
            AVCC_time_zones avcc_time_zones = new AVCC_time_zones();
            avcc_time_zones.id = id;
            avcc_time_zones.name = name;
            avcc_time_zones.row_version = row_version;
            return avcc_time_zones;
        }

        #endregion

        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                // Of all the setters, only the key setter skips the notifications when the value
                // is unchanged. The others report a change on every assignment, even one that
                // writes the same value again.
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        private global::System.Int32 _id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String name
        {
            get
            {
                return _name;
            }
            set
            {
                // The false argument marks the value as non-nullable, matching IsNullable=false on
                // the attribute, so assigning null is rejected in the validation call rather than
                // stored.
                ReportPropertyChanging("name");
                _name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("name");
            }
        }
        private global::System.String _name;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> bias
        {
            get
            {
                return _bias;
            }
            set
            {
                // Changing is reported before the field is written and Changed after it. The
                // tracker relies on that order to see the old value first and then the new one.
                ReportPropertyChanging("bias");
                _bias = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("bias");
            }
        }
        private Nullable<global::System.Int32> _bias;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> standard_bias
        {
            get
            {
                return _standard_bias;
            }
            set
            {
                ReportPropertyChanging("standard_bias");
                _standard_bias = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("standard_bias");
            }
        }
        private Nullable<global::System.Int32> _standard_bias;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> daylight_bias
        {
            get
            {
                return _daylight_bias;
            }
            set
            {
                ReportPropertyChanging("daylight_bias");
                _daylight_bias = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("daylight_bias");
            }
        }
        private Nullable<global::System.Int32> _daylight_bias;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> standard_date_time
        {
            get
            {
                return _standard_date_time;
            }
            set
            {
                ReportPropertyChanging("standard_date_time");
                _standard_date_time = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("standard_date_time");
            }
        }
        private Nullable<global::System.DateTime> _standard_date_time;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> daylight_date_time
        {
            get
            {
                return _daylight_date_time;
            }
            set
            {
                ReportPropertyChanging("daylight_date_time");
                _daylight_date_time = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("daylight_date_time");
            }
        }
        private Nullable<global::System.DateTime> _daylight_date_time;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte[] row_version
        {
            get
            {
                // The getter goes through GetValidValue, unlike the other getters, which return
                // their backing fields directly.
                return StructuralObject.GetValidValue(_row_version);
            }
            set
            {
                ReportPropertyChanging("row_version");
                // Unlike name, this call passes true as its nullable flag, so a null array is
                // accepted here.
                _row_version = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("row_version");
            }
        }
        private byte[] _row_version;

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Midalin.MW.OM.DataAccess.Antivirus", "AVCC_devices_AVCC_time_zones_FK", "AVCC_devices")]
        public EntityCollection<AVCC_devices> AVCC_devices
        {
            get
            {
                // The related collection is fetched by the fully qualified association name plus
                // the target role name. Both strings must match the model's association exactly
                // for the lookup to succeed.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AVCC_time_zones_FK", "AVCC_devices");
            }
            set
            {
                // A null assignment is ignored and leaves any existing collection in place. A
                // non-null collection is handed to the relationship manager instead of being
                // stored in a field.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AVCC_time_zones_FK", "AVCC_devices", value);
                }
            }
        }

        #endregion

    }
}
