using System;
using System.Text;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// Asks for summary information; each entry in RequestedInformation becomes one repeated
    /// element.
    /// </summary>
    public class Msvm_VirtualSystemManagementService_GetSummaryInformationInput
    {
        public string NameSpace { get; set; }
        /// <summary>
        /// These are numeric information codes. They are written in array order, and duplicates are
        /// sent as they stand.
        /// </summary>
        public uint[] RequestedInformation { get; set; }
        public Msvm_VirtualSystemManagementService_GetSummaryInformationInput(string nameSpace,uint[] requestedInformation)
        {
            NameSpace = nameSpace;
            RequestedInformation = requestedInformation;
        }
        public virtual string ToXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<p:GetSummaryInformation_INPUT xmlns:p=""http://schemas.microsoft.com/wbem/wsman/1/wmi/");
            sb.Append(String.Format(@"{0}/Msvm_VirtualSystemManagementService"" >", NameSpace));
            // An empty array sends no RequestedInformation elements, and a null array throws here.
            foreach (uint uitem in RequestedInformation)
            {
                sb.Append(String.Format(@"<p:RequestedInformation>{0}</p:RequestedInformation>", uitem));
            }
            sb.Append("</p:GetSummaryInformation_INPUT>");
            return sb.ToString();
        }
    }
}
