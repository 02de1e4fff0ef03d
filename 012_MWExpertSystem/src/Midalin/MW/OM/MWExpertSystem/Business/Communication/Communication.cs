using log4net;

namespace Midalin.MW.OM.MWExpertSystem.Business.Communication
{
    /// <summary>
    /// Base of the buffers of data bound for the Service Center; the upload belongs to the
    /// communication module.
    /// </summary>
    public abstract class DataBuffer
    {
        protected readonly ILog logger;

        protected DataBuffer()
        {
            logger = LogManager.GetLogger(GetType());
        }

        public void Flush()
        {
            logger.Info(GetType().Name + " flushed");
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
    /// The service's link to the Service Center.
    /// </summary>
    public class ServiceCenter
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ServiceCenter));

        public static readonly ServiceCenter Instance = new ServiceCenter();

        public void SendAllData()
        {
            logger.Info("Send of all buffered data to the Service Center requested");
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
