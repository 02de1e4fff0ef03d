/*
 * Abstract source of the connection string and provider name, shared through the static
 * CurrentProvider field.
 */
namespace LANRITOR.DataAccess.Sql
{
	public abstract class ConnectionStringProvider
	{
		public static ConnectionStringProvider CurrentProvider;

		public abstract string GetConnectionString();
        public abstract string GetDbProvider();
	}
}
