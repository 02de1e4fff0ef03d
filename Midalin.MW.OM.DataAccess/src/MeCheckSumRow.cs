using System;

namespace Midalin.MW.OM.DataAccess
{
    /// <summary>
    /// This class is the equivalent of the vwMeCheckSumRow used by replication. See the SQL Server CREATE VIEW statement
    /// 'vwMeCheckSumRow' in 'WM Database Schema.sql' to see the '= BINARY_CHECKSUM(managedElementGuid, managedElementAttributeTypeGuid)' expression.
    /// The view and this class are used to determine consistency between MWData and MWData_ReplicationPublisher.
    /// </summary>

    public class MeCheckSumRow : IComparable
    {
        /// <summary>
        /// The byte arrays are kept in step with the Guids only through the property setters. A row
        /// whose Guid was never set has null bytes, and comparing it throws.
        /// </summary>
        protected byte[] managedElementGuidBytes;
        private Guid managedElementGuid;

        protected byte[] managedElementAttributeTypeGuidBytes;
        private Guid managedElementAttributeTypeGuid;

        // Following fields are not used in the sorting code, but are in MWData_Replication and filled in by MESNMP.GetMeCheckSumRows().
        // Some of them are DateTime and there is no need to convert them to byte[] just for a manual sort.
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        DateTime dateCreated;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        DateTime dataDateCreated;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        DateTime dateModified;

        public Guid ManagedElementGuid
        {
            get { return managedElementGuid; }
            set
            {
                managedElementGuid = value;
                managedElementGuidBytes = value.ToByteArray();
            }
        }

        public Guid ManagedElementAttributeTypeGuid
        {
            get { return managedElementAttributeTypeGuid; }

            set
            {
                managedElementAttributeTypeGuid = value;
                managedElementAttributeTypeGuidBytes = value.ToByteArray();
            }
        }

        public DateTime DateCreated { get { return dateCreated; } set { dateCreated = value; } }

        public DateTime DataDateCreated { get { return dataDateCreated; } set { dataDateCreated = value; } }

        public DateTime DateModified { get { return dateModified; } set { dateModified = value; } }

        //Reference: https://msdn.microsoft.com/de-de/library/system.icomparable
        public int CompareTo(object y)
        {

            // Throws InvalidCastException for an argument of any other type. A null argument fails
            // when its fields are read.
            MeCheckSumRow rhs = (MeCheckSumRow)y;

            // Rows are ordered by ManagedElementGuid first, and ManagedElementAttributeTypeGuid
            // only breaks ties.
            int result = CompareUsingSqlServerOrder(this.managedElementGuidBytes, rhs.managedElementGuidBytes);

            return result != 0
                        ? result
                        : CompareUsingSqlServerOrder(this.managedElementAttributeTypeGuidBytes, rhs.managedElementAttributeTypeGuidBytes);
        }

        // These values were figured out experimentally, could not find a documented way how SqlServer compares with GUIDs.
        static readonly int[] importance = new int[] { 10, 11, 12, 13, 14, 15, 8, 9, 6, 7, 4, 5, 0, 1, 2, 3 };

        /// <summary>
        /// Each byte is compared as an unsigned value. The first byte that differs, taken in
        /// importance order, decides the result.
        /// </summary>
        int CompareUsingSqlServerOrder(byte[] x, byte[] y)
        {
            for (int i = 0; i < importance.Length; i++)
            {
                int j = importance[i];

                int result = x[j].CompareTo(y[j]);
                if (result != 0)
                    return result;
            }

            return 0;
        }
    }
}
