/*
 * Defines the Entity Framework entity for one managed element row: a Guid key, the Guids of the
 * owning device and the element type, a creation date, an optional deletion date and a hierarchy
 * level. Each scalar setter wraps the assignment in ReportPropertyChanging and
 * ReportPropertyChanged, so the owning context's change tracker sees the edit. Navigation
 * properties hold no fields of their own. They ask the RelationshipManager for the related end by
 * relationship name and role, so those name strings must match the model exactly. The element's
 * type is reached through ManagedElementType, and its attribute rows through
 * ManagedElementAttributeDatas.
 */
namespace LANRITOR.DataAccess.Sql.Entities.ManagedElements
{
    /// <summary>
    /// Maps the class to the ManagedElement type in the ManagedElementModel conceptual model.
    /// IsReference=true makes DataContract serialization keep object identity, so the cycle between
    /// an element and its attribute rows (each row points back through ManagedElement) serializes
    /// without recursing forever.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="ManagedElementModel", Name="ManagedElement")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class ManagedElement : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Sets only the non-nullable properties, so the result starts with DateDeleted null and
        /// nothing related to it. The new object is in no context until it is passed to
        /// AddToManagedElements or AddObject.
        /// </summary>
        public static ManagedElement CreateManagedElement(global::System.Guid managedElementGuid, global::System.Guid deviceGuid, global::System.Guid managedElementTypeGuid, global::System.DateTime dateCreated, int hierarchyLevel)
        {
            ManagedElement managedElement = new ManagedElement();
            managedElement.ManagedElementGuid = managedElementGuid;
            managedElement.DeviceGuid = deviceGuid;
            managedElement.ManagedElementTypeGuid = managedElementTypeGuid;
            managedElement.DateCreated = dateCreated;
            managedElement.HierarchyLevel = hierarchyLevel;
            return managedElement;
        }

        /// <summary>
        /// ManagedElementGuid is the sole entity key. The setter reports a change only when the
        /// value differs, so reassigning the current key on a tracked entity raises no
        /// notifications.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ManagedElementGuid
        {
            get
            {
                return this._ManagedElementGuid;
            }
            set
            {
                if (this._ManagedElementGuid != value)
                {
                    this.ReportPropertyChanging("ManagedElementGuid");
                    this._ManagedElementGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "ManagedElementGuid");
                    this.ReportPropertyChanged("ManagedElementGuid");
                }
            }
        }
        private global::System.Guid _ManagedElementGuid;

        /// <summary>
        /// Non-key setters, unlike the key setter, report changing and changed on every assignment,
        /// even when the new value equals the old one.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid DeviceGuid
        {
            get
            {
                return this._DeviceGuid;
            }
            set
            {
                this.ReportPropertyChanging("DeviceGuid");
                this._DeviceGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DeviceGuid");
                this.ReportPropertyChanged("DeviceGuid");
            }
        }
        private global::System.Guid _DeviceGuid;

        /// <summary>
        /// Scalar copy of the foreign key to the element type. It sits beside the
        /// ManagedElementType navigation property below, whose relationship name refers to this
        /// column.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ManagedElementTypeGuid
        {
            get
            {
                return this._ManagedElementTypeGuid;
            }
            set
            {
                this.ReportPropertyChanging("ManagedElementTypeGuid");
                this._ManagedElementTypeGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "ManagedElementTypeGuid");
                this.ReportPropertyChanged("ManagedElementTypeGuid");
            }
        }
        private global::System.Guid _ManagedElementTypeGuid;

        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime DateCreated
        {
            get
            {
                return this._DateCreated;
            }
            set
            {
                this.ReportPropertyChanging("DateCreated");
                this._DateCreated = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DateCreated");
                this.ReportPropertyChanged("DateCreated");
            }
        }
        private global::System.DateTime _DateCreated;

        /// <summary>
        /// DateDeleted is the only nullable scalar here. CreateManagedElement leaves it null, and
        /// the Nullable&lt;DateTime&gt; overload of SetValidValue accepts null.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> DateDeleted
        {
            get
            {
                return this._DateDeleted;
            }
            set
            {
                this.ReportPropertyChanging("DateDeleted");
                this._DateDeleted = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DateDeleted");
                this.ReportPropertyChanged("DateDeleted");
            }
        }
        private global::System.Nullable<global::System.DateTime> _DateDeleted;

        /// <summary>
        /// Stored exactly as given. No range is checked, so zero or negative levels pass through
        /// unchanged.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int HierarchyLevel
        {
            get
            {
                return this._HierarchyLevel;
            }
            set
            {
                this.ReportPropertyChanging("HierarchyLevel");
                this._HierarchyLevel = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "HierarchyLevel");
                this.ReportPropertyChanged("HierarchyLevel");
            }
        }
        private int _HierarchyLevel;

        /// <summary>
        /// Reference navigation to the element type. Reading fetches the EntityReference and
        /// returns its Value, which is null when nothing is related or loaded; writing sets that
        /// Value, which relates this element to the given type. XmlIgnore and SoapIgnore keep the
        /// property out of XML and SOAP output, while DataMember keeps it in DataContract output.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("ManagedElementModel", "ManagedElement_ManagedElementTypeGuid_ManagedElementType_Manag" +
            "edElementTypeGuid_FK", "ManagedElementType")]
        public ManagedElementType ManagedElementType
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElementType>("ManagedElementModel.ManagedElement_ManagedElementTypeGuid_ManagedElementType_ManagedElementT" +
                        "ypeGuid_FK", "ManagedElementType").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElementType>("ManagedElementModel.ManagedElement_ManagedElementTypeGuid_ManagedElementType_ManagedElementT" +
                        "ypeGuid_FK", "ManagedElementType").Value = value;
            }
        }

        /// <summary>
        /// Exposes the EntityReference object itself rather than the related entity, so callers can
        /// work with the reference directly. Browsable(false) hides it from property grids.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<ManagedElementType> ManagedElementTypeReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElementType>("ManagedElementModel.ManagedElement_ManagedElementTypeGuid_ManagedElementType_ManagedElementT" +
                        "ypeGuid_FK", "ManagedElementType");
            }
            set
            {
                // A null assignment is ignored and leaves the current reference in place. A
                // non-null one replaces the related end through InitializeRelatedReference.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<ManagedElementType>("ManagedElementModel.ManagedElement_ManagedElementTypeGuid_ManagedElementType_ManagedElementT" +
                            "ypeGuid_FK", "ManagedElementType", value);
                }
            }
        }

        /// <summary>
        /// Collection navigation to every attribute row whose ManagedElementGuid points at this
        /// element. The getter returns the live EntityCollection from the relationship manager, so
        /// adding or removing rows through it changes the relationship itself rather than a copy.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("ManagedElementModel", "ManagedElementAttributeData_ManagedElementGuid_ManagedElement_ManagedE" +
            "lementGuid_FK", "ManagedElementAttributeData")]
        public global::System.Data.Objects.DataClasses.EntityCollection<ManagedElementAttributeData> ManagedElementAttributeDatas
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<ManagedElementAttributeData>("ManagedElementModel.ManagedElementAttributeData_ManagedElementGuid_ManagedElement" +
                        "_ManagedElementGuid_FK", "ManagedElementAttributeData");
            }
            set
            {
                // As with the reference setter, null is ignored, so assigning null can never clear
                // this collection.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<ManagedElementAttributeData>("ManagedElementModel.ManagedElementAttributeData_ManagedElementGuid_Manag" +
                            "edElement_ManagedElementGuid_FK", "ManagedElementAttributeData", value);
                }
            }
        }
    }
}
