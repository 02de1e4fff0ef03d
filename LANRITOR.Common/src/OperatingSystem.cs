/*
 * Pairs an operating system family with a full name. Family starts as Unknown and the name as
 * null.
 */
namespace LANRITOR.Common
{
    public class OperatingSystem
    {
        public OperatingSystemFamily Family { get; set; }

        public string FullName { get; set; }

        public OperatingSystem()
        {
            this.Family = OperatingSystemFamily.Unknown;
        }
    }
}
