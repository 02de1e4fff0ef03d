/*
 * Caches CIM class metadata per IP address in one process-wide instance reached through Instance.
 * Classes are stored under their lowercased name, so TryGetCimClassMetaData matches any casing,
 * and adding a class whose name matches an existing one for the same address replaces the earlier
 * entry.
 */
using LANRITOR.NetworkTools.Wmi;
using System;
using System.Collections.Generic;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// Represents a CIM METADATA Repository .
    /// </summary>
    public class CimMetaDataRepository
    {
        /// <summary>
        /// Created lazily on the first read of Instance; instanceLock ensures concurrent first
        /// callers all receive the same object.
        /// </summary>
        static CimMetaDataRepository instance;
        static readonly object instanceLock = new object();
        /// <summary>
        /// Outer key is the IP address string compared exactly as given; inner key is the
        /// lowercased class name.
        /// </summary>
        Dictionary<string, Dictionary<string,CimClassMetaData>> CimClasses;
        public static CimMetaDataRepository Instance
        {
            get 
            { 
                lock (instanceLock)
                {
                    if (instance == null) 
                    { 
                        instance = new CimMetaDataRepository(); 
                    } return instance; 
                }
            }
        }

        CimMetaDataRepository() 
        {
            CimClasses = new Dictionary<string, Dictionary<string, CimClassMetaData>>();
        }

        public void AddCimClassMetaData(string ipAddress, CimClassMetaData cimClass)
        {
            // Locking on the repository serializes adds against lookups, since Dictionary does not
            // support a write running alongside other reads or writes.
            lock(this)
			{
                if (!CimClasses.ContainsKey(ipAddress))
                {
                    CimClasses[ipAddress] = new Dictionary<string, CimClassMetaData>();
                }
                CimClasses[ipAddress][cimClass.Name.ToLower()] = cimClass;
			}
        }

        public bool TryGetCimClassMetaData(string ipAddress, string cimClassName, out CimClassMetaData cimClass)
        {
            lock (this)
            {
                bool isFound = false;
                cimClass = null;
                if (CimClasses.ContainsKey(ipAddress))
                {
                    var classes = CimClasses[ipAddress];
                    // For example "Win32_Service" is looked up as "win32_service", the same key
                    // AddCimClassMetaData stored it under.
                    if (classes.ContainsKey(cimClassName.ToLower()))
                    {
                        cimClass = classes[cimClassName.ToLower()];
                        isFound = true;
                    }
                }
                return isFound;
            }
        }
    }
}
