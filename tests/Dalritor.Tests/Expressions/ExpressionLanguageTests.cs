/*
 * Tests parse expression text against the Equipment type, validate it, evaluate it, and check the
 * parsed tree shape, the properties an expression reports as used, syntax and semantic errors, and
 * that serialized text parses back to the same value. xUnit makes a new instance for each test, so
 * the constructor rebuilds the model, parser, validator and evaluator every time, and a test that
 * adds types or properties changes only its own model. ParseAndValidate asserts that there are no
 * errors and Evaluate asserts that the context stayed correct, so a failure in either step shows
 * up as a failed assertion rather than as a wrong value.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Logging;
using Xunit;

namespace Dalritor.Tests.Expressions
{
    /// <summary>
    /// The expression language as the program uses it: ExpressionParsing (the lexer and parser built
    /// from the grammar, then DalritorExpressionVisitor), ExpressionValidator and ExpressionEvaluator,
    /// over a small model built in memory.
    /// </summary>
    public class ExpressionLanguageTests
    {
        private readonly Model _model;
        private readonly EntityType _equipment;
        private readonly ExpressionParsing _parsing;
        private readonly ExpressionValidator _validator;
        private readonly ExpressionEvaluator _evaluator;

        public ExpressionLanguageTests()
        {
            // The three constructor arguments are all null. Only the model's in-memory type
            // registry is used by these tests.
            _model = new Model(null, null, null);
            // Each value type is registered under its CLR short name, such as "Decimal", which is
            // how later lines look it up with typeof(...).Name.
            foreach (var type in new[] { typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal), typeof(string), typeof(bool), typeof(DateTime) })
                _model.AddEntityType(new ValueEntityType(_model, type.Name, type));
            var equipment = new ReferenceModelEntityType("Equipment");
            _model.AddEntityType(equipment);
            equipment.AddProperty("Price", _model.GetEntityType(typeof(decimal).Name), _model.GetMaxMemberIdAndIncrement());
            // Owner points back to Equipment itself, so chained paths such as Owner.Price or
            // Owner.Owner.Price resolve.
            equipment.AddProperty("Owner", equipment, _model.GetMaxMemberIdAndIncrement());
            _equipment = equipment;

            // The validator and the evaluator share one service over the same model, so both see
            // the types registered here and any added later in a test.
            var dataStructService = new ModelOnlyDataStructService(_model);
            _parsing = new ExpressionParsing(new TypedLogger<ExpressionParsing>(), new DalritorLexerFactory(), new DalritorExpressionParser());
            _validator = new ExpressionValidator(null, null, dataStructService);
            // The evaluator is given this test's parser and validator. Its other dependencies are
            // null.
            _evaluator = new ExpressionEvaluator(dataStructService, null, null, _parsing, null, _validator, null);
        }

        /// <summary>
        /// Equipment is the context type, so bare or bracketed names resolve to Equipment
        /// properties, and resultType is the type the expression must yield. Any syntax or semantic
        /// error fails the test here, before evaluation.
        /// </summary>
        private Expression ParseAndValidate(string text, ExpressionType resultType)
        {
            var errors = new List<ExpressionError>();
            var expression = _parsing.Parse(text, new EntityTypeContext(_equipment), resultType, errors, _validator);
            Assert.Empty(errors);
            return expression;
        }

        /// <summary>
        /// Evaluates an expression that reads no entity.
        /// </summary>
        private object Evaluate(Expression expression)
        {
            // The context carries no entity, so only expressions built from constants and
            // functions can be evaluated this way. Failures are reported through IsCorrect and
            // ErrorMessage, which the next assertion checks.
            var context = new ExpressionContext(_model, _evaluator, null);
            var result = _evaluator.Evaluate(context, expression);
            Assert.True(context.IsCorrect, context.ErrorMessage);
            return result;
        }

        [Fact]
        public void ArithmeticBindsMultiplicationFirstAndSubtractsFromTheLeft()
        {
            // Multiplication is done first (2 * 2 = 4), then subtraction groups from the left: (10
            // - 3) - 4 = 3. Grouping from the right would give 10 - (3 - 4) = 11. The root node is
            // the outer subtraction.
            var expression = ParseAndValidate("10 - 3 - 2 * 2", ExpressionType.GetNumberType(_model));

            Assert.IsType<SubOpExpression>(expression);
            Assert.Equal(3, Evaluate(expression));
        }

        [Fact]
        public void ComparisonsAndLogicalOperatorsGiveABoolean()
        {
            // 1 + 2 * 3 = 7 is true, not (2 < 1) is true, and 1 >= 5 is false, so the whole
            // expression is true whichever way and/or group.
            var expression = ParseAndValidate("1 + 2 * 3 = 7 and not (2 < 1) or 1 >= 5", ExpressionType.GetBooleanType(_model));

            Assert.Equal(true, Evaluate(expression));
        }

        [Fact]
        public void FunctionCallsTakeTheirArguments()
        {
            // Max(2, 7) = 7, abs(-3) = 3 and StringLength("abc") = 3, so the sum is 13.
            var expression = ParseAndValidate("Max(2, 7) + abs(-3) + StringLength(\"abc\")", ExpressionType.GetNumberType(_model));

            Assert.Equal(13, Evaluate(expression));
        }

        [Fact]
        public void PropertyPathIsCheckedAgainstTheTypeAndReadFromTheEntity()
        {
            // Price is 5 on the entity and 1 on its Owner, which gives 5 * 2 + 1 = 11.
            var expression = ParseAndValidate("[Price] * 2 + Owner.Price", ExpressionType.GetNumberType(_model));
            // The casts walk the tree: the root is the addition, its left operand is the
            // multiplication, and that operand's left side is the property read.
            var path = Assert.IsType<EntityPropertyExpression>(((MulOpExpression)((AddOpExpression)expression).Value1).Value1);
            Assert.Equal("Price", path.FieldName);
            // Entities are made from the Equipment type, and their values are set by property
            // name.
            var owner = new DalritorModelEntityCreator().CreateEntity(_equipment, null);
            owner["Price"] = 1m;
            var equipment = new DalritorModelEntityCreator().CreateEntity(_equipment, null);
            equipment["Price"] = 5m;
            equipment["Owner"] = owner;
            // This overload evaluates against the given entity and returns error text through an
            // out parameter instead of a context.
            Assert.Equal(11m, _evaluator.Evaluate(expression, equipment, out var errorMessage));
            Assert.True(string.IsNullOrEmpty(errorMessage), errorMessage);

            var errors = new List<ExpressionError>();
            // Weight is not a property of Equipment. The text is syntactically fine, so exactly
            // one error is expected, and it is marked Semantic.
            _parsing.Parse("[Weight] > 1", new EntityTypeContext(_equipment), ExpressionType.GetBooleanType(_model), errors, _validator);
            Assert.Equal(ExpressionErrorSource.Semantic, Assert.Single(errors).Source);
        }

        [Fact]
        public void SumOverAPathThatPassesOneReferenceTwiceListsItsProperties()
        {
            // MultyAdd(Owner.Owner.Price, 1): the path holds Owner twice.
            var expression = new MultyAddExpression(new EntityPropertyExpression("Owner.Owner.Price"), new ConstantExpression(1m));

            // The result is keyed by property. Although the path goes through Owner twice, both
            // Owner and the final Price must be present.
            var used = expression.GetUsedProperties(new EntityTypeContext(_equipment), null);

            Assert.Contains(_equipment.GetProperty("Owner"), used.Keys);
            Assert.Contains(_equipment.GetProperty("Price"), used.Keys);
        }

        [Fact]
        public void ListFunctionReadsItsArrayPropertyOnTheOuterType()
        {
            // These types and properties are added only to this test's model: the generic array
            // value type, Part with a Price, and an Equipment.Parts array whose element type is
            // Part.
            _model.AddEntityType(new ValueEntityType(_model, ValueEntityType.ARRAY_TYPE, typeof(IArrayType<>)));
            var part = new ReferenceModelEntityType("Part");
            _model.AddEntityType(part);
            part.AddProperty("Price", _model.GetEntityType(typeof(decimal).Name), _model.GetMaxMemberIdAndIncrement());
            ((ReferenceModelEntityType)_equipment).AddProperty("Parts", _model.GetEntityType(ValueEntityType.ARRAY_TYPE), _model.GetMaxMemberIdAndIncrement()).SetArrayElementType("Part");
            // ListAll(CreateArrayList(Parts), Price > 0, true) on an equipment item.
            var list = new CreateArrayListFunction(new ArrayEntityPropertyExpression("Parts"), new ConstantExpression(true), new ConstantExpression(""), new ConstantExpression(""));
            // Inside the item test, Price refers to a Part, not to the Equipment that owns the
            // list.
            var expression = new ListAllFunction(list, new MoreOpExpression(new EntityPropertyExpression("Price"), new ConstantExpression(0m)), new ConstantExpression(true));

            // Equipment is the only outer type given. The result must hold both the list's own
            // property on Equipment and the item property on Part.
            var used = expression.GetUsedCombinedEntityPropertyInfos(new List<EntityType> { _equipment }, _model);

            Assert.Contains(new CombinedEntityPropertyInfo(_equipment, "Parts"), used);
            Assert.Contains(new CombinedEntityPropertyInfo(part, "Price"), used);
            // The two-argument list functions read their list on the outer type too.
            used = new ListMaxFunction(list, new EntityPropertyExpression("Price")).GetUsedCombinedEntityPropertyInfos(new List<EntityType> { _equipment }, _model);
            // ListMax takes only the list and a value expression, and the same Parts read on
            // Equipment is expected.
            Assert.Contains(new CombinedEntityPropertyInfo(_equipment, "Parts"), used);
        }

        [Fact]
        public void SyntaxErrorIsReportedWithItsPosition()
        {
            var errors = new List<ExpressionError>();
            var expression = _parsing.Parse("(1 + 2", new EntityTypeContext(_equipment), ExpressionType.GetNumberType(_model), errors, _validator);

            var error = Assert.Single(errors);
            Assert.Equal(ExpressionErrorSource.Syntax, error.Source);
            Assert.Equal(1, error.Position.Start.Line);
            Assert.Equal(6, error.Position.Start.Char);
            Assert.True(expression.IsEmpty());
            // The silent parse gives the empty expression for the same text, and so does trailing text.
            Assert.True(_parsing.Parse("(1 + 2").IsEmpty());
            // Two numbers with nothing joining them leave a trailing token, and the one-argument
            // parse, which collects no errors, returns the empty expression for this too.
            Assert.True(_parsing.Parse("1 2").IsEmpty());
        }

        [Fact]
        public void SerializedTextParsesBackToTheSameValue()
        {
            var infoService = new ExpressionsInfoService(new ModelOnlyDataStructService(_model));
            // Initialize is called before the service is handed to the serializer.
            infoService.Initialize();
            // 10 - (3 - Max(1, 2)) = 10 - (3 - 2) = 9. If the brackets were lost in the text, it
            // would read as (10 - 3) - 2 = 5 and the assertion would fail.
            var expression = new SubOpExpression(new ConstantExpression(10),
                new SubOpExpression(new ConstantExpression(3), new MathMaxFunction(new ConstantExpression(1), new ConstantExpression(2))));

            // " 10 - ( 3 - Max( 1, 2) ) ": the right operand keeps its brackets, the function its keyword.
            var text = expression.Accept(new ExpressionSerializerVisitor(infoService));

            Assert.Equal(9, Evaluate(ParseAndValidate(text, ExpressionType.GetNumberType(_model))));
        }

        [Fact]
        public void LikeMatchesTheWholeStringOnly()
        {
            // The pattern must match the whole string: "b" alone is false for "abc", while "a%"
            // with its wildcard matches.
            Assert.Equal(false, Evaluate(ParseAndValidate("\"abc\" Like \"b\"", ExpressionType.GetBooleanType(_model))));
            Assert.Equal(true, Evaluate(ParseAndValidate("\"abc\" Like \"a%\"", ExpressionType.GetBooleanType(_model))));
        }

        [Fact]
        public void SerializedDecimalParsesBackUnderACommaDecimalCulture()
        {
            var infoService = new ExpressionsInfoService(new ModelOnlyDataStructService(_model));
            infoService.Initialize();
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // ru-RU formats decimals with a comma. Serializing 1.5 under it must still give text
            // that evaluates to 1.5 * 2 = 3.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
            try
            {
                var text = new MulOpExpression(new ConstantExpression(1.5m), new ConstantExpression(2)).Accept(new ExpressionSerializerVisitor(infoService));

                // Convert.ToDecimal accepts whichever numeric type the evaluator returns for the
                // product.
                Assert.Equal(3m, Convert.ToDecimal(Evaluate(ParseAndValidate(text, ExpressionType.GetNumberType(_model)))));
            }
            finally
            {
                // Restoring the culture in finally keeps the change from reaching other tests on
                // this thread, even when an assertion throws.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
