/*
 * Checks how the SQL structure provider turns the model into database work, using a mocked
 * ISqlAdapter that reports the existing schema and records what is asked of it. One test applies a
 * whole model and looks at the functions that are recreated and at the finishing call. The other
 * tests run only the table step for an Order type over a table that already has its system
 * columns. They check which column is created and its SQL type, and that no column is removed when
 * drops are not allowed.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.LongOperation;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Schema;
using Moq;
using Xunit;

namespace Dalritor.Tests.Core
{
    public class SqlStructureProviderTests
    {
        [Fact]
        public void ApplyingTheModelRecreatesTheRightsAndUserFunctionsAndFinishes()
        {
            // NeedPS starts as true so that the test can see ProvideModel clear it at the end.
            var model = new Model(null, null, null) { NeedPS = true };
            var oldHasRight = new SqlFunction { Scheme = "dbo", Name = "HasRightShort" };
            var statements = new List<string>();
            // The adapter records the statements it is given instead of running them.
            var adapter = new Mock<ISqlAdapter>();
            // SetReturnsDefault makes every adapter member that returns one of these dictionary
            // types give the matching empty dictionary, so the provider sees no tables, views,
            // procedures or user types.
            adapter.SetReturnsDefault(new Dictionary<string, SqlTable>());
            adapter.SetReturnsDefault(new Dictionary<string, SqlView>());
            adapter.SetReturnsDefault(new Dictionary<string, SqlStoredProcedure>());
            adapter.SetReturnsDefault(new Dictionary<string, SqlUserType>());
            // The only existing function is HasRightShort under dbo, keyed as "dbo.HasRightShort";
            // the test expects it to be removed and then created anew.
            adapter.SetReturnsDefault(new Dictionary<string, SqlFunction> { { "dbo.HasRightShort", oldHasRight } });
            // ExecuteNonQuery only appends each statement to the list, so the assertions below
            // search the SQL text rather than a database.
            adapter.Setup(a => a.ExecuteNonQuery(It.IsAny<string>())).Callback<string>(statements.Add);
            var context = new Mock<IModelContext>();
            // The context factory hands out the one mocked context, so the FinishPS call can be
            // verified on it afterwards.
            var provider = new SqlStructureProvider(adapter.Object, new ModelOnlyDataStructService(model), null, null,
                Mock.Of<Dalritor.Core.Logging.ITypedLogger<BaseStructureProvider>>(), Mock.Of<IModelContextFactory>(f => f.CreateContext() == context.Object), null);

            provider.ProvideModel(model, Mock.Of<ILongOperationStatusUpdate>());

            adapter.Verify(a => a.RemoveFunction(oldHasRight));
            // The recreated HasRightShort is matched by its full parameter list and by its read
            // from SecurityRightEntities, not by its name alone.
            Assert.Contains(statements, s => s.StartsWith("CREATE FUNCTION [dbo].[HasRightShort] (@userSid UNIQUEIDENTIFIER, @uid UNIQUEIDENTIFIER, @allowedByDefault BIT, @deniedByDefault BIT, @right INT)")
                && s.Contains("FROM [dbo].[SecurityRightEntities]"));
            Assert.Contains(statements, s => s.StartsWith("CREATE FUNCTION [dbo].[fn_addDuration] (@date DATETIME2(7), @years INT, @months INT, @days INT, @hours INT, @minutes INT, @seconds INT)"));
            Assert.Contains(statements, s => s.StartsWith("CREATE FUNCTION [dbo].[fn_trimOktmo] (@oktmo NVARCHAR(MAX))"));
            context.Verify(c => c.FinishPS());
            Assert.False(model.NeedPS);
        }

        [Fact]
        public void AnExistingTableGetsTheColumnOfANewPropertyWithoutDrops()
        {
            // allowDrop is false here: the new Amount column must be created while none of the
            // seven system columns is removed.
            var adapter = ProvideExistingOrderTable(ValueEntityType.STRING_TYPE, typeof(string), false);

            adapter.Verify(a => a.CreateColumn(It.Is<SqlColumn>(c => c.Name == "Amount")));
            adapter.Verify(a => a.RemoveColumn(It.IsAny<SqlColumn>()), Times.Never());
        }

        [Theory]
        [InlineData(ValueEntityType.INT64_TYPE, typeof(int), "BIGINT")]
        [InlineData(ValueEntityType.TIME_SPAN_TYPE, typeof(double), "FLOAT")]
        public void APropertyGetsAColumnOfItsSqlServerType(string typeName, Type systemType, string sqlType)
        {
            // For INT64_TYPE the system type passed is int, yet BIGINT is expected, so the column
            // type is expected to follow the value type's name and not its system type.
            var adapter = ProvideExistingOrderTable(typeName, systemType, true);

            adapter.Verify(a => a.CreateColumn(It.Is<SqlColumn>(c => c.Name == "Amount" && c.SqlDataType == sqlType)));
        }

        /// <summary>
        /// The Order table exists with its system columns only, and the model gives Order one
        /// property, Amount, of the given value type.
        /// </summary>
        private static Mock<ISqlAdapter> ProvideExistingOrderTable(string typeName, Type systemType, bool allowDrop)
        {
            var model = new Model(null, null, null);
            model.AddEntityType(new ValueEntityType(model, typeName, systemType));
            var order = new ReferenceModelEntityType("Order");
            model.AddEntityType(order);
            order.AddProperty("Amount", model.GetEntityType(typeName), model.GetMaxMemberIdAndIncrement());
            // The table exists under scheme model with the name Order and lists the seven system
            // columns, so Amount, the type's only property, is the one without a column.
            var table = new SqlTable { Scheme = "model", Name = "Order", Columns = new SqlColumnList() };
            foreach (var name in new[] { "UID", "EntityTypeId", "EntityTypeName", "CreatedBy", "CreatedAt", "ModifiedBy", "ModifiedAt" })
                table.Columns.Add(new SqlColumn { Name = name, Table = table });
            var adapter = new Mock<ISqlAdapter>();
            // Tables is keyed as "scheme.name", the same form as the function key in the first
            // test.
            adapter.Setup(a => a.Tables).Returns(new Dictionary<string, SqlTable> { { "model.Order", table } });
            // Any other adapter member that returns a string gives an empty string instead of
            // null.
            adapter.SetReturnsDefault(string.Empty);
            var provider = new SqlStructureProvider(adapter.Object, new ModelOnlyDataStructService(model), null, null,
                Mock.Of<Dalritor.Core.Logging.ITypedLogger<BaseStructureProvider>>(), Mock.Of<IModelContextFactory>(), null);

            // Only the table step for Order runs; the adapter mock is returned so that the caller
            // can verify the calls it received.
            provider.ProvideRegularTableForEntityType(order, allowDrop);
            return adapter;
        }
    }
}
