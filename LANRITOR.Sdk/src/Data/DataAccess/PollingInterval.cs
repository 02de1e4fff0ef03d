namespace LANRITOR.Sdk.Data.DataAccess
{
  /// <summary>
  /// Define time intervals for configuring realtime monitors
  /// </summary>
  public enum PollingInterval
  {
    /// <summary>
    /// Configured to five minutes
    /// </summary>
    FiveMinutes,
    /// <summary>
    /// Configured to ten minutes
    /// </summary>
    TenMinutes,
    /// <summary>
    /// Configured to fifteen minutes
    /// </summary>
    Fifteenminutes,
    /// <summary>
    /// Configured to thirty minutes
    /// </summary>
    ThirtyMinutes,
    /// <summary>
    /// Configured to sixty minutes
    /// </summary>
    SixtyMinutes
  }
}
