/*
 * Checks the ALTER COLUMN statement the SQL Server adapter builds when a column's type changes, by
 * capturing the text passed to ExecuteNonQuery instead of running it.
 */
using Dalritor.Core.QueryBuilder.Schema;
using Dalritor.Core.QueryBuilder.SQLServer;
using Xunit;

namespace Dalritor.Tests.QueryBuilder
{
    public class SchemaStatementTests
    {
        private class RecordingAdapter : SqlServerAdapter
        {
            public RecordingAdapter() : base(new SqlServerDbConnection())
            {
            }

            public string LastStatement { get; private set; }

            /// <summary>
            /// Keeps the statement in LastStatement and returns 0 without calling a database.
            /// </summary>
            public override object ExecuteNonQuery(string query)
            {
                LastStatement = query;
                return 0;
            }
        }

        [Fact]
        public void ChangingTheTypeOfAColumnWithADefaultWritesNoDefaultInAlterColumn()
        {
            var adapter = new RecordingAdapter();
            var table = new SqlTable { Scheme = "model", Name = "Order" };
            var column = new SqlColumn { Table = table, Name = "CreatedAt", SqlDataType = "DATETIME2(7)", Nullable = false, DefaultValue = "GETDATE()" };

            adapter.ChangeColumnType(column);

            // The column has a GETDATE() default, yet the expected statement has only the type and
            // NOT NULL, with no DEFAULT clause.
            Assert.Equal("ALTER TABLE \"model\".\"Order\" ALTER COLUMN \"CreatedAt\" DATETIME2(7) NOT NULL", adapter.LastStatement);
        }
    }
}
