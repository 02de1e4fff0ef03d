/*
 * Entity Framework entity for one row keyed by an integer id, holding a required url string and a
 * row_version byte array. The static factory sets all three columns, so a newly created object has
 * no unset column. Each setter calls the partial Changing hook, reports the change to the tracker,
 * stores the value through StructuralObject.SetValidValue, reports again and calls the partial
 * Changed hook. The id setter skips all of that when the value is unchanged.
 */
#pragma warning disable 1591

namespace Midalin.MW.OM.DataAccess.Antivirus
{
    #region Entities

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Serializable()]
        [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.DataAccess.Antivirus", Name="AVCC_time_servers")]
        [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
        public partial class AVCC_time_servers : global::System.Data.Objects.DataClasses.EntityObject
        {
            #region Factory Method
        
            /// <summary>
            /// Create a new AVCC_time_servers object.
            /// </summary>
            /// <param name="id">Initial value of the id property.</param>
            /// <param name="url">Initial value of the url property.</param>
            /// <param name="row_version">Initial value of the row_version property.</param>
            public static AVCC_time_servers CreateAVCC_time_servers(global::System.Int32 id, global::System.String url, global::System.Byte[] row_version)
            {
                // Every column of this entity is non-nullable and all three are passed in, so the
                // returned object is complete but detached; it joins a context only when the
                // caller adds it.
                AVCC_time_servers aVCC_time_servers = new AVCC_time_servers();
                aVCC_time_servers.id = id;
                aVCC_time_servers.url = url;
                aVCC_time_servers.row_version = row_version;
                return aVCC_time_servers;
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
                    // Key guard: only a real change to id raises the hooks and change reports,
                    // since the change tracker refuses key edits on an attached entity.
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
            private global::System.Int32 _id;
            partial void OnidChanging(global::System.Int32 value);
            partial void OnidChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.String url
            {
                get
                {
                    return _url;
                }
                set
                {
                    OnurlChanging(value);
                    ReportPropertyChanging("url");
                    // The false flag makes the framework refuse null for url. The text itself is
                    // not checked as a URL, so any non-null string is stored.
                    _url = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("url");
                    OnurlChanged();
                }
            }
            private global::System.String _url;
            partial void OnurlChanging(global::System.String value);
            partial void OnurlChanged();
        
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public global::System.Byte[] row_version
            {
                get
                {
                    // Binary column returned through StructuralObject.GetValidValue, the framework
                    // accessor for byte-array properties, rather than straight from the field.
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
