/*
 * Holds a virtual machine's memory settings as signed 64-bit values keyed by MachineGuid: dynamic
 * memory flag, limit, reservation, virtual quantity and block layout. ToString formats them on one
 * line.
 */
namespace LANRITOR.NetworkTools.WSMan {
    using System;

    public class VmMemory {
        public Guid MachineGuid { get; set; }
        public Boolean DynamicMemoryEnabled { get; set; }
        public Int64 BlockSize { get; set; }
        public Int64 Limit { get; set; }
        public Int64 NumberOfBlocks { get; set; }
        public Int64 Reservation { get; set; }
        public Int64 VirtualQuantity { get; set; }
        /// <summary>
        /// Values are printed as stored, with no unit conversion.
        /// </summary>
        public override string ToString() {
            return string.Format("MachineGuid({0}) DynamicMemoryEnabled({1}) Limit({2}) Reservation({3}) VirtualQuantity({4}) NumberOfBlocks({5}) BlockSize({6})", 
                MachineGuid, DynamicMemoryEnabled, Limit, Reservation, VirtualQuantity, NumberOfBlocks, BlockSize);
        }
    } // class VmMemory
}
