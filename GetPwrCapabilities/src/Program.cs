/*
 * Queries Windows power capabilities from PowrProf.dll and writes the filled structure to standard
 * output as XML.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace LANRITOR.GetPwrCapabilities.Console
{
    class Program
    {
        [DllImport("PowrProf.dll")]
        public static extern bool GetPwrCapabilities(out SYSTEM_POWER_CAPABILITIES lpSystemPowerCapabilities);
        static void Main(string[] args)
        {
            SYSTEM_POWER_CAPABILITIES spc;
            GetPwrCapabilities(out spc);
            var stdout = System.Console.OpenStandardOutput();
            var ser = new XmlSerializer(typeof(SYSTEM_POWER_CAPABILITIES));
            // XmlSerializer writes each public field as an element, including the nested arrays.
            ser.Serialize(stdout, spc);
        }
    }
}
