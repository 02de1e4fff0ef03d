/*
 * Defines an Entity Framework entity for the ManagedElementModel's ManagedElementType, keyed by a
 * Guid and carrying a type name and a single-instance flag. Each scalar setter brackets its field
 * write with change-tracking reports, and calls partial hooks before and after so another part of
 * this partial class can react. Two navigation properties expose related ManagedElement and
 * ManagedElementAttributeType collections through the RelationshipManager rather than through
 * fields. The factory method fills the three non-nullable scalars in one call.
 */
namespace LANRITOR.DataAccess.Sql.Entities.ManagedElements
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="ManagedElementModel", Name="ManagedElementType")]
    [DataContractAttribute(IsReference=true)]
    public partial class ManagedElementType : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new ManagedElementType object.
        /// </summary>
        /// <param name="managedElementTypeGuid">Initial value of the ManagedElementTypeGuid property.</param>
        /// <param name="typeName">Initial value of the TypeName property.</param>
        /// <param name="isSingleInstance">Initial value of the IsSingleInstance property.</param>
        public static ManagedElementType CreateManagedElementType(global::System.Guid managedElementTypeGuid, global::System.String typeName, global::System.Boolean isSingleInstance)
        {
            // Values go through the public setters rather than the fields, so the Changing and
            // Changed hooks and the tracking reports also run for the initial values.
            ManagedElementType managedElementType = new ManagedElementType();
            managedElementType.ManagedElementTypeGuid = managedElementTypeGuid;
            managedElementType.TypeName = typeName;
            managedElementType.IsSingleInstance = isSingleInstance;
            return managedElementType;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ManagedElementTypeGuid
        {
            get
            {
                return _ManagedElementTypeGuid;
            }
            set
            {
                // Only the key setter checks for equality: assigning the same Guid again raises no
                // notifications and calls no hooks.
                if (_ManagedElementTypeGuid != value)
                {
                    OnManagedElementTypeGuidChanging(value);
                    // Changing is reported before the field is overwritten and Changed after it,
                    // so the change tracker sees the old value first and then the new one;
                    // reversing the order would give it the wrong original value.
                    ReportPropertyChanging("ManagedElementTypeGuid");
                    _ManagedElementTypeGuid = StructuralObject.SetValidValue(value, "ManagedElementTypeGuid");
                    ReportPropertyChanged("ManagedElementTypeGuid");
                    OnManagedElementTypeGuidChanged();
                }
            }
        }
        /// <summary>
        /// Backing field for the entity key; it holds Guid.Empty until a value is assigned.
        /// </summary>
        private global::System.Guid _ManagedElementTypeGuid;
        /// <summary>
        /// Partial hooks: if no other part of the partial class implements them, these calls do
        /// nothing.
        /// </summary>
        partial void OnManagedElementTypeGuidChanging(global::System.Guid value);
        partial void OnManagedElementTypeGuidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String TypeName
        {
            get
            {
                return _TypeName;
            }
            set
            {
                // There is no equality check here, so even assigning an unchanged name fires the
                // hooks and marks the property as changed.
                OnTypeNameChanging(value);
                ReportPropertyChanging("TypeName");
                // The false argument declares the string non-nullable, so a null name is rejected
                // with an exception instead of being stored.
                _TypeName = StructuralObject.SetValidValue(value, false, "TypeName");
                ReportPropertyChanged("TypeName");
                OnTypeNameChanged();
            }
        }
        private global::System.String _TypeName;
        partial void OnTypeNameChanging(global::System.String value);
        partial void OnTypeNameChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsSingleInstance
        {
            get
            {
                return _IsSingleInstance;
            }
            set
            {
                // As with TypeName, every assignment is reported, even when the flag keeps its
                // value.
                OnIsSingleInstanceChanging(value);
                ReportPropertyChanging("IsSingleInstance");
                _IsSingleInstance = StructuralObject.SetValidValue(value, "IsSingleInstance");
                ReportPropertyChanged("IsSingleInstance");
                OnIsSingleInstanceChanged();
            }
        }
        private global::System.Boolean _IsSingleInstance;
        partial void OnIsSingleInstanceChanging(global::System.Boolean value);
        partial void OnIsSingleInstanceChanged();
    
        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("ManagedElementModel", "ManagedElement_ManagedElementTypeGuid_ManagedElementType_ManagedElement" +
            "TypeGuid_FK", "ManagedElement")]
        public EntityCollection<ManagedElement> ManagedElements
        {
            get
            {
                // The collection lives in the RelationshipManager, not in a field; the
                // relationship name and the "ManagedElement" role here must match the
                // EdmRelationshipNavigationProperty attribute, or the lookup fails.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<ManagedElement>("ManagedElementModel.ManagedElement_ManagedElementTypeGuid_ManagedElementType_ManagedE" +
                        "lementTypeGuid_FK", "ManagedElement");
            }
            set
            {
                // A null assignment is ignored, so setting this property to null leaves the
                // existing related collection in place rather than clearing it.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<ManagedElement>("ManagedElementModel.ManagedElement_ManagedElementTypeGuid_ManagedElementType_ManagedE" +
                            "lementTypeGuid_FK", "ManagedElement", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("ManagedElementModel", "ManagedElementAttributeType_ManagedElementTypeGuid_ManagedElementType_ManagedElementTypeG" +
            "uid_FK", "ManagedElementAttributeType")]
        public EntityCollection<ManagedElementAttributeType> ManagedElementAttributeTypes
        {
            get
            {
                // Same pattern as ManagedElements: the collection is fetched by relationship name
                // and role from the RelationshipManager, and both strings must match the attribute
                // above.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<ManagedElementAttributeType>("ManagedElementModel.ManagedElementAttributeType_ManagedElementTypeGuid_ManagedE" +
                        "lementType_ManagedElementTypeGuid_FK", "ManagedElementAttributeType");
            }
            set
            {
                // As with ManagedElements, null is ignored and only a non-null collection is
                // handed to InitializeRelatedCollection.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<ManagedElementAttributeType>("ManagedElementModel.ManagedElementAttributeType_ManagedElementTypeGuid_ManagedE" +
                            "lementType_ManagedElementTypeGuid_FK", "ManagedElementAttributeType", value);
                }
            }
        }

        #endregion
    }
}
