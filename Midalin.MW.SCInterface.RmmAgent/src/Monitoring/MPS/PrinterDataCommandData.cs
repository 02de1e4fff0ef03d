/*
 * Payload for a command that carries printer data as a list of PrinterDataPoint items. The
 * constructor starts the list empty so items can be added at once, and the setter replaces it as
 * given, null included.
 */
using LANRITOR.Communication.Commands;
using System;
using System.Collections.Generic;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.MPS
{
    [Serializable()]
    public class PrinterDataCommandData : CommandData
    {
        private List<PrinterDataPoint> printersDataPoints;

        public List<PrinterDataPoint> PrintersDataPoints
        {
            get
            {
                return printersDataPoints;
            }
            set
            {
                printersDataPoints = value;
            }
        }

        public PrinterDataCommandData() : base()
        {
            printersDataPoints = new List<PrinterDataPoint>();
        }
    }
}
