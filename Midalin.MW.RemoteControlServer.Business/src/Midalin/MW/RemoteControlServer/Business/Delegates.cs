#region Using directives

using System;

using LANRITOR.Communication.Commands;

#endregion

namespace Midalin.MW.RemoteControlServer.Business
{
    #region Command Arrived Delegates

    /// <summary>
    /// Delegate will be called when a cloud service command has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void CloudServiceCommandHandler(object sender, CloudSerivceCommand command);

    /// <summary>
    /// Delegate will be called when an velraren services state command has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void AVServiceStateCommandCommandHandler(object sender, VelrarenServicesStateCommand command);

    /// <summary>
    /// Delegate will be called when an velraren services action command has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void AVActionCommandHandler(object sender, VelrarenServicesActionCommand command);

    /// <summary>
    /// Delegate will be called when an submit diags command has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void DiagsCollectionCommandHandler(object sender, DiagsCollectionCommand command);

    /// <summary>
    /// Delegate will be called when an flush command has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void FlushCommandHandler(object sender, FlushCommand command);

    /// <summary>
    /// Delegate will be called when an service module command has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void ServiceModuleCommandHandler(object sender, ServiceModuleCommand command);

    /// <summary>
    /// Delegate will be called when a wake on lan command has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void WakeOnLanCommandHandler(object sender, WakeOnLanCommand command);

    /// <summary>
    /// Delegate will be called when an submit RMT Agent Push has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void RmtAgentPushCommandHandler(object sender, RmtAgentPushCommand command);

    /// <summary>
    /// Delegate will be called when an remote command has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void RemoteCmdCommandHandler(object sender, RemoteCmdCommand command);

    /// <summary>
    /// Delegate will be called when an submit RAS has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void RasCommandHandler(object sender, RasCommand command);
    
    /// <summary>
    /// Delegate will be called when an submit Remote Assistance has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void RemoteAssistanceCommandHandler(object sender, RemoteAssistanceCommand command);

    /// <summary>
    /// Delegate will be called when a premium remote control install command has arrived
    /// </summary>
    /// <param name="sender">object passing the event</param>
    /// <param name="command">the command</param>
    public delegate void PremiumRcInstallCommandHandler(object sender, PremiumRcInstallCommand command);

    #endregion

}
