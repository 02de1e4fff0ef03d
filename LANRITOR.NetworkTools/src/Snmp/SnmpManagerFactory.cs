/*
 * Builds SnmpManager instances for SNMP versions 1, 2c and 3 from the program's authentication
 * options, through a shared factory object returned by Instance. CreateSNMPManager picks a
 * NetToolWorks manager by version. For version 3 with privacy, it also maps the program's privacy
 * enum onto the library's. The result is wrapped together with the ManagerFactory that made it. An
 * unhandled version or a null manager ends in an ApplicationException.
 */
using System;
using NetToolWorks.Snmp;
using NetToolWorks.Snmp.Management;
using NetToolWorks.Snmp.Mib;
using LANRITOR.Common.Snmp;
using log4net;
using System.Reflection;
using LANRITOR.NetworkTools;

namespace LANRITOR.NetworkTools.Snmp {
    public class SnmpManagerFactory {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Declared volatile so that a thread reading the field outside the lock sees a fully
        /// constructed instance.
        /// </summary>
        private static volatile SnmpManagerFactory m_Instance = null;
        public static SnmpManagerFactory Instance() {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both passed the outer test from each creating
            // one.
            if(m_Instance == null) {
                lock(typeof(SnmpManagerFactory)) {
                    if(m_Instance == null) {
                        m_Instance = new SnmpManagerFactory();
                    }
                }
            }
            return m_Instance;
        }
        private NetToolWorks.Snmp.SnmpPrivacyAlgorithm ConvertPrivacyAlgorithm(LANRITOR.Common.Snmp.SnmpPrivacyAlgorithm midalinAlgorithm) 
        {
            // Starts at None, so any value without a case below falls through default and is
            // returned as None. AES128 maps to Aes, and TripleDES maps to TripleDes.
            NetToolWorks.Snmp.SnmpPrivacyAlgorithm algo = NetToolWorks.Snmp.SnmpPrivacyAlgorithm.None;
            switch (midalinAlgorithm)
            {
                case LANRITOR.Common.Snmp.SnmpPrivacyAlgorithm.None:
                    algo = NetToolWorks.Snmp.SnmpPrivacyAlgorithm.None;
                    break;
                case LANRITOR.Common.Snmp.SnmpPrivacyAlgorithm.AES128:
                    algo = NetToolWorks.Snmp.SnmpPrivacyAlgorithm.Aes;
                    break;
                case LANRITOR.Common.Snmp.SnmpPrivacyAlgorithm.AES192:
                    algo = NetToolWorks.Snmp.SnmpPrivacyAlgorithm.Aes192;
                    break;
                case LANRITOR.Common.Snmp.SnmpPrivacyAlgorithm.AES256:
                    algo = NetToolWorks.Snmp.SnmpPrivacyAlgorithm.Aes256;
                    break;
                case LANRITOR.Common.Snmp.SnmpPrivacyAlgorithm.TripleDES:
                    algo = NetToolWorks.Snmp.SnmpPrivacyAlgorithm.TripleDes;
                    break;
                case LANRITOR.Common.Snmp.SnmpPrivacyAlgorithm.DES:
                    algo = NetToolWorks.Snmp.SnmpPrivacyAlgorithm.Des;
                    break;
                default:
                    break;
            }
            return algo;
        }

        public SnmpManager CreateSNMPManager(MwSnmpVersion version, SNMPAuthenticationOptions options) {
            ManagerFactory mgrFactory = new ManagerFactory();
            IManager mgr = null;

            switch(version) {
                case MwSnmpVersion.SnmpVersion1:
                    // The as cast yields null for options that are not
                    // SNMPAuthenticationOptions12c, and reading Community then throws
                    // NullReferenceException. Versions 1 and 2c differ only in the factory method
                    // called.
                    mgr = mgrFactory.GetVersion1Manager((options as SNMPAuthenticationOptions12c).Community);
                    break;
                case MwSnmpVersion.SnmpVersion2c:
                    mgr = mgrFactory.GetVersion2CManager(
                               (options as SNMPAuthenticationOptions12c).Community);

                    break;
                case MwSnmpVersion.SnmpVersion3:

                    // A direct cast, so options of any other type throw InvalidCastException here.
                    SNMPAuthenticationOptions3 options3 = (SNMPAuthenticationOptions3) options;

                    // A context object is always created; its Name is set only when ContextName is
                    // non-empty and is otherwise left unset.
                    SnmpContextInformation setSnmpContext = null;
                    //Context name
                    //if SnmpContextInformation is null, this mean the request context name will be same as the principle name.
                    if (!string.IsNullOrEmpty(options3.ContextName)) 
                    {
                        setSnmpContext = new SnmpContextInformation();
                        setSnmpContext.Name = options3.ContextName;
                    }
                    else
                        setSnmpContext = new SnmpContextInformation();
                  
                    // Privacy is considered only when authentication is on. With both, the call
                    // passes the user name, both passwords, the authentication algorithm and the
                    // mapped privacy algorithm. Authentication alone drops the privacy arguments,
                    // and without authentication only the user name is passed.
                    if (options3.Authentication)
                    {
                        if (options3.Privacy)
                        {
                        NetToolWorks.Snmp.SnmpPrivacyAlgorithm privacyAlgo = ConvertPrivacyAlgorithm(options3.PrivacyAlgorithm);
                        if (setSnmpContext == null)
                            mgr = mgrFactory.GetVersion3Manager(
                                options3.Username,
                                options3.AuthenticationPassword, //auth
                                options3.AuthenticationAlgorithm, options3.PrivacyPassword, privacyAlgo);
                        else
                            mgr = mgrFactory.GetVersion3Manager(
                                options3.Username,
                                options3.AuthenticationPassword, //auth
                                options3.AuthenticationAlgorithm, options3.PrivacyPassword, privacyAlgo, setSnmpContext);
                        }
                        else
                        {
                            if (setSnmpContext == null)
                                mgr = mgrFactory.GetVersion3Manager(
                                    options3.Username,
                                    options3.AuthenticationPassword, //auth
                                    options3.AuthenticationAlgorithm);
                            else
                                mgr = mgrFactory.GetVersion3Manager(
                                    options3.Username,
                                    options3.AuthenticationPassword, //auth
                                    options3.AuthenticationAlgorithm,
                                    setSnmpContext);
                                
                        }
                       
                    }
                    else
                        mgr = mgrFactory.GetVersion3Manager(options3.Username);
                    break;
            }
            // mgr stays null when version matches none of the three cases or when the library
            // returns null. The message names the version and the options type, or "null" if there
            // are no options.
            if(mgr == null) {
                throw new ApplicationException(string.Format("Could not create SnmpManager for SNMP Version: {0} with authentication options of {1}",
                                                    version, options == null ? "null" : options.GetType().Name));
            }

            // The ManagerFactory is handed over with the manager, so SnmpManager keeps a reference
            // to it until Dispose.
            return new SnmpManager(mgr, mgrFactory);
        }
    }
}
