/*
 * Maps one device row as an Entity Framework EntityObject keyed by device_id alone. It holds
 * scalar columns for the device's account, policy, status, name, network and option values, plus
 * navigation properties to an agent, a policy, a time zone and a collection of nics. Every scalar
 * setter follows one sequence so the owning context records each edit: a partial Changing hook,
 * ReportPropertyChanging, the store through StructuralObject.SetValidValue, ReportPropertyChanged,
 * then a partial Changed hook. Only the key setter skips unchanged values. The navigation
 * properties keep no fields of their own: each accessor asks the RelationshipManager for the
 * relationship named in its attribute. ToString prints a three-line summary.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName = "Midalin.MW.OM.DataAccess.Antivirus", Name = "AVCC_devices")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public partial class AVCC_devices : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new AVCC_devices object.
        /// </summary>
        /// <param name="device_id">Initial value of the device_id property.</param>
        /// <param name="account_id">Initial value of the account_id property.</param>
        /// <param name="policy_id">Initial value of the policy_id property.</param>
        /// <param name="device_status_id">Initial value of the device_status_id property.</param>
        /// <param name="name">Initial value of the name property.</param>
        public static AVCC_devices CreateAVCC_devices(global::System.Int32 device_id, global::System.Int32 account_id, global::System.Int32 policy_id, global::System.Byte device_status_id, global::System.String name)
        {
            // The new instance is not yet tracked by any context, and every nullable column, every
            // string other than name and every navigation property starts empty.
            AVCC_devices aVCC_devices = new AVCC_devices();
            // Assigning through the setter rather than the field means the key guard applies.
            // Passing the value the field already holds raises no notification, which is harmless
            // for a new object.
            aVCC_devices.device_id = device_id;
            // account_id and policy_id are required ints; the factory is the only place that
            // forces a caller to supply them.
            aVCC_devices.account_id = account_id;
            aVCC_devices.policy_id = policy_id;
            // device_status_id is a Byte, so the caller must pass a value from 0 through 255; an
            // int status has to be cast before it reaches this factory.
            aVCC_devices.device_status_id = device_status_id;
            // name is the only string the factory requires; its setter passes false as the
            // nullability flag, matching IsNullable=false on the attribute.
            aVCC_devices.name = name;
            return aVCC_devices;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 device_id
        {
            get
            {
                // Returns the single-column entity key.
                return _device_id;
            }
            set
            {
                // Only this key setter compares before writing. Re-assigning the current device_id
                // runs no hooks and sends nothing to the context, while every other setter in this
                // class reports even an identical value.
                if (_device_id != value)
                {
                    // The Changing hook runs while _device_id still holds the old key, so a
                    // partial implementation can compare old and new.
                    Ondevice_idChanging(value);
                    // The ReportPropertyChanging and ReportPropertyChanged calls must name the
                    // same property and bracket the field write, so the context can record the
                    // original value before it is replaced.
                    ReportPropertyChanging("device_id");
                    _device_id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("device_id");
                    // Runs after the new key is stored and reported.
                    Ondevice_idChanged();
                }
            }
        }
        /// <summary>
        /// Backing field for the entity key; ToString prints it first.
        /// </summary>
        private global::System.Int32 _device_id;
        /// <summary>
        /// Partial hooks: if no other part of this partial class implements them, the calls in the
        /// setter do nothing. The same holds for every hook pair below.
        /// </summary>
        partial void Ondevice_idChanging(global::System.Int32 value);
        partial void Ondevice_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 account_id
        {
            get
            {
                return _account_id;
            }
            set
            {
                // Non-key and non-nullable: every assignment is reported, even one that writes the
                // same id back.
                Onaccount_idChanging(value);
                ReportPropertyChanging("account_id");
                _account_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("account_id");
                Onaccount_idChanged();
            }
        }
        private global::System.Int32 _account_id;
        partial void Onaccount_idChanging(global::System.Int32 value);
        partial void Onaccount_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 policy_id
        {
            get
            {
                return _policy_id;
            }
            set
            {
                // This scalar is set independently of the AV_Policy navigation property further
                // down; this setter writes only the int and does not touch the
                // RelationshipManager.
                Onpolicy_idChanging(value);
                ReportPropertyChanging("policy_id");
                _policy_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("policy_id");
                Onpolicy_idChanged();
            }
        }
        private global::System.Int32 _policy_id;
        partial void Onpolicy_idChanging(global::System.Int32 value);
        partial void Onpolicy_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> device_type_id
        {
            get
            {
                return _device_type_id;
            }
            set
            {
                // Nullable int; null means no type is recorded. ToString prints it on the second
                // line, as device_type_id() when null.
                Ondevice_type_idChanging(value);
                ReportPropertyChanging("device_type_id");
                _device_type_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("device_type_id");
                Ondevice_type_idChanged();
            }
        }
        private Nullable<global::System.Int32> _device_type_id;
        partial void Ondevice_type_idChanging(Nullable<global::System.Int32> value);
        partial void Ondevice_type_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> operating_system_id
        {
            get
            {
                return _operating_system_id;
            }
            set
            {
                // Stored and reported like the other nullable ids, but ToString does not print it.
                Onoperating_system_idChanging(value);
                ReportPropertyChanging("operating_system_id");
                _operating_system_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("operating_system_id");
                Onoperating_system_idChanged();
            }
        }
        private Nullable<global::System.Int32> _operating_system_id;
        partial void Onoperating_system_idChanging(Nullable<global::System.Int32> value);
        partial void Onoperating_system_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte device_status_id
        {
            get
            {
                return _device_status_id;
            }
            set
            {
                // Stored as a Byte, so the property can hold only 0 through 255; ToString prints
                // the number on its second line.
                Ondevice_status_idChanging(value);
                ReportPropertyChanging("device_status_id");
                _device_status_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("device_status_id");
                Ondevice_status_idChanged();
            }
        }
        /// <summary>
        /// Required by the factory and declared non-nullable, so a new object always has a status
        /// value.
        /// </summary>
        private global::System.Byte _device_status_id;
        partial void Ondevice_status_idChanging(global::System.Byte value);
        partial void Ondevice_status_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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
                OnnameChanging(value);
                ReportPropertyChanging("name");
                // false is passed as the nullability flag here, while the optional strings below
                // pass true; the flag mirrors each attribute's IsNullable setting.
                _name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("name");
                OnnameChanged();
            }
        }
        private global::System.String _name;
        partial void OnnameChanging(global::System.String value);
        partial void OnnameChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String description
        {
            get
            {
                // Optional text; ToString prints it on the third line, as description() when null.
                return _description;
            }
            set
            {
                OndescriptionChanging(value);
                ReportPropertyChanging("description");
                // true marks this string as optional, matching IsNullable=true on the attribute.
                _description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("description");
                OndescriptionChanged();
            }
        }
        private global::System.String _description;
        partial void OndescriptionChanging(global::System.String value);
        partial void OndescriptionChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String comment
        {
            get
            {
                return _comment;
            }
            set
            {
                OncommentChanging(value);
                ReportPropertyChanging("comment");
                // Same optional-string pattern as description; ToString prints it right after
                // description.
                _comment = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("comment");
                OncommentChanged();
            }
        }
        private global::System.String _comment;
        partial void OncommentChanging(global::System.String value);
        partial void OncommentChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ccl_id
        {
            get
            {
                return _ccl_id;
            }
            set
            {
                Onccl_idChanging(value);
                ReportPropertyChanging("ccl_id");
                // Optional string that ToString does not print.
                _ccl_id = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ccl_id");
                Onccl_idChanged();
            }
        }
        private global::System.String _ccl_id;
        partial void Onccl_idChanging(global::System.String value);
        partial void Onccl_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String token
        {
            get
            {
                return _token;
            }
            set
            {
                OntokenChanging(value);
                ReportPropertyChanging("token");
                // Optional string with the same setter pattern; it is not part of the ToString
                // output.
                _token = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("token");
                OntokenChanged();
            }
        }
        private global::System.String _token;
        partial void OntokenChanging(global::System.String value);
        partial void OntokenChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> time_zone_id
        {
            get
            {
                return _time_zone_id;
            }
            set
            {
                Ontime_zone_idChanging(value);
                ReportPropertyChanging("time_zone_id");
                // Nullable int printed on the first line of ToString. The setter writes only this
                // scalar and leaves the AVCC_time_zones navigation property unchanged.
                _time_zone_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("time_zone_id");
                Ontime_zone_idChanged();
            }
        }
        private Nullable<global::System.Int32> _time_zone_id;
        partial void Ontime_zone_idChanging(Nullable<global::System.Int32> value);
        partial void Ontime_zone_idChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String manufacturer
        {
            get
            {
                return _manufacturer;
            }
            set
            {
                OnmanufacturerChanging(value);
                ReportPropertyChanging("manufacturer");
                // Optional string; it is the last value on the third line of ToString.
                _manufacturer = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("manufacturer");
                OnmanufacturerChanged();
            }
        }
        private global::System.String _manufacturer;
        partial void OnmanufacturerChanging(global::System.String value);
        partial void OnmanufacturerChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String domain
        {
            get
            {
                return _domain;
            }
            set
            {
                OndomainChanging(value);
                ReportPropertyChanging("domain");
                // Optional string that is stored and reported like the others but not printed by
                // ToString.
                _domain = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("domain");
                OndomainChanged();
            }
        }
        private global::System.String _domain;
        partial void OndomainChanging(global::System.String value);
        partial void OndomainChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String wan_ip
        {
            get
            {
                return _wan_ip;
            }
            set
            {
                Onwan_ipChanging(value);
                ReportPropertyChanging("wan_ip");
                // Held as a plain string, so this class applies no format check to the address
                // text.
                _wan_ip = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("wan_ip");
                Onwan_ipChanged();
            }
        }
        private global::System.String _wan_ip;
        partial void Onwan_ipChanging(global::System.String value);
        partial void Onwan_ipChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> device_group_id
        {
            get
            {
                return _device_group_id;
            }
            set
            {
                Ondevice_group_idChanging(value);
                ReportPropertyChanging("device_group_id");
                // Nullable int printed on the second line of ToString next to the status.
                _device_group_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("device_group_id");
                Ondevice_group_idChanged();
            }
        }
        private Nullable<global::System.Int32> _device_group_id;
        partial void Ondevice_group_idChanging(Nullable<global::System.Int32> value);
        partial void Ondevice_group_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> is_master
        {
            get
            {
                return _is_master;
            }
            set
            {
                // Typed as a nullable int, not a bool, so any integer or null can be stored, and
                // callers must compare values rather than test it as true or false.
                Onis_masterChanging(value);
                ReportPropertyChanging("is_master");
                _is_master = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("is_master");
                Onis_masterChanged();
            }
        }
        private Nullable<global::System.Int32> _is_master;
        partial void Onis_masterChanging(Nullable<global::System.Int32> value);
        partial void Onis_masterChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> allow_remote_connection
        {
            get
            {
                return _allow_remote_connection;
            }
            set
            {
                // Also a nullable int rather than a bool, with the same unconditional setter
                // pattern; ToString does not print it.
                Onallow_remote_connectionChanging(value);
                ReportPropertyChanging("allow_remote_connection");
                _allow_remote_connection = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("allow_remote_connection");
                Onallow_remote_connectionChanged();
            }
        }
        private Nullable<global::System.Int32> _allow_remote_connection;
        partial void Onallow_remote_connectionChanging(Nullable<global::System.Int32> value);
        partial void Onallow_remote_connectionChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> device_detection_enabled
        {
            get
            {
                return _device_detection_enabled;
            }
            set
            {
                // A nullable int; ToString prints it last on the second line, as
                // device_detection_enabled() when null.
                Ondevice_detection_enabledChanging(value);
                ReportPropertyChanging("device_detection_enabled");
                _device_detection_enabled = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("device_detection_enabled");
                Ondevice_detection_enabledChanged();
            }
        }
        private Nullable<global::System.Int32> _device_detection_enabled;
        partial void Ondevice_detection_enabledChanging(Nullable<global::System.Int32> value);
        partial void Ondevice_detection_enabledChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> install_invite_id
        {
            get
            {
                return _install_invite_id;
            }
            set
            {
                // Last scalar column; stored and reported like the other nullable ids, and absent
                // from ToString.
                Oninstall_invite_idChanging(value);
                ReportPropertyChanging("install_invite_id");
                _install_invite_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("install_invite_id");
                Oninstall_invite_idChanged();
            }
        }
        private Nullable<global::System.Int32> _install_invite_id;
        partial void Oninstall_invite_idChanging(Nullable<global::System.Int32> value);
        partial void Oninstall_invite_idChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Midalin.MW.OM.DataAccess.Antivirus", "AVCC_devices_AV_CloudCareAgent_FK", "AV_CloudCareAgent")]
        public AV_CloudCareAgent AV_CloudCareAgent
        {
            // The attributes above keep this property out of XML and SOAP serialization but
            // include it as a DataContract member.
            get
            {
                // Asks the RelationshipManager for the reference named by the relationship and
                // target role, then returns its Value. Value is null when the reference holds no
                // entity.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AV_CloudCareAgent>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_CloudCareAgent_FK", "AV_CloudCareAgent").Value;
            }
            // Assigning Value sets the related agent on the same reference object the getter
            // reads; null clears it. The relationship and role strings here must stay identical to
            // those in the getter and the attribute.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AV_CloudCareAgent>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_CloudCareAgent_FK", "AV_CloudCareAgent").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<AV_CloudCareAgent> AV_CloudCareAgentReference
        {
            get
            {
                // Exposes the EntityReference object itself rather than the related entity, so
                // callers can use its members such as Load, IsLoaded or EntityKey.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AV_CloudCareAgent>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_CloudCareAgent_FK", "AV_CloudCareAgent");
            }
            set
            {
                // A null assignment is skipped, so setting this property to null leaves the
                // existing reference in place; a non-null reference is wired into this entity
                // through InitializeRelatedReference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<AV_CloudCareAgent>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_CloudCareAgent_FK", "AV_CloudCareAgent", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Midalin.MW.OM.DataAccess.Antivirus", "AVCC_devices_AV_Policy_FK", "AV_Policy")]
        public AV_Policy AV_Policy
        {
            get
            {
                // Same pattern as AV_CloudCareAgent, but for the AVCC_devices_AV_Policy_FK
                // relationship; this returns the related entity, not the policy_id scalar.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AV_Policy>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_Policy_FK", "AV_Policy").Value;
            }
            // Changes only the relationship; the policy_id property keeps whatever value it had.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AV_Policy>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_Policy_FK", "AV_Policy").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<AV_Policy> AV_PolicyReference
        {
            get
            {
                // Returns the reference object for the policy relationship, using the same name
                // and role strings as AV_Policy above.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AV_Policy>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_Policy_FK", "AV_Policy");
            }
            set
            {
                // Null is ignored here as well, so the reference cannot be replaced with null
                // through this setter.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<AV_Policy>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AV_Policy_FK", "AV_Policy", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Midalin.MW.OM.DataAccess.Antivirus", "AVCC_devices_AVCC_time_zones_FK", "AVCC_time_zones")]
        public AVCC_time_zones AVCC_time_zones
        {
            get
            {
                // Returns the related time-zone entity or null; it is read separately from the
                // time_zone_id scalar.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AVCC_time_zones>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AVCC_time_zones_FK", "AVCC_time_zones").Value;
            }
            // Sets or clears the time-zone relationship without writing time_zone_id.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AVCC_time_zones>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AVCC_time_zones_FK", "AVCC_time_zones").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<AVCC_time_zones> AVCC_time_zonesReference
        {
            get
            {
                // Reference object for the time-zone relationship; its name and role strings match
                // the AVCC_time_zones property.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<AVCC_time_zones>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AVCC_time_zones_FK", "AVCC_time_zones");
            }
            set
            {
                // A null value is skipped, as in the other Reference setters.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<AVCC_time_zones>("Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices_AVCC_time_zones_FK", "AVCC_time_zones", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Midalin.MW.OM.DataAccess.Antivirus", "FK_nics_devices", "AVCC_nics")]
        public EntityCollection<AVCC_nics> AVCC_nics
        {
            get
            {
                // Collection side of FK_nics_devices: one device can hold many AVCC_nics. The
                // getter returns the collection owned by the RelationshipManager, so Add and
                // Remove on it change the relationship itself.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<AVCC_nics>("Midalin.MW.OM.DataAccess.Antivirus.FK_nics_devices", "AVCC_nics");
            }
            set
            {
                // Null is ignored; a non-null collection is wired in through
                // InitializeRelatedCollection instead of replacing the getter's collection
                // directly.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<AVCC_nics>("Midalin.MW.OM.DataAccess.Antivirus.FK_nics_devices", "AVCC_nics", value);
                }
            }
        }

        #endregion

        /// <summary>
        /// toString method for this entity.
        /// </summary>
        public override System.String ToString()
        {
            // Builds three lines, each ended by AppendLine, so unlike
            // AVCC_device_services.ToString the result ends with a line break.
            var sb = new System.Text.StringBuilder();
            // With device_id 5, account_id 12, policy_id 3 and time_zone_id null, this line reads
            // "device_id(5) account_id(12) policy_id(3) time_zone_id()", because a null argument
            // formats as empty text.
            sb.AppendLine(string.Format("device_id({0}) account_id({1}) policy_id({2}) time_zone_id({3})", device_id, account_id, policy_id, time_zone_id));
            // Continuation lines start with a tab; device_status_id prints as its Byte number.
            sb.AppendLine(string.Format("\tdevice_type_id({0}) device_status_id({1}) device_group_id({2}) device_detection_enabled({3})", device_type_id, device_status_id, device_group_id, device_detection_enabled));
            // Strings appear unquoted, so an empty string and null both show as ().
            // operating_system_id, ccl_id, token, domain, wan_ip, is_master,
            // allow_remote_connection and install_invite_id are never printed.
            sb.AppendLine(string.Format("\tname({0}) description({1}) comment({2}) manufacturer({3})", name, description, comment, manufacturer));
            return sb.ToString();
        }
    }
}
