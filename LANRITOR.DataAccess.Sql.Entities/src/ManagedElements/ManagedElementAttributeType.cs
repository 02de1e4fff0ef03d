/*
 * Defines the entity that describes one attribute of a managed element type. It records which type
 * the attribute belongs to, its optional name, whether it is a key, monitored or an array, and its
 * data type both as a general name and as an SQL type name. Scalar setters notify the change
 * tracker around each assignment, and only the Guid key is guarded against no-op writes.
 * Navigation properties reach the owning ManagedElementType and every ManagedElementAttributeData
 * row recorded for this attribute, so a type definition can be followed to all of its stored
 * values.
 */
namespace LANRITOR.DataAccess.Sql.Entities.ManagedElements
{
    /// <summary>
    /// IsReference=true keeps the cycle between this attribute type and its data rows serializable.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="ManagedElementModel", Name="ManagedElementAttributeType")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class ManagedElementAttributeType : global::System.Data.Objects.DataClasses.EntityObject
    {
        /// <summary>
        /// Requires every non-nullable column, including both non-nullable strings. Passing null
        /// for dataType or sqlDataType makes SetValidValue throw before the object is returned.
        /// AttributeName is not a parameter and starts as null.
        /// </summary>
        public static ManagedElementAttributeType CreateManagedElementAttributeType(global::System.Guid managedElementAttributeTypeGuid, global::System.Guid managedElementTypeGuid, bool isKey, bool isMonitored, string dataType, bool isArray, string sqlDataType)
        {
            ManagedElementAttributeType managedElementAttributeType = new ManagedElementAttributeType();
            managedElementAttributeType.ManagedElementAttributeTypeGuid = managedElementAttributeTypeGuid;
            managedElementAttributeType.ManagedElementTypeGuid = managedElementTypeGuid;
            managedElementAttributeType.IsKey = isKey;
            managedElementAttributeType.IsMonitored = isMonitored;
            managedElementAttributeType.DataType = dataType;
            managedElementAttributeType.IsArray = isArray;
            managedElementAttributeType.SqlDataType = sqlDataType;
            return managedElementAttributeType;
        }

        /// <summary>
        /// Single-column key. Reassigning the same Guid is skipped by the guard below and raises no
        /// events.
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
        /// Foreign key to the owning element type, matched by the relationship behind the
        /// ManagedElementType navigation. Its setter reports a change on every write.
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

        /// <summary>
        /// Optional name. SetValidValue is called with isNullable set to true, so null passes; an
        /// empty string also passes, because only null is checked.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AttributeName
        {
            get
            {
                return this._AttributeName;
            }
            set
            {
                this.ReportPropertyChanging("AttributeName");
                this._AttributeName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "AttributeName");
                this.ReportPropertyChanged("AttributeName");
            }
        }
        private string _AttributeName;

        /// <summary>
        /// IsKey, IsMonitored and IsArray are plain flags. Each setter stores the bool as given and
        /// reports a change on every write.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsKey
        {
            get
            {
                return this._IsKey;
            }
            set
            {
                this.ReportPropertyChanging("IsKey");
                this._IsKey = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsKey");
                this.ReportPropertyChanged("IsKey");
            }
        }
        private bool _IsKey;

        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsMonitored
        {
            get
            {
                return this._IsMonitored;
            }
            set
            {
                this.ReportPropertyChanging("IsMonitored");
                this._IsMonitored = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsMonitored");
                this.ReportPropertyChanged("IsMonitored");
            }
        }
        private bool _IsMonitored;

        /// <summary>
        /// Required string. The false argument makes SetValidValue throw a ConstraintException on
        /// null, so DataType never holds null; an empty string is still accepted.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DataType
        {
            get
            {
                return this._DataType;
            }
            set
            {
                this.ReportPropertyChanging("DataType");
                this._DataType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "DataType");
                this.ReportPropertyChanged("DataType");
            }
        }
        private string _DataType;

        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsArray
        {
            get
            {
                return this._IsArray;
            }
            set
            {
                this.ReportPropertyChanging("IsArray");
                this._IsArray = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IsArray");
                this.ReportPropertyChanged("IsArray");
            }
        }
        private bool _IsArray;

        /// <summary>
        /// Follows the same null rule as DataType. The two type strings are independent, and
        /// nothing here checks that SqlDataType agrees with DataType or IsArray.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SqlDataType
        {
            get
            {
                return this._SqlDataType;
            }
            set
            {
                this.ReportPropertyChanging("SqlDataType");
                this._SqlDataType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "SqlDataType");
                this.ReportPropertyChanged("SqlDataType");
            }
        }
        private string _SqlDataType;

        /// <summary>
        /// Collection of value rows recorded against this attribute type; it shares a relationship
        /// with ManagedElementAttributeData.ManagedElementAttributeType. The getter returns the
        /// live EntityCollection, so with lazy loading on in the context, enumerating it can query
        /// the database.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("ManagedElementModel", "ManagedElementAttributeData_ManagedElementAttributeTypeGuid_Manage" +
            "dElementAttributeType_ManagedElementAttributeTypeGuid_FK", "ManagedElementAttributeData")]
        public global::System.Data.Objects.DataClasses.EntityCollection<ManagedElementAttributeData> ManagedElementAttributeDatas
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<ManagedElementAttributeData>("ManagedElementModel.ManagedElementAttributeData_ManagedElementAttributeTy" +
                        "peGuid_ManagedElementAttributeType_ManagedElementAttributeTypeGuid_FK", "ManagedElementAttributeData");
            }
            set
            {
                // Null is ignored. A non-null collection is attached through
                // InitializeRelatedCollection.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<ManagedElementAttributeData>("ManagedElementModel.ManagedElementAttributeData_ManagedElementAttributeTy" +
                            "peGuid_ManagedElementAttributeType_ManagedElementAttributeTypeGuid_FK", "ManagedElementAttributeData", value);
                }
            }
        }

        /// <summary>
        /// Reference to the owning element type, through the ManagedElementTypeGuid foreign-key
        /// relationship. It is null when no type is related.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("ManagedElementModel", "ManagedElementAttributeType_ManagedElementTypeGuid_ManagedElemen" +
            "tType_ManagedElementTypeGuid_FK", "ManagedElementType")]
        public ManagedElementType ManagedElementType
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElementType>("ManagedElementModel.ManagedElementAttributeType_ManagedElementTypeGuid_ManagedEleme" +
                        "ntType_ManagedElementTypeGuid_FK", "ManagedElementType").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElementType>("ManagedElementModel.ManagedElementAttributeType_ManagedElementTypeGuid_ManagedEleme" +
                        "ntType_ManagedElementTypeGuid_FK", "ManagedElementType").Value = value;
            }
        }

        /// <summary>
        /// EntityReference form of the same relationship, hidden from designers.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<ManagedElementType> ManagedElementTypeReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<ManagedElementType>("ManagedElementModel.ManagedElementAttributeType_ManagedElementTypeGuid_ManagedEleme" +
                        "ntType_ManagedElementTypeGuid_FK", "ManagedElementType");
            }
            set
            {
                // Null assignments are ignored.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<ManagedElementType>("ManagedElementModel.ManagedElementAttributeType_ManagedElementTypeGuid_ManagedEleme" +
                            "ntType_ManagedElementTypeGuid_FK", "ManagedElementType", value);
                }
            }
        }
    }
}
