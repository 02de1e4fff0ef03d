/*
 * Names four database platforms, numbered 0 to 3 in declared order.
 */
namespace LANRITOR.DataAccess.Sql
{
	public enum DBPlatform
	{
		SqlServer,
		SqlExpress,
		SqlCE,
		VistaDB
	}
}
