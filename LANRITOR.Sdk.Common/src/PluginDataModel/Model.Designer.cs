#pragma warning disable 1591

namespace LANRITOR.Sdk.Common.PluginDataModel
{
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PluginModel", Name="PluginVersion")]
    [global::System.Serializable()]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class PluginVersion : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Create a new PluginVersion object.
        /// </summary>
        /// <param name="pluginVersionGuid">Initial value of the PluginVersionGuid property.</param>
        /// <param name="pluginGuid">Initial value of the PluginGuid property.</param>
        /// <param name="version">Initial value of the Version property.</param>
        /// <param name="dateInstalled">Initial value of the DateInstalled property.</param>
        /// <param name="licensingStatus">Initial value of the LicensingStatus property.</param>
        public static PluginVersion CreatePluginVersion(global::System.Guid pluginVersionGuid, global::System.Guid pluginGuid, string version, global::System.DateTime dateInstalled, int licensingStatus)
        {
            PluginVersion pluginVersion = new PluginVersion();
            pluginVersion.PluginVersionGuid = pluginVersionGuid;
            pluginVersion.PluginGuid = pluginGuid;
            pluginVersion.Version = version;
            pluginVersion.DateInstalled = dateInstalled;
            pluginVersion.LicensingStatus = licensingStatus;
            return pluginVersion;
        }

		public PluginVersion()
        {
            OnCreated();
        }
        partial void OnCreated();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid PluginVersionGuid
        {
            get
            {
                return _PluginVersionGuid;
            }
            set
            {
                if (_PluginVersionGuid != value)
                {
                    OnPluginVersionGuidChanging(value);
                    ReportPropertyChanging("PluginVersionGuid");
                    _PluginVersionGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "PluginVersionGuid");
                    ReportPropertyChanged("PluginVersionGuid");
                    OnPluginVersionGuidChanged();
                }
            }
        }
        private global::System.Guid _PluginVersionGuid;
        partial void OnPluginVersionGuidChanging(global::System.Guid value);
        partial void OnPluginVersionGuidChanged();
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid PluginGuid
        {
            get
            {
                return _PluginGuid;
            }
            set
            {
                OnPluginGuidChanging(value);
                ReportPropertyChanging("PluginGuid");
                _PluginGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "PluginGuid");
                ReportPropertyChanged("PluginGuid");
                OnPluginGuidChanged();
            }
        }
        private global::System.Guid _PluginGuid;
        partial void OnPluginGuidChanging(global::System.Guid value);
        partial void OnPluginGuidChanged();
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Version
        {
            get
            {
                return _Version;
            }
            set
            {
                OnVersionChanging(value);
                ReportPropertyChanging("Version");
                _Version = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "Version");
                ReportPropertyChanged("Version");
                OnVersionChanged();
            }
        }
        private string _Version;
        partial void OnVersionChanging(string value);
        partial void OnVersionChanged();
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime DateInstalled
        {
            get
            {
                return _DateInstalled;
            }
            set
            {
                OnDateInstalledChanging(value);
                ReportPropertyChanging("DateInstalled");
                _DateInstalled = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DateInstalled");
                ReportPropertyChanged("DateInstalled");
                OnDateInstalledChanged();
            }
        }
        private global::System.DateTime _DateInstalled;
        partial void OnDateInstalledChanging(global::System.DateTime value);
        partial void OnDateInstalledChanged();
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MinSCVersion
        {
            get
            {
                return _MinSCVersion;
            }
            set
            {
                OnMinSCVersionChanging(value);
                ReportPropertyChanging("MinSCVersion");
                _MinSCVersion = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "MinSCVersion");
                ReportPropertyChanged("MinSCVersion");
                OnMinSCVersionChanged();
            }
        }
        private string _MinSCVersion;
        partial void OnMinSCVersionChanging(string value);
        partial void OnMinSCVersionChanged();
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MinOMVersion
        {
            get
            {
                return _MinOMVersion;
            }
            set
            {
                OnMinOMVersionChanging(value);
                ReportPropertyChanging("MinOMVersion");
                _MinOMVersion = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "MinOMVersion");
                ReportPropertyChanged("MinOMVersion");
                OnMinOMVersionChanged();
            }
        }
        private string _MinOMVersion;
        partial void OnMinOMVersionChanging(string value);
        partial void OnMinOMVersionChanged();
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int LicensingStatus
        {
            get
            {
                return _LicensingStatus;
            }
            set
            {
                OnLicensingStatusChanging(value);
                ReportPropertyChanging("LicensingStatus");
                _LicensingStatus = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "LicensingStatus");
                ReportPropertyChanged("LicensingStatus");
                OnLicensingStatusChanged();
            }
        }
        private int _LicensingStatus;
        partial void OnLicensingStatusChanging(int value);
        partial void OnLicensingStatusChanged();

        #region Navigation Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginVersion_Plugin", "Plugin")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::LANRITOR.Sdk.Common.PluginDataModel.Plugin Plugin
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginVersion_Plugin", "Plugin").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginVersion_Plugin", "Plugin").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin> PluginReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginVersion_Plugin", "Plugin");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginVersion_Plugin", "Plugin", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore()]
        [global::System.Xml.Serialization.SoapIgnore()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginArtifact_PluginVersion", "PluginArtifact")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<global::LANRITOR.Sdk.Common.PluginDataModel.PluginArtifact> PluginArtifacts
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::LANRITOR.Sdk.Common.PluginDataModel.PluginArtifact>("PluginModel.FK_PluginArtifact_PluginVersion", "PluginArtifact");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::LANRITOR.Sdk.Common.PluginDataModel.PluginArtifact>("PluginModel.FK_PluginArtifact_PluginVersion", "PluginArtifact", value);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PluginModel", Name="ServiceModule")]
    [global::System.Serializable()]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class ServiceModule : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Create a new ServiceModule object.
        /// </summary>
        /// <param name="serviceModuleGuid">Initial value of the ServiceModuleGuid property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="pluginVersionGuid">Initial value of the PluginVersionGuid property.</param>
        /// <param name="componentGuid">Initial value of the ComponentGuid property.</param>
        public static ServiceModule CreateServiceModule(global::System.Guid serviceModuleGuid, string name, global::System.Guid pluginVersionGuid, global::System.Guid componentGuid)
        {
            ServiceModule serviceModule = new ServiceModule();
            serviceModule.ServiceModuleGuid = serviceModuleGuid;
            serviceModule.Name = name;
            serviceModule.PluginVersionGuid = pluginVersionGuid;
            serviceModule.ComponentGuid = componentGuid;
            return serviceModule;
        }
 		public ServiceModule()
        {
            OnCreated();
        }
        partial void OnCreated();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ServiceModuleGuid
        {
            get
            {
                return _ServiceModuleGuid;
            }
            set
            {
                if (_ServiceModuleGuid != value)
                {
                    OnServiceModuleGuidChanging(value);
                    ReportPropertyChanging("ServiceModuleGuid");
                    _ServiceModuleGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "ServiceModuleGuid");
                    ReportPropertyChanged("ServiceModuleGuid");
                    OnServiceModuleGuidChanged();
                }
            }
        }
        private global::System.Guid _ServiceModuleGuid;
        partial void OnServiceModuleGuidChanging(global::System.Guid value);
        partial void OnServiceModuleGuidChanged();
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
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
        private string _Name;
        partial void OnNameChanging(string value);
        partial void OnNameChanged();
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid PluginVersionGuid
        {
            get
            {
                return _PluginVersionGuid;
            }
            set
            {
                OnPluginVersionGuidChanging(value);
                ReportPropertyChanging("PluginVersionGuid");
                _PluginVersionGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "PluginVersionGuid");
                ReportPropertyChanged("PluginVersionGuid");
                OnPluginVersionGuidChanged();
            }
        }
        private global::System.Guid _PluginVersionGuid;
        partial void OnPluginVersionGuidChanging(global::System.Guid value);
        partial void OnPluginVersionGuidChanged();
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ComponentGuid
        {
            get
            {
                return _ComponentGuid;
            }
            set
            {
                OnComponentGuidChanging(value);
                ReportPropertyChanging("ComponentGuid");
                _ComponentGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "ComponentGuid");
                ReportPropertyChanged("ComponentGuid");
                OnComponentGuidChanged();
            }
        }
        private global::System.Guid _ComponentGuid;
        partial void OnComponentGuidChanging(global::System.Guid value);
        partial void OnComponentGuidChanged();
    }

    #endregion

    
}
#pragma warning restore 1591
