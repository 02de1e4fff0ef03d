/*
 * Chart series direction: Horizontal is 0, Vertical is 1.
 */
namespace LANRITOR.Sdk.Presentation
{
  public enum ChartSeriesOrientation
  {
    Horizontal,
    Vertical
  }
}
