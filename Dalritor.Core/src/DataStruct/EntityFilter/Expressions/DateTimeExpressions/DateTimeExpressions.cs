/*
 * Defines date-arithmetic expression nodes for the entity filter language: the number of months
 * between two dates, adding days or months to a date, and adding a duration to a date. Each node
 * keeps its operands in the inherited Arguments array and exposes them through named properties at
 * fixed slots. It reports its result and parameter types through the model's ExpressionType
 * factories, and exposes a machine operation code plus a localized display code.
 * DateTimeAddBaseFunction normalizes its operands to three slots and declares EvaluateDate, which
 * the day and month subclasses implement with DateTime.AddDays and DateTime.AddMonths. In each
 * concrete node, Clone rebuilds the node from CloneArguments, Copy rebuilds it from given
 * arguments, and Accept dispatches to the visitor overload for that node's type.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;
using Dalritor.Common.Resource;
using System;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// Количество месяцев между датами.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DateMonthCount")]
    [LocalizedDescription("ExpressionName_DateMonthCountFuncDesc", true)]
    [LocalizedDescriptionList("ExpressionArg_DateYearsCount_1", "ExpressionArg_DateYearsCount_2")]
    public class DateTimeMonthsCountFunction : DateTimeTwoParamsFunction
    {
        #region .ctor
        /// <summary>
        /// Convenience form that packs the start and end dates into the argument array, so FromDate
        /// is argument1 and ToDate is argument2.
        /// </summary>
        public DateTimeMonthsCountFunction(Expression argument1, Expression argument2)
            : this(new[] { argument1, argument2 })
        {

        }

        public DateTimeMonthsCountFunction(params Expression[] arguments)
            : base(arguments)
        {

        }
        #endregion

        #region Свойства
        #region GetReturnType
        /// <summary>
        /// The result is always the model's integer type, whatever the operand expressions are.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetIntType(typeContext.Model);
        }

        /// <summary>
        /// Both operand slots expect the date type; any other index is resolved by the base class.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            switch (i)
            {
                case 0: return ExpressionType.GetDateType(typeContext.Model);
                case 1: return ExpressionType.GetDateType(typeContext.Model);
                default:
                    return base.GetParameterExpressionType(i, typeContext);
            }
        }
        #endregion

        #region Код операции
        /// <summary>
        /// Код операции.
        /// </summary>
        public static string OperationCode
        {
            get { return "dateMonthsCount"; }
        }

        /// <summary>
        /// Код операции для вывода.
        /// </summary>
        public static string DisplayOperationCode
        {
            get
            {
                return Dalritor.Common.Resource.Properties.Resources.Expressions_TimeSpanMonths;
            }
        }
        #endregion

        /// <summary>
        /// Start of the span, read from argument slot 0; ToDate reads slot 1.
        /// </summary>
        public Expression FromDate
        {
            get
            {
                return Arguments[0];
            }
        }

        public Expression ToDate
        {
            get
            {
                return Arguments[1];
            }
        }
        #endregion

        public override object Clone()
        {
            // Builds a new node through the params constructor from CloneArguments, so the copy
            // keeps this node's type and argument order.
            return new DateTimeMonthsCountFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            // Unlike Clone, this uses the given arguments as they are, so callers can rebuild this
            // node around replaced operands.
            return new DateTimeMonthsCountFunction(args);
        }
    }

    /// <summary>
    /// Shared base for the day and month add functions: it holds a start date, an interval and a
    /// third operand, and leaves the date arithmetic to EvaluateDate in each subclass.
    /// </summary>
    public abstract class DateTimeAddBaseFunction : DateTimeTwoParamsFunction
    {
        #region .ctor
        /// <summary>
        /// Always passes exactly three arguments to the base. Slots 0 and 1 are taken as given, and
        /// slot 2 becomes Expression.Constant(0) when it is absent or IsNullOrEmpty reports it
        /// empty; for example, (date, 5) becomes (date, 5, 0). The array needs at least two
        /// elements, or the indexing throws IndexOutOfRangeException, and any arguments past the
        /// third are dropped.
        /// </summary>
        public DateTimeAddBaseFunction(params Expression[] arguments)
            : base(new[] { arguments[0], arguments[1], arguments.Length < 3 || arguments[2].IsNullOrEmpty() ? Expression.Constant(0) : arguments[2] })
        {

        }
        #endregion

        #region Свойства
        public Expression FromDate
        {
            get
            {
                return Arguments[0];
            }
        }

        public Expression Interval
        {
            get
            {
                return Arguments[1];
            }
        }

        /// <summary>
        /// Third operand, which the constructor fills with the constant 0 when it was not supplied.
        /// </summary>
        public Expression DefaultInterval
        {
            get
            {
                return Arguments[2];
            }
        }
        #endregion

        /// <summary>
        /// Количество параметров операции.
        /// </summary>
        protected override int ArgumentsCount
        {
            // Three matches the array that the constructor always builds.
            get
            {
                return 3;
            }
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            // Dispatches to the visitor overload for the base type; the concrete subclasses
            // override this so that a visitor receives the subclass instead.
            return visitor.Visit(this);
        }

        /// <summary>
        /// Applies the interval to a date. The interval is a double so that day counts can be
        /// fractional, and each subclass decides how to interpret it.
        /// </summary>
        public abstract DateTime EvaluateDate(DateTime fromDate, double interval);
    }

    /// <summary>
    /// Добавить к дате число дней.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DateAddDays")]
    [LocalizedDescription("ExpressionDescription_DateAddDays", true)]
    [LocalizedDescriptionList("ExpressionArg_DateAddDays_1", "ExpressionArg_DateAddDays_2")]
    public class DateTimeAddDaysFunction : DateTimeAddBaseFunction
    {
        #region .ctor
        /// <summary>
        /// Two-operand form; the base constructor fills the third slot with the constant 0.
        /// </summary>
        public DateTimeAddDaysFunction(Expression argument1, Expression argument2)
            : this(new[] { argument1, argument2 })
        {

        }

        public DateTimeAddDaysFunction(Expression argument1, Expression argument2, Expression argument3)
            : this(new[] { argument1, argument2, argument3 })
        {

        }

        public DateTimeAddDaysFunction(params Expression[] arguments)
            : base(arguments)
        {

        }
        #endregion

        #region Свойства
        #region GetReturnType
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetDateType(typeContext.Model);
        }

        /// <summary>
        /// Slot 0 is a date, slot 1 a general number (so fractional days are allowed), and slot 2
        /// an integer.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            switch (i)
            {
                case 0: return ExpressionType.GetDateType(typeContext.Model);
            	case 1: return ExpressionType.GetNumberType(typeContext.Model);
                case 2: return ExpressionType.GetIntType(typeContext.Model);
                default:
                    return base.GetParameterExpressionType(i, typeContext);
            }
        }
        #endregion

        #region Код операции
        /// <summary>
        /// Код операции.
        /// </summary>
        public static string OperationCode
        {
            get { return "addDays"; }
        }

        /// <summary>
        /// Код операции для вывода.
        /// </summary>
        public static string DisplayOperationCode
        {
            get
            {
                return Dalritor.Common.Resource.Properties.Resources.Expressions_AddDays;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Evaluates date.
        /// </summary>
        /// <param name="fromDate">Original date.</param>
        /// <param name="interval">Count of days for evaluation.</param>
        public override DateTime EvaluateDate(DateTime fromDate, double interval)
        {
            // DateTime.AddDays keeps the fraction: adding 1.5 to midnight gives noon of the next
            // day. A result outside the DateTime range throws ArgumentOutOfRangeException.
            return fromDate.AddDays(interval);
        }

        public override object Clone()
        {
            return new DateTimeAddDaysFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new DateTimeAddDaysFunction(args);
        }
    }

    /// <summary>
    /// Добавить к дате длительность.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DateAddDuration")]
    [LocalizedDescription("ExpressionDescription_DateAddDuration", true)]
    [LocalizedDescriptionList("ExpressionArg_DateAddDuration_1", "ExpressionArg_DateAddDuration_2")]
    public class DateTimeAddDurationFunction : DateTimeTwoParamsFunction
    {
        #region .ctor
        /// <summary>
        /// Adds a duration to a date. Unlike the day and month functions, it keeps only two
        /// operands, FromDate and Duration, with no default third slot.
        /// </summary>
        public DateTimeAddDurationFunction(Expression argument1, Expression argument2)
            : this(new[] { argument1, argument2 })
        {

        }

        public DateTimeAddDurationFunction(params Expression[] arguments)
            : base(arguments)
        {

        }
        #endregion

        #region Свойства
        #region GetReturnType
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetDateType(typeContext.Model);
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            switch (i)
            {
                case 0: return ExpressionType.GetDateType(typeContext.Model);
                // Slot 1 expects the model's duration type rather than a number.
                case 1: return ExpressionType.GetDurationType(typeContext.Model);
                default:
                    return base.GetParameterExpressionType(i, typeContext);
            }
        }
        #endregion

        public Expression FromDate
        {
            get
            {
                return Arguments[0];
            }
        }

        public Expression Duration
        {
            get
            {
                return Arguments[1];
            }
        }

        #region Код операции
        /// <summary>
        /// Код операции.
        /// </summary>
        public static string OperationCode
        {
            get { return "addDuration"; }
        }

        /// <summary>
        /// Код операции для вывода.
        /// </summary>
        public static string DisplayOperationCode
        {
            get
            {
                return Dalritor.Common.Resource.Properties.Resources.Expressions_AddDuration;
            }
        }
        #endregion
        #endregion

        public override object Clone()
        {
            return new DateTimeAddDurationFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new DateTimeAddDurationFunction(args);
        }
    }

    /// <summary>
    /// Добавляет к дате указанное число месяцев.
    /// </summary>
    /// <remarks>
    /// Если число месяцев отрицательно, количество месяцев вычитается из даты.
    /// </remarks>
    [LocalizedDisplayName("ExpressionName_DateAddMonths")]
    [LocalizedDescription("ExpressionDescription_DateAddMonths", true)]
    [LocalizedDescriptionList("ExpressionArg_DateAddMonths_1", "ExpressionArg_DateAddMonths_2")]
    public class DateTimeAddMonthsFunction : DateTimeAddBaseFunction
    {
        #region .ctor
        /// <summary>
        /// Two-operand form; the base constructor defaults the third slot to the constant 0.
        /// </summary>
        public DateTimeAddMonthsFunction(Expression argument1, Expression argument2)
            : this(new[] { argument1, argument2 })
        {

        }

        public DateTimeAddMonthsFunction(Expression argument1, Expression argument2, Expression argument3)
            : this(new[] { argument1, argument2, argument3 })
        {

        }

        public DateTimeAddMonthsFunction(params Expression[] arguments)
            : base(arguments)
        {

        }
        #endregion

        #region Свойства
        #region GetReturnType
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetDateType(typeContext.Model);
        }

        /// <summary>
        /// Slot 1 accepts any number, but EvaluateDate truncates it to whole months.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            switch (i)
            {
                case 0:
                    return ExpressionType.GetDateType(typeContext.Model);
                case 1:
                    return ExpressionType.GetNumberType(typeContext.Model);
                case 2:
                    return ExpressionType.GetIntType(typeContext.Model);
                default:
                    return base.GetParameterExpressionType(i, typeContext);
            }
        }
        #endregion

        #region Код операции
        /// <summary>
        /// Код операции.
        /// </summary>
        public static string OperationCode
        {
            get { return "addMonths"; }
        }

        /// <summary>
        /// Код операции для вывода.
        /// </summary>
        public static string DisplayOperationCode
        {
            get
            {
                return Dalritor.Common.Resource.Properties.Resources.Expressions_AddMonths;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Evaluates date.
        /// </summary>
        /// <param name="fromDate">Original date.</param>
        /// <param name="interval">Count of months for evaluation.</param>
        public override DateTime EvaluateDate(DateTime fromDate, double interval)
        {
            // The cast truncates toward zero, so 2.9 gives 2 months and -1.7 gives -1.
            // DateTime.AddMonths clamps the day to the length of the target month, so January 31
            // plus one month gives February 28 or 29.
            return fromDate.AddMonths((int)interval);
        }

        public override object Clone()
        {
            return new DateTimeAddMonthsFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            // Passes the array straight to the base constructor, so a two-element array also gets
            // the constant 0 in the third slot.
            return new DateTimeAddMonthsFunction(args);
        }
    }
}
