/*
 * Declares a visitor over expression-tree node types from the DataStruct.EntityFilter.Expressions
 * namespaces. There is one Visit overload per node type, each returning a T, so the same tree can
 * be turned into different results by supplying different implementations. The interface holds no
 * state and requires no call order. Which overload runs is fixed at compile time from the static
 * type of the argument. Code that holds a node only through a broader type therefore reaches the
 * overload for that broader type, if one is listed, rather than the one for the node's runtime
 * type.
 */
namespace Dalritor.Core.Expressions
{
    /// <summary>
    /// T is covariant: it appears only as a return type, so an IVisitor&lt;string&gt; can be used
    /// where an IVisitor&lt;object&gt; is expected, and adding a member that takes T as a parameter
    /// would no longer compile. Every implementer must supply every overload, so adding a node type
    /// here forces a matching Visit into each implementation.
    /// </summary>
    public interface IVisitor<out T>
    {
        /// <summary>
        /// These type names are relative: C# resolves DataStruct by searching
        /// Dalritor.Core.Expressions, then Dalritor.Core, then Dalritor, then the global namespace,
        /// so a DataStruct declared in a nearer namespace would change what every overload here
        /// refers to. The RelationExpressions overloads come first, and the order of overloads
        /// means nothing to the compiler.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.MoreOrEqualOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.BetweenOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.InListFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.LessOrEqualOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.NullCoalescingFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.NotNullFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.EqualOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.LessOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.InExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.MoreOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.NotEqualOpExpression node);
        /// <summary>
        /// MathExpressions overloads. Specific functions such as MathAbsFunction are listed beside
        /// MathFunction, MathOneParamFunction and MathTwoParamsFunction. If a specific type derives
        /// from one of these, an argument of the specific static type binds to its own overload,
        /// because C# prefers the most derived applicable parameter type.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.MathRoundFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.MathAbsFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.AddOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.DivOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.SubOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.MathOneParamFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.MulOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.MathSignFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.MathMinFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.MathPowerFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.MathFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.MathModFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.MathMaxFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.MathExpressions.MathTwoParamsFunction node);
        /// <summary>
        /// DateTimeExpressions overloads, covering both DateTime- and TimeSpan-named node types. As
        /// with math, DateTimeOneParamFunction, DateTimeTwoParamsFunction, TimeSpanOneParamFunction
        /// and DateTimeAddBaseFunction have overloads of their own next to the specific functions,
        /// and the same most-derived selection rule decides between related types.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeYearsCountFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeLastDateOfQuarterFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeFirstDateOfQuarterFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeDayCountSpanFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeDayCountFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeLastDateOfMonthFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeDayFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeDateFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.TimeSpanHoursFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeOneParamFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeAddMonthsFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeMonthsCountFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeAddDaysFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.TimeSpanOneParamFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.TimeSpanMinutesFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeAddWorkdaysFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeAddBaseFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeAddDurationFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeAddYearsDurationExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeTwoParamsFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeFirstDateOfYearFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeWorkdayCountFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeDifferenceFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.TimeSpanSecondsFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.TimeSpanDaysFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeAddQuartersFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeYearFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeNowFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeNowDateFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeLastDateOfYearFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeYearsCountSpanFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeBaseDateOfIntervalFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeAddTimeIntervalFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeWorkdayCountSpanFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeFirstDateOfMonthFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeMonthFunction node);

        /// <summary>
        /// These three still belong to the DateTimeExpressions group; the blank line above
        /// separates nothing, and their position in the interface has no effect.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeHourCountFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DurationToSecondsExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.DateTimeExpressions.DateTimeAddYearsFunction node);
        /// <summary>
        /// FileExpressions overloads: six file node types, each needing its own Visit in every
        /// implementation.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.FileExpressions.FileAuthorExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.FileExpressions.FileCreatedAtExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.FileExpressions.FileNameExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.FileExpressions.FileExtensionExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.FileExpressions.FileSizeExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.FileExpressions.FileMimeTypeExpression node);
        /// <summary>
        /// CommonExpressions overloads, fifteen node types in all, including ConstantExpression,
        /// EnumConstantExpression, EmptyExpression and NullFunction as well as FunctionExpression
        /// and OperationExpression.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.ValueFromChildFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.CurrentUserFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.ConstantExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.ObjectTypeFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.EnumConstantExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.EmptyExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.NullFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.FunctionExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.IsUserInRoleFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.OperationExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.FromModelFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.ContainerFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.PropertyTypeFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.PlainSqlExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.CommonExpressions.GetObjectLinkFunction node);
        /// <summary>
        /// StringExpressions overloads; the group resumes after the next line with
        /// StringContainsIgnoreCaseExpression, making fourteen string node types.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringToLowerFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringLengthFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringToUpperFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringLikeExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringConcatWithDelimeterExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.ToStringFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringSubstringIndex node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringOneParamFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringRightChars node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringIncludeExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringLeftChars node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringFormatFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringTrimRightFunction node);
        /// <summary>
        /// OktmoIncludesExpression is declared in RelationExpressions although it is listed among
        /// the string overloads; its position changes nothing about which overload a call binds to.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.RelationExpressions.OktmoIncludesExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.StringExpressions.StringContainsIgnoreCaseExpression node);
        /// <summary>
        /// ReportParameterPropertyExpression, like LinkEntityPropertyExpression,
        /// EntityPropertyExpression and PatternFunction further down, is taken directly from
        /// DataStruct.EntityFilter.Expressions rather than from a sub-namespace.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.ReportParameterPropertyExpression node);
        /// <summary>
        /// LogicalExpressions overloads: seven node types, with IfFunction, SwitchFunction,
        /// CaseFunction and SwitchSearchFunction beside the And, Or and Not operators.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.LogicalExpressions.IfFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.LogicalExpressions.SwitchFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.LogicalExpressions.NotOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.LogicalExpressions.CaseFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.LogicalExpressions.AndOpExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.LogicalExpressions.SwitchSearchFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.LogicalExpressions.OrOpExpression node);
        /// <summary>
        /// ListExpressions overloads, twenty-eight node types. They include several ListBase-named
        /// types (ListBaseFunction, ListBaseSingleFunction, ListBaseDoubleFunction,
        /// ListBaseTripleFunction and others) that each get a separate overload; if these are
        /// related by inheritance, the most-derived selection rule decides between them.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListFirstFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListItemPositionFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListBaseDoubleFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListPrevFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListFirstItemFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListBaseTripleFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListStartFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListNextFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListBaseFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListBaseDoubleOrderFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListAverageFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListAllFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListBaseSingleOrderFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.CreateListBaseFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListCountFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListLastItemFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListSumFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListMinFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListMaxFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListBaseSingleFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListAnyFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListBaseNumberFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListLastFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListToDescriptionFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.CreateSiblingListFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.CreateReferencedListFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.ListContainsFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ListExpressions.CreateByTypeListFunction node);
        /// <summary>
        /// MultyExpressions overloads: seven node types, MultyExpression among them with its own
        /// overload.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.MultyExpressions.MultyConcatStringExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.MultyExpressions.MultyExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.MultyExpressions.MultyMulExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.MultyExpressions.MultyAndExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.MultyExpressions.MultyAddExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.MultyExpressions.MultyOrExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.MultyExpressions.MultyListExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.LinkEntityPropertyExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.EntityPropertyExpression node);
        /// <summary>
        /// ArrayExpressions overloads: nine node types, including ArrayEntityPropertyExpression and
        /// ArrayContainerPropertyExpression, which are distinct types from EntityPropertyExpression
        /// above and need their own handling.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.ArrayExpressions.ArrayIntersectFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ArrayExpressions.ArrayIntersectNotEmptyFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ArrayExpressions.ArrayIntersectExtractFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ArrayExpressions.CreateArrayListFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ArrayExpressions.ArrayIntersectSizeFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ArrayExpressions.ArrayEntityPropertyExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.ArrayExpressions.ArrayContainsFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.ArrayExpressions.ArrayContainerPropertyExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.ArrayExpressions.CreateArrayByConditionFunction node);
        T Visit(DataStruct.EntityFilter.Expressions.PatternFunction node);
        /// <summary>
        /// AggregateExpressions overloads: three argument node types.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expressions.AggregateExpressions.AggregatePropertyArgumentExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.AggregateExpressions.AggregateTypeArgumentExpression node);
        T Visit(DataStruct.EntityFilter.Expressions.AggregateExpressions.AggregateArgumentExpression node);
        /// <summary>
        /// Overload for DataStruct.EntityFilter.Expression itself. If the node types above derive
        /// from it, this overload binds whenever a caller holds a node only as Expression. Such a
        /// node then reaches its specific overload only after its static type is recovered, for
        /// example by a cast.
        /// </summary>
        T Visit(DataStruct.EntityFilter.Expression node);

    }
}
