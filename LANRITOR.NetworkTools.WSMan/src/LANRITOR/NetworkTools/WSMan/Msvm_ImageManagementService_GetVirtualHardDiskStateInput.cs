using System;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// Queries the state of one disk file through the image management service in NameSpace.
    /// </summary>
    public class Msvm_ImageManagementService_GetVirtualHardDiskStateInput
    {
        public string NameSpace { get; set; }
        public string Path { get; set; }
        public Msvm_ImageManagementService_GetVirtualHardDiskStateInput(string nameSpace, string path)
        {
            NameSpace = nameSpace;
            Path = path;
        }
        public virtual string ToXml()
        {
            // NameSpace forms part of the URI, and Path is inserted with XML special characters escaped.
            return String.Format("<p:GetVirtualHardDiskState_INPUT xmlns:p=\"http://schemas.microsoft.com/wbem/wsman/1/wmi/{0}/Msvm_ImageManagementService\" ><p:Path>{1}</p:Path></p:GetVirtualHardDiskState_INPUT>", NameSpace, System.Security.SecurityElement.Escape(Path));
        }
    }
}
