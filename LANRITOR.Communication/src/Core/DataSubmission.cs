/*
 * Serializable unit posted to the peer in one call: an arbitrary header object, the sender's
 * current MaxPackageID and the packages being delivered.
 */
using System;
using System.Collections.Generic;


namespace LANRITOR.Communication.Core
{
    [Serializable]
    public class DataSubmission
    {
        private object m_header;
        private int currentMaxPackageID;
        private List<Package> m_packages;

        public object Header
        {
            get { return m_header; }
            set { this.m_header = value; }
        }

        public int CurrentMaxPackageID
        {
            get { return currentMaxPackageID; }
            set { currentMaxPackageID = value; }
        }

        public DataSubmission()
        {
            m_packages = new List<Package>();

        }

        public void AddPackage(Package package)
        {
            m_packages.Add(package);
        }

        /// <summary>
        /// Returns a copy of the list, so callers can change it without affecting this submission;
        /// the Package objects themselves are shared.
        /// </summary>
        public List<Package> GetPackages()
        {
            return new List<Package>(m_packages);
        }
    }
}
