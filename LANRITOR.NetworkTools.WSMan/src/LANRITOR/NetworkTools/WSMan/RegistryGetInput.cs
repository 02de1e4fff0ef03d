using System;
using System.Security;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// Adds the value name to the hive and subkey inherited from RegistryEnumInput.
    /// </summary>
    public class RegistryGetInput : RegistryEnumInput
    {
        public string sValueName { get; set; }
        public RegistryGetInput(string name) : base(name) { }
        public RegistryGetInput(string name, uint hDefKey, string sSubKeyName, string sValueName) : base(name, hDefKey, sSubKeyName)
        {
            this.sValueName = sValueName;
        }
        /// <summary>
        /// Name becomes the StdRegProv method, such as &lt;p:Name_INPUT&gt;, and the string fields
        /// are XML-escaped. hDefKey is numeric, so it is written as is.
        /// </summary>
        public override string ToXml()
        {
            return String.Format("<p:{0}_INPUT xmlns:p=\"http://schemas.microsoft.com/wbem/wsman/1/wmi/root/default/StdRegProv\" ><p:hDefKey >{1}</p:hDefKey><p:sSubKeyName>{2}</p:sSubKeyName><p:sValueName>{3}</p:sValueName></p:{0}_INPUT>", Name, hDefKey, SecurityElement.Escape(sSubKeyName), SecurityElement.Escape(sValueName));
        }
    }
}
