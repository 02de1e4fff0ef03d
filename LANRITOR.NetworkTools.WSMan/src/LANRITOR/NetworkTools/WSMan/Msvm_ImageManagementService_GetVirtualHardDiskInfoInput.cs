using System;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// NameSpace is placed inside the resource URI, so it must be in URI path form for the
    /// virtualization namespace.
    /// </summary>
    public class Msvm_ImageManagementService_GetVirtualHardDiskInfoInput
    {
        public string NameSpace { get; set; }
        public string Path { get; set; }
        public Msvm_ImageManagementService_GetVirtualHardDiskInfoInput(string nameSpace, string path)
        {
            NameSpace = nameSpace;
            Path = path;
        }
        public virtual string ToXml()
        {
            // Path goes into the element with XML special characters escaped.
            return String.Format("<p:GetVirtualHardDiskInfo_INPUT xmlns:p=\"http://schemas.microsoft.com/wbem/wsman/1/wmi/{0}/Msvm_ImageManagementService\" ><p:Path>{1}</p:Path></p:GetVirtualHardDiskInfo_INPUT>", NameSpace, System.Security.SecurityElement.Escape(Path));
        }
    }
}
