/*
 * Holds one virtual machine's id and its enabled, health and operation status codes as settable
 * properties, and formats them on one line for logging.
 */
namespace LANRITOR.NetworkTools.WSMan {
    using System;

    public class VmComputerSystem {
        public Guid MachineGuid { get; set; }
        public Int32 EnabledState { get; set; }
        public Int32 HealthState { get; set; }
        public Int32 OperationStatus { get; set; }
        /// <summary>
        /// The status codes are printed as raw integers, with no mapping to names.
        /// </summary>
        public override string ToString() {
            return string.Format("MachineGuid({0}) EnabledState({1}) HealthState({2}) OperationStatus({3}) ", 
                MachineGuid, EnabledState, HealthState, OperationStatus);
        }
    } // class VmComputerSystem
}
