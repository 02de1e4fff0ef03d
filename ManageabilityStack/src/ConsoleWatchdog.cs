using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.Web.Services.Protocols;
using System.ComponentModel;
using System.Web.Services;


/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.intel.com/2004/12/management/PC/AgentWatchdogRemote")]
public partial class ConsoleWatchdogEntryType {
    
    private byte[] agentIDField;
    
    private string agentDescriptionField;
    
    private ushort agentHeartbeatTimeField;
    
    private ushort agentStartupTimeField;
    
    private uint numActionsField;
    
    private byte stateField;

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayAttribute()]
    [System.Xml.Serialization.XmlArrayItemAttribute("Byte", IsNullable=false)]
    public byte[] AgentID {
        get {
            return this.agentIDField;
        }
        set {
            this.agentIDField = value;
        }
    }
    
    /// <remarks/>
    public string AgentDescription {
        get {
            return this.agentDescriptionField;
        }
        set {
            this.agentDescriptionField = value;
        }
    }
    
    /// <remarks/>
    public ushort AgentHeartbeatTime {
        get {
            return this.agentHeartbeatTimeField;
        }
        set {
            this.agentHeartbeatTimeField = value;
        }
    }
    
    /// <remarks/>
    public ushort AgentStartupTime {
        get {
            return this.agentStartupTimeField;
        }
        set {
            this.agentStartupTimeField = value;
        }
    }
    
    /// <remarks/>
    public uint NumActions {
        get {
            return this.numActionsField;
        }
        set {
            this.numActionsField = value;
        }
    }
    
    /// <remarks/>
    public byte State {
        get {
            return this.stateField;
        }
        set {
            this.stateField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.intel.com/2004/12/management/PC/AgentWatchdogRemote")]
public partial class AgentPresenceCapabilitiesType {
    
    private uint maxTotalAgentsField;
    
    private uint maxTotalActionsField;
    
    private uint minGuaranteedActionListSizeField;

    /// <remarks/>
    public uint MaxTotalAgents {
        get {
            return this.maxTotalAgentsField;
        }
        set {
            this.maxTotalAgentsField = value;
        }
    }
    
    /// <remarks/>
    public uint MaxTotalActions {
        get {
            return this.maxTotalActionsField;
        }
        set {
            this.maxTotalActionsField = value;
        }
    }
    
    /// <remarks/>
    public uint MinGuaranteedActionListSize {
        get {
            return this.minGuaranteedActionListSizeField;
        }
        set {
            this.minGuaranteedActionListSizeField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.intel.com/2004/12/management/PC/AgentWatchdogRemote")]
public partial class CircuitBreakerWGHardwarePolicyType {
    
    private uint hardwareIDField;
    
    private uint policyCreationHandleField;

    /// <remarks/>
    public uint HardwareID {
        get {
            return this.hardwareIDField;
        }
        set {
            this.hardwareIDField = value;
        }
    }
    
    /// <remarks/>
    public uint PolicyCreationHandle {
        get {
            return this.policyCreationHandleField;
        }
        set {
            this.policyCreationHandleField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.intel.com/2004/12/management/PC/AgentWatchdogRemote")]
public partial class ConsoleWatchdogActionType {
    
    private byte oldStateField;
    
    private byte newStateField;
    
    private bool actionEventOnTransitionField;
    
    private ushort actionCbField;
    
    private bool actionCbFieldSpecified;
    
    private bool actionEacField;
    
    private bool actionEacFieldSpecified;

    /// <remarks/>
    public byte OldState {
        get {
            return this.oldStateField;
        }
        set {
            this.oldStateField = value;
        }
    }
    
    /// <remarks/>
    public byte NewState {
        get {
            return this.newStateField;
        }
        set {
            this.newStateField = value;
        }
    }
    
    /// <remarks/>
    public bool ActionEventOnTransition {
        get {
            return this.actionEventOnTransitionField;
        }
        set {
            this.actionEventOnTransitionField = value;
        }
    }
    
    /// <remarks/>
    public ushort ActionCb {
        get {
            return this.actionCbField;
        }
        set {
            this.actionCbField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ActionCbSpecified {
        get {
            return this.actionCbFieldSpecified;
        }
        set {
            this.actionCbFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public bool ActionEac {
        get {
            return this.actionEacField;
        }
        set {
            this.actionEacField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ActionEacSpecified {
        get {
            return this.actionEacFieldSpecified;
        }
        set {
            this.actionEacFieldSpecified = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class ConsoleWatchdogCreateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal ConsoleWatchdogCreateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public uint Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((uint)(this.results[0]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class ConsoleWatchdogDeleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal ConsoleWatchdogDeleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public uint Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((uint)(this.results[0]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class ConsoleWatchdogEnumerateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal ConsoleWatchdogEnumerateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public uint Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((uint)(this.results[0]));
        }
    }
    
    /// <remarks/>
    public ConsoleWatchdogEntryType[] ConsoleWatchdogEntries {
        get {
            this.RaiseExceptionIfNecessary();
            return ((ConsoleWatchdogEntryType[])(this.results[1]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class ConsoleWatchdogSetActionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal ConsoleWatchdogSetActionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public uint Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((uint)(this.results[0]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class ConsoleWatchdogGetActionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal ConsoleWatchdogGetActionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public uint Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((uint)(this.results[0]));
        }
    }
    
    /// <remarks/>
    public ConsoleWatchdogActionType[] ConsoleWatchdogActions {
        get {
            this.RaiseExceptionIfNecessary();
            return ((ConsoleWatchdogActionType[])(this.results[1]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class ConsoleWatchdogSetCbPolicyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal ConsoleWatchdogSetCbPolicyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public uint Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((uint)(this.results[0]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class ConsoleWatchdogGetCbPolicyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal ConsoleWatchdogGetCbPolicyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public uint Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((uint)(this.results[0]));
        }
    }
    
    /// <remarks/>
    public CircuitBreakerWGHardwarePolicyType[] HwPolicies {
        get {
            this.RaiseExceptionIfNecessary();
            return ((CircuitBreakerWGHardwarePolicyType[])(this.results[1]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class ConsoleWatchdogQueryCapabilitiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal ConsoleWatchdogQueryCapabilitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public uint Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((uint)(this.results[0]));
        }
    }
    
    /// <remarks/>
    public AgentPresenceCapabilitiesType Capabilities {
        get {
            this.RaiseExceptionIfNecessary();
            return ((AgentPresenceCapabilitiesType)(this.results[1]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class ConsoleWatchdogGetMaxEacAgentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal ConsoleWatchdogGetMaxEacAgentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public uint Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((uint)(this.results[0]));
        }
    }
    
    /// <remarks/>
    public uint MaxToatalEacAgents {
        get {
            this.RaiseExceptionIfNecessary();
            return ((uint)(this.results[1]));
        }
    }
}
