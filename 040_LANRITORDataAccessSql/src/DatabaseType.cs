namespace LANRITOR.DataAccess.Sql
{
	/// <summary>
	/// Only two kinds, so any code switching on this cannot tell Express or VistaDB apart.
	/// </summary>
	public enum DatabaseType
	{
		SqlServer,
		SqlCE
	}
}
