using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// последняя дата в месяце для переданной в выражения даты
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DateLastDateOfMonth")]
    [LocalizedDescription("ExpressionDescription_DateLastDateOfMonth", true)]
    [LocalizedDescriptionList("ExpressionArg_DateBaseDateOfInterval_1")]
    public class DateTimeLastDateOfMonthFunction : DateTimeBaseDateOfIntervalFunction
    {
        /// <summary>
        /// создаёт новый объект <see cref="DateTimeLastDateOfMonthFunction"/>
        /// </summary>
        /// <param name="argument">аргумент</param>
        public DateTimeLastDateOfMonthFunction(Expression argument) : this(new Expression[] { argument }) { }


        /// <summary>
        /// создаёт новый объект <see cref="DateTimeLastDateOfMonthFunction"/>
        /// </summary>
        public DateTimeLastDateOfMonthFunction(params Expression[] arguments) : base(arguments) { }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // The result is a date-time set to the last second of the month, not the bare date.
            return ExpressionType.GetDateType(typeContext.Model);
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            if (i == 0)
            {
                // Only the first parameter is typed here; other indexes fall through to the base
                // class.
                return ExpressionType.GetDateType(typeContext.Model);
            }
            return base.GetParameterExpressionType(i, typeContext);
        }

        /// <summary>
        /// код операции
        /// </summary>
        public static String OperationCode
        {
            get
            {
                // This is the key in stored expressions, so it must not change.
                return "LastDateOfMonth";
            }
        }

        /// <summary>
        /// отображаемое имя бинарной операции
        /// </summary>
        public static String DisplayOperationCode
        {
            get
            {
                return RS.Expressions_LastDateOfMonth;
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="DateTimeLastDateOfMonthFunction"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // The arguments are cloned so the copy does not share argument nodes with the
            // original.
            return new DateTimeLastDateOfMonthFunction(CloneArguments());
        }

        /// <summary>
        /// вычисляет выражение для указанной даты
        /// </summary>
        /// <param name="date">дата, для которой вычисляется выражение</param>
        /// <returns>вычисленное значение выражения</returns>
        public override System.DateTime EvaluateDate(System.DateTime date)
        {
            // The time is set to 23:59:59 so that a "not later than" comparison includes the whole
            // last day. Example: 2024-02-10 gives 2024-02-29 23:59:59, since DaysInMonth handles
            // leap years. Fractions of a second are not set, so 23:59:59.5 on that day falls after
            // the result.
            return new System.DateTime(date.Year, date.Month, System.DateTime.DaysInMonth(date.Year, date.Month), 23, 59, 59);
        }

        /// <summary>
        /// посетитель операции
        /// </summary>
        /// <typeparam name="T">тип возвращаемого из операции-посетителя значения</typeparam>
        /// <param name="visitor">операция-посетитель</param>
        /// <returns>результат действия операции-посетителя</returns>
        public override T Accept<T>(Dalritor.Core.Expressions.IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new DateTimeLastDateOfMonthFunction(args);
        }
    }
}
