/*
 * Value types that alert data can carry; the explicit codes 0 to 16 stay fixed even if members are
 * reordered.
 */
namespace LANRITOR.Sdk.Data.DataAccess
{
  public enum AlertingDataType
  {
    Bool = 0,
    Byte = 1,
    SByte = 2,
    Int16 = 3,
    UInt16 = 4,
    Int = 5,
    UInt = 6,
    Int32 = 7,
    UInt32 = 8,
    Int64 = 9,
    UInt64 = 10,
    Char = 11,
    Double = 12,
    Single = 13,
    DateTime = 14,
    TimeSpan = 15,
    String = 16
  }
}
