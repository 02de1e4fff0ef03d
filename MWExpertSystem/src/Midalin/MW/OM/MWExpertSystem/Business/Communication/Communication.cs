using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using LANRITOR.Business.Administration.Client.Communication;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Communication;
using LANRITOR.Communication.Commands;
using LANRITOR.Communication.Core;
using log4net;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.DataAccess.Communication;
using Midalin.MW.OM.MWExpertSystem.Business.Alerting;
using Midalin.MW.OM.MWExpertSystem.Business.ASM.PatchStatusReport;

namespace Midalin.MW.OM.MWExpertSystem.Business.Communication
{
    public static class Entry
    {
        public static void Main()
        {
            ServiceCenter.Instance.Start();
        }
    }

    /// <summary>
    /// Base of the buffers of data bound for the Service Center: Flush hands what was added to
    /// the Service Center's transmission controller, which packages and numbers it.
    /// </summary>
    public abstract class DataBuffer
    {
        protected readonly ILog logger;
        private readonly List<object> items = new List<object>();

        protected DataBuffer()
        {
            logger = LogManager.GetLogger(GetType());
        }

        public void Add(object item)
        {
            lock (items)
            {
                items.Add(item);
            }
        }

        public void Flush()
        {
            List<object> taken;
            lock (items)
            {
                taken = new List<object>(items);
                items.Clear();
            }
            foreach (object item in taken)
            {
                ServiceCenter.Instance.SendData(item);
            }
            logger.Info(GetType().Name + " flushed " + taken.Count + " item(s)");
        }
    }

    public class ManagedElementChangeSetBuffer : DataBuffer
    {
        public static readonly ManagedElementChangeSetBuffer Instance = new ManagedElementChangeSetBuffer();
    }

    public class BandwidthDataBuffer : DataBuffer
    {
        public static readonly BandwidthDataBuffer Instance = new BandwidthDataBuffer();
    }

    public class SyslogBuffer : DataBuffer
    {
        public static readonly SyslogBuffer Instance = new SyslogBuffer();
    }

    /// <summary>
    /// The service's link to the Service Center: the transmission controller client that keeps
    /// the packages bound for TransmissionController.svc in the site's database until they are
    /// acknowledged.
    /// </summary>
    public class ServiceCenter
    {
        private const int ControllerID = 1;

        private static readonly ILog logger = LogManager.GetLogger(typeof(ServiceCenter));

        public static readonly ServiceCenter Instance = new ServiceCenter();

        private TransmissionControllerClient client;

        public TransmissionControllerClient Client
        {
            get { return client; }
        }

        public void Start()
        {
            Guid siteGuid = DataBaseUtil.GetSiteGUID();
            TransmissionControllerPeer peer = new TransmissionControllerPeer(AdminProxy.CurrentAdminProxy.GetTransmissionControllerService(), siteGuid);
            client = new TransmissionControllerClient(ControllerID, new SqlGenericTransmissionControllerDataProvider(), peer, new BinarySerializer(), null, new MyTrace())
            {
                DataSubmissionCustomHeader = new PackageHeader
                {
                    SiteGuid = siteGuid,
                    OMVersion = Assembly.GetExecutingAssembly().GetName().Version,
                    TimeOnOM = DateTime.UtcNow
                }
            };
            client.Initialize();
            ASMPatchStatusReportManager.SendToServiceCenter = SendReport;
            logger.Info("Transmission to the Service Center started for site " + siteGuid);
        }

        public void Stop()
        {
            ASMPatchStatusReportManager.SendToServiceCenter = null;
            if (client != null)
            {
                client.Dispose();
                client = null;
            }
        }

        public void SendData(object data)
        {
            if (client == null)
            {
                logger.Warn(data.GetType().Name + " not sent: the transmission to the Service Center is not started");
                return;
            }
            client.SendData(Guid.NewGuid(), data);
        }

        public void SendAllData()
        {
            foreach (DataSet alert in AlertBuffer.Instance.TakeAlerts())
            {
                SendData(alert);
            }
            client.SendPackagedData();
        }

        private void SendReport(DataSet report)
        {
            if (report.DataSetName == "ASMPatchDeviceData")
                SendData(new ASMDeviceStatusCommandData(report.Tables["DeviceStatus"]));
            else
                SendData(new ASMBulletinDeviceStatusCommandData(report.Tables["PatchStatus"], report.Tables["DeviceLastReportedStatusTime"]));
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring.DataProviders
{
    public class PerformanceCounterDataBuffer : Communication.DataBuffer
    {
        public static readonly PerformanceCounterDataBuffer Instance = new PerformanceCounterDataBuffer();
    }

    public class PrinterDataBuffer : Communication.DataBuffer
    {
        public static readonly PrinterDataBuffer Instance = new PrinterDataBuffer();
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.Sdk
{
    public class SdkEventsBuffer : Communication.DataBuffer
    {
        public static readonly SdkEventsBuffer Instance = new SdkEventsBuffer();
    }
}

namespace LANRITOR.ExpertSystem.ProtocolManagers.SnmpManagerNS
{
    public class SnmpTrapBuffer : Midalin.MW.OM.MWExpertSystem.Business.Communication.DataBuffer
    {
        public static readonly SnmpTrapBuffer Instance = new SnmpTrapBuffer();
    }
}
