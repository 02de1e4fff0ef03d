/*
 * Builds the XML input body for a StdRegProv method invoked over WS-Management, naming the element
 * after the method and carrying the root key handle and subkey path.
 */
using System;
using System.Security;

namespace LANRITOR.NetworkTools.WSMan
{
    public class RegistryEnumInput
    {
        public UInt32 hDefKey {get; set;}
        public string sSubKeyName {get;set;}
	    public string Name {get; set;}

        public RegistryEnumInput(string name)
        {
            Name = name;
        }

        public RegistryEnumInput(string name, UInt32 hDefKey, string sSubKeyName)
        {
            this.Name = name;
            this.hDefKey = hDefKey; 
            this.sSubKeyName = sSubKeyName;
        }

        /// <summary>
        /// Virtual so derived inputs can supply their own body. With Name "EnumKey", hDefKey 5 and
        /// sSubKeyName "A&amp;B" the result wraps &lt;p:hDefKey
        /// &gt;5&lt;/p:hDefKey&gt;&lt;p:sSubKeyName&gt;A&amp;amp;B&lt;/p:sSubKeyName&gt; in a
        /// p:EnumKey_INPUT element.
        /// </summary>
        public virtual string ToXml()
        {
            string input = string.Format("<p:{0}_INPUT xmlns:p=\"http://schemas.microsoft.com/wbem/wsman/1/wmi/root/default/StdRegProv\" >",
                                         Name);
            input += string.Format("<p:hDefKey >{0}</p:hDefKey>", this.hDefKey);
            input += string.Format("<p:sSubKeyName>{0}</p:sSubKeyName>", SecurityElement.Escape(sSubKeyName));
            input += string.Format("</p:{0}_INPUT>", Name);
            return input;
        }
    }
}
