/*
 * A serializable record of one export job: its GUID, the library item it exports, the produced
 * file's details and its status. The constructor sets only the GUID and name, so ExportFile stays
 * null and Status keeps its type's default until assigned.
 */
using System;
using LANRITOR.Common.Automation;

namespace LANRITOR.Common.Automation
{
    [Serializable]
    public class ExportJob
    {
        public Guid JobGuid
        {
            get;
            set;
        }

        public string ExportLibraryItemName
        {
            get;
            set;
        }

        public ExportFileInfo ExportFile
        {
            get;
            set;
        }

        public ExportJobStatus Status
        {
            get;
            set;
        }

        public ExportJob(Guid jobGuid, string libraryItemName)
        {
            this.JobGuid = jobGuid;
            this.ExportLibraryItemName = libraryItemName;
        }
    }    
}
