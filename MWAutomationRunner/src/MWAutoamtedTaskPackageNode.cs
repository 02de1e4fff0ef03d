/*
 * Defines one step of a task package as read from a PackageNode element, holding the command to
 * run, its numeric script type and any notifications attached to it. Chain items refer to a step
 * by its NodeGuid.
 */
using System;
using System.Collections.Generic;

namespace MWAutomationRunner
{
    public class MWAutoamtedTaskPackageNode
    {
        private Guid nodeGuid;
        /// <summary>
        /// Stays null unless the config gives a non-empty Index that parses as an integer. A
        /// non-numeric Index makes ParsePackage throw instead.
        /// </summary>
        private int? index;
        private string commandLine;
        private int scriptType;
        /// <summary>
        /// Left null, not empty, when the PackageNode has no Notification elements.
        /// </summary>
        private List<MWAutomatedTaskPackageNotification> notifications;
        
        public Guid NodeGuid
        {
            get { return nodeGuid; }
            set { nodeGuid = value; }
        }

        public int? Index
        {
            get { return index; }
            set { index = value; }
        }

        public string CommandLine
        {
            get { return commandLine; }
            set { commandLine = value; }
        }

        public int ScriptType
        {
            get { return scriptType; }
            set { scriptType = value; }
        }

        public List<MWAutomatedTaskPackageNotification> Notifications
        {
            get { return notifications; }
            set { notifications = value; }
        }
    }
}
