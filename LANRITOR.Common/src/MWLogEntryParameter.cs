/*
 * Holds one named value attached to a log entry, plus the static check that
 * MWLogEntry.AddParameter runs before accepting it.
 */
using System;

namespace LANRITOR.Common
{
    [Serializable]
    public class MWLogEntryParameter
    {
        /// <summary>
        /// Throws a plain Exception when ID is null or empty or Value is null. A null parameter
        /// fails with NullReferenceException on the first property read.
        /// </summary>
        public static void ValidateMWLogEntryParameter(MWLogEntryParameter parameter)
        {
            if (string.IsNullOrEmpty(parameter.ID))
            {
                throw new Exception("The MWLogEntryParameter ID field cannot be null or an empty string.");
            }
            if (parameter.Value == null)
            {
                throw new Exception("The MWLogEntryParameter Value field for '" + parameter.ID + "' is null. This is not supported.");
            }
        }

        string id;

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        object value;

        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public MWLogEntryParameter(string id, object value)
        {
            this.id = id;
            this.value = value;
        }

        /// <summary>
        /// Leaves both fields null, so the instance fails validation until ID and Value are set.
        /// </summary>
        public MWLogEntryParameter()
        {
        }
    }
}
