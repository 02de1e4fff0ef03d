/*
 * Defines Plugin as an Entity Framework entity keyed by a Guid, with a required name, install time
 * and integer state, and an optional package identifier. It is the parent end of five
 * associations: its versions, name mappings, user credentials, configurations and commands, each
 * exposed as a collection from the relationship manager rather than held in a field. Every scalar
 * setter reports the change to the change tracker on both sides of the field write. The
 * serialization attributes keep object references intact for data-contract serialization and leave
 * navigation collections out of XML and SOAP output.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LANRITOR.Sdk.Common.PluginDataModel
{
    [EdmEntityTypeAttribute(NamespaceName="PluginModel", Name="Plugin")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Plugin : EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new Plugin object.
        /// </summary>
        /// <param name="pluginGuid">Initial value of the PluginGuid property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="dateInstalled">Initial value of the DateInstalled property.</param>
        /// <param name="pluginState">Initial value of the PluginState property.</param>
        public static Plugin CreatePlugin(global::System.Guid pluginGuid, global::System.String name, global::System.DateTime dateInstalled, global::System.Int32 pluginState)
        {
            // Sets the four non-nullable properties; PackageIdentifier stays null and the related
            // collections start out empty.
            Plugin plugin = new Plugin();
            plugin.PluginGuid = pluginGuid;
            plugin.Name = name;
            plugin.DateInstalled = dateInstalled;
            plugin.PluginState = pluginState;
            return plugin;
        }
        #endregion
        #region Primitive Properties
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid PluginGuid
        {
            get
            {
                return _PluginGuid;
            }
            set
            {
                // The key setter reports a change only when the Guid really differs, so assigning
                // the current key again creates no change notification.
                if (_PluginGuid != value)
                {
                    // Changing is reported before the field is written and Changed after it, so
                    // listeners see the old value first and the new value second.
                    ReportPropertyChanging("PluginGuid");
                    _PluginGuid = StructuralObject.SetValidValue(value, "PluginGuid");
                    ReportPropertyChanged("PluginGuid");
                }
            }
        }
        private global::System.Guid _PluginGuid;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                // Passing false makes Name required, so assigning null throws a
                // ConstraintException and leaves the old value in place.
                _Name = StructuralObject.SetValidValue(value, false, "Name");
                ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime DateInstalled
        {
            get
            {
                return _DateInstalled;
            }
            set
            {
                ReportPropertyChanging("DateInstalled");
                // DateInstalled is a non-nullable DateTime, so it can never be null; left unset,
                // it holds DateTime.MinValue.
                _DateInstalled = StructuralObject.SetValidValue(value, "DateInstalled");
                ReportPropertyChanged("DateInstalled");
            }
        }
        private global::System.DateTime _DateInstalled;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String PackageIdentifier
        {
            get
            {
                return _PackageIdentifier;
            }
            set
            {
                ReportPropertyChanging("PackageIdentifier");
                // PackageIdentifier is the only string here that accepts null, because true is
                // passed for isNullable.
                _PackageIdentifier = StructuralObject.SetValidValue(value, true, "PackageIdentifier");
                ReportPropertyChanged("PackageIdentifier");
            }
        }
        private global::System.String _PackageIdentifier;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 PluginState
        {
            get
            {
                return _PluginState;
            }
            set
            {
                ReportPropertyChanging("PluginState");
                // PluginState is stored as a plain Int32 and the setter accepts any value; it
                // applies no range or set of allowed values.
                _PluginState = StructuralObject.SetValidValue(value, "PluginState");
                ReportPropertyChanged("PluginState");
            }
        }
        private global::System.Int32 _PluginState;
        #endregion
        #region Navigation Properties
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginVersion_Plugin", "PluginVersion")]
        public EntityCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginVersion> PluginVersions
        {
            get
            {
                // Returns the relationship manager's collection for the FK_PluginVersion_Plugin
                // association, seen from the PluginVersion end.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginVersion>("PluginModel.FK_PluginVersion_Plugin", "PluginVersion");
            }
            set
            {
                // Null is ignored in this setter and in the other navigation setters of this
                // class; a non-null collection is passed to InitializeRelatedCollection.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginVersion>("PluginModel.FK_PluginVersion_Plugin", "PluginVersion", value);
                }
            }
        }
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginNamesMapping_Plugin", "PluginNamesMapping")]
        public EntityCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginNamesMapping> PluginNamesMappings
        {
            get
            {
                // Returns the tracked collection of name mappings that the
                // FK_PluginNamesMapping_Plugin association links to this plugin.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginNamesMapping>("PluginModel.FK_PluginNamesMapping_Plugin", "PluginNamesMapping");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginNamesMapping>("PluginModel.FK_PluginNamesMapping_Plugin", "PluginNamesMapping", value);
                }
            }
        }
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginUserCredentials_PluginVersion", "PluginUserCredential")]
        public EntityCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginUserCredential> PluginUserCredentials
        {
            get
            {
                // This collection is resolved through the association named
                // FK_PluginUserCredentials_PluginVersion, with PluginUserCredential as the target
                // role.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginUserCredential>("PluginModel.FK_PluginUserCredentials_PluginVersion", "PluginUserCredential");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginUserCredential>("PluginModel.FK_PluginUserCredentials_PluginVersion", "PluginUserCredential", value);
                }
            }
        }
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginConfiguration_Plugin", "PluginConfiguration")]
        public EntityCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginConfiguration> PluginConfigurations
        {
            get
            {
                // Returns the configurations that the FK_PluginConfiguration_Plugin association
                // links to this plugin.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginConfiguration>("PluginModel.FK_PluginConfiguration_Plugin", "PluginConfiguration");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginConfiguration>("PluginModel.FK_PluginConfiguration_Plugin", "PluginConfiguration", value);
                }
            }
        }
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginCommand_Plugin", "PluginCommand")]
        public EntityCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginCommand> PluginCommands
        {
            get
            {
                // Returns the commands that the FK_PluginCommand_Plugin association links to this
                // plugin, the last of the five collections.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginCommand>("PluginModel.FK_PluginCommand_Plugin", "PluginCommand");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginCommand>("PluginModel.FK_PluginCommand_Plugin", "PluginCommand", value);
                }
            }
        }
        #endregion
    }
}
