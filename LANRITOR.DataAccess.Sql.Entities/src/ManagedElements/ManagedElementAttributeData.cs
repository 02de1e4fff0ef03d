/*
 * Defines the entity for one attribute value row of a managed element. The row is keyed by three
 * parts together: the element Guid, the attribute type Guid and the creation date. It also has an
 * optional deletion date and a required modification date. Every key setter skips notification
 * when the value is unchanged, while the other setters report on each assignment. Two reference
 * navigations tie each row to its ManagedElement and to its ManagedElementAttributeType, both
 * resolved through the RelationshipManager by relationship name and role.
 */
namespace LANRITOR.DataAccess.Sql.Entities.ManagedElements
{
    /// <summary>
    /// IsReference=true lets the back-reference to ManagedElement serialize as a reference instead
    /// of recursing, since that element's ManagedElementAttributeDatas collection contains this
    /// row.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="ManagedElementModel", Name="ManagedElementAttributeData")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class ManagedElementAttributeData : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Fills the three key parts and DateModified, and leaves DateDeleted null. Both dates are
        /// stored as given, so the caller decides whether DateModified starts equal to DateCreated.
        /// </summary>
        public static ManagedElementAttributeData CreateManagedElementAttributeData(global::System.Guid managedElementGuid, global::System.Guid managedElementAttributeTypeGuid, global::System.DateTime dateCreated, global::System.DateTime dateModified)
        {
            ManagedElementAttributeData managedElementAttributeData = new ManagedElementAttributeData();
            managedElementAttributeData.ManagedElementGuid = managedElementGuid;
            managedElementAttributeData.ManagedElementAttributeTypeGuid = managedElementAttributeTypeGuid;
            managedElementAttributeData.DateCreated = dateCreated;
            managedElementAttributeData.DateModified = dateModified;
            return managedElementAttributeData;
        }

        /// <summary>
        /// First of three key properties. Because DateCreated is also part of the key, the same
        /// element and attribute type can have several rows. For example, element G and type T with
        /// creation times t1 and t2 give two distinct keys, (G, T, t1) and (G, T, t2).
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
                // The equality guard means that assigning the same key value again raises no
                // change events.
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
        /// Second key part. It is also the foreign key that the ManagedElementAttributeType
        /// navigation resolves.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ManagedElementAttributeTypeGuid
        {
            get
            {
                return this._ManagedElementAttributeTypeGuid;
            }
            set
            {
                if (this._ManagedElementAttributeTypeGuid != value)
                {
                    this.ReportPropertyChanging("ManagedElementAttributeTypeGuid");
                    this._ManagedElementAttributeTypeGuid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "ManagedElementAttributeTypeGuid");
                    this.ReportPropertyChanged("ManagedElementAttributeTypeGuid");
                }
            }
        }
        private global::System.Guid _ManagedElementAttributeTypeGuid;

        /// <summary>
        /// DateCreated is a key part here, so unlike ManagedElement.DateCreated its setter is
        /// guarded by an equality check. DateTime equality compares ticks only, so two values that
        /// differ only in Kind count as equal and the assignment is skipped.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime DateCreated
        {
            get
            {
                return this._DateCreated;
            }
            set
            {
                if (this._DateCreated != value)
                {
                    this.ReportPropertyChanging("DateCreated");
                    this._DateCreated = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DateCreated");
                    this.ReportPropertyChanged("DateCreated");
                }
            }
        }
        private global::System.DateTime _DateCreated;

        /// <summary>
        /// Nullable, so null is accepted. No ordering against DateCreated is enforced.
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
        /// Required, but not part of the key, so changing it updates an existing row rather than
        /// creating a new identity. It reports a change on every assignment.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime DateModified
        {
            get
            {
                return this._DateModified;
            }
            set
            {
                this.ReportPropertyChanging("DateModified");
                this._DateModified = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "DateModified");
                this.ReportPropertyChanged("DateModified");
            }
        }
        private global::System.DateTime _DateModified;

        /// <summary>
        /// Reference to the owning element. The getter returns null when no element is related, and
        /// the setter goes through the EntityReference's Value.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("ManagedElementModel", "ManagedElementAttributeData_ManagedElementGuid_ManagedElement_ManagedE" +
            "lementGuid_FK", "ManagedElement")]
        public ManagedElement ManagedElement
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElement>("ManagedElementModel.ManagedElementAttributeData_ManagedElementGuid_ManagedElement" +
                        "_ManagedElementGuid_FK", "ManagedElement").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElement>("ManagedElementModel.ManagedElementAttributeData_ManagedElementGuid_ManagedElement" +
                        "_ManagedElementGuid_FK", "ManagedElement").Value = value;
            }
        }

        /// <summary>
        /// Raw EntityReference for the owning element, usable for explicit loading.
        /// Browsable(false) hides it from property grids.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<ManagedElement> ManagedElementReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElement>("ManagedElementModel.ManagedElementAttributeData_ManagedElementGuid_ManagedElement" +
                        "_ManagedElementGuid_FK", "ManagedElement");
            }
            set
            {
                // Null assignments are ignored and leave the existing reference in place.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<ManagedElement>("ManagedElementModel.ManagedElementAttributeData_ManagedElementGuid_Manag" +
                            "edElement_ManagedElementGuid_FK", "ManagedElement", value);
                }
            }
        }

        /// <summary>
        /// Reference to the attribute type definition, through the relationship that ties
        /// ManagedElementAttributeTypeGuid to the type's key. The relationship name string must
        /// match the model, or the RelationshipManager call throws at run time.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("ManagedElementModel", "ManagedElementAttributeData_ManagedElementAttributeTypeGuid_Manage" +
            "dElementAttributeType_ManagedElementAttributeTypeGuid_FK", "ManagedElementAttributeType")]
        public ManagedElementAttributeType ManagedElementAttributeType
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElementAttributeType>("ManagedElementModel.ManagedElementAttributeData_ManagedElementAttributeTy" +
                        "peGuid_ManagedElementAttributeType_ManagedElementAttributeTypeGuid_FK", "ManagedElementAttributeType").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElementAttributeType>("ManagedElementModel.ManagedElementAttributeData_ManagedElementAttributeTy" +
                        "peGuid_ManagedElementAttributeType_ManagedElementAttributeTypeGuid_FK", "ManagedElementAttributeType").Value = value;
            }
        }

        /// <summary>
        /// Raw EntityReference to the attribute type, hidden from designers.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<ManagedElementAttributeType> ManagedElementAttributeTypeReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElementAttributeType>("ManagedElementModel.ManagedElementAttributeData_ManagedElementAttributeTy" +
                        "peGuid_ManagedElementAttributeType_ManagedElementAttributeTypeGuid_FK", "ManagedElementAttributeType");
            }
            set
            {
                // Null is ignored here as well.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<ManagedElementAttributeType>("ManagedElementModel.ManagedElementAttributeData_ManagedElementAttributeTy" +
                            "peGuid_ManagedElementAttributeType_ManagedElementAttributeTypeGuid_FK", "ManagedElementAttributeType", value);
                }
            }
        }
    }
}
