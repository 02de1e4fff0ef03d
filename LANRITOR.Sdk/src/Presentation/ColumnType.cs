/*
 * Column kinds for tables; Link is the default (0) value.
 */
namespace LANRITOR.Sdk.Presentation
{
  public enum ColumnType
  {
    Link,
    DateTime,
    SimpleString,
    Composite
  }
}
