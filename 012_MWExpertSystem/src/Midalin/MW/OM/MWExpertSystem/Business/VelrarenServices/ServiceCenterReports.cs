using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Midalin.MW.OM.MWExpertSystem.Business
{
    /// <summary>
    /// The security modules' reports bound for the Service Center (kind, data contract). The
    /// communication module takes them with TryDequeue and sends them on.
    /// </summary>
    public static class ServiceCenterReports
    {
        private static readonly ConcurrentQueue<KeyValuePair<string, object>> reports = new ConcurrentQueue<KeyValuePair<string, object>>();

        public static void Enqueue(string kind, object data)
        {
            reports.Enqueue(new KeyValuePair<string, object>(kind, data));
        }

        public static bool TryDequeue(out KeyValuePair<string, object> report)
        {
            return reports.TryDequeue(out report);
        }
    }
}
