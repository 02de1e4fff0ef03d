using System;
using System.Reflection;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using log4net;

namespace LANRITOR.OM.Desktop.Configuration
{
    /// <summary>
    /// Watches one registry key and raises RegChanged when its values change. It compares the key's
    /// values at each interval, so it works wherever the registry can be read. Error is raised when
    /// the key cannot be read; the handler sets Stop to end the watch.
    /// </summary>
    public class RegistryMonitor : IDisposable
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string m_keyName;
        private readonly TimeSpan m_interval;
        private Timer m_timer;
        private string m_lastValues;

        public event EventHandler RegChanged;
        public event EventHandler<RegistryChangeEventArgs> Error;

        /// <param name="keyName">The full key name, e.g. HKEY_LOCAL_MACHINE\SOFTWARE\...</param>
        public RegistryMonitor(string keyName, TimeSpan interval)
        {
            m_keyName = keyName;
            m_interval = interval;
        }

        public string KeyName { get { return m_keyName; } }

        public bool IsMonitoring { get { return m_timer != null; } }

        public void Start()
        {
            if (m_timer != null) return;
            m_lastValues = ReadValues();
            m_timer = new Timer(Check, null, m_interval, m_interval);
        }

        public void Stop()
        {
            Timer timer = Interlocked.Exchange(ref m_timer, null);
            if (timer != null) timer.Dispose();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Check(object state)
        {
            try
            {
                string values = ReadValues();
                if (values != m_lastValues)
                {
                    m_lastValues = values;
                    if (RegChanged != null) RegChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("RegistryMonitor: key({0}) ex({1})", m_keyName, ex.Message);
                RegistryChangeEventArgs args = new RegistryChangeEventArgs(this) { Exception = ex };
                if (Error != null) Error(this, args);
                if (args.Stop) Stop();
            }
        }

        private string ReadValues()
        {
            int split = m_keyName.IndexOf('\\');
            RegistryKey hive = m_keyName.StartsWith("HKEY_CURRENT_USER", StringComparison.OrdinalIgnoreCase) ? Registry.CurrentUser : Registry.LocalMachine;
            StringBuilder values = new StringBuilder();
            using (RegistryKey key = hive.OpenSubKey(m_keyName.Substring(split + 1)))
            {
                if (key != null)
                {
                    foreach (string name in key.GetValueNames())
                    {
                        values.Append(name).Append('=').Append(key.GetValue(name)).Append('\n');
                    }
                }
            }
            return values.ToString();
        }
    }
}
