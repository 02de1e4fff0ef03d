/*
 * Antivirus states on a device: not installed, then install, uninstall and update phases, each as
 * pending, running, failed or done.
 */
using System;

namespace LANRITOR.Communication.Commands
{
    [Obsolete("This enum is obsolete MW 12.0 and it is used for backward compatibility with older OMs.")]
    public enum AntivirusCommandStatus
    {
        NotInstalled,
        InstallPending,
        Installing,
        InstallFail,
        Installed,
        UninstallPending,
        Uninstalling,
        UninstallFail,
        Uninstalled,
        UpdatePending,
        Updating,
        UpdateFail,
        Updated,
        /// <summary>
        /// Fixed at 101, so adding members above it never shifts this value.
        /// </summary>
        Unmanaged = 101
    }
}
