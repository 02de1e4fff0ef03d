/*
 * Payload for a command that carries Windows events. The parameterless constructor starts an empty
 * list, while the other stores the list it is given as is, null included.
 */
using LANRITOR.Communication.Commands;
using System;
using System.Collections.Generic;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.WindowsEvent
{
    [Serializable()]
    public class ProcessWindowsEventsCommandData : CommandData
    {
        public List<WindowsEvent> WindowsEvents { get; set; }

        public ProcessWindowsEventsCommandData()
        {
            WindowsEvents = new List<WindowsEvent>();
        }

        public ProcessWindowsEventsCommandData(List<WindowsEvent> windowsEvents)
        {
            WindowsEvents = windowsEvents;
        }
    }
}
