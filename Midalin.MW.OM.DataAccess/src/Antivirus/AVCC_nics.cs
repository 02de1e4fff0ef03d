/*
 * Entity Framework entity for one row keyed by id and device_id together, holding optional mac,
 * ipv4 and ipv6 strings. The static factory sets only the two key integers, and every other column
 * starts null. The object also carries a navigation to one AVCC_devices object through the
 * FK_nics_devices relationship. That navigation is exposed both as the related object itself and
 * as the EntityReference that manages it, and both go through the RelationshipManager that the
 * base EntityObject supplies. ToString prints the key parts and the three strings on one line.
 */
#pragma warning disable 1591

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    #region Entities

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Serializable()]
        [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.DataAccess.Antivirus", Name="AVCC_nics")]
        [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
        public partial class AVCC_nics : global::System.Data.Objects.DataClasses.EntityObject
        {
            /// <summary>
            /// Single-line summary. For id 3, device_id 12, ipv4 set and the rest null, it gives
            /// id(3) device_id(12) ipv4(...) ipv6() mac(), since null arguments format as empty
            /// text. The related AVCC_devices object is not read, so ToString does not go through
            /// the relationship manager.
            /// </summary>
            public override string ToString()
            {
                return string.Format("id({0}) device_id({1}) ipv4({2}) ipv6({3}) mac({4})",
                    this.id, this.device_id, this.ipv4, this.ipv6, this.mac);
            }
            #region Factory Method
        
            /// <summary>
            /// Create a new AVCC_nics object.
            /// </summary>
            /// <param name="id">Initial value of the id property.</param>
            /// <param name="device_id">Initial value of the device_id property.</param>
            public static AVCC_nics CreateAVCC_nics(global::System.Int32 id, global::System.Int32 device_id)
            {
                // Fills both key parts through their setters. mac, ipv4 and ipv6 stay null, and no
                // AVCC_devices object is attached; the relationship is set separately through
                // AVCC_devices or AVCC_devicesReference if needed.
                AVCC_nics aVCC_nics = new AVCC_nics();
                aVCC_nics.id = id;
                aVCC_nics.device_id = device_id;
                return aVCC_nics;
            }
            #endregion
            #region Primitive Properties
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Int32 id
            {
                get
                {
                    return _id;
                }
                set
                {
                    // id is one half of a composite key. As with every key property here, the
                    // setter does nothing when the value is unchanged, so hooks and change reports
                    // fire only for a real key change, which the change tracker refuses on an
                    // attached entity.
                    if (_id != value)
                    {
                        OnidChanging(value);
                        ReportPropertyChanging("id");
                        _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                        ReportPropertyChanged("id");
                        OnidChanged();
                    }
                }
            }
            private global::System.Int32 _id;
            partial void OnidChanging(global::System.Int32 value);
            partial void OnidChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Int32 device_id
            {
                get
                {
                    return _device_id;
                }
                set
                {
                    // device_id is the second key part, so identity is the pair. For example, id 1
                    // with device_id 5 and id 1 with device_id 6 are two different entities.
                    if (_device_id != value)
                    {
                        Ondevice_idChanging(value);
                        ReportPropertyChanging("device_id");
                        _device_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                        ReportPropertyChanged("device_id");
                        Ondevice_idChanged();
                    }
                }
            }
            private global::System.Int32 _device_id;
            partial void Ondevice_idChanging(global::System.Int32 value);
            partial void Ondevice_idChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.String mac
            {
                get
                {
                    return _mac;
                }
                set
                {
                    OnmacChanging(value);
                    ReportPropertyChanging("mac");
                    // The true flag matches the column's IsNullable=true, so null is accepted. The
                    // string is stored as given, and this class does no format check on mac, ipv4
                    // or ipv6.
                    _mac = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("mac");
                    OnmacChanged();
                }
            }
            private global::System.String _mac;
            partial void OnmacChanging(global::System.String value);
            partial void OnmacChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.String ipv4
            {
                get
                {
                    return _ipv4;
                }
                set
                {
                    Onipv4Changing(value);
                    ReportPropertyChanging("ipv4");
                    // ipv4 and ipv6 are independent columns; either, both or neither may be null.
                    _ipv4 = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("ipv4");
                    Onipv4Changed();
                }
            }
            private global::System.String _ipv4;
            partial void Onipv4Changing(global::System.String value);
            partial void Onipv4Changed();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.String ipv6
            {
                get
                {
                    return _ipv6;
                }
                set
                {
                    Onipv6Changing(value);
                    ReportPropertyChanging("ipv6");
                    _ipv6 = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("ipv6");
                    Onipv6Changed();
                }
            }
            private global::System.String _ipv6;
            partial void Onipv6Changing(global::System.String value);
            partial void Onipv6Changed();

            #endregion

            #region Navigation Properties
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Xml.Serialization.XmlIgnoreAttribute()]
            [global::System.Xml.Serialization.SoapIgnoreAttribute()]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("Midalin.MW.OM.DataAccess.Antivirus", "FK_nics_devices", "AVCC_devices")]
            public global::Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices AVCC_devices
            {
                get
                {
                    // Reads the single related AVCC_devices through the FK_nics_devices
                    // relationship, with AVCC_devices as the target role, and returns whatever the
                    // EntityReference currently holds. This getter does not itself call Load.
                    // XmlIgnore and SoapIgnore keep the related object out of XML and SOAP
                    // serialization. DataMember keeps it in data-contract serialization, where
                    // IsReference=true on the class preserves shared references.
                    return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.FK_nics_devices", "AVCC_devices").Value;
                }
                // Assigning Value replaces the related AVCC_devices held by the same
                // EntityReference that the getter reads.
                set
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.FK_nics_devices", "AVCC_devices").Value = value;
                }
            }
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.ComponentModel.BrowsableAttribute(false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Data.Objects.DataClasses.EntityReference<global::Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices> AVCC_devicesReference
            {
                get
                {
                    // Returns the EntityReference object itself rather than the related entity,
                    // which gives callers access to members such as Load, IsLoaded and the
                    // EntityKey of the related row. Browsable(false) hides it from design-time
                    // property grids.
                    return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.FK_nics_devices", "AVCC_devices");
                }
                set
                {
                    // A null assignment is ignored and leaves the current reference in place. A
                    // non-null EntityReference is handed to InitializeRelatedReference, which
                    // binds that existing object to this entity's FK_nics_devices relationship.
                    // This is the path taken when a data-contract deserializer restores the member
                    // marked DataMember above.
                    if ((value != null))
                    {
                        ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::Midalin.MW.OM.DataAccess.Antivirus.AVCC_devices>("Midalin.MW.OM.DataAccess.Antivirus.FK_nics_devices", "AVCC_devices", value);
                    }
                }
            }

            #endregion
        }

    #endregion
}

#pragma warning restore 1591
