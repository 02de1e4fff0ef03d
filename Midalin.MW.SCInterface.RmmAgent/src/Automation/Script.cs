/*
 * Serializable data shapes describing an automation script. Script carries its identity, packaging
 * and targeting, together with a list of Parameter entries and an Output description. Both hash
 * properties follow one rule: assigning FileHash or AutomatedTaskParameterFileHash also writes the
 * matching MD5 property, whose setter is private, so the two always hold the same string. Both
 * Script constructors leave Type as Batch and Output as a fresh Output.
 */
using LANRITOR.Common;
using System;
using System.Collections.Generic;

namespace Midalin.MW.SCInterface.RmmAgent.Automation
{
    [Serializable]
    public class Script
    {
        private string _fileHash;

        /// <summary>
        /// Stores each argument as given. The Parameters and TargetOSList references are kept as
        /// passed, so later changes made through the caller's lists show up on this script.
        /// runExeclusively feeds RunExclusively and runOnOM feeds RunOnOnsiteManager.
        /// </summary>
        public Script(int scriptID, string entryPointFileName, string fileName, int scriptIDFromSC, Version earliestMWVersionSupported,
            string fileHash, long byteSize, Guid scriptGuid, Guid scriptRevisionGuid, string version, bool runOnOM,
            List<Parameter> parameters, List<TargetOS> targetOSs, bool runExeclusively, string scriptName)
            : this()
        {
            ScriptID = scriptID;
            EntryPointFileName = entryPointFileName;
            FileName = fileName;
            ScriptIDFromSC = scriptIDFromSC;
            EarliestMWVersionSupported = earliestMWVersionSupported;
            // Assigning through the FileHash setter fills MD5Hash too.
            FileHash = fileHash;
            ByteSize = byteSize;
            ScriptGuid = scriptGuid;
            ScriptRevisionGuid = scriptRevisionGuid;
            Version = version;
            RunOnOnsiteManager = runOnOM;
            Parameters = parameters;
            TargetOSList = targetOSs;
            RunExclusively = runExeclusively;
            ScriptName = scriptName;

            Type = TechnologyType.Batch;
            Output = new Output();
        }

        /// <summary>
        /// Parameters, TargetOSList, FileHash and MD5Hash stay null until they are assigned.
        /// </summary>
        public Script()
        {
            Type = TechnologyType.Batch;
            Output = new Output();
        }

        public int ScriptID { get; set; }
        public string EntryPointFileName { get; set; }
        public string FileName { get; set; } // The compressed file name
        public string ScriptName { get; set; }
        public int ScriptIDFromSC { get; set; }
        public Version EarliestMWVersionSupported { get; set; }
        public string FileHash // The hash value of the compressed file
        {
            get
            {
                return _fileHash;
            }

            set
            {
                // Assigning null clears both properties, and no check is made on the form of the
                // string.
                _fileHash = value;
                MD5Hash = value; // Needed due to bug in TaskAgent.
            }
        }
        /// <summary>
        /// This can be set only through FileHash, so it reads null until FileHash is assigned.
        /// </summary>
        public string MD5Hash { get; private set; }
        public long ByteSize { get; set; }
        public Guid ScriptGuid { get; set; }
        public Guid ScriptRevisionGuid { get; set; }
        public string Version { get; set; }
        public bool RunOnOnsiteManager { get; set; }

        [Obsolete("Being used by the OM data access layer - functionally does nothing")]
        public Output Output { get; set; }

        public List<Parameter> Parameters { get; set; }
        public List<TargetOS> TargetOSList { get; set; }

        [Obsolete("Being used by the OM data access layer - functionally does nothing")]
        public TechnologyType Type { get; set; }

        [Obsolete("No longer supported in MW 9.0 or higher")]
        public bool UseLegacyDeploymentPath { get; set; }
        public bool RunExclusively { get; set; }
    }

    [Serializable]
    public class Output
    {
        /// <summary>
        /// This starts null, and nothing in this class fills it.
        /// </summary>
        public Dictionary<int, string> ResultCodes { get; set; }
        public OutputType StandardOutputType { get; set; }

        public Output()
        {
            // The default is String (2), because OutputType has no member for zero.
            StandardOutputType = OutputType.String;
        }
    }

    [Serializable]
    public class Parameter
    {
        private string _automatedTaskParameterFileHash;

        public Parameter()
        {
        }

        public Parameter(string key, ParameterType type, bool optional, string defaultValue,
                            int? length, int? maxValue, int? minValue,
                            int? automatedTaskParameterFileID, string automatedTaskParameterFileHash, int? automatedTaskParameterFileSizeInBytes)
        {
            Key = key;
            Type = type;
            Optional = optional;
            DefaultValue = defaultValue;
            Length = length;
            MaxValue = maxValue;
            MinValue = minValue;
            AutomatedTaskParameterFileID = automatedTaskParameterFileID;
            AutomatedTaskParameterFileHash = automatedTaskParameterFileHash;
            AutomatedTaskParameterFileSizeInBytes = automatedTaskParameterFileSizeInBytes;
        }

        /// <summary>
        /// Leaves Length, MaxValue, MinValue and all three file fields null.
        /// </summary>
        public Parameter(string key, ParameterType type, bool optional, string defaultValue)
                            : this(key, type, optional, defaultValue, null, null, null, null, null, null)
        { }

        public string Key { get; set; }
        public ParameterType Type { get; set; }
        public bool Optional { get; set; }
        public string DefaultValue { get; set; }
        public int? Length { get; set; }
        public int? MaxValue { get; set; }
        public int? MinValue { get; set; }
        public int? AutomatedTaskParameterFileID { get; set; }
        public string AutomatedTaskParameterFileHash
        {
            get
            {
                return _automatedTaskParameterFileHash;
            }

            set
            {
                // Mirrors the value into AutomatedTaskParameterFileMD5 under the same rule as
                // Script.FileHash, so null clears both.
                _automatedTaskParameterFileHash = value;
                AutomatedTaskParameterFileMD5 = value; // Needed due to bug in TaskAgent.
            }
        }
        /// <summary>
        /// This reads null until AutomatedTaskParameterFileHash is assigned.
        /// </summary>
        public string AutomatedTaskParameterFileMD5 { get; private set; }
        public int? AutomatedTaskParameterFileSizeInBytes { get; set; }
    }
}
