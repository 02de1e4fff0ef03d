/*
 * Static helpers for the Windows service management code, with no shared state. String converters
 * turn the text fields of WMI Win32_Service rows (state, status, service type, start mode) into
 * entity enums, falling back to a fixed value on unknown text. Further helpers set the delayed
 * automatic start flag, validate account credentials and grant the service log-on right.
 * GetServiceStartupType combines the WMI start mode with the DelayedAutostart registry value, read
 * under the Services key it is handed.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Security.Principal;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Xml.Serialization;
using System.DirectoryServices.AccountManagement;
using LANRITOR.ManagementTools.Server.Common;
using LANRITOR.ManagementTools.Entities;
using ServiceType = LANRITOR.ManagementTools.Entities.ServiceType;

namespace LANRITOR.ManagementTools.Server.WindowsServices
{
    public static class MyExtensions
    {
        // Extension method must be defined in a non-generic static class
        public static ServiceState ToServiceStatus(this ServiceControllerStatus status)
        {
            // This is a plain numeric cast with no mapping, so it relies on ServiceState using the
            // same numeric values as ServiceControllerStatus.
            return (ServiceState)status;
        }

        /// <summary>
        /// Both bounds are inclusive: 5.InRange(1, 5) is true and 6.InRange(1, 5) is false.
        /// </summary>
        public static bool InRange(this int value, int inclusiveMinValue, int inclusiveMaxValue)
        {
            return ((value <= inclusiveMaxValue) && (value >= inclusiveMinValue));
        }
    }

    public class Tools
    {
        /// <summary>
        /// Any text not listed, including null, leaves ServiceState.Unknown.
        /// </summary>
        public static ServiceState GetServiceState( string serviceState )
        {
            ServiceState state = ServiceState.Unknown;
            switch ( serviceState ) {
                case "Stopped":
                    state = ServiceState.Stopped;
                    break;
                case "Start Pending":
                    state = ServiceState.StartPending;
                    break;
                case "Stop Pending":
                    state = ServiceState.StopPending;
                    break;
                case "Running":
                    state = ServiceState.Running;
                    break;
                case "Continue Pending":
                    state = ServiceState.ContinuePending;
                    break;
                case "Pause Pending":
                    state = ServiceState.PausePending;
                    break;
                case "Paused":
                    state = ServiceState.Paused;
                    break;
            }
            return state;
        }

        /// <summary>
        /// Unlisted text leaves ServiceStatus.Unknown. "Pred Fail" is the one entry whose text
        /// differs from its enum name by more than spacing.
        /// </summary>
        public static ServiceStatus GetServiceStatus( string serviceStatus )
        {
            ServiceStatus status = ServiceStatus.Unknown;
            switch ( serviceStatus ) {
                case "Degraded":
                    status = ServiceStatus.Degraded;
                    break;
                case "Error":
                    status = ServiceStatus.Error;
                    break;
                case "OK":
                    status = ServiceStatus.OK;
                    break;
                case "Pred Fail":
                    status = ServiceStatus.PredictionFailed;
                    break;
                case "Service":
                    status = ServiceStatus.Service;
                    break;
                case "Starting":
                    status = ServiceStatus.Starting;
                    break;
                case "Stopping":
                    status = ServiceStatus.Stopping;
                    break;
            }
            return status;
        }

        /// <summary>
        /// Unlisted text falls back to Win32ShareProcess, the same value that "Share Process"
        /// gives.
        /// </summary>
        public static ServiceType GetServiceType( string serviceType )
        {
            ServiceType type = ServiceType.Win32ShareProcess;
            switch ( serviceType ) {
                case "Kernel Driver":
                    type = ServiceType.KernelDriver;
                    break;
                case "File System Driver":
                    type = ServiceType.FileSystemDriver;
                    break;
                case "Adapter":
                    type = ServiceType.Adapter;
                    break;
                case "Recognizer Driver":
                    type = ServiceType.RecognizerDriver;
                    break;
                case "Own Process":
                    type = ServiceType.Win32OwnProcess;
                    break;
                case "Share Process":
                    type = ServiceType.Win32ShareProcess;
                    break;
                case "Interactive Process":
                    type = ServiceType.InteractiveProcess;
                    break;
            }

            return type;
        }

        /// <summary>
        /// The start-mode text sets the base value, and unlisted text gives Automatic. If the
        /// service's DelayedAutostart registry value equals 1, it then replaces that result with
        /// AutomaticDelayedStart, whatever the text was. Example: "Auto" with DelayedAutostart = 1
        /// gives AutomaticDelayedStart, and "Auto" with the value absent stays Automatic.
        /// </summary>
        public static ServiceStartupType GetServiceStartupType( RegistryKey servicesKey, string serviceName, string startupType )
        {
            ServiceStartupType type = ServiceStartupType.Automatic;
            switch (startupType) {
                case "Boot":
                    type = ServiceStartupType.Boot;
                    break;                    
                case "System":
                    type = ServiceStartupType.System;
                    break;
                case "Auto":
                    type = ServiceStartupType.Automatic;
                    break;
                case "Manual":
                    type = ServiceStartupType.Manual;
                    break;
                case "Disabled":
                    type = ServiceStartupType.Disabled;
                    break;
            }

            // Any failure here is swallowed and keeps the type taken from the text, for example a
            // missing service subkey (OpenSubKey returns null, so GetValue throws) or a value that
            // is not an int.
            try {
                using ( RegistryKey serviceKey = servicesKey.OpenSubKey( serviceName, false ) ) {
                    object regValue = serviceKey.GetValue( "DelayedAutostart" );
                    if ( ( regValue != null ) && ( ( int )regValue == 1 ) ) {
                        type = ServiceStartupType.AutomaticDelayedStart;
                    }
                }
            } catch ( Exception ) { }

            return type;
        }

        /// <summary>
        /// Returns 0 on success, or else the Win32 error code recorded after ChangeServiceConfig2
        /// fails. If the controller's handle is zero, it returns 0 without making the call.
        /// </summary>
        public static int SetDelayedAutoStart( string serviceName, bool status )
        {
            int result = 0;
            using ( System.ServiceProcess.ServiceController controller =
                    new System.ServiceProcess.ServiceController( serviceName ) ) {
            IntPtr serviceHandle = controller.ServiceHandle.DangerousGetHandle();

            if ( serviceHandle != IntPtr.Zero ) {
                LANRITOR.ManagementTools.Server.Common.Win32.SERVICE_DELAYED_AUTO_START_INFO info =
                    new LANRITOR.ManagementTools.Server.Common.Win32.SERVICE_DELAYED_AUTO_START_INFO();
                info.fDelayedAutostart = status;
                // The structure is copied into unmanaged memory because ChangeServiceConfig2 takes
                // a pointer to it, and the buffer is freed after the call.
                IntPtr infoPtr = Marshal.AllocHGlobal( Marshal.SizeOf(
                    typeof( LANRITOR.ManagementTools.Server.Common.Win32.SERVICE_DELAYED_AUTO_START_INFO ) ) );
                Marshal.StructureToPtr( info, infoPtr, true );
                if ( !LANRITOR.ManagementTools.Server.Common.Win32.ChangeServiceConfig2( serviceHandle, 3, infoPtr ) ) {
                    result = Marshal.GetLastWin32Error();
                }
                Marshal.FreeHGlobal( infoPtr );
            }
            }

            return result;
        }

        /// <summary>
        /// Text before the first backslash names the domain and text after it names the user.
        /// Without a backslash the domain is ".", and the local machine's accounts are checked.
        /// Example: "DOMAIN\svc" checks svc against the DOMAIN domain, while ".\svc" and "svc" both
        /// check svc on this machine.
        /// </summary>
        public static bool ValidateAccount( string username, string password )
        {
            string domain = username.Contains( "\\" ) ? username.Substring( 0, username.IndexOf( "\\" ) ) : ".";
            username = username.Contains( "\\" ) ? username.Substring( username.IndexOf( "\\" ) + "\\".Length ) : username;

            using ( PrincipalContext pc = domain == "." ? new PrincipalContext( ContextType.Machine ) : new PrincipalContext( ContextType.Domain, domain ) ) {
                return pc.ValidateCredentials( username, password );
            }
        }

        /// <summary>
        /// Grants SeServiceLogonRight and then removes SeDenyServiceLogonRight through LsaWrapper.
        /// The result starts as success. A failure in either step records its own error key and
        /// sets newRightGranted to false, even when the grant went through and only the removal
        /// failed.
        /// </summary>
        public static OperationResult AddServiceLogonRight( string account, out bool newRightGranted )
        {
            OperationResult result = new OperationResult(){ Succeeded = true };
            newRightGranted = true;

            // Every ".\" is removed, so ".\svc" is passed on as "svc".
            account = account.Replace( ".\\", "" );

            try {
                LsaWrapper wrapper = new LsaWrapper();
                wrapper.AddPrivileges( account, "SeServiceLogonRight" );
                try {
                    wrapper.RemovePrivileges( account, "SeDenyServiceLogonRight" );
                } catch ( Exception exDenyRight ) {
                    newRightGranted = false;
                    result.SetError( "ErrorRemovingSeDenyServiceLogonRight", exDenyRight );
                }
            } catch ( Exception ex ) {
                newRightGranted = false;
                result.SetError( "ErrorGrantingSeServiceLogonRight", ex );
            }

            return result;
        }
    }
}
