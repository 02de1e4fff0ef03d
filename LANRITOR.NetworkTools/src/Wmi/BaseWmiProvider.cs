using System;
using System.Collections.Generic;
using System.Data;
using System.Management;
using LANRITOR.AssetManagement;
using LANRITOR.Common;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// What every WMI provider shares: the registry locations and raw counter names, and the
    /// reads built on a provider's own ExecuteWmiQuery (computer system, adapters, OS).
    /// </summary>
    public abstract class BaseWmiProvider : IProtocolProvider
    {
        public const string LAST_LOGGED_ON_USER_REGKEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon";
        public const string LAST_LOGGED_ON_USER_REGKEY_VISTA2008 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Authentication\LogonUI";

        public const string RAW_TIMESTAMP_PROPERTYNAME = "Timestamp_PerfTime";
        public const string RAW_100NANO_TIMESTAMP_PROPERTYNAME = "Timestamp_Sys100NS";
        public const string RAW_SYSTEM_FREQUENCY_PROPERTYNAME = "Frequency_PerfTime";

        public abstract DataSet ExecuteWmiQuery(WmiSession session, WmiQuery wmiQuery);

        public abstract uint? ExecuteWmiMethod(WmiSession session, string wmiNamespace, string wmiClassName, string wmiMethodName);

        public abstract DataSet GetTpmAssets(WmiSession session);

        private DataRow FirstRow(WmiSession session, string query)
        {
            DataSet ds = ExecuteWmiQuery(session, new WmiQuery(query));
            return ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0] : null;
        }

        private static T Field<T>(DataRow row, string column)
        {
            if (row == null || !row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
                return default(T);
            return (T)Convert.ChangeType(row[column], typeof(T));
        }

        public Win32_ComputerSystem GetComputerSystem(WmiSession session)
        {
            DataRow row = FirstRow(session, "Select Name, Domain, Manufacturer, Model, UserName, PartOfDomain, TotalPhysicalMemory from Win32_ComputerSystem");
            if (row == null)
                return null;
            return new Win32_ComputerSystem
            {
                Name = Field<string>(row, "Name"),
                Domain = Field<string>(row, "Domain"),
                Manufacturer = Field<string>(row, "Manufacturer"),
                Model = Field<string>(row, "Model"),
                UserName = Field<string>(row, "UserName"),
                PartOfDomain = Field<bool>(row, "PartOfDomain"),
                TotalPhysicalMemory = Field<ulong>(row, "TotalPhysicalMemory")
            };
        }

        public DataTable GetNetworkInterfaces(WmiSession session)
        {
            DataSet ds = ExecuteWmiQuery(session, new WmiQuery("Select Index, MACAddress, IPAddress, Description, DHCPEnabled, MTU from Win32_NetworkAdapterConfiguration where IPEnabled = TRUE"));
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>One adapter per IP-enabled interface, with its MAC and its addresses.</summary>
        public NetworkAdapters GetAllNetworkAdapters(WmiSession session)
        {
            NetworkAdapters adapters = new NetworkAdapters();
            foreach (DataRow row in GetNetworkInterfaces(session).Rows)
            {
                NetworkAdapter adapter = new NetworkAdapter();
                adapter.Index = Field<int>(row, "Index");
                adapter.MacAddress = Field<string>(row, "MACAddress");
                adapter.InterfaceDescription = Field<string>(row, "Description");
                adapter.IsStatic = !Field<bool>(row, "DHCPEnabled");
                adapter.InterfaceMtu = Field<int>(row, "MTU");
                string[] ips = row.Table.Columns.Contains("IPAddress") ? row["IPAddress"] as string[] : null;
                if (ips != null)
                    adapter.IpAddresses.AddRange(ips);
                adapters.NetworkAdapterList.Add(adapter);
            }
            return adapters;
        }

        /// <summary>
        /// Reads Win32_OperatingSystem and maps its version and product type to OSType.
        /// </summary>
        public OSType GetOSInformation(WmiSession session, out DateTime? lastBootupTime, out string name, out Version version)
        {
            lastBootupTime = null;
            name = null;
            version = null;
            DataRow row = FirstRow(session, "Select Caption, Version, ProductType, LastBootUpTime from Win32_OperatingSystem");
            if (row == null)
                return OSType.Unknown;

            name = Field<string>(row, "Caption");
            object boot = row.Table.Columns.Contains("LastBootUpTime") ? row["LastBootUpTime"] : null;
            if (boot is DateTime)
                lastBootupTime = (DateTime)boot;
            else if (boot is string && !string.IsNullOrEmpty((string)boot))
                lastBootupTime = ManagementDateTimeConverter.ToDateTime((string)boot);

            Version parsed;
            if (!Version.TryParse(Field<string>(row, "Version"), out parsed))
                return OSType.Unknown;
            version = parsed;
            bool server = Field<uint>(row, "ProductType") > 1;
            return GetOSType(parsed, server, name);
        }

        private static OSType GetOSType(Version v, bool server, string caption)
        {
            switch (v.Major)
            {
                case 4: return v.Minor == 0 ? OSType.WinNT40 : (v.Minor == 10 ? OSType.Win98 : (v.Minor == 90 ? OSType.WinMe : OSType.Win95));
                case 5:
                    if (v.Minor == 0) return server ? OSType.Win2000Server : OSType.Win2000;
                    return v.Minor == 1 ? OSType.WinXP : OSType.Win2003Server;
                case 6:
                    switch (v.Minor)
                    {
                        case 0: return server ? OSType.Win2008Server : OSType.WinVista;
                        case 1: return server ? OSType.Win2008ServerR2 : OSType.Win7;
                        case 2: return server ? OSType.Win2012Server : OSType.Win8;
                        default: return server ? OSType.Win2012ServerR2 : OSType.Win81;
                    }
                case 10: return server ? OSType.Win2016Server : OSType.Win10;
                default: return OSType.Unknown;
            }
        }
    }
}
