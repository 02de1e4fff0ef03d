/*
 * One printer's data: the device as numeric ID and GUID, and its data as XML text.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.MPS
{
    [Serializable()]
    public class PrinterDataPoint
    {
        public int DeviceID;
        public Guid DeviceGuid;
        public string DataXml;

        public PrinterDataPoint()
        {

        }
    }
}
