/*
 * Defines File as an Entity Framework entity of the PluginModel conceptual model, with an Int32
 * key, a required name and folder number, an optional modification value and optional binary
 * content. Each property setter tells the change tracker before and after the field is written.
 * The file's artifacts are not kept in a field; they are reached through the relationship manager
 * under the FK_PluginArtifact_File association. The attributes let the entity be serialized as a
 * data contract that keeps object references.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LANRITOR.Sdk.Common.PluginDataModel
{
    /// <summary>
    /// IsReference=true makes the data-contract serializer write each object once and point back to
    /// it by reference, so the File and PluginArtifact objects that refer to each other can be
    /// serialized without looping.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="PluginModel", Name="File")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class File : EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new File object.
        /// </summary>
        /// <param name="fileID">Initial value of the FileID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="folder">Initial value of the Folder property.</param>
        public static File CreateFile(global::System.Int32 fileID, global::System.String name, global::System.Int16 folder)
        {
            // Only the three non-nullable properties are set here; DateModified and Binary keep
            // their default null.
            File file = new File();
            file.FileID = fileID;
            file.Name = name;
            file.Folder = folder;
            return file;
        }
        #endregion
        #region Primitive Properties
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 FileID
        {
            get
            {
                return _FileID;
            }
            set
            {
                // Only the key setter skips the change notifications when the value is unchanged;
                // the other setters report a change even when the new value is the same.
                if (_FileID != value)
                {
                    ReportPropertyChanging("FileID");
                    _FileID = StructuralObject.SetValidValue(value, "FileID");
                    ReportPropertyChanged("FileID");
                }
            }
        }
        private global::System.Int32 _FileID;
        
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
                // The false argument marks Name as non-nullable, so assigning null throws a
                // ConstraintException before the field is written.
                _Name = StructuralObject.SetValidValue(value, false, "Name");
                ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 Folder
        {
            get
            {
                return _Folder;
            }
            set
            {
                ReportPropertyChanging("Folder");
                _Folder = StructuralObject.SetValidValue(value, "Folder");
                ReportPropertyChanged("Folder");
            }
        }
        private global::System.Int16 _Folder;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> DateModified
        {
            get
            {
                return _DateModified;
            }
            set
            {
                ReportPropertyChanging("DateModified");
                // DateModified is a nullable Int64 number, not a DateTime; null is accepted here.
                _DateModified = StructuralObject.SetValidValue(value, "DateModified");
                ReportPropertyChanged("DateModified");
            }
        }
        private Nullable<global::System.Int64> _DateModified;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Byte[] Binary
        {
            get
            {
                // The byte array passes through the StructuralObject helpers on both get and set;
                // null is allowed because the setter passes true for isNullable.
                return StructuralObject.GetValidValue(_Binary);
            }
            set
            {
                ReportPropertyChanging("Binary");
                _Binary = StructuralObject.SetValidValue(value, true, "Binary");
                ReportPropertyChanged("Binary");
            }
        }
        private global::System.Byte[] _Binary;
        #endregion
        #region Navigation Properties
        
        /// <summary>
        /// XmlIgnore and SoapIgnore keep the collection out of XML and SOAP serialization, while
        /// DataMember still includes it in data-contract serialization.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("PluginModel", "FK_PluginArtifact_File", "PluginArtifact")]
        public EntityCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginArtifact> PluginArtifacts
        {
            get
            {
                // The collection is owned by the relationship manager, so each call returns the
                // same tracked collection for the File end of the association.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginArtifact>("PluginModel.FK_PluginArtifact_File", "PluginArtifact");
            }
            set
            {
                // Assigning null is silently ignored; a non-null value is handed to the
                // relationship manager as the collection for this relationship.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<LANRITOR.Sdk.Common.PluginDataModel.PluginArtifact>("PluginModel.FK_PluginArtifact_File", "PluginArtifact", value);
                }
            }
        }
        #endregion
    }
}
