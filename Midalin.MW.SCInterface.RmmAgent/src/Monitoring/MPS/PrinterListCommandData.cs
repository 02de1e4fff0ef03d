/*
 * Payload for a command that carries a list of printer device GUIDs. The constructor starts the
 * list empty so items can be added straight away, and the setter replaces the list as given.
 */
using LANRITOR.Communication.Commands;
using System;
using System.Collections.Generic;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.MPS
{
    [Serializable()]
    public class PrinterListCommandData : CommandData
    {
        private List<Guid> printerDevices;

        public List<Guid> PrinterDevices
        {
            get
            {
                return printerDevices;
            }
            set
            {
                printerDevices = value;
            }
        }

        public PrinterListCommandData() : base()
        {
            printerDevices = new List<Guid>();
        }
    }
}
