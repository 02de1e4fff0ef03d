using System;
using System.Text;

namespace LANRITOR.Common
{
    /// <summary>
    /// Represents an error entry
    /// </summary>
    /// <returns>
    /// An error entry.
    /// </returns>
    [Serializable]
    public class OMLogEntry : MWLogEntry
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the OMLogEntry class
        /// </summary>
        /// <param name="errorCode">The error code <see cref="MWErrorCode"/></param>
        /// <param name="details">The friendly description of the error</param>
        public OMLogEntry(MWErrorCode errorCode, string details) 
            : base(errorCode, details)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OMLogEntry class with a device ID set
        /// </summary>
        /// <param name="errorCode">The error code</param>
        /// <param name="details">The details</param>
        /// <param name="deviceID">The device ID</param>
        public OMLogEntry(MWErrorCode errorCode, string details, int deviceID)
            : this(errorCode, details)
        {
            // Runs after the two-argument constructor, so the base entry exists before the device
            // ID is stored.
            this.deviceID = deviceID;
        }
        #endregion

        /// <summary>
        /// Leaves DeviceID null, so ToString prints only the base text.
        /// </summary>
        public OMLogEntry() : this(MWErrorCode.E10006, "")
        {
        }

        #region Properties

        /// <summary>
        /// Null means no device is linked; zero counts as a set ID and is printed.
        /// </summary>
        private int? deviceID;

        /// <summary>
        /// Gets or sets the device ID associated with this error
        /// </summary>
        public int? DeviceID
        {
            get { return this.deviceID;
            }
            set { this.deviceID = value;
            }
        }

        #endregion
        /// <summary>
        /// Returns a string representation of the error
        /// </summary>
        /// <returns>A string representation of the error</returns>
        public override string ToString()
        {
            StringBuilder output = new StringBuilder(string.Empty);
            // For ID 42 the output is "DeviceID: 42", a new line, then the base error text.
            if (this.deviceID.HasValue)
            {
                output.Append("DeviceID: ");
                output.Append(DeviceID.Value.ToString());
                output.Append(Environment.NewLine);
            }

            output.Append(base.ToString());
            return output.ToString();
        }
    }
}
