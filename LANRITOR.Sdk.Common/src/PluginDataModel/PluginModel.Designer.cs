namespace LANRITOR.Sdk.Common.PluginDataModel {
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    /// <KeyProperties>
    /// PluginGuid, PluginCommandGuid, DeviceGuid
    /// </KeyProperties>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PluginModel", Name="PluginCommand")]
    public class PluginCommand : global::System.Data.Objects.DataClasses.EntityObject {
        /// <summary>
        /// Create a new PluginCommand object.
        /// </summary>
        /// <param name="pluginGuid">Initial value of the PluginGuid property.</param>
        /// <param name="pluginCommandGuid">Initial value of the PluginCommandGuid property.</param>
        /// <param name="deviceGuid">Initial value of the DeviceGuid property.</param>
        /// <param name="commandName">Initial value of the CommandName property.</param>
        /// <param name="userName">Initial value of the UserName property.</param>
        /// <param name="dateInitiated">Initial value of the DateInitiated property.</param>
        public static PluginCommand CreatePluginCommand(global::System.Guid pluginGuid, global::System.Guid pluginCommandGuid, global::System.Guid deviceGuid, global::System.String commandName, global::System.String userName, global::System.DateTime dateInitiated) {
            PluginCommand pluginCommand = new PluginCommand();
            pluginCommand.PluginGuid = pluginGuid;
            pluginCommand.PluginCommandGuid = pluginCommandGuid;
            pluginCommand.DeviceGuid = deviceGuid;
            pluginCommand.CommandName = commandName;
            pluginCommand.UserName = userName;
            pluginCommand.DateInitiated = dateInitiated;
            return pluginCommand;
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid PluginGuid {
            get {
                return _PluginGuid;
            }
            set {
                if (_PluginGuid != value) {
                    ReportPropertyChanging("PluginGuid");
                    _PluginGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "PluginGuid");
                    ReportPropertyChanged("PluginGuid");
                }
            }
        }
        private global::System.Guid _PluginGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid PluginCommandGuid {
            get {
                return _PluginCommandGuid;
            }
            set {
                if (_PluginCommandGuid != value) {
                    ReportPropertyChanging("PluginCommandGuid");
                    _PluginCommandGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "PluginCommandGuid");
                    ReportPropertyChanged("PluginCommandGuid");
                }
            }
        }
        private global::System.Guid _PluginCommandGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid DeviceGuid {
            get {
                return _DeviceGuid;
            }
            set {
                if (_DeviceGuid != value) {
                    ReportPropertyChanging("DeviceGuid");
                    _DeviceGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DeviceGuid");
                    ReportPropertyChanged("DeviceGuid");
                }
            }
        }
        private global::System.Guid _DeviceGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String CommandName {
            get {
                return _CommandName;
            }
            set {
                ReportPropertyChanging("CommandName");
                _CommandName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "CommandName");
                ReportPropertyChanged("CommandName");
            }
        }
        private global::System.String _CommandName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String UserName {
            get {
                return _UserName;
            }
            set {
                ReportPropertyChanging("UserName");
                _UserName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "UserName");
                ReportPropertyChanged("UserName");
            }
        }
        private global::System.String _UserName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.DateTime DateInitiated {
            get {
                return _DateInitiated;
            }
            set {
                ReportPropertyChanging("DateInitiated");
                _DateInitiated = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DateInitiated");
                ReportPropertyChanged("DateInitiated");
            }
        }
        private global::System.DateTime _DateInitiated;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.DateTime> DateReturned {
            get {
                return _DateReturned;
            }
            set {
                ReportPropertyChanging("DateReturned");
                _DateReturned = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DateReturned");
                ReportPropertyChanged("DateReturned");
            }
        }
        private global::System.Nullable<global::System.DateTime> _DateReturned;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.Boolean> Succeeded {
            get {
                return _Succeeded;
            }
            set {
                ReportPropertyChanging("Succeeded");
                _Succeeded = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "Succeeded");
                ReportPropertyChanged("Succeeded");
            }
        }
        private global::System.Nullable<global::System.Boolean> _Succeeded;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String LocalizedResultMessage {
            get {
                return _LocalizedResultMessage;
            }
            set {
                ReportPropertyChanging("LocalizedResultMessage");
                _LocalizedResultMessage = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "LocalizedResultMessage");
                ReportPropertyChanged("LocalizedResultMessage");
            }
        }
        private global::System.String _LocalizedResultMessage;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginCommand_Plugin", "Plugin")]
        public global::LANRITOR.Sdk.Common.PluginDataModel.Plugin Plugin {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginCommand_Plugin", "Plugin").Value;
            }
            set {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginCommand_Plugin", "Plugin").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin> PluginReference {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginCommand_Plugin", "Plugin");
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginCommand_Plugin", "Plugin", value);
                }
            }
        }
    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    /// <KeyProperties>
    /// PluginGuid, OwnerGuid, ParameterKey
    /// </KeyProperties>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PluginModel", Name="PluginConfiguration")]
    public class PluginConfiguration : global::System.Data.Objects.DataClasses.EntityObject {
        /// <summary>
        /// Create a new PluginConfiguration object.
        /// </summary>
        /// <param name="pluginGuid">Initial value of the PluginGuid property.</param>
        /// <param name="ownerType">Initial value of the OwnerType property.</param>
        /// <param name="ownerGuid">Initial value of the OwnerGuid property.</param>
        /// <param name="groupKey">Initial value of the GroupKey property.</param>
        /// <param name="parameterKey">Initial value of the ParameterKey property.</param>
        /// <param name="dataType">Initial value of the DataType property.</param>
        /// <param name="isRequired">Initial value of the IsRequired property.</param>
        /// <param name="isVisible">Initial value of the IsVisible property.</param>
        /// <param name="dateModified">Initial value of the DateModified property.</param>
        public static PluginConfiguration CreatePluginConfiguration(global::System.Guid pluginGuid, global::System.String ownerType, global::System.Guid ownerGuid, global::System.String groupKey, global::System.String parameterKey, global::System.String dataType, global::System.Boolean isRequired, global::System.Boolean isVisible, global::System.DateTime dateModified) {
            PluginConfiguration pluginConfiguration = new PluginConfiguration();
            pluginConfiguration.PluginGuid = pluginGuid;
            pluginConfiguration.OwnerType = ownerType;
            pluginConfiguration.OwnerGuid = ownerGuid;
            pluginConfiguration.GroupKey = groupKey;
            pluginConfiguration.ParameterKey = parameterKey;
            pluginConfiguration.DataType = dataType;
            pluginConfiguration.IsRequired = isRequired;
            pluginConfiguration.IsVisible = isVisible;
            pluginConfiguration.DateModified = dateModified;
            return pluginConfiguration;
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid PluginGuid {
            get {
                return _PluginGuid;
            }
            set {
                if (_PluginGuid != value) {
                    ReportPropertyChanging("PluginGuid");
                    _PluginGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "PluginGuid");
                    ReportPropertyChanged("PluginGuid");
                }
            }
        }
        private global::System.Guid _PluginGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String OwnerType {
            get {
                return _OwnerType;
            }
            set {
                ReportPropertyChanging("OwnerType");
                _OwnerType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "OwnerType");
                ReportPropertyChanged("OwnerType");
            }
        }
        private global::System.String _OwnerType;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid OwnerGuid {
            get {
                return _OwnerGuid;
            }
            set {
                if (_OwnerGuid != value) {
                    ReportPropertyChanging("OwnerGuid");
                    _OwnerGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "OwnerGuid");
                    ReportPropertyChanged("OwnerGuid");
                }
            }
        }
        private global::System.Guid _OwnerGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String GroupKey {
            get {
                return _GroupKey;
            }
            set {
                ReportPropertyChanging("GroupKey");
                _GroupKey = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "GroupKey");
                ReportPropertyChanged("GroupKey");
            }
        }
        private global::System.String _GroupKey;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.String ParameterKey {
            get {
                return _ParameterKey;
            }
            set {
                if (_ParameterKey != value) {
                    ReportPropertyChanging("ParameterKey");
                    _ParameterKey = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "ParameterKey");
                    ReportPropertyChanged("ParameterKey");
                }
            }
        }
        private global::System.String _ParameterKey;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String ParameterValue {
            get {
                return _ParameterValue;
            }
            set {
                ReportPropertyChanging("ParameterValue");
                _ParameterValue = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "ParameterValue");
                ReportPropertyChanged("ParameterValue");
            }
        }
        private global::System.String _ParameterValue;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String DataType {
            get {
                return _DataType;
            }
            set {
                ReportPropertyChanging("DataType");
                _DataType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "DataType");
                ReportPropertyChanged("DataType");
            }
        }
        private global::System.String _DataType;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.Boolean IsRequired {
            get {
                return _IsRequired;
            }
            set {
                ReportPropertyChanging("IsRequired");
                _IsRequired = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsRequired");
                ReportPropertyChanged("IsRequired");
            }
        }
        private global::System.Boolean _IsRequired;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.Boolean IsVisible {
            get {
                return _IsVisible;
            }
            set {
                ReportPropertyChanging("IsVisible");
                _IsVisible = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsVisible");
                ReportPropertyChanged("IsVisible");
            }
        }
        private global::System.Boolean _IsVisible;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.DateTime DateModified {
            get {
                return _DateModified;
            }
            set {
                ReportPropertyChanging("DateModified");
                _DateModified = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DateModified");
                ReportPropertyChanged("DateModified");
            }
        }
        private global::System.DateTime _DateModified;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginConfiguration_Plugin", "Plugin")]
        public global::LANRITOR.Sdk.Common.PluginDataModel.Plugin Plugin {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginConfiguration_Plugin", "Plugin").Value;
            }
            set {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginConfiguration_Plugin", "Plugin").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin> PluginReference {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginConfiguration_Plugin", "Plugin");
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginConfiguration_Plugin", "Plugin", value);
                }
            }
        }
    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    /// <KeyProperties>
    /// PluginGuid, ItemName
    /// </KeyProperties>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PluginModel", Name="PluginNamesMapping")]
    public class PluginNamesMapping : global::System.Data.Objects.DataClasses.EntityObject {
        /// <summary>
        /// Create a new PluginNamesMapping object.
        /// </summary>
        /// <param name="pluginGuid">Initial value of the PluginGuid property.</param>
        /// <param name="itemName">Initial value of the ItemName property.</param>
        /// <param name="internalGuid">Initial value of the InternalGuid property.</param>
        /// <param name="itemType">Initial value of the ItemType property.</param>
        public static PluginNamesMapping CreatePluginNamesMapping(global::System.Guid pluginGuid, global::System.String itemName, global::System.Guid internalGuid, global::System.String itemType) {
            PluginNamesMapping pluginNamesMapping = new PluginNamesMapping();
            pluginNamesMapping.PluginGuid = pluginGuid;
            pluginNamesMapping.ItemName = itemName;
            pluginNamesMapping.InternalGuid = internalGuid;
            pluginNamesMapping.ItemType = itemType;
            return pluginNamesMapping;
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid PluginGuid {
            get {
                return _PluginGuid;
            }
            set {
                if (_PluginGuid != value) {
                    ReportPropertyChanging("PluginGuid");
                    _PluginGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "PluginGuid");
                    ReportPropertyChanged("PluginGuid");
                }
            }
        }
        private global::System.Guid _PluginGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.String ItemName {
            get {
                return _ItemName;
            }
            set {
                if (_ItemName != value) {
                    ReportPropertyChanging("ItemName");
                    _ItemName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "ItemName");
                    ReportPropertyChanged("ItemName");
                }
            }
        }
        private global::System.String _ItemName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.Guid InternalGuid {
            get {
                return _InternalGuid;
            }
            set {
                ReportPropertyChanging("InternalGuid");
                _InternalGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "InternalGuid");
                ReportPropertyChanged("InternalGuid");
            }
        }
        private global::System.Guid _InternalGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String ItemType {
            get {
                return _ItemType;
            }
            set {
                ReportPropertyChanging("ItemType");
                _ItemType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "ItemType");
                ReportPropertyChanged("ItemType");
            }
        }
        private global::System.String _ItemType;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginNamesMapping_Plugin", "Plugin")]
        public global::LANRITOR.Sdk.Common.PluginDataModel.Plugin Plugin {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginNamesMapping_Plugin", "Plugin").Value;
            }
            set {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginNamesMapping_Plugin", "Plugin").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin> PluginReference {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginNamesMapping_Plugin", "Plugin");
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginNamesMapping_Plugin", "Plugin", value);
                }
            }
        }
    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    /// <KeyProperties>
    /// PluginGuid, UserID, OwnerGuid
    /// </KeyProperties>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PluginModel", Name="PluginUserCredential")]
    public class PluginUserCredential : global::System.Data.Objects.DataClasses.EntityObject {
        /// <summary>
        /// Create a new PluginUserCredential object.
        /// </summary>
        /// <param name="pluginGuid">Initial value of the PluginGuid property.</param>
        /// <param name="userID">Initial value of the UserID property.</param>
        /// <param name="ownerType">Initial value of the OwnerType property.</param>
        /// <param name="ownerGuid">Initial value of the OwnerGuid property.</param>
        /// <param name="data">Initial value of the Data property.</param>
        public static PluginUserCredential CreatePluginUserCredential(global::System.Guid pluginGuid, global::System.Int32 userID, global::System.String ownerType, global::System.Guid ownerGuid, global::System.String data) {
            PluginUserCredential pluginUserCredential = new PluginUserCredential();
            pluginUserCredential.PluginGuid = pluginGuid;
            pluginUserCredential.UserID = userID;
            pluginUserCredential.OwnerType = ownerType;
            pluginUserCredential.OwnerGuid = ownerGuid;
            pluginUserCredential.Data = data;
            return pluginUserCredential;
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid PluginGuid {
            get {
                return _PluginGuid;
            }
            set {
                if (_PluginGuid != value) {
                    ReportPropertyChanging("PluginGuid");
                    _PluginGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "PluginGuid");
                    ReportPropertyChanged("PluginGuid");
                }
            }
        }
        private global::System.Guid _PluginGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Int32 UserID {
            get {
                return _UserID;
            }
            set {
                if (_UserID != value) {
                    ReportPropertyChanging("UserID");
                    _UserID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "UserID");
                    ReportPropertyChanged("UserID");
                }
            }
        }
        private global::System.Int32 _UserID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String OwnerType {
            get {
                return _OwnerType;
            }
            set {
                ReportPropertyChanging("OwnerType");
                _OwnerType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "OwnerType");
                ReportPropertyChanged("OwnerType");
            }
        }
        private global::System.String _OwnerType;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Guid OwnerGuid {
            get {
                return _OwnerGuid;
            }
            set {
                if (_OwnerGuid != value) {
                    ReportPropertyChanging("OwnerGuid");
                    _OwnerGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "OwnerGuid");
                    ReportPropertyChanged("OwnerGuid");
                }
            }
        }
        private global::System.Guid _OwnerGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String Data {
            get {
                return _Data;
            }
            set {
                ReportPropertyChanging("Data");
                _Data = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "Data");
                ReportPropertyChanged("Data");
            }
        }
        private global::System.String _Data;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.DateTime> Expiry {
            get {
                return _Expiry;
            }
            set {
                ReportPropertyChanging("Expiry");
                _Expiry = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "Expiry");
                ReportPropertyChanged("Expiry");
            }
        }
        private global::System.Nullable<global::System.DateTime> _Expiry;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Nullable<global::System.Int32> CredentialType {
            get {
                return _CredentialType;
            }
            set {
                ReportPropertyChanging("CredentialType");
                _CredentialType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "CredentialType");
                ReportPropertyChanged("CredentialType");
            }
        }
        private global::System.Nullable<global::System.Int32> _CredentialType;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginUserCredentials_PluginVersion", "Plugin")]
        public global::LANRITOR.Sdk.Common.PluginDataModel.Plugin Plugin {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginUserCredentials_PluginVersion", "Plugin").Value;
            }
            set {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginUserCredentials_PluginVersion", "Plugin").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin> PluginReference {
            get {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginUserCredentials_PluginVersion", "Plugin");
            }
            set {
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::LANRITOR.Sdk.Common.PluginDataModel.Plugin>("PluginModel.FK_PluginUserCredentials_PluginVersion", "Plugin", value);
                }
            }
        }
    
    }

    #endregion
    
}
