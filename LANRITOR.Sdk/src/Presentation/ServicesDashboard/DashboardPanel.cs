using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Presentation.ServicesDashboard
{
    [Serializable]
    public class DashboardPanel
    {
        public string Title { get; set; }

        // The List of PanelItems Per Panel
        public List<PanelItem> PanelItems { get; set; }

        // Extra Info if Needed
        public string Tag { get; set; }
    }
}
