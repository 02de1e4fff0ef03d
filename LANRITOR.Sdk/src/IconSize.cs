/*
 * Three icon size options; values 0 to 2 follow declaration order.
 */
namespace LANRITOR.Sdk
{
  public enum IconSize
  {
    W16H16,
    W60H60,
    W128H60
  }
}
