using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Event Tests
    /// </summary>
    public class SdkEventTests
    {
        /// <summary>
        /// Sample Plugin Guid
        /// </summary>
        public static readonly Guid SamplePluginGuid = new Guid("6746a938-92f6-4402-8c75-a47d39bbebe7");

        /// <summary>
        /// Sample Table Name
        /// </summary>
        public const string SampleTableName = "UserTable";

        /// <summary>
        /// Sample First Column Name
        /// </summary>
        public const string SampleFirstColumnName = "FirstName";

        /// <summary>
        /// Sample Second Column Name
        /// </summary>
        public const string SampleSecondColumnName = "LastName";

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkEventTests()
        {

        }
    }
}
