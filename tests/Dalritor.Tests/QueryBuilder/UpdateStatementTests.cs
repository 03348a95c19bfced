/*
 * Checks that the SQL Server adapter writes the schema-qualified table as the UPDATE target when
 * the table has no alias but a join is present.
 */
using System.Text.RegularExpressions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.SQLServer;
using Xunit;

namespace Dalritor.Tests.QueryBuilder
{
    public class UpdateStatementTests
    {
        [Fact]
        public void UpdateWithAJoinButNoAliasTargetsTheTable()
        {
            var query = new SqlUpdateQuery
            {
                Table = new SqlAliasableObject("model", "Order"),
                Join = new SqlJoin("Customer", "c", "model") { Predicate = SqlCondition.Equals(new SqlAliasableObject("model", "Order", "CustomerUID"), new SqlAliasableObject("c", "UID")) }
            };
            query.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject("Closed"), new SqlConstant(true)));

            // Each run of whitespace is collapsed to one space, so the prefix check does not
            // depend on the adapter's line breaks or indentation.
            var sql = Regex.Replace(new SqlServerAdapter(new SqlServerDbConnection()).Write(query), @"\s+", " ");

            Assert.StartsWith("UPDATE \"model\".\"Order\" SET ", sql);
        }
    }
}
