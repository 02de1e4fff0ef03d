/*
 * Extension helpers for the registry editor. They convert between RegistryHive values and their
 * full or abbreviated key names, map value kinds to .NET types, split backslash-separated key
 * paths, test enum flags and copy streams. The path helpers treat the first segment as the hive
 * and the last as the key, and GetHive reads that same first segment.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using LANRITOR.ManagementTools.Entities;
using System.IO;

namespace LANRITOR.ManagementTools.Server.RegistryEditor
{
	public static class RegistryEditorServiceExtensions
	{
		#region RegHiveEnumExtensions

		/// <summary>
		/// Returns an empty string for hives not listed, such as PerformanceData.
		/// </summary>
		public static string GetDescription(this RegistryHive value)
		{
			string descString = "";

			switch (value)
			{
				case RegistryHive.ClassesRoot:
					descString = "HKEY_CLASSES_ROOT";
					break;
				case RegistryHive.CurrentConfig:
					descString = "HKEY_CURRENT_CONFIG";
					break;
				case RegistryHive.CurrentUser:
					descString = "HKEY_CURRENT_USER";
					break;
				case RegistryHive.LocalMachine:
					descString = "HKEY_LOCAL_MACHINE";
					break;
				case RegistryHive.Users:
					descString = "HKEY_USERS";
					break;
			}

			return descString;
		}

		/// <summary>
		/// These abbreviations are the same ones GetHive accepts. Unlisted hives give an empty
		/// string.
		/// </summary>
		public static string GetShortForm(this RegistryHive value)
		{
			string descString = "";

			switch (value)
			{
				case RegistryHive.ClassesRoot:
					descString = "HKCR";
					break;
				case RegistryHive.CurrentConfig:
					descString = "HKCC";
					break;
				case RegistryHive.CurrentUser:
					descString = "HKCU";
					break;
				case RegistryHive.LocalMachine:
					descString = "HKLM";
					break;
				case RegistryHive.Users:
					descString = "HKU";
					break;
			}

			return descString;
		}

		/// <summary>
		/// Reads the segment before the first backslash. Enum.Parse accepts enum names such as
		/// "CurrentUser" (case-sensitively) and also numeric strings. Anything it rejects is
		/// compared with the full and short names, so "HKCU\Software" gives CurrentUser. An
		/// unrecognised or empty segment falls back to LocalMachine.
		/// </summary>
		public static RegistryHive GetHive(this string path)
		{
			RegistryHive result = RegistryHive.LocalMachine;
			string hiveString = path.Split('\\')[0];
			bool convSucceeded = false;

			try
			{
				result = (RegistryHive)Enum.Parse(typeof(RegistryHive), hiveString);
				convSucceeded = true;
			}
			catch
			{
			}

			if (!convSucceeded)
			{
				if (GetDescription(RegistryHive.LocalMachine) == hiveString
					|| hiveString == "HKLM")
				{
					result = RegistryHive.LocalMachine;
				}
				else if (GetDescription(RegistryHive.CurrentConfig) == hiveString
					|| hiveString == "HKCC")
				{
					result = RegistryHive.CurrentConfig;
				}
				else if (GetDescription(RegistryHive.ClassesRoot) == hiveString
					|| hiveString == "HKCR")
				{
					result = RegistryHive.ClassesRoot;
				}
				else if (GetDescription(RegistryHive.CurrentUser) == hiveString
					|| hiveString == "HKCU")
				{
					result = RegistryHive.CurrentUser;
				}
				else if (GetDescription(RegistryHive.Users) == hiveString
					|| hiveString == "HKU")
				{
					result = RegistryHive.Users;
				}
			}

			return result;
		}

		#endregion RegHiveEnumExtensions

		#region RegValueTypeEnumExtensions

		/// <summary>
		/// REG_MULTI_SZ maps to string like the other string kinds. Any kind not listed maps to
		/// object.
		/// </summary>
		public static Type GetObjectType(this RegValueType RegValueType)
		{
			Type result = typeof(object);

			switch (RegValueType)
			{
				case RegValueType.REG_SZ:
				case RegValueType.REG_EXPAND_SZ:
				case RegValueType.REG_MULTI_SZ:
					result = typeof(string);
					break;
				case RegValueType.REG_BINARY:
					result = typeof(byte[]);
					break;
				case RegValueType.REG_DWORD:
					result = typeof(int);
					break;
				case RegValueType.REG_QWORD:
					result = typeof(long);
					break;
			}

			return result;
		}

		#endregion RegValueTypeEnumExtensions

		#region StringExtensions

		/// <summary>
		/// For "HKLM\Software\Vendor\App" this gives "Software\Vendor\App". A path without a
		/// backslash, even a bare hive name, gives an empty string.
		/// </summary>
		public static string GetPathWithoutHive(this string path)
		{
			if (path.Contains("\\"))
			{
				string[] pathComponents = path.Split('\\');
				string[] pathWithoutHive = pathComponents.Skip(1).Take(pathComponents.Count() - 1).ToArray();
				return String.Join("\\", pathWithoutHive);
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Drops both the first and the last segment, so the same example gives "Software\Vendor".
		/// A two-segment path gives an empty string.
		/// </summary>
		public static string GetPathWithoutHiveAndKey(this string path)
		{
			if (path.Contains("\\"))
			{
				string[] pathComponents = path.Split('\\');
				string[] pathWithoutHive = pathComponents.Skip(1).Take(pathComponents.Count() - 2).ToArray();
				return String.Join("\\", pathWithoutHive);
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Drops only the last segment, so the example gives "HKLM\Software\Vendor".
		/// </summary>
		public static string GetPathWithoutKey(this string path)
		{
			if (path.Contains("\\"))
			{
				string[] pathComponents = path.Split('\\');
				string[] pathWithoutKey = pathComponents.Take(pathComponents.Count() - 1).ToArray();
				return String.Join("\\", pathWithoutKey);
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Returns the last segment, "App" in the example. A trailing backslash makes it an empty
		/// string, and so does a path with no backslash at all.
		/// </summary>
		public static string GetKeyName(this string path)
		{
			if (path.Contains("\\"))
			{
				string[] pathComponents = path.Split('\\');
				return pathComponents.Last();
			}
			else
			{
				return "";
			}
		}

		#endregion StringExtensions

		#region EnumExpansion

		//Emurates a Flag Exists in a Enum
		public static Boolean HasFlag(this Enum variable, Enum value)
		{
			// check if from the same type.
			if (variable.GetType() != value.GetType())
			{
				throw new ArgumentException("The checked flag is not from the same type as the checked variable.");
			}

			// A flag counts as set only when all its bits are set. For 0b0110, the flag 0b0010
			// gives true and 0b0011 gives false, and a zero flag always gives true.
			UInt64 numValue = Convert.ToUInt64(value);
			UInt64 numVariable = Convert.ToUInt64(variable);

			return ((numVariable & numValue) == numValue);
		}

		#endregion EnumExpansion

		/// <summary>
		/// Copies from the input's current position to its end in 16 KB chunks, stopping when Read
		/// returns 0. Neither stream is flushed, rewound or closed.
		/// </summary>
		public static void CopyTo(this Stream input, Stream output)
		{
			byte[] buffer = new byte[16 * 1024]; // Fairly arbitrary size
			int bytesRead;

			while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
			{
				output.Write(buffer, 0, bytesRead);
			}
		}
	}
}
