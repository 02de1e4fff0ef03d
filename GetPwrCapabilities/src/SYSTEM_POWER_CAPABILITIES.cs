/*
 * Mirrors the native power-capabilities layout so the P/Invoke marshaller fills it field by field
 * in declaration order. Each flag is forced to a one-byte boolean, matching the native BOOLEAN,
 * and fixed-size arrays are copied inline at their exact lengths. Wake fields reuse the
 * power-state enum.
 */
using System;
using System.Runtime.InteropServices;

namespace LANRITOR.GetPwrCapabilities.Console
{
    /// <summary>
    /// Two 32-bit values; three of these sit inline near the end of the capabilities struct.
    /// </summary>
    public struct BATTERY_REPORTING_SCALE
    {
        public UInt32 Granularity;
        public UInt32 Capacity;
    }
    public struct SYSTEM_POWER_CAPABILITIES
    {
        /// <summary>
        /// Without I1, bool marshals as a four-byte Win32 BOOL and every later field would shift.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]// 1 byte
        public Boolean PowerButtonPresent;

        [MarshalAs(UnmanagedType.I1)]
        public Boolean SleepButtonPresent;

        [MarshalAs(UnmanagedType.I1)]// BYTE 1 byte
        public bool LidPresent;

        [MarshalAs(UnmanagedType.I1)]// 1 byte
        public Boolean SystemS1;

        [MarshalAs(UnmanagedType.I1)]
        public Boolean SystemS2;

        [MarshalAs(UnmanagedType.I1)]
        public Boolean SystemS3;

        [MarshalAs(UnmanagedType.I1)]
        public Boolean SystemS4;

        [MarshalAs(UnmanagedType.I1)]
        public Boolean SystemS5;


        [MarshalAs(UnmanagedType.I1)]
        public Boolean HiberFilePresent;

        [MarshalAs(UnmanagedType.I1)]
        public Boolean FullWake;

        [MarshalAs(UnmanagedType.I1)]
        public Boolean VideoDimPresent;


        [MarshalAs(UnmanagedType.I1)]
        public Boolean ApmPresent;

        [MarshalAs(UnmanagedType.I1)]
        public Boolean UpsPresent;

        [MarshalAs(UnmanagedType.I1)]
        public Boolean ThermalControl;


        [MarshalAs(UnmanagedType.I1)]
        public Boolean ProcessorThrottle;
        /// <summary>
        /// Plain bytes need no attribute since they are already one byte wide.
        /// </summary>
        public byte ProcessorMinThrottle;
        public byte ProcessorMaxThrottle;
        [MarshalAs(UnmanagedType.I1)]
        public Boolean FastSystemS4;
        /// <summary>
        /// SizeConst must equal the native length; the marshaller copies exactly three bytes
        /// inline, not a pointer.
        /// </summary>
        [MarshalAs(

            UnmanagedType.ByValArray,
            SizeConst = 3)]
        public byte[] spare2;            // BYTE[3]

            [MarshalAs(UnmanagedType.I1)]
        public Boolean DiskSpinDown;
        [MarshalAs(
            UnmanagedType.ByValArray, SizeConst = 8)]

        public byte[] spare3;

        [MarshalAs(UnmanagedType.I1)]
        public Boolean SystemBatteriesPresent;

        [MarshalAs(UnmanagedType.I1)]
        public Boolean BatteriesAreShortTerm;
        /// <summary>
        /// Three inline pairs of UInt32 values, eight bytes each.
        /// </summary>
        [MarshalAs(
            UnmanagedType.ByValArray, SizeConst = 3)]
        public BATTERY_REPORTING_SCALE[] BatteryScale;

        public SYSTEM_POWER_STATE AcOnLineWake;
        public SYSTEM_POWER_STATE SoftLidWake;
        public SYSTEM_POWER_STATE RtcWake;
        public SYSTEM_POWER_STATE MinDeviceWakeState;
        public SYSTEM_POWER_STATE DefaultLowLatencyWake;


    }
    /// <summary>
    /// Backed by int so each wake field takes four bytes, like the native enum.
    /// </summary>
    public enum SYSTEM_POWER_STATE : int
    {


        PowerSystemUnspecified = 0,
        PowerSystemWorking = 1,
        PowerSystemSleeping1 = 2,
        PowerSystemSleeping2 = 3,
        PowerSystemSleeping3 = 4,
        PowerSystemHibernate = 5,
        PowerSystemShutdown = 6,
        PowerSystemMaximum = 7
    }
}
