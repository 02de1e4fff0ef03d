/*
 * Serializable wrapper around a single dashboard panel. The constructor rejects null, and Panel is
 * the only member marked for data-contract serialization.
 */
using LANRITOR.Sdk.Presentation.ServicesDashboard;
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Sdk.Presentation
{
    [Serializable]
    [DataContract]
    public sealed class ServicesDashboardSection
    {
        [DataMember]
        public DashboardPanel Panel { get; private set; }

        public ServicesDashboardSection(DashboardPanel panel)
        {
            if (panel == null) { throw new ArgumentNullException("DashboardPanel Panel"); }

            Panel = panel;
        }
    }
}
