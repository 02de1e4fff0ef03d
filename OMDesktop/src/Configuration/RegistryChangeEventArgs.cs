/*
 * Packages a RegistryMonitor reference with a settable Exception and Stop flag for passing to
 * event handlers; the properties only store and return values, with no checks.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using log4net;

namespace LANRITOR.OM.Desktop.Configuration
{
    public class RegistryChangeEventArgs : EventArgs
    {
        private bool _stop;
        private Exception _exception;
        private RegistryMonitor _monitor;

        /// <summary>
        /// The monitor is stored as given, and null is not rejected.
        /// </summary>
        public RegistryChangeEventArgs(RegistryMonitor monitor)
        {
            _monitor = monitor;
        }

        public RegistryMonitor Monitor
        {
            get { return _monitor; }
        }
        public Exception Exception
        {
            get { return _exception; }
            set { _exception = value; }
        }
        public bool Stop
        {
            get { return _stop; }
            set { _stop = value; }
        }
    }
}
