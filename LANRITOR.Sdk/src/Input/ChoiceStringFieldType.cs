/*
 * Kinds of value a choice string field accepts, numbered 1 to 8.
 */
using System;

namespace LANRITOR.Sdk.Input
{
  [Flags]
  public enum ChoiceStringFieldType
  {
    Text = 1,
    Date = 2,
    Numeric = 3,
    Email = 4,
    FolderList = 5,
    FilesList = 6,
    FileExtensionList = 7,
    DriveLetterList = 8
  }
}
