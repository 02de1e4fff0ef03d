/*
 * Entity Framework entity for one row keyed by VirusVaultItemGuid, tying a DeviceGuid and an
 * integer VirusVaultId to a required ObjectName and a set of optional details. Those details are
 * ThreatDescription, OrigObjectName, several integer type, severity and source ids, a 64-bit
 * ThreatState, a DetectionTime string and a ProcessId. DateCreated, DateModified and an
 * OMRowVersion byte array complete the row. The static factory sets only the seven non-nullable
 * columns. Every setter follows partial hook, change report, assignment, change report, partial
 * hook, so a tracking ObjectContext records each edit; only the key setter first checks whether
 * the value changed.
 */
#pragma warning disable 1591

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    #region Entities

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Serializable()]
        [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.DataAccess.Antivirus", Name="AV_VirusVault")]
        [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
        public partial class AV_VirusVault : global::System.Data.Objects.DataClasses.EntityObject
        {
            #region Factory Method
        
            /// <summary>
            /// Create a new AV_VirusVault object.
            /// </summary>
            /// <param name="deviceGuid">Initial value of the DeviceGuid property.</param>
            /// <param name="oMRowVersion">Initial value of the OMRowVersion property.</param>
            /// <param name="dateCreated">Initial value of the DateCreated property.</param>
            /// <param name="dateModified">Initial value of the DateModified property.</param>
            /// <param name="virusVaultItemGuid">Initial value of the VirusVaultItemGuid property.</param>
            /// <param name="virusVaultId">Initial value of the VirusVaultId property.</param>
            /// <param name="objectName">Initial value of the ObjectName property.</param>
            public static AV_VirusVault CreateAV_VirusVault(global::System.Guid deviceGuid, global::System.Byte[] oMRowVersion, global::System.DateTime dateCreated, global::System.DateTime dateModified, global::System.Guid virusVaultItemGuid, global::System.Int32 virusVaultId, global::System.String objectName)
            {
                // Creates a detached object and assigns the seven non-nullable columns through
                // their setters, so each partial hook runs here too. ObjectName goes through
                // SetValidValue with the nullable flag false, so a null objectName is not
                // accepted. ThreatDescription, OrigObjectName, DetectionTime and every Nullable id
                // stay null until set.
                AV_VirusVault aV_VirusVault = new AV_VirusVault();
                aV_VirusVault.DeviceGuid = deviceGuid;
                aV_VirusVault.OMRowVersion = oMRowVersion;
                aV_VirusVault.DateCreated = dateCreated;
                aV_VirusVault.DateModified = dateModified;
                aV_VirusVault.VirusVaultItemGuid = virusVaultItemGuid;
                aV_VirusVault.VirusVaultId = virusVaultId;
                aV_VirusVault.ObjectName = objectName;
                return aV_VirusVault;
            }
            #endregion
            #region Primitive Properties
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Guid DeviceGuid
            {
                get
                {
                    return _DeviceGuid;
                }
                set
                {
                    // This is the setter sequence used by every non-key property below.
                    // OnDeviceGuidChanging sees the new value before anything changes, and
                    // ReportPropertyChanging lets the tracker read the old value. The field is
                    // then written, ReportPropertyChanged marks it modified, and
                    // OnDeviceGuidChanged runs. There is no equality check, so both reports run on
                    // every assignment.
                    OnDeviceGuidChanging(value);
                    ReportPropertyChanging("DeviceGuid");
                    // DeviceGuid is not part of the key; only VirusVaultItemGuid is, so this class
                    // allows any number of rows with the same DeviceGuid.
                    _DeviceGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("DeviceGuid");
                    OnDeviceGuidChanged();
                }
            }
            private global::System.Guid _DeviceGuid;
            partial void OnDeviceGuidChanging(global::System.Guid value);
            partial void OnDeviceGuidChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Byte[] OMRowVersion
            {
                get
                {
                    // Binary column read through StructuralObject.GetValidValue, the framework
                    // accessor for byte-array properties.
                    return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(_OMRowVersion);
                }
                set
                {
                    OnOMRowVersionChanging(value);
                    ReportPropertyChanging("OMRowVersion");
                    _OMRowVersion = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("OMRowVersion");
                    OnOMRowVersionChanged();
                }
            }
            private global::System.Byte[] _OMRowVersion;
            partial void OnOMRowVersionChanging(global::System.Byte[] value);
            partial void OnOMRowVersionChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.DateTime DateCreated
            {
                get
                {
                    return _DateCreated;
                }
                set
                {
                    OnDateCreatedChanging(value);
                    ReportPropertyChanging("DateCreated");
                    // Nothing in this class keeps DateCreated or DateModified current; code that
                    // edits a row sets DateModified itself if it should reflect the edit.
                    _DateCreated = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("DateCreated");
                    OnDateCreatedChanged();
                }
            }
            private global::System.DateTime _DateCreated;
            partial void OnDateCreatedChanging(global::System.DateTime value);
            partial void OnDateCreatedChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.DateTime DateModified
            {
                get
                {
                    return _DateModified;
                }
                set
                {
                    OnDateModifiedChanging(value);
                    ReportPropertyChanging("DateModified");
                    _DateModified = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    // DateModified uses the same unguarded setter, so assigning the same timestamp
                    // again still passes through both change reports.
                    ReportPropertyChanged("DateModified");
                    OnDateModifiedChanged();
                }
            }
            private global::System.DateTime _DateModified;
            partial void OnDateModifiedChanging(global::System.DateTime value);
            partial void OnDateModifiedChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Guid VirusVaultItemGuid
            {
                get
                {
                    return _VirusVaultItemGuid;
                }
                set
                {
                    // VirusVaultItemGuid is the only key property. The setter skips hooks and
                    // change reports when the Guid is unchanged, so reassigning the current key
                    // does nothing. A different Guid on an attached entity reaches
                    // ReportPropertyChanging, where the change tracker refuses key edits.
                    if (_VirusVaultItemGuid != value)
                    {
                        OnVirusVaultItemGuidChanging(value);
                        ReportPropertyChanging("VirusVaultItemGuid");
                        _VirusVaultItemGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                        ReportPropertyChanged("VirusVaultItemGuid");
                        OnVirusVaultItemGuidChanged();
                    }
                }
            }
            private global::System.Guid _VirusVaultItemGuid;
            partial void OnVirusVaultItemGuidChanging(global::System.Guid value);
            partial void OnVirusVaultItemGuidChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Int32 VirusVaultId
            {
                get
                {
                    return _VirusVaultId;
                }
                set
                {
                    // VirusVaultId is an ordinary integer column, separate from the Guid key, and
                    // this class does not check that it is unique.
                    OnVirusVaultIdChanging(value);
                    ReportPropertyChanging("VirusVaultId");
                    _VirusVaultId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("VirusVaultId");
                    OnVirusVaultIdChanged();
                }
            }
            private global::System.Int32 _VirusVaultId;
            partial void OnVirusVaultIdChanging(global::System.Int32 value);
            partial void OnVirusVaultIdChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.String ThreatDescription
            {
                get
                {
                    return _ThreatDescription;
                }
                set
                {
                    OnThreatDescriptionChanging(value);
                    ReportPropertyChanging("ThreatDescription");
                    // Optional text: the true flag lets ThreatDescription hold null, matching
                    // IsNullable=true.
                    _ThreatDescription = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("ThreatDescription");
                    OnThreatDescriptionChanged();
                }
            }
            private global::System.String _ThreatDescription;
            partial void OnThreatDescriptionChanging(global::System.String value);
            partial void OnThreatDescriptionChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.String ObjectName
            {
                get
                {
                    return _ObjectName;
                }
                set
                {
                    OnObjectNameChanging(value);
                    ReportPropertyChanging("ObjectName");
                    // ObjectName is required. The false flag makes SetValidValue refuse null,
                    // consistent with IsNullable=false and with the factory taking it as a
                    // parameter.
                    _ObjectName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("ObjectName");
                    OnObjectNameChanged();
                }
            }
            private global::System.String _ObjectName;
            partial void OnObjectNameChanging(global::System.String value);
            partial void OnObjectNameChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.String OrigObjectName
            {
                get
                {
                    return _OrigObjectName;
                }
                set
                {
                    OnOrigObjectNameChanging(value);
                    ReportPropertyChanging("OrigObjectName");
                    // OrigObjectName is a separate, optional string; nothing here ties it to
                    // ObjectName or copies one into the other.
                    _OrigObjectName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("OrigObjectName");
                    OnOrigObjectNameChanged();
                }
            }
            private global::System.String _OrigObjectName;
            partial void OnOrigObjectNameChanging(global::System.String value);
            partial void OnOrigObjectNameChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Int32> ThreatObjectTypeId
            {
                get
                {
                    return _ThreatObjectTypeId;
                }
                set
                {
                    // ThreatObjectTypeId, like ThreatSeverityId, ThreatTypeId and ThreatSourceId,
                    // is a bare Nullable<int> with no navigation property in this class. The class
                    // stores the number without resolving it, and null means no value was stored.
                    OnThreatObjectTypeIdChanging(value);
                    ReportPropertyChanging("ThreatObjectTypeId");
                    // SetValidValue for Nullable<int> returns the value unchanged, so null stays
                    // an empty Nullable.
                    _ThreatObjectTypeId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ThreatObjectTypeId");
                    OnThreatObjectTypeIdChanged();
                }
            }
            private global::System.Nullable<global::System.Int32> _ThreatObjectTypeId;
            partial void OnThreatObjectTypeIdChanging(global::System.Nullable<global::System.Int32> value);
            partial void OnThreatObjectTypeIdChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Int32> ThreatSeverityId
            {
                get
                {
                    return _ThreatSeverityId;
                }
                set
                {
                    OnThreatSeverityIdChanging(value);
                    ReportPropertyChanging("ThreatSeverityId");
                    // Stored as given; this class places no range check on the severity id.
                    _ThreatSeverityId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ThreatSeverityId");
                    OnThreatSeverityIdChanged();
                }
            }
            private global::System.Nullable<global::System.Int32> _ThreatSeverityId;
            partial void OnThreatSeverityIdChanging(global::System.Nullable<global::System.Int32> value);
            partial void OnThreatSeverityIdChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Int64> ThreatState
            {
                get
                {
                    return _ThreatState;
                }
                set
                {
                    OnThreatStateChanging(value);
                    ReportPropertyChanging("ThreatState");
                    // ThreatState is the one Nullable<long> among these ids, so an int assigns to
                    // it implicitly. Reading it into an int needs an explicit cast, which throws
                    // if the value is null. For values outside the int range, that cast truncates
                    // in an unchecked context and throws in a checked one.
                    _ThreatState = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ThreatState");
                    OnThreatStateChanged();
                }
            }
            private global::System.Nullable<global::System.Int64> _ThreatState;
            partial void OnThreatStateChanging(global::System.Nullable<global::System.Int64> value);
            partial void OnThreatStateChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Int32> ThreatTypeId
            {
                get
                {
                    return _ThreatTypeId;
                }
                set
                {
                    OnThreatTypeIdChanging(value);
                    ReportPropertyChanging("ThreatTypeId");
                    // Same pattern as ThreatObjectTypeId: nullable and stored as given.
                    _ThreatTypeId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ThreatTypeId");
                    OnThreatTypeIdChanged();
                }
            }
            private global::System.Nullable<global::System.Int32> _ThreatTypeId;
            partial void OnThreatTypeIdChanging(global::System.Nullable<global::System.Int32> value);
            partial void OnThreatTypeIdChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.String DetectionTime
            {
                get
                {
                    return _DetectionTime;
                }
                set
                {
                    OnDetectionTimeChanging(value);
                    ReportPropertyChanging("DetectionTime");
                    // DetectionTime is stored as nullable text, not as a DateTime, so this class
                    // never parses or validates it. Sorting or comparing rows by time needs
                    // parsing first, because string order matches time order only if every writer
                    // uses one sortable format.
                    _DetectionTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("DetectionTime");
                    OnDetectionTimeChanged();
                }
            }
            private global::System.String _DetectionTime;
            partial void OnDetectionTimeChanging(global::System.String value);
            partial void OnDetectionTimeChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Int32> ProcessId
            {
                get
                {
                    return _ProcessId;
                }
                set
                {
                    OnProcessIdChanging(value);
                    ReportPropertyChanging("ProcessId");
                    // ProcessId is a Nullable<int>; null and any integer, including negatives, are
                    // accepted without checks.
                    _ProcessId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ProcessId");
                    OnProcessIdChanged();
                }
            }
            private global::System.Nullable<global::System.Int32> _ProcessId;
            partial void OnProcessIdChanging(global::System.Nullable<global::System.Int32> value);
            partial void OnProcessIdChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Int32> ThreatSourceId
            {
                get
                {
                    return _ThreatSourceId;
                }
                set
                {
                    OnThreatSourceIdChanging(value);
                    ReportPropertyChanging("ThreatSourceId");
                    // Last of the nullable ids; it is stored through the same sequence and read
                    // back unchanged.
                    _ThreatSourceId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ThreatSourceId");
                    OnThreatSourceIdChanged();
                }
            }
            private global::System.Nullable<global::System.Int32> _ThreatSourceId;
            /// <summary>
            /// Partial hooks with no body here. If no other part of the partial class implements
            /// them, C# drops the calls along with their argument evaluation, leaving the setter
            /// with only the two change reports and the assignment.
            /// </summary>
            partial void OnThreatSourceIdChanging(global::System.Nullable<global::System.Int32> value);
            partial void OnThreatSourceIdChanged();

            #endregion

        }

    #endregion
}

#pragma warning restore 1591
