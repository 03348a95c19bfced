/*
 * Defines a visitor base that gives every expression node type a default Visit overload, so a
 * derived visitor overrides only the nodes it cares about. Each specific overload casts its node
 * to a more general node type and calls Visit again, so C# picks the wider overload at compile
 * time and the call climbs a fixed chain of node types. Every chain ends at Visit(Expression),
 * which calls VisitChildren. VisitChildren walks the node's sub-expressions, calls Accept(this) on
 * each, and folds the results with Aggregate, starting from Default. The class holds no state, so
 * Default and Aggregate are the only points that shape the combined result.
 */
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.FileExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;

namespace Dalritor.Core.Expressions
{
  /// <summary>
  /// Abstract and generic in the result type, so one class of traversal serves visitors that return
  /// bools, strings, counts or new trees. Every member is virtual. An override that returns without
  /// calling base or VisitChildren stops the climb, and that node's sub-expressions are not
  /// visited.
  /// </summary>
  public abstract class VisitorBase<TResult> : IVisitor<TResult>
  {
    #region Properties

    /// <summary>
    /// Seeds every fold in VisitChildren and is also the result for a node with no sub-expressions.
    /// With the inherited value this is null for reference types, 0 for numbers and false for bool.
    /// Override it when an empty node needs another value, such as true for an "all nodes pass"
    /// check.
    /// </summary>
    public virtual TResult Default => default(TResult);

    #endregion

    #region Aggregate

    /// <summary>
    /// Посещает под-выражения указанного выражения.
    /// </summary>
    /// <param name="expression">Выражение для обхода под-выражений.</param>
    /// <returns>Аггрегированное значение посещений всех под-выражений.</returns>
    public virtual TResult VisitChildren( Expression expression )
    {
      // The fold starts from Default, so a node whose GetSubExpressions yields nothing returns
      // Default unchanged.
      TResult result = Default;

      // Sub-expressions are visited one at a time in the order GetSubExpressions yields them. That
      // order matters whenever Aggregate is not symmetric, as with the inherited last-wins rule.
      foreach ( Expression subExpression in expression.GetSubExpressions() )
      {
        // Each child's result is folded into the running value. With a summing Aggregate, Default
        // 0 and children returning 1, 2 and 3, the values go 0, 1, 3, 6, and 6 is returned.
        result = Aggregate( result, subExpression.Accept( this ) );
      }

      return result;
    }

    /// <summary>
    /// Агрегирует посещения всех под-выражений.
    /// </summary>
    /// <param name="aggregation">Текущий агрегат.</param>
    /// <param name="next">Значение следующей итерации обхода под-выражений.</param>
    /// <returns>Следующий агрегат.</returns>
    public virtual TResult Aggregate( TResult aggregation, TResult next )
    {
      // The inherited rule keeps only the newest value, so VisitChildren returns the last child's
      // result. Children returning 1, 2 and 3 give 3. Override this to combine results, for
      // example with a logical OR for an "any node matches" search.
      return next;
    }
    #endregion

    #region Visits

    /// <summary>
    /// This is the root that every chain below reaches. Overriding it catches every node type whose
    /// more specific overloads are not overridden.
    /// </summary>
    public virtual TResult Visit( Expression node )
    {
      return VisitChildren( node );
    }
    #endregion

    #region RelationExpressions

    /// <summary>
    /// Comparison operators are cast to OperationExpression so the compiler chooses the
    /// OperationExpression overload. The call does not loop back here. One override of
    /// Visit(OperationExpression) therefore handles every comparison not overridden on its own.
    /// </summary>
    public virtual TResult Visit( MoreOrEqualOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    /// <summary>
    /// Between skips OperationExpression and goes straight to Expression. In does the same. An
    /// override of Visit(OperationExpression) does not see these nodes.
    /// </summary>
    public virtual TResult Visit( BetweenOpExpression node )
    {
      return Visit( ( Expression )node );
    }

    /// <summary>
    /// InList, NullCoalescing and NotNull climb through FunctionExpression, not
    /// OperationExpression.
    /// </summary>
    public virtual TResult Visit( InListFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( LessOrEqualOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( NullCoalescingFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( NotNullFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( EqualOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( LessOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( InExpression node )
    {
      return Visit( ( Expression )node );
    }

    public virtual TResult Visit( MoreOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( NotEqualOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }
    #endregion

    #region MathExpressions
    /// <summary>
    /// The chain here is MathOneParamFunction, then MathFunction, then FunctionExpression, then
    /// Expression. An override at any of those levels catches rounding, unless a narrower override
    /// comes first. Abs and Sign follow the same path.
    /// </summary>
    public virtual TResult Visit( MathRoundFunction node )
    {
      return Visit( ( MathOneParamFunction )node );
    }

    public virtual TResult Visit( MathAbsFunction node )
    {
      return Visit( ( MathOneParamFunction )node );
    }

    /// <summary>
    /// Binary arithmetic operators, such as add, subtract, multiply and divide, go to
    /// OperationExpression. Math functions go to MathFunction instead.
    /// </summary>
    public virtual TResult Visit( AddOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( DivOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( SubOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( MathOneParamFunction node )
    {
      return Visit( ( MathFunction )node );
    }

    public virtual TResult Visit( MulOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( MathSignFunction node )
    {
      return Visit( ( MathOneParamFunction )node );
    }

    /// <summary>
    /// Min, Power, Mod and Max climb through MathTwoParamsFunction and then MathFunction. They
    /// share that level with the one-parameter math functions.
    /// </summary>
    public virtual TResult Visit( MathMinFunction node )
    {
      return Visit( ( MathTwoParamsFunction )node );
    }

    public virtual TResult Visit( MathPowerFunction node )
    {
      return Visit( ( MathTwoParamsFunction )node );
    }

    public virtual TResult Visit( MathFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( MathModFunction node )
    {
      return Visit( ( MathTwoParamsFunction )node );
    }

    public virtual TResult Visit( MathMaxFunction node )
    {
      return Visit( ( MathTwoParamsFunction )node );
    }

    public virtual TResult Visit( MathTwoParamsFunction node )
    {
      return Visit( ( MathFunction )node );
    }
    #endregion

    #region DateTimeExpressions
    /// <summary>
    /// Count, span, difference and workday functions of two dates go straight to
    /// DateTimeTwoParamsFunction and then FunctionExpression. They never pass through MathFunction.
    /// </summary>
    public virtual TResult Visit( DateTimeYearsCountFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    /// <summary>
    /// Quarter, month and year boundary functions climb through DateTimeBaseDateOfIntervalFunction,
    /// then DateTimeOneParamFunction, then MathFunction. An override of Visit(MathFunction)
    /// therefore also receives these date nodes.
    /// </summary>
    public virtual TResult Visit( DateTimeLastDateOfQuarterFunction node )
    {
      return Visit( ( DateTimeBaseDateOfIntervalFunction )node );
    }

    public virtual TResult Visit( DateTimeFirstDateOfQuarterFunction node )
    {
      return Visit( ( DateTimeBaseDateOfIntervalFunction )node );
    }

    public virtual TResult Visit( DateTimeDayCountSpanFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    public virtual TResult Visit( DateTimeDayCountFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    public virtual TResult Visit( DateTimeLastDateOfMonthFunction node )
    {
      return Visit( ( DateTimeBaseDateOfIntervalFunction )node );
    }

    public virtual TResult Visit( DateTimeDayFunction node )
    {
      return Visit( ( DateTimeOneParamFunction )node );
    }

    public virtual TResult Visit( DateTimeDateFunction node )
    {
      return Visit( ( DateTimeOneParamFunction )node );
    }

    /// <summary>
    /// TimeSpan component functions (hours, minutes, seconds, days) go through
    /// TimeSpanOneParamFunction to FunctionExpression. Unlike the one-parameter DateTime functions,
    /// they bypass MathFunction.
    /// </summary>
    public virtual TResult Visit( TimeSpanHoursFunction node )
    {
      return Visit( ( TimeSpanOneParamFunction )node );
    }

    /// <summary>
    /// One-parameter DateTime functions, including day, month, year, date, the interval boundaries
    /// and DurationToSecondsExpression, join the math chain here.
    /// </summary>
    public virtual TResult Visit( DateTimeOneParamFunction node )
    {
      return Visit( ( MathFunction )node );
    }

    /// <summary>
    /// Add-months goes through DateTimeAddBaseFunction, as do add-days, add-quarters and add-years.
    /// Add-workdays, add-duration, add-years-duration and add-time-interval go straight to
    /// DateTimeTwoParamsFunction. An override of Visit(DateTimeAddBaseFunction) sees only the first
    /// four.
    /// </summary>
    public virtual TResult Visit( DateTimeAddMonthsFunction node )
    {
      return Visit( ( DateTimeAddBaseFunction )node );
    }

    public virtual TResult Visit( DateTimeMonthsCountFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    public virtual TResult Visit( DateTimeAddDaysFunction node )
    {
      return Visit( ( DateTimeAddBaseFunction )node );
    }

    public virtual TResult Visit( TimeSpanOneParamFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( TimeSpanMinutesFunction node )
    {
      return Visit( ( TimeSpanOneParamFunction )node );
    }

    public virtual TResult Visit( DateTimeAddWorkdaysFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    public virtual TResult Visit( DateTimeAddBaseFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    /// <summary>
    /// Goes straight to DateTimeTwoParamsFunction and skips DateTimeAddBaseFunction, so an add-base
    /// override does not see it.
    /// </summary>
    public virtual TResult Visit( DateTimeAddDurationFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    public virtual TResult Visit( DateTimeAddYearsDurationExpression node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    public virtual TResult Visit( DateTimeTwoParamsFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( DateTimeFirstDateOfYearFunction node )
    {
      return Visit( ( DateTimeBaseDateOfIntervalFunction )node );
    }

    public virtual TResult Visit( DateTimeWorkdayCountFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    public virtual TResult Visit( DateTimeDifferenceFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    public virtual TResult Visit( TimeSpanSecondsFunction node )
    {
      return Visit( ( TimeSpanOneParamFunction )node );
    }

    public virtual TResult Visit( TimeSpanDaysFunction node )
    {
      return Visit( ( TimeSpanOneParamFunction )node );
    }

    public virtual TResult Visit( DateTimeAddQuartersFunction node )
    {
      return Visit( ( DateTimeAddBaseFunction )node );
    }

    public virtual TResult Visit( DateTimeYearFunction node )
    {
      return Visit( ( DateTimeOneParamFunction )node );
    }

    /// <summary>
    /// Now and NowDate go directly to FunctionExpression and share no intermediate DateTime level
    /// with the other date functions.
    /// </summary>
    public virtual TResult Visit( DateTimeNowFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( DateTimeNowDateFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( DateTimeLastDateOfYearFunction node )
    {
      return Visit( ( DateTimeBaseDateOfIntervalFunction )node );
    }

    public virtual TResult Visit( DateTimeYearsCountSpanFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    public virtual TResult Visit( DateTimeBaseDateOfIntervalFunction node )
    {
      return Visit( ( DateTimeOneParamFunction )node );
    }

    public virtual TResult Visit( DateTimeAddTimeIntervalFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    public virtual TResult Visit( DateTimeWorkdayCountSpanFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    public virtual TResult Visit( DateTimeFirstDateOfMonthFunction node )
    {
      return Visit( ( DateTimeBaseDateOfIntervalFunction )node );
    }

    public virtual TResult Visit( DateTimeMonthFunction node )
    {
      return Visit( ( DateTimeOneParamFunction )node );
    }

    public virtual TResult Visit( DateTimeHourCountFunction node )
    {
      return Visit( ( DateTimeTwoParamsFunction )node );
    }

    /// <summary>
    /// Despite its Expression suffix, this node routes through DateTimeOneParamFunction. It
    /// therefore reaches MathFunction like the other one-parameter date functions.
    /// </summary>
    public virtual TResult Visit( DurationToSecondsExpression node )
    {
      return Visit( ( DateTimeOneParamFunction )node );
    }

    public virtual TResult Visit( DateTimeAddYearsFunction node )
    {
      return Visit( ( DateTimeAddBaseFunction )node );
    }
    #endregion

    #region FileExpressions
    /// <summary>
    /// All file metadata nodes (author, created-at, name, extension, size, MIME type) go directly
    /// to FunctionExpression. No file-specific level exists to override.
    /// </summary>
    public virtual TResult Visit( FileAuthorExpression node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( FileCreatedAtExpression node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( FileNameExpression node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( FileExtensionExpression node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( FileSizeExpression node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( FileMimeTypeExpression node )
    {
      return Visit( ( FunctionExpression )node );
    }
    #endregion

    #region CommonExpressions
    public virtual TResult Visit( ValueFromChildFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( CurrentUserFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    /// <summary>
    /// ConstantExpression is an intermediate level. EnumConstantExpression and PlainSqlExpression
    /// climb through it before reaching Expression.
    /// </summary>
    public virtual TResult Visit( ConstantExpression node )
    {
      return Visit( ( Expression )node );
    }

    public virtual TResult Visit( ObjectTypeFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( EnumConstantExpression node )
    {
      return Visit( ( ConstantExpression )node );
    }

    /// <summary>
    /// The empty node goes straight to Expression, so by default it yields whatever VisitChildren
    /// gives for its sub-expressions, or Default if there are none.
    /// </summary>
    public virtual TResult Visit( EmptyExpression node )
    {
      return Visit( ( Expression )node );
    }

    public virtual TResult Visit( NullFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    /// <summary>
    /// FunctionExpression is the widest function level. Most function chains in the math, date,
    /// file, string, list, logical and array groups pass here, just before Expression.
    /// </summary>
    public virtual TResult Visit( FunctionExpression node )
    {
      return Visit( ( Expression )node );
    }

    public virtual TResult Visit( IsUserInRoleFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    /// <summary>
    /// OperationExpression gathers the comparison, arithmetic, logical and some string operators
    /// before Expression.
    /// </summary>
    public virtual TResult Visit( OperationExpression node )
    {
      return Visit( ( Expression )node );
    }

    public virtual TResult Visit( FromModelFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( ContainerFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( PropertyTypeFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    /// <summary>
    /// Raw SQL nodes are treated as constants. An override of Visit(ConstantExpression) receives
    /// them unless Visit(PlainSqlExpression) is overridden.
    /// </summary>
    public virtual TResult Visit( PlainSqlExpression node )
    {
      return Visit( ( ConstantExpression )node );
    }

    public virtual TResult Visit( GetObjectLinkFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }
    #endregion

    #region StringExpressions
    /// <summary>
    /// Lower, upper and length climb through StringOneParamFunction and then FunctionExpression.
    /// The other string functions skip that level.
    /// </summary>
    public virtual TResult Visit( StringToLowerFunction node )
    {
      return Visit( ( StringOneParamFunction )node );
    }

    public virtual TResult Visit( StringLengthFunction node )
    {
      return Visit( ( StringOneParamFunction )node );
    }

    public virtual TResult Visit( StringToUpperFunction node )
    {
      return Visit( ( StringOneParamFunction )node );
    }

    /// <summary>
    /// Like, OktmoIncludes, Include and ContainsIgnoreCase are routed as operations. The remaining
    /// string nodes are routed as functions.
    /// </summary>
    public virtual TResult Visit( StringLikeExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( OktmoIncludesExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( StringConcatWithDelimeterExpression node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( ToStringFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( StringSubstringIndex node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( StringOneParamFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( StringRightChars node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( StringIncludeExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( StringLeftChars node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( StringFormatFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( StringTrimRightFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( StringContainsIgnoreCaseExpression node )
    {
      return Visit( ( OperationExpression )node );
    }
    #endregion

    #region ReportParameterPropertyExpression

    /// <summary>
    /// Report parameter properties climb through EntityPropertyExpression, so an entity-property
    /// override sees them too.
    /// </summary>
    public virtual TResult Visit( ReportParameterPropertyExpression node )
    {
      return Visit( ( EntityPropertyExpression )node );
    }
    #endregion

    #region LogicalExpressions
    /// <summary>
    /// If, Switch, Case and SwitchSearch are functions. Not, And and Or are operations, so a single
    /// override does not cover all logical nodes.
    /// </summary>
    public virtual TResult Visit( IfFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( SwitchFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( NotOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( CaseFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( AndOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }

    public virtual TResult Visit( SwitchSearchFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( OrOpExpression node )
    {
      return Visit( ( OperationExpression )node );
    }
    #endregion

    #region ListExpressions
    /// <summary>
    /// First, Prev, Next and Last climb through ListBaseDoubleOrderFunction, ListBaseDoubleFunction
    /// and ListBaseFunction before FunctionExpression.
    /// </summary>
    public virtual TResult Visit( ListFirstFunction node )
    {
      return Visit( ( ListBaseDoubleOrderFunction )node );
    }

    public virtual TResult Visit( ListItemPositionFunction node )
    {
      return Visit( ( ListBaseSingleFunction )node );
    }

    public virtual TResult Visit( ListBaseDoubleFunction node )
    {
      return Visit( ( ListBaseFunction )node );
    }

    public virtual TResult Visit( ListPrevFunction node )
    {
      return Visit( ( ListBaseDoubleOrderFunction )node );
    }

    /// <summary>
    /// FirstItem and LastItem climb through ListBaseSingleOrderFunction to ListBaseSingleFunction.
    /// ItemPosition, Count and Contains join that level directly.
    /// </summary>
    public virtual TResult Visit( ListFirstItemFunction node )
    {
      return Visit( ( ListBaseSingleOrderFunction )node );
    }

    public virtual TResult Visit( ListBaseTripleFunction node )
    {
      return Visit( ( ListBaseFunction )node );
    }

    public virtual TResult Visit( ListStartFunction node )
    {
      return Visit( ( ListBaseDoubleFunction )node );
    }

    public virtual TResult Visit( ListNextFunction node )
    {
      return Visit( ( ListBaseDoubleOrderFunction )node );
    }

    public virtual TResult Visit( ListBaseFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( ListBaseDoubleOrderFunction node )
    {
      return Visit( ( ListBaseDoubleFunction )node );
    }

    /// <summary>
    /// Average and Sum go through ListBaseNumberFunction and then ListBaseTripleFunction. All and
    /// Any join ListBaseTripleFunction directly. All of them reach ListBaseFunction.
    /// </summary>
    public virtual TResult Visit( ListAverageFunction node )
    {
      return Visit( ( ListBaseNumberFunction )node );
    }

    public virtual TResult Visit( ListAllFunction node )
    {
      return Visit( ( ListBaseTripleFunction )node );
    }

    public virtual TResult Visit( ListBaseSingleOrderFunction node )
    {
      return Visit( ( ListBaseSingleFunction )node );
    }

    /// <summary>
    /// List creation has its own level, separate from ListBaseFunction. CreateSibling,
    /// CreateReferenced and CreateByType route here, as does CreateArrayListFunction from the array
    /// group.
    /// </summary>
    public virtual TResult Visit( CreateListBaseFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( ListCountFunction node )
    {
      return Visit( ( ListBaseSingleFunction )node );
    }

    public virtual TResult Visit( ListLastItemFunction node )
    {
      return Visit( ( ListBaseSingleOrderFunction )node );
    }

    public virtual TResult Visit( ListSumFunction node )
    {
      return Visit( ( ListBaseNumberFunction )node );
    }

    /// <summary>
    /// Min and Max join ListBaseDoubleFunction directly and skip the order level used by First,
    /// Prev, Next and Last.
    /// </summary>
    public virtual TResult Visit( ListMinFunction node )
    {
      return Visit( ( ListBaseDoubleFunction )node );
    }

    public virtual TResult Visit( ListMaxFunction node )
    {
      return Visit( ( ListBaseDoubleFunction )node );
    }

    public virtual TResult Visit( ListBaseSingleFunction node )
    {
      return Visit( ( ListBaseFunction )node );
    }

    public virtual TResult Visit( ListAnyFunction node )
    {
      return Visit( ( ListBaseTripleFunction )node );
    }

    public virtual TResult Visit( ListBaseNumberFunction node )
    {
      return Visit( ( ListBaseTripleFunction )node );
    }

    public virtual TResult Visit( ListLastFunction node )
    {
      return Visit( ( ListBaseDoubleOrderFunction )node );
    }

    /// <summary>
    /// The description function reaches ListBaseFunction directly, with no intermediate list level.
    /// </summary>
    public virtual TResult Visit( ListToDescriptionFunction node )
    {
      return Visit( ( ListBaseFunction )node );
    }

    public virtual TResult Visit( CreateSiblingListFunction node )
    {
      return Visit( ( CreateListBaseFunction )node );
    }

    public virtual TResult Visit( CreateReferencedListFunction node )
    {
      return Visit( ( CreateListBaseFunction )node );
    }

    public virtual TResult Visit( ListContainsFunction node )
    {
      return Visit( ( ListBaseSingleFunction )node );
    }

    public virtual TResult Visit( CreateByTypeListFunction node )
    {
      return Visit( ( CreateListBaseFunction )node );
    }
    #endregion

    #region MultyExpressions
    /// <summary>
    /// Each Multy node climbs through MultyExpression and then Expression. They never reach
    /// OperationExpression or FunctionExpression.
    /// </summary>
    public virtual TResult Visit( MultyConcatStringExpression node )
    {
      return Visit( ( MultyExpression )node );
    }

    public virtual TResult Visit( MultyExpression node )
    {
      return Visit( ( Expression )node );
    }

    public virtual TResult Visit( MultyMulExpression node )
    {
      return Visit( ( MultyExpression )node );
    }

    public virtual TResult Visit( MultyAndExpression node )
    {
      return Visit( ( MultyExpression )node );
    }

    public virtual TResult Visit( MultyAddExpression node )
    {
      return Visit( ( MultyExpression )node );
    }

    public virtual TResult Visit( MultyOrExpression node )
    {
      return Visit( ( MultyExpression )node );
    }

    public virtual TResult Visit( MultyListExpression node )
    {
      return Visit( ( MultyExpression )node );
    }
    #endregion

    #region EntityPropertyExpressions
    /// <summary>
    /// Link properties climb through EntityPropertyExpression. Report-parameter, array-entity and
    /// array-container properties share that level.
    /// </summary>
    public virtual TResult Visit( LinkEntityPropertyExpression node )
    {
      return Visit( ( EntityPropertyExpression )node );
    }

    /// <summary>
    /// EntityPropertyExpression goes straight to Expression and takes no function or operation
    /// level.
    /// </summary>
    public virtual TResult Visit( EntityPropertyExpression node )
    {
      return Visit( ( Expression )node );
    }
    #endregion

    #region ArrayExpressions
    public virtual TResult Visit( ArrayIntersectFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    /// <summary>
    /// NotEmpty, Extract and Size variants of array intersection climb through
    /// ArrayIntersectFunction. One override there covers all four.
    /// </summary>
    public virtual TResult Visit( ArrayIntersectNotEmptyFunction node )
    {
      return Visit( ( ArrayIntersectFunction )node );
    }

    public virtual TResult Visit( ArrayIntersectExtractFunction node )
    {
      return Visit( ( ArrayIntersectFunction )node );
    }

    /// <summary>
    /// Array list creation is routed as list creation, not through the array functions. An override
    /// of Visit(CreateListBaseFunction) therefore also receives it.
    /// </summary>
    public virtual TResult Visit( CreateArrayListFunction node )
    {
      return Visit( ( CreateListBaseFunction )node );
    }

    public virtual TResult Visit( ArrayIntersectSizeFunction node )
    {
      return Visit( ( ArrayIntersectFunction )node );
    }

    public virtual TResult Visit( ArrayEntityPropertyExpression node )
    {
      return Visit( ( EntityPropertyExpression )node );
    }

    /// <summary>
    /// Contains, CreateArrayByCondition and Pattern go directly to FunctionExpression with no
    /// array-specific level.
    /// </summary>
    public virtual TResult Visit( ArrayContainsFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( ArrayContainerPropertyExpression node )
    {
      return Visit( ( EntityPropertyExpression )node );
    }

    public virtual TResult Visit( CreateArrayByConditionFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }

    public virtual TResult Visit( PatternFunction node )
    {
      return Visit( ( FunctionExpression )node );
    }
    #endregion

    #region AggregateExpressions
    /// <summary>
    /// Property and type arguments of aggregates climb through AggregateArgumentExpression before
    /// Expression.
    /// </summary>
    public virtual TResult Visit( AggregatePropertyArgumentExpression node )
    {
      return Visit( ( AggregateArgumentExpression )node );
    }

    public virtual TResult Visit( AggregateTypeArgumentExpression node )
    {
      return Visit( ( AggregateArgumentExpression )node );
    }

    public virtual TResult Visit( AggregateArgumentExpression node )
    {
      // AggregateArgumentExpression is the last intermediate level. Like the others, it ends in
      // Visit(Expression) and so in VisitChildren.
      return Visit( ( Expression )node );
    }
    #endregion
  }
}
