namespace Dalritor.Core.Expressions {
using Antlr4.Runtime.Misc;
using IParseTreeListener = Antlr4.Runtime.Tree.IParseTreeListener;
using IToken = Antlr4.Runtime.IToken;

/// <summary>
/// This interface defines a complete listener for a parse tree produced by
/// <see cref="DalritorExpression"/>.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.4")]
[System.CLSCompliant(false)]
public interface IDalritorExpressionListener : IParseTreeListener {
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeAddTimeSpanExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeAddTimeSpanExpression([NotNull] DalritorExpression.DateTimeAddTimeSpanExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeAddTimeSpanExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeAddTimeSpanExpression([NotNull] DalritorExpression.DateTimeAddTimeSpanExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeAddIntExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeAddIntExpression([NotNull] DalritorExpression.DateTimeAddIntExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeAddIntExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeAddIntExpression([NotNull] DalritorExpression.DateTimeAddIntExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeAddNumberExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeAddNumberExpression([NotNull] DalritorExpression.DateTimeAddNumberExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeAddNumberExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeAddNumberExpression([NotNull] DalritorExpression.DateTimeAddNumberExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeAddAnyExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeAddAnyExpression([NotNull] DalritorExpression.DateTimeAddAnyExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeAddAnyExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeAddAnyExpression([NotNull] DalritorExpression.DateTimeAddAnyExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>LinkChildProperty</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLinkChildProperty([NotNull] DalritorExpression.LinkChildPropertyContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>LinkChildProperty</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLinkChildProperty([NotNull] DalritorExpression.LinkChildPropertyContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>LinkParentProperty</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLinkParentProperty([NotNull] DalritorExpression.LinkParentPropertyContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>LinkParentProperty</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLinkParentProperty([NotNull] DalritorExpression.LinkParentPropertyContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>CaseFunctionNew</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCaseFunctionNew([NotNull] DalritorExpression.CaseFunctionNewContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>CaseFunctionNew</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCaseFunctionNew([NotNull] DalritorExpression.CaseFunctionNewContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>CaseFunctionOld</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCaseFunctionOld([NotNull] DalritorExpression.CaseFunctionOldContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>CaseFunctionOld</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCaseFunctionOld([NotNull] DalritorExpression.CaseFunctionOldContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.start_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStart_expression([NotNull] DalritorExpression.Start_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.start_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStart_expression([NotNull] DalritorExpression.Start_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExpression([NotNull] DalritorExpression.ExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExpression([NotNull] DalritorExpression.ExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.conditional_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterConditional_expression([NotNull] DalritorExpression.Conditional_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.conditional_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitConditional_expression([NotNull] DalritorExpression.Conditional_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.null_coalescing_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNull_coalescing_expression([NotNull] DalritorExpression.Null_coalescing_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.null_coalescing_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNull_coalescing_expression([NotNull] DalritorExpression.Null_coalescing_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.conditional_or_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterConditional_or_expression([NotNull] DalritorExpression.Conditional_or_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.conditional_or_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitConditional_or_expression([NotNull] DalritorExpression.Conditional_or_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.conditional_and_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterConditional_and_expression([NotNull] DalritorExpression.Conditional_and_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.conditional_and_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitConditional_and_expression([NotNull] DalritorExpression.Conditional_and_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.equality_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterEquality_expression([NotNull] DalritorExpression.Equality_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.equality_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitEquality_expression([NotNull] DalritorExpression.Equality_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.relational_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRelational_expression([NotNull] DalritorExpression.Relational_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.relational_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRelational_expression([NotNull] DalritorExpression.Relational_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.additive_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAdditive_expression([NotNull] DalritorExpression.Additive_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.additive_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAdditive_expression([NotNull] DalritorExpression.Additive_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiplicative_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMultiplicative_expression([NotNull] DalritorExpression.Multiplicative_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiplicative_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMultiplicative_expression([NotNull] DalritorExpression.Multiplicative_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.string_relation_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterString_relation_expression([NotNull] DalritorExpression.String_relation_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.string_relation_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitString_relation_expression([NotNull] DalritorExpression.String_relation_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.unary_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterUnary_expression([NotNull] DalritorExpression.Unary_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.unary_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitUnary_expression([NotNull] DalritorExpression.Unary_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NotUnaryExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNotUnaryExpression([NotNull] DalritorExpression.NotUnaryExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NotUnaryExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNotUnaryExpression([NotNull] DalritorExpression.NotUnaryExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.primary_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPrimary_expression([NotNull] DalritorExpression.Primary_expressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.primary_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPrimary_expression([NotNull] DalritorExpression.Primary_expressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>PrimaryExpressionExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPrimaryExpressionExpression([NotNull] DalritorExpression.PrimaryExpressionExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>PrimaryExpressionExpression</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPrimaryExpressionExpression([NotNull] DalritorExpression.PrimaryExpressionExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.expressionWithoutOperationsAndMulty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExpressionWithoutOperationsAndMulty([NotNull] DalritorExpression.ExpressionWithoutOperationsAndMultyContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.expressionWithoutOperationsAndMulty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExpressionWithoutOperationsAndMulty([NotNull] DalritorExpression.ExpressionWithoutOperationsAndMultyContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.dataType"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDataType([NotNull] DalritorExpression.DataTypeContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.dataType"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDataType([NotNull] DalritorExpression.DataTypeContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multy"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMulty([NotNull] DalritorExpression.MultyContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multy"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMulty([NotNull] DalritorExpression.MultyContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiAddExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMultiAddExpression([NotNull] DalritorExpression.MultiAddExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiAddExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMultiAddExpression([NotNull] DalritorExpression.MultiAddExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiMulExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMultiMulExpression([NotNull] DalritorExpression.MultiMulExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiMulExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMultiMulExpression([NotNull] DalritorExpression.MultiMulExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiAndExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMultiAndExpression([NotNull] DalritorExpression.MultiAndExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiAndExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMultiAndExpression([NotNull] DalritorExpression.MultiAndExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiOrExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMultiOrExpression([NotNull] DalritorExpression.MultiOrExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiOrExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMultiOrExpression([NotNull] DalritorExpression.MultiOrExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiStringExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMultiStringExpression([NotNull] DalritorExpression.MultiStringExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiStringExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMultiStringExpression([NotNull] DalritorExpression.MultiStringExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiListExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMultiListExpression([NotNull] DalritorExpression.MultiListExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiListExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMultiListExpression([NotNull] DalritorExpression.MultiListExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregatePropertyArgument"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAggregatePropertyArgument([NotNull] DalritorExpression.AggregatePropertyArgumentContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregatePropertyArgument"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAggregatePropertyArgument([NotNull] DalritorExpression.AggregatePropertyArgumentContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregateTypeArgument"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAggregateTypeArgument([NotNull] DalritorExpression.AggregateTypeArgumentContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregateTypeArgument"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAggregateTypeArgument([NotNull] DalritorExpression.AggregateTypeArgumentContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.betweenOp"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterBetweenOp([NotNull] DalritorExpression.BetweenOpContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.betweenOp"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitBetweenOp([NotNull] DalritorExpression.BetweenOpContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.constant"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterConstant([NotNull] DalritorExpression.ConstantContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.constant"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitConstant([NotNull] DalritorExpression.ConstantContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>IntConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIntConst([NotNull] DalritorExpression.IntConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>IntConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIntConst([NotNull] DalritorExpression.IntConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DatetimeConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDatetimeConst([NotNull] DalritorExpression.DatetimeConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DatetimeConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDatetimeConst([NotNull] DalritorExpression.DatetimeConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DatetimeConstISO</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDatetimeConstISO([NotNull] DalritorExpression.DatetimeConstISOContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DatetimeConstISO</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDatetimeConstISO([NotNull] DalritorExpression.DatetimeConstISOContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NewDoubleConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNewDoubleConst([NotNull] DalritorExpression.NewDoubleConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NewDoubleConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNewDoubleConst([NotNull] DalritorExpression.NewDoubleConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NullEntityConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNullEntityConst([NotNull] DalritorExpression.NullEntityConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NullEntityConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNullEntityConst([NotNull] DalritorExpression.NullEntityConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>EntityFullConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterEntityFullConst([NotNull] DalritorExpression.EntityFullConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>EntityFullConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitEntityFullConst([NotNull] DalritorExpression.EntityFullConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>EntityShortConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterEntityShortConst([NotNull] DalritorExpression.EntityShortConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>EntityShortConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitEntityShortConst([NotNull] DalritorExpression.EntityShortConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>ColorHexConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterColorHexConst([NotNull] DalritorExpression.ColorHexConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>ColorHexConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitColorHexConst([NotNull] DalritorExpression.ColorHexConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>ArrayConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterArrayConst([NotNull] DalritorExpression.ArrayConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>ArrayConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitArrayConst([NotNull] DalritorExpression.ArrayConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NewArrayConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNewArrayConst([NotNull] DalritorExpression.NewArrayConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NewArrayConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNewArrayConst([NotNull] DalritorExpression.NewArrayConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>TimeSpanConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTimeSpanConst([NotNull] DalritorExpression.TimeSpanConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>TimeSpanConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTimeSpanConst([NotNull] DalritorExpression.TimeSpanConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>TimeConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTimeConst([NotNull] DalritorExpression.TimeConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>TimeConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTimeConst([NotNull] DalritorExpression.TimeConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>HoursDurationConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterHoursDurationConst([NotNull] DalritorExpression.HoursDurationConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>HoursDurationConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitHoursDurationConst([NotNull] DalritorExpression.HoursDurationConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>YearsDurationConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterYearsDurationConst([NotNull] DalritorExpression.YearsDurationConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>YearsDurationConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitYearsDurationConst([NotNull] DalritorExpression.YearsDurationConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>IconConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIconConst([NotNull] DalritorExpression.IconConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>IconConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIconConst([NotNull] DalritorExpression.IconConstContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NullConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNullConst([NotNull] DalritorExpression.NullConstContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NullConst</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNullConst([NotNull] DalritorExpression.NullConstContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.boolean_string"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterBoolean_string([NotNull] DalritorExpression.Boolean_stringContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.boolean_string"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitBoolean_string([NotNull] DalritorExpression.Boolean_stringContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.stringConstant"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringConstant([NotNull] DalritorExpression.StringConstantContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.stringConstant"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringConstant([NotNull] DalritorExpression.StringConstantContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.entityTypeConstant"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterEntityTypeConstant([NotNull] DalritorExpression.EntityTypeConstantContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.entityTypeConstant"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitEntityTypeConstant([NotNull] DalritorExpression.EntityTypeConstantContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.enumConstant"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterEnumConstant([NotNull] DalritorExpression.EnumConstantContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.enumConstant"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitEnumConstant([NotNull] DalritorExpression.EnumConstantContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.assemblyQualifiedName"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAssemblyQualifiedName([NotNull] DalritorExpression.AssemblyQualifiedNameContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.assemblyQualifiedName"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAssemblyQualifiedName([NotNull] DalritorExpression.AssemblyQualifiedNameContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>EntityProperty</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterEntityProperty([NotNull] DalritorExpression.EntityPropertyContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>EntityProperty</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitEntityProperty([NotNull] DalritorExpression.EntityPropertyContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>EntityPropertyContainer</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterEntityPropertyContainer([NotNull] DalritorExpression.EntityPropertyContainerContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>EntityPropertyContainer</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitEntityPropertyContainer([NotNull] DalritorExpression.EntityPropertyContainerContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>EntityPropertyPath</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterEntityPropertyPath([NotNull] DalritorExpression.EntityPropertyPathContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>EntityPropertyPath</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitEntityPropertyPath([NotNull] DalritorExpression.EntityPropertyPathContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>PropertyPath</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPropertyPath([NotNull] DalritorExpression.PropertyPathContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>PropertyPath</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPropertyPath([NotNull] DalritorExpression.PropertyPathContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>arrayContainerProperty</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterArrayContainerProperty([NotNull] DalritorExpression.ArrayContainerPropertyContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>arrayContainerProperty</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitArrayContainerProperty([NotNull] DalritorExpression.ArrayContainerPropertyContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayEntityProperty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterArrayEntityProperty([NotNull] DalritorExpression.ArrayEntityPropertyContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayEntityProperty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitArrayEntityProperty([NotNull] DalritorExpression.ArrayEntityPropertyContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.linkEntityProperty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLinkEntityProperty([NotNull] DalritorExpression.LinkEntityPropertyContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.linkEntityProperty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLinkEntityProperty([NotNull] DalritorExpression.LinkEntityPropertyContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.reportParameterProperty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterReportParameterProperty([NotNull] DalritorExpression.ReportParameterPropertyContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.reportParameterProperty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitReportParameterProperty([NotNull] DalritorExpression.ReportParameterPropertyContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.@in"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIn([NotNull] DalritorExpression.InContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.@in"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIn([NotNull] DalritorExpression.InContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.entityTypeName"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterEntityTypeName([NotNull] DalritorExpression.EntityTypeNameContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.entityTypeName"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitEntityTypeName([NotNull] DalritorExpression.EntityTypeNameContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.propertyName"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPropertyName([NotNull] DalritorExpression.PropertyNameContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.propertyName"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPropertyName([NotNull] DalritorExpression.PropertyNameContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayContains"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterArrayContains([NotNull] DalritorExpression.ArrayContainsContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayContains"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitArrayContains([NotNull] DalritorExpression.ArrayContainsContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayIntersectSize"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterArrayIntersectSize([NotNull] DalritorExpression.ArrayIntersectSizeContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayIntersectSize"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitArrayIntersectSize([NotNull] DalritorExpression.ArrayIntersectSizeContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayIntersectNotEmpty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterArrayIntersectNotEmpty([NotNull] DalritorExpression.ArrayIntersectNotEmptyContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayIntersectNotEmpty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitArrayIntersectNotEmpty([NotNull] DalritorExpression.ArrayIntersectNotEmptyContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayIntersectExtract"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterArrayIntersectExtract([NotNull] DalritorExpression.ArrayIntersectExtractContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayIntersectExtract"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitArrayIntersectExtract([NotNull] DalritorExpression.ArrayIntersectExtractContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>ValueFromChild</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterValueFromChild([NotNull] DalritorExpression.ValueFromChildContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>ValueFromChild</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitValueFromChild([NotNull] DalritorExpression.ValueFromChildContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>ValueFromChildOld</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterValueFromChildOld([NotNull] DalritorExpression.ValueFromChildOldContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>ValueFromChildOld</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitValueFromChildOld([NotNull] DalritorExpression.ValueFromChildOldContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>ValueFromChildNew</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterValueFromChildNew([NotNull] DalritorExpression.ValueFromChildNewContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>ValueFromChildNew</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitValueFromChildNew([NotNull] DalritorExpression.ValueFromChildNewContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>PropertyOrNull</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPropertyOrNull([NotNull] DalritorExpression.PropertyOrNullContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>PropertyOrNull</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPropertyOrNull([NotNull] DalritorExpression.PropertyOrNullContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregate_function"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAggregate_function([NotNull] DalritorExpression.Aggregate_functionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregate_function"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAggregate_function([NotNull] DalritorExpression.Aggregate_functionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregate_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAggregate_new([NotNull] DalritorExpression.Aggregate_newContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregate_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAggregate_new([NotNull] DalritorExpression.Aggregate_newContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregate_new_type"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAggregate_new_type([NotNull] DalritorExpression.Aggregate_new_typeContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregate_new_type"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAggregate_new_type([NotNull] DalritorExpression.Aggregate_new_typeContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregate_new_array"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAggregate_new_array([NotNull] DalritorExpression.Aggregate_new_arrayContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregate_new_array"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAggregate_new_array([NotNull] DalritorExpression.Aggregate_new_arrayContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.include"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterInclude([NotNull] DalritorExpression.IncludeContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.include"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitInclude([NotNull] DalritorExpression.IncludeContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.where"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterWhere([NotNull] DalritorExpression.WhereContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.where"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitWhere([NotNull] DalritorExpression.WhereContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.order_by"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterOrder_by([NotNull] DalritorExpression.Order_byContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.order_by"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitOrder_by([NotNull] DalritorExpression.Order_byContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.select"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSelect([NotNull] DalritorExpression.SelectContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.select"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSelect([NotNull] DalritorExpression.SelectContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.list_function_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterList_function_new([NotNull] DalritorExpression.List_function_newContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.list_function_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitList_function_new([NotNull] DalritorExpression.List_function_newContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseAnyDouble_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseAnyDouble_new([NotNull] DalritorExpression.ListBaseAnyDouble_newContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseAnyDouble_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseAnyDouble_new([NotNull] DalritorExpression.ListBaseAnyDouble_newContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseComparableDouble_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseComparableDouble_new([NotNull] DalritorExpression.ListBaseComparableDouble_newContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseComparableDouble_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseComparableDouble_new([NotNull] DalritorExpression.ListBaseComparableDouble_newContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseEntitySingle_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseEntitySingle_new([NotNull] DalritorExpression.ListBaseEntitySingle_newContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseEntitySingle_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseEntitySingle_new([NotNull] DalritorExpression.ListBaseEntitySingle_newContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseIntSingle_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseIntSingle_new([NotNull] DalritorExpression.ListBaseIntSingle_newContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseIntSingle_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseIntSingle_new([NotNull] DalritorExpression.ListBaseIntSingle_newContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseBoolSingle_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseBoolSingle_new([NotNull] DalritorExpression.ListBaseBoolSingle_newContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseBoolSingle_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseBoolSingle_new([NotNull] DalritorExpression.ListBaseBoolSingle_newContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseBoolTriple_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseBoolTriple_new([NotNull] DalritorExpression.ListBaseBoolTriple_newContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseBoolTriple_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseBoolTriple_new([NotNull] DalritorExpression.ListBaseBoolTriple_newContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseNumberTriple_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseNumberTriple_new([NotNull] DalritorExpression.ListBaseNumberTriple_newContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseNumberTriple_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseNumberTriple_new([NotNull] DalritorExpression.ListBaseNumberTriple_newContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>ListToDescriptionFunction_new</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListToDescriptionFunction_new([NotNull] DalritorExpression.ListToDescriptionFunction_newContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>ListToDescriptionFunction_new</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListToDescriptionFunction_new([NotNull] DalritorExpression.ListToDescriptionFunction_newContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.createArrayByCondition"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreateArrayByCondition([NotNull] DalritorExpression.CreateArrayByConditionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.createArrayByCondition"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreateArrayByCondition([NotNull] DalritorExpression.CreateArrayByConditionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.createListBase"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreateListBase([NotNull] DalritorExpression.CreateListBaseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.createListBase"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreateListBase([NotNull] DalritorExpression.CreateListBaseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.createArrayList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreateArrayList([NotNull] DalritorExpression.CreateArrayListContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.createArrayList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreateArrayList([NotNull] DalritorExpression.CreateArrayListContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.createByTypeList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreateByTypeList([NotNull] DalritorExpression.CreateByTypeListContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.createByTypeList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreateByTypeList([NotNull] DalritorExpression.CreateByTypeListContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.createReferencedList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreateReferencedList([NotNull] DalritorExpression.CreateReferencedListContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.createReferencedList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreateReferencedList([NotNull] DalritorExpression.CreateReferencedListContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.createSiblingList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreateSiblingList([NotNull] DalritorExpression.CreateSiblingListContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.createSiblingList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreateSiblingList([NotNull] DalritorExpression.CreateSiblingListContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.sortingExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSortingExpression([NotNull] DalritorExpression.SortingExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.sortingExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSortingExpression([NotNull] DalritorExpression.SortingExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.sortingProperty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSortingProperty([NotNull] DalritorExpression.SortingPropertyContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.sortingProperty"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSortingProperty([NotNull] DalritorExpression.SortingPropertyContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.childTypesExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterChildTypesExpression([NotNull] DalritorExpression.ChildTypesExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.childTypesExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitChildTypesExpression([NotNull] DalritorExpression.ChildTypesExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseAnyDouble"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseAnyDouble([NotNull] DalritorExpression.ListBaseAnyDoubleContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseAnyDouble"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseAnyDouble([NotNull] DalritorExpression.ListBaseAnyDoubleContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseComparableDouble"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseComparableDouble([NotNull] DalritorExpression.ListBaseComparableDoubleContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseComparableDouble"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseComparableDouble([NotNull] DalritorExpression.ListBaseComparableDoubleContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseEntitySingle"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseEntitySingle([NotNull] DalritorExpression.ListBaseEntitySingleContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseEntitySingle"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseEntitySingle([NotNull] DalritorExpression.ListBaseEntitySingleContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseIntSingle"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseIntSingle([NotNull] DalritorExpression.ListBaseIntSingleContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseIntSingle"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseIntSingle([NotNull] DalritorExpression.ListBaseIntSingleContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseBoolSingle"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseBoolSingle([NotNull] DalritorExpression.ListBaseBoolSingleContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseBoolSingle"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseBoolSingle([NotNull] DalritorExpression.ListBaseBoolSingleContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseBoolTriple"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseBoolTriple([NotNull] DalritorExpression.ListBaseBoolTripleContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseBoolTriple"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseBoolTriple([NotNull] DalritorExpression.ListBaseBoolTripleContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseNumberTriple"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListBaseNumberTriple([NotNull] DalritorExpression.ListBaseNumberTripleContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseNumberTriple"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListBaseNumberTriple([NotNull] DalritorExpression.ListBaseNumberTripleContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>ListToDescriptionFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListToDescriptionFunction([NotNull] DalritorExpression.ListToDescriptionFunctionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>ListToDescriptionFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListToDescriptionFunction([NotNull] DalritorExpression.ListToDescriptionFunctionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>container</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterContainer([NotNull] DalritorExpression.ContainerContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>container</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitContainer([NotNull] DalritorExpression.ContainerContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>CurrentUser</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCurrentUser([NotNull] DalritorExpression.CurrentUserContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>CurrentUser</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCurrentUser([NotNull] DalritorExpression.CurrentUserContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeNowDate</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeNowDate([NotNull] DalritorExpression.DateTimeNowDateContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeNowDate</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeNowDate([NotNull] DalritorExpression.DateTimeNowDateContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeNow</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeNow([NotNull] DalritorExpression.DateTimeNowContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeNow</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeNow([NotNull] DalritorExpression.DateTimeNowContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeDate</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeDate([NotNull] DalritorExpression.DateTimeDateContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeDate</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeDate([NotNull] DalritorExpression.DateTimeDateContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeDateOneParam</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeDateOneParam([NotNull] DalritorExpression.DateTimeDateOneParamContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeDateOneParam</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeDateOneParam([NotNull] DalritorExpression.DateTimeDateOneParamContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeDateTwoParams</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeDateTwoParams([NotNull] DalritorExpression.DateTimeDateTwoParamsContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeDateTwoParams</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeDateTwoParams([NotNull] DalritorExpression.DateTimeDateTwoParamsContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeIntOneParam</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeIntOneParam([NotNull] DalritorExpression.DateTimeIntOneParamContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeIntOneParam</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeIntOneParam([NotNull] DalritorExpression.DateTimeIntOneParamContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeIntTwoParams</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeIntTwoParams([NotNull] DalritorExpression.DateTimeIntTwoParamsContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeIntTwoParams</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeIntTwoParams([NotNull] DalritorExpression.DateTimeIntTwoParamsContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeFloatOneParam</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeFloatOneParam([NotNull] DalritorExpression.DateTimeFloatOneParamContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeFloatOneParam</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeFloatOneParam([NotNull] DalritorExpression.DateTimeFloatOneParamContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>DateTimeTimeSpanTwoParams</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDateTimeTimeSpanTwoParams([NotNull] DalritorExpression.DateTimeTimeSpanTwoParamsContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>DateTimeTimeSpanTwoParams</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDateTimeTimeSpanTwoParams([NotNull] DalritorExpression.DateTimeTimeSpanTwoParamsContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>FileAuthor</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFileAuthor([NotNull] DalritorExpression.FileAuthorContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>FileAuthor</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFileAuthor([NotNull] DalritorExpression.FileAuthorContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>FileCreatedAt</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFileCreatedAt([NotNull] DalritorExpression.FileCreatedAtContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>FileCreatedAt</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFileCreatedAt([NotNull] DalritorExpression.FileCreatedAtContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>FileExtension</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFileExtension([NotNull] DalritorExpression.FileExtensionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>FileExtension</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFileExtension([NotNull] DalritorExpression.FileExtensionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>FileMimeType</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFileMimeType([NotNull] DalritorExpression.FileMimeTypeContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>FileMimeType</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFileMimeType([NotNull] DalritorExpression.FileMimeTypeContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>FileName</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFileName([NotNull] DalritorExpression.FileNameContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>FileName</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFileName([NotNull] DalritorExpression.FileNameContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>FileSize</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFileSize([NotNull] DalritorExpression.FileSizeContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>FileSize</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFileSize([NotNull] DalritorExpression.FileSizeContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>FromModel</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFromModel([NotNull] DalritorExpression.FromModelContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>FromModel</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFromModel([NotNull] DalritorExpression.FromModelContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>IfFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIfFunction([NotNull] DalritorExpression.IfFunctionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>IfFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIfFunction([NotNull] DalritorExpression.IfFunctionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>InList</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterInList([NotNull] DalritorExpression.InListContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>InList</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitInList([NotNull] DalritorExpression.InListContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>IsUserInRole</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIsUserInRole([NotNull] DalritorExpression.IsUserInRoleContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>IsUserInRole</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIsUserInRole([NotNull] DalritorExpression.IsUserInRoleContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>GetObjectLink</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterGetObjectLink([NotNull] DalritorExpression.GetObjectLinkContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>GetObjectLink</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitGetObjectLink([NotNull] DalritorExpression.GetObjectLinkContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>MathMod</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMathMod([NotNull] DalritorExpression.MathModContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>MathMod</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMathMod([NotNull] DalritorExpression.MathModContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>MathOneParam</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMathOneParam([NotNull] DalritorExpression.MathOneParamContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>MathOneParam</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMathOneParam([NotNull] DalritorExpression.MathOneParamContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>MathPower</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMathPower([NotNull] DalritorExpression.MathPowerContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>MathPower</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMathPower([NotNull] DalritorExpression.MathPowerContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>MathRound</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMathRound([NotNull] DalritorExpression.MathRoundContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>MathRound</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMathRound([NotNull] DalritorExpression.MathRoundContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>MathTwoParams</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMathTwoParams([NotNull] DalritorExpression.MathTwoParamsContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>MathTwoParams</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMathTwoParams([NotNull] DalritorExpression.MathTwoParamsContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NotNull</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNotNull([NotNull] DalritorExpression.NotNullContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NotNull</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNotNull([NotNull] DalritorExpression.NotNullContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NullCoalescing</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNullCoalescing([NotNull] DalritorExpression.NullCoalescingContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NullCoalescing</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNullCoalescing([NotNull] DalritorExpression.NullCoalescingContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>NullFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNullFunction([NotNull] DalritorExpression.NullFunctionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>NullFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNullFunction([NotNull] DalritorExpression.NullFunctionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>GetObjectType</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterGetObjectType([NotNull] DalritorExpression.GetObjectTypeContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>GetObjectType</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitGetObjectType([NotNull] DalritorExpression.GetObjectTypeContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.pattern"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPattern([NotNull] DalritorExpression.PatternContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.pattern"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPattern([NotNull] DalritorExpression.PatternContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.patternContent"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPatternContent([NotNull] DalritorExpression.PatternContentContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.patternContent"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPatternContent([NotNull] DalritorExpression.PatternContentContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.patternString"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPatternString([NotNull] DalritorExpression.PatternStringContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.patternString"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPatternString([NotNull] DalritorExpression.PatternStringContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.patternExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPatternExpression([NotNull] DalritorExpression.PatternExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.patternExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPatternExpression([NotNull] DalritorExpression.PatternExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>PropertyType</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPropertyType([NotNull] DalritorExpression.PropertyTypeContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>PropertyType</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPropertyType([NotNull] DalritorExpression.PropertyTypeContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>StringConcatWithDelimeter</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringConcatWithDelimeter([NotNull] DalritorExpression.StringConcatWithDelimeterContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>StringConcatWithDelimeter</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringConcatWithDelimeter([NotNull] DalritorExpression.StringConcatWithDelimeterContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>StringLeftChars</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringLeftChars([NotNull] DalritorExpression.StringLeftCharsContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>StringLeftChars</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringLeftChars([NotNull] DalritorExpression.StringLeftCharsContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>StringRightChars</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringRightChars([NotNull] DalritorExpression.StringRightCharsContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>StringRightChars</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringRightChars([NotNull] DalritorExpression.StringRightCharsContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>StringOneParamStringFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringOneParamStringFunction([NotNull] DalritorExpression.StringOneParamStringFunctionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>StringOneParamStringFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringOneParamStringFunction([NotNull] DalritorExpression.StringOneParamStringFunctionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>StringOneParamIntFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringOneParamIntFunction([NotNull] DalritorExpression.StringOneParamIntFunctionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>StringOneParamIntFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringOneParamIntFunction([NotNull] DalritorExpression.StringOneParamIntFunctionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>StringSubstringIndex</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringSubstringIndex([NotNull] DalritorExpression.StringSubstringIndexContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>StringSubstringIndex</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringSubstringIndex([NotNull] DalritorExpression.StringSubstringIndexContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>SwitchFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSwitchFunction([NotNull] DalritorExpression.SwitchFunctionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>SwitchFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSwitchFunction([NotNull] DalritorExpression.SwitchFunctionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>SwitchSearchFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSwitchSearchFunction([NotNull] DalritorExpression.SwitchSearchFunctionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>SwitchSearchFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSwitchSearchFunction([NotNull] DalritorExpression.SwitchSearchFunctionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiCaseList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMultiCaseList([NotNull] DalritorExpression.MultiCaseListContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiCaseList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMultiCaseList([NotNull] DalritorExpression.MultiCaseListContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.caseFunction"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCaseFunction([NotNull] DalritorExpression.CaseFunctionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.caseFunction"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCaseFunction([NotNull] DalritorExpression.CaseFunctionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>TimeSpanOneParamFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTimeSpanOneParamFunction([NotNull] DalritorExpression.TimeSpanOneParamFunctionContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>TimeSpanOneParamFunction</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTimeSpanOneParamFunction([NotNull] DalritorExpression.TimeSpanOneParamFunctionContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>ToString</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterToString([NotNull] DalritorExpression.ToStringContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>ToString</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitToString([NotNull] DalritorExpression.ToStringContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>StringFormat</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringFormat([NotNull] DalritorExpression.StringFormatContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>StringFormat</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringFormat([NotNull] DalritorExpression.StringFormatContext context);
	/// <summary>
	/// Enter a parse tree produced by the <c>StringTrimRight</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStringTrimRight([NotNull] DalritorExpression.StringTrimRightContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>StringTrimRight</c>
	/// labeled alternative.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStringTrimRight([NotNull] DalritorExpression.StringTrimRightContext context);
}
} // namespace Dalritor.Core.Expressions
