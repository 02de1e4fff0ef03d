/*
 * Drives remote power and boot control of a managed machine by one of two routes: when
 * system.WsMan is set it uses WS-Management CIM objects, otherwise it calls methods on the
 * RemoteControlService. SendRemoteControl hands its arguments to a worker thread running
 * SendRemoteControlEx and polls a shared status field until the worker writes a result or the
 * configured timeout passes. On the WS-Management route the worker sets the boot order, writes the
 * boot settings, sets the boot configuration role and then, unless only boot options were
 * requested, asks for the power change. Boot and power capabilities are fetched once and cached
 * behind a flag, while the power-state and alarm-clock methods query the device on every call.
 * Most failures are logged to AmtDebugForm and returned as FAILED_WEB_CALL or ERROR_GETTING_STATE
 * rather than thrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Exceptions;
using Intel.Manageability.WSManagement;
using ManageabilityStack.Properties;

namespace ManageabilityStack
{
    public class AmtRemoteControl
    {
        //Data type
        private const string POWER = "p";
        private const string CAPABILITIES = "c";
        private const string REMOTE = "r";

        //Test type
        private const string API_TEST = "api";
        private const string REDUCED_API_TEST = "a";

        //Reserved Parameters
        private const string OPT_HOST = "host";
        private const string OPT_PASS = "pass";
        private const string OPT_USER = "user";
        private const string OPT_VERBOSE = "verbose";

        //OSPowerState constants
        private const int Reset = 10;
        private const int PowerUp = 2;
        private const int PowerDown = 8;
        private const int PowerCycleReset = 5;
        /// <summary>
        /// Besides selecting this state, the same value in Command makes SendRemoteControlEx stop
        /// after SetBootConfigRole and skip the power request entirely.
        /// </summary>
        private const int SetBootOptions = 33; // Power command that is not in the boot power commands enumeration

        //Special Command Definitions
        private const int NOP = 0;
        /// <summary>
        /// SpecialCommand values: PXE, hard drive, diagnostics and CD/DVD each select a boot source
        /// instance in Get_req_BootSourceSettingEPR, while ForceHardDriveSafeModeBoot is handled in
        /// Put_BootSettingData by setting UseSafeMode instead.
        /// </summary>
        private const int ForcePxeBoot = 1;
        private const int ForceHardDriveBoot = 2;
        private const int ForceHardDriveSafeModeBoot = 3;
        private const int ForceDiagnosticsBoot = 4;
        private const int ForceCdOrDvdBoot = 5;
        /// <summary>
        /// SendRemoteControlEx compares SpecialCommandParameter with this value; when they are
        /// equal the second ChangeBootOrder call is not made.
        /// </summary>
        private const int IntelOemCommand = 0xC1;

        // Special Command Data Call general
        private const int NO_VALUE = -1;

        //Status code
        private const int PT_STATUS_SUCCESS = 0;
        private const int PT_STATUS_NOT_SUPPORTED = 1;

        // Boot Option Flags
        // Boot Options
        private const int UseSol = 1;

        private const int BootOptionsReservedBits = 1817;

        // Special Command Parameters
        private const int UseIderFloppy = 1;
        private const int ReflashBios = 4;
        private const int BiosSetup = 8;
        private const int BiosPause = 16;
        private const int UseIderCD = 257;
        /// <summary>
        /// Flags tested as bit masks against bootOptions in Put_BootSettingData. For example,
        /// bootOptions 34 (2 + 32) locks the power button and the keyboard and clears the reset
        /// button, sleep button, password bypass, progress event and configuration reset flags.
        /// </summary>
        private const int LockPowerButton = 2;
        private const int LockResetButton = 4;
        private const int LockKeyboard = 32;
        private const int LockSleepButton = 64;
        private const int UserPasswordBypass = 2048;
        private const int ForceProgressEvents = 4096;
        /// <summary>
        /// Verbosity values also live in bootOptions; FirmwareVerbosityScreen equals the sum of the
        /// Quiet and Verbose values, and Put_BootSettingData turns the first matching one into a
        /// FirmwareVerbosity code of 1, 2 or 3, or 0 when none match.
        /// </summary>
        private const int FirmwareVerbositySystemDefault = 0;
        private const int FirmwareVerbosityQuiet = 8192;
        private const int FirmwareVerbosityVerbose = 16384;
        private const int FirmwareVerbosityScreen = 24576;
        private const int ConfigurationDataReset = 32768;

        // Reserved Bits
        private const int SpecialCommandParametersReservedBits = 65248;

        /// <summary>
        /// Supplies the WsMan connection; a non-null WsMan selects the WS-Management route in every
        /// device-facing method, and a null one selects the service route.
        /// </summary>
        private AmtSystem system;
        /// <summary>
        /// Used only when system.WsMan is null, for the service-route calls such as RemoteControl,
        /// GetSystemPowerState and the alarm methods.
        /// </summary>
        private RemoteControlService service;
        /// <summary>
        /// The worker running SendRemoteControlEx; while it is non-null and alive,
        /// SendRemoteControl refuses new requests.
        /// </summary>
        private Thread execThread;
        /// <summary>
        /// Last power state read by GetSystemPowerState or GetSystemPowerStateEx; it starts as
        /// UNKNOWN15 and is left unchanged when a read fails on most paths.
        /// </summary>
        public AmtPowerStates PowerState = AmtPowerStates.UNKNOWN15;
        /// <summary>
        /// Result slot shared between SendRemoteControl and its worker; NOP means no result yet, so
        /// the waiting loop ends as soon as the worker writes any other status.
        /// </summary>
        private AmtCallStatus execThreadReturn = AmtCallStatus.NOP;

        /// <summary>
        /// Set true only after a capability fetch finishes on either route, so a failed fetch
        /// leaves it false and the next getter call fetches again.
        /// </summary>
        private bool GetBootCapabilitiesCacheSet = false;

        /// <summary>
        /// Boot capabilities returned by GetBootCapabilities; on the service route it is built from
        /// capability bit fields, and it can still be null if no fetch has succeeded.
        /// </summary>
        private AMT_BootCapabilities GetBootCapabilitiesCache1 = null;

        /// <summary>
        /// Raw power management capabilities read on the WS-Management route; its
        /// PowerChangeCapabilities list is only used to fill GetBootCapabilitiesCache3, and the
        /// service route never sets it.
        /// </summary>
        private CIM_PowerManagementCapabilities GetBootCapabilitiesCache2 = null;

        /// <summary>
        /// Power capability flags returned by GetPowerManagementCapabilities, filled from the CIM
        /// list on one route and from a reset capability bit field on the other.
        /// </summary>
        private PowerManagementCapabilities GetBootCapabilitiesCache3 = null;

        /// <summary>
        /// Holds both connections without calling the device; nothing is fetched until a method is
        /// called.
        /// </summary>
        public AmtRemoteControl(AmtSystem system, RemoteControlService service)
        {
            this.system = system;
            this.service = service;
        }

        /// <summary>
        /// Drops both references; methods that reach the device dereference system, so they fail
        /// after this call.
        /// </summary>
        public void Dispose()
        {
            system = null;
            service = null;
        }

        //-----------------------------

        public AmtCallStatus SendRemoteControl(byte Command, uint IanaOemNumber, byte SpecialCommand,
            ushort SpecialCommandParameter, ushort BootOptions, ushort OEMparameters)
        {
            // Runs one remote control request on a worker thread and blocks the caller until the
            // worker reports a status or the timeout expires, returning that status or
            // FAILED_WEB_CALL.
            if (execThread != null && execThread.IsAlive)
                return AmtCallStatus.FAILED_WEB_CALL;

            // Boxed into one array because a parameterized thread start takes a single object; the
            // element order and types must match the unboxing casts at the start of
            // SendRemoteControlEx.
            Object[] parameters = {
                Command, IanaOemNumber, SpecialCommand, SpecialCommandParameter, BootOptions,
                OEMparameters
            };

            // Only one request runs per instance at a time. A second call while the worker in
            // execThread is still alive gets FAILED_WEB_CALL at once and starts no thread. execThreadReturn must be reset to
            // NOP before Start, or a result left from the previous call would end the wait
            // immediately.
            execThread = new Thread(SendRemoteControlEx);
            execThreadReturn = AmtCallStatus.NOP;
            execThread.Start(parameters);

            // HttpTimeout counts one-second sleeps: with 30 the loop polls at most 30 times, about
            // 30 seconds, and exits at the first poll after the worker writes a non-NOP status.
            // With 0 the loop body never runs, so unless the worker has already finished the call
            // times out at once.
            int httpTimeout = Settings.Default.HttpTimeout;
            while (httpTimeout-- != 0 && execThreadReturn == AmtCallStatus.NOP)
                Thread.Sleep(1000);
            if (execThreadReturn == AmtCallStatus.NOP)
            {
                // On timeout the worker is interrupted and the caller gets FAILED_WEB_CALL;
                // execThread still refers to that worker, so it keeps blocking new calls until it
                // ends.
                execThread.Interrupt();
                execThreadReturn = AmtCallStatus.FAILED_WEB_CALL;
                return AmtCallStatus.FAILED_WEB_CALL;
            }

            // Clearing the thread reference is what allows the next call. This happens only when the
            // worker finished; after a timeout the next call is refused until the old worker ends.
            execThread = null;
            return execThreadReturn;
        }

        /// <summary>
        /// Worker body for SendRemoteControl: unpacks the six arguments, does all device calls and
        /// stores the outcome in execThreadReturn, which is the only way its result reaches the
        /// caller.
        /// </summary>
        private void SendRemoteControlEx(object po) // Param is parameters object
        {
            var parameters = (Object[]) po;

            // Unboxing needs the exact boxed type, so these casts match the byte, uint and ushort
            // parameters of SendRemoteControl; a mismatch would throw here, before any try block.
            var Command = (byte) parameters[0];
            var IanaOemNumber = (uint) parameters[1];
            var SpecialCommand = (byte) parameters[2];
            var SpecialCommandParameter = (ushort) parameters[3];
            var BootOptions = (ushort) parameters[4];
            var OEMparameters = (ushort) parameters[5];

            // WS-Management route: several CIM calls in sequence instead of the single
            // RemoteControl call used on the service route below.
            if (system.WsMan != null)
            {
                // A Command matching none of the checks below leaves the requested state at 0; for
                // example a PowerDown command yields 8, and Command 33 yields 33.
                byte ClientSelectedPowerState = 0;

                // reset
                if (Command == (int) AmtPowerCommands.Reset)
                    ClientSelectedPowerState = Reset;

                // power ON 
                if (Command == (int) AmtPowerCommands.PowerUp)
                    ClientSelectedPowerState = PowerUp;

                // power OFF
                if (Command == (int) AmtPowerCommands.PowerDown)
                    ClientSelectedPowerState = PowerDown;

                // power Cycle
                if (Command == (int) AmtPowerCommands.PowerCycle)
                    ClientSelectedPowerState = PowerCycleReset;

                // Compared with the raw Command byte, since 33 is not one of the AmtPowerCommands
                // values tested above.
                if (Command == SetBootOptions)
                    ClientSelectedPowerState = SetBootOptions;

                try
                {
                    //>Clean previous ChangeBootOrder
                    CimReference req_BootSourceSettingEPR = null;
                    // The reference stays null when the special command maps to no known boot
                    // source; Invoke_changeBootOrder then sends an empty order, otherwise a
                    // one-element order naming that source. Its result is not checked, and its own
                    // failures are logged inside it and not thrown.
                    Get_req_BootSourceSettingEPR(SpecialCommand, ref req_BootSourceSettingEPR);
                    Invoke_changeBootOrder(req_BootSourceSettingEPR, true);

                    // Boot settings are not written for a power-down request. Any exception from
                    // Put_BootSettingData, including an unsupported option, jumps to the catch
                    // below and skips SetBootConfigRole and the power request.
                    if (ClientSelectedPowerState != PowerDown)
                        Put_BootSettingData(SpecialCommand, OEMparameters, SpecialCommandParameter, BootOptions);

                    // Need to prepare the ChangeBootOrder command to either set the boot order (persistent) or the OneShot boot order
                    if (SpecialCommandParameter != 0 && SpecialCommandParameter != IntelOemCommand)
                        // chassis 0xC1 
                        Invoke_changeBootOrder(req_BootSourceSettingEPR, true);

                    CimReference BootConfigSettingEPR = null;
                    // If the lookup fails the reference stays null and the failure is only logged;
                    // SetBootConfigRole below still runs.
                    Get_BootConfigSettingEPR(ref BootConfigSettingEPR);

                    var bootService = new CIM_BootService(system.WsMan);
                    // Role value 1 is sent for the boot configuration setting, and the status is
                    // cast straight to AmtCallStatus. Writing it here is what lets
                    // SendRemoteControl stop waiting.
                    execThreadReturn = (AmtCallStatus) bootService.SetBootConfigRole(BootConfigSettingEPR, 1,
                        out var SetBootConfigRole_OUTPUT);
                }
                catch (Exception ex_local)
                {
                    // WS-Management and CIM faults get an extra log entry with code, subcode,
                    // detail and reason; every exception then gets a generic entry with its
                    // message and stack trace.
                    if (ex_local is WSManException ex_wsm)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.SendRemoteControlEx WSMAN error",
                            String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                                ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                    if (ex_local is CimException ex_cim)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.SendRemoteControlEx CIM error",
                            String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                                ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.SendRemoteControlEx",
                        String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType());
                    Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);

                    // The failure status is stored before the message box opens, so the waiting
                    // SendRemoteControl sees it at its next poll instead of waiting for the dialog
                    // to be closed.
                    execThreadReturn = AmtCallStatus.FAILED_WEB_CALL;
                    Utils.ErrorMessageBox(null, "SendRemoteControl", execThreadReturn + "\r\n" + ex_local.Message);
                }


                // The power request runs only after a successful role change and not for Command
                // 33, which only applies boot settings.
                if (execThreadReturn == AmtCallStatus.SUCCESS &&
                    Command != SetBootOptions) //not for ForceNoAction && not for Set Boot Config 

                {
                    // invoke POWER
                    try
                    {
                        // The host system is found by its key Name "ManagedSystem" and its
                        // reference becomes the target of the power change.
                        var key_ComputerSystem = new CIM_ComputerSystem.CimKeys();
                        key_ComputerSystem.Name = "ManagedSystem";
                        var computerSystem_Host = new CIM_ComputerSystem(system.WsMan);
                        computerSystem_Host.Get(key_ComputerSystem);
                        var ComputerSystem_HostEPR = computerSystem_Host.Reference;

                        var powerManagementService = new CIM_PowerManagementService(system.WsMan);
                        // The service instance is fetched first and then asked to move the host to
                        // the state chosen above; the returned status replaces the SUCCESS from
                        // SetBootConfigRole.
                        powerManagementService.Get();
                        execThreadReturn = (AmtCallStatus) powerManagementService.RequestPowerStateChange(
                            (ushort) ClientSelectedPowerState, ComputerSystem_HostEPR, null, null,
                            out var PowerStateChange_OUTPUT);
                    }
                    catch (Exception ex)
                    {
                        if (ex is WSManException ex_wsm)
                            AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                                "AmtRemoteControl.SendRemoteControlEx WSMAN error",
                                String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                    ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                                    ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                        if (ex is CimException ex_cim)
                            AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                                "AmtRemoteControl.SendRemoteControlEx CIM error",
                                String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                    ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                                    ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.SendRemoteControlEx",
                            String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                        Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType());
                        Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);

                        // Unlike the first catch, no message box is shown here; the failure is
                        // only logged and stored.
                        execThreadReturn = AmtCallStatus.FAILED_WEB_CALL;
                    }
                }
            }
            else
            {
                try
                {
                    // Each optional value is sent with a flag that is true only when the value is
                    // nonzero, so 0 means not given. An exception here is swallowed and
                    // execThreadReturn stays NOP, so SendRemoteControl ends by timeout with
                    // FAILED_WEB_CALL.
                    execThreadReturn = (AmtCallStatus) service.RemoteControl(Command,
                        IanaOemNumber,
                        SpecialCommand,
                        (SpecialCommand != 0),
                        SpecialCommandParameter,
                        (SpecialCommandParameter != 0),
                        BootOptions,
                        (BootOptions != 0),
                        OEMparameters,
                        (OEMparameters != 0));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Fetches the boot configuration setting and returns its reference through the ref
        /// argument; on failure it logs and leaves the argument as it was.
        /// </summary>
        private void Get_BootConfigSettingEPR(ref CimReference BootConfigSettingEPR)
        {
            try
            {
                var bootConfigSetting = new CIM_BootConfigSetting(system.WsMan);
                bootConfigSetting.Get();
                BootConfigSettingEPR = bootConfigSetting.Reference;
            }
            catch (Exception ex_local)
            {
                if (ex_local is WSManException ex_wsm)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Get_BootConfigSettingEPR WSMAN error",
                        String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                            ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                if (ex_local is CimException ex_cim)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Get_BootConfigSettingEPR CIM error",
                        String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                            ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                    "AmtRemoteControl.Get_BootConfigSettingEPR",
                    String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);
            }
        }

        /// <summary>
        /// Enumerates all computer systems and returns through the ref argument the reference of
        /// the first one named "ManagedSystem"; on an enumeration error, or when no system has that
        /// name, the argument is left unchanged.
        /// </summary>
        private void Get_ComputerSystem_HostEPR(ref CimReference ComputerSystem_HostEPR)
        {
            Collection<CIM_ComputerSystem> computerSystem_all = null;
            try
            {
                computerSystem_all = CIM_ComputerSystem.Enumerate(system.WsMan);
            }
            catch (Exception ex_local)
            {
                if (ex_local is WSManException ex_wsm)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Get_ComputerSystem_HostEPR WSMAN error",
                        String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                            ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                if (ex_local is CimException ex_cim)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Get_ComputerSystem_HostEPR CIM error",
                        String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                            ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                    "AmtRemoteControl.Get_ComputerSystem_HostEPR",
                    String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);

                return;
            }

            foreach (var computerSystem_Host in computerSystem_all)
                if (computerSystem_Host.Name == "ManagedSystem")
                {
                    ComputerSystem_HostEPR = computerSystem_Host.Reference;
                    return;
                }
        }

        /// <summary>
        /// Reads the boot capabilities and the current boot settings, changes only the fields
        /// below, then writes the settings back. A failed read is logged and returns without
        /// writing anything. A requested option the capabilities do not allow throws, so nothing is
        /// written and the exception reaches the caller. A failed Put is logged and the exception
        /// reaches the caller.
        /// </summary>
        private void Put_BootSettingData(int specialCommand, int oemParameter, int specialCommandParameters,
            int bootOptions)
        {
            // BootSettingData
            //1: Get  AMT_BootSettingData
            //2: Put  AMT_BootSettingData
            var capabilities = new AMT_BootCapabilities(system.WsMan);
            var bootSettings = new AMT_BootSettingData(system.WsMan);

            try
            {
                capabilities.Get();
                bootSettings.Get();
            }
            catch (Exception ex_local)
            {
                if (ex_local is WSManException ex_wsm)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Put_BootSettingData WSMAN error",
                        String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                            ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                if (ex_local is CimException ex_cim)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Put_BootSettingData CIM error",
                        String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                            ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                    "AmtRemoteControl.Put_BootSettingData",
                    String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);

                return;
            }

            // set boot settings
            bootSettings.UseIDER = false;
            bootSettings.IDERBootDevice = 0;
            bootSettings.BootMediaIndex = 0;

            // Safe mode is driven by the special command rather than by a parameter bit, and is
            // cleared for every other command.
            if (specialCommand == ForceHardDriveSafeModeBoot)
            {
                if (!capabilities.ForceHardDriveSafeModeBoot)
                    throw new Exception("\nForceHardDriveSafeModeBoot not supported");
                bootSettings.UseSafeMode = true;
            }
            else
            {
                bootSettings.UseSafeMode = false;
            }

            if (oemParameter == UseSol)
            {
                if (!capabilities.SOL)
                    throw new Exception("\nSol not supported");
                bootSettings.UseSOL = true;
            }
            else
            {
                bootSettings.UseSOL = false;
            }

            // Matched by equality, so a parameter that combines an IDER value with other bits,
            // such as 1 + 8 = 9, does not turn on IDER here, though the BIOS bit checks below
            // still see the 8.
            if (specialCommandParameters == UseIderFloppy)
            {
                if (!capabilities.IDER)
                    throw new Exception("\nIDER not supported");
                bootSettings.UseIDER = true;
                bootSettings.IDERBootDevice = 0;
            }
            else if (specialCommandParameters == UseIderCD)
            {
                if (!capabilities.IDER)
                    throw new Exception("\nIDER not supported");
                bootSettings.UseIDER = true;
                bootSettings.IDERBootDevice = 1;
            }

            // Each option bit is checked against the fetched capabilities before it is set; the
            // first unsupported one throws and stops the method before Put, so the device keeps
            // its previous settings.
            if ((specialCommandParameters & ReflashBios) == ReflashBios)
            {
                if (!capabilities.BIOSReflash)
                    throw new Exception("\nBIOSReflash not supported");
                bootSettings.ReflashBIOS = true;
            }
            else
            {
                bootSettings.ReflashBIOS = false;
            }

            if ((specialCommandParameters & BiosPause) == BiosPause)
            {
                if (!capabilities.BIOSPause)
                    throw new Exception("\nBIOSPause not supported");
                bootSettings.BIOSPause = true;
            }
            else
            {
                bootSettings.BIOSPause = false;
            }

            if ((specialCommandParameters & BiosSetup) == BiosSetup)
            {
                if (!capabilities.BIOSSetup)
                    throw new Exception("\nBIOSSetup not supported");
                bootSettings.BIOSSetup = true;
            }
            else
            {
                bootSettings.BIOSSetup = false;
            }


            // lock button flags

            if ((bootOptions & LockPowerButton) == LockPowerButton)
            {
                // Same pattern for each lock and boot flag: bit set and supported gives true, bit
                // clear gives false, bit set but unsupported throws.
                if (!capabilities.PowerButtonLock)
                    throw new Exception("\nLockPowerButton not supported");
                bootSettings.LockPowerButton = true;
            }
            else
            {
                bootSettings.LockPowerButton = false;
            }

            if ((bootOptions & LockResetButton) == LockResetButton)
            {
                if (!capabilities.ResetButtonLock)
                    throw new Exception("\nLockResetButton not supported");
                bootSettings.LockResetButton = true;
            }
            else
            {
                bootSettings.LockResetButton = false;
            }

            if ((bootOptions & LockKeyboard) == LockKeyboard)
            {
                if (!capabilities.KeyboardLock)
                    throw new Exception("\nLockKeyboard not supported");
                bootSettings.LockKeyboard = true;
            }
            else
            {
                bootSettings.LockKeyboard = false;
            }

            if ((bootOptions & LockSleepButton) == LockSleepButton)
            {
                if (!capabilities.SleepButtonLock)
                    throw new Exception("\nLockSleepButton not supported");
                bootSettings.LockSleepButton = true;
            }
            else
            {
                bootSettings.LockSleepButton = false;
            }

            if ((bootOptions & UserPasswordBypass) == UserPasswordBypass)
            {
                if (!capabilities.UserPasswordBypass)
                    throw new Exception("\nUserPasswordBypass not supported");
                bootSettings.UserPasswordBypass = true;
            }
            else
            {
                bootSettings.UserPasswordBypass = false;
            }

            if ((bootOptions & ForceProgressEvents) == ForceProgressEvents)
            {
                if (!capabilities.ForcedProgressEvents)
                    throw new Exception("\nForceProgressEvents not supported");
                bootSettings.ForcedProgressEvents = true;
            }
            else
            {
                bootSettings.ForcedProgressEvents = false;
            }

            if ((bootOptions & ConfigurationDataReset) == ConfigurationDataReset)
            {
                if (!capabilities.ConfigurationDataReset)
                    throw new Exception("\nConfigurationDataReset not supported");
                bootSettings.ConfigurationDataReset = true;
            }
            else
            {
                bootSettings.ConfigurationDataReset = false;
            }

            // The loop runs once and each break leaves it, so only the first matching verbosity
            // value takes effect, checked in the order Quiet, Verbose, Screen. For example,
            // bootOptions 16384 gives FirmwareVerbosity 2 when VerbosityVerbose is supported.
            while (true)
            {
                if ((bootOptions & FirmwareVerbosityQuiet) == FirmwareVerbosityQuiet)
                {
                    if (!capabilities.VerbosityQuiet)
                        throw new Exception("\nFirmwareVerbosityQuiet not supported");
                    bootSettings.FirmwareVerbosity = 1;
                    break;
                }

                if ((bootOptions & FirmwareVerbosityVerbose) == FirmwareVerbosityVerbose)
                {
                    if (!capabilities.VerbosityVerbose)
                        throw new Exception("\nFirmwareVerbosityVerbose not supported");
                    bootSettings.FirmwareVerbosity = 2;
                    break;
                }

                if ((bootOptions & FirmwareVerbosityScreen) == FirmwareVerbosityScreen)
                {
                    if (!capabilities.VerbosityScreenBlank)
                        throw new Exception("\nFirmwareVerbosityScreen not supported");
                    bootSettings.FirmwareVerbosity = 3;
                    break;
                }

                // With none of the verbosity bits set, the system default code 0 is written.
                bootSettings.FirmwareVerbosity = 0;
                break;
            }


            try
            {
                // All fields changed above are written in this one Put; nothing reaches the device
                // before it.
                bootSettings.Put();
            }
            catch (Exception ex_local)
            {
                if (ex_local is WSManException ex_wsm)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Put_BootSettingData WSMAN error",
                        String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                            ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                if (ex_local is CimException ex_cim)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Put_BootSettingData CIM error",
                        String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                            ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                    "AmtRemoteControl.Put_BootSettingData",
                    String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);
                // Rethrown after logging, so SendRemoteControlEx reports FAILED_WEB_CALL and does
                // not go on to SetBootConfigRole.
                throw;
            }
        }

        /// <summary>
        /// Maps a special command to a boot source InstanceID and returns through the ref argument
        /// the reference of the enumerated instance whose InstanceID equals it.
        /// </summary>
        private void Get_req_BootSourceSettingEPR(int specialCommand, ref CimReference req_BootSourceSettingEPR)
        {
            string instanceID;
            switch (specialCommand)
            {
                case ForcePxeBoot:
                    instanceID = "Intel(r) AMT: Force PXE Boot";
                    break;
                case ForceHardDriveBoot:
                    instanceID = "Intel(r) AMT: Force Hard-drive Boot";
                    break;
                case ForceDiagnosticsBoot:
                    instanceID = "Intel(r) AMT: Force Diagnostic Boot";
                    break;
                case ForceCdOrDvdBoot:
                    instanceID = "Intel(r) AMT: Force CD/DVD Boot";
                    break;
                default:
                    // Every other command, including NOP and ForceHardDriveSafeModeBoot, uses "0";
                    // if no instance has that ID the ref argument keeps its value, which is null
                    // from SendRemoteControlEx.
                    instanceID = "0";
                    break;
            }

            try
            {
                // The first matching instance wins and ends the search; an enumeration error is
                // logged and leaves the argument unchanged.
                var bootSourceSettings = CIM_BootSourceSetting.Enumerate(system.WsMan);
                foreach (var bootSourceSetting in bootSourceSettings)
                    if (instanceID.Equals(bootSourceSetting.InstanceID))
                    {
                        req_BootSourceSettingEPR = bootSourceSetting.Reference;
                        return;
                    }
            }
            catch (Exception ex_local)
            {
                if (ex_local is WSManException ex_wsm)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Get_req_BootSourceSettingEPR WSMAN error",
                        String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                            ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                if (ex_local is CimException ex_cim)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Get_req_BootSourceSettingEPR CIM error",
                        String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                            ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                    "AmtRemoteControl.Get_req_BootSourceSettingEPR",
                    String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);
            }
        }

        /// <summary>
        /// Sets role 1 on the given boot configuration setting and returns the output reference
        /// only when the status is SUCCESS; any other status or an exception gives null.
        /// </summary>
        private CimReference Invoke_SetBootConfigRole(CimReference BootConfigSettingEPR)
        {
            CimReference msgEprOut;

            try
            {
                var bootService = new CIM_BootService(system.WsMan);
                var execStatus =
                    (AmtCallStatus) bootService.SetBootConfigRole(BootConfigSettingEPR, 1, out msgEprOut);
                return execStatus == AmtCallStatus.SUCCESS ? msgEprOut : null;
            }
            catch (Exception ex_local)
            {
                if (ex_local is WSManException ex_wsm)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Invoke_SetBootConfigRole WSMAN error",
                        String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                            ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                if (ex_local is CimException ex_cim)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Invoke_SetBootConfigRole CIM error",
                        String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                            ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                    "AmtRemoteControl.Invoke_SetBootConfigRole",
                    String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);
            }

            return null;
        }


        /// <summary>
        /// Sets the boot order on the current boot configuration setting and returns the output
        /// reference on SUCCESS, otherwise null; exceptions are logged and also give null. The bool
        /// argument is not read.
        /// </summary>
        private CimReference Invoke_changeBootOrder(CimReference req_BootSourceSettingEPR, bool exist_EPR)
        {
            CimReference msgEprOut;
            try
            {
                var bootConfigSetting = new CIM_BootConfigSetting(system.WsMan);
                bootConfigSetting.Get();

                var execStatus = AmtCallStatus.INTERNAL_ERROR;
                // A null source reference sends a null order; otherwise the order holds exactly
                // that one source.
                execStatus = req_BootSourceSettingEPR == null
                    ? (AmtCallStatus) bootConfigSetting.ChangeBootOrder(null, out msgEprOut)
                    : (AmtCallStatus) bootConfigSetting.ChangeBootOrder(
                        new[] {req_BootSourceSettingEPR}, out msgEprOut);

                return execStatus == AmtCallStatus.SUCCESS ? msgEprOut : null;
            }
            catch (Exception ex_local)
            {
                if (ex_local is WSManException ex_wsm)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Invoke_changeBootOrder WSMAN error",
                        String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                            ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                if (ex_local is CimException ex_cim)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Invoke_changeBootOrder CIM error",
                        String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                            ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                    "AmtRemoteControl.Invoke_changeBootOrder",
                    String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);
            }

            return null;
        }


        /// <summary>
        /// Requests the given power state for the given host reference and returns the output
        /// reference on SUCCESS, otherwise null; exceptions are logged and give null.
        /// </summary>
        private CimReference Invoke_PowerStateChange(int command, CimReference ComputerSystem_HostEPR)
        {
            CimReference retVal;

            try
            {
                var powerManagementService = new CIM_PowerManagementService(system.WsMan);
                var execStatus = (AmtCallStatus) powerManagementService.RequestPowerStateChange((ushort) command,
                    ComputerSystem_HostEPR, null, null, out retVal);
                return execStatus == AmtCallStatus.SUCCESS ? retVal : null;
            }
            catch (Exception ex_local)
            {
                if (ex_local is WSManException ex_wsm)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Invoke_PowerStateChange WSMAN error",
                        String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                            ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                if (ex_local is CimException ex_cim)
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.Invoke_PowerStateChange CIM error",
                        String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                            ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                    "AmtRemoteControl.Invoke_PowerStateChange",
                    String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// Fetches capabilities on first use and returns the cached boot capabilities; the result
        /// can be null when no fetch has succeeded yet.
        /// </summary>
        public AMT_BootCapabilities GetBootCapabilities()
        {
            if (!GetBootCapabilitiesCacheSet)
                FetchGetBootCapabilities();
            return GetBootCapabilitiesCache1;
        }

        /// <summary>
        /// Shares the fetch and the flag with GetBootCapabilities, so calling either one fills both
        /// caches.
        /// </summary>
        public PowerManagementCapabilities GetPowerManagementCapabilities()
        {
            if (!GetBootCapabilitiesCacheSet)
                FetchGetBootCapabilities();
            return GetBootCapabilitiesCache3;
        }

        /// <summary>
        /// Fills the capability caches from the device. On the WS-Management route, a failure is
        /// logged and the flag stays false; on the service route, a non-SUCCESS status returns
        /// early with the caches untouched.
        /// </summary>
        public void FetchGetBootCapabilities()
        {
            if (system.WsMan != null)
            {
                try
                {
                    GetBootCapabilitiesCache1 = new AMT_BootCapabilities(system.WsMan);
                    GetBootCapabilitiesCache1.Get();

                    GetBootCapabilitiesCache2 = new CIM_PowerManagementCapabilities(system.WsMan);
                    GetBootCapabilitiesCache2.Get();

                    GetBootCapabilitiesCache3 = new PowerManagementCapabilities();
                    // Each listed capability code sets one flag and unknown codes are ignored. For
                    // example, a list of 3, 4 and 6 sets PowerStateSettable, PowerCyclingSupported
                    // and OffHardPowerCyclingSupported and leaves the other two false.
                    if (GetBootCapabilitiesCache2 != null)
                        foreach (var i in GetBootCapabilitiesCache2.PowerChangeCapabilities)
                            switch (i)
                            {
                                case 3: //ATM_SetToPowerStateSupported = 3, // PowerState << PowerControlCapabilities >>
                                    GetBootCapabilitiesCache3.PowerStateSettable = true;
                                    break;
                                case 4: //ATM_PowerCyclingSupported = 4, // PowerCycling << PowerReset >>
                                    GetBootCapabilitiesCache3.PowerCyclingSupported = true;
                                    break;
                                case 5: //ATM_PowerOnTimeSupported = 5, <<Timed Power Transition>>
                                    GetBootCapabilitiesCache3.TimedPowerOnSupported = true;
                                    break;
                                case 6: //ATM_PowerOffSupported = 6
                                    GetBootCapabilitiesCache3.OffHardPowerCyclingSupported = true;
                                    break;
                                case 7: //ATM_HWResetSupported = 7

                                    GetBootCapabilitiesCache3.HWResetSupported = true;
                                    break;
                            }

                    // Reached only when both Gets and the mapping finish without an exception, so
                    // the cache is marked valid only after a complete read.
                    GetBootCapabilitiesCacheSet = true;
                }
                catch (Exception ex_local)
                {
                    if (ex_local is WSManException ex_wsm)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.FetchGetBootCapabilities WSMAN error",
                            String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                                ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                    if (ex_local is CimException ex_cim)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.FetchGetBootCapabilities CIM error",
                            String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                                ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.FetchGetBootCapabilities",
                        String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);
                }
            }
            else
            {
                uint OemCapabilities;
                uint IDERCapabilities;
                ushort ForceBootCapabilities;
                byte PresidentialResetCapabilities;
                uint CapabilitiesStatus = service.GetRemoteControlCapabilities(out OemCapabilities, out IDERCapabilities,
                    out ForceBootCapabilities, out PresidentialResetCapabilities, out var BootCapabilities);
                var execStatus = (AmtCallStatus) CapabilitiesStatus;

                if (execStatus != AmtCallStatus.SUCCESS)
                    return;

                var retVal = new AMT_BootCapabilities();
                // Each capability flag is one bit of the returned words. For example,
                // BootCapabilities 0x2022 (8192 + 32 + 2) sets VerbosityVerbose, KeyboardLock and
                // PowerButtonLock, and IDERCapabilities 3 sets both IDER and SOL.
                retVal.VerbosityScreenBlank = (BootCapabilities & 1) != 0;
                retVal.PowerButtonLock = ((BootCapabilities & 2) != 0);
                retVal.ResetButtonLock = ((BootCapabilities & 4) != 0);
                retVal.KeyboardLock = ((BootCapabilities & 32) != 0);
                retVal.SleepButtonLock = ((BootCapabilities & 64) != 0);
                retVal.UserPasswordBypass = ((BootCapabilities & 2048) != 0);
                retVal.ForcedProgressEvents = ((BootCapabilities & 4096) != 0);
                retVal.VerbosityVerbose = ((BootCapabilities & 8192) != 0);
                retVal.VerbosityQuiet = ((BootCapabilities & 16384) != 0);
                retVal.ConfigurationDataReset = ((BootCapabilities & 32768) != 0);
                retVal.SOL = ((IDERCapabilities & 2) != 0);
                retVal.IDER = ((IDERCapabilities & 1) != 0);
                retVal.BIOSReflash = ((IDERCapabilities & 4) != 0);
                retVal.BIOSSetup = ((IDERCapabilities & 8) != 0);
                retVal.ForcePXEBoot = ((ForceBootCapabilities & 0x100) != 0);
                retVal.ForceHardDriveBoot = ((ForceBootCapabilities & 0x200) != 0);
                retVal.ForceHardDriveSafeModeBoot = ((ForceBootCapabilities & 0x400) != 0);
                retVal.ForceDiagnosticBoot = ((ForceBootCapabilities & 0x800) != 0);
                retVal.ForceCDorDVDBoot = ((ForceBootCapabilities & 0x1000) != 0);
                GetBootCapabilitiesCache1 = retVal;

                GetBootCapabilitiesCache3 = new PowerManagementCapabilities();
                // Bit 8 gives hardware reset, bit 1 power cycling, and PowerStateSettable needs
                // bit 2; for example 10 (8 + 2) gives reset and settable but no cycling.
                // TimedPowerOnSupported and OffHardPowerCyclingSupported stay false on this route.
                GetBootCapabilitiesCache3.HWResetSupported = ((PresidentialResetCapabilities & 8) != 0);
                GetBootCapabilitiesCache3.PowerStateSettable =
                    ((PresidentialResetCapabilities & 2) != 0) && ((PresidentialResetCapabilities & 3) != 0);
                GetBootCapabilitiesCache3.PowerCyclingSupported = ((PresidentialResetCapabilities & 1) != 0);

                GetBootCapabilitiesCacheSet = true;
            }
        }


        /// <summary>
        /// Translates a WS-Management power state code into AmtPowerStates: the two soft-off codes
        /// both become S5_SOFT_OFF, the two hard-off codes both become MECHANICAL_OFF, and any
        /// unlisted code becomes UNKNOWN.
        /// </summary>
        private AmtPowerStates ConvertPowerStateWsmanToEoi(ushort powerstate)
        {
            switch (powerstate)
            {
                case (ushort) WsmanPowerState.OTHER:
                    return AmtPowerStates.UNKNOWN;
                case (ushort) WsmanPowerState.ON:
                    return AmtPowerStates.S0_POWERED;
                case (ushort) WsmanPowerState.SLEEP_LIGHT:
                    return AmtPowerStates.S1_SLEEPING_WITH_CONTEXT;
                case (ushort) WsmanPowerState.SLEEP_DEEP:
                    return AmtPowerStates.S3_SLEEPING_WITH_MEMORY_CONTEXT_ONLY;
                case (ushort) WsmanPowerState.POWER_CYCLE_OFF_SOFT:
                    return AmtPowerStates.S5_SOFT_OFF;
                case (ushort) WsmanPowerState.OFF_HARD:
                    return AmtPowerStates.MECHANICAL_OFF;
                case (ushort) WsmanPowerState.HIBERNATE_OFF_SOFT:
                    return AmtPowerStates.S4_SUSPENDED_TO_DISK;
                case (ushort) WsmanPowerState.OFF_SOFT_GRACEFUL:
                    return AmtPowerStates.S5_SOFT_OFF;
                case (ushort) WsmanPowerState.OFF_HARD_GRACEFUL:
                    return AmtPowerStates.MECHANICAL_OFF;
                default:
                    return AmtPowerStates.UNKNOWN;
            }
        }

        /// <summary>
        /// Reads the current power state from the device, stores it in PowerState and returns it;
        /// failed reads return ERROR_GETTING_STATE.
        /// </summary>
        public AmtPowerStates GetSystemPowerState()
        {
            if (system.WsMan != null)
            {
                try
                {
                    var systemPowerState = new CIM_AssociatedPowerManagementService(system.WsMan);
                    systemPowerState.Get();

                    // When the device reports no power state, the field is set to UNKNOWN15 but
                    // the caller receives UNKNOWN.
                    if (!systemPowerState.PowerStateExist)
                    {
                        PowerState = AmtPowerStates.UNKNOWN15;
                        return AmtPowerStates.UNKNOWN;
                    }

                    PowerState = ConvertPowerStateWsmanToEoi(systemPowerState.PowerState);
                    return PowerState;
                }
                catch (Exception ex_local)
                {
                    if (ex_local is WSManException ex_wsm)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.GetSystemPowerState WSMAN error",
                            String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                                ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                    if (ex_local is CimException ex_cim)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.GetSystemPowerState CIM error",
                            String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                                ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.GetSystemPowerState",
                        String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);
                }

                // Reached only after an exception, and PowerState keeps its earlier value.
                return AmtPowerStates.ERROR_GETTING_STATE;
            }

            AmtCallStatus execStatus;
            uint powerState;

            try
            {
                execStatus = (AmtCallStatus) service.GetSystemPowerState(out powerState);
            }
            catch (Exception)
            {
                // An exception from the service resets the field to UNKNOWN15, while a non-SUCCESS
                // status just below leaves the field unchanged.
                PowerState = AmtPowerStates.UNKNOWN15;
                return AmtPowerStates.ERROR_GETTING_STATE;
            }

            if (execStatus != AmtCallStatus.SUCCESS)
                return AmtPowerStates.ERROR_GETTING_STATE;
            // Only the low four bits hold the state, giving 0 to 15, which are the consecutive
            // AmtPowerStates values; for example a raw value of 0x205 gives 5, S5_SOFT_OFF.
            PowerState = (AmtPowerStates) (powerState & 0x0F);
            return PowerState;
        }

        /// <summary>
        /// Like GetSystemPowerState but returns a call status and reports the state through an out
        /// argument, plus battery and OS lockup flags on the service route.
        /// </summary>
        public AmtCallStatus
            GetSystemPowerStateEx(out AmtPowerStates powerState, out bool batteryPower, out bool osLockup)
        {
            // Defaults are assigned first so every return leaves the out arguments set; on the
            // WS-Management route batteryPower and osLockup always stay false.
            powerState = AmtPowerStates.S0_POWERED;
            batteryPower = false;
            osLockup = false;

            if (system.WsMan != null)
            {
                try
                {
                    var systemPowerState = new CIM_AssociatedPowerManagementService(system.WsMan);
                    systemPowerState.Get();

                    // A missing power state is still a SUCCESS here, with UNKNOWN15 in the out
                    // argument, and PowerState is not updated.
                    if (!systemPowerState.PowerStateExist)
                    {
                        powerState = AmtPowerStates.UNKNOWN15;
                        return AmtCallStatus.SUCCESS;
                    }

                    PowerState = powerState = ConvertPowerStateWsmanToEoi(systemPowerState.PowerState);
                    return AmtCallStatus.SUCCESS;
                }
                catch (Exception ex_local)
                {
                    if (ex_local is WSManException ex_wsm)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.GetSystemPowerStateEx WSMAN error",
                            String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                                ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                    if (ex_local is CimException ex_cim)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.GetSystemPowerStateEx CIM error",
                            String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                                ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.GetSystemPowerStateEx",
                        String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }

            AmtCallStatus execStatus;
            uint powerState2;

            try
            {
                execStatus =
                    (AmtCallStatus) service.GetSystemPowerState(out powerState2);
            }
            catch (Exception)
            {
                powerState = AmtPowerStates.UNKNOWN15;
                return AmtCallStatus.FAILED_WEB_CALL;
            }

            if (execStatus != AmtCallStatus.SUCCESS)
                return execStatus;
            // Bits above the state carry the two flags. For example, 0x205 gives S5_SOFT_OFF with
            // battery power on and no OS lockup, and 0x100 gives S0_POWERED with osLockup true.
            PowerState = powerState = (AmtPowerStates) (powerState2 & 0x0F);
            osLockup = ((powerState2 & 0x100) != 0);
            batteryPower = ((powerState2 & 0x200) != 0);

            return execStatus;
        }

        //-------------------------------------------------

        public AmtCallStatus GetAlarmWakeUp(out AmtAlarmWakeupState state, out DateTime nextTime, out TimeSpan interval)
        {
            // Reads the wake-up alarm. MinValue for nextTime and TimeSpan.MinValue for interval
            // mean not set, the same interval sentinel that SetAlarmWakeUp accepts.
            var retVal = AmtCallStatus.SUCCESS;
            state = AmtAlarmWakeupState.WakeUpIsStopped;
            nextTime = DateTime.MinValue;
            interval = TimeSpan.MinValue;

            // A failed read of the alarm clock service returns FAILED_WEB_CALL with the default
            // out values.
            if (system.WsMan != null)
            {
                var AlarmClock = new AMT_AlarmClockService(system.WsMan);

                try
                {
                    AlarmClock.Get();
                }
                catch (Exception ex_local)
                {
                    if (ex_local is WSManException ex_wsm)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.GetAlarmWakeUp WSMAN error",
                            String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                                ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                    if (ex_local is CimException ex_cim)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.GetAlarmWakeUp CIM error",
                            String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                                ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.GetAlarmWakeUp",
                        String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }

                // With no next alarm time the alarm counts as stopped, and any stored interval is
                // not read.
                if (!AlarmClock.NextAMTAlarmTimeExist)
                {
                    state = AmtAlarmWakeupState.WakeUpIsStopped;
                }
                else
                {
                    try
                    {
                        state = AmtAlarmWakeupState.WakeUpIsArmed;
                        var nextAmtAlarmTime = AlarmClock.NextAMTAlarmTime;
                        var nextAmtAlarmTimeStr = nextAmtAlarmTime.ToString();
                        Debug.Print(nextAmtAlarmTimeStr);

                        // State is already Armed before this conversion, so a date the DateTime
                        // constructor rejects still leaves Armed in the out argument while the
                        // call returns FAILED_WEB_CALL.
                        nextTime = new DateTime(nextAmtAlarmTime.Years, nextAmtAlarmTime.Months,
                            nextAmtAlarmTime.Days, nextAmtAlarmTime.Hours, nextAmtAlarmTime.Minutes,
                            nextAmtAlarmTime.Seconds);

                        if (nextTime.Kind != DateTimeKind.Unspecified)
                            nextTime = new DateTime(nextTime.Ticks, DateTimeKind.Unspecified);

                        if (AlarmClock.AMTAlarmClockIntervalExist)
                        {
                            // http://en.wikipedia.org/wiki/ISO_8601#Durations
                            var reInterval = new Regex("P((?<days>\\d*)D)?T((?<hours>\\d*)H)?((?<minutes>\\d*)M)?");
                            var AMTAlarmClockInterval = AlarmClock.AMTAlarmClockInterval.ToString();

                            // The duration must contain the literal T to match. For example,
                            // "P1DT2H30M" gives 1 day, 2 hours and 30 minutes, while a string
                            // without T does not match and leaves interval at TimeSpan.MinValue.
                            var m = reInterval.Match(AMTAlarmClockInterval);
                            if (m.Success)
                            {
                                var days = 0;
                                var hours = 0;
                                var minutes = 0;
                                if (m.Groups["days"].Success)
                                    days = Convert.ToInt32(m.Groups["days"].Value);
                                if (m.Groups["hours"].Success)
                                    hours = Convert.ToInt32(m.Groups["hours"].Value);
                                if (m.Groups["minutes"].Success)
                                    minutes = Convert.ToInt32(m.Groups["minutes"].Value);

                                // Seconds are not parsed on this route, so the interval always has
                                // 0 seconds here.
                                interval = new TimeSpan(days, hours, minutes, 0);
                            }
                        }
                    }
                    catch (Exception ex_local)
                    {
                        if (ex_local is WSManException ex_wsm)
                            AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                                "AmtRemoteControl.GetAlarmWakeUp WSMAN error",
                                String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                    ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                                    ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                        if (ex_local is CimException ex_cim)
                            AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                                "AmtRemoteControl.GetAlarmWakeUp CIM error",
                                String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                    ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                                    ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.GetAlarmWakeUp",
                            String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                        Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                        Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);

                        return AmtCallStatus.FAILED_WEB_CALL;
                    }
                }
            }
            else
            {
                // Intel(r) Manageability Engine
                try
                {
                    // Service route: status, state, start time and interval come from one call,
                    // and an exception gives FAILED_WEB_CALL.
                    retVal = (AmtCallStatus) service.GetAlarmWakeUp(out var commandState, out var noStringStartTime,
                        out var noStringInterval);

                    if (retVal == AmtCallStatus.SUCCESS)
                    {
                        // The raw state is cast directly, so 0 reads as stopped and 1 as armed.
                        state = (AmtAlarmWakeupState) commandState;

                        if (noStringStartTime == null)
                            nextTime = DateTime.MinValue;
                        else
                            nextTime = new DateTime((int) noStringStartTime.Date.Years,
                                (int) noStringStartTime.Date.Months, (int) noStringStartTime.Date.Days,
                                (int) noStringStartTime.Time.Hours, (int) noStringStartTime.Time.Minutes,
                                (int) noStringStartTime.Time.Seconds, DateTimeKind.Unspecified);

                        if (noStringInterval == null)
                            interval = TimeSpan.MinValue;
                        else
                            interval = new TimeSpan((int) noStringInterval.Date.Days, (int) noStringInterval.Time.Hours,
                                (int) noStringInterval.Time.Minutes, (int) noStringInterval.Time.Seconds);
                    }
                }
                catch (Exception)
                {
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Sets or clears the wake-up alarm. TimeSpan.MinValue for interval means no repeat;
        /// seconds of startTime and interval are not sent on the service route, and interval
        /// seconds are dropped from the duration string on the WS-Management route.
        /// </summary>
        public AmtCallStatus SetAlarmWakeUp(AmtAlarmWakeupCommand command, DateTime startTime, TimeSpan interval)
        {
            var retVal = AmtCallStatus.SUCCESS;

            if (system.WsMan != null)
            {
                // http://en.wikipedia.org/wiki/ISO_8601#Durations

                try
                {
                    var alarmClock = new AMT_AlarmClockService(system.WsMan);
                    alarmClock.Get();

                    // Both commands change the fetched instance locally and rely on the single Put
                    // below; with ClearAlarmWake, startTime and interval are ignored.
                    switch (command)
                    {
                        case AmtAlarmWakeupCommand.ClearAlarmWake:
                            alarmClock.RemoveAMTAlarmClockInterval();
                            alarmClock.RemoveNextAMTAlarmTime();
                            break;
                        case AmtAlarmWakeupCommand.SetAlarmWake:
                            alarmClock.NextAMTAlarmTime =
                                new CIMDateTimeAbsolute(startTime);
                            // The MinValue sentinel removes any stored repeat interval instead of
                            // writing one.
                            if (interval == TimeSpan.MinValue)
                            {
                                alarmClock.RemoveAMTAlarmClockInterval();
                            }
                            else
                            {
                                // Builds an ISO 8601 duration from days, hours and minutes; for
                                // example 1 day 2 hours 30 minutes 15 seconds becomes "P1DT2H30M".
                                var strInterval = String.Format("P{0}DT{1}H{2}M", interval.Days, interval.Hours,
                                    interval.Minutes);
                                alarmClock.AMTAlarmClockInterval = new CimDateTimeInterval(strInterval);
                            }

                            break;
                    }

                    // Writes the changed alarm properties back; any failure in Get, the changes or
                    // Put is logged and returns FAILED_WEB_CALL.
                    alarmClock.Put();
                }
                catch (Exception ex_local)
                {
                    if (ex_local is WSManException ex_wsm)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.SetAlarmWakeUp WSMAN error",
                            String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_wsm.WSManFault.Code.Value, ex_wsm.WSManFault.Code.Subcode.Value,
                                ex_wsm.WSManFault.Detail.Text, ex_wsm.WSManFault.Reason.Text));

                    if (ex_local is CimException ex_cim)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                            "AmtRemoteControl.SetAlarmWakeUp CIM error",
                            String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                                ex_cim.CimFault.Code.Value, ex_cim.CimFault.Code.Subcode.Value,
                                ex_cim.CimFault.Detail.Text, ex_cim.CimFault.Reason.Text));

                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed,
                        "AmtRemoteControl.SetAlarmWakeUp",
                        String.Format("{0}\r\n{1}", ex_local.Message, ex_local.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex_local.Message, ex_local.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex_local.StackTrace);

                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                // Intel® Manageability Engine
                var noStringStartTime = new DateTimeType();
                // Seconds are not copied into the start time, and the start time is filled in and
                // sent even for ClearAlarmWake.
                noStringStartTime.Date = new DateStructType();
                noStringStartTime.Time = new TimeStructType();
                DateTimeType noStringInterval = null;

                noStringStartTime.Date.Months = (ushort) startTime.Month;
                noStringStartTime.Date.Days = (ushort) startTime.Day;
                noStringStartTime.Date.Years = (ushort) startTime.Year;
                noStringStartTime.Time.Hours = (ushort) startTime.Hour;
                noStringStartTime.Time.Minutes = (ushort) startTime.Minute;

                // A MinValue interval is sent as null; otherwise only days, hours and minutes are
                // copied.
                if (interval != TimeSpan.MinValue)
                {
                    noStringInterval = new DateTimeType();
                    noStringInterval.Date = new DateStructType();
                    noStringInterval.Time = new TimeStructType();

                    noStringInterval.Date.Days = (ushort) interval.Days;
                    noStringInterval.Time.Hours = (ushort) interval.Hours;
                    noStringInterval.Time.Minutes = (ushort) interval.Minutes;
                }

                try
                {
                    // The command is sent as its enum number, 0 for ClearAlarmWake and 1 for
                    // SetAlarmWake, so the enum order must not change.
                    retVal = (AmtCallStatus) service.SetAlarmWakeUp((uint) command, noStringStartTime, noStringInterval);
                }
                catch (Exception)
                {
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Power capability flags filled by FetchGetBootCapabilities; each flag defaults to false
        /// and is set only when the device reports that capability.
        /// </summary>
        public class PowerManagementCapabilities
        {
            public bool PowerStateSettable;
            public bool PowerCyclingSupported;
            public bool TimedPowerOnSupported;
            public bool OffHardPowerCyclingSupported;
            public bool HWResetSupported;
        }

        /// <summary>
        /// Cast to uint for the service route, so the member order fixes the numbers sent.
        /// </summary>
        public enum AmtAlarmWakeupCommand
        {
            ClearAlarmWake,
            SetAlarmWake
        }

        /// <summary>
        /// The service route casts its raw state number into this enum, so 0 must stay
        /// WakeUpIsStopped and 1 WakeUpIsArmed.
        /// </summary>
        public enum AmtAlarmWakeupState
        {
            WakeUpIsStopped,
            WakeUpIsArmed
        }

        /// <summary>
        /// Members 0 through 15 run without gaps so that a four-bit state from the service route
        /// can be cast straight into them.
        /// </summary>
        public enum AmtPowerStates
        {
            S0_POWERED,
            S1_SLEEPING_WITH_CONTEXT,
            S2_SLEEPING_WITHOUT_CONTEXT,
            S3_SLEEPING_WITH_MEMORY_CONTEXT_ONLY,
            S4_SUSPENDED_TO_DISK,
            S5_SOFT_OFF,
            S4_OR_S5,
            MECHANICAL_OFF,
            S1_OR_S2_OR_S3,
            S1_OR_S2_OR_S3_OR_S4,
            S5_OVERRIDE,
            LEGACY_ON,
            LEGACY_OFF,
            UNKNOWN13,
            UNKNOWN14,
            UNKNOWN15,
            /// <summary>
            /// These three lie outside the four-bit range, so they can never come from the masked
            /// service value and mark a failed read, an unknown state or a lost connection.
            /// </summary>
            ERROR_GETTING_STATE = 16,
            UNKNOWN = 254,
            DISCONNECTED = 255
        }
    }
}
