/*
 * Carries the size, path, type, format and sector layout of one virtual disk, keyed by
 * MachineGuid, and renders them as text through ToString.
 */
namespace LANRITOR.NetworkTools.WSMan {
    using System;
    using System.Linq;
    using System.Text;

    public class VmDiskInfo {
        public Guid MachineGuid { get; set; }
        public UInt64 FileSize { get; set; }
        public UInt64 MaxInternalSize { get; set; }
        public String Path { get; set; }
        public Int32 Type { get; set; }
        public UInt16 Format { get; set; }
        public UInt32 BlockSize { get; set; }
        public UInt32 LogicalSectorSize { get; set; }
        public UInt32 PhysicalSectorSize { get; set; }
        public Guid VirtualDiskId { get; set; }
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            // The first segment uses Append, not AppendLine, so the tab-led line that follows
            // (VirtualDiskId or Path) continues on the same text line as the sizes.
            sb.Append(string.Format("MachineGuid({0}) FileSize({1}) MaxInternalSize({2}) Type({3})",
                MachineGuid, FileSize, MaxInternalSize, Type));
            // Format, block size and both sector sizes are printed only when VirtualDiskId differs
            // from Guid.Empty; otherwise the output holds only sizes, type and path.
            if (!VirtualDiskId.Equals(Guid.Empty)) {
                sb.AppendLine(string.Format("\tVirtualDiskId({0}) Format({1}) ",
                    VirtualDiskId, Format));
                sb.AppendLine(string.Format("\tBlockSize({0}) LogicalSectorSize({1}) PhysicalSectorSize({2})",
                    BlockSize, LogicalSectorSize, PhysicalSectorSize));
            }
            sb.AppendLine(string.Format("\tPath({0})",
                    Path));
            return sb.ToString();
        }
    } // class VmDiskInfo
}
