/*
 * Three indentation depths, with Level0 as the default value of zero.
 */
namespace LANRITOR.Sdk.Presentation
{
  public enum IndentationLevel
  {
    Level0,
    Level1,
    Level2
  }
}
