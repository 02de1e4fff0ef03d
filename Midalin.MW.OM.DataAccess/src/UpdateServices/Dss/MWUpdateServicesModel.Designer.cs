using System;

namespace Midalin.MW.OM.DataAccess.UpdateServices.Dss
{
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusClassification")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class MwusClassification : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new MwusClassification object.
        /// </summary>
        /// <param name="mwusClassificationGuid">Initial value of the MwusClassificationGuid property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        public static MwusClassification CreateMwusClassification(global::System.Guid mwusClassificationGuid, global::System.String name)
        {
            MwusClassification mwusClassification = new MwusClassification();
            mwusClassification.MwusClassificationGuid = mwusClassificationGuid;
            mwusClassification.Name = name;
            return mwusClassification;
        }

        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid MwusClassificationGuid
        {
            get
            {
                return _MwusClassificationGuid;
            }
            set
            {
                if (_MwusClassificationGuid != value)
                {
                    OnMwusClassificationGuidChanging(value);
                    ReportPropertyChanging("MwusClassificationGuid");
                    _MwusClassificationGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "MwusClassificationGuid");
                    ReportPropertyChanged("MwusClassificationGuid");
                    OnMwusClassificationGuidChanged();
                }
            }
        }
        private global::System.Guid _MwusClassificationGuid;
        partial void OnMwusClassificationGuidChanging(global::System.Guid value);
        partial void OnMwusClassificationGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                OnNameChanging(value);
                ReportPropertyChanging("Name");
                _Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "Name");
                ReportPropertyChanged("Name");
                OnNameChanged();
            }
        }
        private global::System.String _Name;
        partial void OnNameChanging(global::System.String value);
        partial void OnNameChanged();

        #endregion

    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusConfiguration")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class MwusConfiguration : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new MwusConfiguration object.
        /// </summary>
        /// <param name="key">Initial value of the Key property.</param>
        public static MwusConfiguration CreateMwusConfiguration(global::System.String key)
        {
            MwusConfiguration mwusConfiguration = new MwusConfiguration();
            mwusConfiguration.Key = key;
            return mwusConfiguration;
        }

        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Key
        {
            get
            {
                return _Key;
            }
            set
            {
                if (_Key != value)
                {
                    OnKeyChanging(value);
                    ReportPropertyChanging("Key");
                    _Key = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "Key");
                    ReportPropertyChanged("Key");
                    OnKeyChanged();
                }
            }
        }
        private global::System.String _Key;
        partial void OnKeyChanging(global::System.String value);
        partial void OnKeyChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Value
        {
            get
            {
                return _Value;
            }
            set
            {
                OnValueChanging(value);
                ReportPropertyChanging("Value");
                _Value = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "Value");
                ReportPropertyChanged("Value");
                OnValueChanged();
            }
        }
        private global::System.String _Value;
        partial void OnValueChanging(global::System.String value);
        partial void OnValueChanged();

        #endregion

    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusDeployment")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class MwusDeployment : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new MwusDeployment object.
        /// </summary>
        /// <param name="revisionID">Initial value of the RevisionID property.</param>
        /// <param name="targetGroupGuid">Initial value of the TargetGroupGuid property.</param>
        /// <param name="action">Initial value of the Action property.</param>
        /// <param name="lastChangeTime">Initial value of the LastChangeTime property.</param>
        /// <param name="downloadPriority">Initial value of the DownloadPriority property.</param>
        /// <param name="isDeleted">Initial value of the IsDeleted property.</param>
        public static MwusDeployment CreateMwusDeployment(global::System.Int32 revisionID, global::System.Guid targetGroupGuid, global::System.Byte action, global::System.DateTime lastChangeTime, global::System.Byte downloadPriority, global::System.Boolean isDeleted)
        {
            MwusDeployment mwusDeployment = new MwusDeployment();
            mwusDeployment.RevisionID = revisionID;
            mwusDeployment.TargetGroupGuid = targetGroupGuid;
            mwusDeployment.Action = action;
            mwusDeployment.LastChangeTime = lastChangeTime;
            mwusDeployment.DownloadPriority = downloadPriority;
            mwusDeployment.IsDeleted = isDeleted;
            return mwusDeployment;
        }

        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 RevisionID
        {
            get
            {
                return _RevisionID;
            }
            set
            {
                if (_RevisionID != value)
                {
                    OnRevisionIDChanging(value);
                    ReportPropertyChanging("RevisionID");
                    _RevisionID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RevisionID");
                    ReportPropertyChanged("RevisionID");
                    OnRevisionIDChanged();
                }
            }
        }
        private global::System.Int32 _RevisionID;
        partial void OnRevisionIDChanging(global::System.Int32 value);
        partial void OnRevisionIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid TargetGroupGuid
        {
            get
            {
                return _TargetGroupGuid;
            }
            set
            {
                if (_TargetGroupGuid != value)
                {
                    OnTargetGroupGuidChanging(value);
                    ReportPropertyChanging("TargetGroupGuid");
                    _TargetGroupGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "TargetGroupGuid");
                    ReportPropertyChanged("TargetGroupGuid");
                    OnTargetGroupGuidChanged();
                }
            }
        }
        private global::System.Guid _TargetGroupGuid;
        partial void OnTargetGroupGuidChanging(global::System.Guid value);
        partial void OnTargetGroupGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Byte Action
        {
            get
            {
                return _Action;
            }
            set
            {
                OnActionChanging(value);
                ReportPropertyChanging("Action");
                _Action = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "Action");
                ReportPropertyChanged("Action");
                OnActionChanged();
            }
        }
        private global::System.Byte _Action;
        partial void OnActionChanging(global::System.Byte value);
        partial void OnActionChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.DateTime> Deadline
        {
            get
            {
                return _Deadline;
            }
            set
            {
                OnDeadlineChanging(value);
                ReportPropertyChanging("Deadline");
                _Deadline = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "Deadline");
                ReportPropertyChanged("Deadline");
                OnDeadlineChanged();
            }
        }
        private Nullable<global::System.DateTime> _Deadline;
        partial void OnDeadlineChanging(Nullable<global::System.DateTime> value);
        partial void OnDeadlineChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime LastChangeTime
        {
            get
            {
                return _LastChangeTime;
            }
            set
            {
                OnLastChangeTimeChanging(value);
                ReportPropertyChanging("LastChangeTime");
                _LastChangeTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "LastChangeTime");
                ReportPropertyChanged("LastChangeTime");
                OnLastChangeTimeChanged();
            }
        }
        private global::System.DateTime _LastChangeTime;
        partial void OnLastChangeTimeChanging(global::System.DateTime value);
        partial void OnLastChangeTimeChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Byte DownloadPriority
        {
            get
            {
                return _DownloadPriority;
            }
            set
            {
                OnDownloadPriorityChanging(value);
                ReportPropertyChanging("DownloadPriority");
                _DownloadPriority = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DownloadPriority");
                ReportPropertyChanged("DownloadPriority");
                OnDownloadPriorityChanged();
            }
        }
        private global::System.Byte _DownloadPriority;
        partial void OnDownloadPriorityChanging(global::System.Byte value);
        partial void OnDownloadPriorityChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Boolean IsDeleted
        {
            get
            {
                return _IsDeleted;
            }
            set
            {
                OnIsDeletedChanging(value);
                ReportPropertyChanging("IsDeleted");
                _IsDeleted = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsDeleted");
                ReportPropertyChanged("IsDeleted");
                OnIsDeletedChanged();
            }
        }
        private global::System.Boolean _IsDeleted;
        partial void OnIsDeletedChanging(global::System.Boolean value);
        partial void OnIsDeletedChanged();

        #endregion

        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusDeployment_MwusRevision", "MwusRevision")]
        public MwusRevision MwusRevision
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusDeployment_MwusRevision", "MwusRevision").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusDeployment_MwusRevision", "MwusRevision").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<MwusRevision> MwusRevisionReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusRevision>("DssDataModel.FK_MwusDeployment_MwusRevision", "MwusRevision");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<MwusRevision>("DssDataModel.FK_MwusDeployment_MwusRevision", "MwusRevision", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusDeployment_MwusTargetGroup", "MwusTargetGroup")]
        public MwusTargetGroup MwusTargetGroup
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusTargetGroup>("DssDataModel.FK_MwusDeployment_MwusTargetGroup", "MwusTargetGroup").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusTargetGroup>("DssDataModel.FK_MwusDeployment_MwusTargetGroup", "MwusTargetGroup").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<MwusTargetGroup> MwusTargetGroupReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusTargetGroup>("DssDataModel.FK_MwusDeployment_MwusTargetGroup", "MwusTargetGroup");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<MwusTargetGroup>("DssDataModel.FK_MwusDeployment_MwusTargetGroup", "MwusTargetGroup", value);
                }
            }
        }
        #endregion

    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusDevice")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class MwusDevice : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new MwusDevice object.
        /// </summary>
        /// <param name="deviceGuid">Initial value of the DeviceGuid property.</param>
        /// <param name="targetGroupGuid">Initial value of the TargetGroupGuid property.</param>
        /// <param name="requiresFileLocationUpdate">Initial value of the RequiresFileLocationUpdate property.</param>
        /// <param name="requiresCookieUpdate">Initial value of the RequiresCookieUpdate property.</param>
        public static MwusDevice CreateMwusDevice(global::System.Guid deviceGuid, global::System.Guid targetGroupGuid, global::System.Boolean requiresFileLocationUpdate, global::System.Boolean requiresCookieUpdate)
        {
            MwusDevice mwusDevice = new MwusDevice();
            mwusDevice.DeviceGuid = deviceGuid;
            mwusDevice.TargetGroupGuid = targetGroupGuid;
            mwusDevice.RequiresFileLocationUpdate = requiresFileLocationUpdate;
            mwusDevice.RequiresCookieUpdate = requiresCookieUpdate;
            return mwusDevice;
        }

        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid DeviceGuid
        {
            get
            {
                return _DeviceGuid;
            }
            set
            {
                if (_DeviceGuid != value)
                {
                    OnDeviceGuidChanging(value);
                    ReportPropertyChanging("DeviceGuid");
                    _DeviceGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DeviceGuid");
                    ReportPropertyChanged("DeviceGuid");
                    OnDeviceGuidChanged();
                }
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
        public global::System.Guid TargetGroupGuid
        {
            get
            {
                return _TargetGroupGuid;
            }
            set
            {
                OnTargetGroupGuidChanging(value);
                ReportPropertyChanging("TargetGroupGuid");
                _TargetGroupGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "TargetGroupGuid");
                ReportPropertyChanged("TargetGroupGuid");
                OnTargetGroupGuidChanged();
            }
        }
        private global::System.Guid _TargetGroupGuid;
        partial void OnTargetGroupGuidChanging(global::System.Guid value);
        partial void OnTargetGroupGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Guid> SusClientId
        {
            get
            {
                return _SusClientId;
            }
            set
            {
                OnSusClientIdChanging(value);
                ReportPropertyChanging("SusClientId");
                _SusClientId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "SusClientId");
                ReportPropertyChanged("SusClientId");
                OnSusClientIdChanged();
            }
        }
        private Nullable<global::System.Guid> _SusClientId;
        partial void OnSusClientIdChanging(Nullable<global::System.Guid> value);
        partial void OnSusClientIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.DateTime> LastChangeTime
        {
            get
            {
                return _LastChangeTime;
            }
            set
            {
                OnLastChangeTimeChanging(value);
                ReportPropertyChanging("LastChangeTime");
                _LastChangeTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "LastChangeTime");
                ReportPropertyChanged("LastChangeTime");
                OnLastChangeTimeChanged();
            }
        }
        private Nullable<global::System.DateTime> _LastChangeTime;
        partial void OnLastChangeTimeChanging(Nullable<global::System.DateTime> value);
        partial void OnLastChangeTimeChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String ProtocolVersion
        {
            get
            {
                return _ProtocolVersion;
            }
            set
            {
                OnProtocolVersionChanging(value);
                ReportPropertyChanging("ProtocolVersion");
                _ProtocolVersion = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "ProtocolVersion");
                ReportPropertyChanged("ProtocolVersion");
                OnProtocolVersionChanged();
            }
        }
        private global::System.String _ProtocolVersion;
        partial void OnProtocolVersionChanging(global::System.String value);
        partial void OnProtocolVersionChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Boolean RequiresFileLocationUpdate
        {
            get
            {
                return _RequiresFileLocationUpdate;
            }
            set
            {
                OnRequiresFileLocationUpdateChanging(value);
                ReportPropertyChanging("RequiresFileLocationUpdate");
                _RequiresFileLocationUpdate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RequiresFileLocationUpdate");
                ReportPropertyChanged("RequiresFileLocationUpdate");
                OnRequiresFileLocationUpdateChanged();
            }
        }
        private global::System.Boolean _RequiresFileLocationUpdate;
        partial void OnRequiresFileLocationUpdateChanging(global::System.Boolean value);
        partial void OnRequiresFileLocationUpdateChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String OSLocale
        {
            get
            {
                return _OSLocale;
            }
            set
            {
                OnOSLocaleChanging(value);
                ReportPropertyChanging("OSLocale");
                _OSLocale = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "OSLocale");
                ReportPropertyChanged("OSLocale");
                OnOSLocaleChanged();
            }
        }
        private global::System.String _OSLocale;
        partial void OnOSLocaleChanging(global::System.String value);
        partial void OnOSLocaleChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String DnsName
        {
            get
            {
                return _DnsName;
            }
            set
            {
                OnDnsNameChanging(value);
                ReportPropertyChanging("DnsName");
                _DnsName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "DnsName");
                ReportPropertyChanged("DnsName");
                OnDnsNameChanged();
            }
        }
        private global::System.String _DnsName;
        partial void OnDnsNameChanging(global::System.String value);
        partial void OnDnsNameChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Boolean RequiresCookieUpdate
        {
            get
            {
                return _RequiresCookieUpdate;
            }
            set
            {
                OnRequiresCookieUpdateChanging(value);
                ReportPropertyChanging("RequiresCookieUpdate");
                _RequiresCookieUpdate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RequiresCookieUpdate");
                ReportPropertyChanged("RequiresCookieUpdate");
                OnRequiresCookieUpdateChanged();
            }
        }
        private global::System.Boolean _RequiresCookieUpdate;
        partial void OnRequiresCookieUpdateChanging(global::System.Boolean value);
        partial void OnRequiresCookieUpdateChanged();

        #endregion

        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("DssDataModel", "FK_MwusDevice_MwusTargetGroup", "MwusTargetGroup")]
        public MwusTargetGroup MwusTargetGroup
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusTargetGroup>("DssDataModel.FK_MwusDevice_MwusTargetGroup", "MwusTargetGroup").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusTargetGroup>("DssDataModel.FK_MwusDevice_MwusTargetGroup", "MwusTargetGroup").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<MwusTargetGroup> MwusTargetGroupReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<MwusTargetGroup>("DssDataModel.FK_MwusDevice_MwusTargetGroup", "MwusTargetGroup");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<MwusTargetGroup>("DssDataModel.FK_MwusDevice_MwusTargetGroup", "MwusTargetGroup", value);
                }
            }
        }
        #endregion

    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusDevicePatchStatu")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class MwusDevicePatchStatu : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new MwusDevicePatchStatu object.
        /// </summary>
        /// <param name="deviceGuid">Initial value of the DeviceGuid property.</param>
        /// <param name="updateGuid">Initial value of the UpdateGuid property.</param>
        /// <param name="revisionNumber">Initial value of the RevisionNumber property.</param>
        /// <param name="eventID">Initial value of the EventID property.</param>
        /// <param name="lastChangeTime">Initial value of the LastChangeTime property.</param>
        /// <param name="rowID">Initial value of the RowID property.</param>
        public static MwusDevicePatchStatu CreateMwusDevicePatchStatu(global::System.Guid deviceGuid, global::System.Guid updateGuid, global::System.Int32 revisionNumber, global::System.Int16 eventID, global::System.DateTime lastChangeTime, global::System.Int32 rowID)
        {
            MwusDevicePatchStatu mwusDevicePatchStatu = new MwusDevicePatchStatu();
            mwusDevicePatchStatu.DeviceGuid = deviceGuid;
            mwusDevicePatchStatu.UpdateGuid = updateGuid;
            mwusDevicePatchStatu.RevisionNumber = revisionNumber;
            mwusDevicePatchStatu.EventID = eventID;
            mwusDevicePatchStatu.LastChangeTime = lastChangeTime;
            mwusDevicePatchStatu.RowID = rowID;
            return mwusDevicePatchStatu;
        }

        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid DeviceGuid
        {
            get
            {
                return _DeviceGuid;
            }
            set
            {
                if (_DeviceGuid != value)
                {
                    OnDeviceGuidChanging(value);
                    ReportPropertyChanging("DeviceGuid");
                    _DeviceGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DeviceGuid");
                    ReportPropertyChanged("DeviceGuid");
                    OnDeviceGuidChanged();
                }
            }
        }
        private global::System.Guid _DeviceGuid;
        partial void OnDeviceGuidChanging(global::System.Guid value);
        partial void OnDeviceGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid UpdateGuid
        {
            get
            {
                return _UpdateGuid;
            }
            set
            {
                if (_UpdateGuid != value)
                {
                    OnUpdateGuidChanging(value);
                    ReportPropertyChanging("UpdateGuid");
                    _UpdateGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "UpdateGuid");
                    ReportPropertyChanged("UpdateGuid");
                    OnUpdateGuidChanged();
                }
            }
        }
        private global::System.Guid _UpdateGuid;
        partial void OnUpdateGuidChanging(global::System.Guid value);
        partial void OnUpdateGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 RevisionNumber
        {
            get
            {
                return _RevisionNumber;
            }
            set
            {
                OnRevisionNumberChanging(value);
                ReportPropertyChanging("RevisionNumber");
                _RevisionNumber = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RevisionNumber");
                ReportPropertyChanged("RevisionNumber");
                OnRevisionNumberChanged();
            }
        }
        private global::System.Int32 _RevisionNumber;
        partial void OnRevisionNumberChanging(global::System.Int32 value);
        partial void OnRevisionNumberChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int16 EventID
        {
            get
            {
                return _EventID;
            }
            set
            {
                OnEventIDChanging(value);
                ReportPropertyChanging("EventID");
                _EventID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "EventID");
                ReportPropertyChanged("EventID");
                OnEventIDChanged();
            }
        }
        private global::System.Int16 _EventID;
        partial void OnEventIDChanging(global::System.Int16 value);
        partial void OnEventIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime LastChangeTime
        {
            get
            {
                return _LastChangeTime;
            }
            set
            {
                OnLastChangeTimeChanging(value);
                ReportPropertyChanging("LastChangeTime");
                _LastChangeTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "LastChangeTime");
                ReportPropertyChanged("LastChangeTime");
                OnLastChangeTimeChanged();
            }
        }
        private global::System.DateTime _LastChangeTime;
        partial void OnLastChangeTimeChanging(global::System.DateTime value);
        partial void OnLastChangeTimeChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 RowID
        {
            get
            {
                return _RowID;
            }
            set
            {
                if (_RowID != value)
                {
                    OnRowIDChanging(value);
                    ReportPropertyChanging("RowID");
                    _RowID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "RowID");
                    ReportPropertyChanged("RowID");
                    OnRowIDChanged();
                }
            }
        }
        private global::System.Int32 _RowID;
        partial void OnRowIDChanging(global::System.Int32 value);
        partial void OnRowIDChanged();

        #endregion

    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="DssDataModel", Name="MwusFile")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class MwusFile : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new MwusFile object.
        /// </summary>
        /// <param name="mwusFileGuid">Initial value of the MwusFileGuid property.</param>
        /// <param name="fileDigest">Initial value of the FileDigest property.</param>
        /// <param name="fileName">Initial value of the FileName property.</param>
        /// <param name="isSecure">Initial value of the IsSecure property.</param>
        /// <param name="isEncrypted">Initial value of the IsEncrypted property.</param>
        public static MwusFile CreateMwusFile(global::System.Guid mwusFileGuid, global::System.Byte[] fileDigest, global::System.String fileName, global::System.Boolean isSecure, global::System.Boolean isEncrypted)
        {
            MwusFile mwusFile = new MwusFile();
            mwusFile.MwusFileGuid = mwusFileGuid;
            mwusFile.FileDigest = fileDigest;
            mwusFile.FileName = fileName;
            mwusFile.IsSecure = isSecure;
            mwusFile.IsEncrypted = isEncrypted;
            return mwusFile;
        }

        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid MwusFileGuid
        {
            get
            {
                return _MwusFileGuid;
            }
            set
            {
                if (_MwusFileGuid != value)
                {
                    OnMwusFileGuidChanging(value);
                    ReportPropertyChanging("MwusFileGuid");
                    _MwusFileGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "MwusFileGuid");
                    ReportPropertyChanged("MwusFileGuid");
                    OnMwusFileGuidChanged();
                }
            }
        }
        private global::System.Guid _MwusFileGuid;
        partial void OnMwusFileGuidChanging(global::System.Guid value);
        partial void OnMwusFileGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Byte[] FileDigest
        {
            get
            {
                return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(_FileDigest);
            }
            set
            {
                OnFileDigestChanging(value);
                ReportPropertyChanging("FileDigest");
                _FileDigest = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "FileDigest");
                ReportPropertyChanged("FileDigest");
                OnFileDigestChanged();
            }
        }
        private global::System.Byte[] _FileDigest;
        partial void OnFileDigestChanging(global::System.Byte[] value);
        partial void OnFileDigestChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                OnFileNameChanging(value);
                ReportPropertyChanging("FileName");
                _FileName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "FileName");
                ReportPropertyChanged("FileName");
                OnFileNameChanged();
            }
        }
        private global::System.String _FileName;
        partial void OnFileNameChanging(global::System.String value);
        partial void OnFileNameChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MUURL
        {
            get
            {
                return _MUURL;
            }
            set
            {
                OnMUURLChanging(value);
                ReportPropertyChanging("MUURL");
                _MUURL = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "MUURL");
                ReportPropertyChanged("MUURL");
                OnMUURLChanged();
            }
        }
        private global::System.String _MUURL;
        partial void OnMUURLChanging(global::System.String value);
        partial void OnMUURLChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Byte> CacheStatus
        {
            get
            {
                return _CacheStatus;
            }
            set
            {
                OnCacheStatusChanging(value);
                ReportPropertyChanging("CacheStatus");
                _CacheStatus = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "CacheStatus");
                ReportPropertyChanged("CacheStatus");
                OnCacheStatusChanged();
            }
        }
        private Nullable<global::System.Byte> _CacheStatus;
        partial void OnCacheStatusChanging(Nullable<global::System.Byte> value);
        partial void OnCacheStatusChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Guid> CacheJobGuid
        {
            get
            {
                return _CacheJobGuid;
            }
            set
            {
                OnCacheJobGuidChanging(value);
                ReportPropertyChanging("CacheJobGuid");
                _CacheJobGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "CacheJobGuid");
                ReportPropertyChanged("CacheJobGuid");
                OnCacheJobGuidChanged();
            }
        }
        private Nullable<global::System.Guid> _CacheJobGuid;
        partial void OnCacheJobGuidChanging(Nullable<global::System.Guid> value);
        partial void OnCacheJobGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String CachePath
        {
            get
            {
                return _CachePath;
            }
            set
            {
                OnCachePathChanging(value);
                ReportPropertyChanging("CachePath");
                _CachePath = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "CachePath");
                ReportPropertyChanged("CachePath");
                OnCachePathChanged();
            }
        }
        private global::System.String _CachePath;
        partial void OnCachePathChanging(global::System.String value);
        partial void OnCachePathChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Boolean IsSecure
        {
            get
            {
                return _IsSecure;
            }
            set
            {
                OnIsSecureChanging(value);
                ReportPropertyChanging("IsSecure");
                _IsSecure = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsSecure");
                ReportPropertyChanged("IsSecure");
                OnIsSecureChanged();
            }
        }
        private global::System.Boolean _IsSecure;
        partial void OnIsSecureChanging(global::System.Boolean value);
        partial void OnIsSecureChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Boolean IsEncrypted
        {
            get
            {
                return _IsEncrypted;
            }
            set
            {
                OnIsEncryptedChanging(value);
                ReportPropertyChanging("IsEncrypted");
                _IsEncrypted = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsEncrypted");
                ReportPropertyChanged("IsEncrypted");
                OnIsEncryptedChanged();
            }
        }
        private global::System.Boolean _IsEncrypted;
        partial void OnIsEncryptedChanging(global::System.Boolean value);
        partial void OnIsEncryptedChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Byte[] DecryptionKey
        {
            get
            {
                return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(_DecryptionKey);
            }
            set
            {
                OnDecryptionKeyChanging(value);
                ReportPropertyChanging("DecryptionKey");
                _DecryptionKey = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "DecryptionKey");
                ReportPropertyChanged("DecryptionKey");
                OnDecryptionKeyChanged();
            }
        }
        private global::System.Byte[] _DecryptionKey;
        partial void OnDecryptionKeyChanging(global::System.Byte[] value);
        partial void OnDecryptionKeyChanged();

        #endregion

    
    }

    #endregion

    
}
