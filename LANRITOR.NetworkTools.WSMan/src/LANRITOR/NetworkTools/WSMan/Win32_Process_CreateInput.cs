using System;
using System.Security;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// The command line is the only parameter sent to Win32_Process.Create.
    /// </summary>
    public class Win32_Process_CreateInput
    {
        public string CommandLine { get; set; }
        public Win32_Process_CreateInput(string cmd) { CommandLine = cmd; }
        public virtual string ToXml()
        {
            // Escaping keeps quotes, ampersands and angle brackets in the command from breaking
            // the XML.
            return String.Format("<p:Create_INPUT xmlns:p=\"http://schemas.microsoft.com/wbem/wsman/1/wmi/root/cimv2/Win32_Process\" ><p:CommandLine >{0}</p:CommandLine></p:Create_INPUT>", SecurityElement.Escape(CommandLine));
        }
    }
}
