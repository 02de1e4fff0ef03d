using System;
using LANRITOR.Common;

namespace LANRITOR.DataAccess.Sql.Sdk
{
    /// <summary>
    /// Property references for the SdkElement table.
    /// </summary>
    public static class SdkElementTable
    {
        public const string SdkElementGuid = "SdkElementGuid";
        public const string DeviceGuid = "DeviceGuid";
        public const string SdkElementTypeID = "SdkElementTypeID";
        public const string DateCreated = "SdkElementDateCreated";

        /// <summary>
        /// Ordinals must match the column order of FieldCount values supplied to bulk copy; an
        /// unknown name returns -1.
        /// </summary>
        public static int GetOrdinalForSqlBulkCopy(String columnName)
        {
            switch(columnName)
            {
                case(SdkElementGuid): return 0;
                case(DeviceGuid): return 1;
                case(SdkElementTypeID): return 2;
                case(DateCreated): return 3;
                default: { return -1; }
            }
        }

        /// <summary>
        /// Inverse of GetOrdinalForSqlBulkCopy: the ordinal selects the specification property, so
        /// both switches must keep the same numbering. Any ordinal outside 0..3 yields null rather
        /// than throwing.
        /// </summary>
        public static Object GetValueForSdkBulkCopy(SdkElementSpecification sdkElementSpecification, int ordinalColumnLocation)
        {
            switch (ordinalColumnLocation)
            {

                case 0: return sdkElementSpecification.SdkElementGuid;
                case 1: return sdkElementSpecification.DeviceGuid;
                case 2: return sdkElementSpecification.SdkElementTypeID;
                // The DateCreated column is filled from DateDiscovered.
                case 3: return sdkElementSpecification.DateDiscovered;
                default: { return null; }
            }
        }

        /// <summary>
        /// Must equal the number of ordinals handled above; adding a column means updating all
        /// three members.
        /// </summary>
        public static int FieldCount { get { return 4; } }
    }

    /// <summary>
    /// Exception thrown in case a the
    /// SdkElement already exists.
    /// </summary>
    public class SdkElementSingleInstanceException : ApplicationException
    {
        public SdkElementSingleInstanceException() : base()
        {
        }
    }

    /// <summary>
    /// Exception thrown when a type defined in the
    /// device definition XML files does not exist.
    /// </summary>
    public class SdkElementTypeNotFoundException : ApplicationException
    {
        public SdkElementTypeNotFoundException() : base()
        {
        }
    }

    /// <summary>
    /// Exception thrown when the SdkElement definition
    /// already exists in the table.
    /// </summary>
    public class SdkElementDefinitionAlreadyExists : ApplicationException
    {
        public SdkElementDefinitionAlreadyExists() { }
    }
}
