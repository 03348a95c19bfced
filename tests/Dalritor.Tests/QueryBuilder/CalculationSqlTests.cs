using System;
using System.Text.RegularExpressions;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.SQLServer;
using Xunit;

namespace Dalritor.Tests.QueryBuilder
{
    public class CalculationSqlTests
    {
        private readonly SqlServerAdapter _adapter = new SqlServerAdapter(new SqlServerDbConnection());

        private readonly CalculationToSql _calculationToSql = new CalculationToSql(null, null);

        private CalculationFormatterContext CreateContext()
        {
            var model = new Model(null, null, null);
            var order = new ReferenceModelEntityType("Order");
            model.AddEntityType(order);
            return new CalculationFormatterContext(_adapter, null, null)
            {
                MainType = order,
                FunctionType = order,
                UidParameter = new SqlStoredProcedureParameter("UID", null)
            };
        }

        private static CreateByTypeListFunction AllOrders()
        {
            return new CreateByTypeListFunction(new AggregateTypeArgumentExpression("Order"), new ConstantExpression(true), new NullFunction(), new NullFunction());
        }

        [Fact]
        public void CalculatedConditionBecomesTheWhereClauseOfASelect()
        {
            // Length("abc") > 2 and Year(Now()) >= 2020 and Count(all orders) > 0
            var condition = Expression.And(
                new MoreOpExpression(new StringLengthFunction(new ConstantExpression("abc")), new ConstantExpression(2)),
                new MoreOrEqualOpExpression(new DateTimeYearFunction(new DateTimeNowFunction()), new ConstantExpression(2020)),
                new MoreOpExpression(new ListCountFunction(AllOrders()), new ConstantExpression(0)));

            var where = _calculationToSql.ExpressionToSql(condition, CreateContext(), out bool isCorrect, out Type resultType);

            Assert.True(isCorrect);
            Assert.Equal(typeof(bool), resultType);
            var select = new SqlSelectQuery { From = new SqlFromClause(new SqlAliasableObject(new[] { "model", "vOrder" }, "o")) };
            select.Columns.Add(new SqlAliasableObject(new[] { "o", "UID" }));
            select.Condition = (SqlConditionBase)where;

            var sql = Regex.Replace(_adapter.Write(select), @"\s+", " ");

            Assert.StartsWith("SELECT \"o\".\"UID\" FROM \"model\".\"vOrder\" AS o WITH (NOLOCK) WHERE ((", sql);
            Assert.Contains("( LEN((N'abc'))) > (2)", sql);
            Assert.Contains("( YEAR( GETDATE() )) >= (2020)", sql);
            Assert.Matches("\\(SELECT COUNT\\(\"t\\w+\"\\.\"UID\"\\) FROM \"model\"\\.\"vOrder_Persistent\" AS t\\w+ WITH \\(NOLOCK\\) \\) > \\(0\\)", sql);
            Assert.Contains(") AND (", sql);
        }

        [Fact]
        public void PropertyListThatIsNotAListOfPropertiesIsNotConvertible()
        {
            // The third argument of ListToDescription must list the properties; a single constant
            // is of the wrong type.
            var description = new ListToDescriptionFunction(AllOrders(), new ConstantExpression(", "), new ConstantExpression(" "), new ConstantExpression("Name"));

            var sql = _calculationToSql.ExpressionToSql(description, CreateContext(), out bool isCorrect, out Type resultType);

            Assert.False(isCorrect);
            Assert.Null(sql);
        }
    }
}
