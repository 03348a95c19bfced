/*
 * Checks SQL written for selects by the query builder and the SQL Server adapter: the separate
 * statement that loads array items with their owners, and a WITH clause whose common table
 * expression has no column list. The first test builds a model and asks GetSelectStatement for
 * orders with Lines.Text to load, then inspects the statements stored on the options. The second
 * builds the SQL objects directly and writes them out.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Logging;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.SQLServer;
using Dalritor.Core.Security;
using Moq;
using Xunit;

namespace Dalritor.Tests.QueryBuilder
{
    public class SelectStatementTests
    {
        [Fact]
        public void ArrayItemsAreOrderedByTheRowNumberOfTheirOwner()
        {
            // Orders with an array of lines; the lines of each order are loaded with it.
            var model = new Model(null, null, null);
            model.AddEntityType(new ValueEntityType(model, typeof(string).Name, typeof(string)));
            model.AddEntityType(new ValueEntityType(model, ValueEntityType.ARRAY_TYPE, typeof(IArrayType<>)));
            var line = new ReferenceModelEntityType("Line");
            model.AddEntityType(line);
            line.AddProperty("Text", model.GetEntityType(typeof(string).Name), model.GetMaxMemberIdAndIncrement());
            var order = new ReferenceModelEntityType("Order");
            model.AddEntityType(order);
            var lines = order.AddProperty("Lines", model.GetEntityType(ValueEntityType.ARRAY_TYPE), model.GetMaxMemberIdAndIncrement());
            // This ties the Lines array property to Line as its element type.
            ArrayMetaProperty.SetArrayEntityTypeName(lines, "Line");

            var adapter = new SqlServerAdapter(new SqlServerDbConnection());
            var queryBuilder = new Dalritor.Core.DataStruct.QueryBuilder(adapter, Mock.Of<ISecurityService>(), null, null, Mock.Of<ITypedLogger<Dalritor.Core.DataStruct.QueryBuilder>>(), null);
            // The query has an empty filter and runs as administrator.
            var options = new RetrieveOptions(order) { Filter = Expression.Empty, RunAsAdministrator = true };
            options.AddPropertyToLoad("Lines.Text");

            queryBuilder.GetSelectStatement(options);

            // GetSelectStatement stores its statements in options.QueryStatements. The entry keyed
            // by the options themselves is the order query, and Single requires exactly one other
            // statement, the one that loads the lines.
            var owner = options.QueryStatements[options];
            var items = Regex.Replace(adapter.Write(options.QueryStatements.Values.Single(s => s != owner)), @"\s+", " ").Trim();
            // The item query exposes its owner's _RowNum as __ref_UID_ and sorts by it, so lines
            // come back grouped in owner order.
            Assert.Contains("SELECT \"t\".\"_RowNum\" \"__ref_UID_\",", items);
            Assert.EndsWith(" ORDER BY \"t\".\"_RowNum\" ASC", items);
        }

        [Fact]
        public void CommonTableExpressionWithoutAColumnListIsWrittenWithAs()
        {
            var inner = new SqlSelectQuery { Columns = { new SqlAliasableObject("UID") }, From = new SqlFromClause("Orders") };
            var cte = new SqlUnionQuery { Queries = { Tuple.Create(SqlUnionQuery.UnionKind.All, inner) } };
            var query = new SqlSelectQuery { Columns = { new SqlAliasableObject("UID") }, From = new SqlFromClause("ordersCte") };
            // The CTE is added with an empty column list, so the writer must use the plain "name
            // AS (...)" form.
            query.With.Add("ordersCte", Tuple.Create(cte, new ExtendableList<SqlAliasableObject>()));

            var sql = Regex.Replace(new SqlServerAdapter(new SqlServerDbConnection()).Write(query), @"\s+", " ");

            Assert.Contains("WITH ordersCte AS (SELECT", sql);
        }
    }
}
