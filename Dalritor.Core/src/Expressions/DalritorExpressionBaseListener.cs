namespace Dalritor.Core.Expressions {
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using IErrorNode = Antlr4.Runtime.Tree.IErrorNode;
using ITerminalNode = Antlr4.Runtime.Tree.ITerminalNode;
using IToken = Antlr4.Runtime.IToken;
using ParserRuleContext = Antlr4.Runtime.ParserRuleContext;

/// <summary>
/// This class provides an empty implementation of <see cref="IDalritorExpressionListener"/>,
/// which can be extended to create a listener which only needs to handle a subset
/// of the available methods.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.4")]
[System.CLSCompliant(false)]
public class DalritorExpressionBaseListener : IDalritorExpressionListener {
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.DateTimeAddTimeSpanExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeAddTimeSpanExpression([NotNull] DalritorExpression.DateTimeAddTimeSpanExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.DateTimeAddTimeSpanExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeAddTimeSpanExpression([NotNull] DalritorExpression.DateTimeAddTimeSpanExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.DateTimeAddIntExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeAddIntExpression([NotNull] DalritorExpression.DateTimeAddIntExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.DateTimeAddIntExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeAddIntExpression([NotNull] DalritorExpression.DateTimeAddIntExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.DateTimeAddNumberExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeAddNumberExpression([NotNull] DalritorExpression.DateTimeAddNumberExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.DateTimeAddNumberExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeAddNumberExpression([NotNull] DalritorExpression.DateTimeAddNumberExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.DateTimeAddAnyExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeAddAnyExpression([NotNull] DalritorExpression.DateTimeAddAnyExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.DateTimeAddAnyExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeAddAnyExpression([NotNull] DalritorExpression.DateTimeAddAnyExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.linkChildProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLinkChildProperty([NotNull] DalritorExpression.LinkChildPropertyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.linkChildProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLinkChildProperty([NotNull] DalritorExpression.LinkChildPropertyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.linkParentProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLinkParentProperty([NotNull] DalritorExpression.LinkParentPropertyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.linkParentProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLinkParentProperty([NotNull] DalritorExpression.LinkParentPropertyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.caseFunctionNew"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCaseFunctionNew([NotNull] DalritorExpression.CaseFunctionNewContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.caseFunctionNew"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCaseFunctionNew([NotNull] DalritorExpression.CaseFunctionNewContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.caseFunctionOld"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCaseFunctionOld([NotNull] DalritorExpression.CaseFunctionOldContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.caseFunctionOld"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCaseFunctionOld([NotNull] DalritorExpression.CaseFunctionOldContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.start_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterStart_expression([NotNull] DalritorExpression.Start_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.start_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStart_expression([NotNull] DalritorExpression.Start_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExpression([NotNull] DalritorExpression.ExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExpression([NotNull] DalritorExpression.ExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.conditional_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterConditional_expression([NotNull] DalritorExpression.Conditional_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.conditional_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitConditional_expression([NotNull] DalritorExpression.Conditional_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.null_coalescing_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNull_coalescing_expression([NotNull] DalritorExpression.Null_coalescing_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.null_coalescing_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNull_coalescing_expression([NotNull] DalritorExpression.Null_coalescing_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.conditional_or_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterConditional_or_expression([NotNull] DalritorExpression.Conditional_or_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.conditional_or_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitConditional_or_expression([NotNull] DalritorExpression.Conditional_or_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.conditional_and_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterConditional_and_expression([NotNull] DalritorExpression.Conditional_and_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.conditional_and_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitConditional_and_expression([NotNull] DalritorExpression.Conditional_and_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.equality_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterEquality_expression([NotNull] DalritorExpression.Equality_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.equality_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitEquality_expression([NotNull] DalritorExpression.Equality_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.relational_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterRelational_expression([NotNull] DalritorExpression.Relational_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.relational_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitRelational_expression([NotNull] DalritorExpression.Relational_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.additive_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterAdditive_expression([NotNull] DalritorExpression.Additive_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.additive_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitAdditive_expression([NotNull] DalritorExpression.Additive_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiplicative_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMultiplicative_expression([NotNull] DalritorExpression.Multiplicative_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiplicative_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMultiplicative_expression([NotNull] DalritorExpression.Multiplicative_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.string_relation_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterString_relation_expression([NotNull] DalritorExpression.String_relation_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.string_relation_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitString_relation_expression([NotNull] DalritorExpression.String_relation_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.unary_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterUnary_expression([NotNull] DalritorExpression.Unary_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.unary_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitUnary_expression([NotNull] DalritorExpression.Unary_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.NotUnaryExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNotUnaryExpression([NotNull] DalritorExpression.NotUnaryExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.NotUnaryExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNotUnaryExpression([NotNull] DalritorExpression.NotUnaryExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.primary_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPrimary_expression([NotNull] DalritorExpression.Primary_expressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.primary_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPrimary_expression([NotNull] DalritorExpression.Primary_expressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by the <c>PrimaryExpressionExpression</c>
	/// labeled alternative in <see cref="DalritorExpression.secondary_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPrimaryExpressionExpression([NotNull] DalritorExpression.PrimaryExpressionExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>PrimaryExpressionExpression</c>
	/// labeled alternative in <see cref="DalritorExpression.secondary_expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPrimaryExpressionExpression([NotNull] DalritorExpression.PrimaryExpressionExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.expressionWithoutOperationsAndMulty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExpressionWithoutOperationsAndMulty([NotNull] DalritorExpression.ExpressionWithoutOperationsAndMultyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.expressionWithoutOperationsAndMulty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExpressionWithoutOperationsAndMulty([NotNull] DalritorExpression.ExpressionWithoutOperationsAndMultyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.dataType"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDataType([NotNull] DalritorExpression.DataTypeContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.dataType"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDataType([NotNull] DalritorExpression.DataTypeContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multy"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMulty([NotNull] DalritorExpression.MultyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multy"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMulty([NotNull] DalritorExpression.MultyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiAddExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMultiAddExpression([NotNull] DalritorExpression.MultiAddExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiAddExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMultiAddExpression([NotNull] DalritorExpression.MultiAddExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiMulExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMultiMulExpression([NotNull] DalritorExpression.MultiMulExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiMulExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMultiMulExpression([NotNull] DalritorExpression.MultiMulExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiAndExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMultiAndExpression([NotNull] DalritorExpression.MultiAndExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiAndExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMultiAndExpression([NotNull] DalritorExpression.MultiAndExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiOrExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMultiOrExpression([NotNull] DalritorExpression.MultiOrExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiOrExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMultiOrExpression([NotNull] DalritorExpression.MultiOrExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiStringExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMultiStringExpression([NotNull] DalritorExpression.MultiStringExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiStringExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMultiStringExpression([NotNull] DalritorExpression.MultiStringExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiListExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMultiListExpression([NotNull] DalritorExpression.MultiListExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiListExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMultiListExpression([NotNull] DalritorExpression.MultiListExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregatePropertyArgument"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterAggregatePropertyArgument([NotNull] DalritorExpression.AggregatePropertyArgumentContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregatePropertyArgument"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitAggregatePropertyArgument([NotNull] DalritorExpression.AggregatePropertyArgumentContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregateTypeArgument"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterAggregateTypeArgument([NotNull] DalritorExpression.AggregateTypeArgumentContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregateTypeArgument"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitAggregateTypeArgument([NotNull] DalritorExpression.AggregateTypeArgumentContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.betweenOp"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterBetweenOp([NotNull] DalritorExpression.BetweenOpContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.betweenOp"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitBetweenOp([NotNull] DalritorExpression.BetweenOpContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.constant"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterConstant([NotNull] DalritorExpression.ConstantContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.constant"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitConstant([NotNull] DalritorExpression.ConstantContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.intConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterIntConst([NotNull] DalritorExpression.IntConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.intConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitIntConst([NotNull] DalritorExpression.IntConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.datetimeConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDatetimeConst([NotNull] DalritorExpression.DatetimeConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.datetimeConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDatetimeConst([NotNull] DalritorExpression.DatetimeConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.datetimeConstISO"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDatetimeConstISO([NotNull] DalritorExpression.DatetimeConstISOContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.datetimeConstISO"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDatetimeConstISO([NotNull] DalritorExpression.DatetimeConstISOContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.NewDoubleConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNewDoubleConst([NotNull] DalritorExpression.NewDoubleConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.NewDoubleConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNewDoubleConst([NotNull] DalritorExpression.NewDoubleConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.nullEntityConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNullEntityConst([NotNull] DalritorExpression.NullEntityConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.nullEntityConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNullEntityConst([NotNull] DalritorExpression.NullEntityConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.entityFullConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterEntityFullConst([NotNull] DalritorExpression.EntityFullConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.entityFullConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitEntityFullConst([NotNull] DalritorExpression.EntityFullConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.EntityShortConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterEntityShortConst([NotNull] DalritorExpression.EntityShortConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.EntityShortConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitEntityShortConst([NotNull] DalritorExpression.EntityShortConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.colorHexConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterColorHexConst([NotNull] DalritorExpression.ColorHexConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.colorHexConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitColorHexConst([NotNull] DalritorExpression.ColorHexConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterArrayConst([NotNull] DalritorExpression.ArrayConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitArrayConst([NotNull] DalritorExpression.ArrayConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.NewArrayConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNewArrayConst([NotNull] DalritorExpression.NewArrayConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.NewArrayConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNewArrayConst([NotNull] DalritorExpression.NewArrayConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.TimeSpanConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTimeSpanConst([NotNull] DalritorExpression.TimeSpanConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.TimeSpanConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTimeSpanConst([NotNull] DalritorExpression.TimeSpanConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.timeConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTimeConst([NotNull] DalritorExpression.TimeConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.timeConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTimeConst([NotNull] DalritorExpression.TimeConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.hoursDurationConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterHoursDurationConst([NotNull] DalritorExpression.HoursDurationConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.hoursDurationConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitHoursDurationConst([NotNull] DalritorExpression.HoursDurationConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.yearsDurationConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterYearsDurationConst([NotNull] DalritorExpression.YearsDurationConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.yearsDurationConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitYearsDurationConst([NotNull] DalritorExpression.YearsDurationConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.IconConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterIconConst([NotNull] DalritorExpression.IconConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.IconConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitIconConst([NotNull] DalritorExpression.IconConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.nullConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNullConst([NotNull] DalritorExpression.NullConstContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.nullConst"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNullConst([NotNull] DalritorExpression.NullConstContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.boolean_string"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterBoolean_string([NotNull] DalritorExpression.Boolean_stringContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.boolean_string"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitBoolean_string([NotNull] DalritorExpression.Boolean_stringContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.stringConstant"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterStringConstant([NotNull] DalritorExpression.StringConstantContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.stringConstant"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStringConstant([NotNull] DalritorExpression.StringConstantContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.entityTypeConstant"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterEntityTypeConstant([NotNull] DalritorExpression.EntityTypeConstantContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.entityTypeConstant"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitEntityTypeConstant([NotNull] DalritorExpression.EntityTypeConstantContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.enumConstant"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterEnumConstant([NotNull] DalritorExpression.EnumConstantContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.enumConstant"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitEnumConstant([NotNull] DalritorExpression.EnumConstantContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.assemblyQualifiedName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterAssemblyQualifiedName([NotNull] DalritorExpression.AssemblyQualifiedNameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.assemblyQualifiedName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitAssemblyQualifiedName([NotNull] DalritorExpression.AssemblyQualifiedNameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.entityProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterEntityProperty([NotNull] DalritorExpression.EntityPropertyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.entityProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitEntityProperty([NotNull] DalritorExpression.EntityPropertyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.entityPropertyContainer"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterEntityPropertyContainer([NotNull] DalritorExpression.EntityPropertyContainerContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.entityPropertyContainer"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitEntityPropertyContainer([NotNull] DalritorExpression.EntityPropertyContainerContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.entityPropertyPath"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterEntityPropertyPath([NotNull] DalritorExpression.EntityPropertyPathContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.entityPropertyPath"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitEntityPropertyPath([NotNull] DalritorExpression.EntityPropertyPathContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.propertyPath"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPropertyPath([NotNull] DalritorExpression.PropertyPathContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.propertyPath"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPropertyPath([NotNull] DalritorExpression.PropertyPathContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayContainerProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterArrayContainerProperty([NotNull] DalritorExpression.ArrayContainerPropertyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayContainerProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitArrayContainerProperty([NotNull] DalritorExpression.ArrayContainerPropertyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayEntityProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterArrayEntityProperty([NotNull] DalritorExpression.ArrayEntityPropertyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayEntityProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitArrayEntityProperty([NotNull] DalritorExpression.ArrayEntityPropertyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.linkEntityProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLinkEntityProperty([NotNull] DalritorExpression.LinkEntityPropertyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.linkEntityProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLinkEntityProperty([NotNull] DalritorExpression.LinkEntityPropertyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.reportParameterProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterReportParameterProperty([NotNull] DalritorExpression.ReportParameterPropertyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.reportParameterProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitReportParameterProperty([NotNull] DalritorExpression.ReportParameterPropertyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.in"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterIn([NotNull] DalritorExpression.InContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.in"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitIn([NotNull] DalritorExpression.InContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.entityTypeName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterEntityTypeName([NotNull] DalritorExpression.EntityTypeNameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.entityTypeName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitEntityTypeName([NotNull] DalritorExpression.EntityTypeNameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.propertyName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPropertyName([NotNull] DalritorExpression.PropertyNameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.propertyName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPropertyName([NotNull] DalritorExpression.PropertyNameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayContains"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterArrayContains([NotNull] DalritorExpression.ArrayContainsContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayContains"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitArrayContains([NotNull] DalritorExpression.ArrayContainsContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayIntersectSize"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterArrayIntersectSize([NotNull] DalritorExpression.ArrayIntersectSizeContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayIntersectSize"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitArrayIntersectSize([NotNull] DalritorExpression.ArrayIntersectSizeContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayIntersectNotEmpty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterArrayIntersectNotEmpty([NotNull] DalritorExpression.ArrayIntersectNotEmptyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayIntersectNotEmpty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitArrayIntersectNotEmpty([NotNull] DalritorExpression.ArrayIntersectNotEmptyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.arrayIntersectExtract"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterArrayIntersectExtract([NotNull] DalritorExpression.ArrayIntersectExtractContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.arrayIntersectExtract"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitArrayIntersectExtract([NotNull] DalritorExpression.ArrayIntersectExtractContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.valueFromChild"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterValueFromChild([NotNull] DalritorExpression.ValueFromChildContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.valueFromChild"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitValueFromChild([NotNull] DalritorExpression.ValueFromChildContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.valueFromChildOld"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterValueFromChildOld([NotNull] DalritorExpression.ValueFromChildOldContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.valueFromChildOld"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitValueFromChildOld([NotNull] DalritorExpression.ValueFromChildOldContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.valueFromChildNew"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterValueFromChildNew([NotNull] DalritorExpression.ValueFromChildNewContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.valueFromChildNew"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitValueFromChildNew([NotNull] DalritorExpression.ValueFromChildNewContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.propertyOrNull"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPropertyOrNull([NotNull] DalritorExpression.PropertyOrNullContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.propertyOrNull"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPropertyOrNull([NotNull] DalritorExpression.PropertyOrNullContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregate_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterAggregate_function([NotNull] DalritorExpression.Aggregate_functionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregate_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitAggregate_function([NotNull] DalritorExpression.Aggregate_functionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregate_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterAggregate_new([NotNull] DalritorExpression.Aggregate_newContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregate_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitAggregate_new([NotNull] DalritorExpression.Aggregate_newContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregate_new_type"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterAggregate_new_type([NotNull] DalritorExpression.Aggregate_new_typeContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregate_new_type"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitAggregate_new_type([NotNull] DalritorExpression.Aggregate_new_typeContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.aggregate_new_array"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterAggregate_new_array([NotNull] DalritorExpression.Aggregate_new_arrayContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.aggregate_new_array"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitAggregate_new_array([NotNull] DalritorExpression.Aggregate_new_arrayContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.include"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterInclude([NotNull] DalritorExpression.IncludeContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.include"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitInclude([NotNull] DalritorExpression.IncludeContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.where"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterWhere([NotNull] DalritorExpression.WhereContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.where"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitWhere([NotNull] DalritorExpression.WhereContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.order_by"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterOrder_by([NotNull] DalritorExpression.Order_byContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.order_by"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitOrder_by([NotNull] DalritorExpression.Order_byContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.select"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterSelect([NotNull] DalritorExpression.SelectContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.select"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitSelect([NotNull] DalritorExpression.SelectContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.list_function_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterList_function_new([NotNull] DalritorExpression.List_function_newContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.list_function_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitList_function_new([NotNull] DalritorExpression.List_function_newContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseAnyDouble_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseAnyDouble_new([NotNull] DalritorExpression.ListBaseAnyDouble_newContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseAnyDouble_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseAnyDouble_new([NotNull] DalritorExpression.ListBaseAnyDouble_newContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseComparableDouble_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseComparableDouble_new([NotNull] DalritorExpression.ListBaseComparableDouble_newContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseComparableDouble_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseComparableDouble_new([NotNull] DalritorExpression.ListBaseComparableDouble_newContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseEntitySingle_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseEntitySingle_new([NotNull] DalritorExpression.ListBaseEntitySingle_newContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseEntitySingle_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseEntitySingle_new([NotNull] DalritorExpression.ListBaseEntitySingle_newContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseIntSingle_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseIntSingle_new([NotNull] DalritorExpression.ListBaseIntSingle_newContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseIntSingle_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseIntSingle_new([NotNull] DalritorExpression.ListBaseIntSingle_newContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseBoolSingle_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseBoolSingle_new([NotNull] DalritorExpression.ListBaseBoolSingle_newContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseBoolSingle_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseBoolSingle_new([NotNull] DalritorExpression.ListBaseBoolSingle_newContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseBoolTriple_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseBoolTriple_new([NotNull] DalritorExpression.ListBaseBoolTriple_newContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseBoolTriple_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseBoolTriple_new([NotNull] DalritorExpression.ListBaseBoolTriple_newContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseNumberTriple_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseNumberTriple_new([NotNull] DalritorExpression.ListBaseNumberTriple_newContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseNumberTriple_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseNumberTriple_new([NotNull] DalritorExpression.ListBaseNumberTriple_newContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listToDescriptionFunction_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListToDescriptionFunction_new([NotNull] DalritorExpression.ListToDescriptionFunction_newContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listToDescriptionFunction_new"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListToDescriptionFunction_new([NotNull] DalritorExpression.ListToDescriptionFunction_newContext context) { }
	/// <summary>
	/// Enter a parse tree produced by the <c>createArrayByCondition</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCreateArrayByCondition([NotNull] DalritorExpression.CreateArrayByConditionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>createArrayByCondition</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCreateArrayByCondition([NotNull] DalritorExpression.CreateArrayByConditionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by the <c>createListBase</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCreateListBase([NotNull] DalritorExpression.CreateListBaseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>createListBase</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCreateListBase([NotNull] DalritorExpression.CreateListBaseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by the <c>createArrayList</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCreateArrayList([NotNull] DalritorExpression.CreateArrayListContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>createArrayList</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCreateArrayList([NotNull] DalritorExpression.CreateArrayListContext context) { }
	/// <summary>
	/// Enter a parse tree produced by the <c>createByTypeList</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCreateByTypeList([NotNull] DalritorExpression.CreateByTypeListContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>createByTypeList</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCreateByTypeList([NotNull] DalritorExpression.CreateByTypeListContext context) { }
	/// <summary>
	/// Enter a parse tree produced by the <c>createReferencedList</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCreateReferencedList([NotNull] DalritorExpression.CreateReferencedListContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>createReferencedList</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCreateReferencedList([NotNull] DalritorExpression.CreateReferencedListContext context) { }
	/// <summary>
	/// Enter a parse tree produced by the <c>createSiblingList</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCreateSiblingList([NotNull] DalritorExpression.CreateSiblingListContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>createSiblingList</c>
	/// labeled alternative in <see cref="DalritorExpression.list_function"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCreateSiblingList([NotNull] DalritorExpression.CreateSiblingListContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.sortingExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterSortingExpression([NotNull] DalritorExpression.SortingExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.sortingExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitSortingExpression([NotNull] DalritorExpression.SortingExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.sortingProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterSortingProperty([NotNull] DalritorExpression.SortingPropertyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.sortingProperty"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitSortingProperty([NotNull] DalritorExpression.SortingPropertyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.childTypesExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterChildTypesExpression([NotNull] DalritorExpression.ChildTypesExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.childTypesExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitChildTypesExpression([NotNull] DalritorExpression.ChildTypesExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseAnyDouble"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseAnyDouble([NotNull] DalritorExpression.ListBaseAnyDoubleContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseAnyDouble"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseAnyDouble([NotNull] DalritorExpression.ListBaseAnyDoubleContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseComparableDouble"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseComparableDouble([NotNull] DalritorExpression.ListBaseComparableDoubleContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseComparableDouble"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseComparableDouble([NotNull] DalritorExpression.ListBaseComparableDoubleContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseEntitySingle"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseEntitySingle([NotNull] DalritorExpression.ListBaseEntitySingleContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseEntitySingle"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseEntitySingle([NotNull] DalritorExpression.ListBaseEntitySingleContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseIntSingle"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseIntSingle([NotNull] DalritorExpression.ListBaseIntSingleContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseIntSingle"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseIntSingle([NotNull] DalritorExpression.ListBaseIntSingleContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseBoolSingle"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseBoolSingle([NotNull] DalritorExpression.ListBaseBoolSingleContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseBoolSingle"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseBoolSingle([NotNull] DalritorExpression.ListBaseBoolSingleContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseBoolTriple"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseBoolTriple([NotNull] DalritorExpression.ListBaseBoolTripleContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseBoolTriple"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseBoolTriple([NotNull] DalritorExpression.ListBaseBoolTripleContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listBaseNumberTriple"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListBaseNumberTriple([NotNull] DalritorExpression.ListBaseNumberTripleContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listBaseNumberTriple"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListBaseNumberTriple([NotNull] DalritorExpression.ListBaseNumberTripleContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.listToDescriptionFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterListToDescriptionFunction([NotNull] DalritorExpression.ListToDescriptionFunctionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.listToDescriptionFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitListToDescriptionFunction([NotNull] DalritorExpression.ListToDescriptionFunctionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.container"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterContainer([NotNull] DalritorExpression.ContainerContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.container"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitContainer([NotNull] DalritorExpression.ContainerContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.currentUser"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCurrentUser([NotNull] DalritorExpression.CurrentUserContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.currentUser"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCurrentUser([NotNull] DalritorExpression.CurrentUserContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.dateTimeNowDate"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeNowDate([NotNull] DalritorExpression.DateTimeNowDateContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.dateTimeNowDate"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeNowDate([NotNull] DalritorExpression.DateTimeNowDateContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.dateTimeNow"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeNow([NotNull] DalritorExpression.DateTimeNowContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.dateTimeNow"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeNow([NotNull] DalritorExpression.DateTimeNowContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.dateTimeDate"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeDate([NotNull] DalritorExpression.DateTimeDateContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.dateTimeDate"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeDate([NotNull] DalritorExpression.DateTimeDateContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.dateTimeDateOneParam"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeDateOneParam([NotNull] DalritorExpression.DateTimeDateOneParamContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.dateTimeDateOneParam"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeDateOneParam([NotNull] DalritorExpression.DateTimeDateOneParamContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.dateTimeDateTwoParams"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeDateTwoParams([NotNull] DalritorExpression.DateTimeDateTwoParamsContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.dateTimeDateTwoParams"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeDateTwoParams([NotNull] DalritorExpression.DateTimeDateTwoParamsContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.dateTimeIntOneParam"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeIntOneParam([NotNull] DalritorExpression.DateTimeIntOneParamContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.dateTimeIntOneParam"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeIntOneParam([NotNull] DalritorExpression.DateTimeIntOneParamContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.dateTimeIntTwoParams"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeIntTwoParams([NotNull] DalritorExpression.DateTimeIntTwoParamsContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.dateTimeIntTwoParams"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeIntTwoParams([NotNull] DalritorExpression.DateTimeIntTwoParamsContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.dateTimeFloatOneParam"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeFloatOneParam([NotNull] DalritorExpression.DateTimeFloatOneParamContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.dateTimeFloatOneParam"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeFloatOneParam([NotNull] DalritorExpression.DateTimeFloatOneParamContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.dateTimeTimeSpanTwoParams"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDateTimeTimeSpanTwoParams([NotNull] DalritorExpression.DateTimeTimeSpanTwoParamsContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.dateTimeTimeSpanTwoParams"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDateTimeTimeSpanTwoParams([NotNull] DalritorExpression.DateTimeTimeSpanTwoParamsContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.fileAuthor"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterFileAuthor([NotNull] DalritorExpression.FileAuthorContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.fileAuthor"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFileAuthor([NotNull] DalritorExpression.FileAuthorContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.fileCreatedAt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterFileCreatedAt([NotNull] DalritorExpression.FileCreatedAtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.fileCreatedAt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFileCreatedAt([NotNull] DalritorExpression.FileCreatedAtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.fileExtension"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterFileExtension([NotNull] DalritorExpression.FileExtensionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.fileExtension"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFileExtension([NotNull] DalritorExpression.FileExtensionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.fileMimeType"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterFileMimeType([NotNull] DalritorExpression.FileMimeTypeContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.fileMimeType"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFileMimeType([NotNull] DalritorExpression.FileMimeTypeContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.fileName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterFileName([NotNull] DalritorExpression.FileNameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.fileName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFileName([NotNull] DalritorExpression.FileNameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.fileSize"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterFileSize([NotNull] DalritorExpression.FileSizeContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.fileSize"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFileSize([NotNull] DalritorExpression.FileSizeContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.fromModel"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterFromModel([NotNull] DalritorExpression.FromModelContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.fromModel"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFromModel([NotNull] DalritorExpression.FromModelContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.ifFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterIfFunction([NotNull] DalritorExpression.IfFunctionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.ifFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitIfFunction([NotNull] DalritorExpression.IfFunctionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.inList"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterInList([NotNull] DalritorExpression.InListContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.inList"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitInList([NotNull] DalritorExpression.InListContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.isUserInRole"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterIsUserInRole([NotNull] DalritorExpression.IsUserInRoleContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.isUserInRole"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitIsUserInRole([NotNull] DalritorExpression.IsUserInRoleContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.getObjectLink"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterGetObjectLink([NotNull] DalritorExpression.GetObjectLinkContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.getObjectLink"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitGetObjectLink([NotNull] DalritorExpression.GetObjectLinkContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.mathMod"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMathMod([NotNull] DalritorExpression.MathModContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.mathMod"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMathMod([NotNull] DalritorExpression.MathModContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.mathOneParam"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMathOneParam([NotNull] DalritorExpression.MathOneParamContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.mathOneParam"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMathOneParam([NotNull] DalritorExpression.MathOneParamContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.mathPower"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMathPower([NotNull] DalritorExpression.MathPowerContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.mathPower"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMathPower([NotNull] DalritorExpression.MathPowerContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.mathRound"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMathRound([NotNull] DalritorExpression.MathRoundContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.mathRound"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMathRound([NotNull] DalritorExpression.MathRoundContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.mathTwoParams"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMathTwoParams([NotNull] DalritorExpression.MathTwoParamsContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.mathTwoParams"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMathTwoParams([NotNull] DalritorExpression.MathTwoParamsContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.notNull"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNotNull([NotNull] DalritorExpression.NotNullContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.notNull"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNotNull([NotNull] DalritorExpression.NotNullContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.nullCoalescing"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNullCoalescing([NotNull] DalritorExpression.NullCoalescingContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.nullCoalescing"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNullCoalescing([NotNull] DalritorExpression.NullCoalescingContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.nullFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNullFunction([NotNull] DalritorExpression.NullFunctionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.nullFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNullFunction([NotNull] DalritorExpression.NullFunctionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.getObjectType"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterGetObjectType([NotNull] DalritorExpression.GetObjectTypeContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.getObjectType"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitGetObjectType([NotNull] DalritorExpression.GetObjectTypeContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.pattern"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPattern([NotNull] DalritorExpression.PatternContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.pattern"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPattern([NotNull] DalritorExpression.PatternContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.patternContent"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPatternContent([NotNull] DalritorExpression.PatternContentContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.patternContent"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPatternContent([NotNull] DalritorExpression.PatternContentContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.patternString"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPatternString([NotNull] DalritorExpression.PatternStringContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.patternString"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPatternString([NotNull] DalritorExpression.PatternStringContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.patternExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPatternExpression([NotNull] DalritorExpression.PatternExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.patternExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPatternExpression([NotNull] DalritorExpression.PatternExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.propertyType"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPropertyType([NotNull] DalritorExpression.PropertyTypeContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.propertyType"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPropertyType([NotNull] DalritorExpression.PropertyTypeContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.stringConcatWithDelimeter"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterStringConcatWithDelimeter([NotNull] DalritorExpression.StringConcatWithDelimeterContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.stringConcatWithDelimeter"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStringConcatWithDelimeter([NotNull] DalritorExpression.StringConcatWithDelimeterContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.stringLeftChars"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterStringLeftChars([NotNull] DalritorExpression.StringLeftCharsContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.stringLeftChars"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStringLeftChars([NotNull] DalritorExpression.StringLeftCharsContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.stringRightChars"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterStringRightChars([NotNull] DalritorExpression.StringRightCharsContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.stringRightChars"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStringRightChars([NotNull] DalritorExpression.StringRightCharsContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.stringOneParamStringFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterStringOneParamStringFunction([NotNull] DalritorExpression.StringOneParamStringFunctionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.stringOneParamStringFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStringOneParamStringFunction([NotNull] DalritorExpression.StringOneParamStringFunctionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.stringOneParamIntFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterStringOneParamIntFunction([NotNull] DalritorExpression.StringOneParamIntFunctionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.stringOneParamIntFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStringOneParamIntFunction([NotNull] DalritorExpression.StringOneParamIntFunctionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.stringSubstringIndex"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterStringSubstringIndex([NotNull] DalritorExpression.StringSubstringIndexContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.stringSubstringIndex"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStringSubstringIndex([NotNull] DalritorExpression.StringSubstringIndexContext context) { }
	/// <summary>
	/// Enter a parse tree produced by the <c>switchFunction</c>
	/// labeled alternative in <see cref="DalritorExpression.switchCaseFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterSwitchFunction([NotNull] DalritorExpression.SwitchFunctionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>switchFunction</c>
	/// labeled alternative in <see cref="DalritorExpression.switchCaseFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitSwitchFunction([NotNull] DalritorExpression.SwitchFunctionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by the <c>switchSearchFunction</c>
	/// labeled alternative in <see cref="DalritorExpression.switchCaseFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterSwitchSearchFunction([NotNull] DalritorExpression.SwitchSearchFunctionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>switchSearchFunction</c>
	/// labeled alternative in <see cref="DalritorExpression.switchCaseFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitSwitchSearchFunction([NotNull] DalritorExpression.SwitchSearchFunctionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.multiCaseList"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMultiCaseList([NotNull] DalritorExpression.MultiCaseListContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.multiCaseList"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMultiCaseList([NotNull] DalritorExpression.MultiCaseListContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.caseFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCaseFunction([NotNull] DalritorExpression.CaseFunctionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.caseFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCaseFunction([NotNull] DalritorExpression.CaseFunctionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.timeSpanOneParamFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTimeSpanOneParamFunction([NotNull] DalritorExpression.TimeSpanOneParamFunctionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.timeSpanOneParamFunction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTimeSpanOneParamFunction([NotNull] DalritorExpression.TimeSpanOneParamFunctionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.toString"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterToString([NotNull] DalritorExpression.ToStringContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.toString"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitToString([NotNull] DalritorExpression.ToStringContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.stringFormat"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterStringFormat([NotNull] DalritorExpression.StringFormatContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.stringFormat"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStringFormat([NotNull] DalritorExpression.StringFormatContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DalritorExpression.stringTrimRight"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterStringTrimRight([NotNull] DalritorExpression.StringTrimRightContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DalritorExpression.stringTrimRight"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStringTrimRight([NotNull] DalritorExpression.StringTrimRightContext context) { }
	/// <inheritdoc/>
	/// <para>The default implementation does nothing.</para>
	public virtual void EnterEveryRule([NotNull] ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <para>The default implementation does nothing.</para>
	public virtual void ExitEveryRule([NotNull] ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <para>The default implementation does nothing.</para>
	public virtual void VisitTerminal([NotNull] ITerminalNode node) { }
	/// <inheritdoc/>
	/// <para>The default implementation does nothing.</para>
	public virtual void VisitErrorNode([NotNull] IErrorNode node) { }
}
} // namespace Dalritor.Core.Expressions
