namespace Midalin.MW.OM.DataAccess.UpdateServices.Wua {
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [EdmComplexTypeAttribute(NamespaceName="WuaDataModel", Name="Mwus_GetFragmentXmlForUpdates_Result")]
    public class Mwus_GetFragmentXmlForUpdates_Result : ComplexObject {
        /// <summary>
        /// Create a new Mwus_GetFragmentXmlForUpdates_Result object.
        /// </summary>
        /// <param name="revisionID">Initial value of the RevisionID property.</param>
        public static Mwus_GetFragmentXmlForUpdates_Result CreateMwus_GetFragmentXmlForUpdates_Result(int revisionID) {
            Mwus_GetFragmentXmlForUpdates_Result mwus_GetFragmentXmlForUpdates_Result = new Mwus_GetFragmentXmlForUpdates_Result();
            mwus_GetFragmentXmlForUpdates_Result.RevisionID = revisionID;
            return mwus_GetFragmentXmlForUpdates_Result;
        }
        /// <summary>
        /// There are no comments for Property RevisionID in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int RevisionID {
            get {
                return _RevisionID;
            }
            set {
                ReportPropertyChanging("RevisionID");
                _RevisionID = StructuralObject.SetValidValue(value, "RevisionID");
                ReportPropertyChanged("RevisionID");
            }
        }
        private int _RevisionID;
        /// <summary>
        /// There are no comments for Property XmlFragment in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Byte[] XmlFragment {
            get {
                return StructuralObject.GetValidValue(_XmlFragment);
            }
            set {
                ReportPropertyChanging("XmlFragment");
                _XmlFragment = StructuralObject.SetValidValue(value, true, "XmlFragment");
                ReportPropertyChanged("XmlFragment");
            }
        }
        private global::System.Byte[] _XmlFragment;
    }
}
