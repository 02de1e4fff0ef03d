/*
 * Payload for a command that carries WindowsEventNT6DataPoint items. The parameterless constructor
 * starts an empty list, while the other keeps the caller's list as is, so later changes the caller
 * makes to that list show up here.
 */
using LANRITOR.Communication.Commands;
using System;
using System.Collections.Generic;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.WindowsEventNT6
{
    [Serializable()]
    public class ProcessWindowsEventNT6CommandData : CommandData
    {
        public List<WindowsEventNT6DataPoint> WindowsEventNT6DataPoints { get; set; }

        public ProcessWindowsEventNT6CommandData()
        {
            WindowsEventNT6DataPoints = new List<WindowsEventNT6DataPoint>();
        }

        public ProcessWindowsEventNT6CommandData(List<WindowsEventNT6DataPoint> windowsEventNT6DataPoints)
        {
            WindowsEventNT6DataPoints = windowsEventNT6DataPoints;
        }
    }
}
