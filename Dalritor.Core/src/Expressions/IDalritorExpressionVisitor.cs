namespace Dalritor.Core.Expressions
{
    using Antlr4.Runtime.Misc;
    using Antlr4.Runtime.Tree;
    using System.CodeDom.Compiler;

    /// <summary>
    /// This interface defines a complete generic visitor for a parse tree produced
    /// by <see cref="DalritorExpression"/>.
    /// </summary>
    /// <typeparam name="Result">The type of the result of the visit operation.</typeparam>
    [GeneratedCode("ANTLR", "4.6.4")]
    [System.CLSCompliant(false)]
    public interface IDalritorExpressionVisitor<Result> : IParseTreeVisitor<Result>
    {
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeAddTimeSpanExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.dateTimeAddExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeAddTimeSpanExpression([NotNull] DalritorExpression.DateTimeAddTimeSpanExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeAddIntExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.dateTimeAddExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeAddIntExpression([NotNull] DalritorExpression.DateTimeAddIntExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeAddNumberExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.dateTimeAddExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeAddNumberExpression([NotNull] DalritorExpression.DateTimeAddNumberExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeAddAnyExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.dateTimeAddExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeAddAnyExpression([NotNull] DalritorExpression.DateTimeAddAnyExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>linkChildProperty</c>
        /// labeled alternative in <see cref="DalritorExpression.linkProperty"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitLinkChildProperty([NotNull] DalritorExpression.LinkChildPropertyContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>linkParentProperty</c>
        /// labeled alternative in <see cref="DalritorExpression.linkProperty"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitLinkParentProperty([NotNull] DalritorExpression.LinkParentPropertyContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>caseFunctionNew</c>
        /// labeled alternative in <see cref="DalritorExpression.new_function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitCaseFunctionNew([NotNull] DalritorExpression.CaseFunctionNewContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>caseFunctionOld</c>
        /// labeled alternative in <see cref="DalritorExpression.function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitCaseFunctionOld([NotNull] DalritorExpression.CaseFunctionOldContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.start_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStart_expression([NotNull] DalritorExpression.Start_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitExpression([NotNull] DalritorExpression.ExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.conditional_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitConditional_expression([NotNull] DalritorExpression.Conditional_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.null_coalescing_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitNull_coalescing_expression([NotNull] DalritorExpression.Null_coalescing_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.conditional_or_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitConditional_or_expression([NotNull] DalritorExpression.Conditional_or_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.conditional_and_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitConditional_and_expression([NotNull] DalritorExpression.Conditional_and_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.equality_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitEquality_expression([NotNull] DalritorExpression.Equality_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.relational_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitRelational_expression([NotNull] DalritorExpression.Relational_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.additive_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitAdditive_expression([NotNull] DalritorExpression.Additive_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.multiplicative_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMultiplicative_expression([NotNull] DalritorExpression.Multiplicative_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.string_relation_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitString_relation_expression([NotNull] DalritorExpression.String_relation_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.unary_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitUnary_expression([NotNull] DalritorExpression.Unary_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>notUnaryExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.unary_expression_not_plus_minus"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitNotUnaryExpression([NotNull] DalritorExpression.NotUnaryExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.primary_expression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitPrimary_expression([NotNull] DalritorExpression.Primary_expressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>primaryExpressionExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.expression_without_operations"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitPrimaryExpressionExpression([NotNull] DalritorExpression.PrimaryExpressionExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>expressionWithoutOperationsAndMulty</c>
        /// labeled alternative in <see cref="DalritorExpression.multyExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitExpressionWithoutOperationsAndMulty([NotNull] DalritorExpression.ExpressionWithoutOperationsAndMultyContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.dataType"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDataType([NotNull] DalritorExpression.DataTypeContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>Multy</c>
        /// labeled alternative in <see cref="DalritorExpression.multy_function_part"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMulty([NotNull] DalritorExpression.MultyContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>multiAddExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.multiExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMultiAddExpression([NotNull] DalritorExpression.MultiAddExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>multiMulExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.multiExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMultiMulExpression([NotNull] DalritorExpression.MultiMulExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>multiAndExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.multiExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMultiAndExpression([NotNull] DalritorExpression.MultiAndExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>multiOrExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.multiExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMultiOrExpression([NotNull] DalritorExpression.MultiOrExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>multiStringExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.multiExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMultiStringExpression([NotNull] DalritorExpression.MultiStringExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>multiListExpression</c>
        /// labeled alternative in <see cref="DalritorExpression.multiExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMultiListExpression([NotNull] DalritorExpression.MultiListExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.aggregatePropertyArgument"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitAggregatePropertyArgument([NotNull] DalritorExpression.AggregatePropertyArgumentContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.aggregateTypeArgument"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitAggregateTypeArgument([NotNull] DalritorExpression.AggregateTypeArgumentContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.betweenOp"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitBetweenOp([NotNull] DalritorExpression.BetweenOpContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.constant"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitConstant([NotNull] DalritorExpression.ConstantContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.intConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitIntConst([NotNull] DalritorExpression.IntConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.datetimeConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDatetimeConst([NotNull] DalritorExpression.DatetimeConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.datetimeConstISO"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDatetimeConstISO([NotNull] DalritorExpression.DatetimeConstISOContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.newDoubleConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitNewDoubleConst([NotNull] DalritorExpression.NewDoubleConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.nullEntityConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitNullEntityConst([NotNull] DalritorExpression.NullEntityConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.entityFullConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitEntityFullConst([NotNull] DalritorExpression.EntityFullConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.entityShortConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitEntityShortConst([NotNull] DalritorExpression.EntityShortConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.colorHexConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitColorHexConst([NotNull] DalritorExpression.ColorHexConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.arrayConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitArrayConst([NotNull] DalritorExpression.ArrayConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.newArrayConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitNewArrayConst([NotNull] DalritorExpression.NewArrayConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.timeSpanConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitTimeSpanConst([NotNull] DalritorExpression.TimeSpanConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.timeConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitTimeConst([NotNull] DalritorExpression.TimeConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.hoursDurationConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitHoursDurationConst([NotNull] DalritorExpression.HoursDurationConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.yearsDurationConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitYearsDurationConst([NotNull] DalritorExpression.YearsDurationConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.iconConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitIconConst([NotNull] DalritorExpression.IconConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.nullConst"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitNullConst([NotNull] DalritorExpression.NullConstContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.boolean_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitBoolean_string([NotNull] DalritorExpression.Boolean_stringContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.stringConstant"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStringConstant([NotNull] DalritorExpression.StringConstantContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.entityTypeConstant"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitEntityTypeConstant([NotNull] DalritorExpression.EntityTypeConstantContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.enumConstant"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitEnumConstant([NotNull] DalritorExpression.EnumConstantContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.assemblyQualifiedName"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitAssemblyQualifiedName([NotNull] DalritorExpression.AssemblyQualifiedNameContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.entityProperty"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitEntityProperty([NotNull] DalritorExpression.EntityPropertyContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.entityPropertyContainer"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitEntityPropertyContainer([NotNull] DalritorExpression.EntityPropertyContainerContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.entityPropertyPath"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitEntityPropertyPath([NotNull] DalritorExpression.EntityPropertyPathContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.propertyPath"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitPropertyPath([NotNull] DalritorExpression.PropertyPathContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.arrayContainerProperty"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitArrayContainerProperty([NotNull] DalritorExpression.ArrayContainerPropertyContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.arrayEntityProperty"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitArrayEntityProperty([NotNull] DalritorExpression.ArrayEntityPropertyContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.linkEntityProperty"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitLinkEntityProperty([NotNull] DalritorExpression.LinkEntityPropertyContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.reportParameterProperty"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitReportParameterProperty([NotNull] DalritorExpression.ReportParameterPropertyContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.in"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitIn([NotNull] DalritorExpression.InContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.entityTypeName"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitEntityTypeName([NotNull] DalritorExpression.EntityTypeNameContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.propertyName"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitPropertyName([NotNull] DalritorExpression.PropertyNameContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.arrayContains"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitArrayContains([NotNull] DalritorExpression.ArrayContainsContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.arrayIntersectSize"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitArrayIntersectSize([NotNull] DalritorExpression.ArrayIntersectSizeContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.arrayIntersectNotEmpty"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitArrayIntersectNotEmpty([NotNull] DalritorExpression.ArrayIntersectNotEmptyContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.arrayIntersectExtract"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitArrayIntersectExtract([NotNull] DalritorExpression.ArrayIntersectExtractContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>valueFromChild</c>
        /// labeled alternative in <see cref="DalritorExpression.new_function_linq_arguments"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitValueFromChild([NotNull] DalritorExpression.ValueFromChildContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.valueFromChildOld"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitValueFromChildOld([NotNull] DalritorExpression.ValueFromChildOldContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.valueFromChildNew"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitValueFromChildNew([NotNull] DalritorExpression.ValueFromChildNewContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.propertyOrNull"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitPropertyOrNull([NotNull] DalritorExpression.PropertyOrNullContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.aggregate_function"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitAggregate_function([NotNull] DalritorExpression.Aggregate_functionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.aggregate_new"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitAggregate_new([NotNull] DalritorExpression.Aggregate_newContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.aggregate_new_type"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitAggregate_new_type([NotNull] DalritorExpression.Aggregate_new_typeContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.aggregate_new_array"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitAggregate_new_array([NotNull] DalritorExpression.Aggregate_new_arrayContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.include"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitInclude([NotNull] DalritorExpression.IncludeContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.where"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitWhere([NotNull] DalritorExpression.WhereContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.order_by"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitOrder_by([NotNull] DalritorExpression.Order_byContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.select"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitSelect([NotNull] DalritorExpression.SelectContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.list_function_new"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitList_function_new([NotNull] DalritorExpression.List_function_newContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseAnyDouble_new</c>
        /// labeled alternative in <see cref="DalritorExpression.list_new_function_linq_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseAnyDouble_new([NotNull] DalritorExpression.ListBaseAnyDouble_newContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseComparableDouble_new</c>
        /// labeled alternative in <see cref="DalritorExpression.list_new_function_linq_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseComparableDouble_new([NotNull] DalritorExpression.ListBaseComparableDouble_newContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseEntitySingle_new</c>
        /// labeled alternative in <see cref="DalritorExpression.list_new_function_linq_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseEntitySingle_new([NotNull] DalritorExpression.ListBaseEntitySingle_newContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseIntSingle_new</c>
        /// labeled alternative in <see cref="DalritorExpression.list_new_function_linq_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseIntSingle_new([NotNull] DalritorExpression.ListBaseIntSingle_newContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseBoolSingle_new</c>
        /// labeled alternative in <see cref="DalritorExpression.list_new_function_linq_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseBoolSingle_new([NotNull] DalritorExpression.ListBaseBoolSingle_newContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseBoolTriple_new</c>
        /// labeled alternative in <see cref="DalritorExpression.list_new_function_linq_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseBoolTriple_new([NotNull] DalritorExpression.ListBaseBoolTriple_newContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseNumberTriple_new</c>
        /// labeled alternative in <see cref="DalritorExpression.list_new_function_linq_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseNumberTriple_new([NotNull] DalritorExpression.ListBaseNumberTriple_newContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.listToDescriptionFunction_new"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListToDescriptionFunction_new([NotNull] DalritorExpression.ListToDescriptionFunction_newContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>createArrayByCondition</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitCreateArrayByCondition([NotNull] DalritorExpression.CreateArrayByConditionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>createListBase</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitCreateListBase([NotNull] DalritorExpression.CreateListBaseContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>createArrayList</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitCreateArrayList([NotNull] DalritorExpression.CreateArrayListContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>createByTypeList</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitCreateByTypeList([NotNull] DalritorExpression.CreateByTypeListContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>createReferencedList</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitCreateReferencedList([NotNull] DalritorExpression.CreateReferencedListContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>createSiblingList</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitCreateSiblingList([NotNull] DalritorExpression.CreateSiblingListContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.sortingExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitSortingExpression([NotNull] DalritorExpression.SortingExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.sortingProperty"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitSortingProperty([NotNull] DalritorExpression.SortingPropertyContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.childTypesExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitChildTypesExpression([NotNull] DalritorExpression.ChildTypesExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseAnyDouble</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseAnyDouble([NotNull] DalritorExpression.ListBaseAnyDoubleContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseComparableDouble</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseComparableDouble([NotNull] DalritorExpression.ListBaseComparableDoubleContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseEntitySingle</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseEntitySingle([NotNull] DalritorExpression.ListBaseEntitySingleContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseIntSingle</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseIntSingle([NotNull] DalritorExpression.ListBaseIntSingleContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseBoolSingle</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseBoolSingle([NotNull] DalritorExpression.ListBaseBoolSingleContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseBoolTriple</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseBoolTriple([NotNull] DalritorExpression.ListBaseBoolTripleContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>listBaseNumberTriple</c>
        /// labeled alternative in <see cref="DalritorExpression.list_function_items"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListBaseNumberTriple([NotNull] DalritorExpression.ListBaseNumberTripleContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.listToDescriptionFunction"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListToDescriptionFunction([NotNull] DalritorExpression.ListToDescriptionFunctionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>container</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitContainer([NotNull] DalritorExpression.ContainerContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>currentUser</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitCurrentUser([NotNull] DalritorExpression.CurrentUserContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeNowDate</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeNowDate([NotNull] DalritorExpression.DateTimeNowDateContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeNow</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeNow([NotNull] DalritorExpression.DateTimeNowContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeDate</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeDate([NotNull] DalritorExpression.DateTimeDateContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeDateOneParam</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeDateOneParam([NotNull] DalritorExpression.DateTimeDateOneParamContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeDateTwoParams</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeDateTwoParams([NotNull] DalritorExpression.DateTimeDateTwoParamsContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeIntOneParam</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeIntOneParam([NotNull] DalritorExpression.DateTimeIntOneParamContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeIntTwoParams</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeIntTwoParams([NotNull] DalritorExpression.DateTimeIntTwoParamsContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeFloatOneParam</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeFloatOneParam([NotNull] DalritorExpression.DateTimeFloatOneParamContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>dateTimeTimeSpanTwoParams</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDateTimeTimeSpanTwoParams([NotNull] DalritorExpression.DateTimeTimeSpanTwoParamsContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>fileAuthor</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitFileAuthor([NotNull] DalritorExpression.FileAuthorContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>fileCreatedAt</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitFileCreatedAt([NotNull] DalritorExpression.FileCreatedAtContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>fileExtension</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitFileExtension([NotNull] DalritorExpression.FileExtensionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>fileMimeType</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitFileMimeType([NotNull] DalritorExpression.FileMimeTypeContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>fileName</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitFileName([NotNull] DalritorExpression.FileNameContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>fileSize</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitFileSize([NotNull] DalritorExpression.FileSizeContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>fromModel</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitFromModel([NotNull] DalritorExpression.FromModelContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>ifFunction</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitIfFunction([NotNull] DalritorExpression.IfFunctionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>inList</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitInList([NotNull] DalritorExpression.InListContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>isUserInRole</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitIsUserInRole([NotNull] DalritorExpression.IsUserInRoleContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>getObjectLink</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitGetObjectLink([NotNull] DalritorExpression.GetObjectLinkContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>mathMod</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMathMod([NotNull] DalritorExpression.MathModContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>mathOneParam</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMathOneParam([NotNull] DalritorExpression.MathOneParamContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>mathPower</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMathPower([NotNull] DalritorExpression.MathPowerContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>mathRound</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMathRound([NotNull] DalritorExpression.MathRoundContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>mathTwoParams</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMathTwoParams([NotNull] DalritorExpression.MathTwoParamsContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>notNull</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitNotNull([NotNull] DalritorExpression.NotNullContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>nullCoalescing</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitNullCoalescing([NotNull] DalritorExpression.NullCoalescingContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>nullFunction</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitNullFunction([NotNull] DalritorExpression.NullFunctionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>getObjectType</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitGetObjectType([NotNull] DalritorExpression.GetObjectTypeContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.pattern"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitPattern([NotNull] DalritorExpression.PatternContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.patternContent"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitPatternContent([NotNull] DalritorExpression.PatternContentContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.patternString"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitPatternString([NotNull] DalritorExpression.PatternStringContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.patternExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitPatternExpression([NotNull] DalritorExpression.PatternExpressionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.propertyType"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitPropertyType([NotNull] DalritorExpression.PropertyTypeContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>stringConcatWithDelimeter</c>
        /// labeled alternative in <see cref="DalritorExpression.function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStringConcatWithDelimeter([NotNull] DalritorExpression.StringConcatWithDelimeterContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>stringLeftChars</c>
        /// labeled alternative in <see cref="DalritorExpression.function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStringLeftChars([NotNull] DalritorExpression.StringLeftCharsContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>stringRightChars</c>
        /// labeled alternative in <see cref="DalritorExpression.function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStringRightChars([NotNull] DalritorExpression.StringRightCharsContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>stringOneParamStringFunction</c>
        /// labeled alternative in <see cref="DalritorExpression.function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStringOneParamStringFunction([NotNull] DalritorExpression.StringOneParamStringFunctionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>stringOneParamIntFunction</c>
        /// labeled alternative in <see cref="DalritorExpression.function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStringOneParamIntFunction([NotNull] DalritorExpression.StringOneParamIntFunctionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>stringSubstringIndex</c>
        /// labeled alternative in <see cref="DalritorExpression.function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStringSubstringIndex([NotNull] DalritorExpression.StringSubstringIndexContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>switchFunction</c>
        /// labeled alternative in <see cref="DalritorExpression.new_function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitSwitchFunction([NotNull] DalritorExpression.SwitchFunctionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>switchSearchFunction</c>
        /// labeled alternative in <see cref="DalritorExpression.new_function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitSwitchSearchFunction([NotNull] DalritorExpression.SwitchSearchFunctionContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.multiCaseList"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMultiCaseList([NotNull] DalritorExpression.MultiCaseListContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="DalritorExpression.caseFunction"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitCaseFunction([NotNull] DalritorExpression.CaseFunctionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>timeSpanOneParamFunction</c>
        /// labeled alternative in <see cref="DalritorExpression.function_container"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitTimeSpanOneParamFunction([NotNull] DalritorExpression.TimeSpanOneParamFunctionContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>toString</c>
        /// labeled alternative in <see cref="DalritorExpression.function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitToString([NotNull] DalritorExpression.ToStringContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>stringFormat</c>
        /// labeled alternative in <see cref="DalritorExpression.function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStringFormat([NotNull] DalritorExpression.StringFormatContext context);
        /// <summary>
        /// Visit a parse tree produced by the <c>stringTrimRight</c>
        /// labeled alternative in <see cref="DalritorExpression.function_string"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStringTrimRight([NotNull] DalritorExpression.StringTrimRightContext context);
    }
}
