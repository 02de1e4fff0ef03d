/*
 * Defines an Entity Framework entity for a key/value configuration row in the WuaDataModel,
 * serializable as a data contract that keeps object references. Key is the non-null entity key and
 * Value is nullable text. Each setter wraps its assignment in changing and changed notifications
 * so the owning context can track modifications.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Midalin.MW.OM.DataAccess.UpdateServices.Wua {
    [Serializable]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "WuaDataModel", Name = "MwusConfiguration")]
    public class MwusConfiguration : EntityObject {
        /// <summary>
        /// Create a new MwusConfiguration object.
        /// </summary>
        /// <param name="key">Initial value of the Key property.</param>
        public static MwusConfiguration CreateMwusConfiguration(string key) {
            MwusConfiguration mwusConfiguration = new MwusConfiguration();
            // Assigning through the property applies the setter's null check and change reporting.
            mwusConfiguration.Key = key;
            return mwusConfiguration;
        }
        private string _Key;
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public string Key {
            get {
                return _Key;
            }
            set {
                // Equal values return early, so no change is reported for an unchanged key.
                if (_Key != value) {
                    ReportPropertyChanging("Key");
                    // Passing false makes null invalid for the key.
                    _Key = StructuralObject.SetValidValue(value, false, "Key");
                    ReportPropertyChanged("Key");
                }
            }
        }
        private string _Value;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Value {
            get {
                return _Value;
            }
            set {
                // Unlike Key, every assignment reports a change, even one with the same value.
                ReportPropertyChanging("Value");
                _Value = StructuralObject.SetValidValue(value, true, "Value");
                ReportPropertyChanged("Value");
            }
        }
    }
}
