using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Midalin.MW.OM.DataAccess.UpdateServices.Dss
{
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName="DssDataModel", Name="MwusCategory")]
    public class MwusCategory : EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new MwusCategory object.
        /// </summary>
        /// <param name="mwusCategoryGuid">Initial value of the MwusCategoryGuid property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        public static MwusCategory CreateMwusCategory(global::System.Guid mwusCategoryGuid, global::System.String name)
        {
            MwusCategory mwusCategory = new MwusCategory();
            mwusCategory.MwusCategoryGuid = mwusCategoryGuid;
            mwusCategory.Name = name;
            return mwusCategory;
        }
        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid MwusCategoryGuid
        {
            get
            {
                return _MwusCategoryGuid;
            }
            set
            {
                if (_MwusCategoryGuid != value)
                {
                    ReportPropertyChanging("MwusCategoryGuid");
                    _MwusCategoryGuid = StructuralObject.SetValidValue(value, "MwusCategoryGuid");
                    ReportPropertyChanged("MwusCategoryGuid");
                }
            }
        }
        private global::System.Guid _MwusCategoryGuid;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false, "Name");
                ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
        #endregion
    }
    
    #endregion
    
}
