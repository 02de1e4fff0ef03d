using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace LANRITOR.Sdk.Presentation
{
    [DataContract]
    public sealed class ServiceModulePage : ContentContainer
    {
        private string _name;
        private List<BodySection> _sections;
        private List<ChartSection> _charts;
        private List<GridSection> _grids;

        // SDK internal: (statusbanner must be referenced from within the sdk's response)
        internal StatusBanner _statusBanner;

        public string Name
        {
            get { return _name; }
        }

        public StatusBanner StatusBanner
        {
            get { return _statusBanner; }
        }

        // SDK internal: (sections must be referenced from within the sdk's response)
        internal ReadOnlyCollection<BodySection> Sections
        {
            get { return _sections.AsReadOnly(); }
        }

        // SDK internal: (grids must be referenced from within the sdk's response)
        internal ReadOnlyCollection<GridSection> Grids
        {
            get { return _grids.AsReadOnly(); }
        }

        // SDK internal: (charts must be referenced from within the sdk's response)
        internal ReadOnlyCollection<ChartSection> Charts
        {
            get { return _charts.AsReadOnly(); }
        }

        public ServiceModulePage(string name)
            : this(name, new StatusBanner())
        { }

        public ServiceModulePage(string name, StatusBanner banner)
        {
            _name = name;
            _sections = new List<BodySection>();
            _grids = new List<GridSection>();
            _charts = new List<ChartSection>();

            if (banner == null)
            {
                throw new ArgumentNullException("banner");
            }
            _statusBanner = banner;
        }

        public void AddBodySection(string title, IContentLayout section)
        {
            // HACK: This is the only way to create a non-generic typed anonymous type,
            // though we do create a named object, just no usefull display. 
            _sections.Add(new BodySection() { title = title, section = section });
        }

        public void AddGridSection(string title, IGridLayout section)
        {
            // HACK: This is the only way to create a non-generic typed anonymous type,
            // though we do create a named object, just no usefull display. 
            _grids.Add(new GridSection() { title = title, grid = section });
        }

        public void AddChartSection(string title, IChartLayout section)
        {
            // HACK: This is the only way to create a non-generic typed anonymous type,
            // though we do create a named object, just no usefull display. 
            _charts.Add(new ChartSection() { title = title, chart = section });
        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();
        }

        // SDK internal: (classes must be referenced from within the sdk's response)
        internal class BodySection
        {
            public string title;
            public IContentLayout section;
        }

        // SDK internal: (classes must be referenced from within the sdk's response)
        internal class GridSection
        {
            public string title;
            public IGridLayout grid;
        }

        // SDK internal: (classes must be referenced from within the sdk's response)
        internal class ChartSection
        {
            public string title;
            public IChartLayout chart;
        }
    }
}
