using LANRITOR.ManagementTools.Entities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;

namespace LANRITOR.ManagementTools.Server.StartupManager
{
    /// <summary>
    /// Extension helpers for comparing, copying and resolving startup item metadata and commands.
    /// </summary>
    public static class ExtensionMethods
    {
        public static bool Has(this List<StartupItemMetadata> list, StartupItemMetadata metadata)
        {
            return list.Any(item => item.IsEquivalent(metadata));
        }

        public static bool HasWithoutLocation(this List<StartupItemMetadata> list, StartupItemMetadata metadata)
        {
            return list.Any(item => item.IsEquivalentWithoutLocation(metadata));
        }

        public static StartupItemMetadata Copy(this StartupItemMetadata metadata)
        {
            return new StartupItemMetadata()
            {
                Command = metadata.Command,
                Disabled = metadata.Disabled,
                UserSID = metadata.UserSID,
                UserName = metadata.UserName,
                Location = metadata.Location,
                Manufacturer = metadata.Manufacturer,
                Name = metadata.Name,
                ShortcutName = metadata.ShortcutName
            };
        }

        public static string GetExpandedCommand(this StartupItemMetadata metadata)
        {
            return GetExpandedCommand(metadata.Command);
        }

        /// <summary>
        /// Returns an empty string for null or empty input, so callers never get null back from
        /// here.
        /// </summary>
        public static string GetExpandedCommand(this string rawCommand)
        {
            string result = ""; //return a blank command if there is any problem
            if (!String.IsNullOrEmpty(rawCommand))
            {
                //expand any environment variables
                rawCommand = Environment.ExpandEnvironmentVariables(rawCommand);

                // A space followed by a backslash is taken to mark a relative path; anything else
                // is returned with only its variables expanded.
                if (!rawCommand.Contains(@" \"))
                {
                    //there is no relative path so just use what we got
                    result = rawCommand;
                }
                else
                {
                    //if we have a relative path make it absolute
                    string exeFile = GetExeFilePath(rawCommand);
                    if (exeFile != null)
                    {
                        string fullPath = Path.GetFullPath(exeFile);
                        // Only the first resolved file path is rewritten; if GetExeFilePath returns
                        // null, the blank command is kept.
                        result = rawCommand.Replace(exeFile, fullPath);
                    }
                }
            }
            // Collapses one level of doubled spaces, e.g. "a   b" becomes "a  b" because Replace
            // makes a single pass.
            return result.Replace("  ", " ");
        }

        /// <summary>
        /// Returns the file path found in the command, a System32-rooted path if the file exists
        /// there, or null if it doesn't; with no matching extension it returns the whole command
        /// unchanged.
        /// </summary>
        public static string GetExeFilePath(this string rawCommand)
        {
            string extension = ".exe";
            string tempCommand = rawCommand;

            if (rawCommand.StartsWith("rundll32", StringComparison.OrdinalIgnoreCase))
            {
                //if we have an exe name get rid of it.  we want the dll name
                if (rawCommand.IndexOf("rundll32.exe", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    // Cuts the whole prefix, e.g. "rundll32.exe x.dll" keeps "x.dll", so the
                    // searched text begins at the argument.
                    rawCommand = rawCommand.Substring("rundll32.exe".Length).TrimStart();
                }
                else
                {
                    rawCommand = rawCommand.Substring("rundll32".Length).TrimStart();
                }
                // For rundll32 the interesting file is the DLL argument, not the host executable.
                extension = ".dll";
            }
            else if (rawCommand.StartsWith("regedit", StringComparison.OrdinalIgnoreCase))
            {
                //if we have an exe name get rid of it.  we want the reg file name
                if (rawCommand.IndexOf("regedit.exe", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    rawCommand = rawCommand.Substring("regedit.exe".Length).TrimStart();
                }
                else
                {
                    rawCommand = rawCommand.Substring("regedit".Length).TrimStart();
                }
                extension = ".reg";
            }

            // First occurrence of the dotted extension that is not followed by a letter or digit.
            int extensionPosition = rawCommand.IndexOf(extension, StringComparison.OrdinalIgnoreCase);
            while (extensionPosition > -1 && extensionPosition + extension.Length < rawCommand.Length && Char.IsLetterOrDigit(rawCommand[extensionPosition + extension.Length]))
            {
                extensionPosition = rawCommand.IndexOf(extension, extensionPosition + 1, StringComparison.OrdinalIgnoreCase);
            }
            int startPosition = 0;

            if (extensionPosition > -1)
            {
                startPosition = extensionPosition;

                //get just the file name...  back up until you find a colon then include the drive letter before it.  or just grab all the text.
                for (; startPosition > 0; startPosition--)
                {
                    if (rawCommand[startPosition] == ':')
                    {
                        startPosition--;
                        break;
                    }
                }

                tempCommand = rawCommand.Substring(startPosition, (extensionPosition + extension.Length) - startPosition);

                //check if we have a full path now
                if (!Path.IsPathRooted(tempCommand))
                {
                    //if we don't have a full path add in the System32 folder and see if there is a file there
                    tempCommand = Path.Combine(Environment.SystemDirectory, tempCommand);
                    // A relative name that is not in System32 is treated as unresolvable.
                    if (!File.Exists(tempCommand))
                    {
                        //if not there is no file to return
                        return null;
                    }
                }
            }

            return tempCommand;
        }

        /// <summary>
        /// Returns null when the change carries no SID, so callers must handle a missing user.
        /// </summary>
        public static UserInfo GetUserInfoLight(this StartupItemModification change)
        {
            //initiliaze userInfo to null because some startup items just do not have a user SID which might be good or bad?
            UserInfo userInfo = null;

            if (!String.IsNullOrEmpty(change.UserSID))
            {
                userInfo = new UserInfo()
                {
                    UserSID = change.UserSID
                };
            }

            return userInfo;
        }

        public static bool HasFlag(this FileAttributes attributes, FileAttributes flag)
        {
            // Both arguments are FileAttributes, so this type check is always equal.
            if (attributes.GetType() != flag.GetType())
            {
                return false;
            }

            return ((attributes & flag) == flag);
        }
    }
}
