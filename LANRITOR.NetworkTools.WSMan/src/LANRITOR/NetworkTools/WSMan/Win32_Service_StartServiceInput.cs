namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// StartService takes no parameters, so the body is an empty input element.
    /// </summary>
    public class Win32_Service_StartServiceInput
    {
        
        public virtual string ToXml()
        {
            return "<p:StartService_INPUT xmlns:p=\"http://schemas.microsoft.com/wbem/wsman/1/wmi/root/cimv2/Win32_Service\" />";
        }
    }
}
