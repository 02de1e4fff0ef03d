/*
 * Two targeting choices for a policy: every server or every workstation.
 */
namespace LANRITOR.Sdk.Data.DataAccess
{
  public enum PolicyRule
  {
    ApplyToAllServers,
    ApplyToAllWorkstations
  }
}
