/*
 * Opens a DbConnection only when it is closed and hands back a disposable whose disposal closes it
 * again, so a using block closes only a connection it opened itself. CreateCommand builds a
 * plain-text command with the given timeout and an optional transaction.
 */
using System;
using System.Data;
using System.Data.Common;
using Dalritor.Core.Helpers;

namespace Dalritor.Core.Extensions
{
    public static class SqlConnectionExtension
    {
        public static IDisposable OpenConnection(this DbConnection connection)
        {
            // A null connection, or one in any state other than Closed, gets a disposable made
            // without a close action, leaving its state to whoever opened it.
            if (connection != null && connection.State == ConnectionState.Closed)
            {
                connection.Open();
                return DisposableHelper.CreateDisposable(connection.CloseConnection);
            }
            return DisposableHelper.CreateDisposable();
        }

        public static DbCommand CreateCommand(this DbConnection connection, string commandText,
            int sqlTimeout, DbTransaction transaction = null)
        {
            return connection.InternalCreateCommand<DbConnection, DbTransaction, DbCommand>(commandText, sqlTimeout, transaction);
        }
        
        private static TCommand InternalCreateCommand<TConnection, TTransaction, TCommand>(this TConnection connection,
            string commandText, int sqlCommandTimeout, TTransaction transaction = null)
            where TConnection : DbConnection
            where TTransaction : DbTransaction
            where TCommand : DbCommand
        {
            // The only public caller asks for DbCommand, so the cast matches what the provider's
            // CreateCommand returns.
            var sqlCommand = (TCommand)connection.CreateCommand();
            sqlCommand.CommandTimeout = sqlCommandTimeout;
            sqlCommand.CommandText = commandText;
            sqlCommand.CommandType = CommandType.Text;
            // Without a transaction, the command's Transaction property is left as the provider
            // created it.
            if (transaction != null)
            {
                sqlCommand.Transaction = transaction;
            }

            return sqlCommand;
        }
        
        public static void CloseConnection(this DbConnection connection)
        {
            connection.Close();
        }
    }
}
