using System;

using LANRITOR.Sdk.Data;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// Represents a link to a Report
    /// </summary>
    public sealed class ReportLink : MWLink
    {
        #region Private Attributes

        private Site _site;
        private Device _device;
        private string _name;
        
        #endregion

        #region Public Attributes

        /// <summary>
        /// Site associated with this Report Link.
        /// </summary>
        public Site Site
        {
            get { return _site; }
        }

        /// <summary>
        /// Device associated with this Report Link.
        /// </summary>
        public Device Device
        {
            get { return _device; }
        }

        /// <summary>
        /// Name of the report as listed in the service modules report list.
        /// </summary>
        public string ReportName
        {
            get { return _name; }
        }
        
        #endregion

        /// <summary>
        /// Constructor for a Site Service Module Report link.
        /// </summary>
        /// <param name="site">The site the report will be run on.</param>
        /// <param name="reportName">The name of the report from the report list.</param>
        public ReportLink(Site site, string reportName)
        {
            if (site == null)
            {
                throw new ArgumentNullException("site");
            }

            if (reportName == null)
            {
                throw new ArgumentNullException("reportName");
            }

            this._site = site;
            this._device = null;
            this._name = reportName;
        }

        /// <summary>
        /// Constructor for a Device Service Module Report link.
        /// </summary>
        /// <param name="device">The device the report will be run on.</param>
        /// <param name="reportName">The name of the report from the report list.</param>
        public ReportLink(Device device, string reportName)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (reportName == null)
            {
                throw new ArgumentNullException("reportName");
            }

            this._site = null;
            this._device = device;
            this._name = reportName;
        }

        /// <summary>
        /// Creates a link to a report in service center's legacy reports area.
        /// </summary>
        /// <param name="reportName">The display text of the legacy report link.</param>
        public ReportLink(string reportName)
        {
            this._name = reportName;
            this._site = null;
            this._device = null;
        }
    }
}
