using System.Data.Common;

namespace Dalritor.Core
{
    /// <summary>
    /// Provides a connection to database server and control transactions in current thread context.
    /// </summary>
    public interface IDbConnectionManager
    {
        /// <summary>
        /// Gets the pooled database connection.
        /// </summary>
        /// <value>The connection.</value>
        DbConnection Connection { get; }

        /// <summary>
        /// Gets the SQL command timeout.
        /// </summary>
        int SqlCommandTimeout { get; }

        /// <summary>
        /// Gets or sets the current transaction.
        /// </summary>
        /// <value>The current transaction.</value>
        DbTransaction CurrentTransaction { get; set; }

        /// <summary>
        /// Connection string builder
        /// </summary>
        DbConnectionStringBuilder ConnectionStringBuilder { get; }

        /// <summary>
        /// Gets the connection for use with "using" statement.
        /// </summary>
        DbConnection GetConnectionForUsings();

        /// <summary>
        /// Retruns connection string.
        /// </summary>
        /// <returns></returns>
        string GetConnectionString();

        /// <summary>
        /// Sets the new connection string
        /// </summary>
        /// <param name="connectionString">sql connection.</param>
        void SetConnectionString(string connectionString);

        /// <summary>
        /// Closes all connections.
        /// </summary>
        void CloseAllConnections();

        /// <summary>
        /// Gets connection string builder.
        /// </summary>
        /// <param name="connectionString">Connection string.</param>
        /// <returns></returns>
        DbConnectionStringBuilder GetConnectionStringBuilder(string connectionString);

        /// <summary>
        /// Gets the storage server.
        /// </summary>
        /// <param name="connectionStringBuilder">The connection string builder.</param>
        /// <returns>The storage server.</returns>
        Sql.ConnectionInfo GetConnectionInfo(DbConnectionStringBuilder connectionStringBuilder);

        /// <summary>
        /// Gets the ef connection string.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns></returns>
        string GetEfConnectionString(string connectionString);
    }
}
