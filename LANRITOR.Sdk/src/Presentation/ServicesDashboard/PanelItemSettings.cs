/*
 * Declares two enums for dashboard panel items: the item's kind and its status colour.
 */
using LANRITOR.Sdk.Configuration;

namespace LANRITOR.Sdk.Presentation.ServicesDashboard
{
  public enum PanelItemType
  {
    Gauge,
    Label,
    LinkLabel
  }

  public enum PanelItemColor
  {
    Error,
    Success,
    Information,
    Warning
  }
}
