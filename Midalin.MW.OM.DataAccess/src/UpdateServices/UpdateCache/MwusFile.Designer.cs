using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Midalin.MW.OM.DataAccess.UpdateServices.UpdateCache
{
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName="MWUpdateCacheDataModel", Name="MwusFile")]
    public class MwusFile : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new MwusFile object.
        /// </summary>
        /// <param name="mwusFileGuid">Initial value of the MwusFileGuid property.</param>
        /// <param name="fileDigest">Initial value of the FileDigest property.</param>
        /// <param name="fileName">Initial value of the FileName property.</param>
        public static MwusFile CreateMwusFile(global::System.Guid mwusFileGuid, global::System.Byte[] fileDigest, global::System.String fileName)
        {
            MwusFile mwusFile = new MwusFile();
            mwusFile.MwusFileGuid = mwusFileGuid;
            mwusFile.FileDigest = fileDigest;
            mwusFile.FileName = fileName;
            return mwusFile;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid MwusFileGuid
        {
            get
            {
                return _MwusFileGuid;
            }
            set
            {
                if (_MwusFileGuid != value)
                {
                    ReportPropertyChanging("MwusFileGuid");
                    _MwusFileGuid = StructuralObject.SetValidValue(value, "MwusFileGuid");
                    ReportPropertyChanged("MwusFileGuid");
                }
            }
        }
        private global::System.Guid _MwusFileGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Byte[] FileDigest
        {
            get
            {
                return StructuralObject.GetValidValue(_FileDigest);
            }
            set
            {
                ReportPropertyChanging("FileDigest");
                _FileDigest = StructuralObject.SetValidValue(value, false, "FileDigest");
                ReportPropertyChanged("FileDigest");
            }
        }
        private global::System.Byte[] _FileDigest;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                ReportPropertyChanging("FileName");
                _FileName = StructuralObject.SetValidValue(value, false, "FileName");
                ReportPropertyChanged("FileName");
            }
        }
        private global::System.String _FileName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String MUURL
        {
            get
            {
                return _MUURL;
            }
            set
            {
                ReportPropertyChanging("MUURL");
                _MUURL = StructuralObject.SetValidValue(value, true, "MUURL");
                ReportPropertyChanged("MUURL");
            }
        }
        private global::System.String _MUURL;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Byte> CacheStatus
        {
            get
            {
                return _CacheStatus;
            }
            set
            {
                ReportPropertyChanging("CacheStatus");
                _CacheStatus = StructuralObject.SetValidValue(value, "CacheStatus");
                ReportPropertyChanged("CacheStatus");
            }
        }
        private global::System.Nullable<global::System.Byte> _CacheStatus;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Guid> CacheJobGuid
        {
            get
            {
                return _CacheJobGuid;
            }
            set
            {
                ReportPropertyChanging("CacheJobGuid");
                _CacheJobGuid = StructuralObject.SetValidValue(value, "CacheJobGuid");
                ReportPropertyChanged("CacheJobGuid");
            }
        }
        private global::System.Nullable<global::System.Guid> _CacheJobGuid;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String CachePath
        {
            get
            {
                return _CachePath;
            }
            set
            {
                ReportPropertyChanging("CachePath");
                _CachePath = StructuralObject.SetValidValue(value, true, "CachePath");
                ReportPropertyChanged("CachePath");
            }
        }
        private global::System.String _CachePath;
        #endregion
    }

    #endregion
}
