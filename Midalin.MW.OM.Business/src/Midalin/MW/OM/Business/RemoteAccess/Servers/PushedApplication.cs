/*
 * Adds an install and uninstall step around a server application whose agent must first be placed
 * on the target device. Push runs the subclass's InstallApplication only when the request's custom
 * parameters ask for it, records the outcome in InstalledSuccessfully and reports a failure
 * through the stopped event. Pull runs UnInstallApplication only if the parameters ask for it and
 * the last Push ended as installed, so Push must come before Pull for Pull to do anything.
 * Subclasses supply the two abstract steps and can read the custom parameters, source folder and
 * IsThisDevice.
 */
using System;
using LANRITOR.RemoteAccess.Common;
using Midalin.MW.RemoteControlServer.Business;
using System.ServiceModel.Channels;
using System.ServiceModel;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.Business.Administration.Common;
using System.Net.Sockets;
using System.Reflection;
using log4net;
using Midalin.MW.OM.Business.Properties;
using Midalin.MW.OM.Business.Common;


namespace Midalin.MW.OM.Business.RemoteAccess.Servers
{
    public abstract class PushedApplication : ServerApplication, IPushableServer
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Member Variables
        private string customParameters;
        private string sourceFolderName;
        private bool installedSuccessfully;
        #endregion

        #region abstract methods

        /// <summary>
        /// Returns whether the install worked; an exception thrown here is caught by Push and
        /// turned into a CouldNotPushApplication stop event.
        /// </summary>
        protected abstract bool InstallApplication();
        protected abstract void UnInstallApplication();

        #endregion

        #region protected properties

        protected string CustomParameters
        {
            get { return customParameters; }
            set { customParameters = value; }
        }

        protected string SourceFolderName
        {
            get { return sourceFolderName; }
            set { sourceFolderName = value; }
        }

        public bool InstalledSuccessfully
        {
            get { return installedSuccessfully; }
            set { installedSuccessfully = value; }
        }

        /// <summary>
        /// Set once in the constructor from the request's host IP.
        /// </summary>
        protected bool IsThisDevice {get; set;}

        #endregion

        #region constructor

        public PushedApplication(ConnectionRequest request, string sourceFolderName)
            : base(request)
        {            
            this.customParameters = request.CustomParameters;
            this.sourceFolderName = sourceFolderName;
            this.installedSuccessfully = false;
            this.IsThisDevice = OMHelpers.IsThisDevice(request.HostIP);
        }

        #endregion
        
        #region IPushableServer Members

        public bool Push()
        {
            if (this.ShouldInstall())
            {
                try
                {
                    // Locking on the instance keeps an install from overlapping an uninstall of
                    // the same object, since Pull takes the same lock.
                    lock (this)
                    {
                        installedSuccessfully = InstallApplication();
                    }
                }
                catch (Exception e)
                {
                    string message = string.Format(Resources.CouldNotPushApplicationFormat, this.request.HostIP, e.Message);
                    SessionEventArgs args = new SessionEventArgs(this.request.SessionGuid, ConnectionStatus.Error, TerminationReason.CouldNotPushApplication, message);
                    // FireAppStoppedEvent also tells the host gateway to close the session, so a
                    // failed install ends it before Start would run.
                    this.FireAppStoppedEvent(args);
                    installedSuccessfully = false;
                }
            }
            else
            {
                // Nothing to install counts as success, which also lets a later Pull uninstall
                // when "/ui" is set.
                installedSuccessfully = true;
            }

            return installedSuccessfully;
        }

        public void Pull()
        {
            if (this.ShouldUnInstall())
            {
                try
                {
                    lock (this)
                    {
                        UnInstallApplication();
                    }
                }
                catch (Exception e)
                {
                    string message = string.Format(Resources.CouldNotPullApplicationFormat, this.request.HostIP, e.Message);
                    // Uninstall failures are only logged; no stop event is raised and
                    // InstalledSuccessfully keeps its value.
                    logger.Error("Error removing remote access server.", e);
                }
            }
        }

        #endregion

        /// <summary>
        /// If the '/i' flag was passed to us by the host agent,
        /// we should install the remote control agent or script runner appliance.
        /// </summary>
        /// <returns></returns>
        private bool ShouldInstall()
        {
            // A plain substring test, so "/i" anywhere counts, for example inside "/install". A
            // null CustomParameters throws here, outside Push's try block.
            return this.request.CustomParameters.Contains("/i");
        }

        /// <summary>
        /// If the '/ui' override flag was passed to us by the host agent,
        /// we should uninstall the appliance (script runner or remote control server)
        /// once OML disconnects.
        /// </summary>
        /// <returns></returns>
        private bool ShouldUnInstall()
        {
            // Because Push sets installedSuccessfully to true when no install was asked for, "/ui"
            // without "/i" still leads to an uninstall after Push.
            return this.request.CustomParameters.Contains("/ui") && this.installedSuccessfully;
        }

    }
}
