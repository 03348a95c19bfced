/*
 * Reads the dbo.ModelDef table through the connection and transaction supplied by
 * IDbConnectionManager, returning either a row count or a text listing of the newest rows. Each
 * method builds its own command, attaches the manager's current connection, timeout and
 * transaction, and runs the query inside the scope returned by the connection's open helper.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Text;
using System.Windows;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Extensions;
using Dalritor.Core.Sql;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    ///     Вспомогательные методы для работы с Sql
    /// </summary>
    public static class SqlHelper
    {
        private static T GetSafeScalar<T>(string commandText, IDbConnectionManager dbConnectionManager)
        {
            object value = GetScalar(new SqlCommand(commandText), dbConnectionManager);
            // A NULL result comes back as DBNull and maps to default(T), for example 0 for int.
            // Any other value is unboxed, so T must match the returned type exactly.
            if (value is DBNull)
            {
                return default;
            }

            return (T)value;
        }

        private static object GetScalar(DbCommand command, IDbConnectionManager dbConnectionManager)
        {
            command.Connection = dbConnectionManager.Connection;
            command.CommandTimeout = dbConnectionManager.SqlCommandTimeout;
            // SqlClient requires a command on a connection with an open transaction to carry that
            // transaction, so the manager's current one is attached.
            command.Transaction = dbConnectionManager.CurrentTransaction;
            command.CommandTimeout = dbConnectionManager.SqlCommandTimeout;

            using (command.Connection.OpenDisposable())
            {
                return command.ExecuteScalar();
            }
        }

        public static string GetModelRecordsInfo(int recordCount, IDbConnectionManager dbConnectionManager)
        {
            // recordCount fills TOP, and descending ModelVersion puts the newest rows first; for
            // example, 3 returns the three highest versions.
            string text = String.Format(@"SELECT top {0} [ModelVersion], [ModelDescription]
      ,[Date]
      ,[Action]
      ,[ModelUpgradeVersion]
  FROM [dbo].[ModelDef]
  order by [ModelVersion] desc", recordCount);

            var command = new SqlCommand(text)
            {
                Connection = dbConnectionManager.Connection as SqlConnection,
                CommandTimeout = dbConnectionManager.SqlCommandTimeout,
                Transaction = (SqlTransaction)dbConnectionManager.CurrentTransaction
            };
            command.CommandTimeout = dbConnectionManager.SqlCommandTimeout;

            var stringBuilder = new StringBuilder();

            using (command.Connection.OpenConnection())
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var modelVersion = (int)reader["ModelVersion"];
                    // The two string columns are read by ordinal, 1 and 4, so they depend on the
                    // SELECT column order; the other columns are read by name.
                    var modelDescription = reader.GetSqlString(1);
                    var date = (DateTime)reader["Date"];
                    var action = (int)reader["Action"];
                    var modelUpgradeVersion = reader.GetSqlString(4);

                    // Output order differs from argument order: version, date, action, upgrade
                    // version, then description. NULL text is shown as empty, and each row goes on
                    // its own line.
                    stringBuilder.AppendFormat("{0} {2} {3} {4} {1}", modelVersion,
                                                                    modelDescription.IsNull
                                                                        ? (SqlString)string.Empty
                                                                        : modelDescription,
                                                                    date, action,
                                                                    modelUpgradeVersion.IsNull
                                                                        ? (SqlString)string.Empty
                                                                        : modelUpgradeVersion);

                    stringBuilder.AppendLine();
                }
            }
            
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Получить количество строк в таблице ModelDef
        /// </summary>
        public static int GetModelRecordCount(IDbConnectionManager dbConnectionManager)
        {
            // count(*) returns an int, which matches the unboxing in GetSafeScalar.
            return GetSafeScalar<int>(@"select count(*) from [dbo].[ModelDef]", dbConnectionManager);
        }
    }
}
