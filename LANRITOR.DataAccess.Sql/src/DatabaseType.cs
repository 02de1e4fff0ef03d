namespace LANRITOR.DataAccess.Sql
{
	/// <summary>
	/// The database engine behind a connection string. Callers name the same engines in several
	/// ways: Sql2005, SQLServer, SqlServerStandard and StandardEdition are SQL Server; SqlCE, SqlCe,
	/// CE40, SQLServerCE and CompactEdition are SQL Server Compact; MWOMExpress is the on-site
	/// manager's SQL Server Express; VistaDB is VistaDB.
	/// </summary>
	public enum DatabaseType
	{
		SqlServer,
		SqlCE,
		Sql2005,
		SqlCe,
		CE40,
		SQLServer,
		SQLServerCE,
		VistaDB,
		MWOMExpress,
		CompactEdition,
		StandardEdition,
		SqlServerStandard
	}
}
