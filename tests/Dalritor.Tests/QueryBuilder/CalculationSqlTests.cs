/*
 * Tests turn filter and calculation expressions into SQL Server text through CalculationToSql, the
 * query builder and the SQL object types. They compare the written text after every run of
 * whitespace is collapsed to one space. CreateContext gives each test a new model with one Order
 * type, used as both the main and the function type, and a UID parameter. Tests then extend that
 * context's model, aliases or select query as they need. Exact strings pin the formatter's bracket
 * and spacing layout, while Assert.Matches is used where generated aliases or the written form of
 * a constant may vary.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.Logging;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.SQLServer;
using Dalritor.Core.Security;
using Moq;
using Xunit;

namespace Dalritor.Tests.QueryBuilder
{
    public class CalculationSqlTests
    {
        /// <summary>
        /// One adapter is shared by every test to write SQL objects out as text.
        /// </summary>
        private readonly SqlServerAdapter _adapter = new SqlServerAdapter(new SqlServerDbConnection());

        /// <summary>
        /// Both constructor arguments are null, and the expressions in these tests are translated
        /// without them.
        /// </summary>
        private readonly CalculationToSql _calculationToSql = new CalculationToSql(null, null);

        /// <summary>
        /// A new model is made on each call, so types added by one test never reach another. The
        /// UID parameter is what a subquery on the current entity compares against, as the
        /// ValueFromChild test expects.
        /// </summary>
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

        /// <summary>
        /// Builds a list of every Order from a type argument, a true filter and two NullFunction
        /// arguments.
        /// </summary>
        private static CreateByTypeListFunction AllOrders()
        {
            return new CreateByTypeListFunction(new AggregateTypeArgumentExpression("Order"), new ConstantExpression(true), new NullFunction(), new NullFunction());
        }

        [Fact]
        public void DeleteByFilterWritesTheFilterAsTheWhereClauseOfASelect()
        {
            var model = new Model(null, null, null);
            var order = new ReferenceModelEntityType("Order");
            model.AddEntityType(order);
            // DefaultValue.Mock makes unset members of the security mock return further mocks
            // rather than null, so the builder's security calls get objects back.
            var securityService = new Mock<ISecurityService> { DefaultValue = DefaultValue.Mock };
            var queryBuilder = new Dalritor.Core.DataStruct.QueryBuilder(_adapter, securityService.Object, _calculationToSql, null, Mock.Of<ITypedLogger<Dalritor.Core.DataStruct.QueryBuilder>>(), null);
            // Length(ObjectType()) > 2 and Year(Now()) >= 2020 and Count(all orders) > 0
            var filter = Expression.And(
                new MoreOpExpression(new StringLengthFunction(new ObjectTypeFunction()), new ConstantExpression(2)),
                new MoreOrEqualOpExpression(new DateTimeYearFunction(new DateTimeNowFunction()), new ConstantExpression(2020)),
                new MoreOpExpression(new ListCountFunction(AllOrders()), new ConstantExpression(0)));

            // The returned procedure carries the selection of rows to delete as SQL text in a
            // parameter named filter.
            var procedure = queryBuilder.GetDeleteEntitiesQuery(order, filter);

            // Single fails the test unless exactly one object-values parameter is named filter.
            var filterParameter = procedure.Parameters.OfType<SqlStoredProcedureParameterForObjectValues>().Single(p => p.Name == "filter");
            var sql = Regex.Replace((string)filterParameter.ValueObject, @"\s+", " ");
            // The select reads EntityTypeName and UID from the Order view aliased t, and the
            // combined filter follows WHERE.
            Assert.StartsWith("SELECT \"t\".\"EntityTypeName\", \"t\".\"UID\" FROM \"model\".\"vOrder\" AS t WITH (NOLOCK) WHERE ", sql);
            Assert.Contains("( LEN((\"t\".\"EntityTypeName\"))) > (2)", sql);
            Assert.Contains("( YEAR( GETDATE() )) >= (2020)", sql);
            // The count subquery gets its own alias that starts with t, matched with \w+, so it
            // stays apart from the outer t.
            Assert.Matches("\\(SELECT COUNT\\(\"t\\w+\"\\.\"UID\"\\) FROM \"model\"\\.\"vOrder\" AS t\\w+ WITH \\(NOLOCK\\) \\) > \\(0\\)", sql);
            Assert.Contains(") AND (", sql);
        }

        [Fact]
        public void SwitchCaseWhoseResultIsAConditionGivesFalseWhenTheConditionFails()
        {
            // Switch(Length(ObjectType()), Case 5: Year(Now()) >= 2020, Default: true)
            var expression = new SwitchFunction(new StringLengthFunction(new ObjectTypeFunction()),
                new MultyListExpression(new CaseFunction(new MultyListExpression(new ConstantExpression(5)),
                    new MoreOrEqualOpExpression(new DateTimeYearFunction(new DateTimeNowFunction()), new ConstantExpression(2020)))),
                new ConstantExpression(true));

            // The success flag and the result type come back through out parameters.
            var sql = _calculationToSql.ExpressionToSql(expression, CreateContext(), out bool isCorrect, out Type resultType);

            Assert.True(isCorrect);
            // Inside a calculation, ObjectType() is written as the @EntityTypeName parameter
            // rather than the t column used in the delete filter.
            var text = Regex.Replace(sql.Write(_adapter), @"\s+", " ");
            // The year test stays inside the branch of length 5: when it fails the branch gives 0
            // rather than falling through to the default.
            Assert.Equal("( CASE WHEN ((( LEN((@EntityTypeName))) = 5)) THEN (( CASE WHEN ((( YEAR( GETDATE() )) >= (2020))) THEN (1) ELSE (0) END )) ELSE (1) END )", text);
        }

        [Fact]
        public void AnIfWithoutElseInACaseBranchYieldsNullInsteadOfFallingThroughToTheNextBranch()
        {
            // CASE WHEN x = 1 THEN IF(y = 1, 1) WHEN z = 1 THEN 2 ELSE 3 END: with x = 1 and y = 0 the
            // result is NULL, so the flattened CASE must stop at x = 1.
            var caseFunction = new SqlConditionCaseFunction { Else = new SqlConstant(3) };
            // The x = 1 branch holds an IF with a condition but no else value.
            caseFunction.Body.Add(new SqlCondition("x", SqlRelationOperators.Equal, "1"), new SqlIfFunction(new SqlCondition("y", SqlRelationOperators.Equal, "1"), new SqlConstant(1)));
            caseFunction.Body.Add(new SqlCondition("z", SqlRelationOperators.Equal, "1"), new SqlConstant(2));

            // Optimize flattens the nested IF into the outer CASE: x = 1 AND y = 1 gives 1, then a
            // separate x = 1 branch gives null. A row with x = 1 and y = 0 therefore stops at null
            // and never reaches z = 1 or ELSE 3.
            var sql = Regex.Replace(_adapter.Write(caseFunction.Optimize()), @"\s+", " ");

            Assert.Equal("( CASE WHEN (((x = 1)) AND (y = 1)) THEN (1) WHEN ((x = 1)) THEN (null) WHEN ((z = 1)) THEN (2) ELSE (3) END )", sql);
        }

        [Fact]
        public void PropertyListThatIsNotAListOfPropertiesIsNotConvertible()
        {
            // The third argument of ListToDescription must list the properties; a single constant
            // is of the wrong type.
            var description = new ListToDescriptionFunction(AllOrders(), new ConstantExpression(", "), new ConstantExpression(" "), new ConstantExpression("Name"));

            var sql = _calculationToSql.ExpressionToSql(description, CreateContext(), out bool isCorrect, out Type resultType);

            // A wrong argument type makes the translation fail as a whole: the flag is false and
            // no SQL object is returned.
            Assert.False(isCorrect);
            Assert.Null(sql);
        }

        [Fact]
        public void ArrayIntersectSizeIsACountOfTheSharedRows()
        {
            // Both arguments list all orders, so the size is the count of rows found in both
            // lists.
            var size = new ArrayIntersectSizeFunction(AllOrders(), AllOrders());

            var sql = _calculationToSql.ExpressionToSql(size, CreateContext(), out bool isCorrect, out Type resultType);

            Assert.True(isCorrect);
            Assert.Equal(typeof(int), resultType);
            // The two lists become derived tables aliased ain1 and ain2, joined with INNER JOIN
            // and counted by the outer SELECT COUNT.
            Assert.Matches("^SELECT COUNT\\(\"\\*\"\\) FROM \\(SELECT .* AS ain1 INNER JOIN \\(SELECT .* AS ain2 ", Regex.Replace(sql.Write(_adapter), @"\s+", " "));
        }

        [Fact]
        public void SpanFunctionsCountFromTheFirstDateToTheSecond()
        {
            var from = new ConstantExpression(new DateTime(2020, 1, 1));

            var years = _calculationToSql.ExpressionToSql(new DateTimeYearsCountSpanFunction(from, new DateTimeNowFunction()), CreateContext(), out bool yearsCorrect, out Type yearsType);
            var days = _calculationToSql.ExpressionToSql(new DateTimeDayCountSpanFunction(from, new DateTimeNowFunction()), CreateContext(), out bool daysCorrect, out Type daysType);

            Assert.True(yearsCorrect && daysCorrect);
            // Each DATEDIFF runs from the constant to GETDATE(), so the first argument is the
            // start. The pattern checks only the year inside the literal, so the exact date format
            // written does not matter.
            Assert.Matches("DATEDIFF\\(year, CAST\\(\\(N'[^']*2020[^']*'\\) AS datetime2\\) , GETDATE\\(\\) \\) \\* 31536000", Regex.Replace(years.Write(_adapter), @"\s+", " "));
            Assert.Matches("DATEDIFF\\(d, CAST\\(\\(N'[^']*2020[^']*'\\) AS datetime2\\) , GETDATE\\(\\) \\) \\* 86400", Regex.Replace(days.Write(_adapter), @"\s+", " "));
        }

        [Fact]
        public void AllCheckLooksForAnItemThatFailsTheItemExpression()
        {
            // All(all orders, Length(ObjectType()) > 2, false): true only when no order fails the test.
            var all = new ListAllFunction(AllOrders(), new MoreOpExpression(new StringLengthFunction(new ObjectTypeFunction()), new ConstantExpression(2)), new ConstantExpression(false));

            var sql = _calculationToSql.ExpressionToSql(all, CreateContext(), out bool isCorrect, out Type resultType);

            Assert.True(isCorrect);
            // All is written as NOT over a TOP 1 lookup for an order whose item test fails (WHERE
            // NOT). ISNULL covers the case where that lookup finds no row, which is when every
            // order passes.
            Assert.Matches("^ ?NOT \\( ISNULL\\(\\( CONVERT\\(NVARCHAR\\(MAX\\), \\(SELECT TOP 1 .* WHERE NOT\\(\\( LEN\\(", Regex.Replace(sql.Write(_adapter), @"\s+", " "));
        }

        [Fact]
        public void ValueFromChildWithoutASelectReadsTheRowOfTheCurrentEntity()
        {
            // ValueFromChild(, RushOrder, Note) with no select to join into: a subquery on the current row of vRushOrder.
            var context = CreateContext();
            // RushOrder derives from Order, the context's main type. It gets a string Note
            // property once the string value type is registered.
            var rushOrder = new ReferenceModelEntityType("RushOrder") { BaseEntityType = context.MainType };
            context.Model.AddEntityType(rushOrder);
            context.Model.AddEntityType(new ValueEntityType(context.Model, typeof(string).Name, typeof(string)));
            rushOrder.AddProperty("Note", context.Model.GetEntityType(typeof(string).Name), context.Model.GetMaxMemberIdAndIncrement());
            // The root alias t is the prefix of the generated alias t_t_RushOrder.
            context.Aliases = new RootQueryStructureElement(context.MainType) { Alias = "t" };

            // NullFunction as the first argument means there is no container path. The context has
            // no SelectQuery to join into, so the result is a standalone subquery.
            var sql = _calculationToSql.ExpressionToSql(new ValueFromChildFunction(new NullFunction(), new ConstantExpression(rushOrder), new Dalritor.Core.DataStruct.EntityFilter.Expressions.EntityPropertyExpression("Note")), context, out bool isCorrect, out Type resultType);

            Assert.True(isCorrect);
            // The subquery reads the _Persistent view of RushOrder and picks the current entity's
            // row with @UID = UID.
            Assert.Equal("SELECT (\"t_t_RushOrder\".\"Note\") FROM \"model\".\"vRushOrder_Persistent\" AS t_t_RushOrder WITH (NOLOCK) WHERE (@UID = \"t_t_RushOrder\".\"UID\")", Regex.Replace(sql.Write(_adapter), @"\s+", " ").Trim());
        }

        [Fact]
        public void DivisionOfIntegersIsNotTruncated()
        {
            // Length(ObjectType()) / 2 is reported as double, so 5 / 2 must give 2.5, not 2.
            var div = new DivOpExpression(new StringLengthFunction(new ObjectTypeFunction()), new ConstantExpression(2));

            // LEN gives an integer and 2 is an integer. Both are converted to FLOAT so that SQL
            // Server does not truncate: a length of 5 gives 2.5, not 2.
            var sql = _calculationToSql.ExpressionToSql(div, CreateContext(), out bool isCorrect, out Type resultType);

            Assert.True(isCorrect);
            Assert.Equal(typeof(double), resultType);
            Assert.Equal("CONVERT(FLOAT, ( LEN((@EntityTypeName)))) / CONVERT(FLOAT, (2))", Regex.Replace(sql.Write(_adapter), @"\s+", " ").Trim());
        }

        [Fact]
        public void AddQuartersTakesTheDefaultIntervalInQuartersToo()
        {
            // AddQuarters(Now(), 1, 2): both the interval and its default are quarters of 3 months.
            var add = new DateTimeAddQuartersFunction(new DateTimeNowFunction(), new ConstantExpression(1), new ConstantExpression(2));

            var sql = _calculationToSql.ExpressionToSql(add, CreateContext(), out bool isCorrect, out Type resultType);

            Assert.True(isCorrect);
            // Both the interval and its default are multiplied by 3 before DATEADD(month). ISNULL
            // falls back to 2 * 3 only when 1 * 3 is NULL, so here the date moves by 3 months.
            Assert.Equal("DATEADD(month, ISNULL(((1) * (3)), ((2) * (3))), GETDATE() )", Regex.Replace(sql.Write(_adapter), @"\s+", " ").Trim());
        }

        [Fact]
        public void ValueFromChildThroughAContainerPathUsedTwiceReusesItsJoins()
        {
            // ValueFromChild(Container.Owner.Address, Address, City) in a select over orders, twice.
            var model = new Model(null, null, null);
            model.AddEntityType(new ValueEntityType(model, typeof(string).Name, typeof(string)));
            var address = new ReferenceModelEntityType("Address");
            var person = new ReferenceModelEntityType("Person");
            var order = new ReferenceModelEntityType("Order");
            model.AddEntityType(address);
            model.AddEntityType(person);
            model.AddEntityType(order);
            address.AddProperty("City", model.GetEntityType(typeof(string).Name), model.GetMaxMemberIdAndIncrement());
            person.AddProperty("Address", address, model.GetMaxMemberIdAndIncrement());
            // These properties form the path the container expression walks: Order.Owner to
            // Person, then Person.Address to Address, which has City.
            order.AddProperty("Owner", person, model.GetMaxMemberIdAndIncrement());
            var context = CreateContext();
            context.MainType = context.FunctionType = order;
            context.MainAlias = "t";
            context.Aliases = new RootQueryStructureElement(order) { Alias = "t" };
            // The context stands for a select over vOrder aliased t, so the function can add joins
            // to this query instead of writing a subquery.
            context.SelectQuery = new SqlSelectQuery { From = new SqlFromClause { Tables = new SqlFromTableList { new SqlFromTable(new SqlAliasableObject(new[] { "model", "vOrder" }, "t")) } } };
            var expression = new ValueFromChildFunction(new ArrayContainerPropertyExpression("Owner.Address", 0), new ConstantExpression("Address"), Expression.EntityProperty("City"));

            var sql = _calculationToSql.ExpressionToSql(expression, context, out bool isCorrect, out Type resultType);
            // The second use of the same path finds the joins of the first one.
            var again = _calculationToSql.ExpressionToSql(expression, context, out bool againCorrect, out resultType);

            Assert.True(isCorrect && againCorrect);
            // The value is read as a column on the join alias t_Owner1Address. Both calls write
            // the same text because the second call found the joins from the first instead of
            // adding new ones.
            Assert.Equal("(\"t_Owner1Address\".\"City\")", again.Write(_adapter).Trim());
            Assert.Equal(sql.Write(_adapter), again.Write(_adapter));
        }
    }
}
