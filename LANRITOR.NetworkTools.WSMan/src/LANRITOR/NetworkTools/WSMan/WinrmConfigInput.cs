using System;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// Settings for the remote management service, written as one configuration document.
    /// </summary>
    public class WinrmConfigInput
    {
        public int MaxEnvelopeSizekb { get; set; }
        public string AuthBasic { get; set; }
        public int EnumerationTimeoutms { get; set; }
        public int MaxConnections { get; set; }
        public int MaxConcurrentOperationsPerUse { get; set; }
        /// <summary>
        /// The defaults raise the envelope to 2000 KB, set the enumeration timeout to 240000 ms (4
        /// minutes) and turn Basic authentication on.
        /// </summary>
        public WinrmConfigInput(int maxEnvelopeSizekb = 2000, bool authBasic = true, int enumerationTimeoutms = 240000, int maxConnections = 50, int maxConcurrentOperationsPerUse = 1500)
        {
            MaxEnvelopeSizekb = maxEnvelopeSizekb;
            // The flag is stored as the text "True" or "False" because it is placed straight into
            // the XML.
            AuthBasic = authBasic ? "True" : "False";
            EnumerationTimeoutms = enumerationTimeoutms;
            MaxConnections = maxConnections;
            MaxConcurrentOperationsPerUse = maxConcurrentOperationsPerUse;
        }
        public virtual string ToXml()
        {
            // AuthBasic is written twice, once under Client and once under Service, so both sides
            // change together.
            return String.Format("<cfg:Config xmlns:cfg=\"http://schemas.microsoft.com/wbem/wsman/1/config\" xml:lang=\"en-US\"><cfg:MaxEnvelopeSizekb>{0}</cfg:MaxEnvelopeSizekb><cfg:Client><cfg:Auth><cfg:Basic>{1}</cfg:Basic></cfg:Auth></cfg:Client><cfg:Service><cfg:EnumerationTimeoutms>{2}</cfg:EnumerationTimeoutms><cfg:MaxConnections>{3}</cfg:MaxConnections> <cfg:MaxConcurrentOperationsPerUser>{4}</cfg:MaxConcurrentOperationsPerUser><cfg:Auth><cfg:Basic>{1}</cfg:Basic></cfg:Auth></cfg:Service></cfg:Config>", MaxEnvelopeSizekb, AuthBasic, EnumerationTimeoutms, MaxConnections, MaxConcurrentOperationsPerUse);
        }
    }

}
