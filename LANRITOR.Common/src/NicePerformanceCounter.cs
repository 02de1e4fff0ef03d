using System.Diagnostics;

namespace LANRITOR.Common
{
    /// <summary>
    /// Wrapper for PerformanceCounter. If he performance counter initialises fine then nothing should happen
    /// the class is designed so that no exceptions are throw if a performance counter fails to initialise correctly.
    /// </summary>
    public class NicePerformanceCounter
    {
        private bool isWorking;
        private PerformanceCounter performanceCounter;

        public NicePerformanceCounter(string categoryName, string counterName, string instanceName, bool readOnly)
        {
            // If the counter category is missing or access is denied, the counter stays disabled
            // and never throws.
            try
            {
                performanceCounter = new PerformanceCounter(categoryName, counterName, instanceName, readOnly);
                isWorking = true;
            }
            catch
            {
                isWorking = false;
            }
        }

        public long RawValue
        {
            set
            {
                try
                {
                    if (isWorking)
                    {

                        performanceCounter.RawValue = value;
                    }
                }
                catch
                {
                    // The first failed write disables the counter for good, so later writes do
                    // nothing.
                    isWorking = false;
                }
            }
        }

        public long IncrementBy(long value)
        {
            try
            {
                if (isWorking)
                {
                    return performanceCounter.IncrementBy(value);
                }
            }
            catch
            {
                isWorking = false;
            }

            // Returns 0 when the counter is disabled or has just failed.
            return 0;
        }
    }
}
