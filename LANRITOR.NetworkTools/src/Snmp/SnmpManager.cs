/*
 * Wraps an IManager so callers can query an SNMP agent by address and OID, while this object
 * supplies the port and default timeouts. Single reads go straight to Get and GetNext.
 * GetTableOIDs walks each requested subtree through SafeSnmpWalk, and GetOIDs issues one Get per
 * OID; both key their results by the requested OID string. Private validators check for printable
 * text, child ordinals in a MIB entry and OID shape. Dispose releases the wrapped manager and sets
 * it to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetToolWorks.Snmp;
using NetToolWorks.Snmp.Mib;
using NetToolWorks.Snmp.Management;
using LANRITOR.Common.Snmp;
using System.Text.RegularExpressions;
using log4net;
using System.Reflection;

using LANRITOR.NetworkTools;

namespace LANRITOR.NetworkTools.Snmp
{
    /// <summary>
    /// Wrapper class for the NetToolWorks.Snmp.Management.IManager class.
    /// Acts as a management station to get MIB values from a device.
    /// Provides access to the IManager Get methods.
    /// </summary>
    public class SnmpManager : IDisposable
    {
        #region Private member variables
        private IManager manager;
        /// <summary>
        /// Only a reference to the factory that built the manager; Dispose simply drops it.
        /// </summary>
        private ManagerFactory factory;
        /// <summary>
        /// Agent port passed to every request. It starts at 161, and the Port setter keeps it
        /// within 1 to 65535.
        /// </summary>
        private int port;
        private string snmpName;
        private string snmpType;
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Public properties

        /// <summary>
        ///     Agent SNMP request response port. 161 by default.
        /// </summary>
        public int Port
        {
            get { return port; }
            // Out-of-range values fall back to 161 instead of throwing, so both 0 and 70000 store
            // 161.
            set { port = (value < 1) || (value > 65535) ? 161 : value; }
        }

        /// <summary>
        /// MIB model name populated to NMS by different vendor. Some vendor may not be able to adhere strictly to MIB v2.
        /// The NMS needs to differentiate and query certain OIDs individually..
        /// </summary>
        public string SnmpName
        {
            get { return snmpName; }
            set { snmpName = value; }
        }
        /// <summary>
        /// Type of SNMP enabled device to be populated by snmp agent.
        /// </summary>
        public string SnmpType
        {
            get { return snmpType; }
            set { snmpType = value; }
        }

        #endregion


        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SnmpManager"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="factory">The manager factory.</param>
        public SnmpManager(IManager manager, ManagerFactory factory)
        {
            this.manager = manager;
            this.factory = factory;
            this.port = 161;
        }
        #endregion

        #region Public method
        #region Methods that wrap the IManager.Get* methods
        /// <summary>
        /// Gets the variable(s) specified from an agent.
        /// </summary>
        /// <param name="ipAddress">The agent's IP address.</param>
        /// <param name="oid">The OID to query.</param>
        /// <returns>A collection containing the result.</returns>
        public SnmpVariableCollection Get(string ipAddress, string oid)
        {
            // Uses a fixed 5000 ms timeout; the overload below lets the caller choose the timeout.
            return this.manager.Get(ipAddress, this.port, oid, 5000);
        }
        public SnmpVariableCollection Get(string ipAddress, string oid, int timeOutInMilliseconds)
        {
            return this.manager.Get(ipAddress, this.port, oid, timeOutInMilliseconds);
        }
        
        public SnmpVariableCollection GetNext(string ipAddress, string oid)
        {
            return this.manager.GetNext(ipAddress, this.port, oid, 5000);
        }

        #endregion

        public Dictionary<string, SnmpVariableCollection> GetTableOIDs(string ip, string[] oids)
        {
            // A null array returns null rather than an empty dictionary, so callers must check for
            // both.
            if (oids == null) return null;
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("GetTableOIDs: Device: {0}, oids: {1}.", ip, oids.ToString());
            }

            SnmpVariableCollection walkedOID = null;
            Dictionary<string, SnmpVariableCollection> oidsToReturn = new Dictionary<string, SnmpVariableCollection>();
            foreach (string oid in oids)
            {
                // A fresh one-element array is passed because SafeSnmpWalk overwrites its entries
                // as it advances. An exception thrown by the walk ends this loop and loses the
                // results gathered so far.
                walkedOID = SafeSnmpWalk(ip, this.port, new string[] { oid }, 5000);
                if (walkedOID != null)
                {
                    // Add throws on a key that is already present, so the oids array must not
                    // repeat an OID.
                    oidsToReturn.Add(oid, walkedOID);
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("GetTableOIDs: Device: {0}, oid: {1}. SNMP Walk succeeded.", ip, oid);
                    }
                }
                else
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("GetTableOIDs: Device: {0}, oids: {1}. SNMP Walk failed.", ip, oid);
                    }
            }
            return oidsToReturn;
        }
        public Dictionary<string, SnmpVariableCollection> GetOIDs(string ip, string[] oids)
        {
            if(oids == null) return null;
            
            SnmpVariableCollection walkedOID = null;
            Dictionary<string, SnmpVariableCollection> oidsToReturn = new Dictionary<string, SnmpVariableCollection>();
            foreach(string oid in oids){
                // Unlike GetTableOIDs, this reads only the exact OID with Get and does not walk a
                // subtree. A null reply is skipped, so the dictionary may hold fewer entries than
                // were requested.
                walkedOID = manager.Get(ip, this.port, new string[] {oid}, 5000);
                if (walkedOID != null) {
                    oidsToReturn.Add(oid, walkedOID);
                }
            }
            return oidsToReturn;
        }

        /// <summary>
        /// Check to prevent the infinite loop while calling
        /// GetNext.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        private SnmpVariableCollection SafeSnmpWalk(string ipAddress, int port, string[] oids, int timeout)
        {

            // stack collects the variables found in the subtree and becomes the return value.
            // walkOIDs is the caller's array, updated in place to hold the OIDs for the next
            // GetNext.
            SnmpVariableCollection stack = new SnmpVariableCollection();
            SnmpVariableCollection response = new SnmpVariableCollection();
            int offset = 0;
            string[] walkOIDs = oids;
            string startOid = oids[0];
            bool error = false;
            Dictionary<string, bool> visited = new Dictionary<string, bool>(StringComparer.CurrentCultureIgnoreCase);
            try
            {
                while (!error)
                {
                    // Each round asks for the successor of the last OID seen; the first round
                    // starts from startOid itself.
                    response = manager.GetNext(ipAddress, port, walkOIDs, timeout);
                    if (response != null)
                    {
                        int responseCount = response.Count;
                        for (int r = 0; r < responseCount; r++)
                        {
                            SnmpVariable var = response[r];
                            walkOIDs[r] = var.ObjectIdentifier;
                            // A dot is appended so that a sibling is not taken for a child. For
                            // startOid 1.3.6.1.2.1.2.2, a reply of 1.3.6.1.2.1.2.20.0 ends the
                            // walk. The test checks the first response entry.
                            if (!response[0].ObjectIdentifier.StartsWith(startOid.EndsWith(".") ? startOid : startOid + "."))
                            {
                                error = true;
                                break; //finish
                            }
                            else
                            {
                                stack.Add(response[r]);//store the response continue looping
                                // A repeated OID means the agent has stopped advancing. The
                                // repeated variable has already been added to stack when the walk
                                // ends.
                                if (visited.ContainsKey(response[r].ObjectIdentifier))
                                {
                                    error = true;
                                    break;
                                }
                                visited.Add(response[r].ObjectIdentifier, true);
                            }
                        }
                    }
                    else
                    {
                        error = true;
                        break;
                    }

                    if (error) break;

                    // Caps the walk at 1024 GetNext rounds, so a larger table comes back only in
                    // part.
                    if (++offset >= 1024) //Do not allow more than 1024 iterations
                        break;
                }
            }
            catch (SnmpManagementException ex)
            {
                if (ex.SnmpMessage != null)
                {
                    // A NoSuchName error status becomes NoSuchSnmpObjectException. Any other
                    // status, or an exception with no SNMP message, becomes
                    // NoSnmpResponseException. Both carry the starting OID.
                    if (ex.SnmpMessage.PDU.ErrorStatus == SnmpErrorStatus.NoSuchName)
                        throw new NoSuchSnmpObjectException(ex) { Oid = startOid };
                    else
                        throw new NoSnmpResponseException(ex) { Oid = startOid };
                }
                else
                    throw new NoSnmpResponseException(ex) { Oid = startOid };
            }
            // An empty walk yields null rather than an empty collection, and GetTableOIDs uses
            // that to leave the OID out.
            if (stack.Count != 0)
                return stack;
            else
                return null;
        }

        private bool IsStringPrintable(string instr)
        {

            // Null gives false and an empty string gives true. At the first character above 127
            // the flag flips to false, so "abc" is true and "café" is false.
            bool retval = (instr != null);
            int len = retval ? instr.Length : 0;
            for (int ix = 0; ix < len; ix++)
            {
                if (instr[ix] > 127)
                {
                    retval = !retval;
                    break;
                }

            }
            return retval;
        }
        private int FindOrdinal(MibNode entryNode, string name)
        {
            // Counts children until the name matches, giving a zero-based position. With children
            // a, b, c, the name b gives 1, and z runs the count to Children.Count, which returns
            // -1.
            int found = 0;
            foreach (MibNode child in entryNode.Children)
            {
                if (child.Name == name)
                {
                    break;
                }

                found += 1;
            }

            return (found != entryNode.Children.Count) ? found : -1;
        }

        private bool VerifyOIDIntegrity(SnmpVariableCollection variables, string oidRequested)
        {
            bool verified = false;

            try
            {
                // Every variable must pass IsValidOID and must contain oidRequested as a substring
                // anywhere in its OID. The first failure returns false, and an empty collection
                // also returns false.
                foreach (SnmpVariable v in variables)
                {
                    //check if the OID has an index. OID index - is an integer suffix to a valid OID. an OID without an index is invalid 

                    if (IsValidOID(v.ObjectIdentifier) && v.ObjectIdentifier.Contains(oidRequested)) 
                        verified = true;
                    else
                    {
                        verified = false;    
                        return verified;
                    }
                }
            }
            catch (Exception)
            {
                verified = false;
            }
            return verified;
        }

        private bool IsValidOID(string p)
        {
            bool retVal = false;
            // Matches exactly eleven dot-separated parts, the first ten being single digits.
            // 1.3.6.1.2.1.2.2.1.2.5 matches; 1.3.6.1.2.1.1.1.0, which has nine parts, does not.
            Regex oidPattern = new Regex(@"^[0-9]([\.][0-9]){9}[\.][0-9]+$");
            try
            {
                if (!string.IsNullOrEmpty(p))
                {
                    //check if oid matches pattern for a valid oid
                    retVal = oidPattern.IsMatch(p);
                }
                else
                    retVal = false;
            }
            catch (Exception)
            {
                retVal = false;
            }
            finally
            {
                oidPattern = null;
            }
            return retVal;
        }

        private bool IsValidInteger(string index)
        {
            bool retVal = false;
            // Accepts digits optionally led by a minus sign, so 42 and -7 match and 4a does not. A
            // null index makes IsMatch throw, and the catch turns that into false.
            Regex intPattern = new Regex(@"^([-]|[0-9])[0-9]*$", RegexOptions.None);
            try
            {
                retVal = intPattern.IsMatch(index);
            }
            catch (Exception)
            {
                retVal = false;
            }
            finally
            {
                intPattern = null;
            }
            return retVal;
        }

        public void Dispose()
        {
            if (manager != null)
            {
                manager.Dispose();
                manager = null;
            }
            if (factory != null) factory = null;
        }

        #endregion
    }
}
