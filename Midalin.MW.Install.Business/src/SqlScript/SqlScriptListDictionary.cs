/*
 * Keeps a process-wide dictionary of SqlScriptList objects keyed by database version, created
 * lazily as a single shared instance. Add and Remove take the same static lock that guards
 * creation, while plain reads go straight to the base Dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Midalin.MW.Install.Business.SqlScript
{
    public sealed class SqlScriptListDictionary : Dictionary<string, SqlScriptList>, IDisposable
    {
        private static readonly object rootLocker = new object();
        private static volatile SqlScriptListDictionary instance;

        private SqlScriptListDictionary()
        { }

        public static SqlScriptListDictionary Instance
        {
            get
            {
                // Double-checked locking: the volatile field lets the unlocked first test see a
                // fully built instance, and the second test inside the lock stops two threads from
                // both creating one.
                if (instance == null)
                {
                    lock (rootLocker)
                    {
                        if (instance == null)
                        {
                            instance = new SqlScriptListDictionary();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Keys on DbVersion; a list whose version is already present is ignored, so the first one
        /// added stays.
        /// </summary>
        public void Add(SqlScriptList scriptList)
        {
            lock (rootLocker)
            {
                if (!this.ContainsKey(scriptList.DbVersion))
                {
                    base.Add(scriptList.DbVersion, scriptList);
                }
            }
        }//end of Add()
		
		/// <summary>
		/// Hides the base Remove so the list is disposed and the removal logged, and does nothing
		/// for an absent version; a call made through a Dictionary-typed reference runs the base
		/// Remove instead.
		/// </summary>
		public new void Remove(string version)
        {
            if ( this.Keys.Contains( version ) )
            {
                lock (rootLocker)
                {
                    this[version].Dispose();
                    base.Remove(version);
                    LANRITOR.Setup.SetupLog.Info("Removed " + version + " from SqlScriptExecutorDictionary");
                }
            }
        }//end of Remove

        /// <summary>
        /// Disposes every list but leaves all entries in the dictionary.
        /// </summary>
        public void Dispose()
        {
            foreach (SqlScriptList scriptList in this.Values)
            {
                scriptList.Dispose();
            }
        }

    }//end of class

}//end of namespace
