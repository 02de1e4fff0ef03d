/*
 * Entity Framework entity for one configuration row keyed by id, holding a service_id, a required
 * key and value string pair, an optional is_url flag and a row_version byte array. The static
 * factory fills every non-nullable column, leaving only is_url null. Setters share the framework's
 * change-tracking sequence of partial hook, change report, store, change report and partial hook,
 * and the key setter skips unchanged values. ToString prints every column except row_version on
 * one line.
 */
#pragma warning disable 1591

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    #region Entities

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Serializable()]
        [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.DataAccess.Antivirus", Name="AVCC_service_configurations")]
        [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
        public partial class AVCC_service_configurations : global::System.Data.Objects.DataClasses.EntityObject
        {
            public override string ToString()
            {
                // With id 2, service_id 9, key and value set and is_url null, the output ends in
                // is_url(), because a null Nullable<bool> formats as empty text. this.value here
                // is the property named value, not a setter parameter.
                return string.Format("id({0}) service_id({1}) key({2}) value({3}) is_url({4})", this.id, this.service_id, this.key, this.value, this.is_url);
            }
            #region Factory Method
        
            /// <summary>
            /// Create a new AVCC_service_configurations object.
            /// </summary>
            /// <param name="id">Initial value of the id property.</param>
            /// <param name="service_id">Initial value of the service_id property.</param>
            /// <param name="key">Initial value of the key property.</param>
            /// <param name="value">Initial value of the value property.</param>
            /// <param name="row_version">Initial value of the row_version property.</param>
            public static AVCC_service_configurations CreateAVCC_service_configurations(global::System.Int32 id, global::System.Int32 service_id, global::System.String key, global::System.String value, global::System.Byte[] row_version)
            {
                // Sets id, service_id, key, value and row_version through the setters. key and
                // value go through SetValidValue with the nullable flag false, so the framework's
                // validation does not allow null for either of them, and that check happens at
                // construction rather than at save time.
                AVCC_service_configurations aVCC_service_configurations = new AVCC_service_configurations();
                aVCC_service_configurations.id = id;
                aVCC_service_configurations.service_id = service_id;
                aVCC_service_configurations.key = key;
                aVCC_service_configurations.value = value;
                aVCC_service_configurations.row_version = row_version;
                return aVCC_service_configurations;
            }
            #endregion
            #region Primitive Properties
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Int32 id
            {
                get
                {
                    return _id;
                }
                set
                {
                    // Key property: hooks and change reports run only when the id really changes,
                    // and reassigning the current id does nothing.
                    if (_id != value)
                    {
                        OnidChanging(value);
                        ReportPropertyChanging("id");
                        _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                        ReportPropertyChanged("id");
                        OnidChanged();
                    }
                }
            }
            /// <summary>
            /// Backing fields for service_id, key, value and is_url are grouped here with _id
            /// rather than placed after their properties; their position has no effect on behavior.
            /// </summary>
            private global::System.Int32 _id;
            private global::System.Int32 _service_id;
            private global::System.String _key;
            private global::System.String _value;
            private global::System.Nullable<global::System.Boolean> _is_url;
            partial void OnidChanging(global::System.Int32 value);
            partial void OnidChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Int32 service_id
            {
                get
                {
                    return _service_id;
                }
                set
                {
                    // service_id is a plain integer column, and no navigation property in this
                    // class links it to another entity.
                    Onservice_idChanging(value);
                    ReportPropertyChanging("service_id");
                    _service_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("service_id");
                    Onservice_idChanged();
                }
            }
            partial void Onservice_idChanging(global::System.Int32 value);
            partial void Onservice_idChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.String key
            {
                get
                {
                    return _key;
                }
                set
                {
                    OnkeyChanging(value);
                    ReportPropertyChanging("key");
                    // The false flag means the framework's validation does not allow null for key,
                    // matching IsNullable=false in the attribute above.
                    _key = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("key");
                    OnkeyChanged();
                }
            }
            partial void OnkeyChanging(global::System.String value);
            partial void OnkeyChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.String value
            {
                get
                {
                    return _value;
                }
                set
                {
                    // Inside this setter, the identifier value means the implicit setter
                    // parameter, not the property of the same name. OnvalueChanging and the
                    // assignment below therefore receive the incoming string; the property itself
                    // would only be reached as this.value.
                    OnvalueChanging(value);
                    ReportPropertyChanging("value");
                    // The false flag keeps null out of value, as it does for key.
                    _value = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("value");
                    OnvalueChanged();
                }
            }
            partial void OnvalueChanging(global::System.String value);
            partial void OnvalueChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Nullable<global::System.Boolean> is_url
            {
                get
                {
                    return _is_url;
                }
                set
                {
                    // is_url is Nullable<bool>, so true, false and null are three separate stored
                    // states; the factory leaves it null.
                    Onis_urlChanging(value);
                    ReportPropertyChanging("is_url");
                    _is_url = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("is_url");
                    Onis_urlChanged();
                }
            }
            partial void Onis_urlChanging(global::System.Nullable<global::System.Boolean> value);
            partial void Onis_urlChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Byte[] row_version
            {
                get
                {
                    // Binary column read through StructuralObject.GetValidValue rather than
                    // straight from the field; row_version is not part of ToString.
                    return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(_row_version);
                }
                set
                {
                    Onrow_versionChanging(value);
                    ReportPropertyChanging("row_version");
                    _row_version = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("row_version");
                    Onrow_versionChanged();
                }
            }
            private global::System.Byte[] _row_version;
            partial void Onrow_versionChanging(global::System.Byte[] value);
            partial void Onrow_versionChanged();

            #endregion
        }

    #endregion
}

#pragma warning restore 1591
