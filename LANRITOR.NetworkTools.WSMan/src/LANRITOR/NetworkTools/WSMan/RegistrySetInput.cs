using System;
using Microsoft.Win32;
using System.Security;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// Builds input for StdRegProv set methods; Name must match the method that fits Kind.
    /// </summary>
    public class RegistrySetInput : RegistryGetInput
    {
        public Object Value { get; set; }
        public RegistryValueKind Kind { get; set; }
        public RegistrySetInput(string name) : base(name) { }
        public RegistrySetInput(string name, uint hDefKey, string sSubKeyName, string sValueName, Object value, RegistryValueKind kind) : base(name, hDefKey, sSubKeyName, sValueName)
        {
            Value = value;
            Kind = kind;
        }
        public override string ToXml()
        {
            // Only DWord is written as uValue. Every other kind, including multi-string and
            // binary, goes into sValue as a string.
            string sValueNodeName;
            if (Kind == RegistryValueKind.DWord)
            {
                sValueNodeName = "uValue";
            }
            else
            {
                sValueNodeName = "sValue";
            }
            // Value goes through Convert.ToString before escaping, so a null Value gives an empty
            // element.
            return String.Format("<p:{0}_INPUT xmlns:p=\"http://schemas.microsoft.com/wbem/wsman/1/wmi/root/default/StdRegProv\" ><p:hDefKey >{1}</p:hDefKey><p:sSubKeyName>{2}</p:sSubKeyName><p:sValueName>{3}</p:sValueName><p:{5}>{4}</p:{5}></p:{0}_INPUT>", Name, hDefKey, SecurityElement.Escape(sSubKeyName), SecurityElement.Escape(sValueName), SecurityElement.Escape(Convert.ToString(Value)), sValueNodeName);
        }
    }
}
