using System;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// Sends a single disk path and asks for its setting data. NameSpace chooses which WMI
    /// namespace handles the request.
    /// </summary>
    public class Msvm_ImageManagementService_GetVirtualHardDiskSettingDataInput
    {
        public string NameSpace { get; set; }
        public string Path { get; set; }
        public Msvm_ImageManagementService_GetVirtualHardDiskSettingDataInput(string nameSpace, string path)
        {
            NameSpace = nameSpace;
            Path = path;
        }
        public virtual string ToXml()
        {
            // The path is written with XML special characters escaped.
            return String.Format("<p:GetVirtualHardDiskSettingData_INPUT xmlns:p=\"http://schemas.microsoft.com/wbem/wsman/1/wmi/{0}/Msvm_ImageManagementService\" ><p:Path>{1}</p:Path></p:GetVirtualHardDiskSettingData_INPUT>", NameSpace, System.Security.SecurityElement.Escape(Path));
        }
    }
}
