/*
 * Defines PluginArtifact as an Entity Framework entity keyed by its own Guid, with a required
 * plugin version Guid and artifact type, and optional file identifiers, paths and label resource
 * name. It is the child end of two associations: to one File and to one PluginVersion, each
 * exposed both as the related entity and as its EntityReference. Mapped setters report every
 * change to the change tracker. Two extra string properties carry file names next to the entity,
 * but they are neither mapped nor part of the data contract.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LANRITOR.Sdk.Common.PluginDataModel
{
    /// <summary>
    /// IsReference=true lets an artifact and the File or PluginVersion it points to be serialized
    /// together without the mutual references repeating.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="PluginModel", Name="PluginArtifact")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class PluginArtifact : EntityObject
    {
        /// <summary>
        /// A plain auto-property with no Edm or DataMember attribute, so it is not mapped or
        /// tracked by Entity Framework and the data-contract serializer leaves it out.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Like FileName, it lives only on the object in memory and is lost when the entity is
        /// reloaded from the store or sent as a data contract.
        /// </summary>
        public string FullFilePath { get; set; }
        #region Factory Method
        
        /// <summary>
        /// Create a new PluginArtifact object.
        /// </summary>
        /// <param name="pluginArtifactGuid">Initial value of the PluginArtifactGuid property.</param>
        /// <param name="pluginVersionGuid">Initial value of the PluginVersionGuid property.</param>
        /// <param name="artifactType">Initial value of the ArtifactType property.</param>
        public static PluginArtifact CreatePluginArtifact(global::System.Guid pluginArtifactGuid, global::System.Guid pluginVersionGuid, global::System.String artifactType)
        {
            // Sets the key, the version Guid and the required ArtifactType; the nullable file
            // identifiers and paths stay null.
            PluginArtifact pluginArtifact = new PluginArtifact();
            pluginArtifact.PluginArtifactGuid = pluginArtifactGuid;
            pluginArtifact.PluginVersionGuid = pluginVersionGuid;
            pluginArtifact.ArtifactType = artifactType;
            return pluginArtifact;
        }
        #endregion
        #region Primitive Properties
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid PluginArtifactGuid
        {
            get
            {
                return _PluginArtifactGuid;
            }
            set
            {
                // Only the key setter checks for a real change; assigning the current Guid again
                // raises no notifications.
                if (_PluginArtifactGuid != value)
                {
                    ReportPropertyChanging("PluginArtifactGuid");
                    _PluginArtifactGuid = StructuralObject.SetValidValue(value, "PluginArtifactGuid");
                    ReportPropertyChanged("PluginArtifactGuid");
                }
            }
        }
        private global::System.Guid _PluginArtifactGuid;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid PluginVersionGuid
        {
            get
            {
                return _PluginVersionGuid;
            }
            set
            {
                // PluginVersionGuid is a non-nullable scalar set apart from the PluginVersion
                // navigation property, so setting one here does not set the other.
                ReportPropertyChanging("PluginVersionGuid");
                _PluginVersionGuid = StructuralObject.SetValidValue(value, "PluginVersionGuid");
                ReportPropertyChanged("PluginVersionGuid");
            }
        }
        private global::System.Guid _PluginVersionGuid;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ArtifactType
        {
            get
            {
                return _ArtifactType;
            }
            set
            {
                ReportPropertyChanging("ArtifactType");
                // ArtifactType is required: the false argument makes a null assignment throw a
                // ConstraintException.
                _ArtifactType = StructuralObject.SetValidValue(value, false, "ArtifactType");
                ReportPropertyChanged("ArtifactType");
            }
        }
        private global::System.String _ArtifactType;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> FileID
        {
            get
            {
                return _FileID;
            }
            set
            {
                // FileID is nullable, so an artifact may exist without a File row.
                ReportPropertyChanging("FileID");
                _FileID = StructuralObject.SetValidValue(value, "FileID");
                ReportPropertyChanged("FileID");
            }
        }
        private Nullable<global::System.Int32> _FileID;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String VirtualPath
        {
            get
            {
                return _VirtualPath;
            }
            set
            {
                ReportPropertyChanging("VirtualPath");
                // VirtualPath, LabelResourceName and HyperLinkRelativePath all pass true for
                // isNullable, so each accepts null.
                _VirtualPath = StructuralObject.SetValidValue(value, true, "VirtualPath");
                ReportPropertyChanged("VirtualPath");
            }
        }
        private global::System.String _VirtualPath;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String LabelResourceName
        {
            get
            {
                return _LabelResourceName;
            }
            set
            {
                ReportPropertyChanging("LabelResourceName");
                _LabelResourceName = StructuralObject.SetValidValue(value, true, "LabelResourceName");
                ReportPropertyChanged("LabelResourceName");
            }
        }
        private global::System.String _LabelResourceName;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String HyperLinkRelativePath
        {
            get
            {
                return _HyperLinkRelativePath;
            }
            set
            {
                ReportPropertyChanging("HyperLinkRelativePath");
                _HyperLinkRelativePath = StructuralObject.SetValidValue(value, true, "HyperLinkRelativePath");
                ReportPropertyChanged("HyperLinkRelativePath");
            }
        }
        private global::System.String _HyperLinkRelativePath;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> SCFileID
        {
            get
            {
                return _SCFileID;
            }
            set
            {
                ReportPropertyChanging("SCFileID");
                // SCFileID is a second nullable Int32 and is not tied to any navigation property
                // in this class.
                _SCFileID = StructuralObject.SetValidValue(value, "SCFileID");
                ReportPropertyChanged("SCFileID");
            }
        }
        private Nullable<global::System.Int32> _SCFileID;
        #endregion
        #region Navigation Properties
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginArtifact_File", "File")]
        public LANRITOR.Sdk.Common.PluginDataModel.File File
        {
            get
            {
                // Returns Value on the FK_PluginArtifact_File reference, which is null when no
                // File is linked or the reference has not been loaded.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LANRITOR.Sdk.Common.PluginDataModel.File>("PluginModel.FK_PluginArtifact_File", "File").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LANRITOR.Sdk.Common.PluginDataModel.File>("PluginModel.FK_PluginArtifact_File", "File").Value = value;
            }
        }
        
        /// <summary>
        /// Browsable(false) hides the raw reference from property grids and designers; it stays a
        /// DataMember, so the reference is serialized.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<LANRITOR.Sdk.Common.PluginDataModel.File> FileReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LANRITOR.Sdk.Common.PluginDataModel.File>("PluginModel.FK_PluginArtifact_File", "File");
            }
            set
            {
                // A null reference is ignored; a non-null one is handed to
                // InitializeRelatedReference for the File end.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<LANRITOR.Sdk.Common.PluginDataModel.File>("PluginModel.FK_PluginArtifact_File", "File", value);
                }
            }
        }
        
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginArtifact_PluginVersion", "PluginVersion")]
        public LANRITOR.Sdk.Common.PluginDataModel.PluginVersion PluginVersion
        {
            get
            {
                // Returns the PluginVersion linked through FK_PluginArtifact_PluginVersion, or
                // null if none is linked or loaded.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LANRITOR.Sdk.Common.PluginDataModel.PluginVersion>("PluginModel.FK_PluginArtifact_PluginVersion", "PluginVersion").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LANRITOR.Sdk.Common.PluginDataModel.PluginVersion>("PluginModel.FK_PluginArtifact_PluginVersion", "PluginVersion").Value = value;
            }
        }
        
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<LANRITOR.Sdk.Common.PluginDataModel.PluginVersion> PluginVersionReference
        {
            get
            {
                // Exposes the EntityReference itself, where a caller can load or check the link to
                // the version.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LANRITOR.Sdk.Common.PluginDataModel.PluginVersion>("PluginModel.FK_PluginArtifact_PluginVersion", "PluginVersion");
            }
            set
            {
                // As with FileReference, null is ignored and only a non-null reference is passed
                // to the relationship manager.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<LANRITOR.Sdk.Common.PluginDataModel.PluginVersion>("PluginModel.FK_PluginArtifact_PluginVersion", "PluginVersion", value);
                }
            }
        }
        #endregion
    }
}
