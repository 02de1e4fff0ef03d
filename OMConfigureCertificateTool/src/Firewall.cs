/*
 * Opens and removes TCP ports in the Windows Firewall through its COM objects, which are created
 * from ProgIDs at run time. Each public method first reads the current profile through a manager
 * object that is created on first use, and if that read throws, the method logs and returns
 * without changing anything. Both add methods call DeleteRule first, so a rule with the same name
 * is replaced rather than added a second time. On Windows versions before 6 the inbound path uses
 * the globally open ports list and DeleteInBoundTcpPort instead. A new policy object is created
 * for each rule change, and the manager is the only state kept between calls.
 */
using NetFwTypeLib;
using LANRITOR.Setup;
using System;

namespace OMConfigureCertificateTool
{

    /// <summary>
    /// Wraps the Windows Firewall COM API. Failures are logged rather than thrown, so firewall
    /// problems never stop the installer.
    /// </summary>
    class Firewall
    {
        /// <summary>
        /// Created by the FirewallManager getter on first use and reused for the life of this
        /// object; it is only used to read the current profile.
        /// </summary>
        private NetFwTypeLib.INetFwMgr firewallManager;

        private INetFwMgr  FirewallManager
        {
            get {
                // If the ProgID does not resolve or the COM object cannot be created, the
                // exception surfaces inside each caller's inner try and is handled as if the
                // firewall were off.
                if (firewallManager == null)
                {
                    firewallManager = (INetFwMgr)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwMgr"));
                }
                return firewallManager;
            }
        }
        /// <summary>
        /// The name becomes both the rule name and its description, and the port is written as
        /// text, so a port of 7206 is stored as LocalPorts "7206".
        /// </summary>
        public void AddInBoundTcpPort(string name, int portNumber)
        {
            try
            {
                INetFwProfile profile = null;
                try
                {
                    // If the current profile cannot be read, it is treated as firewall off and
                    // nothing is done.
                    profile = FirewallManager.LocalPolicy.CurrentProfile;
                }
                catch (Exception ex)
                {
                    SetupLog.Info(ex.Message);
                    SetupLog.Info("Windows firewall is not enabled.");
                    return;
                }

                // This only logs the state. The rule is still added so that it applies if the
                // firewall is turned on later.
                if (profile.FirewallEnabled == false)
                {
                    SetupLog.Info("Windows firewall is not enabled.");
                }

                // Before Windows version 6 the older globally open ports list is used. Version 6
                // and later use named rules in FwPolicy2.
                if (Environment.OSVersion.Version.Major < 6)
                {
                    // DeleteInBoundTcpPort removes by port and protocol, not by name, and only
                    // while the firewall is enabled, so with the firewall off the Add below runs
                    // with no prior removal.
                    DeleteInBoundTcpPort(name, portNumber);
                    INetFwOpenPort port = (INetFwOpenPort)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWOpenPort"));
                    port.Scope = NetFwTypeLib.NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                    port.Enabled = true;
                    port.Name = name;
                    port.Port = portNumber;
                    port.Protocol = NetFwTypeLib.NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
                    // NET_FW_SCOPE_ALL opens the port to any remote address.
                    profile.GloballyOpenPorts.Add(port);
                    SetupLog.Info("Added inbound port " + portNumber + " with name " + name);

                }
                else
                {
                    // Deleting by name first stops duplicate rules from building up when the tool
                    // runs again.
                    DeleteRule(name);
                    INetFwPolicy2 fw = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                    INetFwRule rule = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));
                    
                    rule.Description = name; //Round trip identifier
                    rule.Enabled = true;
                    rule.Name = name;
                    rule.Direction = NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
                    rule.Action = NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                    rule.Protocol = (int)NetFwTypeLib.NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
                    rule.LocalPorts = portNumber.ToString();
                    // Ties the rule to the program named System instead of leaving it open to
                    // every program.
                    rule.ApplicationName = "System";
                    fw.Rules.Add(rule);

                    SetupLog.Info("Added inbound port " + portNumber + " with name " + name);
                }
            }
            catch (Exception ex)
            {
                // The error is logged as fatal but the method still returns normally, so a caller
                // cannot tell from the call alone that no rule was added.
                SetupLog.Fatal("AddInBoundTcpPort() Exception: " + ex.ToString()
                    + Environment.NewLine + "For port: " + portNumber + " name: " + name);
            }
        }

        public void DeleteInBoundTcpPort(string name, int portNumber)
        {
            try
            {
                INetFwProfile profile = null;
                try
                {
                    profile = FirewallManager.LocalPolicy.CurrentProfile;
                }
                catch (Exception ex)
                {
                    SetupLog.Info(ex.Message);
                    SetupLog.Info("Windows firewall is not enabled.");
                    return;
                }

                // This only changes the globally open ports list and only when the firewall is on.
                // Named rules added on version 6 and later are not removed here.
                if (profile.FirewallEnabled)
                {
                    // Remove is keyed on port and protocol only; the name argument appears just in
                    // the log line.
                    profile.GloballyOpenPorts.Remove(portNumber, NetFwTypeLib.NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP);
                    SetupLog.Info("Deleted inbound port " + portNumber + " with name " + name);
                }
                else
                {
                    SetupLog.Info("Firewall is not enabled. Skipped deleting inbound port " + portNumber + " with name " + name);
                }
                
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("DeleteInBoundTcpPort() Exception: " + ex.ToString()
                    + Environment.NewLine + "For port: " + portNumber + " name: " + name);
            }
        }

        /// <summary>
        /// The remote ports string is handed to the rule as given, so any format the firewall API
        /// accepts passes straight through. Unlike the inbound method there is no OS version check,
        /// and FwPolicy2 is always used.
        /// </summary>
        public void AddOutBoundTcpPort(string name, string remotePorts)
        {
            try
            {
                INetFwProfile profile = null;
                try
                {
                    profile = FirewallManager.LocalPolicy.CurrentProfile;
                }
                catch (Exception ex)
                {
                    SetupLog.Info(ex.Message);
                    SetupLog.Info("Windows firewall is not enabled.");
                    return;
                }

                // As on the inbound path, a disabled firewall is only logged, and the rule is
                // still replaced and added.
                if (profile.FirewallEnabled == false)
                {
                    SetupLog.Info("Firewall is not enabled.");
                }

                DeleteRule(name);

                INetFwPolicy2 fw = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                INetFwRule rule = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));

                rule.Description = name; //Round trip identifier
                rule.Enabled = true;
                rule.Name = name;
                rule.Direction = NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT;
                rule.Action = NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                rule.Protocol = (int)NetFwTypeLib.NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
                rule.RemotePorts = remotePorts;
                fw.Rules.Add(rule);

                SetupLog.Info("Added outbound port " + remotePorts + " with name " + name);
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("AddOutBoundTcpPort() Exception: " + ex.ToString()
                    + Environment.NewLine + "For port: " + remotePorts + " name: " + name);
            }
        }

        /// <summary>
        /// Rules are matched by name only, whatever their direction, and at most one rule is
        /// removed per call.
        /// </summary>
        public void DeleteRule(string name)
        {
            try
            {
                INetFwProfile profile = null;
                try
                {
                    profile = FirewallManager.LocalPolicy.CurrentProfile;
                }
                catch (Exception ex)
                {
                    SetupLog.Info(ex.Message);
                    SetupLog.Info("Windows firewall is not enabled.");
                    return;
                }
                // Despite the skip message, execution continues and the rule is still searched for
                // and removed.
                if (profile.FirewallEnabled == false)
                {
                    SetupLog.Info("Firewall is not enabled. Skipped deleting outbound rule " + name);
                }
                INetFwPolicy2 fw = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                // Stops at the first match. Remove works by name and the loop ends straight after,
                // so the collection is not changed while it is still being enumerated.
                foreach (INetFwRule rule in fw.Rules)
                {
                    // String == is an exact, case-sensitive comparison, so a rule whose name
                    // differs only in case is left in place.
                    if (rule.Name == name)
                    {
                        fw.Rules.Remove(name);
                        SetupLog.Info("Deleted outbound rule " + name);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures while enumerating or removing are logged and swallowed. The calling add
                // method then goes on to add its rule anyway.
                SetupLog.Fatal("Failed to delete rule" + name + Environment.NewLine + ex.ToString());
            }
        }
    }
}
