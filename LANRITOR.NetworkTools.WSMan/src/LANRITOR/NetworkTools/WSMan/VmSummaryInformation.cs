/*
 * Collects a summary snapshot of one virtual machine and renders it as a text block: name, guest
 * OS, state codes, processor count, creation time, uptime and memory figures.
 */
namespace LANRITOR.NetworkTools.WSMan {
    using System;
    using System.Text;

    public class VmSummaryInformation {
        public Guid MachineGuid { get; set; }
        public String MachineName { get; set; }
        public String GuestOperatingSystem { get; set; }
        public Int32 EnabledState { get; set; }
        public Int32 HealthState { get; set; }
        public Int32 OperationStatus { get; set; }
        public Int32 NumberOfProcessors { get; set; }
        public DateTime CreationTime { get; set; }
        /// <summary>
        /// Uptime and MemoryUsage are unsigned 64-bit, while MemoryAvailable and
        /// AvailableMemoryBuffer are signed 32-bit, so arithmetic mixing them needs explicit
        /// conversion.
        /// </summary>
        public UInt64 Uptime { get; set; }
        public Int32 MemoryAvailable { get; set; }
        public UInt64 MemoryUsage { get; set; }
        public Int32 AvailableMemoryBuffer { get; set; }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            // The leading empty line makes the three detail lines start on their own line when the
            // result is concatenated after other text.
            sb.AppendLine("");
            sb.AppendLine(String.Format("MachineGuid({0}) MachineName({1}) EnabledState({2}) HealthState({3}) OperationStatus({4}) ",
                MachineGuid, MachineName, EnabledState, HealthState, OperationStatus));
            sb.AppendLine(String.Format(
                "  GuestOperatingSystem({0}) NumberOfProcessors({1}) CreationTime({2}) Uptime({3})",
                GuestOperatingSystem, NumberOfProcessors, CreationTime, Uptime));
            sb.AppendLine(String.Format(
                "  MemoryAvailable({0}) MemoryUsage({1}) AvailableMemoryBuffer({2})",
                MemoryAvailable, MemoryUsage, AvailableMemoryBuffer));
            return sb.ToString();
        }
    } // class VmSummaryInformation
}
