/*
 * Names the string keys used when recording statistics: one instrumented section, four stat names
 * and three dimension keys. All are const, so their values are compiled into the code that uses
 * them.
 */
namespace LANRITOR.Common.StatConstants
{
    public class InstrumentedSection
    {
        public const string communication = "communication";
    }
    public class StatName
    {
        public const string package_size = "package_size";
        public const string package_deserialization = "package_deserialization";
        public const string package_deserialized_data_processing = "package_deserialized_data_processing";
        public const string package_total_processing_duration = "package_total_processing_duration";
    }
    public class Dimension
    {
        public const string var_name = "var_name";
        public const string agent_guid = "agent_guid";
        public const string package_type = "package_type";
    }
}
