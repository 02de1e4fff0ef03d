/*
 * Seven SNMP generic trap kinds; default values 0–6 match SNMPv1 numbering.
 */
namespace LANRITOR.Sdk.Data
{
  public enum GenericTrapType
  {
    ColdStart,
    WarmStart,
    LinkDown,
    LinkUp,
    AuthenticationFailure,
    EGPNeighborLoss,
    EnterpriseSpecific
  }
}
