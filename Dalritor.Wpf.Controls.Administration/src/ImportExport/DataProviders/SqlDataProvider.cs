/*
 * Reads every table of a SQL Server database into a DataSet for import. CheckImportParameters
 * opens and closes a test connection and saves the connection string in the configuration service
 * only if that succeeds. InternalLoadData lists the database's tables and fills one DataTable per
 * table, named and namespaced after the table and its schema. It then tags each column with a type
 * mapped by ColumnTypeUtils. Any failure becomes an ImportExportException carrying the underlying
 * message, and export is not supported.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.ImportExport.Import;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.ImportExport.DataProviders
{
    internal class SqlDataProvider : BaseDataProvider
    {
        private readonly string _connectionString;
        private readonly IConfigurationService _configurationService;

        public SqlDataProvider(string connectionString, IConfigurationService configurationService)
        {
            _connectionString = connectionString;
            _configurationService = configurationService;
        }
        public override void CheckImportParameters()
        {
            try
            {
                var connection = new SqlConnection(_connectionString);
                connection.Open();
                connection.CloseConnection();

                // Reached only after Open succeeded, so a string that cannot connect is never
                // saved.
                _configurationService.ImportConnectionString = _connectionString;
            }
            catch (Exception e)
            {
                throw new ImportExportException($"{Resources.Error_Connection}{e.Message}");
            }
        }

        protected override DataSet InternalLoadData()
        {
            try
            {
                var resultDataSet = new DataSet();

                using (var access = new SqlConnection(_connectionString))
                {
                    access.Open();
                    // The Tables schema collection lists base tables and views; the TABLE_TYPE
                    // check keeps only types containing "TABLE", such as "BASE TABLE", and skips
                    // "VIEW".
                    foreach (DataRow info in access.GetSchema("Tables").Rows)
                        if (((string)info["TABLE_TYPE"]).Contains("TABLE"))
                        {
                            var schemaName = (string)info["TABLE_SCHEMA"];
                            var resultDataTable = new DataTable((string)info["TABLE_NAME"], schemaName);
                            resultDataSet.Tables.Add(resultDataTable);

                            // Each ] in the schema or table name is doubled so the bracketed
                            // identifier stays whole, e.g. a]b becomes [a]]b].
                            var adapter = new SqlDataAdapter($"select * from [{schemaName.Replace("]", "]]")}].[{resultDataTable.TableName.Replace("]", "]]")}]", access);
                            adapter.Fill(resultDataTable);

                            foreach (DataColumn column in resultDataTable.Columns)
                            {
                                var columnType = ColumnTypeUtils.GetColumnType(column.DataType);
                                // The mapped type is stored on the column itself, so it travels
                                // with the DataTable to later import steps.
                                column.ExtendedProperties.Add(ColumnTypeUtils.TYPE_EXT_PROPERTY, columnType);
                            }
                        }
                }
                return resultDataSet;
            }
            catch (Exception e)
            {
                throw new ImportExportException($"{Resources.Error_Database}{e.Message}");
            }
        }

        public override void CheckExportParameters(bool optionsEditor)
        {
            // SQL works only as an import source, so any export check fails.
            throw new InvalidOperationException("Invalid export format SQL.");
        }
    }
}
