/*
 * Holds three update command names as string constants, each value spelled exactly like its
 * constant's name.
 */
namespace LANRITOR.Common.WindowsEvent
{
   public class OMCommands
   {
      public const string UpdateWindowsEventNT6Monitors = "UpdateWindowsEventNT6Monitors";
      public const string UpdateWindowsEventNT6AlertRule = "UpdateWindowsEventNT6AlertRule";
      public const string UpdateEvents = "UpdateEvents";
   }
}
