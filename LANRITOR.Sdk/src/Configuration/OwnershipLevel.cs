using System;

namespace LANRITOR.Sdk.Configuration
{
  /// <summary>
  /// Denotes a configuration level access hierarchy: Device -> Site -> MultiSite
  /// </summary>
  [Flags]
  public enum OwnershipLevel
  {
    /// <summary>
    /// Powers of two, so combinations stay distinct. All three together equal 7, the default in the
    /// four-argument group constructor.
    /// </summary>
    None = 0,
    ///<summary>
    /// Parameters to monitor, can configure parameters at MultiSite, Site and Device levels
    /// </summary>
    MultiSite = 1,
    ///<summary>
    /// Parameters to monitor, can configure parameters at Site and Device levels
    /// </summary>
    Site = 2,
    ///<summary>
    ///Parameters to monitor, can configure parameters at Device level
    /// </summary>
    Device = 4
  }
}
